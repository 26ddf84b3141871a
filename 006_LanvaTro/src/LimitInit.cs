using System.Text;
using Maticsoft.DBUtility;

namespace LanvaTro
{
    /// <summary>
    /// 系统权限初始化：按权限模板表 Belrator_UserLimitModel 给每个操作员补齐权限主表 Belrator_UserLimitMain
    /// (超级用户得到模板支持的全部权限，其他操作员为0，与 Belrator_UserLimit 的初始化同样的做法)
    /// </summary>
    public class LimitInit
    {
        /// <summary>
        /// 初始化操作员权限；EditionName 为账套的版本名称
        /// </summary>
        public bool Initial_Belrator_UserLimit(string EditionName)
        {
            StringBuilder strSql = new StringBuilder();
            // The Select list must follow this column order: four key columns, ten flag columns,
            // then Comment.
            strSql.Append(" Insert Into Belrator_UserLimitMain(LoginID,LimitID,LimitName,BillTag,Main,BillEdit,BillAccount,BillRedAccount,BillQuery,BillCall,BillShare,BillAudit,BillCheck,BillPickCheck,Comment)");
            strSql.Append(" Select A.LoginID,B.LimitID,B.LimitName,B.BillTag,");
            foreach (string has in new string[] { "HasMain", "HasBillEdit", "HasBillAccount", "HasBillRedAccount", "HasBillQuery", "HasBillCall", "HasBillShare", "HasBillAudit", "HasBillCheck", "HasBillPickCheck" })
            {
                // Only the login '超级用户' copies the template flag, and every other operator gets 0.
                // Each flag ends with a comma, which the '' for Comment closes.
                strSql.Append(" Case When A.LoginName='超级用户' Then B." + has + " Else 0 End,");
            }
            strSql.Append(" ''");
            strSql.Append(" From Belrator_User A,Belrator_UserLimitModel B where A.SysType!='8'");
            // Reruns insert only missing login and limit pairs and never change rows that already
            // exist.
            strSql.Append(" and not exists(Select 1 From Belrator_UserLimitMain C where C.LoginID=A.LoginID and C.LimitID=B.LimitID);");
            // A run that inserts no rows still counts as success.
            return DbHelperSQL.ExecuteSql(strSql.ToString()) > -1;
        }
    }
}
