using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility
{
    /// <summary>
    /// 用户画像：按模块和日期累计使用次数(账套库表 Belrator_UserPortrayal)
    /// </summary>
    public class UserPortrayal
    {
        /// <summary>
        /// 记一次模块的使用
        /// </summary>
        public static void UpLoadUserPortrayal(string ModuleID, string DbName)
        {
            // One row per module and day: the count is incremented, and a row with count 1 is
            // inserted only when no row matched.
            string sql = @"UPDATE Belrator_UserPortrayal SET UseCount=UseCount+1 WHERE ModuleID=@ModuleID AND UseDate=@UseDate;
                           IF @@ROWCOUNT=0 INSERT INTO Belrator_UserPortrayal(ModuleID,UseDate,UseCount) VALUES(@ModuleID,@UseDate,1);";
            SQLDBManger.getDbHelper(DbName).ExecuteSql(sql,
                new SqlParameter("@ModuleID", SqlDbType.VarChar) { Value = ModuleID ?? "" },
                new SqlParameter("@UseDate", SqlDbType.VarChar) { Value = DateTime.Now.ToString("yyyy-MM-dd") });
        }

        /// <summary>
        /// 记一次账套的使用(模块ID为空)
        /// </summary>
        public static void UpLoadUserPortrayal(string DbName)
        {
            // The empty module ID marks account-level use. A null ModuleID is stored the same way.
            UpLoadUserPortrayal("", DbName);
        }
    }
}
