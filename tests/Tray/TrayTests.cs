using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests.Tray
{
    // The tray tool's own work that runs without SQL Server, IIS or the service manager: the start-up's
    // Web.config settings (C1), the SQL settings file the wizard saves (C2), the virtual-directory list (C3).
    // The tool reads its files under its base folder ("\\SystemConfig\\..." paths, so MONO_IOMAP=all as in
    // .ci/test): C1/C2 run in an application domain whose base folder is the test build's folder.
    public class TrayTests
    {
        private static readonly string Bin = Path.GetDirectoryName(typeof(TrayTests).Assembly.Location);

        private static string RunInBin(CrossAppDomainDelegate body)
        {
            AppDomain domain = AppDomain.CreateDomain("tray", null, new AppDomainSetup { ApplicationBase = Bin });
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
            File.Copy(Path.Combine(Bin, "SystemConfig", "Web_Space.config"), web, true);
            bool ok = CalmeVik.Sevice.SetWebConfig("server=db1;uid=sa;pwd=p ", "FZNetII66", "server=db1;database=master;uid=sa;pwd=p ");
            AppDomain.CurrentDomain.SetData("result", ok + "|" + File.ReadAllText(web));
            File.Delete(web);
        }

        [Fact]
        public void StartUpWritesTheConnectionAndVersionIntoTheSitesWebConfig()
        {
            string[] result = RunInBin(SetWebConfig).Split(new[] { '|' }, 2);

            Assert.Equal("True", result[0]);
            var settings = XDocument.Parse(result[1]).Descendants("add").ToDictionary(a => (string)a.Attribute("key"), a => (string)a.Attribute("value"));
            Assert.Equal("server=db1;uid=sa;pwd=p ", settings["ConnectionString"]);
            Assert.Equal("FZNetII66", settings["MdVersion"]);
            Assert.Equal("server=db1;database=master;uid=sa;pwd=p ", settings["ConnectionTest"]);
            Assert.Equal("V7.5.0~2020.07.03", settings["GyVersion"]);
            Assert.Matches(@"^Data Source=.*\\DB\\$", settings["SqliteFileData"]);
        }

        private static void SaveServer()
        {
            string cfg = Path.Combine(Bin, "SystemConfig", "DataCfgXml.DB");
            File.Copy(Path.Combine(Bin, "SystemConfig", "DataCfgXml_Space.DB"), cfg, true);
            bool ok = CalmeVik.PubClass.PubXml.UpdateXml("ServerIp", "10.1.2.3,1433", "SqlSource");
            AppDomain.CurrentDomain.SetData("result", ok + " " + CalmeVik.PubClass.PubXml.GetXml("ServerIp", "SqlSource") + " " + CalmeVik.PubClass.PubXml.GetXml("SqlUser", "SqlSource"));
            File.Delete(cfg);
        }

        [Fact]
        public void WizardSavesTheSqlServerIntoTheSettingsFileAndStartUpReadsItBack()
        {
            Assert.Equal("True 10.1.2.3,1433 sa", RunInBin(SaveServer));
        }

        [Fact]
        public void VirtualDirectoryListAddsListsAndDeletesOnSqlite()
        {
            string db = Path.Combine(Path.GetTempPath(), "iis-" + Guid.NewGuid().ToString("N") + ".db");
            CalmeVik.PubClass.PubClass.sqlitedb = "Data Source=" + db;
            using (var conn = new SQLiteConnection(CalmeVik.PubClass.PubClass.sqlitedb))
            {
                conn.Open();
                new SQLiteCommand(File.ReadAllText(Path.Combine(Bin, "../../../../007_CalmeVik/DB/IISDB.sql")), conn).ExecuteNonQuery();
            }
            var list = new CalmeVik.PubClass.IIS_List();

            int nub = list.Add(new global::Model.IIS_List { ServerIP = "127.0.0.1,1433", Path = "../虚拟目录/o'neil", VirtualName = "oneil" });
            DataRow row = list.GetList("VirtualName='oneil'").Tables[0].Rows[0];
            Assert.Equal(nub, Convert.ToInt32(row["Nub"]));
            Assert.Equal("../虚拟目录/o'neil", row["Path"]);

            Assert.True(list.Delete(nub.ToString()));
            Assert.Equal(0, list.GetList("").Tables[0].Rows.Count);
            SQLiteConnection.ClearAllPools();
            File.Delete(db);
        }
    }
}
