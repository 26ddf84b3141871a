/*
 * Serves the iPad settings page and saves its edits. IpadUserSet loads two BELRATOR_SYSDATA
 * settings, four digit counts from numberconfig and the price priority list into the ViewBag.
 * SaveRowAlertUserConfiguration writes one BELRATOR_SYSDATA value back by its TYPENAME, and
 * PriceOrder rewrites BELRATOR_PRICEPRIORITY.SORT from the order of keys posted as JSON. Both save
 * actions reply in plain text with "OK", "ERROR" or an exception message.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DBUtility.DBManager;
using System.Text;
using Model;
using DBUtility;
using DBManager = DBUtility.DBManager;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EVTAVIA.Controllers
{
    public class QUALALIXController : BaseController
    {
        #region IPAD设置
        /// <summary>
        /// 选择要显示在IPAD配置项
        /// </summary>
        /// <returns></returns>
        public ViewResult IpadUserSet()
        {
            DbHelperSQL dbhepler = DBManager.SQLDBManger.getDbHelper(DBName);
            ViewBag.UserPower = dbhepler.GetFirstCell("SELECT TypeValues FROM BELRATOR_SYSDATA WHERE TYPENAME='UserPower'");
            ViewBag.RetailNotPay = dbhepler.GetFirstCell("SELECT TypeValues FROM BELRATOR_SYSDATA WHERE TYPENAME='RetailNotPay'");
            ViewBag.QtyPoint = dbhepler.GetFirstCell("SELECT digits FROM dbo.numberconfig WHERE typename='qty'");
            ViewBag.PricePoint = dbhepler.GetFirstCell("SELECT digits FROM dbo.numberconfig WHERE typename='price'");
            ViewBag.DiscountPoint = dbhepler.GetFirstCell("SELECT digits FROM dbo.numberconfig WHERE typename='discount'");
            ViewBag.TotalPoint = dbhepler.GetFirstCell("SELECT digits FROM dbo.numberconfig WHERE typename='total'");
            // Rows come back ordered by SORT, so the page lists prices in the order PriceOrder
            // last stored.
            ViewBag.price = dbhepler.QueryTable("SELECT NUM,PRICEKEY,PRICENAME,SORT FROM BELRATOR_PRICEPRIORITY ORDER BY SORT");
            return View();
        }

        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveRowAlertUserConfiguration()
        {
            try
            {
                // The timestamp is concatenated into the format string itself; only {0} and {1}
                // are placeholders, filled from the typevalues and typename request fields.
                string _Sql = string.Format("UPDATE BELRATOR_SYSDATA SET TYPEVALUES='{0}',XIWAMAXTIME='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE TYPENAME='{1}'",
                    SqlText(Request["typevalues"]),
                    SqlText(Request["typename"]));
                // Nothing is inserted, so "ERROR" comes back when the call reports no affected
                // row, for example when no row has that TYPENAME.
                return Content(DBManager.SQLDBManger.getDbHelper(DBName).ExcueNoQuery(_Sql) > 0 ? "OK" : "ERROR");
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 价格优先级
        /// </summary>
        /// <returns></returns>
        public ActionResult PriceOrder()
        {
            try
            {
                var _reader = new StreamReader(Request.InputStream);
                string BillInfo = _reader.ReadToEnd();
                // The body must be a JSON object with a "data" array; a non-object body fails the
                // cast and a missing "data" key fails the loop, and the catch returns either
                // exception's message.
                JObject _photoTable = (JObject)JsonConvert.DeserializeObject(BillInfo);
                StringBuilder Sql = new StringBuilder();
                int sort = 1;
                // Position sets priority: posting {"data":["a","b","c"]} stores SORT 1 for a, 2
                // for b and 3 for c; keys not listed keep their old SORT.
                foreach (var data in _photoTable["data"])
                {
                    Sql.Append("UPDATE BELRATOR_PRICEPRIORITY SET SORT='" + sort + "' WHERE PRICEKEY='" + SqlText(data) + "';");
                    sort += 1;
                }
                // All updates are sent as one batch, and "OK" is returned whenever the call
                // reports more than zero affected rows.
                return Content(DBManager.SQLDBManger.getDbHelper(DBName).ExcueNoQuery(Sql.ToString()) > 0 ? "OK" : "ERROR");
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
        #endregion
    }
}
