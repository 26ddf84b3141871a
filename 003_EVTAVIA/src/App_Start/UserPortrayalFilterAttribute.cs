/*
 * After each MVC action's result has run, builds a "controller/action" key from the route data,
 * reads the controller's DBName property as the server, maps the key to a fixed table name and, on
 * a match, hands table and server to UserPortrayal.UpLoadUserPortrayal. Actions with no mapping
 * upload nothing. Any exception during this is caught and discarded, so the response already
 * produced is never affected.
 */
using DBUtility;
using System;
using System.Web.Mvc;

namespace EVTAVIA.App_Start
{
    /// <summary>
    /// 用户画像全局过滤器
    /// </summary>
    public class UserPortrayalFilterAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// 在执行一个行为方法的结果后执行
        /// </summary>
        /// <param name="filterContext">过滤器上下文</param>
        public override void OnResultExecuted(ResultExecutedContext filterContext)
        {
            base.OnResultExecuted(filterContext);
            // Runs after the base handling, once the result has executed.
            UpLoadUserPortrayal(filterContext);
        }

        /// <summary>
        /// 上传用户行为画像
        /// </summary>
        /// <param name="filterContext">过滤器上下文</param>
        private void UpLoadUserPortrayal(ResultExecutedContext filterContext)
        {
            try
            {
                // For controller "WLTManage" and action "QRCode" this gives "WLTManage/QRCode". If
                // either route value is missing, ToString throws and the catch below ends the
                // upload.
                var actionName = filterContext.RouteData.Values["controller"].ToString() + "/" + filterContext.RouteData.Values["action"].ToString();
                // Reflection requires the controller to expose a public DBName property with a
                // non-null value. Otherwise an exception is thrown and swallowed, and nothing is
                // uploaded.
                var server = filterContext.Controller.GetType().GetProperty("DBName").GetValue(filterContext.Controller, null).ToString();
                var tableName = string.Empty;
                // The string switch compares ordinally and is case-sensitive, so a key only
                // matches when its casing is exactly as written here.
                switch (actionName)
                {
                    case "WLTManage/UserConfiguration":
                        tableName = "WLTGY_Server_Main_UserConfig";
                        break;
                    case "WLTManage/GetUserRightsList":
                        tableName = "WLTGY_Server_Main_UserLimit";
                        break;
                    case "WLTManage/CommodityInformation":
                        tableName = "WLTGY_Server_Main_PTypeInfo";
                        break;
                    case "WLTManage/QRCode":
                        tableName = "WLTGY_Server_Main_QRCodeUrl";
                        break;
                    case "DataQuery/PhotoSummary":
                        tableName = "WLTGY_Server_Main_PhotoManager";
                        break;
                    case "DataQuery/PhotoQuery":
                        tableName = "WLTGY_Server_Main_PhotoQuery";
                        break;
                    case "WLTManage/AttendanceGroupSetting":
                        tableName = "WLTGY_Server_Main_Attence";
                        break;
                    case "DataQuery/PunchList":
                        tableName = "WLTGY_Server_Main_AttenceDetail";
                        break;
                    case "DataQuery/AttendanceStatistics":
                        tableName = "WLTGY_Server_Main_SignCount";
                        break;
                    case "DataQuery/AttendanceList":
                        tableName = "WLTGY_Server_Main_SignDetail";
                        break;
                    case "WeChatAssistant/V_ConnConfiguration":
                        tableName = "WLTGY_Server_Main_SqlServerSet";
                        break;
                    case "WeChatAssistant/V_MiniProgram":
                        tableName = "WLTGY_Server_Main_WeChatMiniProgramUser";
                        break;
                    case "WeChatAssistant/V_Subscription":
                        tableName = "WLTGY_Server_Main_WeChatServiceUser";
                        break;
                    case "WLTGY_Server_Main_WeChatServiceUser":
                        tableName = "WLTGY_Server_Main_WeChatServiceUser";
                        break;
                }
                // An empty tableName means the action has no mapping, so the upload is skipped.
                if (!string.IsNullOrWhiteSpace(tableName))
                {
                    UserPortrayal.UpLoadUserPortrayal(tableName, server);
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
