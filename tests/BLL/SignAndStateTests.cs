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
        public void User_sign_data_reaches_the_database_through_the_manager()
        {
            FakeDbHelper db = FakeDbHelper.Install("SgUser");
            db.Answer = sql => FakeDbHelper.Table("n", new object[] { 1 });

            Assert.True(new B.Belrator_UserSignData().TodayExists("FZNetII66", "SgUser", new global::Model.Belrator_UserSignData { LoginID = "u'1", SignTime = "2024-05-06 09:00:00" }));
            Assert.Contains("where LoginID='u''1' and substring(SignTime,0,11)='2024-05-06'", db.Sql.Single());
        }

    }
}
