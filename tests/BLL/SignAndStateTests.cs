using System;
using System.Data;
using System.Linq;
using Tests.Support;
using Xunit;
using B = BLL.Interface;

namespace Tests.Reports
{
    /// <summary>
    /// Map sign-in (Belrator_Signing), which works on its own tables: the day mileage, the sign-in totals and the stay time.
    /// </summary>
    public class SignAndStateTests
    {
        [Fact]
        public void Sign_in_adds_the_leg_from_the_last_point_to_the_day_mileage()
        {
            FakeDbHelper db = FakeDbHelper.Install("SgMile");
            // The last point is at 116.0, 39.0 and the day so far is 500. The new point is 0.01°
            // further north, about 1113 m. The day mileage becomes 500 + 1113 = 1613.
            db.Answer = sql => sql.Contains("select top 1 longitude,latitude,DayMileage") ? FakeDbHelper.Table("longitude,latitude,DayMileage", new object[] { "116.0", "39.0", "500" }) : null;
            global::Model.Belrator_Signing sign = new global::Model.Belrator_Signing { EmployeeID = "e1", Time = "2024-05-06 10:00:00", longitude = "116.0", latitude = "39.01" };

            string[] mileage = new B.Belrator_Signing().GetDstance("HHIIOrTop101", "SgMile", sign);

            Assert.Equal(1113, Math.Round(double.Parse(mileage[0])));
            Assert.Equal(1613, Math.Round(double.Parse(mileage[1])));
        }

        [Fact]
        public void Sign_in_totals_cover_only_the_granted_users_and_the_stay_counts_from_todays_visit()
        {
            // No Answer is set, so every query gets an empty table and only the SQL text is
            // checked.
            FakeDbHelper db = FakeDbHelper.Install("SgTotal");
            B.Belrator_Signing sign = new B.Belrator_Signing();

            sign.GetSignTotalDatadal("SgTotal", "HHIIOrTop101", "2024-05-01", "2024-05-06", "u1", "");
            sign.GetBetweenTime("HHIIOrTop101", "SgTotal", new global::Model.Belrator_Signing { EmployeeID = "u1", BtypeId = "B1", Time = "2024-05-06 10:00:00" });

            // Each call must record exactly one command: the totals query first, then the
            // stay-time query.
            Assert.Contains("EmployeeID in (select RightID from Belrator_UserRight where LoginID=@LoginID)", db.Sql[0]);
            Assert.Contains("and substring(Time,1,10)=@Day", db.Sql[1]);
        }
    }
}
