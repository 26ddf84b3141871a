/*
 * Passes login checks and password changes straight to one DBUtility.PhoneInterface.LoginIF
 * instance held per object, and returns its results unchanged.
 */
using DBUtility;

namespace BLL.Interface
{
    /// <summary>
    /// 业务逻辑类LoginIF 的摘要说明。
    /// </summary>
    public class LoginIF
    {
        private readonly DBUtility.PhoneInterface.LoginIF dal = new DBUtility.PhoneInterface.LoginIF();

        public bool GetLogin(string DbName, string UserID, string PassWord)
        {
            return dal.GetLogin(DbName, UserID, PassWord);
        }


        public string UpdatePassword(string DbName, string userid, string oldpwd, string newpwd)
        {
            return dal.UpdatePassword(DbName, userid, oldpwd, newpwd);
        }

    }
}
