using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Tests.Support;
using Xunit;
using B = BLL.Interface;

namespace Tests.Reports
{
    /// <summary>
    /// The BLL report rules over the real edition classes (FZNetII66) and a fake database:
    /// paging, totals, the tables that come back through ref, the comma join.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// The UserPower lookup gets no table, so it is answered empty; every other query gets dt.
        /// </summary>
        private static Func<string, DataTable> Report(DataTable dt)
        {
            return sql => sql.Contains("TypeName='UserPower'") ? null : dt;
        }

        /// <summary>
        /// Each product is a leaf (Sonnum "0") under "00000" with Qty 2, so the totals over n rows
        /// are 2n. For example, 45 rows give 90.
        /// </summary>
        private static object[][] Products(int n)
        {
            return Enumerable.Range(0, n).Select(i => new object[] { "P" + i, "00000", "0", "C" + i, "N" + i, "件", 2m, 1m, 2m, 1m }).ToArray();
        }

        [Fact]
        public void Sale_report_pages_eighteen_then_twenty_rows_and_totals_all_rows()
        {
            FakeDbHelper db = FakeDbHelper.Install("RpSale");
            db.Answer = Report(FakeDbHelper.Table("PTypeID_,ParID,Sonnum,PTypeCode,PTypeName,Unit,Qty,Price,Total,MTotal", Products(45)));
            // The eleventh argument is the page number as text. [0] takes the single summary
            // object that carries the body rows and the sums.
            Func<string, B.GetPTypeSaleReport.SumPTypeSaleReport> page = n => new B.GetPTypeSaleReport().GetList("FZNetII66", "0", "", "2024-01-01", "2024-01-31",
                "", "00000", "", "", 0, n, "u1", "1", "1", "", "1", "RpSale", 0, "")[0];

            // Page one holds 18 rows and later pages hold 20, so 45 rows split as 18 + 20 + 7, and
            // page four starts past the end.
            Assert.Equal(Enumerable.Range(0, 18).Select(i => "P" + i), page("1").BodyList.Select(r => r.PTypeID_));
            Assert.Equal(Enumerable.Range(18, 20).Select(i => "P" + i), page("2").BodyList.Select(r => r.PTypeID_));
            B.GetPTypeSaleReport.SumPTypeSaleReport last = page("3");
            Assert.Equal(Enumerable.Range(38, 7).Select(i => "P" + i), last.BodyList.Select(r => r.PTypeID_));
            // The sum covers every row, not just the page: 45 × 2 = 90.
            Assert.Equal("90", last.SumQty);
            Assert.Empty(page("4").BodyList);
        }

        [Fact]
        public void Clothing_sale_detail_totals_the_figures_that_come_back_as_text()
        {
            FakeDbHelper db = FakeDbHelper.Install("RpFZText");
            // Every figure arrives as text, and the second Price is an empty string. The expected
            // sums are 2 + 1.5 = 3.5, 20 + 15 = 35, and 10 for Price, to which the empty value
            // adds nothing.
            db.Answer = Report(FakeDbHelper.Table("BillCode,PTypeID_,ColorID,Qty,Price,Total",
                new object[] { "XS-1", "00001", "001", "2.00000000", "10.00", "20.00000000" }, new object[] { "XS-2", "00001", "002", "1.50000000", "", "15.00000000" }));

            Dictionary<string, object> report = new B.GetSaleDetailReport().GetFZSaleDetailReport("FZNetII66", "0", "", "2024-01-01", "2024-01-31", "", "", "", "", "1", "u1", "1", "1", "1", "RpFZText")[0];

            Assert.Equal(new[] { 3.5m, 35m, 10m }, new[] { "SumQty", "SumTotal", "SumPrice" }.Select(k => decimal.Parse((string)report[k])));
            // Text key columns such as bill code and ids must not get a Sum entry.
            Assert.False(report.ContainsKey("SumBillCode") || report.ContainsKey("SumPTypeID_") || report.ContainsKey("SumColorID"));
        }

        [Fact]
        public void Request_without_an_edition_runs_on_the_account_sets_edition_with_a_quoted_id_list()
        {
            FakeDbHelper db = FakeDbHelper.Install("RpQty");
            // The request names no edition, so the account set's EditionType row decides it. The
            // stock value 3.0 must come back as "3".
            db.Answer = sql => sql.Contains("TypeName='EditionType'") ? FakeDbHelper.Table("TypeValues", new object[] { "FZSIIV30" })
                : sql.Contains("StockQty") ? FakeDbHelper.Table("PTypeID,StockQty", new object[] { "P1", 3.0 }) : null;

            // The id list is split on commas and each id is quoted with its apostrophe doubled, so
            // "P1,P'2" becomes ('P1','P''2').
            Dictionary<string, object> report = new B.GetStockReport().GetPTypeStockQty(new global::Model.JsonClass.GetPTypeStockQty { DbName = "RpQty", PTypeID_ = "P1,P'2", KTypeID_ = "", STypeID_ = "" })[0];

            Assert.Equal("3", report["SumStockQty"]);
            Assert.Contains("GS.PTypeID in ('P1','P''2')", db.Sql.Last());
            Assert.Contains("S.BranchID  like '%'", db.Sql.Last());
        }

        [Fact]
        public void Today_data_fills_each_store_day_with_its_accounts_from_the_ref_tables()
        {
            FakeDbHelper db = FakeDbHelper.Install("RpToday");
            // The account query is matched after TrimStart because its text may start with
            // whitespace. K1 has A1 10 and A2 5, giving a SumTotal of 15 and ATypeIds "A1,A2". K2
            // has no account rows, and K9 has no day row.
            db.Answer = sql => sql.StartsWith("SELECT p.AtypeId,a.FullName") ? FakeDbHelper.Table("AtypeId,FullName", new object[] { "A1", "现金" }, new object[] { "A2", "银行" })
                : sql.TrimStart().StartsWith("SELECT p.KtypeId,p.Date,p.AtypeId") ? FakeDbHelper.Table("KtypeID,date,AtypeId,FullName,Total",
                    new object[] { "K1", "2024-01-01", "A1", "现金", 10m }, new object[] { "K1", "2024-01-01", "A2", "银行", 5m }, new object[] { "K9", "2024-01-01", "A1", "现金", 7m })
                : sql.StartsWith("SELECT A.Date BillDate") ? FakeDbHelper.Table("BillDate,KtypeID,KtypeName,saleqty,saletotal,purchaseqty,purchasetotal,saletuiqty,saletuitotal,purchasetuiqty,purchasetuitotal,TrueTotal",
                    new object[] { "2024-01-01", "K1", "店一", 3m, 30m, 0m, 0m, 0m, 0m, 0m, 0m, 30m }, new object[] { "2024-01-01", "K2", "店二", 1m, 8m, 0m, 0m, 0m, 0m, 0m, 0m, 8m })
                : null;

            B.TodayData.SumTodayDatafz sum = new B.TodayData().GetListFZ("RpToday", "FZNetII66", "", "2024-01-01", "2024-01-01", "0", "u1")[0];

            Assert.Equal("A1,A2", sum.BodyList[0].ATypeIds);
            Assert.Equal(15, sum.BodyList[0].SumTotal);
            Assert.Equal(new[] { "A1", "A2" }, sum.BodyList[0].ATypeList.Select(a => a.ATypeID_));
            Assert.Empty(sum.BodyList[1].ATypeList);
            // The account total takes every account row, including K9's, which has no day: 10 + 5
            // + 7 = 22. The sale total is 30 + 8 = 38.
            Assert.Equal("22", sum.SumSumTotal);
            Assert.Equal("38", sum.SumSaleTotal);
        }

        [Fact]
        public void Test_version_joins_the_values_with_commas()
        {
            FakeDbHelper db = FakeDbHelper.Install("RpVersion");
            // The values are joined in row order. A null answer gives an empty table, and that
            // yields "".
            db.Answer = sql => FakeDbHelper.Table("TypeValues", new object[] { "6.1" }, new object[] { "20190101" });
            Assert.Equal("6.1,20190101", new B.TestVersion().GetList("RpVersion"));

            db.Answer = null;
            Assert.Equal("", new B.TestVersion().GetList("RpVersion"));
        }

        [Fact]
        public void Stock_distribution_gives_each_product_its_store_rows()
        {
            FakeDbHelper db = FakeDbHelper.Install("RpArea");
            // The three queries are the store list, the product-by-store rows and the product
            // rows. P1 is stocked in K1 and K2, and P2 only in K2.
            db.Answer = sql => sql.Contains("SELECT distinct  s.typeid KTypeID_") ? FakeDbHelper.Table("KTypeID_,KTypeName", new object[] { "K1", "店一" }, new object[] { "K2", "店二" })
                : sql.Contains("a.ktypeid KTypeID_") ? FakeDbHelper.Table("PTypeID_,KTypeID_,KTypeName,Qty,total", new object[] { "P1", "K1", "店一", 2m, 20m }, new object[] { "P1", "K2", "店二", 1m, 10m }, new object[] { "P2", "K2", "店二", 4m, 8m })
                : sql.Contains("SELECT PTypeID_,p.SonNum") ? FakeDbHelper.Table("PTypeID_,SonNum,Qty,total,PTypeName,PTypeCode", new object[] { "P1", "0", 3m, 30m, "衣", "C1" }, new object[] { "P2", "0", 4m, 8m, "裤", "C2" })
                : null;

            Dictionary<string, object> report = new B.GetFZStockReport().GetFZStockAreaReportList("FZNetII66", "RpArea", "u1", "", "", "00000", "1", 0)[0];

            var products = (List<Dictionary<string, object>>)report["BodyList"];
            Assert.Equal(new[] { "K1", "K2" }, ((List<Dictionary<string, object>>)products[0]["KTypeList"]).Select(k => k["KTypeID_"]));
            Assert.Equal(new[] { "K2" }, ((List<Dictionary<string, object>>)products[1]["KTypeList"]).Select(k => k["KTypeID_"]));
            // SumQty comes from the product rows (3 + 4 = 7), not from the store rows.
            Assert.Equal("7", report["SumQty"]);
            Assert.Equal(2, ((DataTable)report["KTypeNameList"]).Rows.Count);
        }

        [Fact]
        public void Account_detail_page_two_runs_its_balance_on_from_the_rows_of_page_one()
        {
            FakeDbHelper db = FakeDbHelper.Install("RpAccount");
            // All 25 rows raise the balance by 1. The opening balance is 100, from the
            // ISNULL(SUM(total), 0) query.
            object[][] rows = Enumerable.Range(0, 25).Select(i => new object[] { "V" + i, "11", "销售单", "2024-01-02", "A1", "现金", "e1", "张三", "N" + i, "", "B1", "客户", 1.0, 0.0 }).ToArray();
            db.Answer = sql => sql.Contains("AS Reduce") ? FakeDbHelper.Table("Vchcode,BillTypeID,BillTypeName,Date,AtypeID,AfullName,EtypeID,EfullName,Number,Comment,BtypeID,BfullName,Increase,Reduce", rows)
                : sql.Contains("ISNULL(SUM(total), 0)") ? FakeDbHelper.Table("Total", new object[] { 100m }) : null;

            B.GetATypeTotalReport.SumATypeDetailTotalReport page2 = new B.GetATypeTotalReport().GetDetailList("FZNetII66", "2024-01-01", "2", "2024-01-31", "", "A1", "1", "u1", "RpAccount")[0];

            // Page one holds V0..V17, so page two opens at V18. Its balance is 100 + 19 rows
            // (V0..V18) = 119, and the overall sum is 100 + 25 = 125.
            Assert.Equal("V18", page2.BodyList[0].BillNumberID);
            Assert.Equal("119", page2.BodyList[0].Total);
            Assert.Equal("125", page2.SumTotal);
        }

        [Fact]
        public void Cost_report_adds_up_the_expense_accounts_of_the_chosen_employees()
        {
            FakeDbHelper db = FakeDbHelper.Install("RpCost");
            // Only e1 is chosen, so e2's 999 must be left out. Account 000040000301 adds up to 100
            // + 50 = 150, and 000040000302 stays at 30, for 180 in all.
            db.Answer = sql => sql.Contains("VchType.Name BillTypeName") ? FakeDbHelper.Table("AtypeID,AfullName,EtypeID,Total",
                new object[] { "000040000301", "房租", "e1", 100m }, new object[] { "000040000302", "水电", "e1", 30m },
                new object[] { "000040000301", "房租", "e1", 50m }, new object[] { "000040000301", "房租", "e2", 999m }) : null;

            Dictionary<string, object> report = new B.GetCostReport().GetList("RpCost", "FZNetII66", "", "2024-01-01", "2024-01-31", "e1", "", "1", "u1")[0];

            DataTable body = (DataTable)report["BodyList"];
            Assert.Equal(new object[] { "000040000301", 150m, "000040000302", 30m }, new[] { body.Rows[0]["ATypeID_"], body.Rows[0]["Total"], body.Rows[1]["ATypeID_"], body.Rows[1]["Total"] });
            Assert.Equal("180", report["SumTotal"]);
            Assert.Contains("LIKE '0000400003'", db.Sql.Last());
        }
    }
}
