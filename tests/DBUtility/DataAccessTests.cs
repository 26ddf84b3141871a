using System.Data;
using System.Linq;
using global::DBUtility.PhoneInterface;
using Tests.Support;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// DbHelperSQL's paging and procedure calls as the editions use them.
    /// </summary>
    public class DbHelperSQLTests
    {
        [Fact]
        public void Edition_list_is_paged_fifty_rows_a_page_by_its_number_from_one()
        {
            FakeDbHelper db = FakeDbHelper.Install("PagingDb");
            // With 120 products and 50 rows a page, page "2" holds P50..P99 and page "3" holds the
            // last 20, from P100 on.
            db.Answer = sql => sql.StartsWith("select BarCode") ? FakeDbHelper.Table("BarCode,typeid,parid,sonnum,fullname,usercode",
                Enumerable.Range(0, 120).Select(i => new object[] { "", "P" + i, "00000", "0", "N" + i, "C" + i }).ToArray()) : null;
            BasePhoneInterface edition = PhoneInterfaceManger.getPhoneInterfaceVersion("FZNetII66");

            DataTable second = edition.GetPtypeList("PagingDb", "u1", "00000", "", "", "", "", "", "2");
            DataTable third = edition.GetPtypeList("PagingDb", "u1", "00000", "", "", "", "", "", "3");

            Assert.Equal(new object[] { 50, "P50", "P99" }, new[] { second.Rows.Count, second.Rows[0]["typeid"], second.Rows[49]["typeid"] });
            Assert.Equal(new object[] { 20, "P100" }, new[] { third.Rows.Count, third.Rows[0]["typeid"] });
        }

        [Fact]
        public void Posting_by_distribution_skips_the_empty_parameter_slot()
        {
            FakeDbHelper db = FakeDbHelper.Install("PostingDb");

            Assert.True(new SubmitBill().FZPosting("PostingDb", "00001", "77", "E1", "K1", "FZSIIV30", "B1"));
            // ConditionStr and ErrorStr go out as empty strings; a null value would be recorded as
            // NULL. The edition and "B1" arguments do not appear in the call.
            Assert.Equal("EXEC PR_BelratorDistributionYS @Branchid=00001, @VchCode=77, @ConditionStr=, @Oprid=E1, @ErrorStr=, @etypeid=K1", db.Sql[0]);
        }
    }
}
