/*
 * Manages account-set records and related setup. The Belrator_ZT queries look up, list, insert,
 * update and soft-delete records per virtual name through the QuerytestNew and ExecuteSqltestNew
 * helpers. EditionType and EditionList are read from the local SQLite store. AddZTinfo repoints
 * the shared DbHelperSQL.connectionString at the new set's database before stamping a timestamp
 * row, so later DbHelperSQL calls use that database. MD5Encrypt yields uppercase hex DES
 * ciphertext, which is used for that stamp.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Maticsoft.DBUtility;

namespace LanvaTro
{
    /// <summary>
    /// 账套设置
    /// </summary>
    public class SetIntercalate
    {
        public SetIntercalate()
        {
        }

        public bool GetezistList(string name, string virtualname)
        {
            bool exists = false;
            // State '0' marks an active record. DELZTinfo sets State to '3', so deleted sets fail
            // this check, while UifZTinfo ignores State.
            if (DbHelperSQL.QuerytestNew(" select * from Belrator_ZT where State='0' and ZTname='" + EscapeSql(name) + "' and Virtual='" + EscapeSql(virtualname) + "'  ").Tables[0].Rows.Count > 0)
            {
                exists = true;
            }
            else
            {
                exists = false;
            }
            return exists;
        }

        public DataTable GetezistSql(string ztcode, string virtualname)
        {
            // top 1 returns at most one row even when several share the code, and no match gives
            // an empty table.
            return DbHelperSQL.QuerytestNew(" select top 1 * from Belrator_ZT where State='0' and ZTCode='" + EscapeSql(ztcode) + "'  and Virtual='" + EscapeSql(virtualname) + "' ").Tables[0];
        }

        public DataTable GetList(string virtualname)
        {
            // Lists at most five active sets for the virtual name, ordered by Nub.
            return DbHelperSQL.QuerytestNew(" select top 5 * from Belrator_ZT where State='0'  and Virtual='" + EscapeSql(virtualname) + "' order by Nub ").Tables[0];
        }

        public bool UpdateBelrator_Servers(string SqlDbs)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" IF exists (Select * From dbo.sysobjects where ");
            strSql.Append(" id = object_id(N'[dbo].[Belrator_Servers]') And xtype='U')");
            strSql.Append(" Begin ");
            // The update runs only if Belrator_Servers exists, and it rewrites SqlDbs on every
            // row. The method returns false when the count from ExecuteSql is below 1.
            strSql.Append(" Update Belrator_Servers  Set SqlDbs='" + EscapeSql(SqlDbs) + "';");
            strSql.Append(" End ");
            if (DbHelperSQL.ExecuteSql(strSql.ToString()) < 1)
            {
                return false;
            }
            return true;
        }

        public DataTable GetListData(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select Num,Sort,UserCode,FullName,Deleted,Say,COMMENT ");
            strSql.Append(" FROM EditionType ");
            // strWhere is appended as is, so it must already be valid SQLite. A blank string
            // returns all rows, and null throws at Trim.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQLite.Query(strSql.ToString()).Tables[0];
        }

        public DataTable GetTypeListData(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select Num,Sort,Name,TypeNum,Edition,FullName,DBVer,Deleted,Say,xu,COMMENT ");
            strSql.Append(" FROM EditionList ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQLite.Query(strSql.ToString()).Tables[0];
        }

        public DataTable sysdatabases(string DefaultDbs)
        {
            string sql = "";
            // The value "new" hides the system and sample databases and sorts by name. Any other
            // value lists every database with no ORDER BY.
            if (DefaultDbs == "new")
            {
                sql = "Select name  From sysdatabases where name not in('master','model','msdb','northwind','pubs','tempdb') order by name";
            }
            else
            {
                sql = "Select name  From sysdatabases ";
            }
            DataTable dt = new DataTable();
            DbHelperSQL.sql_tabletext(sql, dt);
            return dt;
        }

        public bool AddZTinfo(string sqlserver, string SqlUser, string SqlPwd, string virtualname, string ZTCode, string ZTname, string EditionType, string EditionName, string ShowEditionName, string SqlDatatBase)
        {
            int rows = 0;
            bool result = false;
            // Only the insert sets the row count, and the connection switch and timestamp update
            // below run whatever it is.
            rows = DbHelperSQL.ExecuteSqltestNew(" insert into Belrator_ZT(Virtual,ZTCode,ZTname,EditionType,EditionName,ShowEditionName,SqlDatatBase,State) values ('" + EscapeSql(virtualname) + "','" + EscapeSql(ZTCode) + "','" + EscapeSql(ZTname) + "','" + EscapeSql(EditionType) + "','" + EscapeSql(EditionName) + "','" + EscapeSql(ShowEditionName) + "','" + EscapeSql(SqlDatatBase) + "','0') ");
            // Rebinds the shared static connection string to the new set's database, so the
            // timestamp update and every later DbHelperSQL call use it.
            DbHelperSQL.connectionString = DbHelperSQL.BuildConnectionString(sqlserver, SqlDatatBase, SqlUser, SqlPwd);
            // Writes the encrypted current date only while TypeValues of the BelratorTimesTamp row
            // is still empty, so a second call keeps the first stamp.
            DbHelperSQL.ExecuteSql("    update Belrator_Sysdata set TypeValues='" + MD5Encrypt(DateTime.Now.ToString("yyyy-MM-dd"), "ztsavete") + "' where TypeName='BelratorTimesTamp' and  TypeValues='' ");
            if (rows > 0)
            {
                result = true;
            }
            return result;
        }

        public string MD5Encrypt(string CDKEY, string sKey)
        {
            // DES takes both its key and its IV from the ASCII bytes of sKey, and a DES key is 8
            // bytes, so sKey needs 8 ASCII characters. The input is encoded with Encoding.Default.
            // Each ciphertext byte becomes two uppercase hex digits, so 5 input bytes pad to one
            // 8-byte block and give 16 characters.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputBytes = Encoding.Default.GetBytes(CDKEY);
            des.Key = Encoding.ASCII.GetBytes(sKey);
            des.IV = Encoding.ASCII.GetBytes(sKey);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputBytes, 0, inputBytes.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }

        public bool UifZTinfo(string ZTname, string virtualname)
        {
            bool exists = false;
            // Matches on name and virtual name regardless of State, so a record marked '3' still
            // counts.
            if (DbHelperSQL.QuerytestNew(" select * from  Belrator_ZT where ztname='" + EscapeSql(ZTname) + "' and Virtual='" + EscapeSql(virtualname) + "' ").Tables[0].Rows.Count > 0)
            {
                exists = true;
            }
            return exists;
        }

        public bool UpdateZTinfo(string virtualname, string ZTCode, string ZTname, string EditionType, string EditionName, string ShowEditionName, string SqlDatatBase)
        {
            bool result = false;
            // Locates the row by ZTCode and virtual name, and ZTname is among the fields
            // overwritten.
            if (DbHelperSQL.ExecuteSqltestNew(" update Belrator_ZT set ZTname='" + EscapeSql(ZTname) + "',EditionType='" + EscapeSql(EditionType) + "',EditionName='" + EscapeSql(EditionName) + "',ShowEditionName='" + EscapeSql(ShowEditionName) + "',SqlDatatBase='" + EscapeSql(SqlDatatBase) + "' where  ZTCode='" + EscapeSql(ZTCode) + "' and Virtual='" + EscapeSql(virtualname) + "'") > 0)
            {
                result = true;
            }
            return result;
        }

        public bool DELZTinfo(string virtualname, string ZTCode)
        {
            bool result = false;
            // A soft delete: the row stays and State becomes '3', which GetezistList, GetezistSql
            // and GetList then skip.
            if (DbHelperSQL.ExecuteSqltestNew(" update Belrator_ZT set State='3' where  ZTCode='" + EscapeSql(ZTCode) + "' and Virtual='" + EscapeSql(virtualname) + "' ") > 0)
            {
                result = true;
            }
            return result;
        }

        public DataTable GetLoginUserSqlStr(string sqlstr)
        {
            DataTable dt = new DataTable();
            // sqlstr is run exactly as passed, with no escaping applied.
            DbHelperSQL.sql_table(sqlstr, dt);
            return dt;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
