/*
 * Drives the web service's methods in-process against a recording FakeDbHelper, with no database.
 * Each test installs the fake through Fake, which always answers the user-rights query with full
 * rights and hands every other statement to the test's own answer. The test then builds the
 * request with Req, calls one web method, parses its JSON reply and checks both reply fields and
 * the SQL text or parameters the fake recorded. Echo tables make it easy to see which column feeds
 * which reply field. Tests that change process-wide state, such as .appPath or the current
 * directory, restore it in finally.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using EVTAVIA;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The phone app's web service, one test per group of web methods: the web method is called with request JSON
    /// and runs through the real BLL and edition classes down to a FakeDbHelper put under the account-set name.
    /// </summary>
    public class WebServiceTests
    {
        /// <summary>
        /// Account-set name used both as DbName in every request and as the key the fake is
        /// installed under. The two must match for the service's queries to reach the fake.
        /// </summary>
        private const string Db = "WebTestZT";
        /// <summary>
        /// xUnit creates a new class instance per test, so each test gets its own service object.
        /// </summary>
        private readonly AndroidWebSevice svc = new AndroidWebSevice();

        /// <summary>Installs the fake for the account set; the user-rights query answers "all rights".</summary>
        private static FakeDbHelper Fake(Func<string, DataTable> answer)
        {
            FakeDbHelper fake = FakeDbHelper.Install(Db);
            // Full rights: every count column is 1 and SysType is "1", so rights checks do not cut
            // results short.
            DataTable rights = FakeDbHelper.Table("UserPower,SysType,PNum,BNum,KNum,ANum,SNum,ENum", new object[] { "", "1", 1, 1, 1, 1, 1, 1 });
            // The rights query is recognised by its text. Everything else, including a null reply,
            // comes from the test's answer.
            fake.Answer = sql => sql.Contains("TypeName='UserPower'),'') UserPower") ? rights : answer(sql);
            return fake;
        }

        /// <summary>A one-row table whose every value is its column's name.</summary>
        private static DataTable Echo(string columns)
        {
            // Each trimmed name becomes its own value. For example, Echo("Qty,Total") gives one
            // row with Qty="Qty" and Total="Total", so a reply field holding "Total" came from
            // that column.
            return FakeDbHelper.Table(columns, columns.Split(',').Select(c => (object)c.Trim()).ToArray());
        }

        /// <summary>Request JSON: the account set, edition and user, plus the given fields.</summary>
        private static string Req(string edition, object fields)
        {
            // The identity fields are set after the test's fields, so they overwrite any
            // same-named field the test passed.
            JObject o = JObject.FromObject(fields);
            o["DbName"] = Db;
            o["EditionName"] = edition;
            o["LoginID"] = "00001";
            return o.ToString(Formatting.None);
        }

        private static string Sql(FakeDbHelper fake)
        {
            // Newline-joined so one Assert.Contains substring check can search every recorded
            // statement at once.
            return string.Join("\n", fake.Sql);
        }

        [Fact]
        public void GraspBillDlyAccount_posts_the_bill_through_the_posting_procedure()
        {
            // Ret 1 becomes Success "1", and Msg is appended after "DlyAccount:". BillID 101 is
            // passed as @Vchcode, with @NewVchcode 0.
            FakeDbHelper fake = Fake(sql => sql.StartsWith("EXEC PR_BelratorDlyAccount") ? FakeDbHelper.Table("Ret,Msg", new object[] { 1, "XS-0001" }) : null);
            JObject res = JObject.Parse(svc.GraspBillDlyAccount(Req("FZBANV30", new { BillID = "101", BillType = "Buy", UserID = "00001" })));
            Assert.Equal("1", (string)res["Success"]);
            Assert.Equal("DlyAccount:XS-0001", (string)res["MsgType"]);
            Assert.Contains("EXEC PR_BelratorDlyAccount @Vchcode=101, @NewVchcode=0", fake.Sql);
        }

        [Fact]
        public void UpLoadBelratorBillServer_refuses_an_FZNet_edit_whose_draft_is_gone_and_keeps_the_draft_while_the_new_bill_fails()
        {
            // Captured by the answer, so changing drafts later changes what the draft-count query
            // returns.
            int drafts = 0;
            FakeDbHelper fake = Fake(sql => sql.Contains("FROM DlyNdx WHERE Vchcode=@Vchcode AND draft='1'") ? FakeDbHelper.Table("n", new object[] { drafts }) : null);
            // An edit request (IfEditBill "1") of bill 55 in edition FZNetII97. The same string is
            // sent twice below.
            string edit = Req("FZNetII97", new { BillNumberID = "B-2", Billndex = new { BillNumberID = "B-2", IfEditBill = "1", BillType = "Sale", EditBillID = "55" } });
            JArray res = JArray.Parse(svc.UpLoadBelratorBillServer(edit));
            Assert.Equal("0", (string)res[0]["Success"]);
            Assert.Equal("提交修改的单据，原始单据已不存在！", (string)res[0]["MsgType"]);

            // With the draft present the check passes, but the new bill still fails because every
            // other query gets null. No delete from DlyNdx is issued, so the draft stays.
            drafts = 1;
            res = JArray.Parse(svc.UpLoadBelratorBillServer(edit));
            Assert.Equal("0", (string)res[0]["Success"]);
            Assert.DoesNotContain("delete from DlyNdx", Sql(fake));
        }

        [Fact]
        public void StockPDState_opens_the_stock_take_of_the_warehouse()
        {
            // No query answers, yet the stock take still opens: success depends only on the insert
            // being issued.
            FakeDbHelper fake = Fake(sql => null);
            JArray res = JArray.Parse(svc.StockPDState(Req("FZNetII66", new { KTypeID_ = "00002" })));
            Assert.Equal("1", (string)res[0]["Success"]);
            Assert.Contains("insert into StockPdState(KtypeId,PdDate)", Sql(fake));
        }

        [Fact]
        public void GetPtypeStock_lists_colour_size_stock_with_its_sum()
        {
            // The sum query answers 7. Every other query echoes its column names, so BodyList rows
            // carry names instead of data.
            FakeDbHelper fake = Fake(sql => sql.Contains("sumQty") ? FakeDbHelper.Table("sumQty", new object[] { 7m })
                : Echo("KtypeId,KtypeName,ColorId,ColorName,Qty,SizeId,SizeName"));
            // The apostrophe in the id must reach the SQL doubled inside the quoted literal, as
            // checked below.
            JObject res = JObject.Parse(svc.GetPtypeStock(Req("FZNetII66", new { PTypeID = "P0'1", CountNub = "0" })));
            Assert.Equal("7", (string)res["SumQty"]);
            // The reply key is KTypeName while the column is KtypeName, so the key's casing is set
            // by the service.
            Assert.Equal("KtypeName", (string)res["BodyList"][0]["KTypeName"]);
            Assert.Contains("a.PtypeId = 'P0''1'", Sql(fake));
        }

        [Fact]
        public void GetCostReport_sums_the_expense_bills()
        {
            // Two expense rows of 10 and 2.5 for the same account; 10 + 2.5 gives the SumTotal of
            // 12.5 checked below.
            FakeDbHelper fake = Fake(sql => sql.Contains("AfullName") ? FakeDbHelper.Table("AtypeID,AfullName,Total,EtypeID",
                new object[] { "0000400003001", "房租", 10m, "E1" }, new object[] { "0000400003001", "房租", 2.5m, "E2" }) : null);
            JArray res = JArray.Parse(svc.GetCostReport(Req("FZNetII66", new { STypeID_ = "", BeginDate = "2026-12-01", EndDate = "2026-12-13", ETypeID_ = "", ATypeID_ = "", CountNub = "1" })));
            Assert.Equal("12.5", (string)res[0]["SumTotal"]);
            Assert.Contains("TypeID='0000400003'", Sql(fake));
        }

        [Fact]
        public void GetBTypeSaleReport_totals_sales_by_customer()
        {
            // Every query returns the same two customers. Qty 2 + 3 = 5 and Total 20 + 30 = 50,
            // which are the sums checked below.
            FakeDbHelper fake = Fake(sql => FakeDbHelper.Table("BTypeID_,ParID,Sonnum,BTypeCode,BTypeName,Unit,Qty,Price,Total,MTotal,MlRate",
                new object[] { "B1", "00000", "0", "K01", "甲", "", 2m, 10m, 20m, 5m, "0.25" },
                new object[] { "B2", "00000", "0", "K02", "乙", "", 3m, 10m, 30m, 6m, "0.2" }));
            JArray res = JArray.Parse(svc.GetBTypeSaleReport(Req("FZNetII66", new { PTypeID_ = "", SortID = "0", STypeID_ = "", BeginDate = "2026-12-01", EndDate = "2026-12-13", KTypeID_ = "", ETypeID_ = "", BTypeID_ = "", CountNub = "1", DTypeID_ = "", GroupID = "" })));
            Assert.Equal("5", (string)res[0]["SumQty"]);
            Assert.Equal("50", (string)res[0]["SumTotal"]);
            Assert.Equal(2, res[0]["BodyList"].Count());
            // The end date must appear in the SQL text, so the date filter is inlined.
            Assert.Contains("2026-12-13", Sql(fake));
        }

        [Fact]
        public void GetProcurementSupplierStat_lists_purchases_by_supplier()
        {
            // Only the supplier query, recognised by its FROM clause, answers; other queries get
            // null.
            FakeDbHelper fake = Fake(sql => sql.Contains("FROM BType BT") ? Echo("BTypeID_,ParID,Sonnum,BTypeCode,BTypeName,Unit,Qty,Price,Total") : null);
            JArray res = JArray.Parse(svc.GetProcurementSupplierStat(Req("FZNetII66", new { STypeID_ = "", BeginDate = "2026-12-01", EndDate = "2026-12-13", KTypeID_ = "", PTypeID_ = "", ETypeID_ = "", BTypeID_ = "", DTypeID_ = "", CountNub = "0" })));
            Assert.Equal("BTypeName", (string)res[0]["BodyList"][0]["BTypeName"]);
            Assert.Contains("FROM BType BT", Sql(fake));
        }

        [Fact]
        public void GetBillReportOfBillList_lists_the_bills_of_the_period()
        {
            // Two bills in a fixed order. The reply must keep that order and return BillTotal as
            // the number 120.5.
            FakeDbHelper fake = Fake(sql => sql.Contains("STypeName") ? FakeDbHelper.Table("BillID,BillCode,BillDate,BillTotal,STypeName",
                new object[] { 101, "XS-001", "2026-12-02", 120.5m, "总店" }, new object[] { 102, "XS-002", "2026-12-03", 80m, "总店" }) : null);
            JObject res = JObject.Parse(svc.GetBillReportOfBillList(Req("FZNetII66", new { BeginDate = "2026-12-01", EndDate = "2026-12-13", BillType = "Sale", CountNub = "1" })));
            Assert.Equal("1", (string)res["Success"]);
            Assert.Equal(new[] { "XS-001", "XS-002" }, res["ResData"].Select(r => (string)r["BillCode"]));
            Assert.Equal(120.5m, (decimal)res["ResData"][0]["BillTotal"]);
            Assert.Contains("STypeName", Sql(fake));
        }

        [Fact]
        public void GetStatsBoardOfBuyReport_totals_the_purchases()
        {
            // One summary row; BillsQty 3 must come back as "3".
            FakeDbHelper fake = Fake(sql => sql.Contains("BillsQty") ? FakeDbHelper.Table("SumTotal,BillsQty", new object[] { 250.5m, 3 }) : null);
            JObject res = JObject.Parse(svc.GetStatsBoardOfBuyReport(Req("FZNetII66", new { BeginDate = "2026-12-01", EndDate = "2026-12-13", STypeID = "" })));
            Assert.Equal("3", (string)res["ResData"]["BillsQty"]);
            Assert.Contains("a.VchType IN ('6','34')", Sql(fake));
        }

        [Fact]
        public void GetBillAuditRepeat_names_the_maker_when_the_bill_is_already_in_approval()
        {
            // The bill-name lookup maps Sale to type 11. The approval query then reports the bill
            // as already submitted, with its maker and date.
            FakeDbHelper fake = Fake(sql => sql.Contains("Belrator_BillNameGrasp") ? FakeDbHelper.Table("BillTypeID", new object[] { "11" })
                : sql.Contains("FROM AuditingBill a") ? FakeDbHelper.Table("BillDate,VchCode,FullName", new object[] { "2026-12-12", 101, "李四" }) : null);
            JArray res = JArray.Parse(svc.GetBillAuditRepeat(Req("FZNetII66", new { BillNumberID = "101", BillType = "Sale" })));
            Assert.Equal("李四", (string)res[0]["FullName"]);
            Assert.Equal("2026-12-12", (string)res[0]["BillDate"]);
            // Both the bill number and the looked-up type are inlined into the approval query.
            Assert.Contains("a.VchCode=101 AND b.BillType=11", Sql(fake));
        }

        [Fact]
        public void UpdateWltDatabase_writes_the_offline_data_package()
        {
            // A fresh folder made the current directory, because the package's .db file is written
            // relative to it, as the path checked below shows.
            string dir = Path.Combine(Path.GetTempPath(), "webtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                // Two sizes with SysRow 1 and 2. Reading the package in SysRow order must give
                // "M,L".
                FakeDbHelper fake = Fake(sql => sql.Contains("From SIZE") ? FakeDbHelper.Table("SizeID,SizeName,BarCode,SysRow,Comment,XiWaMaxNumber,tag",
                    new object[] { "S1", "M", "01", 1, "", "1", "0" }, new object[] { "S2", "L", "02", 2, "", "2", "0" }) : null);
                JArray res = JArray.Parse(svc.UpdateWltDatabase(Req("FZNetII66", new { Version = "1", CodeWord = "WltWord" })));
                // Success carries the package's file name, the account set plus ".db".
                Assert.Equal(Db + ".db", (string)res[0]["Success"]);
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(dir, Db + ".db")))
                {
                    conn.Open();
                    Assert.Equal("M,L", string.Join(",", ReadAll(new SQLiteCommand("SELECT SizeName FROM SIZE ORDER BY SysRow", conn))));
                }
                // After writing the package, the service records the update time in
                // Belrator_Sysdata.
                Assert.Contains("update Belrator_Sysdata set TypeValues=@Time where TypeName='UpdateDBTimer'", fake.Sql);
            }
            finally
            {
                // Restored before deleting the folder, which cannot be removed while it is the
                // current directory.
                Environment.CurrentDirectory = cwd;
                // Pooled SQLite connections may keep the package file open, which would block
                // Directory.Delete.
                SQLiteConnection.ClearAllPools();
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Returns column 0 of every row as a string. GetString throws if a value is not text.
        /// </summary>
        private static string[] ReadAll(SQLiteCommand cmd)
        {
            using (SQLiteDataReader r = cmd.ExecuteReader())
            {
                System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
                while (r.Read())
                {
                    values.Add(r.GetString(0));
                }
                return values.ToArray();
            }
        }

        [Fact]
        public void GetPTypeImage_gives_the_numbered_image_of_a_product()
        {
            // One image row for product P1, number 2. The query must bind both the product and the
            // number.
            FakeDbHelper fake = Fake(sql => sql.Contains("from Belrator_PtypeImage") ? FakeDbHelper.Table("PtypeID_,NubCount,ImageUrl", new object[] { "P1", "2", "UserData/P1_2.jpg" }) : null);
            JArray res = JArray.Parse(svc.GetPTypeImage(Req("FZNetII66", new { PtypeID_ = "P1", NubCount = "2" })));
            Assert.Equal("UserData/P1_2.jpg", (string)res[0]["ImageUrl"]);
            Assert.Contains("select * from Belrator_PtypeImage where PtypeID_=@PtypeID and NubCount=@NubCount", fake.Sql);
        }

        [Fact]
        public void UpMoreImage_saves_a_line_without_a_photo_with_no_image_path()
        {
            // Saves and then overrides the domain's .appPath entry with the base folder, so the
            // image-saving code can resolve a folder outside a web host. The finally block
            // restores it.
            object appPath = AppDomain.CurrentDomain.GetData(".appPath");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            try
            {
                FakeDbHelper fake = Fake(sql => null);
                MemoryStream photo = new MemoryStream();
                // A 2×2 PNG, sent as base64, is the smallest real image the service can decode and
                // save.
                new System.Drawing.Bitmap(2, 2).Save(photo, System.Drawing.Imaging.ImageFormat.Png);
                var line = new { ImgIn = Convert.ToBase64String(photo.ToArray()), ImageTypeid = "1", Times = "2026-12-17 10:00:00", Detailrowid = "1", Comment = "" };
                svc.UpMoreImage(Req("FZNetII66", new { Upbillindex = new { BillID = "P-1", BranchName = "S1" }, UPbillList = new[] { line, new { ImgIn = "", ImageTypeid = "1", Times = "2026-12-17 10:01:00", Detailrowid = "2", Comment = "" } } }));
                // The photo line's ImgIn is replaced by a saved path under UserData/. The empty
                // line keeps an empty ImgIn.
                Assert.Contains(fake.Parameters, p => p.Contains("@ImgIn=UserData/") && p.Contains("@DetailRowID=1"));
                Assert.Contains(fake.Parameters, p => p.Contains("@ImgIn=, @DetailRowID=2"));
            }
            finally
            {
                AppDomain.CurrentDomain.SetData(".appPath", appPath);
            }
        }

        [Fact]
        public void GetPhotoList_lists_the_store_photos()
        {
            // Echoed columns let the check below see that ImageList is filled from the ImgIn
            // column.
            FakeDbHelper fake = Fake(sql => sql.Contains("FROM Belrator_UpLoadImage a") ? Echo("BillId,billdate,address,BranchID,BranchName,ImageTypeID,Typename,etypeid,fullname,ImgIn") : null);
            JObject res = JObject.Parse(svc.GetPhotoList(Req("FZNetII66", new { UserID = "00001", BeginDate = "2026-12-01", EndDate = "2026-12-13", ImageTypeID = "", BranchID = "", CountNub = "0" })));
            Assert.Equal("ImgIn", (string)res["ResData"][0]["ImageList"]);
            Assert.Contains("FROM Belrator_UpLoadImage a", Sql(fake));
        }

        [Fact]
        public void GetBaiduSignBySignType_lists_the_check_ins()
        {
            // Only the sign-data query answers; the reply's Address must come from its Address
            // column.
            FakeDbHelper fake = Fake(sql => sql.Contains("FROM Belrator_UserSignData s") ? Echo("LoginID,LoginName,SignType,StoreID,StoreName,DeviceID,SignTime,Longitude,Latitude,Accuracy,Address,SignOutTime,SignOutAddress,Mileage,DayMileage,BetweenTime,LoadTime,Comment") : null);
            JObject res = JObject.Parse(svc.GetBaiduSignBySignType(Req("FZNetII66", new { BeginDate = "2026-12-01", EndDate = "2026-12-13", UserID = "00001", SignType = "1" })));
            Assert.Equal("Address", (string)res["ResData"][0]["Address"]);
            Assert.Contains("FROM Belrator_UserSignData s", Sql(fake));
        }

        [Fact]
        public void GetUserKaoQinState_gives_todays_attendance()
        {
            // The attendance query is recognised by SignInTimer, the alias it gives signtimer.
            FakeDbHelper fake = Fake(sql => sql.Contains("SignInTimer") ? Echo("FullName,LoginID,SignIn,SignInState,SignInTimer,SignInSay,SignOut,SignOutState,SignOutTimer") : null);
            JArray res = JArray.Parse(svc.GetUserKaoQinState(Req("FZNetII66", new { TeamID = "1" })));
            Assert.Equal("SignInTimer", (string)res[0]["SignInTimer"]);
            Assert.Contains("A.signtimer SignInTimer", Sql(fake));
        }

        [Fact]
        public void GetStockList_lists_the_warehouses_under_a_parent()
        {
            // The parent id is inlined into the warehouse query as a quoted literal.
            FakeDbHelper fake = Fake(sql => sql.Contains("from Stock a") ? Echo("Leveal,ParID,FullName,Sonnum,UserCode,TypeID,StypeID,StypeName") : null);
            JArray res = JArray.Parse(svc.GetStockList(Req("FZNetII66", new { Parid = "00000", CountNub = "0", UserCode = "", StypeID = "" })));
            Assert.Equal("FullName", (string)res[0]["FullName"]);
            Assert.Contains("a.ParID ='00000'", Sql(fake));
        }

        [Fact]
        public void GetVipCard_finds_the_member_cards()
        {
            // The card search answers with echoed columns. Success "1" means at least this one
            // card was found.
            FakeDbHelper fake = Fake(sql => sql.Contains("vs.CardNo") ? Echo("AllowStored,Birthday,CardID,CardNo,CardType,CardTypeID,CardTypeName,Comment,Deleted,Discount,DiscountMode,DiscountType,HolderName,HolderTel,Integral,MakeDate,PriceType,State,StateName,StoredTotal,STypeID_,STypeName,SumIntegral,SumTotal,ValidDate") : null);
            JObject res = JObject.Parse(svc.GetVipCard(Req("FZNetII66", new { SearchValue = "138", CountNub = "0" })));
            Assert.Equal("1", (string)res["Success"]);
            Assert.Equal("CardNo", (string)res["ResData"][0]["CardNo"]);
            Assert.Contains("vs.CardNo", Sql(fake));
        }

        [Fact]
        public void Wx_GetUserVipCardInfo_gives_the_members_card()
        {
            // Decimal columns come back as their shortest text: 120.5m gives "120.5" and 30m gives
            // "30".
            FakeDbHelper fake = Fake(sql => sql.Contains("vs.CardNo VipCardNo") ? FakeDbHelper.Table("VipCardID,VipCardNo,HolderName,HolderTel,Address,Birthday,CardTypeName,Comment,EMail,Gender,CardState,StateName,StoreID,StoreName,ValidDate,Integral,SumIntegral,UsedIntegral,StoredTotal,StoredRechargeTotal,StoredGiftTotal,StoredConsumptionTotal",
                new object[] { "7", "VIP-7", "王五", "138", "", "", "金卡", "", "", "男", "1", "正常", "S1", "总店", "2027-12-31", 30m, 50m, 20m, 120.5m, 100m, 40.5m, 20m }) : null);
            JObject res = JObject.Parse(svc.Wx_GetUserVipCardInfo(Req("FZNetII66", new { VipCardNo = "VIP-7" })));
            Assert.Equal("1", (string)res["Success"]);
            Assert.Equal("王五", (string)res["ResData"]["HolderName"]);
            Assert.Equal("120.5", (string)res["ResData"]["StoredTotal"]);
            Assert.Equal("30", (string)res["ResData"]["Integral"]);
            Assert.Contains("vs.CardNo VipCardNo", Sql(fake));
        }

        [Fact]
        public void GetUserInfoList_gives_an_empty_user_for_a_WeChat_id_bound_to_nobody()
        {
            // No query answers, so no user is bound to this WeChat id. LoginID reads as null
            // whether it is missing or a JSON null.
            FakeDbHelper fake = Fake(sql => null);
            JObject res = JObject.Parse(svc.GetUserInfoList(Req("FZNetII66", new { WechatID = "wx-none" })));
            Assert.Null((string)res["LoginID"]);
            // The WeChat id is bound as a parameter, not inlined.
            Assert.Contains(fake.Parameters, p => p.Contains("wx-none"));
        }

        [Fact]
        public void GetReportPower_lists_the_report_rights_of_the_WeChat_user()
        {
            FakeDbHelper fake = Fake(sql => sql.Contains("FROM Belrator_UserLimit") ? Echo("Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment") : null);
            JArray res = JArray.Parse(svc.GetReportPower(Req("FZNetII66", new { UserLimitType = "1", YZM = "wx-1" })));
            Assert.Equal("LimitName", (string)res[0]["LimitName"]);
            Assert.Contains("FROM Belrator_UserLimit", Sql(fake));
        }

        [Fact]
        public void PhoneChecked_refuses_a_device_with_a_wrong_code_word_or_when_the_trial_is_over()
        {
            object appPath = AppDomain.CurrentDomain.GetData(".appPath");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            try
            {
                // The account-set fake reports a count of 0 for every count(*) query.
                FakeDbHelper.Install(Db).Answer = sql => sql.Contains("count(*)") ? FakeDbHelper.Table("n", new object[] { 0 }) : null;
                // A second fake for the system database, where the registration and trial checks
                // run.
                FakeDbHelper system = FakeDbHelper.Install("RalmevelSystemData");
                // The system tables exist and the first start was 20 days ago. Unregistered, that
                // counts as an expired trial and yields "ServerExpire" below.
                system.Answer = sql => sql.Contains("sysobjects") ? FakeDbHelper.Table("n", new object[] { 1 })
                    : sql.Contains("select FirstStartTime") ? FakeDbHelper.Table("FirstStartTime", new object[] { DateTime.Now.AddDays(-20).ToString("yyyy-MM-dd") })
                    : null;
                // A wrong code word is rejected with "ServerFail" before any system-database
                // query.
                JObject res = JObject.Parse(svc.PhoneChecked(Req("FZNetII66", new { CodeWord = "Other", DeviceID = "IMEI-1", LoginName = "a" })));
                Assert.Equal("ServerFail", (string)res["ResData"]);
                Assert.Empty(system.Sql);
                // With the expected code word the request gets as far as the trial check.
                res = JObject.Parse(svc.PhoneChecked(Req("FZNetII66", new { CodeWord = "WltWord", DeviceID = "IMEI-1", LoginName = "a" })));
                Assert.Equal("ServerExpire", (string)res["ResData"]);
                Assert.Contains("select FirstStartTime", Sql(system));
            }
            finally
            {
                AppDomain.CurrentDomain.SetData(".appPath", appPath);
            }
        }

        [Fact]
        public void GetCheckBillDetail_reads_the_lines_of_the_bills_asked_for()
        {
            // Only the detail query, recognised by its IN clause, answers.
            FakeDbHelper fake = Fake(sql => sql.Contains("a.vchcode in") ? Echo("DlyOrder,DetailType,BillNumberID,PTypeID,KTypeID,KTypeID2,UsedType,UnitID_,UnitNum,UnitRate,UnitName,UnitQty,ColorID,ColorName,SizeID,SizeName,Comment") : null);
            JArray res = JArray.Parse(svc.GetCheckBillDetail(Req("FZNetII66", new { BillType = "Order", BillNumberID = "12,15" })));
            Assert.Equal("PTypeID", (string)res[0]["PTypeID"]);
            // The comma-separated ids become one parameter each, @p0 and @p1, instead of being
            // inlined.
            Assert.Contains("a.vchcode in (@p0,@p1)", Sql(fake));
            Assert.Contains(fake.Parameters, p => p.StartsWith("@p0=12, @p1=15"));
        }

        [Fact]
        public void GetPayableListReportfz_lists_the_bills_when_there_is_no_opening_balance()
        {
            // The opening-balance procedure returns an empty table, while other procedure calls
            // echo rows. StartList must then be empty rather than an error.
            Fake(sql => sql.StartsWith("EXEC FZGetCurrentTotal_btype") ? new DataTable() : sql.StartsWith("EXEC ") ? Echo("Date,Number,Total") : null);
            JArray res = JArray.Parse(svc.GetPayableListReportfz(Req("FZNetII66", new { BeginDate = "2026-12-01", EndDate = "2026-12-31", BTypeID_ = "00001", CountNub = "0" })));
            Assert.Empty(res[0]["StartList"]);
        }

        [Fact]
        public void Pigeon_binds_a_new_device_token()
        {
            // COUNT(1) = 0 means the device is not bound yet, so the service inserts the device
            // id, token and the request's LoginID.
            FakeDbHelper fake = Fake(sql => sql.StartsWith("SELECT COUNT(1)") ? FakeDbHelper.Table("n", new object[] { 0 }) : null);
            JObject res = JObject.Parse(svc.Pigeon(Req("FZNetII66", new { DeviceToken = "tok-1", DeviceID = "IMEI-1" })));
            Assert.Equal("1", (string)res["Success"]);
            Assert.Contains("VALUES  ('IMEI-1','tok-1','00001')", Sql(fake));
        }

        [Fact]
        public void GetDateTime_gives_the_server_time_to_the_millisecond()
        {
            // The reply must parse with exactly this millisecond format and lie within a minute of
            // the test machine's local time.
            JObject res = JObject.Parse(svc.GetDateTime(""));
            DateTime t = DateTime.ParseExact((string)res["DateTime"], "yyyy-MM-dd HH:mm:ss.fff", null);
            Assert.True(Math.Abs((DateTime.Now - t).TotalMinutes) < 1);
            // text wraps its argument in a fixed sentence.
            Assert.Equal("this is x test", svc.text("x"));
        }
    }
}
