/*
 * Checks LanvaTro.Belrator_BtypeLode's route and customer statements through FakeSqlRunner, which
 * records each SQL text and answers it from a function set per test. The constructor points
 * DbHelperSQL.connectionString at a local address on port 1 before each test.
 */
using System.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Tools
{
    // The tray tool's routes and their customers (LanvaTro.Belrator_BtypeLode), through FakeSqlRunner
    public class CustomerRouteTests
    {
        public CustomerRouteTests()
        {
            Maticsoft.DBUtility.DbHelperSQL.connectionString = "server=127.0.0.1,1;database=ZT1;uid=sa;pwd=x";
        }

        [Fact]
        public void CopyingARouteAddsOnlyTheCustomersMissingOnTheTarget()
        {
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // Route 2 lists A and B and route 1 already has A, so the only insert copies B
                // from route 2's rows.
                fake.Answer = sql => sql.Contains("where BtypeLode='2' group by") ? FakeDbHelper.Table("TypeID_", new object[] { "A" }, new object[] { "B" })
                    : sql.Contains("where BtypeLode='1' and TypeID_='A'") ? FakeDbHelper.Table("TypeID_", new object[] { "A" }) : null;

                Assert.True(new LanvaTro.Belrator_BtypeLode().GetCusLodeid("1", "2", "E1"));
                string insert = Assert.Single(fake.Sql, s => s.Contains("insert into Belrator_Customer"));
                Assert.EndsWith("where BtypeLode='2' and BtypeLode!='' and TypeID_='B'", insert);
            }
        }

        [Fact]
        public void ANewRouteAnswersItsNumber()
        {
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                // The insert ends with select @@IDENTITY, whose value 7 becomes Add's result.
                fake.Answer = sql => sql.EndsWith("select @@IDENTITY") ? FakeDbHelper.Table("id", new object[] { 7 }) : null;

                Assert.Equal(7, new LanvaTro.Belrator_BtypeLode().Add(new Model.Belrator_BtypeLode { FullName = "East" }));
            }
        }

        [Fact]
        public void CustomerQueriesNameTheColumnsOfTheirOwnTables()
        {
            using (FakeSqlRunner fake = FakeSqlRunner.Install())
            {
                new LanvaTro.Belrator_BtypeLode().UpdateCustomer("ERPV3IITop90");
                new LanvaTro.Belrator_BtypeLode().GetAllCusByParid("00001");

                // Statements are recorded in call order: index 0 comes from UpdateCustomer and
                // index 1 from GetAllCusByParid.
                Assert.Contains("in   (select typeId from btype where deleted='1'", fake.Sql[0]);
                Assert.Contains("from Belrator_Customer left join Belrator_BtypeLode a on BtypeLode=a.Num where", fake.Sql[1]);
            }
        }
    }
}
