/*
 * Reads rows of Belrator_ZT from the RalmevelSystemData database, leaving out state '3' and
 * keeping only EditionType 2, either by virtual name or by ZTCode.
 */
using System;
using System.Data;
using DBUtility.DBManager;
namespace BLL
{
    public class NewLoginBLL
    {
        /// <summary>
        ///获取焦点自提
        /// </summary>
        /// <param name="virtualname"></param>
        /// <returns></returns>
        public DataTable GetZTInfo(string virtualname)
        {
            // With no virtual name, the second query matches rows whose Virtual is empty or NULL.
            // Apostrophes are doubled so that an input quote stays inside the SQL string literal.
            if (!string.IsNullOrEmpty(virtualname))
            {
                return SQLDBManger.getDbHelper("RalmevelSystemData").Query("select * from Belrator_ZT where state!='3'  and EditionType=2 and Virtual='" + virtualname.Replace("'", "''") + "' ").Tables[0];
            }
            return SQLDBManger.getDbHelper("RalmevelSystemData").Query("select * from Belrator_ZT where state!='3' and EditionType=2 and ( Virtual='' or Virtual is null) ").Tables[0];
        }
        /// <summary>
        /// 获取焦点自提数据
        /// </summary>
        /// <param name="ZTCode"></param>
        /// <returns></returns>
        public DataTable GetZTInfoWithZTCode(string ZTCode)
        {
            // A null ZTCode concatenates as an empty string, so the query then matches ZTCode=''.
            return SQLDBManger.getDbHelper("RalmevelSystemData").Query("select * from Belrator_ZT where state!='3' and EditionType=2 and ZTCode='" + (ZTCode == null ? null : ZTCode.Replace("'", "''")) + "' ").Tables[0];
        }
    }
}
