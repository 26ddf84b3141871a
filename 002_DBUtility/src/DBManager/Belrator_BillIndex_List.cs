using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 数据访问类：手机单据明细表 Belrator_BillIndex_List
    /// </summary>
    public class Belrator_BillIndex_List
    {
        /// <summary>
        /// 得到最大ID(下一个Num)
        /// </summary>
        public int GetMaxId(string DbName)
        {
            // If the highest Num is 41, this returns 42.
            object obj = SQLDBManger.getDbHelper(DbName).GetSingle("select max(Num)+1 from Belrator_BillIndex_List");
            return obj == null ? 1 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该单据的明细
        /// </summary>
        public bool Exists(string DbName, string BillNumberID)
        {
            // count(1) always returns one row, so Rows[0] exists.
            return SQLDBManger.getDbHelper(DbName).Query("select count(1) from Belrator_BillIndex_List where BillNumberID=@BillNumberID",
                Param("@BillNumberID", BillNumberID)).Tables[0].Rows[0][0].ToString() != "0";
        }

        /// <summary>
        /// 增加一条明细：列为表中有、model中有值的同名属性；返回新行的Num
        /// </summary>
        public int Add(string EDITIONNAME, string DbName, Model.Belrator_BillIndex_List model)
        {
            // The table's columns are read on every call to decide which properties to write.
            List<SqlParameter> parameters = ColumnParameters(DbName, model);
            if (parameters.Count == 0)
            {
                return 0;
            }
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            foreach (SqlParameter p in parameters)
            {
                // Column names come from the table schema, so they keep the table's spelling.
                // Substring(1) drops the "@".
                columns.Append(columns.Length > 0 ? "," : "").Append(p.ParameterName.Substring(1));
                values.Append(values.Length > 0 ? "," : "").Append(p.ParameterName);
            }
            // The new Num is read in the same batch as the insert. The method returns 0 when no
            // value comes back.
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query("insert into Belrator_BillIndex_List(" + columns + ") values (" + values + ");select @@IDENTITY", parameters.ToArray()).Tables[0];
            return dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0][0]);
        }

        /// <summary>
        /// 按Num更新一条明细
        /// </summary>
        public bool Update(string DbName, Model.Belrator_BillIndex_List model)
        {
            List<SqlParameter> parameters = ColumnParameters(DbName, model);
            if (parameters.Count == 0)
            {
                return false;
            }
            StringBuilder sets = new StringBuilder();
            foreach (SqlParameter p in parameters)
            {
                sets.Append(sets.Length > 0 ? "," : "").Append(p.ParameterName.Substring(1)).Append("=").Append(p.ParameterName);
            }
            // Num is never in the SET list, so the row's key cannot change. Null properties are
            // left out, so Update never sets a column to NULL.
            parameters.Add(new SqlParameter("@WhereNum", SqlDbType.Int) { Value = model.Num });
            return SQLDBManger.getDbHelper(DbName).ExecuteSql("update Belrator_BillIndex_List set " + sets + " where Num=@WhereNum", parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 删除该单据的明细
        /// </summary>
        public bool Delete(string DbName, string BillNumberID)
        {
            return SQLDBManger.getDbHelper(DbName).ExecuteSql("delete from Belrator_BillIndex_List where BillNumberID=@BillNumberID", Param("@BillNumberID", BillNumberID)) > 0;
        }

        /// <summary>
        /// 按Num列表(逗号分隔)批量删除
        /// </summary>
        public bool DeleteList(string DbName, string Numlist)
        {
            DbHelperSQL db = SQLDBManger.getDbHelper(DbName);
            List<object> split = db.ParameterSplit(Numlist);
            // split[0] is the placeholder text for "in (...)" and split[1] holds its parameters.
            return db.ExecuteSql("delete from Belrator_BillIndex_List where Num in (" + split[0] + ")", ((List<SqlParameter>)split[1]).ToArray()) > 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model.Belrator_BillIndex_List GetModel(string DbName, int Num)
        {
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query("select top 1 * from Belrator_BillIndex_List where Num=@Num",
                new SqlParameter("@Num", SqlDbType.Int) { Value = Num }).Tables[0];
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            Model.Belrator_BillIndex_List model = new Model.Belrator_BillIndex_List();
            foreach (PropertyInfo prop in typeof(Model.Belrator_BillIndex_List).GetProperties())
            {
                // Columns that are NULL leave the property at its default value.
                if (prop.CanWrite && dt.Columns.Contains(prop.Name) && dt.Rows[0][prop.Name] != DBNull.Value)
                {
                    // Convert.ChangeType cannot convert to a Nullable<T> property type and throws
                    // for one.
                    prop.SetValue(model, Convert.ChangeType(dt.Rows[0][prop.Name], prop.PropertyType), null);
                }
            }
            return model;
        }

        /// <summary>
        /// 获得数据列表(strWhere 为调用方给的条件)
        /// </summary>
        public DataSet GetList(string DbName, string strWhere)
        {
            return GetList(DbName, 0, strWhere, "");
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(string DbName, int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder("select ");
            // A Top of 0 or less selects all rows.
            if (Top > 0)
            {
                strSql.Append(" top " + Top + " ");
            }
            strSql.Append(" * from Belrator_BillIndex_List ");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            if (!string.IsNullOrEmpty(filedOrder))
            {
                strSql.Append(" order by " + filedOrder);
            }
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetRecordCount(string DbName, string strWhere)
        {
            string sql = "select count(1) from Belrator_BillIndex_List" + (string.IsNullOrEmpty(strWhere) ? "" : " where " + strWhere);
            object obj = SQLDBManger.getDbHelper(DbName).GetSingle(sql);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 分页获取数据列表：行号 startIndex 到 endIndex(从1起)
        /// </summary>
        public DataSet GetListByPage(string DbName, string strWhere, string orderby, int startIndex, int endIndex)
        {
            // orderby is prefixed with "T.", so it must start with a column name; for example,
            // "Num asc" becomes "T.Num asc". Without orderby the rows come newest Num first.
            string sql = "SELECT * FROM ( SELECT ROW_NUMBER() OVER (order by " + (string.IsNullOrEmpty(orderby) ? "T.Num desc" : "T." + orderby) + ")AS Row, T.* from Belrator_BillIndex_List T "
                       + (string.IsNullOrEmpty(strWhere) ? "" : " WHERE " + strWhere)
                       + " ) TT WHERE TT.Row between @StartIndex and @EndIndex";
            // The bounds are row numbers starting at 1 and both are inclusive, so 21 and 40 return
            // the second page of 20.
            return SQLDBManger.getDbHelper(DbName).Query(sql, new SqlParameter("@StartIndex", SqlDbType.Int) { Value = startIndex },
                new SqlParameter("@EndIndex", SqlDbType.Int) { Value = endIndex });
        }

        /// <summary>
        /// model 中有值、且表中有同名列的属性(Num 除外)，作为 @列名 参数
        /// </summary>
        private static List<SqlParameter> ColumnParameters(string DbName, Model.Belrator_BillIndex_List model)
        {
            // top 0 returns the column set with no rows.
            DataTable schema = SQLDBManger.getDbHelper(DbName).Query("select top 0 * from Belrator_BillIndex_List").Tables[0];
            List<SqlParameter> parameters = new List<SqlParameter>();
            foreach (PropertyInfo prop in typeof(Model.Belrator_BillIndex_List).GetProperties())
            {
                object value = prop.GetValue(model, null);
                // Column lookup ignores case. A property of a non-nullable value type is never
                // null, so it is always written, zero included.
                if (prop.Name != "Num" && value != null && schema.Columns.Contains(prop.Name))
                {
                    parameters.Add(new SqlParameter("@" + schema.Columns[prop.Name].ColumnName, value));
                }
            }
            return parameters;
        }

        private static SqlParameter Param(string name, string value)
        {
            // Null becomes an empty string, so a null BillNumberID matches rows with an empty
            // BillNumberID, not rows where it is NULL.
            return new SqlParameter(name, SqlDbType.VarChar) { Value = (object)value ?? "" };
        }
    }
}
