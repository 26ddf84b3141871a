/*
 * Runs the phone-interface edition classes, fetched by name through PhoneInterfaceManger, against
 * FakeDbHelper and checks the SQL that each report or list builds. Data permissions come from a
 * UserPower answer. Powers builds that answer, and its flag and per-kind numbers decide which
 * right tables (Belrator_KRight, Belrator_PRight, Belrator_ERight) an edition joins or filters by.
 * Several tests loop over edition names to show a rule holds in each. Others check that statements
 * are complete, that pieces parse numbers their own way, and that adding a customer writes its
 * side records in a fixed order. Assertions mostly read the last recorded SQL, so each call must
 * be followed directly by its checks.
 */
using System;
using System.Linq;
using global::DBUtility.PhoneInterface;
using Model.JsonClass;
using Tests.Support;
using Xunit;

namespace Tests.Editions
{
    /// <summary>
    /// The edition classes (picked by name as the BLL picks them) over the shared base: data
    /// permissions, the merged pieces' own number checks, and the customer entry.
    /// </summary>
    public class EditionTests
    {
        /// <summary>
        /// userPower is called on every matching query, so a test can change the flag between calls
        /// without installing the fake again. The one row gives SysType 0, PNum and KNum from the
        /// arguments, and 1 for the other numbers.
        /// </summary>
        private static Func<string, System.Data.DataTable> Powers(Func<string> userPower, int pNum, int kNum)
        {
            return sql => sql.Contains("TypeName='UserPower'")
                ? FakeDbHelper.Table("UserPower,SysType,PNum,BNum,KNum,ANum,SNum,ENum", new object[] { userPower(), "0", pNum, 1, kNum, 1, 1, 1 })
                : null;
        }

        [Fact]
        public void Report_joins_the_rights_table_only_where_the_user_is_limited_and_control_is_on()
        {
            FakeDbHelper db = FakeDbHelper.Install("EdPower");
            string userPower = "是";
            db.Answer = Powers(() => userPower, 1, 0);
            BasePhoneInterface edition = PhoneInterfaceManger.getPhoneInterfaceVersion("FZNetII66");

            // With the flag on, KNum 0 brings in the Belrator_KRight join for u1, and PNum 1
            // leaves Belrator_PRight out.
            edition.GetKTypeSaleReport("EdPower", "0", "", "2024-01-01", "2024-01-31", "00000", "", "", "", 5, "u1", "1", "1", "", "1", "1", 0);
            Assert.Contains("INNER JOIN Belrator_KRight LmtKNumstocktypeId ON LmtKNumstocktypeId.RightID=stock.typeId AND LmtKNumstocktypeId.Etypeid='u1'", db.Sql.Last());
            Assert.DoesNotContain("Belrator_PRight", db.Sql.Last());

            // Flag "否" drops the join even though KNum is still 0.
            userPower = "否";
            edition.GetKTypeSaleReport("EdPower", "0", "", "2024-01-01", "2024-01-31", "00000", "", "", "", 5, "u1", "1", "1", "", "1", "1", 0);
            Assert.DoesNotContain("Belrator_KRight", db.Sql.Last());
        }

        [Fact]
        public void Employee_list_keeps_to_the_employees_granted_to_a_limited_user()
        {
            bool allEmployees = false;
            // Three answers: the UserPower flag, systype 0 for the user, and an ERight grant of
            // 00000 only when allEmployees is set.
            FakeDbHelper db = FakeDbHelper.Install("EdEmployees", sql => sql.Contains("typename='UserPower'") ? FakeDbHelper.Table("typevalues", new object[] { "是" })
                : sql.Contains("from belrator_user") ? FakeDbHelper.Table("systype", new object[] { "0" })
                : sql.Contains("from Belrator_ERight") && allEmployees ? FakeDbHelper.Table("RightID", new object[] { "00000" }) : null);
            BasePhoneInterface edition = PhoneInterfaceManger.getPhoneInterfaceVersion("FZNetII66");

            // Without the 00000 grant the list joins Belrator_ERight for u1; with it, the join is
            // left out.
            edition.GetEmployeeList("EdEmployees", "u1", "110", "", "0");
            Assert.Contains("join Belrator_ERight b on a.typeid=b.RightID", db.Sql.Last());
            Assert.Contains("b.Etypeid='u1'", db.Sql.Last());

            allEmployees = true;
            edition.GetEmployeeList("EdEmployees", "u1", "110", "", "0");
            Assert.DoesNotContain("Belrator_ERight", db.Sql.Last());
        }

        [Fact]
        public void Bill_list_keeps_a_limited_user_to_the_warehouses_granted_and_reads_the_product_from_the_bill_lines()
        {
            FakeDbHelper db = FakeDbHelper.Install("EdBills");
            // Flag on, with PNum and KNum both 0.
            db.Answer = Powers(() => "是", 0, 0);
            foreach (string name in new[] { "FZNetII66", "FZNetII90", "FZNetII97" })
            {
                BasePhoneInterface edition = PhoneInterfaceManger.getPhoneInterfaceVersion(name);
                // For u1 the warehouse filter is a subquery on Belrator_KRight, and for login
                // 00000 there is none.
                edition.GetBusinessInReport("EdBills", "", "", "Woolprocess", "", "", "", "", "", "", "", "", "2026-12-01", "2026-12-31", "", "", "", "3", "u1", "");
                Assert.Contains(" AND a.ktypeid IN (SELECT RightID FROM Belrator_KRight WHERE Etypeid='u1') ", db.Sql.Last());
                edition.GetBusinessInReport("EdBills", "", "", "Woolprocess", "", "", "", "", "", "", "", "", "2026-12-01", "2026-12-31", "", "", "", "3", "00000", "");
                Assert.DoesNotContain("IN (SELECT RightID", db.Sql.Last());
                // With product P1 given, FZNetII66 matches dlydata lines by PtypeId prefix, while
                // FZNetII90 and FZNetII97 join kk on bb.PtypeId.
                edition.GetBusinessInReport("EdBills", "", "", "Woolprocess", "", "", "", "", "", "", "", "", "2026-12-01", "2026-12-31", "", "", "", "3", "u1", "P1");
                Assert.Contains(name == "FZNetII66" ? "from dlydata where PtypeId like 'P1%'" : "on bb.PtypeId=kk.RightID", db.Sql.Last());
            }
        }

        [Fact]
        public void Order_list_of_status_0_lists_every_order_and_of_status_1_the_finished_ones()
        {
            FakeDbHelper db = FakeDbHelper.Install("EdOrders");
            // Rights control is off, so only the status filter differs between the two calls.
            db.Answer = Powers(() => "否", 1, 1);
            foreach (string name in new[] { "FZSIIV30", "FZNetII66", "FZNetII90", "FZNetII97" })
            {
                BasePhoneInterface edition = PhoneInterfaceManger.getPhoneInterfaceVersion(name);
                // Status "0" adds no IsOver condition, while status "1" adds a.IsOver='1'.
                edition.GetBusinessInReport("EdOrders", "", "", "Woolorder", "", "", "", "", "", "", "", "", "2026-12-01", "2026-12-31", "", "", "0", "3", "u1", "");
                Assert.DoesNotContain("a.IsOver='", db.Sql.Last());
                edition.GetBusinessInReport("EdOrders", "", "", "Woolorder", "", "", "", "", "", "", "", "", "2026-12-01", "2026-12-31", "", "", "1", "3", "u1", "");
                Assert.Contains("a.IsOver='1'", db.Sql.Last());
            }
        }

        [Fact]
        public void Reports_send_queries_the_database_can_run()
        {
            FakeDbHelper db = FakeDbHelper.Install("EdQueries");
            db.Answer = Powers(() => "是", 1, 1);
            foreach (string name in new[] { "FZSIIV30", "FZSIIV80", "FZNetII66", "FZNetII90", "FZNetII97" })
            {
                PhoneInterfaceManger.getPhoneInterfaceVersion(name).GetBusinessBillReport("EdQueries", "1", "Woolprocess", "11", "12");
                Assert.DoesNotContain("cast(SumQty", db.Sql.Last());
            }

            BasePhoneInterface fzsiiv30 = PhoneInterfaceManger.getPhoneInterfaceVersion("FZSIIV30");
            // Marks where this call's statements begin, so the check below looks only at them.
            int sent = db.Sql.Count;
            // With no rows the result is empty, and none of its statements has an empty derived
            // table FROM ( ).
            Assert.Empty(fzsiiv30.GetBillReportOfBillList(new ReqJsonGetBillReportOfBillList { DbName = "EdQueries", LoginID = "u1", Business = "NoticeBill", BeginDate = "2026-12-01", EndDate = "2026-12-31", CountNub = "0" }).Rows);
            Assert.DoesNotContain(db.Sql.Skip(sent), s => s.Contains("FROM ( )"));

            fzsiiv30.Belrator_PriceType_BasicInfoData_FillSqlite("EdQueries", "", "2", "FZSIIV30");
            Assert.Contains(db.Sql, s => s.Contains("Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount)"));

            // NULLIF(kk.Total,0) makes a zero total give NULL instead of a divide-by-zero error.
            PhoneInterfaceManger.getPhoneInterfaceVersion("FZNetII66").GetKTypeSaleReport("EdQueries", "0", "", "2026-12-01", "2026-12-31", "00000", "", "", "", 5, "u1", "1", "1", "", "1", "1", 0);
            Assert.Contains("kk.MTotal/NULLIF(kk.Total,0)", db.Sql.Last());
        }

        [Fact]
        public void Colour_size_sale_detail_counts_each_colour_line_once()
        {
            FakeDbHelper db = FakeDbHelper.Install("EdColours");
            db.Answer = Powers(() => "否", 1, 1);
            // MTotal is expected as -SUM(c.SaleMoney) + SUM(c.CostTotal) over the colour lines c.
            PhoneInterfaceManger.getPhoneInterfaceVersion("FZNetII66").GetSaleDetailReport("EdColours", "0", "", "2026-12-01", "2026-12-31", "", "", "", "", "u1", "1", "1", "1", 0, "");
            Assert.Contains("-SUM(c.SaleMoney) + SUM(c.CostTotal) MTotal", db.Sql.Last());
        }

        [Fact]
        public void Where_filter_limits_by_the_kind_named_and_not_by_its_flag_name()
        {
            FakeDbHelper db = FakeDbHelper.Install("EdWhere");
            // Flag on with PNum 0 and KNum 1: products are limited through Belrator_PRight and
            // warehouses are not.
            db.Answer = Powers(() => "是", 0, 1);

            // "001,002" is split on commas, and each id becomes a LIKE prefix; the prefixes are
            // joined with OR inside one AND group.
            PhoneInterfaceManger.getPhoneInterfaceVersion("FZNetII66").GetStockMXReport("EdWhere", "001,002", "", "", "", 5, "u1", "", "", 0, "");

            string report = db.Sql.Last();
            Assert.Contains(" AND p.typeid IN (SELECT RightID FROM Belrator_PRight WHERE Etypeid='u1') ", report);
            Assert.DoesNotContain("Belrator_KRight", report);
            Assert.Contains(" AND (GS.KTypeID LIKE '001%' OR GS.KTypeID LIKE '002%') ", report);
        }

        [Fact]
        public void Each_piece_keeps_its_own_number_check()
        {
            FakeDbHelper db = FakeDbHelper.Install("EdNumbers");

            // FZSIIV30.13: audit flags are whole numbers only; a decimal is refused before any SQL
            Assert.Throws<FormatException>(() => PhoneInterfaceManger.getPhoneInterfaceVersion("FZSIIV30")
                .GetAuditBillQty(new GetAuditBillQty { DbName = "EdNumbers", IfAudit = "1.5" }));
            // The parse fails before any statement is sent.
            Assert.Empty(db.Sql);

            // FZNetII66.2: the download marker may be hexadecimal
            PhoneInterfaceManger.getPhoneInterfaceVersion("FZNetII66").GetColorCYList("EdNumbers", "0x1F");
            // The marker goes into the SQL as written, 0x1F, after updatetag>.
            Assert.EndsWith("updatetag>0x1F", db.Sql.Single());
        }

        [Fact]
        public void New_customer_gets_a_review_record_coordinates_and_route()
        {
            FakeDbHelper db = FakeDbHelper.Install("EdCustomer");
            // The customer procedure and the btype lookup both answer the new type id, and the
            // review-table check reads 0.
            db.Answer = sql => sql.StartsWith("EXEC FzInsertB") || sql.StartsWith("select typeid from btype") ? FakeDbHelper.Table("TypeID", new object[] { "0000100009" })
                : sql.Contains("FROM Belrator_UpdateCustomer") ? FakeDbHelper.Table("n", new object[] { 0 })
                : null;

            string typeId = PhoneInterfaceManger.getPhoneInterfaceVersion("FZNetII66").AddBtype("EdCustomer", "FZNetII66", "00001", "C09", "新客户", "地址", "张三", "139", "010", "",
                "RetailPrice", "e1", "", "", "", "", "116.3", "39.9", "0", "L1", "u1", "", "XKH", "00001");

            Assert.Equal("0000100009", typeId);
            // Keeps only the writes by dropping EXEC calls and queries, in the order they were
            // sent.
            string[] writes = db.Sql.Where(s => !s.StartsWith("EXEC") && !s.StartsWith("select") && !s.StartsWith("SELECT")).ToArray();
            // The four writes, in order, are the review record, the removal from
            // Belrator_Latitude, the Belrator_BtypeCusLode insert and the Belrator_BTypeEditMain
            // insert.
            Assert.Equal(4, writes.Length);
            Assert.StartsWith("INSERT INTO Belrator_UpdateCustomer", writes[0]);
            Assert.StartsWith("DELETE FROM Belrator_Latitude", writes[1]);
            Assert.StartsWith("INSERT INTO Belrator_BtypeCusLode", writes[2]);
            Assert.Contains("INSERT INTO dbo.Belrator_BTypeEditMain", writes[3]);
        }
    }
}
