/*
 * Drives the admin site's controller actions through AdminRequest, which builds each controller
 * for a named site. FakeDbHelper.Install fits each database name with an answer function and
 * records the SQL texts and parameter strings that the action sends. Each test installs its fakes
 * first, then sets query, form, body or uploaded files on the request, calls one action, and
 * checks both the returned content and the recorded SQL. Two tests start local HTTP listeners
 * (SoapListener, LocalListener), so the calls to the registration and assistant servers arrive in
 * the test. One of them also writes an app setting for a while through reflection.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using EVTAVIA.Controllers;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.HSSF.UserModel;
using Newtonsoft.Json;
using Tests.Support;
using Xunit;

namespace Tests.Admin
{
    /// <summary>
    /// The admin site's jobs through the controller actions, the WEBEditionName data layer
    /// and a test-only DbHelperSQL.
    /// </summary>
    public class AdminTests
    {
        [Fact]
        public void permission_check_answers_yes_only_for_a_granted_limit()
        {
            // The answer function below captures this variable, so setting it to 0 later changes
            // what the same installed fake returns without installing it again.
            int granted = 1;
            // Only the limit lookup for a login and limit id is answered, with a one-cell table
            // that holds granted.
            FakeDbHelper.Install("AdmHome", sql => sql.Contains("FROM Belrator_UserLimitMain WHERE LoginID=@LoginID AND LimitID=@Limit") ? FakeDbHelper.Table("n", new object[] { granted }) : null);
            HomeController home = new AdminRequest("AdmHome").Controller<HomeController>();

            // A nonzero cell gives "yes" and zero gives "no" from the same controller instance.
            Assert.Equal("yes", home.Permissions("0001"));
            granted = 0;
            Assert.Equal("no", home.Permissions("0001"));
        }

        [Fact]
        public void session_keeps_the_user_that_opened_the_site()
        {
            // Any query on the user-limit table answers 1, so both Permissions calls go through
            // and leave their parameter strings in db.Parameters.
            FakeDbHelper db = FakeDbHelper.Install("AdmSession", sql => sql.Contains("FROM Belrator_UserLimitMain") ? FakeDbHelper.Table("n", new object[] { 1 }) : null);
            AdminRequest request = new AdminRequest("AdmSession");
            // The first call happens while the site is opened; its parameter string becomes
            // db.Parameters[0].
            request.Controller<HomeController>().Permissions("0001");

            //a punch-list query filtered on E5 and a mini-program user's password, on later requests
            request.Query.Clear();
            // The query string and form now name another user and password, and the test expects
            // neither to replace the session login.
            request.Query["loginID"] = "E5";
            request.Form["password"] = "E5pw";
            // The punch-list query takes Parameters[1], so the second permission check is recorded
            // at index 2.
            request.Controller<DataQueryController>().GetUserPunchList("E5", "2026-12-01", "2026-12-31", "", 10, 1);
            request.Controller<HomeController>().Permissions("0001");

            // Equal parameter strings for both permission checks show the later request still ran
            // as login 00001.
            Assert.Equal(db.Parameters[0], db.Parameters[2]);
            Assert.StartsWith("@LoginID=00001,", db.Parameters[2]);
            // The posted "E5pw" does not replace the session password, which the test expects to
            // stay "pw".
            Assert.Equal("pw", request.Session["PassWord"]);
        }

        [Fact]
        public void price_order_sorts_the_price_keys_in_the_posted_order()
        {
            // No answer function is needed because PriceOrder only writes.
            FakeDbHelper db = FakeDbHelper.Install("AdmIpad", null);
            // Body is the raw JSON request body, and its data array lists the price keys in their
            // new order.
            AdminRequest request = new AdminRequest("AdmIpad") { Body = "{\"data\":[\"88881\",\"RetailPrice\"]}" };

            Assert.Equal("OK", ((ContentResult)request.Controller<QUALALIXController>().PriceOrder()).Content);
            // Trace: index 0 "88881" gets SORT '1' and index 1 "RetailPrice" gets SORT '2'. Both
            // updates are joined into one batch, so exactly one SQL text is recorded.
            Assert.Equal("UPDATE BELRATOR_PRICEPRIORITY SET SORT='1' WHERE PRICEKEY='88881';UPDATE BELRATOR_PRICEPRIORITY SET SORT='2' WHERE PRICEKEY='RetailPrice';", db.Sql.Single());
        }

        [Fact]
        public void map_shows_the_requested_point()
        {
            AdminRequest request = new AdminRequest("AdmMap");
            request.Query["longitude"] = "116.4";
            request.Query["latitude"] = "39.9";

            // ShowMap hands the query's longitude and latitude to the view unchanged, as the
            // strings X and Y.
            ViewResult view = (ViewResult)request.Controller<WLTManageController>().ShowMap();
            Assert.Equal("116.4", view.ViewData["X"]);
            Assert.Equal("39.9", view.ViewData["Y"]);
        }

        [Fact]
        public void notice_upload_saves_the_picture_and_a_new_notice()
        {
            FakeDbHelper db = FakeDbHelper.Install("AdmNotice", null);
            AdminRequest request = new AdminRequest("AdmNotice");
            // operation picks the notice branch of the uploader, and title goes into the new
            // notice row.
            request.Form["operation"] = "notices";
            request.Form["title"] = "春季上新";
            // Adds a posted file with this name and content to the request.
            request.UploadFile("poster.png", new byte[] { 1, 2, 3 });

            // An empty JSON object is the success answer.
            Assert.Equal("{}", ((ContentResult)request.Controller<UploaderController>().ImagesUploader()).Content);
            // Single() requires exactly one file under the site's UserData/NoticeImages. The
            // stored name keeps the .png extension and the bytes are written unchanged.
            string saved = Directory.GetFiles(Path.Combine(request.SiteDir, "UserData", "NoticeImages")).Single();
            Assert.EndsWith(".png", saved);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(saved));
            Assert.StartsWith("INSERT INTO Belrator_ManageNotice", db.Sql.Single());
        }

        [Fact]
        public void photo_group_is_zipped_from_the_site_folder()
        {
            // The image query's one row gives a bill id, an image path relative to the site folder
            // and the uploader name.
            FakeDbHelper db = FakeDbHelper.Install("AdmPhoto", sql => sql.Contains("FROM Belrator_UpLoadImage u") ? FakeDbHelper.Table("BillId,ImgIn,loginname", new object[] { "B1", "UserData/shelf/a.jpg", "张三" }) : null);
            AdminRequest request = new AdminRequest("AdmPhoto");
            // The image file has to exist under the site folder before the action can put it into
            // the zip.
            Directory.CreateDirectory(Path.Combine(request.SiteDir, "UserData", "shelf"));
            File.WriteAllText(Path.Combine(request.SiteDir, "UserData", "shelf", "a.jpg"), "jpeg");

            // The action answers a JSON array of paths. The first two characters of the single
            // entry are dropped before it is joined to the site folder.
            string zip = JsonConvert.DeserializeObject<string[]>(request.Controller<DataQueryController>().PhotoZipPath("emporename", "", "00001")).Single();
            // With the "emporename" grouping, the id 00001 is bound as @ID against u.etypeid.
            Assert.Contains("u.etypeid=@ID", db.Sql.Single());
            using (ZipFile file = new ZipFile(Path.Combine(request.SiteDir, zip.Substring(2))))
            {
                // The entry is named by the file name alone, without the UserData/shelf folders.
                Assert.NotNull(file.GetEntry("a.jpg"));
            }
        }

        [Fact]
        public void photo_summary_gives_the_asked_page_and_counts_all_rows()
        {
            FakeDbHelper.Install("AdmSummary", sql => sql.Contains("FROM Belrator_UpLoadImage u") ? FakeDbHelper.Table("ID,Name,ImgCount",
                new object[] { "S1", "一店", 1 }, new object[] { "S2", "二店", 2 }, new object[] { "S3", "三店", 3 }, new object[] { "S4", "四店", 4 }, new object[] { "S5", "五店", 5 }) : null);

            // Trace: two rows a page, and page 3 starts at row index 4, so only S5 comes back.
            // Count still reports all five rows.
            string json = new AdminRequest("AdmSummary").Controller<DataQueryController>().GetPhotoSummaryList("store", "2026-12-01", "2026-12-31", "", "", "", 2, 3);
            Assert.Equal("{\"Data\":[{\"ID\":\"S5\",\"Name\":\"五店\",\"ImgCount\":5}],\"Count\":5}", json);
        }

        [Fact]
        public void photo_print_shows_each_photo_with_its_title()
        {
            FakeDbHelper.Install("AdmPrint", sql => sql.Contains("FROM Belrator_UpLoadImage u") ? FakeDbHelper.Table("BillId,billdate,StoreName,address,ImgIn,loginname,times,typename",
                new object[] { "B1", "2026-12-01 09:00", "一店", "长安街1号", "UserData/shelf/a.jpg", "张三", "09:00", "货架" }) : null);

            string html = ((ContentResult)new AdminRequest("AdmPrint").Controller<DataQueryController>().PhotoDetailList("00001", "emporename", "")).Content;
            Assert.Contains("<td colspan='6'>2026-12-01 09:00 一店 长安街1号</td>", html);
            // The image src is the stored path prefixed with ../, and the alt text ends with a
            // <br/> before the address.
            Assert.Contains("src='../UserData/shelf/a.jpg'  alt='张三 张三 09:00 货架 <br/>长安街1号'", html);
        }

        [Fact]
        public void punch_list_exports_to_excel()
        {
            FakeDbHelper db = FakeDbHelper.Install("AdmPunch", sql => sql.Contains("FROM Belrator_UserKaoQin a") ? FakeDbHelper.Table("FULLNAME,Date,InTime,InState,InAddress,InComment,OutTime,OutState,OutAddress,OutComment",
                new object[] { "张三", "2026-12-01", "08:55", "正常", "公司", "", "18:01", "正常", "公司", "" }) : null);
            AdminRequest request = new AdminRequest("AdmPunch");

            // An empty login id and the date range become the query's parameters, and the result
            // is an .xls stream.
            FileStreamResult file = (FileStreamResult)request.Controller<DataQueryController>().GetExcelUserKaoQin("", "2026-12-01", "2026-12-31");
            Assert.Equal("打卡清单.xls", file.FileDownloadName);
            var sheet = new HSSFWorkbook(file.FileStream).GetSheetAt(0);
            // Data starts on row 1 under the header row. The sheet's cells are shifted one place
            // from the query's columns: FULLNAME is in cell 1 and OutTime in cell 7.
            Assert.Equal("张三", sheet.GetRow(1).GetCell(1).StringCellValue);
            Assert.Equal("18:01", sheet.GetRow(1).GetCell(7).StringCellValue);
            Assert.Contains("WHERE a.SignType=1 AND a.Date>=@BeginDate AND a.Date<=@EndDate", db.Sql.Single());
            Assert.EndsWith("order by QDate desc, SignInTimer desc,SignOutTimer desc", db.Sql.Single());
            // The empty login and team ids are still bound, as empty values.
            Assert.Equal("@LoginID=, @BeginDate=2026-12-01, @EndDate=2026-12-31, @TeamID=", db.Parameters.Single());
        }

        [Fact]
        public void registration_record_shows_the_licence_type()
        {
            // The fake is installed under the system database name. The sysobjects existence check
            // answers 1 and the licence table returns one record.
            FakeDbHelper.Install("RalmevelSystemData", sql => sql.Contains("sysobjects") ? FakeDbHelper.Table("n", new object[] { 1 })
                : sql.Contains("FROM Belrator_Data") ? FakeDbHelper.Table("type,RegisterTime,RegisterEndTime,RegisterUsercount", new object[] { "0000200001", "2026-01-01", "2027-01-01", "5" }) : null);
            AdminRequest request = new AdminRequest("AdmReg");

            string json = ((ContentResult)request.Controller<RegisterController>().GetRegisteList(10, 0)).Content;
            // The user count and end date pass through as strings, and FeeType is derived from the
            // type code.
            Assert.Contains("\"RegisteCount\":\"5\",\"RegisteEndDate\":\"2027-01-01\",\"FeeType\":\"买断\"", json);
        }

        [Fact]
        public void restoring_a_device_is_refused_when_the_licensed_devices_are_in_use()
        {
            // Two devices in use, d1 and d2, against a licensed count of 2.
            FakeDbHelper db = FakeDbHelper.Install("AdmLeave", sql => sql.Contains("FROM BELRATOR_REGISTERUSER WHERE DELETED='0'") ? FakeDbHelper.Table("Imie", new object[] { "d1" }, new object[] { "d2" })
                : sql.Contains("SELECT REGISTERUSERCOUNT FROM RalmevelSystemData.DBO.BELRATOR_DATA") ? FakeDbHelper.Table("REGISTERUSERCOUNT", new object[] { "2" }) : null);
            AdminRequest request = new AdminRequest("AdmLeave");

            // Trace: bringing d3 back would make 3 devices in use against 2 licensed, so the
            // action answers with the refusal text.
            string answer = ((ContentResult)request.Controller<RegisterController>().Leaving("g3,L3,d3,王五", "1")).Content;
            Assert.Equal("本操作将导致在用设备台数超出注册用户数，请先解除其他设备再进行恢复操作", answer);
            // The refusal comes before any write.
            Assert.DoesNotContain(db.Sql, sql => sql.StartsWith("UPDATE"));
        }

        [Fact]
        public void activation_refused_by_the_registration_server_leaves_the_licence_as_it_was()
        {
            // The system database reports its tables present and no device record yet.
            FakeDbHelper sys = FakeDbHelper.Install("RalmevelSystemData", sql => sql.Contains("sysobjects") ? FakeDbHelper.Table("n", new object[] { 1 })
                : sql.Contains("SELECT COUNT(*) FROM Belrator_ImieInfo") ? FakeDbHelper.Table("n", new object[] { 0 }) : null);
            FakeDbHelper.Install("AdmActivate", null);
            AdminRequest request = new AdminRequest("AdmActivate");
            // Every activation form field is filled: zctype gets 00002 and the rest get x.
            foreach (string field in new[] { "usercode", "userfullname", "person", "persontel", "zcnum", "zctype", "regtype", "province", "city", "chkObjs" })
            {
                request.Form[field] = field == "zctype" ? "00002" : "x";
            }
            NameValueCollection settings = ConfigurationManager.AppSettings;
            // AppSettings is read-only at run time. Clearing the non-public IsReadOnly flag lets
            // the test set RegServiceUrl, and the finally block removes the setting and sets the
            // flag again so other tests see the configuration unchanged.
            PropertyInfo readOnly = typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
            // The listener answers the SOAP call with HTTP 200 and a result whose ReCode is FAL.
            using (SoapListener server = new SoapListener(HttpStatusCode.OK,
                "<GetActivateRegInfoNewResponse xmlns=\"http://tempuri.org/\"><GetActivateRegInfoNewResult>{\"ReCode\":\"FAL\",\"ReMessage\":\"未审核\"}</GetActivateRegInfoNewResult></GetActivateRegInfoNewResponse>"))
            {
                readOnly.SetValue(settings, false);
                settings["RegServiceUrl"] = "http://" + server.Host + "/RegService.asmx";
                try
                {
                    // Even a refused activation gives the pending message, and the listener's
                    // captured body shows the SOAP request was sent.
                    Assert.Equal("注册申请正在提交，请稍后！", ((ContentResult)request.Controller<RegisterController>().jihuosavedata()).Content);
                    Assert.Contains("<GetActivateRegInfoNew xmlns=\"http://tempuri.org/\">", server.Body);
                }
                finally
                {
                    settings.Remove("RegServiceUrl");
                    readOnly.SetValue(settings, true);
                }
            }
            // \b stops the pattern from matching longer table names that begin with Belrator_Data.
            Assert.DoesNotContain(sys.Sql, sql => Regex.IsMatch(sql, "(UPDATE|INSERT INTO|DELETE FROM) Belrator_Data\\b"));
            // The device record is still inserted, so only the licence stays as it was.
            Assert.Contains(sys.Sql, sql => sql.StartsWith("INSERT INTO Belrator_ImieInfo"));
        }

        [Fact]
        public void wechat_users_are_paged()
        {
            // The matched text, with two spaces before 1=1, has to equal the controller's SQL
            // exactly.
            FakeDbHelper.Install("AdmWx", sql => sql.Contains("FROM Belrator_UserWeChat WHERE  1=1") ? FakeDbHelper.Table("SysID,WeChatID", new object[] { "w1", "a" }, new object[] { "w2", "b" }) : null);
            AdminRequest request = new AdminRequest("AdmWx");

            // Trace: with one row a page, index 1 selects the second row, w2, so the page index
            // counts from zero. Total still counts both rows.
            string json = ((ContentResult)request.Controller<WeChatAssistantController>().InformationSettingQuery(1, 1)).Content;
            Assert.Equal("{\"dTable\":[{\"SysID\":\"w2\",\"WeChatID\":\"b\"}],\"Result\":true,\"Total\":2}", json);
        }

        [Fact]
        public void mini_program_user_reaches_the_assistant_server_with_its_password_whole()
        {
            // Filled by the listener from the query strings of the two calls it receives.
            string pass = null, user = null;
            // Answers every request with the text/plain body "true".
            using (LocalListener server = new LocalListener("text/plain", ctx =>
            {
                if (ctx.Request.Url.AbsolutePath.EndsWith("CheckSmallProPass")) pass = ctx.Request.QueryString["pass"];
                if (ctx.Request.Url.AbsolutePath.EndsWith("WxProUserBaseInfo")) user = ctx.Request.QueryString["jsonvalue"];
                return "true";
            }))
            {
                // The action reads the assistant server's address from WXSerUrl, which here is the
                // listener's host.
                FakeDbHelper.Install("RalmevelSystemData", sql => sql.Contains("FROM Belrator_UserPCInfo") ? FakeDbHelper.Table("WXSerUrl", new object[] { server.Host })
                    : sql.Contains("FROM Belrator_ZT") ? FakeDbHelper.Table("ztname", new object[] { "ZT" }) : null);
                // The password holds &, + and a space, which would split or change a query-string
                // value unless encoded.
                System.Data.DataTable dt = FakeDbHelper.Table("LoginID,PassWord,Mobile,Person,State,SysID,Comment", new object[] { "00001", "a&b+c d", "139", "p", "1", "s1", "" });

                string res = new AdminRequest("AdmMini").Controller<WeChatAssistantController>().UploadMiniProgramUserInfo(dt, "new", "", "");
                Assert.Equal("保存成功", res);
                // Both the pass parameter and the PassWord field of the JSON decode back to the
                // exact password.
                Assert.Equal("a&b+c d", pass);
                Assert.Equal("a&b+c d", (string)Newtonsoft.Json.Linq.JObject.Parse(user)["PassWord"]);
            }
        }
    }
}
