using System;
using System.IO;
using System.Text;
using Xunit;

namespace Tests.Tools
{
    // C1/C2/C4: the installer's own rules that run without a reachable SQL Server
    public class InstallTests : IDisposable
    {
        private const string NoServer = "server=127.0.0.1,1;database={0};uid=sa;pwd=x;Connect Timeout=2";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "proc-" + Guid.NewGuid().ToString("N"));

        public InstallTests()
        {
            Maticsoft.DBUtility.DbHelperSQL.connectionString = string.Format(NoServer, "ZT1");
            Maticsoft.DBUtility.DbHelperSQL.connectionStringtext = string.Format(NoServer, "master");
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SqlServerThatCannotBeReachedIsNotOpen()
        {
            Assert.False(new WlgjBLL.Install().IsOpen());
        }

        [Fact]
        public void ProcedureScriptsTheServerRefusesEndInFalseAfterOneRetryRound()
        {
            Encoding gb = Encoding.GetEncoding("GB2312");
            File.WriteAllText(Path.Combine(dir, "PR_A.DB"), "create procedure PR_A as select '甲'", gb);
            File.WriteAllText(Path.Combine(dir, "PR_B.DB"), "create procedure PR_B as select 1", gb);
            var install = new LanvaTro.Install();

            Assert.False(install.CreateSqlProcedure(new DirectoryInfo(dir).GetFileSystemInfos(), 0, ""));
        }

        [Fact]
        public void RegistrationCodeEncryptionIsUpperHexAndDecryptsBack()
        {
            var install = new LanvaTro.Install();
            string code = install.MD5Encrypt("WLTGY001122334455,site", "k1k2k3k4");

            Assert.Matches("^[0-9A-F]+$", code);
            Assert.Equal("WLTGY001122334455,site", install.MD5Decrypt(code, "k1k2k3k4"));
        }
    }
}
