/*
 * Records staff sign-in and sign-out rows in the Belrator_UserSignData table and works out the
 * values stored with them: distance from the last point, running mileage, minutes between events,
 * and attached photos. Most methods build SQL text by concatenation, passing string values through
 * SqlSafe, and run it on the helper that DBManager.SQLDBManger.getDbHelper picks for DbName. The
 * rest hand the request to the object that PhoneInterfaceManger.getPhoneInterfaceVersion returns
 * for EditionName. The calculation methods read the same table that the insert and update methods
 * write, so their results depend on which rows already exist when they are called.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using DBUtility;
using DBManager = DBUtility.DBManager;
using System.Collections.Generic;
using Model.JsonClass;

namespace BLL.Interface
{
	/// <summary>
	/// Belrator_UserSignData
	/// </summary>
	public class Belrator_UserSignData
	{                                

        #region 距离计算
        /// <summary>
        /// Equatorial radius in kilometres. GetDistance multiplies by it, so the distance comes out
        /// in kilometres before it is scaled to metres.
        /// </summary>
        const double EARTH_RADIUS = 6378.137;   //地球半径
        /// <summary>
        /// Converts degrees to radians for the trigonometric calls. For example, 180 becomes π and
        /// 90 becomes π/2.
        /// </summary>
        private double rad(double d)
        {
            return d * Math.PI / 180.0;
        }
        /// <summary>
        /// Great-circle (haversine) distance in metres between two points given as latitude and
        /// longitude in degrees. Latitude comes first in each pair, so callers must pass the
        /// arguments in that order. Trace for (0,0) to (0,1): b = 0.0174533 rad, sin(b/2)² ≈
        /// 7.6154e-5, its square root gives asin ≈ 0.0087266, doubled and multiplied by 6378.137
        /// that is ≈ 111.3195 km, and the method returns 111319.5.
        /// </summary>
        internal double GetDistance(double lat1, double lng1, double lat2, double lng2)
        {
            double radLat1 = rad(lat1);
            double radLat2 = rad(lat2);
            double a = radLat1 - radLat2;
            double b = rad(lng1) - rad(lng2);
            // The kilometre value is rounded to four decimal places before the ×1000 on the next
            // line, so the result has a resolution of 0.1 m.
            double result = Math.Round(2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2))) * EARTH_RADIUS * 10000) / 10000;
            return result * 1000;
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for
        /// example, O'Neil becomes O''Neil. Null stays null, and the callers then concatenate it as
        /// empty text, giving ''.
        /// </summary>
        private static string SqlSafe(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 是否已经签到
        /// </summary>
        public string GetUserSignInToDay(GetBaiduSignBySignTypeRootObject Json)
        {
            // Returns the first cell of the first row as text. If the edition-specific query
            // returns an empty table, indexing Rows[0] raises an exception instead of returning a
            // default.
            return DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(Json.EditionName).GetUserSignInToDay(Json).Rows[0][0].ToString();
        }
        #region 查询用户与门店关系
        /// <summary>
        /// 查询用户与门店关系
        /// </summary>
        public void SelectBranchAddress(string DbName, string EditionName, Model.Belrator_UserSignData Signing)
        {
            // The method returns nothing, so the edition-specific call and whatever it does with
            // Signing is the method's only effect.
            DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).SelectBranchAddress(DbName, Signing);
        }
        #endregion

        #region 查询该订单是否进行了签退操作
        /// <summary>
        /// 当天是否进行了签退
        /// </summary>
        public bool TodayUserEndtimeExists(string EditionName, string DbName, Model.Belrator_UserSignData model)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("select count(1) from Belrator_UserSignData");
            // The SQL substring(x,0,11) starts before the first character, so it yields the first
            // 10 characters, the yyyy-MM-dd part. This match works only while SignOutTime is
            // stored as text starting in that layout. Convert.ToDateTime throws if model.SignTime
            // cannot be parsed.
            strSql.AppendLine(" where LoginID='" + SqlSafe(model.LoginID) + "' and substring(SignOutTime,0,11)='" + Convert.ToDateTime(model.SignTime).ToString("yyyy-MM-dd") + "' ");
            return DBManager.SQLDBManger.getDbHelper(DbName).GetCounts(strSql.ToString());
        }
        #endregion


        #region 保存签到照片
        /// <summary>
        /// 保存签到图片
        /// </summary>
        /// <param name="Image"></param>
        public string SaveSignImage(string DbName,string EditionName, string Image1, string Image2, string Image3, Model.Belrator_UserSignData model)
        {
            // Reads the highest SysID for this login and device. The value becomes the SignID of
            // the photo header and is the method's return value. The lookup runs outside the try
            // block, so a failure here reaches the caller.
            string maxSysID = string.Format(@"select max(SysID) from Belrator_UserSignData where LoginID='{0}' and DeviceID='{1}'", SqlSafe(model.LoginID), SqlSafe(model.DeviceID));
            maxSysID = DBManager.SQLDBManger.getDbHelper(DbName).GetFirstCell(maxSysID).ToString();

            // A single BillId ties the header row and up to three detail rows together.
            String BillId = Guid.NewGuid().ToString("N");
            // The empty catch at the end swallows any decode, save or insert failure. Files and
            // rows written before the failure stay in place, and maxSysID is still returned.
            try
            {
                // Only this branch creates the folder and writes the Belrator_UpLoadImage header
                // row. The Image2 and Image3 branches add detail rows under the same BillId.
                if (!string.IsNullOrEmpty(Image1))
                {
                    #region 逻辑处理
                    string dir = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\签到拍照";
                    if (!System.IO.Directory.Exists(dir))
                    {
                        System.IO.Directory.CreateDirectory(dir);
                    }
                    string Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // The file name is the local timestamp with '-', ':' and ' ' removed
                    // (yyyyMMddHHmmss), followed by the image index and .jpg. imgstrUrl is the
                    // absolute disk path, and imaasd is the relative path stored in ImgIn.
                    string imgstrUrl = System.Web.HttpRuntime.AppDomainAppPath + "UserData//签到拍照//" + Time.Replace("-", "").Replace(":", "").Replace(" ", "") + "1.jpg";//图片保存路径
                    string imaasd = "UserData/签到拍照/" + Time.Replace("-", "").Replace(":", "").Replace(" ", "") + "1.jpg";//图片相对路径
                    // The input is base64 text. It is decoded, loaded as a Bitmap and saved again
                    // as JPEG, so any format Bitmap can read ends up stored as JPEG.
                    System.IO.MemoryStream codeStream = new System.IO.MemoryStream(Convert.FromBase64String(Image1));
                    System.Drawing.Bitmap bit_1 = new System.Drawing.Bitmap(codeStream);
                    bit_1.Save(imgstrUrl, System.Drawing.Imaging.ImageFormat.Jpeg);
                    // The stream is closed only after Save, because GDI+ needs the source stream
                    // to stay open while the bitmap is used.
                    codeStream.Close();
                    #endregion

                    #region 保存到Belrator_UpLoadImage
                    // Placeholders are filled by position: {5} is Address, {6} is maxSysID
                    // (SignID) and {7} is LoginID, which goes into etypeid. GPS is stored as
                    // "longitude,latitude", and billdate is the local time string taken for the
                    // file name.
                    string upsql2 = string.Format(@"insert into  Belrator_UpLoadImage 
                                                (BillId,StoreID,billdate,DeviceID,GPS,etypeid,COMMENT,deleted,isstop,address,SignID) 
                                                values ('{0}','{1}','{2}','{3}','{4}','{7}','','0','0','{5}','{6}');", BillId, SqlSafe(model.BranchID), Time, SqlSafe(model.DeviceID), SqlSafe(model.Longitude + "," + model.Latitude), SqlSafe(model.Address), SqlSafe(maxSysID), SqlSafe(model.LoginID));

                    DBManager.SQLDBManger.getDbHelper(DbName).ExcueNoQuery(upsql2);
                    #endregion

                    #region 保存到Belrator_UpLoadImage_list
                    // Times comes from the server clock in CONVERT style 120 (yyyy-mm-dd
                    // hh:mi:ss), which differs from the app-server time in the file name.
                    // DetailRowID '1' matches the "1.jpg" suffix.
                    string upsql = string.Format(@"insert into Belrator_UpLoadImage_list(BillId,ImageTypeID,Times,ImgIn,DetailRowID)
                                                values('{0}','99999',CONVERT(VARCHAR(20),GETDATE(),120),'{1}','1')", BillId, imaasd);

                    DBManager.SQLDBManger.getDbHelper(DbName).ExcueNoQuery(upsql);
                    #endregion
                }


                if (!string.IsNullOrEmpty(Image2))
                {
                    #region 逻辑处理
                    // Each image takes its own timestamp, so the three file names can differ in
                    // the seconds as well as in the suffix.
                    string Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    string imgstrUrl = System.Web.HttpRuntime.AppDomainAppPath + "UserData//签到拍照//" + Time.Replace("-", "").Replace(":", "").Replace(" ", "") + "2.jpg";//图片保存路径
                    string imaasd = "UserData/签到拍照/" + Time.Replace("-", "").Replace(":", "").Replace(" ", "") + "2.jpg";//图片相对路径
                    System.IO.MemoryStream codeStream = new System.IO.MemoryStream(Convert.FromBase64String(Image2));
                    System.Drawing.Bitmap bit_1 = new System.Drawing.Bitmap(codeStream);
                    bit_1.Save(imgstrUrl, System.Drawing.Imaging.ImageFormat.Jpeg);
                    codeStream.Close();
                    #endregion

                    #region 保存到Belrator_UpLoadImage_list
                    string upsql = string.Format(@"insert into Belrator_UpLoadImage_list(BillId,ImageTypeID,Times,ImgIn,DetailRowID)
                                                values('{0}','99999',CONVERT(VARCHAR(20),GETDATE(),120),'{1}','2')", BillId, imaasd);

                    DBManager.SQLDBManger.getDbHelper(DbName).ExcueNoQuery(upsql);
                    #endregion
                }


                // Same steps as the earlier branches, with suffix "3.jpg" and DetailRowID '3'. The
                // header row is not written here.
                if (!string.IsNullOrEmpty(Image3))
                {
                    #region 逻辑处理
                    string Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    string imgstrUrl = System.Web.HttpRuntime.AppDomainAppPath + "UserData//签到拍照//" + Time.Replace("-", "").Replace(":", "").Replace(" ", "") + "3.jpg";//图片保存路径
                    string imaasd = "UserData/签到拍照/" + Time.Replace("-", "").Replace(":", "").Replace(" ", "") + "3.jpg";//图片相对路径
                    System.IO.MemoryStream codeStream = new System.IO.MemoryStream(Convert.FromBase64String(Image3));
                    System.Drawing.Bitmap bit_1 = new System.Drawing.Bitmap(codeStream);
                    bit_1.Save(imgstrUrl, System.Drawing.Imaging.ImageFormat.Jpeg);
                    codeStream.Close();
                    #endregion

                    #region 保存到Belrator_UpLoadImage_list
                    string upsql = string.Format(@"insert into Belrator_UpLoadImage_list(BillId,ImageTypeID,Times,ImgIn,DetailRowID)
                                                values('{0}','99999',CONVERT(VARCHAR(20),GETDATE(),120),'{1}','3')", BillId, imaasd);

                    DBManager.SQLDBManger.getDbHelper(DbName).ExcueNoQuery(upsql);
                    #endregion
                }
            }
            catch { }

            // Returns the SysID text read at the start, whether or not any image was saved.
            return maxSysID;
        }
        #endregion


        #region 人员签到
        /// <summary>
        /// 新增一条数据
        /// </summary>
        public int BelratorUserSignDataAdd(string LoginID, string EditionName, string DbName, Model.Belrator_UserSignData model)
        {
            // strSql1 collects column names and strSql2 collects the matching quoted values. They
            // are appended in step, so position n in one list always lines up with position n in
            // the other. A null property leaves its column out; an empty string is still inserted
            // as ''.
            StringBuilder strSql = new StringBuilder();
            StringBuilder strSql1 = new StringBuilder();
            StringBuilder strSql2 = new StringBuilder();
            if (model.LoginID != null)
            {
                strSql1.Append("LoginID,");
                strSql2.Append("'" + SqlSafe(model.LoginID) + "',");
            }
            if (model.SignType != null)
            {
                strSql1.Append("SignType,");
                strSql2.Append("'" + SqlSafe(model.SignType) + "',");
            }
            if (model.OffLine != null)
            {
                strSql1.Append("OffLine,");
                strSql2.Append("'" + SqlSafe(model.OffLine) + "',");
            }
            if (model.LodeID != null)
            {
                strSql1.Append("LodeID,");
                strSql2.Append("'" + SqlSafe(model.LodeID) + "',");
            }
            if (model.BranchID != null)
            {
                // The model's BranchID goes into the StoreID column, which GetBetweenTime and
                // UpdateBtypeUserSign filter on.
                strSql1.Append("StoreID,");
                strSql2.Append("'" + SqlSafe(model.BranchID) + "',");
            }
            if (model.DeviceID != null)
            {
                strSql1.Append("DeviceID,");
                strSql2.Append("'" + SqlSafe(model.DeviceID) + "',");
            }
            if (model.SignTime != null)
            {
                // SignTime is stored as the caller's text. The date checks elsewhere compare its
                // first 10 characters with yyyy-MM-dd.
                strSql1.Append("SignTime,");
                strSql2.Append("'" + SqlSafe(model.SignTime) + "',");
            }
            if (model.Longitude != null)
            {
                strSql1.Append("Longitude,");
                strSql2.Append("'" + SqlSafe(model.Longitude) + "',");
            }
            if (model.Latitude != null)
            {
                strSql1.Append("Latitude,");
                strSql2.Append("'" + SqlSafe(model.Latitude) + "',");
            }
            if (model.Accuracy != null)
            {
                strSql1.Append("Accuracy,");
                strSql2.Append("'" + SqlSafe(model.Accuracy) + "',");
            }
            if (model.Address != null)
            {
                strSql1.Append("Address,");
                strSql2.Append("'" + SqlSafe(model.Address) + "',");
            }
            if (model.Comment != null)
            {
                strSql1.Append("Comment,");
                strSql2.Append("'" + SqlSafe(model.Comment) + "',");
            }
            if (model.SignOutTime != null)
            {
                strSql1.Append("SignOutTime,");
                strSql2.Append("'" + SqlSafe(model.SignOutTime) + "',");
            }
            if (model.SignOutLongitude != null)
            {
                strSql1.Append("SignOutLongitude,");
                strSql2.Append("'" + SqlSafe(model.SignOutLongitude) + "',");
            }
            if (model.SignOutLatitude != null)
            {
                strSql1.Append("SignOutLatitude,");
                strSql2.Append("'" + SqlSafe(model.SignOutLatitude) + "',");
            }
            if (model.SignOutAccuracy != null)
            {
                strSql1.Append("SignOutAccuracy,");
                strSql2.Append("'" + SqlSafe(model.SignOutAccuracy) + "',");
            }
            if (model.SignOutAddress != null)
            {
                strSql1.Append("SignOutAddress,");
                strSql2.Append("'" + SqlSafe(model.SignOutAddress) + "',");
            }
            if (model.SignOutComment != null)
            {
                strSql1.Append("SignOutComment,");
                strSql2.Append("'" + SqlSafe(model.SignOutComment) + "',");
            }
            if (model.Mileage != null)
            {
                strSql1.Append("Mileage,");
                strSql2.Append("'" + SqlSafe(model.Mileage) + "',");
            }
            if (model.DayMileage != null)
            {
                strSql1.Append("DayMileage,");
                strSql2.Append("'" + SqlSafe(model.DayMileage) + "',");
            }
            if (model.BetweenTime != null)
            {
                strSql1.Append("BetweenTime,");
                strSql2.Append("'" + SqlSafe(model.BetweenTime) + "',");
            }
            if (model.LoadTime != null)
            {
                strSql1.Append("LoadTime,");
                strSql2.Append("'" + SqlSafe(model.LoadTime) + "',");
            }
            strSql.AppendLine("insert into Belrator_UserSignData(");
            // Remove drops the trailing comma. If every property is null, Length − 1 is −1 and
            // Remove throws ArgumentOutOfRangeException.
            strSql.AppendLine(strSql1.ToString().Remove(strSql1.Length - 1));
            strSql.AppendLine(")");
            strSql.AppendLine(" values (");
            strSql.AppendLine(strSql2.ToString().Remove(strSql2.Length - 1));
            strSql.AppendLine(")");
            // Appends a second statement so the same round trip returns the identity value
            // generated by the insert.
            strSql.AppendLine(";select @@IDENTITY");
            object obj = DBManager.SQLDBManger.getDbHelper(DbName).GetSingle(strSql.ToString());
            if (obj == null)
            {
                // Returns 0 when the helper gives back null; otherwise the identity is converted
                // to int.
                return 0;
            }
            else
            {
                return Convert.ToInt32(obj);
            }
        }
        #endregion

        #region 获取用户与上一次上报时间的分钟差
        /// <summary>
        /// 获取用户与上一次上报时间的分钟差
        /// </summary>
        /// <returns></returns>
        public string GetLoadTime(string EditionName, string DbName, Model.Belrator_UserSignData model)
        {
            // Returned as "0" when no earlier sign-out exists for that day.
            string LoadTime = "0";
            //查询该用户上一次 签到
            string getSignInSql = @"    select max(SignOutTime) SignOutTime   from Belrator_UserSignData where    SignType='1' and substring(SignTime,0,11)='" + Convert.ToDateTime(model.SignTime).ToString("yyyy-MM-dd") + "'   and LoginID='" + SqlSafe(model.LoginID) + "'  ";
            // Takes the latest SignOutTime among SignType '1' rows for this login whose SignTime
            // falls on the date of model.SignTime. MAX returns a row even when nothing matches, so
            // the empty-text check below decides, not the row count.
            DataTable dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(getSignInSql).Tables[0];
            if (dt.Rows.Count > 0 && !string.IsNullOrEmpty(dt.Rows[0]["SignOutTime"].ToString()))//上一次 签到状态
            {
                // Gives fractional minutes from that sign-out to the new sign time. For example,
                // 09:00:00 to 09:45:30 gives "45.5".
                LoadTime = Convert.ToDateTime(model.SignTime).Subtract(Convert.ToDateTime(dt.Rows[0]["SignOutTime"])).TotalMinutes.ToString();
            }
            return LoadTime;
        }
        #endregion

        #region 座席签到(判断今天是否已经签到)
        /// <summary>
        /// 当天是否进行了签到
        /// </summary>
        public bool TodayExists(string EditionName, string DbName, Model.Belrator_UserSignData Signing)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("select count(1) from Belrator_UserSignData");
            // Same date matching as TodayUserEndtimeExists, but on SignTime, and it counts rows of
            // any SignType for the login.
            strSql.AppendLine(" where LoginID='" + SqlSafe(Signing.LoginID) + "' and substring(SignTime,0,11)='" + Convert.ToDateTime(Signing.SignTime).ToString("yyyy-MM-dd") + "' ");
            return DBManager.SQLDBManger.getDbHelper(DbName).GetCounts(strSql.ToString());
        }
        #endregion

        #region 获取总里程和与昨日的差
        /// <summary>
        /// 获取总里程和与昨日的差
        /// </summary>
        /// <returns></returns>
        public string[] GetDstance(string EditionName, string DbName, Model.Belrator_UserSignData model)
        {
            // array[0] is the distance in metres from the latest point recorded today to the new
            // point. array[1] is the latest row's Mileage plus that distance. Both are text and
            // stay "0" when there is no earlier row.
            string[] array = new string[2];
            array[0] = "0";
            array[1] = "0";
            //获取最近一次距离
            string getLastDstance = @"  select  Longitude,Latitude,Mileage  from Belrator_UserSignData where LoginID='" + SqlSafe(model.LoginID) + "' and SignTime=(  select max(SignTime)   from Belrator_UserSignData     where  LoginID='" + SqlSafe(model.LoginID) + "' and substring(SignTime,0,11)='" + Convert.ToDateTime(model.SignTime).ToString("yyyy-MM-dd") + "')  ";
            // The subquery finds the latest SignTime for this login on the same date. If several
            // rows share that time, only the first returned row is used.
            DataTable dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(getLastDstance).Tables[0];
            if (dt.Rows.Count > 0)
            {
                // Latitude comes before longitude to match GetDistance. Double.Parse throws on
                // empty or non-numeric coordinates in either the row or the model.
                array[0] = GetDistance(Double.Parse(dt.Rows[0]["Latitude"].ToString()), Double.Parse(dt.Rows[0]["Longitude"].ToString()), Double.Parse(model.Latitude), Double.Parse(model.Longitude)).ToString();
                if (dt.Rows[0]["Mileage"].ToString() == "")
                {
                    // An empty Mileage counts as 0. The change is made only in the in-memory
                    // table, not in the database.
                    dt.Rows[0]["Mileage"] = "0";
                }
                // For example, a stored Mileage of 1200 plus a new distance of 111319.5 gives
                // "112519.5". array[0] is parsed back from its own string here.
                array[1] = (Double.Parse(dt.Rows[0]["Mileage"].ToString()) + Double.Parse(array[0])).ToString();
            }
            else
            {
                array[0] = "0";
                array[1] = "0";
            }
            return array;
        }
        #endregion


        #region 获取用户本次登陆与上次操作时间的时间差
        /// <summary>
        /// 获取用户本次登陆与上次操作时间的时间差
        /// </summary>
        /// <returns></returns>
        public string GetBetweenTime(string EditionName, string DbName, Model.Belrator_UserSignData model)
        {
            string BetweenTime = "0";
            //查询该用户 门店 上一次操作时间
            string getBetweenSql = @"    select max(SignTime) SignTime   from Belrator_UserSignData where LoginID='" + SqlSafe(model.LoginID) + "' and StoreID='" + SqlSafe(model.BranchID) + "' ";
            // Takes the latest SignTime for this login and store across all days and sign types.
            DataTable dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(getBetweenSql).Tables[0];
            if (dt.Rows.Count > 0)
            {
                // Measures from that sign time to model.SignOutTime, not model.SignTime, and
                // stores the total minutes as text.
                TimeSpan ts2 = Convert.ToDateTime(model.SignOutTime).Subtract(Convert.ToDateTime(dt.Rows[0]["SignTime"]));
                BetweenTime = ts2.TotalMinutes.ToString();
            }
            return BetweenTime;
        }
        #endregion

        #region 根据LoginID按天更新未签退
        /// <summary>
        /// 根据LoginID按天更新一条数据
        /// </summary>
        public bool UpdateBtypeUserSign(string EditionName, string DbName, Model.Belrator_UserSignData Signing)
        {
            // Writes the sign-out fields onto the latest SignType '0' row for this login and store
            // dated today. The date test uses the server's GETDATE, not the caller's SignTime.
            bool IsNoSign = false;

            StringBuilder str = new StringBuilder();
            str.AppendLine(" update Belrator_UserSignData ");
            str.AppendLine(" set SignOutTime='" + SqlSafe(Signing.SignOutTime) + "',SignOutLongitude='" + SqlSafe(Signing.SignOutLongitude) + "',SignOutLatitude='" + SqlSafe(Signing.SignOutLatitude) + "',");
            str.AppendLine(" SignOutAccuracy='" + SqlSafe(Signing.SignOutAccuracy) + "',SignOutAddress='" + SqlSafe(Signing.SignOutAddress) + "',SignOutComment='" + SqlSafe(Signing.SignOutComment) + "',");
            str.AppendLine(" Mileage='" + SqlSafe(Signing.Mileage) + "',DayMileage='" + SqlSafe(Signing.DayMileage) + "',BetweenTime='" + SqlSafe(Signing.BetweenTime) + "'");
            // The where clause does not check SignOutTime, so calling again the same day
            // overwrites the earlier sign-out values on that row.
            str.AppendLine(" where LoginID='" + SqlSafe(Signing.LoginID) + "' and StoreID='" + SqlSafe(Signing.BranchID) + "' and signtype='0' and SignTime=( select  max(SignTime) from Belrator_UserSignData  where LoginID='" + SqlSafe(Signing.LoginID) + "' and StoreID='" + SqlSafe(Signing.BranchID) + "' and signtype='0' and convert(char(10),SignTime,120)=convert(char(10),GetDate(),120)  )");
            // Returns true when at least one row changed, and false when no matching sign-in row
            // exists for today.
            if (DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(str.ToString()) > 0)
            {
                IsNoSign = true;
            }
            else
            {
                IsNoSign = false;
            }

            return IsNoSign;
        }
        #endregion

        #region 按签到类型获取百度签到数据
        /// <summary>
        /// 按签到类型获取百度签到数据
        /// </summary>
        /// <returns></returns>
        public ResponseJson GetBaiduSignBySignType(ReqJsonGetBaiduSignBySignType json)
        {
            ResponseJson res = new ResponseJson();

            try
            {
                // Each returned row becomes one ResBaiduSignBySignType, with columns read by name.
                // A missing column throws, and the catch turns it into an error response.
                DataTable dt = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetBaiduSignBySignType(json.DbName,json.BeginDate,json.EndDate,json.UserID,json.SignType);
                List<ResBaiduSignBySignType> list = new List<ResBaiduSignBySignType>();
                foreach (DataRow row in dt.Rows)
                {
                    ResBaiduSignBySignType BaiduSign = new ResBaiduSignBySignType()
                    {
                        UserID = row["LoginID"].ToString(),
                        UserName = row["LoginName"].ToString(),
                        SignType = row["SignType"].ToString(),
                        LodeID = "",
                        BranchID = row["StoreID"].ToString(),
                        BranchName = row["StoreName"].ToString(),
                        DeviceID = row["DeviceID"].ToString(),
                        SignTime = row["SignTime"].ToString(),
                        Longitude = row["Longitude"].ToString(),
                        Latitude = row["Latitude"].ToString(),
                        Accuracy = row["Accuracy"].ToString(),
                        Address = row["Address"].ToString(),
                        SignOutTime = row["SignOutTime"].ToString(),
                        SignOutAddress = row["SignOutAddress"].ToString(),
                        Mileage = row["Mileage"].ToString(),
                        DayMileage = row["DayMileage"].ToString(),
                        BetweenTime = row["BetweenTime"].ToString(),
                        LoadTime = row["LoadTime"].ToString(),
                        Comment = row["Comment"].ToString(),
                    };
                    list.Add(BaiduSign);
                }
                res.ToResJsonObj(list);
            }
            catch (Exception ex)
            {
                // The exception message is returned together with the fixed failure text; the list
                // is not returned.
                res.ToResJsonObj(ex.Message, "获取失败");
            }


            return res;
        }
        #endregion


        #region 百度地图查询
        /// <summary>
        /// 签到记录(百度地图）
        /// </summary>
        /// <returns></returns>
        public ResponseJson GetUserSignDataUserList(ReqJsonGetUserSignDataUserList json)
        {
            var res = new ResponseJson();
            try
            {
                // The table is passed straight into the response without reshaping.
                var dt = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetUserSignDataUserList(json.DbName, json.SignDate, json.LoginID, json.SignType);
                res.ToResJsonObj(dt);
            }
            catch (Exception ex)
            {
                // On failure, only the exception message is returned.
                res.ToResJsonObj(ex.Message);
            }
            return res;
        }


        #region 查询有权限的员工信息


        public ResponseJson GetJurisdictionalUserList(ReqBaseJson json)
        {
            var res = new ResponseJson();
            try
            {
                // The whole request object goes to the edition-specific call, which chooses its
                // own fields.
                var dt = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetJurisdictionalUserList(json);
                res.ToResJsonObj(dt);
            }
            catch (Exception ex)
            {
                res.ToResJsonObj(ex.Message);
            }
            return res;
        }
        #endregion
        /// <summary>
        /// 百度签到返回类
        /// </summary>
        public class ResBaiduSignBySignType
        {
            /// <summary>
            /// Filled from the LoginID column.
            /// </summary>
            public string UserID { get; set; }
            public string SignType { get; set; }
            public string LodeID { get; set; }
            /// <summary>
            /// Filled from the StoreID column.
            /// </summary>
            public string BranchID { get; set; }
            public string BranchName { get; set; }
            public string DeviceID { get; set; }
            public string SignTime { get; set; }
            public string Longitude { get; set; }
            public string Latitude { get; set; }
            public string Accuracy { get; set; }
            public string Address { get; set; }
            public string SignOutTime { get; set; }
            public string SignOutAddress { get; set; }
            public string Mileage { get; set; }
            public string DayMileage { get; set; }
            public string BetweenTime { get; set; }
            public string LoadTime { get; set; }
            public string Comment { get; set; }
            /// <summary>
            /// Filled from the LoginName column.
            /// </summary>
            public string UserName { get; set; }
        }
        #endregion
	}
}
