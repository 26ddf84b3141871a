using System;
using System.Collections.Generic;
using System.Data;
using Model.JsonClass;

namespace BLL.Interface
{
    /// <summary>
    /// 报表公共方法：分页与汇总
    /// Base of the report classes that hand an edition's table on to the phone. Paging is the
    /// one the other report classes use (page 1 = rows 0 to 17, page n = rows 20n-22 to 20n-3);
    /// the reply is a one-element list holding Sum&lt;column&gt; totals and the page as BodyList.
    /// </summary>
    public class ReportBLL : BaseInterfaceBLL
    {
        /// <summary>
        /// 帐套对接的软件版本：Belrator_Sysdata 中 TypeName='EditionType' 的值（建帐套时写入）。
        /// Used for the requests whose JSON class carries no EditionName.
        /// </summary>
        public static string EditionOf(string DbName)
        {
            string strSql = " select TypeValues from Belrator_Sysdata where TypeName='EditionType' ";
            // This adds one query per request. Convert.ToString maps a null result to an empty
            // string, so Trim never sees null.
            return Convert.ToString(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).GetSingle(strSql)).Trim();
        }

        /// <summary>
        /// 版本类已分好页的结果装入 ResponseJson；出错时带上错误信息
        /// </summary>
        public static ResponseJson Respond(Func<DataTable> query)
        {
            ResponseJson resJson = new ResponseJson();
            try
            {
                // Exceptions thrown inside query become the error message in the reply.
                resJson.ToResJsonObj(query());
            }
            catch (Exception ex)
            {
                resJson.ToResJsonObj(ex.Message);
            }
            return resJson;
        }

        /// <summary>
        /// 取第 CountNub 页的数据
        /// </summary>
        public DataTable GetPage(DataTable dt, string CountNub)
        {
            // This throws on a null or non-numeric CountNub. "0" and negative values are treated
            // as page 1.
            int nub = int.Parse(CountNub);
            if (nub < 1) { nub = 1; }
            int beginIndex, endIndex;
            if (nub == 1)
            {
                beginIndex = 0;
                endIndex = 18;
            }
            else
            {
                // Page 1 holds 18 rows and later pages hold 20. CountNub "2" gives begin 18 and
                // end 38, which is rows 18 to 37; "3" gives rows 38 to 57.
                beginIndex = 20 * (nub - 1) - 1 - 1;
                endIndex = 20 * nub - 1 - 1;
            }
            // A page past the last row is empty. When beginIndex equals the row count, endIndex is
            // clamped to that same value.
            if (beginIndex > dt.Rows.Count)
            {
                return getTable(dt, 0, 0);
            }
            if (endIndex > dt.Rows.Count)
            {
                endIndex = dt.Rows.Count;
            }
            return getTable(dt, beginIndex, endIndex);
        }

        /// <summary>
        /// 合计一列（数值列与 CAST ... AS VARCHAR 的文本列）；空值按 0，没有行时为 "0"
        /// </summary>
        private static string SumOf(DataTable dt, string column)
        {
            decimal total = 0;
            foreach (DataRow dr in dt.Rows)
            {
                decimal value;
                // Blank, null and non-numeric cells count as 0. "1,000" fails under the Float
                // style and is skipped as well.
                if (decimal.TryParse(dr[column].ToString().Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                {
                    total += value;
                }
            }
            // decimal keeps its scale, so 1.50 plus 2.00 gives "3.50". The invariant culture
            // always writes a dot.
            return total.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 汇总+明细：sums 有行时取其第一行作为合计，否则合计 all 的每个数值列
        /// </summary>
        public List<Dictionary<string, object>> ToReport(DataTable all, object body, DataTable sums)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            // A sums table with a row takes precedence. Its values are copied as text, whether or
            // not they are numeric.
            if (sums != null && sums.Rows.Count > 0)
            {
                foreach (DataColumn dc in sums.Columns)
                {
                    data[SumName(dc.ColumnName)] = sums.Rows[0][dc].ToString().Trim();
                }
            }
            else if (all != null)
            {
                foreach (DataColumn dc in all.Columns)
                {
                    // Columns of all that do not hold numbers get no Sum key.
                    if (HoldsNumbers(all, dc))
                    {
                        data[SumName(dc.ColumnName)] = SumOf(all, dc.ColumnName);
                    }
                }
            }
            // When both all and sums are null, the dictionary holds only BodyList.
            data["BodyList"] = body;
            return new List<Dictionary<string, object>>() { data };
        }

        /// <summary>
        /// 分页后的汇总+明细
        /// </summary>
        public List<Dictionary<string, object>> ToPagedReport(DataTable all, string CountNub)
        {
            return ToReport(all, GetPage(all, CountNub), null);
        }

        /// <summary>
        /// 明细行转为对象列表，每行带上 children 中键列相同的行（listName）
        /// </summary>
        public static List<Dictionary<string, object>> WithChildren(DataTable rows, DataTable children, string listName, params string[] keys)
        {
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            foreach (DataRow dr in rows.Rows)
            {
                Dictionary<string, object> item = new Dictionary<string, object>();
                foreach (DataColumn dc in rows.Columns)
                {
                    item[dc.ColumnName] = dr[dc] == DBNull.Value ? "" : dr[dc];
                }
                List<Dictionary<string, object>> childList = new List<Dictionary<string, object>>();
                // Every child row is checked for every row. A row with no match gets an empty
                // list, never a missing key. Each key must be a column of both tables.
                foreach (DataRow cr in children.Rows)
                {
                    bool same = true;
                    foreach (string key in keys)
                    {
                        // Keys are compared as trimmed text, so 5 and "5 " match.
                        if (cr[key].ToString().Trim() != dr[key].ToString().Trim()) { same = false; break; }
                    }
                    if (!same) { continue; }
                    Dictionary<string, object> child = new Dictionary<string, object>();
                    foreach (DataColumn dc in children.Columns)
                    {
                        child[dc.ColumnName] = cr[dc] == DBNull.Value ? "" : cr[dc];
                    }
                    childList.Add(child);
                }
                item[listName] = childList;
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// 门店条件：空为全部门店，否则为逗号分隔的门店ID列表
        /// </summary>
        public static string BranchCondition(string STypeID_)
        {
            // An empty value gives " like '%' ", which leaves out rows whose BranchID is NULL.
            // "S1,S2" gives " IN('S1','S2') ".
            return string.IsNullOrEmpty(STypeID_) ? " like '%' " : " IN('" + STypeID_.Replace("'", "''").Replace(",", "','") + "') ";
        }

        private static string SumName(string column)
        {
            // "Qty" becomes "SumQty" and "SumQty" stays as it is. If a table has both columns,
            // they share one key and the later column wins.
            return column.StartsWith("Sum", StringComparison.OrdinalIgnoreCase) ? column : "Sum" + column;
        }

        /// <summary>
        /// 数值列，或值都是数字的文本列（版本常以 VARCHAR 返回数量、金额）；以 0 开头的编号不算数字
        /// </summary>
        private static bool HoldsNumbers(DataTable dt, DataColumn dc)
        {
            // Numeric column types count even when there are no rows, so their total is "0".
            if (IsNumber(dc.DataType))
            {
                return true;
            }
            bool any = false;
            foreach (DataRow dr in dt.Rows)
            {
                string text = dr[dc].ToString().Trim();
                decimal value;
                if (text == "")
                {
                    continue;
                }
                // A column that is neither string nor numeric fails as soon as it holds any value.
                // "0012" is treated as a code, while "0", "0.5" and "-3" pass.
                if (dc.DataType != typeof(string) || (text.Length > 1 && text[0] == '0' && char.IsDigit(text[1]))
                    || !decimal.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                {
                    return false;
                }
                any = true;
            }
            // A column with only blank cells gets no total.
            return any;
        }

        private static bool IsNumber(Type t)
        {
            return t == typeof(decimal) || t == typeof(double) || t == typeof(float) || t == typeof(int)
                || t == typeof(long) || t == typeof(short);
        }
    }
}
