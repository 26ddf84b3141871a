/*
 * Seeds install-time data and reads right tables. CeshiData creates the belrator_data registration
 * table if it is absent and adds one encrypted row per fixed virtual name. GetZhuCeinfo asks a
 * SOAP web service for a registration code tied to this machine. Belrator_PriceType seeds price
 * types for a known edition and then grants the default login each price type it still lacks. The
 * Get* methods read the B, P, K and A right tables, either every row for one RightID or the rows
 * for one Etypeid and RightID pair, and pass each argument through EscapeSql first.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Xml;
using Maticsoft.DBUtility;
using Wlgj.DBUtility;

namespace LanvaTro
{
    public partial class Install
    {
        public Install()
        {
        }

        /// <summary>
        /// 写入测试账套的注册数据
        /// </summary>
        public bool CeshiData()
        {
            // The batch creates belrator_data only when sysobjects has no user table ('U') of that
            // name, so a rerun keeps the existing table and its rows. Every text column defaults
            // to an empty string.
            StringBuilder strSql = new StringBuilder();
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
            strSql.Append(" id = object_id(N'[dbo].[belrator_data]') And xtype='U')");
            strSql.Append(" Begin ");
            strSql.Append(" CREATE TABLE belrator_data( ");
            strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
            strSql.Append(" [PCHardWareInfo] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [FirstStartTime] [nvarchar](3000) DEFAULT (''), ");
            strSql.Append(" [NowLoginDate] [nvarchar](1000) DEFAULT (''), ");
            strSql.Append(" [RegisterTime] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [RegisterEndTime] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [RegisterUsercount] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [RegisterHardWareInfo] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [Virtual] [nvarchar](1000) DEFAULT (''),");
            strSql.Append(" [RegisterType] [nvarchar](600) DEFAULT (''),");
            strSql.Append(" [Type] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [IsStop] [nvarchar](3000) DEFAULT ('')");
            strSql.Append(" );");
            strSql.Append(" end");
            // The table has to exist before AddCeshiRecord runs, because each of those calls
            // inserts into it.
            DbHelperSQL.ExecuteSqltest(strSql.ToString());

            // No existence check guards these inserts, so every call adds a new row even when that
            // virtual name already has one. The date in today is formatted once, so all six rows
            // get the same login date.
            AddCeshiRecord("alphaphone", "2016-05-18", today);
            AddCeshiRecord("betaphone", "2016-05-23", today);
            AddCeshiRecord("gammaphone", "2016-05-25", today);
            AddCeshiRecord("deltaphone", "2016-05-30", today);
            AddCeshiRecord("epsilonphone", "2016-05-27", today);
            AddCeshiRecord("zetaphone", "2016-05-27", today);
            // The result is always true and says nothing about how the SQL calls turned out.
            return true;
        }

        /// <summary>
        /// 插入一条测试注册记录并写入注册表
        /// </summary>
        private void AddCeshiRecord(string virtualName, string firstStartTime, string today)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" insert into belrator_data(Virtual,PCHardWareInfo,FirstStartTime,NowLoginDate) values");
            // PCHardWareInfo stores the encrypted output of GetPCMACaddress for the virtual name
            // under one key. Both date columns are encrypted under a second key, so FirstStartTime
            // and NowLoginDate differ only in their plain text.
            strSql.Append(" ('" + virtualName + "','" + MD5Encrypt(GetPCMACaddress(virtualName), "addresss") + "','" + MD5Encrypt(firstStartTime, "loginnnn") + "','" + MD5Encrypt(today, "loginnnn") + "')");
            DbHelperSQL.ExecuteSqltest(strSql.ToString());
            // The registry key is written with the plain first-start date, and only after the row
            // has been inserted.
            WriteRegisterKey(firstStartTime, virtualName);
        }

        /// <summary>
        /// 从注册服务器取得注册信息
        /// </summary>
        public string GetZhuCeinfo(string name)
        {
            // Any failure, whether network, XML or a reply of bare "ZCMD" with nothing after it,
            // is swallowed and leaves this empty string. Callers therefore cannot tell an error
            // apart from having no registration.
            string result = "";
            try
            {
                Hashtable pars = new Hashtable();
                // The request code is the encrypted concatenation of a fixed prefix and the
                // trimmed machine address for name.
                pars.Add("codenumber", MD5Encrypt("WLTGY" + GetPCMACaddress(name).ToString().Trim(), "RHardWar"));
                // The host comes from isping(), and the InnerText of every child node in the reply
                // is joined into one string before parsing.
                XmlNodeList nodes = LineWay.QuerySoapWebService("http://" + isping() + "/MD5Decrypt.asmx", "GetOldCodeNumber", pars).DocumentElement.ChildNodes;
                string text = string.Empty;
                string[] parts;
                foreach (XmlNode node in nodes)
                {
                    text += node.InnerText;
                }
                // The expected reply is "ZCMD:<code>". For "ZCMD:AB12" the parts are
                // {"ZCMD","AB12"} and AB12 is returned. Anything after a second colon is dropped,
                // since only parts[1] is kept. A reply with no colon leaves parts[0] as the whole
                // text, so the result stays empty.
                parts = text.Split(new char[] { ':' });
                if (parts[0].ToString() == "ZCMD")
                {
                    result = parts[1];
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// 按版本初始化价格类型及价格权限
        /// </summary>
        public bool Belrator_PriceType(string EditionName)
        {
            // An edition missing from both lists leaves result false and loginId empty, yet the
            // grant insert below still runs, with login id ''.
            bool result = false;
            string loginId = "";
            switch (EditionName)
            {
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZSIIV80":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZSIIV89":
                    // The two edition groups differ only in which seed routine they call, and both
                    // grant rights to login 00000.
                    result = 服装.FZSIIV54.Belrator_PriceType_FZSIIV54();
                    loginId = "00000";
                    break;
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII93":
                case "FZNetII64":
                case "FZNetII66":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII97":
                case "FZNetII98":
                case "FZNetII995":
                    result = 服装.FZNetII66.Belrator_PriceType_FZNetII66();
                    loginId = "00000";
                    break;
            }

            // Copies each price type that loginId does not yet have into Belrator_UserPriceLimit,
            // so repeat calls add only the missing ones. It runs whatever the seed routine
            // returned.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into Belrator_UserPriceLimit ");
            strSql.Append(" Select '" + loginId + "',PriceType,FullName  From Belrator_PriceType where  PriceType not in (select PriceType FROM Belrator_UserPriceLimit  WHERE loginid='" + loginId + "'  ");
            strSql.Append(" GROUP BY PriceType ) ");
            DbHelperSQL.ExecuteSql(strSql.ToString());
            return result;
        }

        public DataTable GetBtypeZT(string ptypeid)
        {
            // Returns Etypeid, RightID and RState for every row with this RightID across all
            // Etypeid values. The P, K and A variants below do the same against their own tables.
            return DbHelperSQL.Query(" select Etypeid,RightID,RState from Belrator_BRight where RightID='" + EscapeSql(ptypeid) + "'   ").Tables[0];
        }

        public DataTable GetIfWltBtype(string etypeid, string Btypeid)
        {
            // Returns all columns for one Etypeid and RightID pair, and an empty table means no
            // row exists for that pair.
            return DbHelperSQL.Query(" select * from Belrator_BRight where  Etypeid='" + EscapeSql(etypeid) + "' and RightID='" + EscapeSql(Btypeid) + "' ").Tables[0];
        }

        public DataTable GetPtypeZT(string ptypeid)
        {
            return DbHelperSQL.Query(" select Etypeid,RightID,RState from Belrator_PRight where RightID='" + EscapeSql(ptypeid) + "'   ").Tables[0];
        }

        public DataTable GetIfWltPtype(string etypeid, string ptypeid)
        {
            return DbHelperSQL.Query(" select * from Belrator_PRight where  Etypeid='" + EscapeSql(etypeid) + "' and RightID='" + EscapeSql(ptypeid) + "' ").Tables[0];
        }

        public DataTable GetKtypeZT(string Ktypeid)
        {
            return DbHelperSQL.Query(" select Etypeid,RightID,RState from Belrator_KRight where RightID='" + EscapeSql(Ktypeid) + "'   ").Tables[0];
        }

        public DataTable GetIfWltKtype(string etypeid, string Ktypeid)
        {
            return DbHelperSQL.Query(" select * from Belrator_KRight where  Etypeid='" + EscapeSql(etypeid) + "' and RightID='" + EscapeSql(Ktypeid) + "' ").Tables[0];
        }

        public DataTable GetAtypeZT(string Ktypeid)
        {
            return DbHelperSQL.Query(" select Etypeid,RightID,RState from Belrator_ARight where RightID='" + EscapeSql(Ktypeid) + "'   ").Tables[0];
        }

        public DataTable GetIfWltAtype(string etypeid, string Ktypeid)
        {
            return DbHelperSQL.Query(" select * from Belrator_ARight where  Etypeid='" + EscapeSql(etypeid) + "' and RightID='" + EscapeSql(Ktypeid) + "' ").Tables[0];
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubling the quotes turns a'b into a''b inside a quoted literal. Null passes
            // through, and string concatenation then adds nothing, giving ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
