/*
 * Checks the tray tool's own logic with no real server. Two patterns are used. Some tests call the
 * tool's classes directly. Others pass a static body to RunInBin, which runs it in a fresh
 * application domain rooted at the test build folder; the body sends back a single "|"-joined
 * string that the test splits and checks. Database work goes through FakeSqlRunner, which records
 * each statement as "[database] text" in fake.Sql, with a test-chosen Answer per statement. Static
 * connection strings and PubClass fields are set before the tool's code runs, and files the tool
 * reads are copied from templates or written first, then deleted afterwards.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Maticsoft.DBUtility;
using Tests.Support;
using Xunit;

namespace Tests.Tray
{
    // The tray tool's own work that runs without SQL Server, IIS or the service manager: the start-up's
    // Web.config settings, the virtual-directory list; and, with FakeSqlRunner in place of DbHelperSQL's
    // runner, the wizard's system database, the calls the forms make for account sets,
    // the registration status, the trace and the system restore. The tool reads its files under its base folder ("\\SystemConfig\\..." paths, so MONO_IOMAP=all as in
    // .ci/test): the start-up, the wizard and the system restore run in an application domain whose base folder is the test build's folder.
    public class TrayTests
    {
        /// <summary>
        /// Folder holding the test assembly. It is the base folder of every domain RunInBin
        /// creates, and the root of the SystemConfig templates and the SqlProcedure file the bodies
        /// use.
        /// </summary>
        private static readonly string Bin = Path.GetDirectoryName(typeof(TrayTests).Assembly.Location);

        /// <summary>
        /// Runs body in a new domain and returns whatever string the body stored under "result" in
        /// that domain, or null if it stored nothing. The domain is unloaded in finally, so an
        /// exception from the body still propagates after cleanup. Any static state the body sets
        /// dies with the domain and does not leak into other tests.
        /// </summary>
        private static string RunInBin(CrossAppDomainDelegate body, string config = null)
        {
            // A null config keeps the default configuration file. The push test passes a temporary
            // file so that its appSettings reach the tool.
            AppDomain domain = AppDomain.CreateDomain("tray", null, new AppDomainSetup { ApplicationBase = Bin, ConfigurationFile = config });
            try
            {
                domain.DoCallBack(body);
                return (string)domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void SetWebConfig()
        {
            string web = Path.Combine(Bin, "Web.config");
            // Overwrites any earlier Web.config with the Web_Space template, so each run starts
            // from the same settings.
            File.Copy(Path.Combine(Bin, "SystemConfig", "Web_Space.config"), web, true);
            // The trailing space inside each password is intentional. The test compares exact
            // strings, so a trimmed value would fail.
            bool ok = CalmeVik.Sevice.SetWebConfig("server=db1;uid=sa;pwd=p ", "FZNetII66", "server=db1;database=master;uid=sa;pwd=p ");
            // Result is "True|<whole Web.config text>". The caller splits it into at most two
            // parts, because the XML itself may contain "|".
            AppDomain.CurrentDomain.SetData("result", ok + "|" + File.ReadAllText(web));
            File.Delete(web);
        }

        [Fact]
        public void StartUpWritesTheConnectionAndVersionIntoTheSitesWebConfig()
        {
            // result[0] is SetWebConfig's bool and result[1] is the file text.
            string[] result = RunInBin(SetWebConfig).Split(new[] { '|' }, 2);

            Assert.Equal("True", result[0]);
            // Maps every add element's key to its value. ToDictionary throws on a repeated key, so
            // a setting written twice fails the test here.
            var settings = XDocument.Parse(result[1]).Descendants("add").ToDictionary(a => (string)a.Attribute("key"), a => (string)a.Attribute("value"));
            Assert.Equal("server=db1;uid=sa;pwd=p ", settings["ConnectionString"]);
            Assert.Equal("FZNetII66", settings["MdVersion"]);
            Assert.Equal("server=db1;database=master;uid=sa;pwd=p ", settings["ConnectionTest"]);
            // GyVersion is not one of SetWebConfig's arguments, so it is checked as it ends up in
            // the written file.
            Assert.Equal("V7.5.0~2020.07.03", settings["GyVersion"]);
            // Only the form is checked: the data source must end in a \DB\ folder, whatever base
            // path precedes it.
            Assert.Matches(@"^Data Source=.*\\DB\\$", settings["SqliteFileData"]);
        }

        private static void CreateSystemDatabase()
        {
            // btn_down_Click after the connection check: save the server, then CreateSqlDBAndData (which makes its
            // SqlDataBase folder under Application.StartupPath, removed here) on a server without RalmevelSystemData.
            string cfg = Path.Combine(Bin, "SystemConfig", "DataCfgXml.DB");
            // Remembers whether SqlDataBase already existed, so that only a folder created by this
            // run is removed afterwards.
            string folder = System.Windows.Forms.Application.StartupPath + "\\SqlDataBase";
            bool hadFolder = Directory.Exists(folder);
            // Starts the wizard's XML store from its empty template. UpdateXml below writes the
            // server into it, and GetXml reads it back.
            File.Copy(Path.Combine(Bin, "SystemConfig", "DataCfgXml_Space.DB"), cfg, true);
            CalmeVik.PubClass.PubClass.SqlServer = "10.1.2.3,1433";
            // Connection to master, where the existence check and CREATE DATABASE are expected to
            // run.
            DbHelperSQL.connectionStringtext = Server + "master";
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // The sysdatabases count of 0 makes the system database look absent, so the
                // creation path runs. A "Virtual is null" query gets one row with an empty
                // Virtual. Every other statement gets null from this answer.
                fake.Answer = sql => sql.Contains("sysdatabases") ? FakeDbHelper.Table("countt", new object[] { 0 })
                    : sql.Contains("Virtual is null") ? FakeDbHelper.Table("Virtual", new object[] { "" }) : null;
                CalmeVik.PubClass.PubXml.UpdateXml("ServerIp", CalmeVik.PubClass.PubClass.SqlServer, "SqlSource");
                CalmeVik.PubClass.InstallData.CreateSqlDBAndData();
                // Result layout: saved ServerIp first, then every recorded statement in order.
                AppDomain.CurrentDomain.SetData("result", CalmeVik.PubClass.PubXml.GetXml("ServerIp", "SqlSource") + "|" + string.Join("|", fake.Sql));
            }
            File.Delete(cfg);
            if (!hadFolder)
            {
                // Non-recursive delete, so it expects the folder the run created to be empty.
                Directory.Delete(folder);
            }
        }

        [Fact]
        public void WizardSavesTheServerCreatesTheSystemDatabaseAndTheLicenceTablesInIt()
        {
            string[] result = RunInBin(CreateSystemDatabase).Split('|');

            Assert.Equal("10.1.2.3,1433", result[0]);
            // Index 2 because result[0] is the server and result[1] is the first recorded
            // statement, which comes before CREATE DATABASE.
            Assert.StartsWith("[master] CREATE DATABASE RalmevelSystemData ON PRIMARY", result[2]);
            Assert.Contains(result, s => s.StartsWith("[RalmevelSystemData] ") && s.Contains("CREATE TABLE Belrator_Data("));
            Assert.Contains(result, s => s.StartsWith("[RalmevelSystemData] ") && s.Contains("CREATE TABLE [Belrator_ZT]"));
            // From the fourth element on, every statement must target the new database, so nothing
            // after the creation leaks back to master.
            Assert.All(result.Skip(3), s => Assert.StartsWith("[RalmevelSystemData] ", s));
        }

        private static void CreateSystemDatabaseFails()
        {
            // the server refuses CREATE DATABASE; then the existence query itself fails
            string folder = System.Windows.Forms.Application.StartupPath + "\\SqlDataBase";
            bool hadFolder = Directory.Exists(folder);
            DbHelperSQL.connectionStringtext = Server + "master";
            // Set to ERP01 here so the test can show that a failed install leaves this connection
            // string unchanged.
            DbHelperSQL.connectionStringtextSqlNew = Server + "ERP01";
            string result = "";
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // Every query reports a count of 0, so the database keeps looking absent.
                fake.Answer = sql => FakeDbHelper.Table("countt", new object[] { 0 });
                // Makes any statement containing CREATE DATABASE fail inside the fake, while the
                // queries before it still answer.
                fake.Refuse = sql => sql.Contains("CREATE DATABASE");
                // Round 0 fails at CREATE DATABASE. Answer is then replaced, so in round 1 even
                // the existence query throws "no rights". Each caught message is appended with a
                // "|" separator.
                for (int round = 0; round < 2; round++)
                {
                    try { CalmeVik.PubClass.InstallData.CreateSqlDBAndData(); }
                    catch (Exception e) { result += e.Message + "|"; }
                    fake.Answer = sql => { throw new InvalidOperationException("no rights"); };
                }
                // Result layout: the two error messages, then connectionStringtextSqlNew, then all
                // recorded statements.
                AppDomain.CurrentDomain.SetData("result", result + DbHelperSQL.connectionStringtextSqlNew + "|" + string.Join("|", fake.Sql));
            }
            if (!hadFolder)
            {
                Directory.Delete(folder);
            }
        }

        [Fact]
        public void FailedSystemDatabaseCreationStopsTheInstallWithItsError()
        {
            string[] result = RunInBin(CreateSystemDatabaseFails).Split('|');

            // The first failure surfaces as CreateSqlDBAndData's own message. The second passes
            // the query's exception message through unchanged. The ERP01 connection string is left
            // as it was set.
            Assert.Equal(new[] { "创建数据库RalmevelSystemData失败！", "no rights", Server + "ERP01" }, result.Take(3));
            // Every recorded statement ran against master, so neither round reached
            // RalmevelSystemData.
            Assert.All(result.Skip(3), s => Assert.StartsWith("[master] ", s));
        }

        /// <summary>
        /// Stands in for the UI context. A BackgroundWorker started on this thread reports its
        /// start through OperationStarted, which is counted here. Its completion arrives through
        /// Post, which drops it, so the workers' completion handlers never run.
        /// </summary>
        private class CountingContext : System.Threading.SynchronizationContext
        {
            public int Started;

            public override void OperationStarted()
            {
                Started++;
            }

            public override void Post(System.Threading.SendOrPostCallback d, object state)
            {
            }
        }

        [Fact]
        public void ReopenedTrackWindowStartsNoSecondTracer()
        {
            // Frm_Track's Load on two opens (SetPedion needs nothing of the window): each tracer started runs a
            // background worker of its own. The workers' ends are not run here (the error box needs a display).
            var previous = System.Threading.SynchronizationContext.Current;
            var context = new CountingContext();
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                // Creates the form without running its constructor, so no window or controls
                // exist. SetPedion is the only code exercised.
                var track = (CalmeVik.Frm_Track)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(CalmeVik.Frm_Track));
                track.SetPedion("127.0.0.1,1", "sa", "p");
                track.SetPedion("127.0.0.1,1", "sa", "p");
                // Two loads of the window but only one started operation, so the second SetPedion
                // does not start another tracer.
                Assert.Equal(1, context.Started);
            }
            finally
            {
                // Puts back the thread's previous context so later tests on this thread do not see
                // the counting one.
                System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        [Fact]
        public void VirtualDirectoryListAddsListsAndDeletesOnSqlite()
        {
            // A unique file name, so parallel or repeated runs never share a database.
            string db = Path.Combine(Path.GetTempPath(), "iis-" + Guid.NewGuid().ToString("N") + ".db");
            try
            {
                // Points the tool's static SQLite connection string at the temporary file before
                // IIS_List is created.
                CalmeVik.PubClass.PubClass.sqlitedb = "Data Source=" + db;
                using (var conn = new SQLiteConnection(CalmeVik.PubClass.PubClass.sqlitedb))
                {
                    conn.Open();
                    // Creates the schema from the project's own IISDB.sql, located four levels
                    // above the build folder. The test therefore tracks the shipped script.
                    new SQLiteCommand(File.ReadAllText(Path.Combine(Bin, "../../../../007_CalmeVik/DB/IISDB.sql")), conn).ExecuteNonQuery();
                }
                var list = new CalmeVik.PubClass.IIS_List();

                // The path mixes an apostrophe with non-ASCII text, so the read-back below checks
                // both quoting and round-tripping. Add returns the new row's Nub.
                int nub = list.Add(new global::Model.IIS_List { ServerIP = "127.0.0.1,1433", Path = "../虚拟目录/o'neil", VirtualName = "oneil" });
                DataRow row = list.GetList("VirtualName='oneil'").Tables[0].Rows[0];
                Assert.Equal(nub, Convert.ToInt32(row["Nub"]));
                Assert.Equal("../虚拟目录/o'neil", row["Path"]);

                // Delete takes the Nub as a string. An empty filter afterwards must return no rows
                // at all.
                Assert.True(list.Delete(nub.ToString()));
                Assert.Equal(0, list.GetList("").Tables[0].Rows.Count);
            }
            finally
            {
                // Releases pooled connections, which may still hold the file open, so that
                // File.Delete can remove it.
                SQLiteConnection.ClearAllPools();
                File.Delete(db);
            }
        }

        /// <summary>
        /// Connection-string prefix; each test appends the database name. Recorded statements carry
        /// that name in brackets, which is how the assertions tell databases apart.
        /// </summary>
        private const string Server = "server='127.0.0.1';uid='sa';pwd='p';database=";

        [Fact]
        public void AccountSetIsStoredInTheSystemDatabaseAndItsTablesAreCreatedInItsOwnDatabase()
        {
            // Frm_AddZT's save: AddZTinfo, then (first install) SQLInstallTable, which keeps an id under HKCU\Software\WGUID\<name>.
            string name = "t" + Guid.NewGuid().ToString("N");
            DbHelperSQL.connectionStringtextSqlNew = Server + "RalmevelSystemData";
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // The last argument, ERP01, is the account set's own database. The tables created
                // afterwards are expected there.
                Assert.True(new WlgjBLL.SetIntercalate().AddZTinfo("127.0.0.1", "sa", "p", name, "Z1", "总账", "1", "FZNetII66", "服装网络版", "ERP01"));
                Assert.True(new WlgjBLL.Install().SQLInstallTable(name));

                // The first statement is the only one sent to the system database. Values are
                // inlined as quoted literals, with State fixed at '0'.
                Assert.Equal("[RalmevelSystemData] insert into Belrator_ZT(Virtual,ZTCode,ZTname,EditionType,EditionName,ShowEditionName,SqlDatatBase,State) values ('" + name + "','Z1','总账','1','FZNetII66','服装网络版','ERP01','0')", fake.Sql[0]);
                Assert.Contains(fake.Sql, s => s.StartsWith("[ERP01] ") && s.Contains("CREATE TABLE [Belrator_Customer]"));
                // Every statement after the first must go to ERP01.
                Assert.DoesNotContain(fake.Sql.Skip(1), s => !s.StartsWith("[ERP01] "));
            }
            // Removes the registry key SQLInstallTable leaves for this unique name. false means no
            // error is raised if the key is absent.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\WGUID\\" + name, false);
        }

        [Fact]
        public void UnactivatedServerShowsAsTrialFromTheSystemDatabase()
        {
            // Frm_Register's status label; the request and activation themselves need the form's window and Windows' getmac.
            DbHelperSQL.connectionStringtextSqlNew = Server + "RalmevelSystemData";
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // sysobjects answers 1, so Belrator_Data counts as existing. An empty
                // RegisterEndTime is the unactivated case that yields the trial label.
                fake.Answer = sql => sql.Contains("sysobjects") ? FakeDbHelper.Table("n", new object[] { 1 })
                    : sql.Contains("RegisterEndTime") ? FakeDbHelper.Table("RegisterEndTime", new object[] { "" }) : null;

                Assert.Equal("试用期", new WlgjBLL.Belrator_Data().GetIfRegister("gy"));
                // Index 1 because index 0 is the sysobjects existence check.
                Assert.Equal("[RalmevelSystemData] select RegisterEndTime from Belrator_Data where Virtual='gy'", fake.Sql[1]);
            }
        }

        private static void Trace(string textData)
        {
            // the traced account set's edition comes from the set list that Frm_Track loads
            CalmeVik.PubClass.PubClass.sqlDtData = ",ERP01";
            // One listed account set maps database ERP01 to edition FZNetII66. The push message's
            // EditionName is read from this row.
            CalmeVik.PubClass.PubClass.DtData = FakeDbHelper.Table("SqlDatatBase,ZTname,EditionName", new object[] { "ERP01", "Shop", "FZNetII66" });
            DbHelperSQL.connectionString = Server + "ERP01";
            // Calls the trace handler directly with a null sender and a completed RPC event, as
            // the tracer would for that statement.
            CalmeVik.PubClass.PegionDatacs.theTracer_TraceUpdated(null, new MyCode.TraceEventArgs(new MyCode.TraceData { DatabaseName = "ERP01", EventClass = "RPC:Completed", TextData = textData }));
        }

        private static void TraceNewBill()
        {
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // The bill query returns one bill. The pigeon configuration names two logins, "L1
                // L2", separated by a space. Only L2 has a device row, so exactly one push is
                // expected.
                fake.Answer = sql => sql.Contains("from Dlyndx") ? FakeDbHelper.Table("FullName,vfullname,Billcode,VchType,zt,BillNumberId,btypeid", new object[] { "张三", "销售单", "XS-1", "11", "过账", "501", "B01" })
                    : sql.Contains("Belrator_PigeonCONFIG") ? FakeDbHelper.Table("zt,loginid", new object[] { "过账", "L1 L2" })
                    : sql.Contains("Belrator_DevicePigeon") && sql.EndsWith("@lid=L2") ? FakeDbHelper.Table("deviceToken,imie", new object[] { "T2", "IMEI2" }) : null;
                Trace("exec GP_INSERTBILLINDEX @BTYPEID='B01'");
                AppDomain.CurrentDomain.SetData("result", string.Join("|", fake.Sql));
            }
        }

        [Fact]
        public void TracedNewBillIsPushedToTheDevicesOfWhoIsToBeNotified()
        {
            // the push client posts to the PushServiceUrl of the tool's config: here a local listener
            var messages = new System.Collections.Generic.List<string>();
            // Written as the domain's configuration file so that the tool's PushServiceUrl points
            // at the local listener.
            string config = Path.Combine(Path.GetTempPath(), "push-" + Guid.NewGuid().ToString("N") + ".config");
            // Collects every request body the push client posts and answers each with ret_code 0.
            using (LocalListener push = new LocalListener("application/json", ctx =>
            {
                messages.Add(new StreamReader(ctx.Request.InputStream).ReadToEnd());
                return "{\"ret_code\":0}";
            }))
            {
                File.WriteAllText(config, "<configuration><appSettings><add key=\"PushServiceUrl\" value=\"http://" + push.Host + "/push\" /></appSettings></configuration>");
                try
                {
                    // Runs with the temporary config, because the push URL is read from the
                    // domain's configuration.
                    string[] sql = RunInBin(TraceNewBill, config).Split('|');

                    Assert.Contains(sql, s => s.StartsWith("[ERP01] select top 1 Dlyndx.Number Billcode"));
                    Assert.Contains("[ERP01] select * from Belrator_PigeonCONFIG where billtype=@billtype  and zt=@zt @billtype=11, @zt=过账", sql);
                    // One device lookup per configured login, in order. The text after the last
                    // space is the bound @lid parameter.
                    Assert.Equal(new[] { "@lid=L1", "@lid=L2" }, sql.Where(s => s.Contains("Belrator_DevicePigeon")).Select(s => s.Substring(s.LastIndexOf(' ') + 1)));
                    // Single because L1 has no device row, so only L2's device gets a message.
                    var message = Newtonsoft.Json.Linq.JObject.Parse(Assert.Single(messages));
                    Assert.Equal(new[] { "IMEI2", "T2", "单据消息", "[张三]开了一张销售单,编号为【XS-1】" }, new[] { "account", "token", "title", "content" }.Select(k => (string)message[k]));
                    // The custom block carries the account set, its edition from DtData, and the
                    // bill ids from the Dlyndx row.
                    Assert.Equal(new[] { "1", "ERP01", "FZNetII66", "Woolprocess", "11", "501", "B01", "销售单" },
                        new[] { "page", "DbName", "EditionName", "IsBusiness", "BillTypeID", "BillNumberID", "BTypeID", "BillTypeName" }.Select(k => (string)message["custom"][k]));
                }
                finally
                {
                    File.Delete(config);
                }
            }
        }

        [Fact]
        public void TracedNewProductIsCopiedWithItsParentsCountAndRights()
        {
            // the trace's base-data sync: a product saved in the ERP is copied into Belrator_PType
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // One new product, 0000100002, under parent 00001. The parent lookup below answers
                // only for that parent.
                fake.Answer = sql => sql.Contains("From PType a") ? FakeDbHelper.Table("STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,Unit1,ColorIdList,SizeIdList,UseLifeDay,PerMitNo,Comment",
                        new object[] { "", "0000100002", "00001", "2", "0", "0", "P02", "690123", "衬衫", "M", "", "", "cs", "件", "", "", "0", "", "" })
                    : sql.Contains("from PType where TypeID=@ParID") && sql.EndsWith("@ParID=00001") ? FakeDbHelper.Table("TypeID", new object[] { "00001" })
                    : sql.EndsWith("from Belrator_PRight where RightID=@RightID @RightID=00001") ? FakeDbHelper.Table("Etypeid,RightID,RState", new object[] { "E1", "00001", "2" }, new object[] { "E2", "00001", "1" }) : null;

                Trace("exec FZInsertP @szParID='00001'");

                // Adding a child increments the parent's Sonnum in the copy.
                Assert.Contains("[ERP01] UPDATE Belrator_PType SET Sonnum =cast( Sonnum as int)+1 WHERE TypeID_=@ParID @ParID=00001", fake.Sql);
                // The copy is parameterised. Empty source columns and the three obligate fields
                // are bound as empty strings.
                Assert.Contains(fake.Sql, s => s.StartsWith("[ERP01] Insert Into Belrator_PType(STypeID_,TypeID_,") && s.EndsWith(") @STypeID_=, @TypeID_=0000100002, @ParID=00001, @Leveal=2, @Sonnum=0, @Soncount=0, @UserCode=P02, @FullName=衬衫, @BarCode=690123, @Standard=M, @Type=, @Area=, @NamePy=cs, @Unit1=件, @ColorIdList=, @SizeIdList=, @UseLifeDay=0, @PerMitNo=, @Comment=, @obligate=, @obligate1=, @obligate2="));
                // Of the parent's two rights rows, only E1, with RState 2, is copied to the new
                // product id. E2, with RState 1, is not copied.
                Assert.Equal(new[] { "[ERP01] if not exists(select 1 from Belrator_PRight where Etypeid=@Etypeid and RightID=@RightID) insert into Belrator_PRight(Etypeid,RightID,RState) VALUES(@Etypeid,@RightID,'2') @Etypeid=E1, @RightID=0000100002" },
                    fake.Sql.Where(s => s.Contains("insert into Belrator_PRight")));
            }
        }

        [Fact]
        public void TracedNewCustomerIsCopiedWithItsPhone()
        {
            // the same sync for customers: the given query's Tel1 goes into Belrator_Customer's tel
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // One new customer row whose last column, Tel1, must end up in tel.
                fake.Answer = sql => sql.Contains("From BType a where not exists") ? FakeDbHelper.Table("TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,rowindex,Address,Tel1",
                    new object[] { "0000100003", "00001", "2", "0", "0", "C03", "王记", "wj", "", "杭州", "0571-1" }) : null;

                Trace("exec FZInsertB @szParID='00001'");

                // This insert inlines its values as literals rather than binding parameters.
                Assert.Contains("[ERP01] Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy,rowindex,Address,tel)   values('0000100003','00001','2',   '0','0','C03',    '王记','wj','','杭州','0571-1');", fake.Sql);
            }
        }

        private static void Restore()
        {
            // The file the restore reads from the base folder. It is created here so the body does
            // not depend on a shipped copy.
            string proc = Path.Combine(Bin, "SqlProcedure", "PR_BelratorRestore.DB");
            Directory.CreateDirectory(Path.GetDirectoryName(proc));
            // Written in GB2312 with a blank line and a trailing newline. The expected CREATE
            // statement has neither, so the reader drops empty lines and the final line break.
            File.WriteAllText(proc, "CREATE PROCEDURE PR_BelratorRestore @All varchar(2) AS\r\n\r\nSELECT 1\r\n", Encoding.GetEncoding("GB2312"));
            DbHelperSQL.connectionString = Server + "ERP01";
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                WlgjBLL.Belrator_SystemRestore bll = new WlgjBLL.Belrator_SystemRestore();
                // The first call reinstalls the procedure and the second runs it with "all data".
                // && skips the second call if the first returns false.
                bool ok = bll.wlgjSystemRestore() && bll.WlgjSystemRestore(true);
                AppDomain.CurrentDomain.SetData("result", ok + "|" + string.Join("|", fake.Sql));
            }
            // Only the file is removed; the SqlProcedure folder stays.
            File.Delete(proc);
        }

        /// <summary>
        /// Exact order: drop, recreate from the file, copy ZtUnique into ZtUnique_Restore, then run
        /// the procedure with the flag that true maps to.
        /// </summary>
        [Fact]
        public void SystemRestoreReinstallsTheRestoreProcedureAndRunsIt()
        {
            // Frm_SystemRestore's "还原" with 还原全部数据 ticked; the procedure file is read from the tool's base folder.
            Assert.Equal(new[]
            {
                "True",
                "[ERP01] Drop procedure [dbo].[PR_BelratorRestore];",
                "[ERP01] CREATE PROCEDURE PR_BelratorRestore @All varchar(2) AS\r\nSELECT 1",
                "[ERP01] Update Belrator_Sysdata Set TypeValues=(Select Top 1 TypeValues From Belrator_Sysdata Where TypeName='ZtUnique') Where TypeName='ZtUnique_Restore';",
                "[ERP01] Exec PR_BelratorRestore '是';",
            }, RunInBin(Restore).Split('|'));
        }
    }
}
