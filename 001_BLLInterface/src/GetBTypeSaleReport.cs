/*
 * Builds a paged sales report per business unit from a DataTable produced by the edition-specific
 * phone interface chosen by EditionName. Missing columns are added before any row is read. The
 * page selected by CountNub is copied into string-typed BTypeSaleReport rows, while the Qty,
 * MTotal and Total sums cover the whole table. The single result is returned in a one-element
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model.JsonClass;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    public class GetBTypeSaleReport
    {
        public List<SumBTypeSaleReport> GetList(string EditionName, string sortid, string STypeID_, string BeginDate, string EndDate, string KTypeID_,
        string PTypeID_, string ETypeID, string BTypeID_, int j, string CountNub, string UserId, string PNum, string BNum, string DTypeID_, string ENum, string DbName, int NotZreo)
        {

            List<SumBTypeSaleReport> bll = new List<SumBTypeSaleReport>();

            SumBTypeSaleReport sumRes = new SumBTypeSaleReport();

            var phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);

            List<BTypeSaleReport> res = new List<BTypeSaleReport>();

            DataTable dt = new DataTable();

            dt = phoneInterface.GetBTypeSaleReport(DbName, sortid, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID, BTypeID_, j, UserId, "1", "1", DTypeID_, "1", NotZreo);

            //计算器合计中的条数
            int Count = dt.Rows.Count;

            //追加列
            if (!dt.Columns.Contains("HK"))
            {
                // Every column read or summed below must exist, or indexing and Compute throw. An
                // added column holds DBNull, which reads as empty text and contributes nothing to
                // a sum. Count was taken above, which is safe because adding columns does not
                // change the row count.
                dt.Columns.Add("HK", typeof(string));
            }
            if (!dt.Columns.Contains("Counts"))
            {
                dt.Columns.Add("Counts", typeof(string));
            }
            if (!dt.Columns.Contains("PStandard"))
            {
                dt.Columns.Add("PStandard", typeof(string));
            }
            if (!dt.Columns.Contains("PType"))
            {
                dt.Columns.Add("PType", typeof(string));
            }
            if (!dt.Columns.Contains("MTotal"))
            {
                dt.Columns.Add("MTotal", typeof(decimal));
            }
            if (!dt.Columns.Contains("MlRate"))
            {
                dt.Columns.Add("MlRate", typeof(string));
            }
            if (!dt.Columns.Contains("Qty"))
            {
                dt.Columns.Add("Qty", typeof(decimal));
            }
            if (!dt.Columns.Contains("MTotal"))
            {
                dt.Columns.Add("MTotal", typeof(decimal));
            }
            if (!dt.Columns.Contains("Total"))
            {
                dt.Columns.Add("Total", typeof(decimal));
            }

            // Paging matches the other reports. Page 1 is rows 0 to 17, and a page n above 1
            // covers rows 20(n−1)−2 to 20n−3, so page 2 is rows 18 to 37. A non-numeric CountNub
            // throws FormatException.
            int nub = int.Parse(CountNub);
            int Snub = 0, Bnub = 0;
            if (nub == 1)
            {
                Snub = 0;
                Bnub = 18;
            }
            else
            {
                Snub = 20 * (nub - 1) - 1 - 1;
                Bnub = 20 * nub - 1 - 1;
            }
            // A start beyond the row count returns an empty body with all sums left null.
            // Otherwise the end is clamped to Count, so a short last page stops at the final row.
            if (Snub > Count)
            {
                sumRes.BodyList = new List<BTypeSaleReport>();
                bll.Add(sumRes);
                return bll;
            }
            else
            {
                if (Bnub > Count)
                {
                    Bnub = Count;
                }
            }

            for (int i = Snub; i < Bnub; i++)
            {
                res.Add(new BTypeSaleReport()
                {
                    BTypeID_ = dt.Rows[i]["BTypeID_"].ToString().Trim(),
                    ParID_ = dt.Rows[i]["ParID"].ToString().Trim(),
                    Sonnum = dt.Rows[i]["Sonnum"].ToString().Trim(),
                    BTypeCode = dt.Rows[i]["BTypeCode"].ToString().Trim(),
                    BTypeName = dt.Rows[i]["BTypeName"].ToString().Trim(),
                    Unit = dt.Rows[i]["Unit"].ToString().Trim(),
                    Qty = dt.Rows[i]["Qty"].ToString().Trim(),
                    Price = dt.Rows[i]["Price"].ToString().Trim(),
                    Total = dt.Rows[i]["Total"].ToString().Trim(),
                    MTotal = dt.Rows[i]["MTotal"].ToString().Trim(),
                    HK = dt.Rows[i]["HK"].ToString().Trim(),
                    Counts = dt.Rows[i]["Counts"].ToString().Trim(),
                    MlRate = dt.Rows[i]["MlRate"].ToString().Trim(),
                });
            }

            // The sums cover every row, not only the page. An empty table, or a column holding
            // only DBNull, yields empty text.
            sumRes.SumQty = dt.Compute("sum(Qty)", "true").ToString();
            sumRes.SumMTotal = dt.Compute("sum(MTotal)", "true").ToString();
            sumRes.SumTotal = dt.Compute("sum(Total)", "true").ToString();
            sumRes.BodyList = res;
            bll.Add(sumRes);
            return bll;

        }



        //明细模型
        public class BTypeSaleReport
        {
            /// <summary>
            /// Each value GetList fills is the trimmed text of the same-named column, except
            /// ParID_, which reads ParID.
            /// </summary>
            public string BTypeID_ { get; set; }
            public string ParID_ { get; set; }
            public string Sonnum { get; set; }
            public string BTypeCode { get; set; }
            public string BTypeName { get; set; }
            public string Unit { get; set; }
            public string Qty { get; set; }
            public string Price { get; set; }
            public string Total { get; set; }
            public string MTotal { get; set; }
            public string PStandard { get; set; }
            public string PType { get; set; }
            public string HK { get; set; }
            public string Counts { get; set; }
            public string MlRate { get; set; }

        }

        public class SumBTypeSaleReport
        {
            /// <summary>
            /// The three sums span the whole table, while BodyList holds only the requested page.
            /// </summary>
            public string SumQty { get; set; }
            public string SumTotal { get; set; }
            public string SumMTotal { get; set; }
            public List<BTypeSaleReport> BodyList { get; set; }
        }

    }

   
}
