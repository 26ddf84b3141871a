using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 手机登录在线验证与修改密码(操作员表 Belrator_User)
    /// </summary>
    public class LoginIF
    {
        /// <summary>
        /// Shared by login and password change, so the update also rechecks the stop, deleted and
        /// SysType conditions.
        /// </summary>
        private const string UserWhere = " LoginID=@LoginID and PassWord=@PassWord and IsStop='0' and deleted='0' and SysType<>'8' ";

        /// <summary>
        /// 登录：操作员存在、密码相符且未停用时为true
        /// </summary>
        public bool GetLogin(string DbName, string UserID, string PassWord)
        {
            // count(*) always returns one row, and any non-zero count means success.
            return SQLDBManger.getDbHelper(DbName).Query("select count(*) from Belrator_User where" + UserWhere,
                Param("@LoginID", UserID), Param("@PassWord", PassWord)).Tables[0].Rows[0][0].ToString() != "0";
        }

        /// <summary>
        /// 修改密码：原密码不符时返回提示，改成功返回"1"
        /// </summary>
        public string UpdatePassword(string DbName, string userid, string oldpwd, string newpwd)
        {
            // This is checked first so a wrong old password gets its own message.
            if (!GetLogin(DbName, userid, oldpwd))
            {
                return "原密码错误";
            }
            int rows = SQLDBManger.getDbHelper(DbName).ExecuteSql("update Belrator_User set PassWord=@NewPassWord where" + UserWhere,
                Param("@NewPassWord", newpwd), Param("@LoginID", userid), Param("@PassWord", oldpwd));
            // If no row was updated, the failure text is returned.
            return rows > 0 ? "1" : "修改密码失败";
        }

        private static SqlParameter Param(string name, string value)
        {
            // null becomes "".
            return new SqlParameter(name, SqlDbType.VarChar) { Value = (object)value ?? "" };
        }
    }
}
