/*
 * Reads and writes device registrations in the Belrator_RegisterUser table and licence data in
 * Belrator_Data, and decides whether a phone may register. Each statement is built as SQL text,
 * with string values passed through SqlText, and then run through the helper that
 * SQLDBManger.getDbHelper returns for a connection name; the licence queries use the
 * RalmevelSystemData connection. Register is the central path: it checks whether the device was
 * removed, loads the licence end time, trial start and licensed user count, and then either
 * applies a 15-day trial check or compares the licensed count with GetZhuceCount before adding or
 * updating the device row through ifbang. Most queries skip rows whose Virtual column holds a
 * non-empty value, and many skip rows marked Deleted='1'. GetPCMACaddress builds a machine
 * identifier from the registry and the network adapters.
 */
using System;
using System.Data;
using System.Net.NetworkInformation;
using DBUtility.DBManager;
using Microsoft.Win32;
using Model.JsonClass;
namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Holds no fields, so every method works only from its arguments and the database. Callers can
    /// use one instance for many calls.
    /// </summary>
    public class NEWBelrator_Data
    {
        #region 转义SQL字符串
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil. A null input returns null, and concatenating null
            // into the SQL text adds nothing, which leaves the literal as ''.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="Guid">注册号</param>
        /// <param name="deleted">删除时间</param>
        /// <returns></returns>
        public bool deleted(string DbName, string Guid, string deleted)
        {
            // Only sets the Deleted marker; the row stays in the table. Rows whose Virtual column
            // holds a value are left untouched.
            string sql = " update Belrator_RegisterUser set Deleted='" + SqlText(deleted) + "' WHERE Guid='" + SqlText(Guid) + "' and (Virtual is null or Virtual='') ";
            // Only a negative result from ExecuteSql counts as failure. When no row matches the
            // Guid, the result is 0 and the method still returns true.
            if (Convert.ToInt32(SQLDBManger.getDbHelper(DbName).ExecuteSql(sql)) < 0)
            {
                return false;
            }
            return true;

        }

        #endregion

        #region 查询不过期授权
        /// <summary>
        /// 查询不过期授权
        /// </summary>
        /// <returns></returns>
        public DataTable GetisstopUserRegister(string DbName, string imie, string name, string type, string tel, int pageSize, int pIndex, ref int recordCount, string order)
        {

            // Each non-empty filter adds an AND ... LIKE '%value%' condition. The same where text
            // is used in three places: the count query, the inner exclusion subquery and the outer
            // page query, so all three see the same row set.
            string where = "";
            if (!string.IsNullOrEmpty(name))
            {
                where += "" + " and  UserName like '%" + SqlText(name) + "%'";
            }
            if (!string.IsNullOrEmpty(type))
            {
                where += "" + " and  PhoneType like '%" + SqlText(type) + "%'";
            }
            if (!string.IsNullOrEmpty(tel))
            {
                where += "" + " and  PhoneTel like '%" + SqlText(tel) + "%'";
            }
            if (!string.IsNullOrEmpty(imie))
            {
                where += "" + " and  Imie like '%" + SqlText(imie) + "%'";
            }
            // The total count is written to recordCount before the page is fetched, so callers can
            // compute the number of pages from this one call.
            string sql = " select count(*) from Belrator_RegisterUser where 1=1    " + where + "  and (Virtual is null or Virtual='');";
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            recordCount = int.Parse(dt.Rows[0][0].ToString());
            // Pages by excluding the first pageSize*(pIndex-1) rows in num order and then taking
            // the next pageSize rows. For example, pageSize 10 and pIndex 3 exclude the first 20
            // nums and return rows 21 to 30. With pIndex 1 the subquery is TOP 0 and excludes
            // nothing.
            sql = @" select top " + pageSize + "  * from Belrator_RegisterUser where 1=1 "
                + @"  and num  not in( select top " + pageSize * (pIndex - 1) + @" num from "
                + @"  Belrator_RegisterUser  where 1=1 "
                + @" and (Virtual is null or Virtual='') " + where
                + @" order by num ) and (Virtual is null or Virtual='') " + where
                + @"  order by num";
            return SQLDBManger.getDbHelper(DbName).Query(sql.ToString()).Tables[0];

        }

        #endregion

        #region 查询不过期授权
        /// <summary>
        /// 查询不过期授权
        /// </summary>
        /// <returns></returns>
        public DataTable GetRegister(string DbName, string @where)
        {
            // The where argument is inserted as raw SQL and must begin with AND. Under SQL
            // comparison rules a NULL Deleted does not satisfy deleted!='1', so only rows with a
            // non-null Deleted value other than '1' are returned.
            string sql = @" select * from Belrator_RegisterUser where 1=1    "
                      + @where + "  and deleted!='1' and (Virtual is null or Virtual='') "
                      + @" order by num "; 
            return SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];

        }

        #endregion

        #region 修改注册信息
        /// <summary>
        /// 修改注册信息
        /// </summary>
        /// <param name="GUID"></param>
        /// <param name="USEPEOPLE"></param>
        /// <param name="PHONETYPE"></param>
        /// <param name="PHONETEL"></param>
        /// <returns></returns>
        public bool UpdateUser(string DbName, string GUID, string USEPEOPLE, string PHONETYPE, string PHONETEL)
        {
            // Also stamps logindate with today's date as yyyy-MM-dd. Rows marked deleted and
            // virtual rows are excluded.
            string sql = " UPDATE  Belrator_RegisterUser  SET USEPEOPLE='" + SqlText(USEPEOPLE) + "',"
                + "PHONETYPE='" + SqlText(PHONETYPE) + "',PHONETEL='" + SqlText(PHONETEL) + "',"
                + "logindate='" + DateTime.Now.ToString("yyyy-MM-dd") + "' WHERE GUID='" + SqlText(GUID) + "' "
                + "and (deleted!='1' or deleted is null) and (Virtual is null or Virtual='')  ";

            // Unlike deleted, this method requires at least one affected row, so an unknown or
            // deleted GUID returns false.
            if (Convert.ToInt32(SQLDBManger.getDbHelper(DbName).ExecuteSql(sql)) <= 0)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 查询是否已经过期 是否已经停止授权
        /// <summary>
        /// 查询是否已经过期 是否已经停止授权
        /// </summary>
        /// <returns></returns>
        public DataTable GetData(string DbName)
        {
            DataTable dt = new DataTable();
            // Reads the first licence row from the RalmevelSystemData connection. Register uses
            // the RegisterHardWareInfo and RegisterUsercount columns of this row.
            string sql = " select top 1 PCHardWareInfo,FirstStartTime,RegisterTime";
                   sql += " ,RegisterEndTime,RegisterUsercount,RegisterHardWareInfo,Type,IsStop from Belrator_Data where (Virtual is null or Virtual='') ";
            return SQLDBManger.getDbHelper("RalmevelSystemData").Query(sql).Tables[0];
        }
        #endregion

        #region 获取Belrator_Data表是否存在
        /// <summary>
        /// 获取Belrator_Data表是否存在
        /// </summary>
        /// <returns></returns>
        public bool GetRegisterr(string DbName)
        {
            // Counts sysobjects entries named Belrator_Data to learn whether the licence table
            // exists. The string result from sqltoname is compared with "0".
            string sql1 = "Select Count(*) From sysobjects where name='Belrator_Data'";
            string num = SQLDBManger.getDbHelper("RalmevelSystemData").sqltoname(sql1, 0);
            if (num != "0")
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 停止授权的注册机
        /// <summary>
        /// 停止授权的注册机
        /// </summary>
        /// <returns></returns>
        public DataTable GetisstopUserRegister(string DbName, string imie, string name, string type, string tel)
        {

            string where = "";
            // Unlike the paged overload, each filter is trimmed first, so input made only of
            // whitespace adds no condition. The parameters are dereferenced, so none of them may
            // be null.
            if (name.Trim() != "")
            {
                where += "" + " and  UserName like '%" + SqlText(name.Trim()) + "%'";
            }
            if (type.Trim() != "")
            {
                where += "" + " and  PhoneType like '%" + SqlText(type.Trim()) + "%'";
            }
            if (tel.Trim() != "")
            {
                where += "" + " and  PhoneTel like '%" + SqlText(tel.Trim()) + "%'";
            }
            if (imie.Trim() != "")
            {
                where += "" + " and  Imie like '%" + SqlText(imie.Trim()) + "%'";
            }
            // Uses the same Deleted and Virtual filter as GetRegister(DbName, where) and returns
            // every match in num order, with no paging.
            string sql = @" select * from Belrator_RegisterUser where 1=1    "
                      + @where + "  and deleted!='1' and (Virtual is null or Virtual='') "
                      + @" order by num ";
            return SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];

        }

        #endregion

        #region 删除单行
        /// <summary>
        /// 删除单行
        /// </summary>
        /// <param name="imie">参数2</param>
        /// <returns></returns>
        public bool UpdateOne(string DbName, string imie)
        {
            bool vv = false;
            // Physically removes the non-deleted, non-virtual rows for this Imie, unlike deleted,
            // which only sets a marker.
            string sql = @"delete from "
                    + @" Belrator_RegisterUser "
                    + @" where imie='" + SqlText(imie) + "' and "
                    + @" (deleted!='1' or deleted is null) and (Virtual is null or Virtual='')  ";
            // Zero affected rows still yields true; only a negative ExecuteSql result gives false.
            if (Convert.ToInt32(SQLDBManger.getDbHelper(DbName).ExecuteSql(sql)) >= 0)
            {
                vv = true;
            }
            else
            {
                vv = false;
            }
            return vv;
        }
        #endregion

        #region 保存注册身份上级唯一标识
        public bool UpdateUserUpID(string DbName, string Guid, string upid)
        {
            // Stores the parent identifier on the live, non-virtual row for this Guid. Zero
            // matched rows still returns true.
            string sql = " update Belrator_RegisterUser set UpID='" + SqlText(upid) + "' WHERE Guid='" + SqlText(Guid) + "' and (deleted!='1' or deleted is null)  and (Virtual is null or Virtual='')  ";
            if (Convert.ToInt32(SQLDBManger.getDbHelper(DbName).ExecuteSql(sql)) < 0)
            {
                return false;
            }
            return true;

        }
        #endregion

        #region 查询唯一标识
        /// <summary>
        /// 查询所有
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataa(string DbName)
        {
            DataTable dt = new DataTable();
            // Runs the same query as GetData against the RalmevelSystemData connection.
            string sql = " select top 1 PCHardWareInfo,FirstStartTime,RegisterTime";
                   sql += " ,RegisterEndTime,RegisterUsercount,RegisterHardWareInfo,Type,IsStop from Belrator_Data where (Virtual is null or Virtual='') ";
            return SQLDBManger.getDbHelper("RalmevelSystemData").Query(sql).Tables[0];
        }
        #endregion

        #region 查询当前已注册用户数量
        /// <summary>
        /// 当前已注册用户数量
        /// </summary>
        public string GetZhuceCount(string DbName)
        {
            // Counts live, non-virtual registrations. Register parses this count and compares it
            // with the licence's RegisterUsercount to decide whether another device may bind.
            string sql = " select count(*) num "
                       + @" from Belrator_RegisterUser where (deleted!='1' or deleted is null) and (Virtual is null or Virtual='')  ";          
            // COUNT(*) always returns exactly one row, so reading Rows[0] is safe here.
            string zhuceCount = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0].Rows[0][0].ToString();
            return zhuceCount;
        }

        #endregion

        #region 生成一个不重复的id
        /// <summary>
        /// 生成一个不重复的id
        /// </summary>
        /// <returns></returns>
        private string GenerateId()
        {
            // Multiplies (byte+1) over the 16 bytes of a new GUID, so each factor falls between 1
            // and 256. In C#'s default unchecked context the product wraps instead of throwing.
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
                i *= ((int)b + 1);
            // Subtracts the current tick count and formats the result as lowercase hex. A negative
            // long is printed in its two's-complement form, which gives 16 hex digits.
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }

        #endregion

        #region 试用起始时间
        /// <summary>
        /// 试用起始时间
        /// </summary>
        /// <returns></returns>
        public string GetShiyong(string DbName)
        {

            // Returns "" when Belrator_Data has no non-virtual row, and otherwise the first row's
            // FirstStartTime as text.
            string dt = "";
            string sql = "select FirstStartTime from Belrator_Data where (Virtual is null or Virtual='');  ";
            DataTable da = SQLDBManger.getDbHelper("RalmevelSystemData").Query(sql).Tables[0];
            if (da.Rows.Count > 0)
            {
                dt = da.Rows[0][0].ToString();
            }
            return dt;
        }

        #endregion

        #region 剩余注册期限
        /// <summary>
        /// 剩余注册期
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserLife(string DbName)
        {
            // Returns the raw table so the caller can decide how to read an empty or missing end
            // time; GetIfRegister returns the same value as trimmed text.
            string sql = "select RegisterEndTime from Belrator_Data where (Virtual is null or Virtual='');  ";
            return SQLDBManger.getDbHelper("RalmevelSystemData").Query(sql).Tables[0];
        }

        #endregion

        #region 查询单个的是否已经删除
        /// <summary>
        /// 单个的是否已经删除
        /// </summary>
        /// <returns></returns>
        public bool iflizhi(string DbName, string Phonenum)
        {
            bool zc = false;
            // Looks at all rows for the device, virtual ones included, and checks only the first
            // row returned.
            string sql = " select deleted from Belrator_RegisterUser where Imie='" + SqlText(Phonenum) + "'   ";
            DataTable zd = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            if (zd.Rows.Count > 0)
            {
                // A device with no row, or with any Deleted value other than "1", counts as not
                // deleted.
                if (zd.Rows[0][0].ToString() == "1")
                {
                    zc = true;
                }
            }
            return zc;
        }
        #endregion

        #region 注册
        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="LoginID">登录工号</param>
        /// <param name="LoginName">登录名称</param>
        /// <returns></returns>
        public string Register(string DbName, string DeviceID, string LoginID, string LoginName)
        {

            string vv = "";
            string FirstStartTime = "";
            string RegisterEndTime = "";
            string sct = "";
            string ip = "";
            string rr = "";
            // A device that has a row whose first Deleted value is "1" is refused at once with
            // code 006, before any licence data is read.
            if (ifbangg(DbName, DeviceID) && iflizhi(DbName, DeviceID))
            {
                vv = "错误代码006";
                return vv;

            }
            else
            {
                // The licence values are loaded only when the Belrator_Data table exists. If it
                // does not exist, sct and FirstStartTime both stay empty.
                if (GetRegister(DbName) == true)
                {
                    // Loads the licence end time into sct, the trial start, the hardware
                    // identifier and the licensed user count. The order does not matter, because
                    // each read is an independent query.
                    string stop=GetIfISSTOP(DbName);//停止授权
                    sct = GetIfRegister(DbName);//授权时间
                    FirstStartTime = GetShiyong(DbName);//获取授权起始时间
                    DataTable DA = GetData(DbName);
                    if (DA.Rows.Count > 0)
                    {
                        ip = DA.Rows[0]["RegisterHardWareInfo"].ToString();//唯一识别号
                        rr = DA.Rows[0]["RegisterUsercount"].ToString();//授权个数
                    }
                }
            }
            // An empty end time selects the trial branch; otherwise the licence branch compares
            // the current time with the end time.
            if (sct == "")
            {
                // An empty FirstStartTime, for example when the licence table is missing, makes
                // DateTime.Parse throw, and no catch here handles it. ts.Days counts whole days,
                // so 15 days and 23 hours still passes, while 16 days returns 001.
                TimeSpan ts = DateTime.Now - DateTime.Parse(FirstStartTime.ToString());//注册时间
                if (ts.Days > 15)
                {
                    vv = "错误代码001";
                    return vv;
                }
                else
                {
                    string guid = GenerateId();
                    // ifbang updates the device's live row, or inserts one if there is none, and
                    // returns true unless ExecuteSql reports a negative result. InsertUser, with a
                    // fresh id, is only tried when ifbang returns false.
                    if (ifbang(DbName, guid, DeviceID, LoginID, LoginName) == true)
                    {
                        vv = "错误代码002";
                        return vv;

                    }
                    else
                    {
                        guid = GenerateId();
                        if (InsertUser(DbName, guid, DeviceID, LoginID, LoginName) == true)
                        {
                            vv = "错误代码002";//绑定
                            return vv;
                        }
                        else
                        {
                            vv = "错误代码003";//未绑定
                            return vv;
                        }
                    }

                }
            }
            else
            {
                DateTime sss ;
                DateTime dd = DateTime.Now; //系统时间
                // Formats the current time and parses it back, which drops the fractional seconds
                // before the comparison. Any time later than the end time returns 001; a time
                // equal to it is still allowed.
                DateTime aa = DateTime.Parse(dd.ToString("yyyy-MM-dd HH:mm:ss"));
                sss = DateTime.Parse(sct);//截止时间

                int CompareOver = DateTime.Compare(aa, sss);
                if (CompareOver > 0)
                {
                    vv = "错误代码001";
                    return vv;
                }
                else
                {
                    try
                    {
                        string bangdingnum = "";//绑定的个数
                        string registerbang = "";//注册表中的个数
                        string guid;
                        try
                        {
                            registerbang = rr;
                            bangdingnum = GetZhuceCount(DbName);
                            // Compares the licensed count rr with the live registration count. For
                            // example, rr "5" and count "4" lets the device bind. With "5" and "5"
                            // only a device that is already bound gets 002, and other devices get
                            // 005. When the count is already above rr, every device gets 005.
                            if (int.Parse(registerbang) > int.Parse(bangdingnum))
                            { //未绑定
                                // Both outcomes of ifbangding run the same upsert and return 002,
                                // so the check does not change the result here.
                                try
                                {
                                    //ip绑定成功
                                    if (ifbangding(DbName, DeviceID))
                                    {
                                        guid = GenerateId();
                                        ifbang(DbName, guid, DeviceID, LoginID, LoginName);
                                        vv = "错误代码002";
                                        return vv;
                                    }
                                    else//ip绑定失败
                                    {
                                        guid = GenerateId();
                                        ifbang(DbName, guid, DeviceID, LoginID, LoginName);
                                        vv = "错误代码002";
                                        return vv;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else if (int.Parse(registerbang) == int.Parse(bangdingnum))
                            {
                                //已绑定
                                if (ifbangding(DbName, DeviceID))//已绑定
                                {
                                    vv = "错误代码002";
                                    return vv;
                                }
                                else//未绑定
                                {
                                    vv = "错误代码005";
                                    return vv;
                                }
                            }
                            else
                            {
                                vv = "错误代码005";
                                return vv;
                            }

                        }
                        catch (Exception)
                        {
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            return vv;
        }
        #endregion

        #region 插入一个注册表信息
        /// <summary>
        /// 插入一个注册表信息
        /// </summary>
        /// <param name="Loginid"></param>
        /// <param name="LoginName"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public bool InsertUser(string DbName, string Guid, string DeviceID, string LoginID, string LoginName)
        {
            // The lookup below matches the Imie on any row, deleted and virtual ones included. The
            // update that follows, however, only touches rows that are not marked deleted.
            string time = DateTime.Now.ToString("yyyy-MM-dd");
            bool zsll = false;
            string sql;
            string sqll;
            string gg = "";
            DataTable com = SQLDBManger.getDbHelper(DbName).Query("select * from Belrator_RegisterUser where Imie='" + SqlText(DeviceID) + "' ").Tables[0];
            if (com.Rows.Count > 0)
            {
                // Refreshes the login id, the user name and the date on the existing row, but
                // leaves the phone fields as they were.
                sqll = " update Belrator_RegisterUser set Loginid='" + SqlText(LoginID) + "',UserName='" + SqlText(LoginName) + "',logindate='" + DateTime.Now.ToString("yyyy-MM-dd") + "' where Imie='" + SqlText(DeviceID) + "' and (deleted!='1' or deleted is null)   ";
                if (Convert.ToInt32(SQLDBManger.getDbHelper(DbName).ExecuteSql(sqll)) < 0)
                {
                    gg = "0";
                }
                else
                {
                    gg = "1";
                }


                // Only a negative ExecuteSql result gives false. When every matching row is marked
                // deleted, the update changes nothing and the method still returns true.
                if (gg != "0")
                {
                    zsll = true;
                }
            }
            else
            {
                // A new row starts with empty PhoneType, PhoneTel and UsePeople values and an
                // empty Virtual value, so the non-virtual filters used elsewhere include it.
                // Success here requires at least one inserted row.
                sql = @" insert into Belrator_RegisterUser(Guid,Loginid,UserName,Imie,PhoneType,PhoneTel,UsePeople,logindate,Virtual) "
                      + @" values('" + SqlText(Guid) + "','" + SqlText(LoginID) + "','" + SqlText(LoginName) + "','" + SqlText(DeviceID) + @"',
                                    '','',
                                    '','" + time + "','') ";
                zsll = Convert.ToInt32(SQLDBManger.getDbHelper(DbName).ExecuteSql(sql)) > 0;
            }
            return zsll;
        }
        #endregion

        #region 用户是否已经绑定
        /// <summary>
        /// 用户是否已经绑定
        /// </summary>
        /// <param name="Phonenum">IMIE</param>
        /// <returns></returns>
        public DataTable Getifbang(string DbName, string imie)
        {            
            // Returns at most one live, non-virtual row holding the Guid, Loginid and IsStop for
            // the device; the table is empty when the device is not bound.
            string sql = "select top 1 Guid,Loginid,IsStop from Belrator_RegisterUser "
                       + " where Imie='" + SqlText(imie) + "' and (deleted!='1' or deleted is null) and (Virtual is null or Virtual='')  ";
            return SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
        }

        #endregion

        #region 用户绑定是否已经绑定
        /// <summary>
        /// 用户绑定是否已经绑定
        /// </summary>
        /// <returns></returns>
        public bool update(string DbName, string imie, string guid, string loginid)
        {
            bool vv = false;
            // Moves a registration to a new device by rewriting Imie. Both the Guid and the
            // loginid must match a live, non-virtual row.
            string sql = "update Belrator_RegisterUser set Imie='" + SqlText(imie) + "' where Guid='" + SqlText(guid) + "' and loginid='" + SqlText(loginid) + "' and (deleted!='1' or deleted is null)  and (Virtual is null or Virtual='')   ";
            // Returns true only when at least one row was changed.
            if (Convert.ToInt32(SQLDBManger.getDbHelper(DbName).ExecuteSql(sql)) > 0)
            {
                vv = true;
            }
            return vv;
        }

        #endregion

        #region 用户是否已经绑定
        /// <summary>
        /// 用户是否已经绑定
        /// </summary>
        /// <returns></returns>
        public bool ifbangding(string DbName, string imie)
        {
            bool zc = false;
            // Counts live rows for the device without the Virtual filter, so virtual rows also
            // count as bound.
            string sql = " select count(*) num from Belrator_RegisterUser where Imie='" + SqlText(imie) + "' and (deleted!='1' or deleted is null)    ";
            DataTable zd = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            if (zd.Rows.Count > 0)
            {
                if (int.Parse(zd.Rows[0][0].ToString()) > 0)
                {
                    zc = true;
                }
            }
            return zc;
        }

        #endregion

        #region 判断是否用户已绑定
        /// <summary>
        /// 判断是否用户已绑定
        /// </summary>
        /// <returns></returns>
        public bool ifbangg(string DbName, string DeviceID)
        {
            bool zc = false;
            // Counts every row for the device, whether deleted or virtual. Register combines this
            // with iflizhi to detect removed devices.
            string sql = " select count(*) from Belrator_RegisterUser where Imie='" + SqlText(DeviceID) + "'   ";
            DataTable zd = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            if (zd.Rows.Count > 0)
            {
                if (int.Parse(zd.Rows[0][0].ToString()) > 0)
                {
                    zc = true;
                }
            }
            return zc;
        }

        #endregion

        #region 注册表是否有当前绑定信息
        /// <summary>
        /// 注册表是否有当前绑定信息
        /// </summary>
        /// <param name="Imie"></param>
        /// <returns></returns>
        public bool ifbang(string DbName, string guid, string DeviceID, string LoginID, string LoginName)
        {
            bool vv = false;

            // Chooses between update and insert by whether any live row exists for the device. The
            // guid argument is used only when a new row is inserted.
            string sql = " select count(*) from Belrator_RegisterUser where Imie='" + SqlText(DeviceID) + "' "
                       + " and (deleted!='1' or deleted is null)  ";
            DataTable zd = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            if (zd.Rows.Count > 0)
            {
                string vvv = "";
                if (int.Parse(zd.Rows[0][0].ToString()) > 0)
                {
                    // Uses the same update as InsertUser: the login id, the user name and today's
                    // date, written to every live row with this Imie.
                    string sqll = " update Belrator_RegisterUser set Loginid='" + SqlText(LoginID) + "',UserName='" + SqlText(LoginName) + "',logindate='" + DateTime.Now.ToString("yyyy-MM-dd") + "' where Imie='" + SqlText(DeviceID) + "' and (deleted!='1' or deleted is null)   ";
                    if (Convert.ToInt32(SQLDBManger.getDbHelper(DbName).ExecuteSql(sqll)) < 0)
                    {
                        vvv = "0";
                    }
                    else
                    {
                        vvv = "1";
                    }

                    // Returns true unless ExecuteSql is negative, so even an update that changed
                    // zero rows reports success.
                    if (vvv != "0")
                    {
                        vv = true;
                    }
                }
                else
                {
                    // Inserts with empty phone fields and an empty Virtual value, the same shape
                    // that InsertUser writes.
                    sql = @" insert into Belrator_RegisterUser(Guid,Loginid,UserName,Imie,PhoneType,PhoneTel,UsePeople,logindate,Virtual) "
                          + @" values('" + SqlText(guid) + "','" + SqlText(LoginID) + "','" + SqlText(LoginName) + "','" + SqlText(DeviceID) + @"',
                               '','',
                               '','" + DateTime.Now.ToString("yyyy-MM-dd") + "','') ";
                    if (Convert.ToInt32(SQLDBManger.getDbHelper(DbName).ExecuteSql(sql)) < 0)
                    {
                        vvv = "0";
                    }
                    else
                    {
                        vvv = "1";
                    }

                    if (vvv != "0")
                    {
                        vv = true;
                    }
                }
            }
            return vv;
        }

        #endregion

        #region 获取电脑网卡MAC地址
        /// <summary> 
        /// 获取电脑网卡MAC地址 
        /// </summary> 
        /// <returns>System.String.</returns> 
        public string GetPCMACaddress()
        {

            // Builds the identifier by concatenation: first any stored GUID value from the
            // registry, then the MAC addresses of qualifying adapters, in enumeration order.
            string MACAddress = "";
            try
            {
                // CreateSubKey opens the key, or creates it when it is absent. A missing GUID
                // value adds nothing to the result.
                RegistryKey SubKey = Registry.CurrentUser.CreateSubKey(@"Software\WGUID\WID");
                if (SubKey != null)
                {
                    object myValue = SubKey.GetValue("GUID");
                    if (myValue == null)
                    {
                        MACAddress = MACAddress + "";
                    }
                    else if (myValue.ToString() != "")
                    {
                        MACAddress = MACAddress + myValue.ToString();
                    }
                }
                // For each adapter, this base path plus the adapter Id and \Connection points to
                // the adapter's connection settings under HKEY_LOCAL_MACHINE.
                string str_Path = @"SYSTEM\CurrentControlSet\Control\Network\"
                                 + @"{4D36E972-E325-11CE-BFC1-08002BE10318}\";

                string regBusType = string.Empty; 
                try
                {
                    foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // Only Ethernet and 802.11 wireless adapters with a non-empty physical
                        // address are considered.
                        if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                            ||
                            adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                        {
                            if (adapter.GetPhysicalAddress().ToString().Length != 0)
                            {
                                string Key = str_Path + adapter.Id + @"\Connection";                               
                                RegistryKey myKey = Registry.LocalMachine.OpenSubKey(Key, false);
                                if (myKey != null)
                                {
                                    string PnpInstanceID = myKey.GetValue("PnpInstanceID", "").ToString();
                                    int MediaSubType = Convert.ToInt32(myKey.GetValue("MediaSubType", 0));
                                    // Keeps an adapter only when its PnpInstanceID has more than 3
                                    // characters and contains "PCI".
                                    if (PnpInstanceID.Length > 3
                                        &&
                                        PnpInstanceID.IndexOf("PCI") >= 0)
                                    {

                                        // PhysicalAddress.ToString returns the bytes as uppercase
                                        // hex with no separators, and the addresses are appended
                                        // one after another with nothing between them.
                                        regBusType += adapter.GetPhysicalAddress().ToString();
                                    }

                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                MACAddress = MACAddress + regBusType.Replace(":", "");
            }
            catch
            {
            }
            // Returns an empty string when nothing was found, or when an exception occurs before
            // anything is added.
            return MACAddress;

        }
        #endregion 获取电脑网卡MAC地址 

        #region 获取是否停止授权
        /// <summary>
        /// 获取是否停止授权
        /// </summary>
        /// <returns></returns>
        public string GetIfISSTOP(string DbName)
        {

            string dt = "";
            string sql = "select IsStop from Belrator_Data where (Virtual is null or Virtual='');  ";
            DataTable da = SQLDBManger.getDbHelper("RalmevelSystemData").Query(sql).Tables[0];
            if (da.Rows.Count > 0)
            {
                // Trims the IsStop value; the result is "" when there is no non-virtual licence
                // row.
                dt = da.Rows[0][0].ToString().Trim();
            }
            return dt;
        }

        #endregion

        #region 剩余注册期限
        /// <summary>
        /// 剩余注册期
        /// </summary>
        /// <returns></returns>
        public string GetIfRegister(string DbName)
        {
            string dt = ""; ;
            string sql = "select RegisterEndTime from Belrator_Data where (Virtual is null or Virtual='');  ";
            DataTable da = SQLDBManger.getDbHelper("RalmevelSystemData").Query(sql).Tables[0];
            if (da.Rows.Count > 0)
            {
                // A trimmed empty result makes Register take the 15-day trial branch instead of
                // the end-date check.
                dt = da.Rows[0][0].ToString().Trim();
            }
            return dt;
        }

        #endregion

        #region 获取Belrator_Data表是否存在
        /// <summary>
        /// 获取Belrator_Data表是否存在
        /// </summary>
        /// <returns></returns>
        public bool GetRegister(string DbName)
        {
            // Register calls this check before it reads any licence values.
            string sql1 = "Select Count(*) From sysobjects where name='Belrator_Data' ";
            string num = SQLDBManger.getDbHelper("RalmevelSystemData").sqltoname(sql1, 0);
            if (num != "0")
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 提交手机信息2015-04-14
        /// <summary>
        /// 提交手机信息2015-04-14
        /// </summary>
        public bool SubmitPhoneInfo(ReqJsonSubmitPhoneInfo json)
        {
            bool chengg = false;
            // Like ifbang, chooses between update and insert by whether a live row exists for
            // json.DeviceID. Unlike ifbang, it also writes PhoneType, PhoneTel and UsePeople.
            string sql = " select count(*) from Belrator_RegisterUser where Imie='" + SqlText(json.DeviceID) + "' "
                       + " and (deleted!='1' or deleted is null)  ";
            DataTable zd = SQLDBManger.getDbHelper(json.DbName).Query(sql).Tables[0];
            if (zd.Rows.Count > 0)
            {
                if (int.Parse(zd.Rows[0][0].ToString()) > 0)
                {
                    string update_sql = " update Belrator_RegisterUser set Loginid='" + SqlText(json.LoginID) + "',UserName='" + SqlText(json.LoginName) + "',"
                                      + " PhoneType='" + SqlText(json.PhoneType) + "',PhoneTel='" + SqlText(json.PhoneTel) + "',UsePeople='" + SqlText(json.UsePeople) + "',"
                                      + " logindate='" + DateTime.Now.ToString("yyyy-MM-dd") + "' where Imie='" + SqlText(json.DeviceID) + "' and (deleted!='1' or deleted is null)   ";
                    string vvvv = "";
                    if (Convert.ToInt32(SQLDBManger.getDbHelper(json.DbName).ExecuteSql(update_sql)) < 0)
                    {
                        vvvv = "0";
                    }
                    else
                    {
                        vvvv = "1";
                    }

                    // Only a negative ExecuteSql result gives false; an update that changed zero
                    // rows still returns true.
                    if (vvvv != "0")
                    {
                        chengg = true;
                    }
                }
                else
                {
                    // The inserted row gets a fresh id from GenerateId. That id is hex text, so it
                    // is not passed through SqlText.
                    string guid = GenerateId();
                    sql = @" insert into Belrator_RegisterUser(Guid,Loginid,UserName,Imie,PhoneType,PhoneTel,UsePeople,logindate,Virtual) "
                          + @" values('" + guid + "','" + SqlText(json.LoginID) + "','" + SqlText(json.LoginName) + "','" + SqlText(json.DeviceID) + @"',
                                    '" + SqlText(json.PhoneType) + @"',
                                    '" + SqlText(json.PhoneTel) + "','" + SqlText(json.UsePeople) + "','" + DateTime.Now.ToString("yyyy-MM-dd") + "','') ";
                    string vvvv = "";
                    if (Convert.ToInt32(SQLDBManger.getDbHelper(json.DbName).ExecuteSql(sql)) < 0)
                    {
                        vvvv = "0";
                    }
                    else
                    {
                        vvvv = "1";
                    }
                    if (vvvv != "0")
                    {
                        chengg = true;
                    }
                }
            }
            return chengg;
        }
        #endregion
    }
}
