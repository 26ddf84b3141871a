/*
 * Installer support for a SQL Server backed program. Some methods probe the server and its system
 * catalogs for the master database and the marker tables, read and update rows in
 * Belrator_Sysdata, or drop a batch of tables, all through DbHelperSQL. Others build a machine
 * code from the output of getmac, encrypt strings with DES into hex, and write them under
 * HKEY_CURRENT_USER. WriteRegisterKey ties the second group together: it calls GetPCMACaddress,
 * passes each value through MD5Encrypt, and finally stores a value from GenerateId. The methods in
 * this part keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Maticsoft.DBUtility;
using System.Management;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.IO;

namespace LanvaTro
{
    public partial class Install
    {
        /// <summary>
        /// 获取Timeset设置
        /// </summary>
        /// <returns>查询出来的表</returns>
        public DataTable GetTable()
        {
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select *  ");
            strSql.Append(" FROM Belrator_Sysdata where TypeName='Timeset' ");
            // The query holds no user input, so the Timeset rows come back without any escaping
            // step.
            return DbHelperSQL.sql_table(strSql.ToString(), dt);
        }
        /// <summary>
        /// 删除数据库
        /// </summary>
        public void DeletedB()
        {
            // Nine drop statements are sent as a single batch in one ExecuteSql call.
            string DelB = "drop table Belrator_BillCode_Seed; drop table Belrator_ManageNotice; drop table Belrator_ManagePromotion; drop table Belrator_ManageRecommended; drop table Belrator_DispatchVisit; drop table Belrator_User; drop table Belrator_UserLimit; drop table Belrator_Signing; drop table Belrator_SignCount;";
            DbHelperSQL.ExecuteSql(DelB);
        }

        #region Table
        /// <summary>
        /// 获取类型版本
        /// </summary>
        /// <returns>数据集</returns>
        public DataTable GetSqlProcedure_SerEdition()
        {
            DataTable dt = new DataTable();
            dt.Clear();
            // Rows come back ordered by SysID ascending, so callers can rely on a stable order for
            // the version and edition rows.
            return DbHelperSQL.sql_table(" Select TypeName,TypeValues From Belrator_Sysdata Where TypeName='SqlProcedureVer' or TypeName='SqlProcedureEdition' Order by SysID ASC ", dt);
        }
        /// <summary>
        /// 判断是Sql服务安装状态
        /// </summary>
        /// <returns>数据库是否已经开启</returns>
        public bool IsOpen()
        {
            // Any helper result other than "-1" counts as the server being reachable, so this
            // depends on the helper returning "-1" when the query fails.
            if (DbHelperSQL.sqltonametext("Select name From sysdatabases where name='master'", 0) != "-1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否是首次新建新建一个数据库来安装
        /// </summary>
        /// <returns></returns>
        public bool IsNew()
        {
            // Only a helper result of exactly "-1" yields false; the count itself is not
            // inspected.
            if (DbHelperSQL.sqltoname("Select Count(*) From sysobjects where name='Belrator_User'", 0) != "-1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 查询是否存在数据
        /// </summary>
        /// <returns></returns>
        public bool ifexistsregister()
        {
            // Uses sqltonameNew rather than sqltoname, with the same "-1" test as IsNew.
            if (DbHelperSQL.sqltonameNew("Select Count(*) From sysobjects where name='Belrator_Data'", 0) != "-1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="sqlstr"></param>
        /// <returns></returns>
        public DataTable GetLoginUserSqlStr(string sqlstr)
        {
            DataTable dt = new DataTable();
            // The caller supplies the whole SQL text, so any escaping of values inside it is the
            // caller's job; the DataTable passed in is the one returned.
            DbHelperSQL.sql_table(sqlstr, dt);
            return dt;
        }
        /// <summary>
        /// 判断某个表是否已经存在（如果存在表示已经安装过。）
        /// </summary>
        /// <returns></returns>
        public bool GetTableInstall()
        {
            // Unlike the checks above, this compares against "0", so any other result, including
            // "-1", reports the table as installed.
            if (DbHelperSQL.sqltoname("Select Count(*) From sysobjects where name='Belrator_UserLimitType'", 0) != "0")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 获取机器码
        //获取机器MAC地址
        /// <summary>
        /// 系统API接口调用获取网卡的MAC地址
        /// </summary>
        /// <returns>MAC地址设备集合</returns>
        public static NetworkInterface[] NetCardInfo()
        {
            return NetworkInterface.GetAllNetworkInterfaces(); //获取网络属性
        }
        /// <summary>
        /// 获取mac
        /// </summary>
        /// <returns></returns>
        public List<string> GetPCMACaddressList()
        {
            List<string> mac = new List<string>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                // PhysicalAddress.ToString gives uppercase hex with no separators, for example
                // "001122AABBCC"; interfaces without a hardware address, such as loopback, add an
                // empty string.
                mac.Add(adapter.GetPhysicalAddress().ToString());
            }
            return mac;
        }
        /// <summary>
        /// 获取mac地址
        /// </summary>
        /// <param name="virtualname">自定义命名</param>
        /// <returns></returns>
        public string GetPCMACaddress(string virtualname)
        { 
                string str = "";
                string str1 = "";
                //创建CMD进程执行cmd命令
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                // getmac /v prints one row per adapter: connection name, adapter name, physical
                // address and transport name.
                p.StartInfo = new System.Diagnostics.ProcessStartInfo("getmac", "/v");
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                // Lowercasing first lets the "\device\tcpip_" removal match; the Chinese column
                // labels, spaces, "=" and line breaks are removed, and splitting on '}' leaves one
                // piece per adapter, each ending in "{" plus its transport GUID.
                string[] ss = p.StandardOutput.ReadToEnd().ToLower().Replace("物理地址", "").Replace("传输名称", "").Replace("连接名", "").Replace("网络适配器", "").Replace(" ", "").Replace("=", "").Replace("\r\n", "").Replace("\\device\\tcpip_", "").Split('}');
                for (int i = 0; i < ss.Length; i++)
                {
                    // Only adapters whose connection name contains 本地连接 contribute to the machine
                    // code.
                    if (ss[i].Contains("本地连接"))
                    {
                        str = ss[i] + "}";
                        string URL = str;
                        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"(?<={).*?(?=})", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        // Putting the "}" back lets the regex drop the GUID between the braces,
                        // then the braces are removed. Example: "本地连接nic00-11-22-aa-bb-cc{abc"
                        // becomes "本地连接nic00-11-22-aa-bb-cc".
                        str = reg.Replace(URL, "").Replace("{", "").Replace("}", "");
                        if (str.Contains("-"))
                        {
                            //1、"-"的索引值
                            int nPlace = str.IndexOf("-");
                            //保留"-"前一位字符
                            nPlace -= 2;
                            //2、str的长度
                            int nStrLen = str.Length;
                            // Starting two characters before the first "-" keeps the first hex
                            // pair: in the example above the cut starts at "00", and removing the
                            // dashes gives "001122aabbcc".
                            str = str.Substring(nPlace, nStrLen - nPlace);
                            //将"-"替换成""
                            str = str.Replace("-", "");
                            str1 = str1 + str;
                        }
                    }
                }
                // Addresses from all matching adapters are joined with no separator and then
                // ",virtualname" is added; with no match the result is just "," plus the name.
                str1 = str1 + "," + virtualname;
                return str1;
            }
        /// <summary>
        /// 获取CPU 序列号
        /// </summary>
        /// <returns></returns>
        public string GetProcessorId()
        {
            // 获取CPU序列号代码
            string strCpu = "";
            ManagementClass mClass = new ManagementClass("Win32_Processor");
            foreach (ManagementObject mObject in mClass.GetInstances())
            {
                // Only the first Win32_Processor instance is read; with no instances the result
                // stays an empty string.
                strCpu = mObject.Properties["ProcessorId"].Value.ToString();
                break;
            }
            return strCpu;
        }
        /// <summary>
        /// 使用DES对称加密算法加密字符串
        /// </summary>
        /// <param name="CDKEY"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public string MD5Encrypt(string CDKEY, string sKey)
        {
            //实例化加/解密类对象
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            //将字符串转为byte类型的数组
            Byte[] bytearrayInput = Encoding.Default.GetBytes(CDKEY);
            // Despite the method name, this is DES, and the same bytes serve as key and IV. DES
            // needs exactly 8 bytes, so sKey must be 8 ASCII characters or setting Key throws.
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            //使用内存流存放加密数据
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, DES.CreateEncryptor(), CryptoStreamMode.Write);
            // The input is encoded with Encoding.Default, so the same text can give different
            // ciphertext on machines with different code pages.
            cs.Write(bytearrayInput, 0, bytearrayInput.Length);
            //写入缓冲区
            cs.FlushFinalBlock();
            //将加密后的字符串重新转换为字符串
            StringBuilder buildstr = new StringBuilder();
            foreach (byte item in ms.ToArray())
            {
                // Each ciphertext byte becomes two uppercase hex digits. Under the default CBC
                // mode with PKCS7 padding, a 10-byte input pads to 16 bytes and gives 32
                // characters.
                buildstr.AppendFormat("{0:X2}", item);
            }
            buildstr.ToString();
            return buildstr.ToString();
        }
        #endregion

        #region 将机器码加密记录入注册表（或者先读注册表机器码加密后比对系统当前机器码加密字符串）
        /// <summary>
        /// 写入注册表
        /// </summary>
        /// <param name="datetime">首次登陆时间</param>
        /// <param name="virtualname">项目解决方案命名</param>
        /// <returns></returns>
        public int WriteRegisterKey(string datetime, string virtualname)
        {
            // The result is 1 on success; the catch block rethrows, so callers see either 1 or an
            // exception.
            int tureorfalse = 1;
            try
            {

                string NewNamePath = "";
                // A null virtualname throws here and the exception is rethrown by the catch block;
                // a blank name falls back to the subkey "TestInfo".
                if (virtualname.Trim() == "")
                {
                    NewNamePath = "TestInfo";
                }
                else
                {
                    NewNamePath = virtualname;
                }
                string NowTime = System.DateTime.Now.ToString("yyyy-MM-dd");

                // CreateSubKey opens the key if it already exists, so each call overwrites the
                // values below.
                RegistryKey rKey = Registry.CurrentUser.CreateSubKey(@"Software\Belrator_Register\" + NewNamePath);
                // The machine code encrypted here already includes ",virtualname" from
                // GetPCMACaddress.
                rKey.SetValue("PCHardWareInfo", MD5Encrypt(GetPCMACaddress(virtualname), "KEYHOLD1"));//机器码，利用注册表做判断
                rKey.SetValue("FirstStartTime", MD5Encrypt(datetime.Trim(), "KEYHOLD2"));//第一次登陆该项目的日期
                rKey.SetValue("NowLoginDate", MD5Encrypt(NowTime.Trim(), "KEYHOLD2"));//现在登陆项目的日期
                // These registration fields are reset to empty strings on every call.
                rKey.SetValue("RegisterTime", "");//注册时间
                rKey.SetValue("RegisterEndTime", "");//用他天数
                rKey.SetValue("RegisterUsercount", "");//授权数量
                rKey.SetValue("RegisterHardWareInfo", "");//授权码（序列号）
                rKey.SetValue("Type", "");//授权方式（软件狗或注册方式）
                rKey.SetValue("Isstop", "");//停审狗或停用系统
                rKey.Close();
                #region 生成guid
                //生成一个唯一的guid值
                string uniqueguid = GenerateId();
                string NewGUIDPath = "";
                if (virtualname.Trim() == "")
                {
                    NewGUIDPath = "WID";
                }
                else
                {
                    NewGUIDPath = virtualname;
                }
                // A new ID replaces any earlier GUID value under this key on each call; a blank
                // name uses the subkey "WID".
                RegistryKey rKeyGUID = Registry.CurrentUser.CreateSubKey(@"Software\WGUID\" + NewGUIDPath);
                rKeyGUID.SetValue("GUID", uniqueguid);
                rKeyGUID.Close();
                #endregion

            }
            catch (Exception ex)
            {
                tureorfalse = 2;
                throw ex;
            }
            return tureorfalse;
        }

        /// <summary>
        /// 生成guid
        /// </summary>
        /// <returns></returns>
        private string GenerateId()
        {
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
                i *= ((int)b + 1);
            // Subtracting the current tick count and formatting with "x" gives lowercase hex; a
            // negative result prints as its 16-digit two's complement, for example -1 becomes
            // "ffffffffffffffff".
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }
        #endregion

        /// <summary>
        /// 工作系统表内容
        /// </summary>
        /// <param name="SqlDbs"></param>
        /// <param name="EditionName"></param>
        /// <param name="SerVer"></param>
        /// <param name="SerEdition"></param>
        /// <param name="CopyRightShow"></param>
        public bool BelratorSysdataWork(string SqlDbs, string EditionName, string SerVer, string SerEdition, bool CopyRightShow)
        {
            StringBuilder strSql = new StringBuilder();
            // Each value is passed through SqlText before being placed inside quotes, and all
            // statements go to the server as one batch.
            strSql.Append(" Update Belrator_Sysdata set TypeValues='" + SqlText(SqlDbs) + "' where TypeName='SqlDbs';");
            strSql.Append(" Update Belrator_Sysdata set TypeValues='" + SqlText(EditionName) + "' where TypeName='EditionType';");

            strSql.Append(" Update Belrator_Sysdata set TypeValues='" + SqlText(SerVer) + "' where TypeName='SerVer';");
            strSql.Append(" Update Belrator_Sysdata set TypeValues='" + SqlText(SerEdition) + "' where TypeName='SerEdition';");

            // The three timer settings are cleared in a single statement, whatever their current
            // values.
            strSql.Append(" Update Belrator_Sysdata set TypeValues='' WHERE TypeName='DbDateTimer' or TypeName='DbDownloadTimer' or TypeName='GoodsStockDBDateTimer';");

            // The flag is stored as the text 是 or 否, not as a bit.
            string intf = "是";
            if (!CopyRightShow)
            {
                intf = "否";
            }
            strSql.Append(" Update Belrator_Sysdata set TypeValues='" + intf + "' where TypeName='CopyRightShow';");
            // Success means the count returned by ExecuteSql is positive; a batch in which no
            // TypeName matched yields false.
            if (DbHelperSQL.ExecuteSql(strSql.ToString()) > 0)//影响行数
            {
                return true;
            }
            else
            {
                return false;
            }
          
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubling single quotes keeps a value inside its SQL literal, for example a'b becomes
            // a''b; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

    }
}
