using System.Data;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 考勤（Belrator_UserKaoQin：SignType 1 签到、2 签退，State 0 正常）与拜访签到（Belrator_UserSignData）
    /// </summary>
    public partial class FZNetII64
    {
        /// <summary>
        /// For example, a day with a normal sign-in and a sign-out with State 1 counts in DAYS but
        /// not in WorkDays. Month is matched as a prefix of Date, so an empty Month takes every
        /// month.
        /// </summary>
        public override DataTable GetKaoQiqnCountLists(string Month, string EmployeeID, int PageSize, int Offset, out int Count, string TeamID, string DBName)
        {
            //DAYS：当月有考勤记录的天数；WorkDays：其中签到、签退都有且都正常的天数
            string sql = @"SELECT d.LoginID,MAX(r.LoginName) username,COUNT(*) DAYS,SUM(CASE WHEN d.Ins>0 AND d.Outs>0 AND d.Bad=0 THEN 1 ELSE 0 END) WorkDays
                           FROM (SELECT LoginID,Date,SUM(CASE WHEN SignType=1 THEN 1 ELSE 0 END) Ins,SUM(CASE WHEN SignType=2 THEN 1 ELSE 0 END) Outs,SUM(CASE WHEN State>0 THEN 1 ELSE 0 END) Bad
                                 FROM Belrator_UserKaoQin
                                 WHERE Date LIKE @Month+'%' AND (@EmployeeID='' OR LoginID=@EmployeeID) AND (@TeamID='' OR TeamID=@TeamID)
                                 GROUP BY LoginID,Date) d
                           LEFT JOIN Belrator_User r ON r.LoginID=d.LoginID
                           GROUP BY d.LoginID ORDER BY d.LoginID";
            // Offset is passed through as given, unlike the page-based methods below, which
            // compute it.
            return Slice(Table(DBName, sql, P("@Month", Month), P("@EmployeeID", EmployeeID), P("@TeamID", TeamID)), Offset, PageSize, out Count);
        }

        //每人每天每个班次一行：签到与签退
        private DataTable PunchList(string LoginID, string BeginDate, string EndDate, string OrderBy, string TeamID, string DBName)
        {
            // Each sign-in is paired with the sign-out of the same user, day and TimeID. Without a
            // sign-out, the Out columns are null and OutState is empty. Two sign-outs for one
            // shift repeat the sign-in row.
            string sql = @"SELECT a.LoginID,r.LoginName FULLNAME,a.Date QDate,a.Date [Date],
                                  a.SignTimer SignInTimer,a.SignTimer InTime,CASE a.State WHEN 0 THEN '正常' ELSE '迟到' END InState,a.Address InAddress,a.Say InComment,
                                  b.SignTimer SignOutTimer,b.SignTimer OutTime,CASE WHEN b.Num IS NULL THEN '' WHEN b.State=0 THEN '正常' ELSE '早退' END OutState,b.Address OutAddress,b.Say OutComment
                           FROM Belrator_UserKaoQin a
                           LEFT JOIN Belrator_UserKaoQin b ON b.LoginID=a.LoginID AND b.Date=a.Date AND b.TimeID=a.TimeID AND b.SignType=2
                           LEFT JOIN Belrator_User r ON r.LoginID=a.LoginID
                           WHERE a.SignType=1 AND a.Date>=@BeginDate AND a.Date<=@EndDate
                           AND (@LoginID='' OR a.LoginID=@LoginID) AND (@TeamID='' OR a.TeamID=@TeamID) " + OrderBy;
            return Table(DBName, sql, P("@LoginID", LoginID), P("@BeginDate", BeginDate), P("@EndDate", EndDate), P("@TeamID", TeamID));
        }

        public override DataTable GetPunchListByUser(string LoginID, string BeginDate, string EndDate, int PageSize, int Offset, string TeamID, string DBName, out int Count)
        {
            // Newest first.
            return Slice(PunchList(LoginID, BeginDate, EndDate, " ORDER BY a.Date DESC,a.SignTimer DESC", TeamID, DBName), Offset, PageSize, out Count);
        }

        public override DataTable GetExcelPunchListByUser(string LoginID, string BeginDate, string EndDate, string All, string OrderBy, string TeamID, string DBName)
        {
            return PunchList(LoginID, BeginDate, EndDate, OrderBy, TeamID, DBName);
        }

        public override DataTable GetInOutImg(string LoginID, string Date, string SignType, string DBName)
        {
            // The three image columns are stacked into the single column thumb. Null or empty
            // slots are dropped, and every shift of that day and sign type contributes.
            string sql = @"SELECT thumb FROM (SELECT Image1 thumb FROM Belrator_UserKaoQin WHERE LoginID=@LoginID AND Date=@Date AND SignType=@SignType
                           UNION ALL SELECT Image2 FROM Belrator_UserKaoQin WHERE LoginID=@LoginID AND Date=@Date AND SignType=@SignType
                           UNION ALL SELECT Image3 FROM Belrator_UserKaoQin WHERE LoginID=@LoginID AND Date=@Date AND SignType=@SignType) i WHERE ISNULL(thumb,'')<>''";
            return Table(DBName, sql, P("@LoginID", LoginID), P("@Date", Date), P("@SignType", SignType));
        }

        public override DataTable GetUserDataTable(string DBName)
        {
            return Table(DBName, "SELECT LoginID,LoginName FROM Belrator_User WHERE Deleted='0' AND IsStop='0' AND LoginID<>'' ORDER BY LoginName");
        }

        //每人每天的拜访签到次数
        private DataTable SignCounts(string StartDate, string EndDate, string LoginID, string DBName)
        {
            // SUBSTRING with start 0 and length 11 returns the first 10 characters, because
            // position 0 lies before the string. The date range is therefore compared on the date
            // part of SignTime only.
            string sql = @"SELECT s.LoginID,MAX(r.LoginName) EMPLOYEENAME,SUBSTRING(s.SignTime,0,11) TIME,COUNT(*) SignCount
                           FROM Belrator_UserSignData s LEFT JOIN Belrator_User r ON r.LoginID=s.LoginID
                           WHERE SUBSTRING(s.SignTime,0,11)>=@StartDate AND SUBSTRING(s.SignTime,0,11)<=@EndDate AND (@LoginID='' OR s.LoginID=@LoginID)
                           GROUP BY s.LoginID,SUBSTRING(s.SignTime,0,11) ORDER BY TIME DESC,s.LoginID";
            return Table(DBName, sql, P("@StartDate", StartDate), P("@EndDate", EndDate), P("@LoginID", LoginID));
        }

        public override DataTable GetSignStatistics(int PageSize, int CountNub, string StartDate, string EndDate, string LoginID, string DBName, out int Count)
        {
            // Converts a page number to a row offset: page 3 with 20 rows per page starts at row
            // 40.
            return Slice(SignCounts(StartDate, EndDate, LoginID, DBName), (CountNub - 1) * PageSize, PageSize, out Count);
        }

        public override DataTable GetAttendanceStatisticsList(string StartDate, string EndDate, string EmployeeID, string DBName)
        {
            return SignCounts(StartDate, EndDate, EmployeeID, DBName);
        }

        public override DataTable GetAttendanceStatLat(string EmployeeID, string Time, string DBName)
        {
            string sql = @"SELECT s.Longitude longitude,s.Latitude latitude,s.Address,s.SignTime Time,s.SignOutTime EndTime,ISNULL(b.FullName,'') BtypeName
                           FROM Belrator_UserSignData s LEFT JOIN Btype b ON b.TypeId=s.BTypeID
                           WHERE s.LoginID=@EmployeeID AND SUBSTRING(s.SignTime,0,11)=@Time ORDER BY s.SignTime";
            return Table(DBName, sql, P("@EmployeeID", EmployeeID), P("@Time", Time));
        }

        //签到明细；ZT：1 已签退，0 未签退，其他为全部
        private DataTable SignDetails(string StartDate, string EndDate, string LoginID, string ZT, string CusName, string DBName)
        {
            // A non-empty CusName drops visits with no matching Btype, because a null FullName
            // never satisfies LIKE.
            string sql = @"SELECT s.SysID,s.LoginID,r.LoginName EMPLOYEENAME,ISNULL(b.FullName,'') FULLNAME,s.SignTime TIME,s.Address ADDRESS,s.Comment,
                                  s.SignOutTime ENDTIME,s.SignOutAddress LEAVEADDRESS,s.SignOutComment
                           FROM Belrator_UserSignData s
                           LEFT JOIN Belrator_User r ON r.LoginID=s.LoginID
                           LEFT JOIN Btype b ON b.TypeId=s.BTypeID
                           WHERE SUBSTRING(s.SignTime,0,11)>=@StartDate AND SUBSTRING(s.SignTime,0,11)<=@EndDate AND (@LoginID='' OR s.LoginID=@LoginID)
                           AND (@ZT NOT IN ('0','1') OR (@ZT='1' AND ISNULL(s.SignOutTime,'')<>'') OR (@ZT='0' AND ISNULL(s.SignOutTime,'')=''))
                           AND (@CusName='' OR b.FullName LIKE '%'+@CusName+'%')
                           ORDER BY s.SignTime DESC";
            return Table(DBName, sql, P("@StartDate", StartDate), P("@EndDate", EndDate), P("@LoginID", LoginID), P("@ZT", ZT), P("@CusName", CusName));
        }

        public override DataTable GetSignDetail(int PageSize, int CountNub, string StartDate, string EndDate, string LoginID, string DBName, out int Count)
        {
            // An empty ZT and CusName apply no sign-out or customer filter.
            return Slice(SignDetails(StartDate, EndDate, LoginID, "", "", DBName), (CountNub - 1) * PageSize, PageSize, out Count);
        }

        public override DataTable GetAttendanceList(string StartDate, string EndDate, string EmployeeID, string ZT, int PageSize, int Page, out int Count, string CusName, string DBName)
        {
            return Slice(SignDetails(StartDate, EndDate, EmployeeID, ZT, CusName, DBName), (Page - 1) * PageSize, PageSize, out Count);
        }
    }
}
