using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using DBManager = DBUtility.DBManager;

namespace BLL.Interface
{
    /// <summary>
    /// 百度地图签到（Belrator_Signing 签到明细，Belrator_SignCount 每人每天签到次数）
    /// The web service names the edition "HHIIOrTop101", for which no edition class exists, so
    /// like Belrator_UserSignData this class works on the tables itself. Time holds
    /// "yyyy-MM-dd HH:mm:ss"; its first 10 characters are the day. Mileage is the distance from
    /// the previous sign-in of the day, DayMileage the distance of the whole day so far; LoadTime
    /// the minutes on the way since the last departure, BetweenTime the minutes spent at the
    /// customer.
    /// </summary>
    public class Belrator_Signing
    {
        /// <summary>
        /// Every parameter goes out as VarChar, and a null value is sent as "" rather than DBNull.
        /// A missing field is therefore stored and compared as an empty string, never as NULL.
        /// </summary>
        private static SqlParameter Param(string name, string value)
        {
            return new SqlParameter(name, SqlDbType.VarChar) { Value = (object)value ?? "" };
        }

        /// <summary>
        /// Reduces a time to its day so it can be compared with substring(Time,1,10). A null string
        /// gives DateTime.MinValue's day, and an unparsable one throws FormatException. Parsing
        /// follows the current culture.
        /// </summary>
        private static string Day(string time)
        {
            return Convert.ToDateTime(time).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Only the first result table is kept. Values reach the SQL as parameters of the helper
        /// chosen by DbName.
        /// </summary>
        private static DataTable Query(string DbName, string sql, params SqlParameter[] parameters)
        {
            return DBManager.SQLDBManger.getDbHelper(DbName).Query(sql, parameters).Tables[0];
        }

        /// <summary>
        /// Returns 0 both for no rows and for a NULL first cell, which is what max() over no
        /// matching rows gives. count(1) always yields one row.
        /// </summary>
        private static int FirstInt(DataTable dt)
        {
            if (dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        #region 今天是否已经签到
        /// <summary>
        /// 当天是否已有签到记录
        /// </summary>
        public bool TodayExists(string EditionName, string DbName, Model.Belrator_Signing model)
        {
            // The day match uses the first 10 characters of the stored Time. A Time not written as
            // zero-padded "yyyy-MM-dd ..." is never counted.
            string strSql = " select count(1) from Belrator_Signing where EmployeeID=@EmployeeID and substring(Time,1,10)=@Day ";
            return FirstInt(Query(DbName, strSql, Param("@EmployeeID", model.EmployeeID), Param("@Day", Day(model.Time)))) > 0;
        }
        #endregion

        #region 今天是否已经离开过客户
        /// <summary>
        /// 当天是否已有离开（签退）记录
        /// </summary>
        public bool TodayendtimeExists(string EditionName, string DbName, Model.Belrator_Signing model)
        {
            // Matches on EndTime, but the day still comes from model.Time, not from the clock.
            string strSql = " select count(1) from Belrator_Signing where EmployeeID=@EmployeeID and substring(EndTime,1,10)=@Day ";
            return FirstInt(Query(DbName, strSql, Param("@EmployeeID", model.EmployeeID), Param("@Day", Day(model.Time)))) > 0;
        }
        #endregion

        #region 获取本段里程和当天总里程
        /// <summary>
        /// [0] 与当天上一次签到位置的距离（米），[1] 当天累计里程
        /// </summary>
        public string[] GetDstance(string EditionName, string DbName, Model.Belrator_Signing model)
        {
            // Both entries stay "0" when this is the first sign-in of the day.
            string[] array = new string[] { "0", "0" };
            // order by Time sorts strings. That is chronological only because Time has the
            // fixed-width "yyyy-MM-dd HH:mm:ss" form.
            string strSql = @" select top 1 longitude,latitude,DayMileage from Belrator_Signing
                               where EmployeeID=@EmployeeID and substring(Time,1,10)=@Day order by Time desc ";
            DataTable dt = Query(DbName, strSql, Param("@EmployeeID", model.EmployeeID), Param("@Day", Day(model.Time)));
            if (dt.Rows.Count > 0)
            {
                // Arguments go as previous latitude, previous longitude, then current latitude and
                // longitude. Double.Parse throws on empty coordinates and reads them in the
                // current culture.
                array[0] = new Belrator_UserSignData().GetDistance(Double.Parse(dt.Rows[0]["latitude"].ToString()), Double.Parse(dt.Rows[0]["longitude"].ToString()), Double.Parse(model.latitude), Double.Parse(model.longitude)).ToString();
                string dayMileage = dt.Rows[0]["DayMileage"].ToString().Trim();
                // An empty DayMileage on the previous row counts as 0. Example: previous
                // DayMileage 1500 plus this leg of 320 gives "1820".
                array[1] = ((dayMileage == "" ? 0 : Double.Parse(dayMileage)) + Double.Parse(array[0])).ToString();
            }
            return array;
        }
        #endregion

        #region 获取与上一次离开的分钟差（在途时间）
        /// <summary>
        /// 本次签到与当天上一次离开客户的分钟差；当天没有离开记录时为 "0"
        /// </summary>
        public string GetLoadTime(string EditionName, string DbName, Model.Belrator_Signing model)
        {
            string LoadTime = "0";
            // This takes the latest departure of the day at any customer, not only the one being
            // visited.
            string strSql = " select max(EndTime) EndTime from Belrator_Signing where EmployeeID=@EmployeeID and substring(EndTime,1,10)=@Day ";
            DataTable dt = Query(DbName, strSql, Param("@EmployeeID", model.EmployeeID), Param("@Day", Day(model.Time)));
            // max() over no rows still returns one row holding NULL, which becomes "" here. That
            // is why the value is checked and not only the row count.
            if (dt.Rows.Count > 0 && !string.IsNullOrEmpty(dt.Rows[0]["EndTime"].ToString()))
            {
                // The result is fractional minutes and can be negative if model.Time is before the
                // last departure. Example: left at 09:40:00, signed in at 10:05:30, giving "25.5".
                LoadTime = Convert.ToDateTime(model.Time).Subtract(Convert.ToDateTime(dt.Rows[0]["EndTime"])).TotalMinutes.ToString();
            }
            return LoadTime;
        }
        #endregion

        #region 获取在客户处停留的分钟差（服务时间）
        /// <summary>
        /// 本次时间与当天在该客户处最近一次签到的分钟差；当天没有签到记录时为 "0"
        /// </summary>
        public string GetBetweenTime(string EditionName, string DbName, Model.Belrator_Signing model)
        {
            string BetweenTime = "0";
            // Unlike GetLoadTime, only sign-ins at this customer (BtypeID) count.
            string strSql = " select max(Time) Time from Belrator_Signing where EmployeeID=@EmployeeID and BtypeID=@BtypeID and substring(Time,1,10)=@Day ";
            DataTable dt = Query(DbName, strSql, Param("@EmployeeID", model.EmployeeID), Param("@BtypeID", model.BtypeId), Param("@Day", Day(model.Time)));
            if (dt.Rows.Count > 0 && !string.IsNullOrEmpty(dt.Rows[0]["Time"].ToString()))
            {
                // Example: signed in at 10:00:00, model.Time 10:45:00, giving "45".
                BetweenTime = Convert.ToDateTime(model.Time).Subtract(Convert.ToDateTime(dt.Rows[0]["Time"])).TotalMinutes.ToString();
            }
            return BetweenTime;
        }
        #endregion

        #region 签到
        /// <summary>
        /// 新增一条签到记录，返回新记录的编号（失败为 0）
        /// </summary>
        public int BelratorSigningAdd(string EditionName, string DbName, Model.Belrator_Signing model)
        {
            // The insert and select @@IDENTITY run in one batch, so the new row's number comes
            // back in the same result table. FirstInt turns a missing value into 0.
            string strSql = @" insert into Belrator_Signing(EmployeeID,EmployeeName,DepartmentID,DepartmentName,Time,longitude,latitude,Address,Accuracy,
                                    OnLineType,QianType,Comment,LodeID,BtypeID,obligate,obligate1,obligate2,obligate3,Mileage,DayMileage,LoadTime,BetweenTime)
                               values(@EmployeeID,@EmployeeName,@DepartmentID,@DepartmentName,@Time,@longitude,@latitude,@Address,@Accuracy,
                                    @OnLineType,@QianType,@Comment,@LodeID,@BtypeID,@obligate,@obligate1,@obligate2,@obligate3,@Mileage,@DayMileage,@LoadTime,@BetweenTime)
                               ;select @@IDENTITY ";
            DataTable dt = Query(DbName, strSql,
                Param("@EmployeeID", model.EmployeeID), Param("@EmployeeName", model.EmployeeName),
                Param("@DepartmentID", model.DepartmentID), Param("@DepartmentName", model.DepartmentName),
                Param("@Time", model.Time), Param("@longitude", model.longitude), Param("@latitude", model.latitude),
                Param("@Address", model.Address), Param("@Accuracy", model.Accuracy),
                Param("@OnLineType", string.IsNullOrEmpty(model.OnLinetype) ? "0" : model.OnLinetype),
                Param("@QianType", string.IsNullOrEmpty(model.QianType) ? "0" : model.QianType),
                Param("@Comment", model.Comment), Param("@LodeID", model.Lodeid), Param("@BtypeID", model.BtypeId),
                Param("@obligate", model.obligate), Param("@obligate1", model.obligate1),
                Param("@obligate2", model.obligate2), Param("@obligate3", model.obligate3),
                Param("@Mileage", model.Mileage), Param("@DayMileage", model.DayMileage),
                Param("@LoadTime", model.LoadTime), Param("@BetweenTime", model.BetweenTime));
            return FirstInt(dt);
        }
        #endregion

        #region 离开客户
        /// <summary>
        /// 离开客户：在该客户处当天最近一次签到记录上写入离开时间、停留分钟和离开地址
        /// </summary>
        public bool AddBtypeSign(string EditionName, string DbName, string LoginID, string BTypeID_, string BetweenTime, string Address)
        {
            // Only the newest row (max Nub) for this employee and customer on the day is updated,
            // so earlier visits keep their EndTime. With no such row the subquery is NULL, nothing
            // changes, and false is returned.
            string strSql = @" update Belrator_Signing set EndTime=@EndTime,BetweenTime=@BetweenTime,LeaveAddress=@Address
                               where Nub=(select max(Nub) from Belrator_Signing where EmployeeID=@EmployeeID and BtypeID=@BtypeID
                                          and substring(Time,1,10)=@Day) ";
            // The day and EndTime come from the server clock, not from a sign-in time. A visit
            // signed in before midnight and left after it is not found.
            DateTime now = DateTime.Now;
            return DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql,
                Param("@EndTime", now.ToString("yyyy-MM-dd HH:mm:ss")), Param("@BetweenTime", BetweenTime), Param("@Address", Address),
                Param("@EmployeeID", LoginID), Param("@BtypeID", BTypeID_), Param("@Day", now.ToString("yyyy-MM-dd"))) > 0;
        }
        #endregion

        #region 每天签到次数
        /// <summary>
        /// 当天（modcount.Time）是否已有该职员的签到次数记录
        /// </summary>
        public bool BelratorSignCountExists(string EditionName, string DbName, Model.Belrator_SignCount model)
        {
            // Time is compared whole here, not by substring, so callers must pass exactly the
            // value stored in Belrator_SignCount.Time.
            string strSql = " select count(1) from Belrator_SignCount where EmployeeID=@EmployeeID and Time=@Time ";
            return FirstInt(Query(DbName, strSql, Param("@EmployeeID", model.EmployeeID), Param("@Time", model.Time))) > 0;
        }

        /// <summary>
        /// 新增当天的签到次数记录（obligate 为次数）
        /// </summary>
        public int Belrator_SignCountAdd(string EditionName, string DbName, Model.Belrator_SignCount model)
        {
            string strSql = @" insert into Belrator_SignCount(EmployeeID,EmployeeName,DepartmentID,DepartmentName,Time,obligate)
                               values(@EmployeeID,@EmployeeName,@DepartmentID,@DepartmentName,@Time,@obligate) ;select @@IDENTITY ";
            return FirstInt(Query(DbName, strSql, Param("@EmployeeID", model.EmployeeID), Param("@EmployeeName", model.EmployeeName),
                Param("@DepartmentID", model.DepartmentID), Param("@DepartmentName", model.DepartmentName),
                Param("@Time", model.Time), Param("@obligate", model.obligate)));
        }

        /// <summary>
        /// 当天记录中某一数值列（如 obligate 签到次数）的最大值；没有记录时为 0
        /// </summary>
        public int GetMaxId(string EditionName, string DbName, string EmployeeID, string Time, string FieldName)
        {
            // The cast to int makes max numeric. As strings, "9" would beat "10"; as ints the
            // result is 10. A non-numeric value in the column makes the cast fail.
            string strSql = " select max(cast([" + FieldName + "] as int)) from Belrator_SignCount where EmployeeID=@EmployeeID and Time=@Time ";
            return FirstInt(Query(DbName, strSql, Param("@EmployeeID", EmployeeID), Param("@Time", Time)));
        }

        /// <summary>
        /// 更新当天的签到次数
        /// </summary>
        public bool BelratorSignCountUpdate(string EditionName, string DbName, string EmployeeID, string Time, string obligate)
        {
            // Every row of this employee and day is updated. true means at least one row changed.
            string strSql = " update Belrator_SignCount set obligate=@obligate where EmployeeID=@EmployeeID and Time=@Time ";
            return DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql, Param("@obligate", obligate), Param("@EmployeeID", EmployeeID), Param("@Time", Time)) > 0;
        }
        #endregion

        #region 查询
        /// <summary>
        /// 签到记录；strWhere 为调用方拼好的条件
        /// </summary>
        public DataTable BelratorSigningGetList(string EditionName, string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from Belrator_Signing ");
            // A blank strWhere returns all rows. Rows always come sorted by EmployeeID, then Time.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by EmployeeID,Time ");
            return DBManager.SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 业务行程合计：每个职员在 BeginDate 到 EndDate（含）的签到次数、服务时间（BetweenTime）、
        /// 在途时间（LoadTime）和里程（Mileage）合计；UserID 为空时为本人及 Belrator_UserRight 中授权给本人的职员
        /// </summary>
        public DataTable GetSignTotalDatadal(string DbName, string EditionName, string BeginDate, string EndDate, string LoginID, string UserID)
        {
            // Blank or non-numeric BetweenTime, LoadTime and Mileage values count as 0 instead of
            // failing the cast. Sums are rounded to 2 decimals.
            string strSql = @" select EmployeeID,max(EmployeeName) EmployeeName,count(1) SignCount,
                                    sum(cast(case when isnumeric(BetweenTime)=1 then BetweenTime else '0' end as decimal(18,2))) ServiceTime,
                                    sum(cast(case when isnumeric(LoadTime)=1 then LoadTime else '0' end as decimal(18,2))) OnWayTime,
                                    sum(cast(case when isnumeric(Mileage)=1 then Mileage else '0' end as decimal(18,2))) Mileage
                               from Belrator_Signing
                               where substring(Time,1,10)>=@BeginDate and substring(Time,1,10)<=@EndDate
                                    and (@UserID='' or EmployeeID=@UserID)
                                    and (EmployeeID=@LoginID or EmployeeID in (select RightID from Belrator_UserRight where LoginID=@LoginID))
                               group by EmployeeID order by EmployeeID ";
            return Query(DbName, strSql, Param("@BeginDate", BeginDate), Param("@EndDate", EndDate), Param("@UserID", UserID), Param("@LoginID", LoginID));
        }
        #endregion
    }
}
