/*
 * Builds SQL text by string concatenation to insert, update, delete and read rows of the IIS_List
 * table in a SQLite database, mapping each row to and from a Model.IIS_List object. Text values go
 * through SqlText so that embedded single quotes survive inside quoted literals, while the integer
 * Nub is written unquoted. Every statement runs against the connection named by PubClass.sqlitedb
 * through DbHelperSQLite. Add returns the new row id, Update and Delete report whether the helper
 * returned a positive count, and GetModel and GetList turn query results back into a model or a
 * DataSet.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using Maticsoft.DBUtility;//Please add references
using CalmeVik.PubClass;
namespace CalmeVik.PubClass
{
    public class IIS_List
    {

        /// <summary>
        /// Doubles each single quote so a value can sit between quotes in SQL text, so O'Neil
        /// becomes O''Neil; null comes back as null, which the callers test for before calling.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Only non-null properties take part: each one adds its column name to strSql1 and its
        /// quoted value to strSql2 in the same order, so the two lists always line up.
        /// </summary>
        public int Add(Model.IIS_List model)
        {
            StringBuilder strSql = new StringBuilder();
            StringBuilder strSql1 = new StringBuilder();
            StringBuilder strSql2 = new StringBuilder();
            // If every property is null both builders stay empty, and Remove(-1) below then throws
            // ArgumentOutOfRangeException instead of producing SQL.
            if (model.ServerIP != null)
            {
                strSql1.Append("ServerIP,");
                strSql2.Append("'" + SqlText(model.ServerIP) + "',");
            }
            if (model.Path != null)
            {
                strSql1.Append("Path,");
                strSql2.Append("'" + SqlText(model.Path) + "',");
            }
            if (model.VirtualName != null)
            {
                strSql1.Append("VirtualName,");
                strSql2.Append("'" + SqlText(model.VirtualName) + "',");
            }
            if (model.Remark != null)
            {
                strSql1.Append("Remark,");
                strSql2.Append("'" + SqlText(model.Remark) + "',");
            }
            if (model.object1 != null)
            {
                strSql1.Append("object1,");
                strSql2.Append("'" + SqlText(model.object1) + "',");
            }
            if (model.object2 != null)
            {
                strSql1.Append("object2,");
                strSql2.Append("'" + SqlText(model.object2) + "',");
            }
            if (model.object3 != null)
            {
                strSql1.Append("object3,");
                strSql2.Append("'" + SqlText(model.object3) + "',");
            }
            if (model.object4 != null)
            {
                strSql1.Append("object4,");
                strSql2.Append("'" + SqlText(model.object4) + "',");
            }
            strSql.Append("insert into IIS_List(");
            // Remove(Length - 1) drops the trailing comma, so "ServerIP,Path," becomes
            // "ServerIP,Path".
            strSql.Append(strSql1.ToString().Remove(strSql1.Length - 1));
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append(strSql2.ToString().Remove(strSql2.Length - 1));
            strSql.Append(")");
            // LAST_INSERT_ROWID() is SQLite's id of the last row inserted on the same connection,
            // which is why it is sent in the same batch as the insert.
            strSql.Append(";select LAST_INSERT_ROWID()");

            object obj = DbHelperSQLite.GetSingle(strSql.ToString(), PubClass.sqlitedb);
            // A null result maps to 0; any other value, such as a long rowid of 5, becomes 5
            // through Convert.ToInt32.
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(obj);
            }
        }
        /// <summary>
        /// Unlike Add, every column is written: a null property sets its column to SQL null rather
        /// than leaving the stored value alone, so callers must fill the whole model first.
        /// </summary>
        public bool Update(Model.IIS_List model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update IIS_List set ");
            if (model.ServerIP != null)
            {
                strSql.Append("ServerIP='" + SqlText(model.ServerIP) + "',");
            }
            else
            {
                strSql.Append("ServerIP= null ,");
            }
            if (model.Path != null)
            {
                strSql.Append("Path='" + SqlText(model.Path) + "',");
            }
            else
            {
                strSql.Append("Path= null ,");
            }
            if (model.VirtualName != null)
            {
                strSql.Append("VirtualName='" + SqlText(model.VirtualName) + "',");
            }
            else
            {
                strSql.Append("VirtualName= null ,");
            }
            if (model.Remark != null)
            {
                strSql.Append("Remark='" + SqlText(model.Remark) + "',");
            }
            else
            {
                strSql.Append("Remark= null ,");
            }
            if (model.object1 != null)
            {
                strSql.Append("object1='" + SqlText(model.object1) + "',");
            }
            else
            {
                strSql.Append("object1= null ,");
            }
            if (model.object2 != null)
            {
                strSql.Append("object2='" + SqlText(model.object2) + "',");
            }
            else
            {
                strSql.Append("object2= null ,");
            }
            if (model.object3 != null)
            {
                strSql.Append("object3='" + SqlText(model.object3) + "',");
            }
            else
            {
                strSql.Append("object3= null ,");
            }
            if (model.object4 != null)
            {
                strSql.Append("object4='" + SqlText(model.object4) + "',");
            }
            else
            {
                strSql.Append("object4= null ,");
            }
            // Every branch above ends with a comma and object4 is always appended last, so the
            // last comma in the text is always the one after object4.
            int n = strSql.ToString().LastIndexOf(",");
            strSql.Remove(n, 1);
            // Nub is an integer property and is concatenated unquoted; with Nub 7 the statement
            // ends in "where Nub=7".
            strSql.Append(" where Nub=" + model.Nub + "");

            // True only when the helper's return value is above zero, so a Nub that matches no row
            // gives false.
            if (DbHelperSQLite.ExecuteSql(strSql.ToString(), PubClass.sqlitedb) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Nub arrives as a string and is compared as a quoted text literal, passed through
        /// SqlText, and this method calls ExecuteSqlilte rather than the ExecuteSql that Update
        /// uses.
        /// </summary>
        public bool Delete(string Nub)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from IIS_List ");
            strSql.Append(" where Nub='" + SqlText(Nub) + "' ");

            if (DbHelperSQLite.ExecuteSqlilte(strSql.ToString(), PubClass.sqlitedb) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null when no row matches; otherwise only the first returned row is read.
        /// </summary>
        public Model.IIS_List GetModel(int Nub)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  ");
            strSql.Append(" Nub,ServerIP,Path,VirtualName,Remark,object1,object2,object3,object4 ");
            strSql.Append(" from IIS_List ");
            strSql.Append(" where Nub=" + Nub + "");
            Model.IIS_List model = new Model.IIS_List();
            DataSet ds = DbHelperSQLite.Query(strSql.ToString(), PubClass.sqlitedb);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // A database NULL comes back as DBNull, whose ToString() is an empty string, so
                // both NULL and empty columns fail this test and leave the model's property at its
                // default.
                if (ds.Tables[0].Rows[0]["Nub"] != null && ds.Tables[0].Rows[0]["Nub"].ToString() != "")
                {
                    // Nub is parsed from its string form, so a non-numeric value here would throw
                    // FormatException.
                    model.Nub = int.Parse(ds.Tables[0].Rows[0]["Nub"].ToString());
                }
                if (ds.Tables[0].Rows[0]["ServerIP"] != null && ds.Tables[0].Rows[0]["ServerIP"].ToString() != "")
                {
                    model.ServerIP = ds.Tables[0].Rows[0]["ServerIP"].ToString();
                }
                if (ds.Tables[0].Rows[0]["Path"] != null && ds.Tables[0].Rows[0]["Path"].ToString() != "")
                {
                    model.Path = ds.Tables[0].Rows[0]["Path"].ToString();
                }
                if (ds.Tables[0].Rows[0]["VirtualName"] != null && ds.Tables[0].Rows[0]["VirtualName"].ToString() != "")
                {
                    model.VirtualName = ds.Tables[0].Rows[0]["VirtualName"].ToString();
                }
                if (ds.Tables[0].Rows[0]["Remark"] != null && ds.Tables[0].Rows[0]["Remark"].ToString() != "")
                {
                    model.Remark = ds.Tables[0].Rows[0]["Remark"].ToString();
                }
                if (ds.Tables[0].Rows[0]["object1"] != null && ds.Tables[0].Rows[0]["object1"].ToString() != "")
                {
                    model.object1 = ds.Tables[0].Rows[0]["object1"].ToString();
                }
                if (ds.Tables[0].Rows[0]["object2"] != null && ds.Tables[0].Rows[0]["object2"].ToString() != "")
                {
                    model.object2 = ds.Tables[0].Rows[0]["object2"].ToString();
                }
                if (ds.Tables[0].Rows[0]["object3"] != null && ds.Tables[0].Rows[0]["object3"].ToString() != "")
                {
                    model.object3 = ds.Tables[0].Rows[0]["object3"].ToString();
                }
                if (ds.Tables[0].Rows[0]["object4"] != null && ds.Tables[0].Rows[0]["object4"].ToString() != "")
                {
                    model.object4 = ds.Tables[0].Rows[0]["object4"].ToString();
                }
                return model;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// strWhere is appended as raw SQL after "where", for example "Nub=3"; an empty or
        /// all-space string lists every row, and a null one throws at Trim().
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(
                "select Nub,ServerIP,Path,VirtualName,Remark,object1,object2,object3,object4 ");
            strSql.Append(" FROM IIS_List ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQLite.Query(strSql.ToString(), PubClass.sqlitedb);
        }

    }
}
