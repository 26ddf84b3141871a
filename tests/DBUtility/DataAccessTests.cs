/*
 * Checks DbHelperSQL as the phone-interface editions use it: paging of the product list, the
 * distribution posting procedure, and the editions' writes for member photos, stock-check
 * write-back and product updates. Editions are fetched by name from
 * PhoneInterfaceManger.getPhoneInterfaceVersion. Each test installs a FakeDbHelper under a
 * database name that only it uses, with an answer function that matches on the SQL text and
 * returns a table or null. Assertions read the fake's Sql and Parameters lists in the order the
 * statements were sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using global::DBUtility.PhoneInterface;
using Model;
using Model.JsonClass;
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
            // 120 product rows answer the list query, with typeid running from P0 to P119.
            db.Answer = sql => sql.StartsWith("select BarCode") ? FakeDbHelper.Table("BarCode,typeid,parid,sonnum,fullname,usercode",
                Enumerable.Range(0, 120).Select(i => new object[] { "", "P" + i, "00000", "0", "N" + i, "C" + i }).ToArray()) : null;
            BasePhoneInterface edition = PhoneInterfaceManger.getPhoneInterfaceVersion("FZNetII66");

            // The last argument is the page number, as a string.
            DataTable second = edition.GetPtypeList("PagingDb", "u1", "00000", "", "", "", "", "", "2");
            DataTable third = edition.GetPtypeList("PagingDb", "u1", "00000", "", "", "", "", "", "3");

            // Trace: 50 rows a page counting from page 1, so page 2 holds rows 50 to 99 (P50 to
            // P99) and page 3 the remaining 20, starting at P100.
            Assert.Equal(new object[] { 50, "P50", "P99" }, new[] { second.Rows.Count, second.Rows[0]["typeid"], second.Rows[49]["typeid"] });
            Assert.Equal(new object[] { 20, "P100" }, new[] { third.Rows.Count, third.Rows[0]["typeid"] });
        }

        [Fact]
        public void Posting_by_distribution_skips_the_empty_parameter_slot()
        {
            FakeDbHelper db = FakeDbHelper.Install("PostingDb");

            Assert.True(new SubmitBill().FZPosting("PostingDb", "00001", "77", "E1", "K1", "FZSIIV30", "B1"));
            // The arguments map to @Branchid, @VchCode, @Oprid and @etypeid, while @ConditionStr
            // and @ErrorStr are sent empty. Neither FZSIIV30 nor B1 appears in the text.
            Assert.Equal("EXEC PR_BelratorDistributionYS @Branchid=00001, @VchCode=77, @ConditionStr=, @Oprid=E1, @ErrorStr=, @etypeid=K1", db.Sql[0]);
        }
    }

    /// <summary>
    /// The editions' writes: member photos, check write-back and product updates.
    /// </summary>
    public class EditionWriteTests
    {
        /// <summary>
        /// Every count answers 0 and the product lookup finds P1.
        /// </summary>
        private static DataTable Counts(string sql)
        {
            return sql.Contains("COUNT(*)") ? FakeDbHelper.Table("num", new object[] { 0 })
                : sql.StartsWith("select typeid from ptype") ? FakeDbHelper.Table("typeid", new object[] { "P1" }) : null;
        }

        /// <summary>
        /// colors is a comma-separated list of colour ids, with one size of id 1.
        /// </summary>
        private static UpdatePFZ Product(string colors)
        {
            return new UpdatePFZ { PTypeID_ = "P1", UserCode = "U1", FullName = "N1", Barcode = "B1", ColorIdList = colors, SizeIdList = "1", Img = "" };
        }

        [Fact]
        public void New_member_photo_is_stored_under_the_id_the_procedure_returns()
        {
            // The card procedure returns the new card id 123.
            FakeDbHelper db = FakeDbHelper.Install("VipPhotoDb", sql => sql.StartsWith("EXEC FN_FZSetVipCard") ? FakeDbHelper.Table("CardID", new object[] { "123" }) : null);

            // Graph carries base64 image bytes, which lead to the photo insert.
            string id = PhoneInterfaceManger.getPhoneInterfaceVersion("FZSIIV30").InsertVipCard("VipPhotoDb",
                new InsertVip { Person = "P", CardNO = "V1", PWD = "1", Graph = Convert.ToBase64String(new byte[] { 1, 2 }) });

            Assert.Equal("123", id);
            Assert.StartsWith("insert into VIPGraph", db.Sql.Last().Trim());
            // The photo row is tied to the returned id through @CardID.
            Assert.StartsWith("@CardID=123", db.Parameters.Last());
        }

        [Fact]
        public void Check_write_back_changes_no_stock_when_a_quantity_is_unreadable()
        {
            FakeDbHelper db = FakeDbHelper.Install("CheckBackDb");
            // "x" cannot be read as a number.
            var row = new SubmitBillAudit.AuditCheckDataObject { PTypeID = "P1", ColorID = "1", SizeID = "1", CheckQty = "x", DetailID = "5" };
            var json = new SubmitBillAudit { DbName = "CheckBackDb", BillNumberID = "77", AuditCheckBillID = "A1", AuditCheckData = new List<SubmitBillAudit.AuditCheckDataObject> { row } };
            BasePhoneInterface edition = PhoneInterfaceManger.getPhoneInterfaceVersion("FZNetII66");

            // The parse fails with FormatException before any exec statement is sent.
            Assert.Throws<FormatException>(() => edition.AuditCheckData(json, "Sale"));
            Assert.DoesNotContain(db.Sql, s => s.StartsWith("exec"));

            // The same object now carries a readable quantity, so the call succeeds and ends with
            // the stock reset procedure.
            row.CheckQty = "3";
            Assert.True(edition.AuditCheckData(json, "Sale"));
            Assert.StartsWith("exec ReSetSNPhrows", db.Sql.Last());
        }

        [Fact]
        public void Product_update_reports_a_failed_query()
        {
            // The product lookup throws and the other queries use Counts; the update answers FAI
            // instead of letting the exception out.
            FakeDbHelper.Install("UpdFailDb", sql => sql.StartsWith("select typeid") ? throw new InvalidOperationException("timeout") : Counts(sql));

            Assert.Equal("FAI", PhoneInterfaceManger.getPhoneInterfaceVersion("FZBANV30").UpdatePtypeFZ("UpdFailDb", Product("1")));
        }

        [Fact]
        public void Product_update_keeps_the_generated_barcode_of_each_color()
        {
            FakeDbHelper db = FakeDbHelper.Install("UpdBarDb", Counts);
            BasePhoneInterface edition = PhoneInterfaceManger.getPhoneInterfaceVersion("FZPJ58");

            // With two colours, 5 and 7, the barcode row is not rewritten.
            Assert.Equal("SUC", edition.UpdatePtypeFZ("UpdBarDb", Product("5,7")));
            Assert.DoesNotContain(db.Sql, s => s.Contains("update  ptypebar"));

            // With one colour, the barcode row is updated to B1, colour 5, size 1.
            Assert.Equal("SUC", edition.UpdatePtypeFZ("UpdBarDb", Product("5")));
            Assert.Contains(db.Sql, s => s.Contains("update  ptypebar set FullBarCode='B1',ColorID='5',SizeID='1'"));
        }
    }
}
