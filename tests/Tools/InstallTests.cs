/*
 * Tests the installer's connection check, procedure scripts, price types and schema upgrade in
 * WlgjBLL.Install and LanvaTro.Install. The constructor points both DbHelperSQL connection strings
 * at port 1 on the local host with a two-second timeout. It also writes two GB2312 procedure
 * scripts to a new temp folder, which Dispose deletes. Most tests run through FakeSqlRunner, which
 * records each statement prefixed with its database in brackets and can refuse chosen statements.
 * The unreachable-server test goes through SqlClient itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Tests.Support;
using Xunit;

namespace Tests.Tools
{
    // The installer's connection test and its procedure scripts, through FakeSqlRunner (the unreachable server
    // through SqlClient itself)
    public class InstallTests : IDisposable
    {
        /// <summary>
        /// {0} is the database name, and the two-second timeout keeps an attempt against port 1
        /// short.
        /// </summary>
        private const string NoServer = "server=127.0.0.1,1;database={0};uid=sa;pwd=x;Connect Timeout=2";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "proc-" + Guid.NewGuid().ToString("N"));

        public InstallTests()
        {
            Maticsoft.DBUtility.DbHelperSQL.connectionString = string.Format(NoServer, "ZT1");
            Maticsoft.DBUtility.DbHelperSQL.connectionStringtext = string.Format(NoServer, "master");
            Directory.CreateDirectory(dir);
            // The expected text with '甲' only matches if the installer reads the scripts back in
            // the same code page.
            Encoding gb = Encoding.GetEncoding("GB2312");
            File.WriteAllText(Path.Combine(dir, "PR_A.DB"), "create procedure PR_A as select '甲'", gb);
            File.WriteAllText(Path.Combine(dir, "PR_B.DB"), "create procedure PR_B as select 1", gb);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SqlServerThatAnswersIsOpen()
        {
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                fake.Answer = sql => sql.Contains("sysdatabases") ? FakeDbHelper.Table("name", new object[] { "master" }) : null;

                Assert.True(new WlgjBLL.Install().IsOpen());
                // The check runs against master, the database of connectionStringtext.
                Assert.Equal(new[] { "[master] Select name From sysdatabases where name='master'" }, fake.Sql);
            }
        }

        [Fact]
        public void SqlServerThatCannotBeReachedIsNotOpen()
        {
            // With no fake installed, SqlClient cannot reach port 1, and IsOpen answers false.
            Assert.False(new WlgjBLL.Install().IsOpen());
        }

        [Fact]
        public void ProcedureScriptsInstallWithTheOneRefusedOnceCreatedInTheRetryRound()
        {
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // The first run installs both scripts, so the second run has procedures to drop.
                Assert.True(new LanvaTro.Install().CreateSqlProcedure(new DirectoryInfo(dir).GetFileSystemInfos(), 0, ""));
                fake.Sql.Clear();
                int refused = 0;
                // Trace: the first PR_B create sees 0, is refused and leaves 1; the retry sees 1,
                // is accepted and leaves 2.
                fake.Refuse = sql => sql.StartsWith("[ZT1] create procedure PR_B") && refused++ == 0;

                Assert.True(new LanvaTro.Install().CreateSqlProcedure(new DirectoryInfo(dir).GetFileSystemInfos(), 0, ""));
                Assert.Equal(new[] { "[ZT1] Drop procedure [dbo].[PR_A];", "[ZT1] create procedure PR_A as select '甲'" }, fake.Sql.Where(s => s.Contains("PR_A")));
                // Skip(4) passes the first round's drop and create of each script; what remains is
                // PR_B's drop and create in the retry round.
                Assert.Equal(new[] { "[ZT1] Drop procedure [dbo].[PR_B];", "[ZT1] create procedure PR_B as select 1" }, fake.Sql.Skip(4));
                Assert.Equal(2, refused);
            }
        }

        [Fact]
        public void PriceTypesOfTheClothingEditionsAreReportedInstalledWhenEveryStatementRuns()
        {
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                Assert.True(new LanvaTro.Install().Belrator_PriceType("FZNetII66"));
                Assert.True(new LanvaTro.Install().Belrator_PriceType("FZSIIV30"));
                Assert.Contains(fake.Sql, s => s.Contains("Insert Into Belrator_PriceType"));
            }
        }

        [Fact]
        public void SchemaUpgradeChangesTheTypeOfPayMoneyWithADefaultOnlyOnceTheDefaultIsDropped()
        {
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                fake.Answer = sql => sql.Contains("a.name='PayMoney'") ? FakeDbHelper.Table("name", new object[] { "DF_PayMoney" })
                    : sql.Contains("select COUNT(*)") ? FakeDbHelper.Table("n", new object[] { 1 }) : null;

                // The answer gives DF_PayMoney as the PayMoney default, and the upgrade drops it
                // by that name.
                new LanvaTro.Install().CreateDB("");
                int drop = fake.Sql.FindIndex(s => s.Contains("drop constraint [DF_PayMoney]"));
                Assert.True(drop > 0);
                // Every PayMoney alter sent before the drop has to carry the name like 'DF%'
                // guard.
                Assert.All(fake.Sql.Take(drop).Where(s => s.Contains("alter column PayMoney")), s => Assert.Contains("name like 'DF%'", s));
            }
        }

        [Fact]
        public void ProcedureScriptsTheServerRefusesEndInFalseAfterOneRetryRound()
        {
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // Every create is refused.
                fake.Refuse = sql => sql.Contains("create procedure");

                Assert.False(new LanvaTro.Install().CreateSqlProcedure(new DirectoryInfo(dir).GetFileSystemInfos(), 0, ""));
                // Four creates: one for each script in the first round and one for each in the
                // single retry round.
                Assert.Equal(4, fake.Sql.Count(s => s.Contains("create procedure")));
            }
        }
    }
}
