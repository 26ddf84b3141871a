/*
 * Checks and lists records in Belrator_ZT on the RalmevelSystemData database for authorization.
 * Each method builds a filtered query with SqlText-escaped values and excludes state 3 rows. The
 * check methods report whether any row matched, while the list methods return the matching rows
 * with all columns.
 */
using System;
using System.Data;

namespace DBUtility.PhoneInterface
{
    public class TestZT
    {
        /// <summary>
        /// Same quote doubling as the other helpers, used for the ZTCode and Virtual values inside
        /// '...' literals.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// /授权校验是否此中台的工厂
        /// </summary>
        /// <param name="ZTCode">中台序列号</param>
        /// <returns></returns>
        public bool GetList(string ZTCode)
        {
            bool a = false; 
            DataTable dt = new DataTable();
            // Always queries the shared RalmevelSystemData database, whatever the caller's tenant
            // database; state 3 rows count as not licensed.
            string strSql = @" Select *  From Belrator_ZT where 1=1 and  ZTCode='"+ SqlText(ZTCode)+"' and state!='3'";
            dt = DBManager.SQLDBManger.getDbHelper("RalmevelSystemData").Query(strSql).Tables[0];
            // Any matching row grants the check; the row contents are not read.
            if (dt.Rows.Count > 0)
            {
                a = true;
            }
            else { a = false; }
            return a;
        }

        /// <summary>
        /// 判断是否有当前虚拟仓
        /// </summary>
        /// <param name="ztCode"></param>
        /// <param name="virtualname"></param>
        /// <returns></returns>
        public bool GetListvirytual(string ZTCode, string virtualname)
        {
            bool a = false;
            DataTable dt = new DataTable();
            // Both ZTCode and Virtual must match the stored values; a row with the same code but
            // another virtual name returns false.
            string strSql = @" Select *  From Belrator_ZT where 1=1 and  ZTCode='" + SqlText(ZTCode) + "'  and Virtual='" + SqlText(virtualname) + "'  and state!='3' ";
            dt = DBManager.SQLDBManger.getDbHelper("RalmevelSystemData").Query(strSql).Tables[0];
            if (dt.Rows.Count > 0)
            {
                a = true;
            }
            else { a = false; }
            return a;
        }


        /// <summary>
        /// 获取中台信息;
        /// </summary>
        public DataTable GetListvirtualData(string virtualname)
        {
            DataTable dt = new DataTable();
            // Returns every column of rows with State '0' for the given Virtual name; no match
            // gives an empty table.
            string strSql = @" Select  *  From Belrator_ZT  where 1=1 and State='0'  and Virtual='"+ SqlText(virtualname)+"'  and state!='3' ";
            dt = DBManager.SQLDBManger.getDbHelper("RalmevelSystemData").Query(strSql).Tables[0];
            return dt;
        }


        /// <summary>
        /// 获取中台信息;
        /// </summary>
        public DataTable GetListData()
        {
            DataTable dt = new DataTable();
            // Selects rows with no virtual name, treating an empty string and NULL alike: Virtual
            // '' and Virtual NULL both appear, while 'A' does not.
            string strSql = @" Select  *  From Belrator_ZT  where 1=1 and State='0'  and (Virtual='' or Virtual is null ) and state!='3' ";
            dt = DBManager.SQLDBManger.getDbHelper("RalmevelSystemData").Query(strSql).Tables[0];
            return dt;
        }

    }
}
