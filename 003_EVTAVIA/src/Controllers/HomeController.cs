/*
 * Builds the main landing page and answers permission checks for the logged-in user. Default fills
 * four menu lists from the current database, adds the year, login, edition and database names, a
 * name looked up by ZTCode in a separate database and a version string, then renders. Permissions
 * hands the check to the edition-specific interface chosen by EditionName and turns its number
 * into "yes" or "no".
 */
using System.Web.Mvc;
using DBUtility.DBManager;
using System;
using Newtonsoft.Json.Linq;
using DBUtility;
using DBManager = DBUtility.DBManager;
using WEBEditionName = DBUtility.WEBEditionName;

namespace EVTAVIA.Controllers
{
	/// <summary>
	/// 首页
	/// </summary>
	public class HomeController : BaseController
	{
		/// <summary>
		/// All four queries join the two limit tables for the current LoginId, keep rows with
		/// Main='1' and sort by SortNum; they differ only in the TeamID literal, which decides
		/// which ViewBag list the rows land in.
		/// </summary>
		public ViewResult Default() {
			var sqlHelper = DBManager.SQLDBManger.getDbHelper(DBName);
			ViewBag.UserSet=sqlHelper.QueryTable(@"SELECT Wum.LimitID LimitType,Wum.LimitName FROM dbo.Belrator_UserLimitMain wul
                                                                            INNER JOIN Belrator_UserLimitModel Wum ON wul.LimitID = Wum.LimitID
                                                                            WHERE   LoginID='"+ SqlText(LoginId) + @"' AND Main='1'  AND  wum.TeamID='000010000100001'
                                                                       ORDER BY Wum.SortNum");

            ViewBag.DataSelect=sqlHelper.QueryTable(@"SELECT  Wum.LimitID LimitType,Wum.LimitName FROM dbo.Belrator_UserLimitMain wul
                                                                             INNER JOIN Belrator_UserLimitModel Wum ON wul.LimitID = Wum.LimitID
                                                                             WHERE   LoginID='" + SqlText(LoginId) + @"' AND Main='1' AND  TeamID='000010000100002'
                                                                         ORDER BY Wum.SortNum");
			ViewBag.WeChatSet=sqlHelper.QueryTable(@"SELECT Wum.LimitID LimitType,Wum.LimitName FROM dbo.Belrator_UserLimitMain wul
                                                                                 INNER JOIN Belrator_UserLimitModel Wum ON wul.LimitID = Wum.LimitID 
                                                                                WHERE    LoginID='"+ SqlText(LoginId) +@"' AND Main='1' AND TeamID='000010000100003'
                                                                           ORDER BY Wum.SortNum");
			ViewBag.RegSet=sqlHelper.QueryTable(@"SELECT Wum.LimitID LimitType,Wum.LimitName FROM dbo.Belrator_UserLimitMain wul
                                                                                INNER JOIN Belrator_UserLimitModel Wum ON wul.LimitID = Wum.LimitID 
                                                                                WHERE   LoginID='" + SqlText(LoginId) + @"' AND Main='1' AND TeamID='000010000100004'
                                                                         ORDER BY Wum.SortNum");

			ViewBag.Year= DateTime.Now.ToString("yyyy");
			ViewBag.LoginName = LoginName;
			ViewBag.EditName = EditionName;
			ViewBag.DBName= DBName;
			// This lookup uses the RalmevelSystemData database rather than DBName, keyed by the
			// inherited ZTCode.
			ViewBag.ShowEditionName= ((object)DBManager.SQLDBManger.getDbHelper("RalmevelSystemData").GetFirstCell(string.Format("select ZTName from Belrator_ZT where ZTCode='{0}'", SqlText(ZTCode)))).ToString();
			//版本号
			try
			{
				// GetVersion returns an empty string when either setting has no row, so GyVersion
				// can be empty; the "7.5" literal is used only when a query throws.
				ViewBag.GyVersion = GetVersion();
			}
			catch (Exception)
			{
				ViewBag.GyVersion = "7.5";
			}
			ViewBag.WLTVERSION = "ELBERIX";
			// Runs on every Default request, after the ViewBag is filled and before the view
			// renders.
			UserPortrayal.UpLoadUserPortrayal(DBName);
			return View();
		}

		public string GetVersion()
		{
			//判断是连锁版还是线下版
			var SerEditionValue = DBManager.SQLDBManger.getDbHelper(DBName).QueryTable("SELECT TypeValues FROM  dbo.Belrator_Sysdata WHERE TypeName='SerEdition'");
			var SerVerValue = DBManager.SQLDBManger.getDbHelper(DBName).QueryTable("SELECT TypeValues FROM  dbo.Belrator_Sysdata WHERE TypeName='SerVer'");
			if (SerEditionValue.Rows.Count > 0&&SerEditionValue!=null&&SerVerValue.Rows.Count>0&&SerEditionValue!=null)
			{
				// With SerVer "A" and SerEdition "B" this yields "当前版本号：A~B"; only the first cell
				// of each table is read.
				return "当前版本号：" + SerVerValue.Rows[0][0].ToString() + "~" + SerEditionValue.Rows[0][0].ToString();
			}
			return "";
		}

		/// <summary>
		/// 后台首页页
		/// </summary>
		/// <returns></returns>
		public ActionResult HomePage()
		{
			return View();
		}
		/// <summary>
		/// 查询用户的权限
		/// </summary>
		/// <param name="limit">用户权限的类型()</param>
		/// <returns>返回给前台相应的数据:yes-有权限、no-没有权限</returns>
		public string Permissions(string limit) {
			// Any count above zero gives "yes"; zero or a negative value gives "no".
			if (WEBEditionName.WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).Permissions(limit,LoginId,DBName) > 0)
				return "yes";
			else
				return "no";

		}

		/// <summary>
		/// 转义SQL字符串中的单引号
		/// </summary>
		private static string SqlText(object value)
		{
			// Doubling quotes turns a'b into a''b so the value stays inside a quoted SQL literal;
			// null stays null, and a null joined into the query text becomes an empty string.
			return value == null ? null : value.ToString().Replace("'", "''");
		}

	}
}
