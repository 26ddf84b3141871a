/*
 * Records and reads team attendance for a mobile client: a paged sign-in and sign-out grid for a
 * date range, today's state for one user, remarks on a record, and new sign-ins and sign-outs.
 * SubmitUserKaoQin is the main path. In order, it checks membership (ifloginids), the sign-in a
 * sign-out needs, duplicates (GetIfQian), phone reuse (GetLoginid) and the team schedule (Week
 * with ifweeks, ifdatesjiaban and ifdates), then grades the time against the slot and inserts one
 * row. Sign-in rows carry SignType 1 and sign-out rows SignType 2, paired by LoginID, Date and
 * TimeID. The class keeps no state between calls.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using DBUtility.DBManager;
using System.Collections.Generic;
using Model.JsonClass;
namespace DBUtility.PhoneInterface
{
    public class Belrator_UserKaoQin
    {
        /// <summary>
        /// Null becomes an empty string, so an omitted client field is sent and compared as '' in
        /// every query that uses this helper.
        /// </summary>
        private static SqlParameter VarCharParameter(string name, string value)
        {
            return new SqlParameter(name, SqlDbType.VarChar) { Value = (object)value ?? "" };
        }

        /// <summary>
        /// Labels today's weekday from the server clock with a fixed array rather than the current
        /// culture; ifweeks searches the team's kaoqinweeks text for this label.
        /// </summary>
        public string Week()
        {
            string[] weekdays = { "周日", "周一", "周二", "周三", "周四", "周五", "周六" };
            // Formatting DayOfWeek with "d" yields its number, Sunday 0 through Saturday 6, which
            // is why the array starts with Sunday; on a Wednesday num is 3 and the fourth label is
            // returned.
            int num = Convert.ToInt32(DateTime.Now.DayOfWeek.ToString("d"));//返回周几
          return weekdays[num];

        }


        //获取考勤列表
        public DataTable GetUserKaoQinList(string DbName, string LoginID, string BeginDate, string EndDate, string OneSelf, string UseID, string State,string TeamID, int PageNum)
        {
            // Stays empty and is returned as is when the date-range procedure reports false or
            // when anything in the try throws.
            DataTable dt = new DataTable();
            try
            {
                bool num = false;//记录考勤团队是否过半
                StringBuilder sbSql = new StringBuilder();
                string today = DateTime.Now.ToString("yyyy-MM-dd");

                string Where = "";
                IDataParameter[] p = new IDataParameter[] {
                new SqlParameter("@BeginDate", BeginDate),
                new SqlParameter("@EndDate",EndDate)
            };

                // The grid takes its dates from Belrator_DateTest, and the query runs only when
                // PR_Belrator_DateTest, given the same BeginDate and EndDate, reports true.
                if (SQLDBManger.getDbHelper(DbName).IsRunProcedureuu("PR_Belrator_DateTest", p))
                {
                    num = true;
                }
                else
                {
                    num = false;
                }

                string sxstaff = "";
                if (num)
                {


                    // Chooses whose rows appear: OneSelf "1" gives only the caller, otherwise a
                    // non-empty UseID gives that user, otherwise everyone in the team except the
                    // caller. A null UseID throws here and ends in the catch with an empty table.
                    if (OneSelf == "1")
                    {
                        Where = "  and UU.LoginID=@LoginID    ";
                    }
                    else if (UseID.ToString() != "")
                    {
                        Where = "    and UU.LoginID=@UseID    ";
                    }
                    else
                    {
                        Where = "  and UU.LoginID!=@LoginID        ";
                    }

                    // Filters by the grades SubmitUserKaoQin stores (0 on time, 1 within grace, 2
                    // beyond). "1" keeps slots where sign-in and sign-out are both 0. "2" keeps
                    // slots with any non-zero or missing grade on dates up to today. "0" or any
                    // other value adds no filter.
                    if (State != "0")
                    {
                        if (State == "1")
                        {
                            sxstaff = " AND  (SignInState=0 AND SignOutState=0 )  ";
                        }
                        else if (State == "2")
                        {
                            sxstaff = "   AND  (SignInState>0 or SignOutState>0 or SignOutState IS NULL or SignInState IS NULL ) AND DATE<=Convert(varchar(100),GetDate(),23)  ";
                        }

                    }


                    // Each team member is paired with every date in Belrator_DateTest and every
                    // time slot of the team. Dates or slots without a record still appear, with
                    // null sign-in and sign-out columns. Placeholders {0}-{2} are not used in the
                    // text; the values are passed as parameters.
                    sbSql.Append(string.Format(@"
                                    SELECT a.*  FROM  (
                                    SELECT UU.SingDate Date,UU.LoginID,UU.LoginName,z.Week,SingInID,
                                    '1' SignIn,SignInState, SignInTimer,
                                    SignInLongitude,  SignInLatitude, SignInAddress,SignInSay,SignInImage1, 
                                    SignInImage2,SignInImage3,SignOutID,SignOutLongitude,SignOutLatitude,   
                                    SignOutAddress,SignOutImage1,SignOutImage2,SignOutImage3,'2'  SignOut,SignOutState,
                                    SignOutTimer,SignOutSay,s.BeginTime,s.EndTime,s.TimeName,s.TimeID    FROM  
                                    (	
	                                     SELECT SingDate,LOGINID,LOGINNAME    
                                         FROM  Belrator_DateTest,BELRATOR_USER D
                                         left join belrator_userkaoqindata  u on d.LoginID=u.Kaoqinloginid
                                         WHERE D.DELETED='0'     AND ISSTOP='0' AND LOGINID!='' and u.TeamID=@TeamID
                                    )   UU  
                                    left join belrator_userkaoqindata d on d.Kaoqinloginid=UU.LoginID  and d.TeamID=@TeamID
                                    left join Belrator_UserKaoQinTime s on d.TeamID=s.TeamID 
                                    left join (
                                         select  A.TimeID,a.LOGINID,a.Date,a.Week,A.num SingInID,
                                        '1' SignIn,A.state SignInState,A.signtimer SignInTimer,
                                        A.Longitude SignInLongitude, A.Latitude SignInLatitude,A.Address SignInAddress,A.say SignInSay,A.Image1 SignInImage1,A.Image2 
                                        SignInImage2,A.Image3 SignInImage3,B.num  SignOutID,B.Longitude SignOutLongitude,B.Latitude SignOutLatitude,   
                                        B.Address SignOutAddress,B.Image1 SignOutImage1,B.Image2 SignOutImage2,B.Image3 SignOutImage3,'2'  SignOut,B.state SignOutState    ,
                                        B.signtimer SignOutTimer,B.say SignOutSay from
                                             (select * from belrator_userkaoqin where  signtype=1 and Date>=@BeginDate  and Date<=@EndDate) a 
                                             left JOIN
                                             (select * from  belrator_userkaoqin where  signtype=2 and Date>=@BeginDate  and Date<=@EndDate) b
                                             on b.TimeID=a.TimeID and a.LoginID=b.LoginID     and a.date=b.date
                                    ) z on z.LoginID=uu.LoginID  and z.DATE=UU.SingDate 
                                     and z.TimeID=s.TimeID
                                      WHERE 1=1    {3}
                                    ) a   
                                    WHERE 1=1  {4}
                                    
                            ", BeginDate, EndDate, TeamID, Where, sxstaff));



                    // Pages by exclusion: the inner TOP (PageNum-1)*50 takes the rows of earlier
                    // pages in the same order, and NOT EXISTS drops them by DATE, LOGINID and
                    // TimeID before TOP 50 takes the page. For PageNum 3 the first 100 rows are
                    // excluded and rows 101 to 150 come back; PageNum 1 excludes none. PageNum 0
                    // gives TOP -50, which SQL Server rejects, so the catch returns an empty
                    // table.
                    string sql = string.Format(@"select top 50 * from (   {0}  ) M
                                                     where not exists 
                                                                            (
	                                                                                select 1 from ( 
                                                                                        select  top  {1}  DATE,LOGINID,LOGINNAME,TimeID from( {0}  ) c   ORDER BY   DATE DESC,LoginID ASC,BeginTime Asc
			                                                                                  ) t    where t.DATE=M.DATE and t.LOGINID=M.LOGINID 	AND T.timeID=M.TimeID
	                                                                        ) 
                                                    ORDER BY   DATE DESC,LoginID ASC,BeginTime Asc", sbSql.ToString(), (PageNum - 1) * 50);

                    // All five parameters go with the query whichever Where branch was chosen; the
                    // SQL refers only to those its text contains.
                    SqlParameter[] parameter = {
                        VarCharParameter("@BeginDate", BeginDate),
                        VarCharParameter("@EndDate", EndDate),
                        VarCharParameter("@TeamID", TeamID),
                        VarCharParameter("@LoginID", LoginID),
                        VarCharParameter("@UseID", UseID)
                    };
                    dt = SQLDBManger.getDbHelper(DbName).Query(sql, parameter).Tables[0];
                }
            }
            catch (Exception ex)
            {
                // Any failure in the try, including the cases noted above, ends here, and the
                // empty table is returned.
                string ee1 = ex.Message;
            }
            return dt;

        }




        //客户端提交考勤备注信息
        public List<ReturnList> SubmitKaoQinSay(string DbName, string LoginID, string SignType, string SignID, string Say, string Date, string TimeID, string TeamID)
        {


            // Starts at "0" so that the catch reports failure if the update throws.
            string ReslutSuccess = "0";
            List<ReturnList> rlist = new List<ReturnList>();
            try
            {
                StringBuilder sbSql = new StringBuilder();
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                // The record is found by date, login, sign type, slot and team, the same key
                // GetIfQian checks before SubmitUserKaoQin inserts, so the remark goes onto the
                // record written there.
                sbSql.Append("  update Belrator_UserKaoQin  set Say=@Say where date=@Date  and loginid=@LoginID and signtype=@SignType  and TimeID=@TimeID and TeamID=@TeamID");

                SqlParameter[] parameter = {
                    VarCharParameter("@Say", Say),
                    VarCharParameter("@Date", Date),
                    VarCharParameter("@LoginID", LoginID),
                    VarCharParameter("@SignType", SignType),
                    VarCharParameter("@TimeID", TimeID),
                    VarCharParameter("@TeamID", TeamID)
                };
                // "1" when at least one row changed, "0" when no record matched that key.
                ReslutSuccess = (SQLDBManger.getDbHelper(DbName).ExecuteSql(sbSql.ToString(), parameter) > 0) ? "1" : "0";
                rlist.Add(new ReturnList() { Success = ReslutSuccess.ToString(), MsgType = "", Detail = "" });

            }
            catch (Exception ex)
            {
                string ee1 = ex.Message;
                // The exception message goes into both MsgType and Detail alongside Success "0".
                rlist.Add(new ReturnList() { Success = ReslutSuccess.ToString(), MsgType = ex.Message, Detail = ex.Message });
            }
            return rlist;
        }




        //客户端获取考勤状态
        public DataTable GetUserKaoQinState(string DbName, string LoginID, string TeamID)
        {

            // Empty on failure; otherwise one row per slot of the team that the user signed in for
            // today.
            DataTable dt = new DataTable();
            try
            {

                StringBuilder sbSql = new StringBuilder();
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                // Starts from every time slot of the team and joins today's sign-in and sign-out
                // for the user by TimeID. The closing where on a.LoginID drops slots with no
                // sign-in, so a slot appears only once the user has signed in for it. Without a
                // sign-out, SignOut is null and SignOutState reads '0'. Today's date from the
                // server clock is placed into {0} as text.
                sbSql.Append(string.Format(@"select u.loginname FullName,a.LOGINID LoginID,'1' SignIn,A.state SignInState,A.signtimer SignInTimer,A.say SignInSay, case when B.signtimer is null then  null else '1'  end SignOut,isnull(B.state,'0')  SignOutState,
                                                B.signtimer SignOutTimer,B.say SignOutSay,T.timeid,s.TeamID,s.TeamName,t.TimeName,t.BeginTime,t.Endtime from
                                                (select * from Belrator_UserKaoQinTime t where TeamID=@TeamID) t
                                                left join 
                                                (select * from belrator_userkaoqin where  signtype=1 and date='{0}' AND LoginID=@LoginID  ) a  on t.TimeID=a.TimeID
                                                left JOIN
                                                (select * from belrator_userkaoqin where  signtype=2 and date='{0}' AND LoginID=@LoginID  ) b on b.TimeID=t.TimeID 
                                                left JOIN
                                                (select * from Belrator_User  ) u on u.LoginID=a.LoginID 
                                                left join  belrator_userkaoqinset s on s.TeamID=t.TeamID 
                                                where a.LoginID=@LoginID", today, TeamID, LoginID));

                SqlParameter[] parameter = {
                    VarCharParameter("@TeamID", TeamID),
                    VarCharParameter("@LoginID", LoginID)
                };

                dt = SQLDBManger.getDbHelper(DbName).Query(sbSql.ToString(), parameter).Tables[0];


            }
            catch (Exception ex)
            {
                // A failure leaves dt empty, and the caller receives it as it would a day with no
                // sign-ins.
                string ee1 = ex.Message;
            }
            return dt;




        }

        //客户端考勤签到，签退
        public List<ReturnList> SubmitUserKaoQin(string DbName, string EditionName, string LoginID, string SignType, string Longitude, string Latitude, string Address, string Distance, string Image1, string Image2, string Image3, string SAY, string PhoneNum, string TeamID, string TimeID)
        {
            // Success codes set below: "3" not in the team, "7" sign-out before sign-in, "4"
            // already recorded, "6" phone used by another login today, "2" day outside the
            // schedule, "5" no slot settings, then "1" or "0" from the insert; an exception also
            // yields "0" with its message.
            string ReslutSuccess = "0";
            List<ReturnList> rlist = new List<ReturnList>();
            try
            {

                StringBuilder sbSql = new StringBuilder();
                // Date, time of day and weekday all come from the server clock at call time, not
                // from the client; week is the current culture's full day name stored in the Week
                // column, while the schedule check below uses Week()'s fixed labels.
                String today = DateTime.Now.ToString("yyyy-MM-dd");
                // Becomes the State written with the row, graded "0", "1" or "2" below; it stays
                // "0" for a SignType other than 1 or 2.
                String today1 = "0";
                string date = DateTime.Now.ToString("HH:mm:ss");
                string week = DateTime.Now.ToString("dddd");
                //判断是不是在人员考勤组成员内，是否是本考勤组的成员
                if (!ifloginids(DbName, LoginID, TeamID))
                {
                    // ifloginids also returns false when its own query throws, so a database error
                    // here is reported as "3".
                    rlist.Add(new ReturnList() { Success = "3", MsgType = "", Detail = "业务员不属于签到考勤组！" });
                    return rlist;
                }
                if (SignType == "2")
                {
                    string aass = string.Format(@"select  COUNT(*) from  belrator_userkaoqin where TimeID=@TimeID and DATE='{1}' and SignType='1' and LoginID=@LoginID", TimeID, today, LoginID);
                    SqlParameter[] signInParameter = {
                        VarCharParameter("@TimeID", TimeID),
                        VarCharParameter("@LoginID", LoginID)
                    };
                    // COUNT(*) comes back as an int, matching the unboxing cast; zero means no
                    // sign-in in this slot today and returns "7".
                    if ((int)SQLDBManger.getDbHelper(DbName).Query(aass, signInParameter).Tables[0].Rows[0][0] <= 0)
                    {
                        rlist.Add(new ReturnList() { Success = "7", MsgType = "", Detail = "当前时段未签到,不允许签退！" });
                        return rlist;
                    }
                }

                // A record with the same login, date, sign type, team and slot already present is
                // refused with "4"; the Detail text depends on SignType.
                if (GetIfQian(DbName, today, LoginID, SignType, TeamID, TimeID))
                {
                    rlist.Add(new ReturnList() { Success = "4", MsgType = "", Detail = SignType == "2" ? "业务员已经签退！" : "业务员已经签到！" });
                    return rlist;
                }
                // GetLoginid returns today's records made from this phone number. Only the first
                // row is compared, and a different LoginID there refuses the call with "6", naming
                // that user; the same login using the phone again passes.
                DataTable dtphone = GetLoginid(DbName, PhoneNum, today);
                if (dtphone.Rows.Count > 0)
                {
                    if (dtphone.Rows[0][0].ToString() != LoginID)
                    {
                        rlist.Add(new ReturnList() { Success = "6", MsgType = "", Detail = "当前手机今日已被“" + dtphone.Rows[0]["loginname"].ToString() + "”考勤使用" });
                        return rlist;
                    }

                }



                // On a weekday listed in the team's kaoqinweeks, the day is refused only if it is
                // a type '2' date for the team. On an unlisted weekday, it is allowed only if it
                // is a type '1' date. For example, an unlisted Saturday passes when the team has
                // that date as type '1'. ifweeks answers true when the team has no settings row,
                // so only type '2' dates can block then.
                string week1 = Week();

                if (!ifweeks(DbName, week1, TeamID))
                {

                    if (!ifdatesjiaban(DbName, today, TeamID))
                    {
                        rlist.Add(new ReturnList() { Success = "2", MsgType = "", Detail = "当前日期不属于考勤周期" });
                        return rlist;
                    }

                }
                else
                {


                    if (ifdates(DbName, today, TeamID))
                    {
                        rlist.Add(new ReturnList() { Success = "2", MsgType = "", Detail = "当前日期不属于考勤周期" });
                        return rlist;
                    }

                }

                // Placeholders until the slot row is read; if the slot is missing the method
                // returns "5" and they are never used.
                DateTime aa = System.DateTime.Parse(System.DateTime.Now.ToString("HH:mm:ss"));
                DateTime aa1 = System.DateTime.Parse(System.DateTime.Now.ToString("HH:mm:ss"));
                string rmb = " SELECT begintime,endtime FROM  Belrator_UserKaoQinTime where timeid=@TimeID and teamid=@TeamID;";
                SqlParameter[] timeParameter = {
                    VarCharParameter("@TimeID", TimeID),
                    VarCharParameter("@TeamID", TeamID)
                };
                DataTable dtrmbprice = SQLDBManger.getDbHelper(DbName).Query(rmb, timeParameter).Tables[0];
                if (dtrmbprice.Rows.Count > 0)
                {
                    // DateTime.Parse of an "HH:mm:ss" string puts that time on today's date, so
                    // formatting and parsing again drops whatever date part begintime and endtime
                    // carry. A stored 09:00 start becomes 09:00 today, directly comparable with
                    // the current time parsed the same way.
                    aa = System.DateTime.Parse(dtrmbprice.Rows[0]["begintime"].ToString());

                    aa = System.DateTime.Parse(aa.ToString("HH:mm:ss"));
                    aa1 = System.DateTime.Parse(dtrmbprice.Rows[0]["endtime"].ToString());

                    aa1 = System.DateTime.Parse(aa1.ToString("HH:mm:ss"));
                }
                else
                {
                    rlist.Add(new ReturnList() { Success = "5", MsgType = "", Detail = "没有进行考勤设置！" });
                    return rlist;
                }


                // Grace minutes for a late sign-in and an early sign-out. Both stay 0 when the
                // team has no settings row, so lateness of a full minute or more then grades "2".
                int LAteTime = 0;
                int overTime = 0;
                // Grace minutes are read from the team's settings row. Empty
                // values leave 0, and a non-numeric value throws into the catch.
                string teamSettingsSql = "   select KaoqinLAteTime,KaoqinLAteTime2,KaoqinoverTime,KaoqinoverTime2 from belrator_userkaoqinset where TeamID=@TeamID ";
                SqlParameter[] setParameter = { VarCharParameter("@TeamID", TeamID) };
                DataTable teamSettings = SQLDBManger.getDbHelper(DbName).Query(teamSettingsSql, setParameter).Tables[0];
                if (teamSettings.Rows.Count > 0)
                {

                    if (!string.IsNullOrEmpty(teamSettings.Rows[0]["KaoqinLAteTime"].ToString()))
                    {
                        LAteTime = int.Parse(teamSettings.Rows[0]["KaoqinLAteTime"].ToString());
                    }
                    if (!string.IsNullOrEmpty(teamSettings.Rows[0]["KaoqinoverTime"].ToString()))
                    {
                        overTime = int.Parse(teamSettings.Rows[0]["KaoqinoverTime"].ToString());
                    }
                }



                // Signing in at or before the slot start gives "0". Later, lateness in whole
                // minutes (hours*60 plus minutes, seconds dropped) above LAteTime gives "2",
                // otherwise "1". With a 09:00 start and LAteTime 5, 09:07:40 is 7 minutes late and
                // grades "2"; 09:05:50 is 5 minutes and grades "1".
                if (SignType == "1")
                {


                    if (System.DateTime.Compare(Convert.ToDateTime(aa), Convert.ToDateTime(date)) >= 0)
                    {
                        today1 = "0";
                    }
                    else
                    {

                        // Both values fall on today's date, so the tick difference is the
                        // time-of-day gap, and Duration makes it positive.
                        TimeSpan ts1 = new TimeSpan(aa.Ticks);
                        aa = System.DateTime.Parse(date);
                        TimeSpan ts2 = new TimeSpan(aa.Ticks);

                        TimeSpan ts = ts1.Subtract(ts2).Duration();
                        string xs = ts.Hours.ToString();
                        string fn = ts.Minutes.ToString();

                        if (int.Parse(xs) * 60 + int.Parse(fn) > LAteTime)
                        {
                            today1 = "2";
                        }
                        else
                        {
                            today1 = "1";
                        }

                    }

                }
                else if (SignType == "2")
                {

                    // Sign-out grading mirrors sign-in: after the slot end gives "0"; at or before
                    // it, the minutes left before the end above overTime give "2", otherwise "1".
                    // With an 18:00 end and overTime 10, leaving at 17:50:30 is 9 minutes early
                    // and grades "1"; at 17:45:00 it is 15 and grades "2".
                    if (System.DateTime.Compare(Convert.ToDateTime(aa1), Convert.ToDateTime(date)) >= 0)
                    {

                        TimeSpan ts1 = new TimeSpan(aa1.Ticks);
                        aa = System.DateTime.Parse((DateTime.Now.ToString("HH:mm:ss")));
                        TimeSpan ts2 = new TimeSpan(aa.Ticks);

                        TimeSpan ts = ts1.Subtract(ts2).Duration();
                        string xs = ts.Hours.ToString();
                        string fn = ts.Minutes.ToString();

                        if (int.Parse(xs) * 60 + int.Parse(fn) > overTime)
                        {
                            today1 = "2";
                        }
                        else
                        {
                            today1 = "1";
                        }

                    }
                    else
                    {
                        today1 = "0";
                    }

                }

                // Date, Week, SignTimer and State go into the text as literals built from the
                // server clock and the computed grade; the values received from the caller travel
                // as parameters.
                sbSql.Append(" insert into Belrator_UserKaoQin(LoginID,Date,Week,SignType,SignTimer,State,Longitude,Latitude,Address,Distance,Image1,Image2,Image3,Say,PhoneNum,TimeID,TeamID) ");
                sbSql.Append(" VALUES (@LoginID,'" + today + "','" + week + "',@SignType,'" + date + "'," + today1 + ",@Longitude,@Latitude,@Address,@Distance,@Image1,@Image2,@Image3,@SAY,@PhoneNum,@TimeID,@TeamID) ");
                SqlParameter[] insertParameter = {
                    VarCharParameter("@LoginID", LoginID),
                    VarCharParameter("@SignType", SignType),
                    VarCharParameter("@Longitude", Longitude),
                    VarCharParameter("@Latitude", Latitude),
                    VarCharParameter("@Address", Address),
                    VarCharParameter("@Distance", Distance),
                    VarCharParameter("@Image1", Image1),
                    VarCharParameter("@Image2", Image2),
                    VarCharParameter("@Image3", Image3),
                    VarCharParameter("@SAY", SAY),
                    VarCharParameter("@PhoneNum", PhoneNum),
                    VarCharParameter("@TimeID", TimeID),
                    VarCharParameter("@TeamID", TeamID)
                };
                // "1" when the row was inserted, "0" when no row was affected.
                ReslutSuccess = (SQLDBManger.getDbHelper(DbName).ExecuteSql(sbSql.ToString(), insertParameter) > 0) ? "1" : "0";
                rlist.Add(new ReturnList() { Success = ReslutSuccess.ToString(), MsgType = "", Detail = "" });

            }
            catch (Exception ex)
            {
                string ee1 = ex.Message;

                // Success is still "0" here, and the message fills both MsgType and Detail.
                rlist.Add(new ReturnList() { Success = ReslutSuccess.ToString(), MsgType = ex.Message, Detail = ex.Message });
            }
            return rlist;




        }

        /// <summary>
        /// True when the given label appears anywhere in the team's kaoqinweeks text, matched as a
        /// substring; a team with no settings row counts as scheduled on every weekday.
        /// </summary>
        public bool ifweeks(string DbName, string weeks, string TeamID)
        {
            bool asd = true;
            string weeksif = "   select kaoqinweeks from belrator_userkaoqinset where TeamID=@TeamID ";
            SqlParameter[] parameter = { VarCharParameter("@TeamID", TeamID) };
            DataTable dtweeks = SQLDBManger.getDbHelper(DbName).Query(weeksif, parameter).Tables[0];
            if (dtweeks.Rows.Count > 0)
            {
                if (dtweeks.Rows[0][0].ToString().Contains(weeks))
                {
                    asd = true;
                }
                else
                {
                    asd = false;
                }
            }
            return asd;
        }
        /// <summary>
        /// Checks whether the date passed in weeks is a type '2' entry for the team in
        /// belrator_userkaoqindate; SubmitUserKaoQin refuses a listed weekday when this is true.
        /// COUNT(*) without GROUP BY yields one row, so the result follows the count.
        /// </summary>
        public bool ifdates(string DbName, string weeks, string TeamID)
        {
            bool asd = true;
            string weeksif = "   select count(*) from belrator_userkaoqindate where kaoqindate=@weeks  and type='2' and TeamID=@TeamID";
            SqlParameter[] parameter = {
                VarCharParameter("@weeks", weeks),
                VarCharParameter("@TeamID", TeamID)
            };
            DataTable dtweeks = SQLDBManger.getDbHelper(DbName).Query(weeksif, parameter).Tables[0];
            if (dtweeks.Rows.Count > 0)
            {
                if (dtweeks.Rows[0][0].ToString() == "0")
                {
                    asd = false;
                }
                else
                {
                    asd = true;
                }
            }
            return asd;
        }
        /// <summary>
        /// Same check with type '1': true lets the date count as a working day for the team even
        /// though its weekday is not in kaoqinweeks.
        /// </summary>
        public bool ifdatesjiaban(string DbName, string weeks, string TeamID)
        {
            bool asd = true;
            string weeksif = "   select count(*) from belrator_userkaoqindate where kaoqindate=@weeks  and type='1' and TeamID=@TeamID ";
            SqlParameter[] parameter = {
                VarCharParameter("@weeks", weeks),
                VarCharParameter("@TeamID", TeamID)
            };
            DataTable dtweeks = SQLDBManger.getDbHelper(DbName).Query(weeksif, parameter).Tables[0];
            if (dtweeks.Rows.Count > 0)
            {
                if (dtweeks.Rows[0][0].ToString() == "0")
                {
                    asd = false;
                }
                else
                {
                    asd = true;
                }
            }
            return asd;
        }
        /// <summary>
        /// 业务是不是考勤组成员
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool ifloginids(string DbName, string id,string TeamID)
        {
            // True when the login has at least one membership row for the team; any exception,
            // including a count that fails the int cast, answers false.
            try
            {
                string date = "   select count(*)  from belrator_userkaoqindata    where kaoqinloginid=@id and TeamID=@TeamID ";
                SqlParameter[] parameter = {
                    VarCharParameter("@id", id),
                    VarCharParameter("@TeamID", TeamID)
                };
                DataTable dt = SQLDBManger.getDbHelper(DbName).Query(date, parameter).Tables[0];
                int datecount = (int)dt.Rows[0][0];
                return datecount > 0;

            }
            catch (Exception ex)
            {
                return false;
                
            }
          
        }
        /// <summary>
        /// True when a record already exists for this login, date, sign type, team and slot;
        /// SubmitUserKaoQin passes the date as yyyy-MM-dd text.
        /// </summary>
        public bool GetIfQian(string DbName,string date,string login, string signtype, string TeamID, string TimeID)
        {
            bool truefalse = false;
            string str = "  select count(*) shu from belrator_userkaoqin where LoginID=@login and DATE=@date and SignType=@signtype and TeamID=@TeamID  and TimeID=@TimeID";
            SqlParameter[] parameter = {
                VarCharParameter("@login", login),
                VarCharParameter("@date", date),
                VarCharParameter("@signtype", signtype),
                VarCharParameter("@TeamID", TeamID),
                VarCharParameter("@TimeID", TimeID)
            };
            DataTable giveex = SQLDBManger.getDbHelper(DbName).Query(str, parameter).Tables[0];
            if (giveex.Rows.Count>0)
            {
                if (giveex.Rows[0][0].ToString()!="0")
                {
                    truefalse = true;
                }
            }
            return truefalse;
            
        }

        /// <summary>
        /// Lists the logins, with names, of records made on the given date from the given phone
        /// number. The left join gives null LoginID and loginname for a record whose login has no
        /// belrator_user row. Several rows can come back, one per record, and SubmitUserKaoQin
        /// reads only the first.
        /// </summary>
        public DataTable GetLoginid(string DbName,string phonenum,string date)
        {
            DataTable dtphone = new DataTable();
            string str = " select belrator_user.LoginID,belrator_user.loginname from  Belrator_UserKaoQin left join belrator_user on belrator_user.LoginID=Belrator_UserKaoQin.LoginID  where  PhoneNum=@phonenum and Date=@date ";
            SqlParameter[] parameter = {
                VarCharParameter("@phonenum", phonenum),
                VarCharParameter("@date", date)
            };
            return SQLDBManger.getDbHelper(DbName).Query(str, parameter).Tables[0];
                
        }



        
    }
}
