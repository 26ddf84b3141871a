using System.Web.Mvc;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// 后台控制器基类：账套与登录用户。
    /// 打开后台的请求带上 DBName、EditionName、ZTCode、LoginId、LoginName、PassWord，
    /// 存入 Session，之后的页面从 Session 取。
    /// </summary>
    public class BaseController : Controller
    {
        /// <summary>账套数据库名（UserPortrayalFilterAttribute 按名称反射读取）</summary>
        public string DBName { get { return SessionValue("DBName"); } }

        /// <summary>版本名，对应 DBUtility.WEBEditionName 下的类</summary>
        public string EditionName { get { return SessionValue("EditionName"); } }

        /// <summary>账套编号</summary>
        public string ZTCode { get { return SessionValue("ZTCode"); } }

        /// <summary>登录用户ID</summary>
        public string LoginId { get { return SessionValue("LoginId"); } }

        /// <summary>登录用户名</summary>
        public string LoginName { get { return SessionValue("LoginName"); } }

        /// <summary>登录密码</summary>
        public string PassWord { get { return SessionValue("PassWord"); } }

        /// <summary>
        /// The six session keys, each copied from the query-string parameter of the same name when
        /// a request opens the back office.
        /// </summary>
        private static readonly string[] Keys = { "DBName", "EditionName", "ZTCode", "LoginId", "LoginName", "PassWord" };

        private string SessionValue(string key)
        {
            //只取打开后台的请求（查询串带 DBName）的值；页面自己的同名参数（如 loginID、password）不改 Session
            if (!string.IsNullOrEmpty(Request.QueryString["DBName"]))
            {
                // All six keys are overwritten together, so a key missing from the opening query
                // string becomes null instead of keeping its earlier session value.
                foreach (string name in Keys)
                {
                    Session[name] = Request.QueryString[name];
                }
            }
            // A key that was never set gives an empty string, never null.
            return (Session[key] ?? "").ToString();
        }
    }
}
