using System;
using System.Data;
using System.Linq;
using Tests.Support;
using Xunit;
using B = BLL.Interface;

namespace Tests.Reports
{
    /// <summary>
    /// The BLL classes that work on their own tables: map sign-in, stock-take state, package time.
    /// </summary>
    public class SignAndStateTests
    {
        [Fact]
        public void Sign_in_adds_the_leg_from_the_last_point_to_the_day_mileage()
        {
            FakeDbHelper db = FakeDbHelper.Install("SgMile");
            db.Answer = sql => sql.Contains("select top 1 longitude,latitude,DayMileage") ? FakeDbHelper.Table("longitude,latitude,DayMileage", new object[] { "116.0", "39.0", "500" }) : null;
            global::Model.Belrator_Signing sign = new global::Model.Belrator_Signing { EmployeeID = "e1", Time = "2024-05-06 10:00:00", longitude = "116.0", latitude = "39.01" };

            string[] mileage = new B.Belrator_Signing().GetDstance("HHIIOrTop101", "SgMile", sign);

            Assert.Equal(1113, Math.Round(double.Parse(mileage[0])));
            Assert.Equal(1613, Math.Round(double.Parse(mileage[1])));
        }

        [Fact]
        public void Sign_count_takes_only_a_plain_column_name()
        {
            FakeDbHelper db = FakeDbHelper.Install("SgCount");
            db.Answer = sql => FakeDbHelper.Table("n", new object[] { 4 });

            Assert.Equal(4, new B.Belrator_Signing().GetMaxId("HHIIOrTop101", "SgCount", "e1", "2024-05-06", "obligate"));
            Assert.Throws<ArgumentException>(() => new B.Belrator_Signing().GetMaxId("HHIIOrTop101", "SgCount", "e1", "2024-05-06", "obligate) from x;--"));
            Assert.Single(db.Sql);
        }

        [Fact]
        public void User_sign_data_reaches_the_database_through_the_manager()
        {
            FakeDbHelper db = FakeDbHelper.Install("SgUser");
            db.Answer = sql => FakeDbHelper.Table("n", new object[] { 1 });

            Assert.True(new B.Belrator_UserSignData().TodayExists("FZNetII66", "SgUser", new global::Model.Belrator_UserSignData { LoginID = "u'1", SignTime = "2024-05-06 09:00:00" }));
            Assert.Contains("where LoginID='u''1' and substring(SignTime,0,11)='2024-05-06'", db.Sql.Single());
        }

        [Fact]
        public void Stock_take_state_is_written_for_the_warehouse()
        {
            FakeDbHelper db = FakeDbHelper.Install("SgPd");

            var result = new B.GetStockPDState().StockPDState("SgPd", "FZNetII66", "K1", "2024-05-06");

            Assert.Equal("1", result.Single().Success);
            Assert.Contains("update StockPdState set PdDate=@PdDate where KtypeId=@KtypeId", db.Sql.Single());
        }

        [Fact]
        public void Package_time_is_the_last_build_time()
        {
            FakeDbHelper db = FakeDbHelper.Install("SgTime");
            db.Answer = sql => sql.Contains("TypeName='UpdateDBTimer'") ? FakeDbHelper.Table("TypeValues", new object[] { "2024-05-06 08:00:00 " }) : null;

            Assert.Equal("2024-05-06 08:00:00", new B.GetDBtime().GetTimes("SgTime"));
        }
    }
}
