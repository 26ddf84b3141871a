/*
 * A partial WLTManage controller that holds a JSON helper and a static lock object, plus ShowMap,
 * which passes a map key and the request's longitude and latitude to its view.
 */
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.Net.Sockets;
using EVTAVIA.DBUtility;
using DBUtility;
using System.Net.NetworkInformation;
using BLL;

namespace EVTAVIA.Controllers
{
    public partial class WLTManageController : BaseController
    {
        private EVTAVIA.DBUtility.JsonHelper DataToJson = new EVTAVIA.DBUtility.JsonHelper();

        private static object objs = new object();

        /// <summary>反向地址解析展示</summary>
        public ActionResult ShowMap()
        {
            ViewBag.Key = "YOUR_MAP_API_KEY";
            // Request's indexer searches the query string, form, cookies and server variables, and
            // yields null when the name is absent.
            ViewBag.X = Request["longitude"];
            ViewBag.Y = Request["latitude"];
            return View();
        }

    }
}
