/*
 * Manages device registration against a licence row in Belrator_Data, keyed by a virtual name, and
 * records each device in Belrator_RegisterUser. Register is the entry point. It checks whether the
 * device was removed and reads the licence values (end time, first start time, allowed user count)
 * through the RalmevelSystemData helper. It then applies either a 15-day trial counted from the
 * first start time or a comparison of allowed seats with non-deleted devices, and answers with an
 * error-code string. ifbang, InsertUser and SubmitPhoneInfo write device rows to the DbName
 * database, updating an existing row or inserting one keyed by GenerateId, and every value is
 * passed through SqlText before being concatenated into SQL.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;

namespace DBUtility.PhoneInterface
{
    public class NEWBelrator_VirtualData
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null, which string concatenation then writes as nothing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Reads the licence row for a virtual name through the RalmevelSystemData helper; an empty
        /// table comes back when no row matches, and Register reads RegisterUsercount from its
        /// first row.
        /// </summary>
        public  DataTable GetData(string DbName, string name)
        {
            DataTable ds = new DataTable();
            string sql2 = " select top 1 PCHardWareInfo,FirstStartTime,RegisterTime,RegisterEndTime,RegisterUsercount,RegisterHardWareInfo,Type,IsStop from Belrator_Data where Virtual='" + SqlText(name) + "'  ";
            ds = DBManager.SQLDBManger.getDbHelper("RalmevelSystemData").Query(sql2).Tables[0];
            return ds;
        }
        public string GetZhuceCount(string DbName, string name)
        {
            // Counts devices under the virtual name whose deleted flag is not '1', treating NULL
            // as not deleted; the count comes back as text, e.g. "3", which Register parses as the
            // number of seats already taken.
            string sql2 = " select count(*) num  from Belrator_RegisterUser where (deleted!='1' or deleted is null) and Virtual='" + SqlText(name) + "'  ";
            return DBManager.SQLDBManger.getDbHelper(DbName).Query(sql2).Tables[0].Rows[0][0].ToString();
        }
        private string GenerateId()
        {
            // Multiplies (byte + 1) over the 16 GUID bytes; the product passes the range of long
            // well before the last byte and wraps silently in an unchecked context (the C#
            // default), so the value is not a true product.
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
                i *= ((int)b + 1);
            // Subtracts the current tick count and prints lowercase hex; a negative difference
            // prints in 16-digit two's-complement form, e.g. -1 becomes ffffffffffffffff.
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }
        public string GetShiyong(string DbName, string name)//试用时间
        {
            string zhuce = "";
            // Returns FirstStartTime of the first matching licence row as text, or an empty string
            // when the virtual name has no row; Register parses it as the start of the trial.
            string sql = "select FirstStartTime from Belrator_Data where Virtual='" + SqlText(name) + "'  ;  ";
            DataTable dt = DBManager.SQLDBManger.getDbHelper("RalmevelSystemData").Query(sql).Tables[0];
            if (dt.Rows.Count > 0)
            {
                zhuce = dt.Rows[0][0].ToString();
            }
            return zhuce;

        }
   
   
        /// <summary>
        /// Returns one of the code strings below, an empty string, or an exception message, so
        /// callers tell outcomes apart by text only: 002 after the device row was written or found,
        /// 001 when the trial or licence has run out, 003 when inserting a new row failed, 005 when
        /// no seat is free, 006 when the device's row under this virtual name is marked deleted.
        /// </summary>
        public string Register(string DbName,  string DeviceID, string LoginID, string LoginName,string VirtualName)
        {
            string str = "";
            try
            {
                string zhuce = "";
                string shiyong = "";
                string zhuceCount = "";
                // Code 006 applies only when the device has a row somewhere and its first row
                // under this virtual name has deleted='1'; a device seen only under other virtual
                // names passes on.
                if (ifbangg(DbName, DeviceID, LoginID, LoginName,VirtualName))
                {
                    if (iflizhi(DbName, DeviceID,  VirtualName))
                    {
                        str = "错误代码006";
                        return str;
                    }
                }
                // Licence values are read only when Belrator_Data exists; otherwise zhuce, shiyong
                // and zhuceCount stay empty, which sends control to the trial branch, where
                // parsing the empty start time fails and the empty string is returned.
                if (GetRegister(DbName))
                {
                    GetIfISSTOP(DbName, VirtualName);//是不是禁用
                    zhuce = GetIfRegister(DbName, VirtualName);//是不是注册过

                    shiyong = GetShiyong(DbName, VirtualName);
                    DataTable dt = GetData(DbName, VirtualName);
                    if (dt.Rows.Count > 0)
                    {
                        dt.Rows[0]["RegisterHardWareInfo"].ToString();
                        zhuceCount = dt.Rows[0]["RegisterUsercount"].ToString();
                    }
                }
                // An empty RegisterEndTime sends the call down the trial path, where the 15-day
                // window counted from FirstStartTime decides.
                if (zhuce == "")
                {
                    TimeSpan day;
                    try
                    {
                        // If FirstStartTime is missing or not a date, the raw text (often empty)
                        // is handed back to the caller instead of a code.
                        day = System.DateTime.Now - DateTime.Parse(shiyong.ToString());
                    }
                    catch
                    {
                        str = shiyong.ToString();
                        return str;
                    }
                    day = System.DateTime.Now - DateTime.Parse(shiyong.ToString());
                    // The cast truncates: 15.9 days gives 15 and still passes, while 16.0 days
                    // gives 16 and returns 001.
                    if ((int)day.TotalDays > 15)
                    {
                        str = "错误代码001";
                        return str;

                    }
                    else if ((int)day.TotalDays > 15)
                    {

                        str = "错误代码001";
                        return str;
                    }
                    // ifbang updates the login fields of the device's rows, or inserts one, and is
                    // true whenever ExecuteSql reports no negative count, so a normal run ends
                    // here with 002.
                    if (ifbang(DbName, DeviceID, LoginID, LoginName,VirtualName))//判断是否已绑定，每次都进到表里看自己是否绑定过
                    {
                        str = "错误代码002";
                        return str;
                    }
                    else
                    {
                        // Reached only when ifbang returned false; InsertUser then upserts the row
                        // scoped to this virtual name, and success still answers 002 while failure
                        // answers 003.
                        string id = GenerateId();
                        if (InsertUser(DbName, id, LoginID, LoginName, DeviceID,VirtualName))//插入数据，返回值true=插入成功，false=插入失败
                        {
                            str = "错误代码002";
                            return str;
                        }
                        str = "错误代码003";//插入失败
                        return str;
                    }

                }

                else
                {
                    DateTime nowtime = DateTime.Now;
                    // Formatting and reparsing drops fractional seconds, e.g. 10:00:00.700 becomes
                    // 10:00:00, so the comparison is at whole-second precision and a current time
                    // equal to RegisterEndTime still passes.
                    DateTime now = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    DateTime zhuceshijian = DateTime.Parse(zhuce);

                    if (DateTime.Compare(now, zhuceshijian) > 0)
                    {
                        str = "错误代码001";
                        return str;
                    }
                    else
                    {
                        // An empty or non-numeric RegisterUsercount makes int.Parse throw, and the
                        // outer catch returns the exception message.
                        int shengxiazhuceciew = int.Parse(zhuceCount);
                        int qiyongzhuceciew = int.Parse(GetZhuceCount(DbName, VirtualName));
                        // Allowed seats are compared with non-deleted devices: with 5 allowed and
                        // 3 used a device may bind; with 5 and 5 only an already-bound device gets
                        // 002; when used exceeds allowed every device gets 005.
                        if (shengxiazhuceciew > qiyongzhuceciew)
                        {
                            // A device already present under this virtual name, deleted rows
                            // included, ends with 002 here; any exception from refreshing its
                            // login fields is swallowed.
                            if (ifbangding(DbName, DeviceID, VirtualName))
                            {
                                try
                                {
                                    if (ifbang(DbName, DeviceID, LoginID, LoginName,VirtualName))//判断是否已绑定，每次都进到表里看自己是否绑定过
                                    {
                                        str = "错误代码002";
                                        return str;
                                    }
                                }
                                catch
                                {

                                }
                                str = "错误代码002";
                                return str;
                            }
                            else
                            {
                                // A new device is written through ifbang; if that reports false,
                                // no branch returns and the method falls through to the final
                                // empty string.
                                if (ifbang(DbName, DeviceID, LoginID, LoginName,VirtualName))//判断是否已绑定，每次都进到表里看自己是否绑定过
                                {
                                    str = "错误代码002";
                                    return str;
                                }

                            }


                        }
                        else if (shengxiazhuceciew == qiyongzhuceciew)
                        {
                            if (ifbangding(DbName, DeviceID, VirtualName))
                            {
                                str = "错误代码002";
                                return str;
                            }
                            else
                            {
                                str = "错误代码005";
                                return str;
                            }
                        }
                        else
                        {
                            str = "错误代码005";
                            return str;
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, database or parsing, reaches the caller as the exception's message
                // text rather than as a code.
                return e.Message;

            }
            return str;

        }
        /// <summary>
        /// Upserts the device row for one virtual name: the existence check sees deleted rows too,
        /// but the update touches only rows not marked deleted, so a deleted device gets true with
        /// no row changed.
        /// </summary>
        public bool InsertUser(string DbName, string Guid, string LoginID, string LoginName, string DeviceID, string VirtualName)
        {
            bool atte = false;
            string sql = ""; ;


            if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query("select * from Belrator_RegisterUser where Imie='" + SqlText(DeviceID) + "' and (  Virtual='"+SqlText(VirtualName)+"')  ").Tables[0].Rows.Count > 0)
            {
                string sqlup = " update Belrator_RegisterUser set Loginid='" + SqlText(LoginID) + "',UserName='" + SqlText(LoginName) + "',logindate='" + System.DateTime.Now.ToString("yyyy-MM-dd") + "' where Imie='" + SqlText(DeviceID) + "' and (deleted!='1' or deleted is null) and ( Virtual='"+ SqlText(VirtualName) + "')    ";
                // A negative result is the only failure here; zero affected rows still returns
                // true.
                if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sqlup) < 0)
                {
                    atte = false;
                }
                else
                {
                    atte = true;
                }
                if (atte)
                {
                    atte = true;
                    return atte;
                }
            }
            else
            {
                // New rows get the given Guid, today's date as yyyy-MM-dd and empty phone fields;
                // unlike the update branch, the insert must report at least one affected row to
                // return true.
                sql = " insert into Belrator_RegisterUser(Virtual,logindate, Guid,Loginid,UserName,Imie,PhoneType,PhoneTel,UsePeople) values('" + SqlText(VirtualName) + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" + SqlText(Guid) + "','" + SqlText(LoginID) + "','" + SqlText(LoginName) + "','" + SqlText(DeviceID) + "','','','') ";


                if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql) > 0)
                {
                    atte = true;
                }

                else
                {
                    atte = false;
                }
            }
            return atte;

        }
        public bool ifbangding(string DbName, string imie, string name)
        {
            bool pd = false;
            // True when at least one row matches both the device and the virtual name, with no
            // regard for the deleted flag; an empty result table leaves it false.
            string sql = "select count(*) num from Belrator_RegisterUser where Imie='" + SqlText(imie) + "' and Virtual='" + SqlText(name) + "' ";
            DataTable CountData = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0]; //返回当前绑定用户数
            if (!(CountData.Rows.Count <= 0))
            {
                if (int.Parse(CountData.Rows[0][0].ToString()) > 0)
                {
                    pd = true;
                }
            }
            return pd;
        }
        /// <summary>
        /// 判断当前设备是否已绑定用户。
        /// 绑定则修改登陆id，登陆业务员，登陆日期
        /// 没绑定则增加一条数据
        /// </summary>
        /// <param name="DeviceID"></param>
        /// <param name="LoginID"></param>
        /// <param name="LoginName"></param>
        /// <returns></returns>
        public bool ifbang(string DbName, string DeviceID, string LoginID, string LoginName, string VirtualName)
        {
            bool pd = false;
            // The lookup and the update match on the device alone, so a device known under any
            // virtual name has the login fields and date of all its rows overwritten, and only a
            // device with no row at all gets a new row under VirtualName.
            string sql = "select count(*) from Belrator_RegisterUser where Imie='" + SqlText(DeviceID) + "'  ";
            DataTable UserData = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0]; //返回当前绑定用户数
            if (!(UserData.Rows.Count <= 0))
            {
                if (int.Parse(UserData.Rows[0][0].ToString()) > 0)//设备已经绑定过
                {
                    string sqlup = " update Belrator_RegisterUser set Loginid='" + SqlText(LoginID) + "',UserName='" + SqlText(LoginName) + "',logindate='" + System.DateTime.Now.ToString("yyyy-MM-dd") + "' where Imie='" + SqlText(DeviceID) + "'  ";
                    bool atte = false;
                    if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sqlup) < 0)
                    {
                        atte = false;
                    }
                    else
                    {
                        atte = true;
                    }
                    if (atte)
                    {
                        pd = true;//登陆信息成功
                        return pd;
                    }

                                    
                }
                else
                {

                    string Guid = GenerateId();//生成一条唯一的身份证，插入数据时用到
                    sql = " insert into Belrator_RegisterUser(Guid,Loginid,UserName,Imie,PhoneType,PhoneTel,UsePeople,logindate,Virtual) values('" + SqlText(Guid) + "','" + SqlText(LoginID) + "','" + SqlText(LoginName) + "','" + SqlText(DeviceID) + "','','','','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" + SqlText(VirtualName) + "') ";

                    bool atte = false;
                    // As in the update branch, only a negative count from ExecuteSql counts as
                    // failure.
                    if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(sql) < 0)
                    {
                        atte = false;
                    }
                    else
                    {
                        atte = true;
                    }
                    if (atte)
                    {
                        pd = true;//登陆信息成功
                        return pd;
                    }
                  
                }
            }

            return pd;

        }

        /// <summary>
        /// DES对称加密算法
        /// </summary>
        /// <param name="CDKEY"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public string MD5Encrypt(string CDKEY, string sKey)
        {
            // Encrypts with DES despite the method name: the ASCII bytes of sKey serve as both key
            // and IV, so sKey must give exactly 8 bytes or setting Key throws, and the plaintext
            // is encoded with Encoding.Default.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.Default.GetBytes(CDKEY);
            des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the last, padded block; without it the output would miss its
            // final bytes.
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                // Each cipher byte becomes two uppercase hex digits, e.g. 10 becomes 0A, so the
                // result is twice the ciphertext length.
                ret.AppendFormat("{0:X2}", b);

            }
            ret.ToString();
          
            return ret.ToString();
        }
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="CDKEY"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public string MD5Decrypt(string CDKEY, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Reads the hex pairs back into bytes; integer division makes an odd-length input drop
            // its last character, and a non-hex pair makes Convert.ToInt32 throw.
            byte[] inputByteArray = new byte[CDKEY.Length / 2];
            for (int x = 0; x < CDKEY.Length / 2; x++)
            {
                int i = (Convert.ToInt32(CDKEY.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }

            // Key and IV must come from the same 8-character sKey used by MD5Encrypt, and the
            // result is decoded with Encoding.Default to mirror the encoding step.
            des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();



            return Encoding.Default.GetString(ms.ToArray());
        }
        /// <summary>
        /// 获取被禁用类型
        /// </summary>
        /// <returns></returns>
        public string GetIfISSTOP(string DbName, string name)
        {
            string zhuce = "";
            // Returns the trimmed IsStop value of the first licence row, or an empty string when
            // none matches.
            string sql = "select IsStop from Belrator_Data where Virtual='" + SqlText(name) + "' ;  ";
            DataTable dt = DBManager.SQLDBManger.getDbHelper("RalmevelSystemData").Query(sql).Tables[0];
            if (dt.Rows.Count > 0)
            {
                zhuce = dt.Rows[0][0].ToString().Trim();
            }
            return zhuce;

        }
        public string GetIfRegister(string DbName, string name)//获取是否注册过
        {
            string zhuce = "";
            // Returns RegisterEndTime trimmed as text; an empty string, from no row or a NULL
            // column, is what Register treats as no registration end time.
            string sql = "select RegisterEndTime from Belrator_Data where Virtual='" + SqlText(name) + "' ;  ";
            DataTable dt = DBManager.SQLDBManger.getDbHelper("RalmevelSystemData").Query(sql).Tables[0];
            if (dt.Rows.Count > 0)
            {
                zhuce = dt.Rows[0][0].ToString().Trim();
            }
            return zhuce;

        }
        public bool GetRegister(string DbName)
        {//检验有没有Belrator_Data表

            // Looks the table name up in SQL Server's sysobjects through the RalmevelSystemData
            // helper; any value from sqltoname other than the text 0 counts as present.
            string sql = "Select Count(*) From sysobjects where name='Belrator_Data'";
            if (DBUtility.DBManager.SQLDBManger.getDbHelper("RalmevelSystemData").sqltoname(sql, 0) != "0")
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// 判断当前设备是否已经绑定过
        /// </summary>
        /// <returns></returns>

        public bool ifbangg(string DbName, string DeviceID,  string LoginID, string LoginName, string VirtualName)
        {
            bool pd = false;
            // Counts rows for the device across all virtual names and deleted states, so any row
            // at all makes it true; Register uses it only to decide whether the deleted check
            // runs.
            string sql = "select count(*) from Belrator_RegisterUser where Imie='" + SqlText(DeviceID) + "'    ";
            DataTable UserData = DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0]; //返回当前绑定用户数
            if (!(UserData.Rows.Count <= 0))
            {
                if (int.Parse(UserData.Rows[0][0].ToString()) > 0)//设备已经绑定过
                {
                    pd = true;

                }


            }

            return pd;

        }
        public bool iflizhi(string DbName, string Phonenum, string name)
        {
            bool pd = false;
            // Only the first returned row is tested, and the query has no ORDER BY, so with
            // several rows for the same device and virtual name the result depends on row order.
            string sql = " select deleted from Belrator_RegisterUser where Imie='" + SqlText(Phonenum) + "'  and (  Virtual='" + SqlText(name) + "')  ";
            DataTable UserData = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            if (!(UserData.Rows.Count <= 0))
            {
                if (UserData.Rows[0][0].ToString() == "1")//设备已经删除过
                {
                    pd = true;

                }


            }

            return pd;

        }
        /// <summary>
        /// 提交手机信息
        /// </summary>
        /// <returns></returns>
        public bool SubmitPhoneInfo(Model.JsonClass.ReqJsonSubmitPhoneInfo json,string virtualName)
        {
            bool pd = false;
            // Works like ifbang, matching on the device alone across virtual names, but also
            // writes PhoneType, PhoneTel and UsePeople from the request and takes the database
            // name from json.DbName; virtualName is stored only when a new row is inserted.
            string sql = "select count(*) from Belrator_RegisterUser where Imie='" + SqlText(json.DeviceID) + "'  ";
            DataTable UserData = DBManager.SQLDBManger.getDbHelper(json.DbName).Query(sql).Tables[0]; //返回当前绑定用户数
            if (!(UserData.Rows.Count <= 0))
            {
                if (int.Parse(UserData.Rows[0][0].ToString()) > 0)//设备已经绑定过
                {
                    string sqlup = " update Belrator_RegisterUser set Loginid='" + SqlText(json.LoginID) + "',UserName='" + SqlText(json.LoginName) + "',PhoneType='"+SqlText(json.PhoneType)+"',PhoneTel='"+SqlText(json.PhoneTel)+"',UsePeople='"+SqlText(json.UsePeople)+"',logindate='" + System.DateTime.Now.ToString("yyyy-MM-dd") + "' where Imie='" + SqlText(json.DeviceID) + "'  ";
                    bool atte = false;
                    if (DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName).ExecuteSql(sqlup) < 0)
                    {
                        atte = false;
                    }
                    else
                    {
                        atte = true;
                    }
                    if (atte)
                    {
                        pd = true;//登陆信息成功
                        return pd;
                    }
                   
                }
                else
                {
                    string Guid = GenerateId();//生成一条唯一的身份证，插入数据时用到
                    sql = " insert into Belrator_RegisterUser(Guid,Loginid,UserName,Imie,PhoneType,PhoneTel,UsePeople,logindate,Virtual) values('" + SqlText(Guid) + "','" + SqlText(json.LoginID) + "','" + SqlText(json.LoginName) + "','" + SqlText(json.DeviceID) + "','"+SqlText(json.PhoneType)+"','"+SqlText(json.PhoneTel)+"','"+SqlText(json.UsePeople)+"','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "','" + SqlText(virtualName) + "') ";

                    bool atte = false;
                    if (DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName).ExecuteSql(sql) < 0)
                    {
                        atte = false;
                    }
                    else
                    {
                        atte = true;
                    }
                    if (atte)
                    {
                        pd = true;//登陆信息成功
                        return pd;
                    }
                }
            }

            return pd;

        }

    }
}
