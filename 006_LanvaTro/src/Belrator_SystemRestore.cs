/*
 * Re-creates the PR_BelratorRestore stored procedure from a GB2312 script under the application's
 * base directory, then runs it through DbHelperSQL. renrevexSystemRestore drops and re-creates the
 * procedure; RenrevexSystemRestore saves the ZtUnique setting into ZtUnique_Restore and executes
 * the procedure with a yes or no flag.
 */
using System;
using System.IO;
using System.Text;
using Maticsoft.DBUtility;//Please add references
namespace LanvaTro
{
	public class Belrator_SystemRestore
	{
        /// <summary>
        /// 执行Sql存储过程
        /// </summary>
        /// <returns></returns>
        public Boolean renrevexSystemRestore()
        {
            StringBuilder strSql = new System.Text.StringBuilder();
            Boolean flag = true;
            // The drop runs outside the try block, so if it throws, the exception reaches the
            // caller instead of becoming a false result.
            string SQLStra = "Drop procedure [dbo].[PR_BelratorRestore];";
            DbHelperSQL.ExecuteSql(SQLStra);
            try
            {
                StreamReader streamReader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "\\SqlProcedure\\PR_BelratorRestore.DB", Encoding.GetEncoding("GB2312"));
                string stra = "";
                string sqlstrtemp = "";
                // Reads until ReadLine returns null. Empty lines are skipped, and every other
                // line, whitespace-only ones included, is appended with CRLF, so the whole script
                // is sent as one batch.
                while (stra != null)
                {
                    stra = streamReader.ReadLine();
                    if (stra != null && !stra.Equals(""))
                    {
                        sqlstrtemp = sqlstrtemp + stra + "\r\n";
                    }
                }
                streamReader.Close();
                SQLStra = sqlstrtemp.ToString();
                // A script holding only whitespace is never executed, and the method still returns
                // true.
                if (!string.IsNullOrEmpty(SQLStra.Trim()))
                {
                    if (DbHelperSQL.ExecuteSql(SQLStra) < -1)
                    {
                        flag = false;
                    }
                }
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 执行还原存储过程
        /// </summary>
        /// <returns></returns>
        public Boolean RenrevexSystemRestore(Boolean RestoreAll)
        {
            StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("Update Belrator_Sysdata Set TypeValues=");
            strSql.Append("(Select Top 1 TypeValues From Belrator_Sysdata Where TypeName='ZtUnique') ");
            strSql.Append("Where TypeName='ZtUnique_Restore';");
            // This copy runs before the procedure is executed.
            DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0; //清空对象
            if (RestoreAll == true)
            {
                strSql.Append("Exec PR_BelratorRestore '是';");
            }
            else
            {
                strSql.Append("Exec PR_BelratorRestore '否';");
            }
            DbHelperSQL.ExecuteSql(strSql.ToString());
            // Returns true whatever either statement returns.
            return true;
        }
	}
}
