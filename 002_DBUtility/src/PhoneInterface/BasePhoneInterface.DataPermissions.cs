using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 数据库基类：资料权限（商品、往来单位、仓库、账户、机构、职员）
    /// </summary>
    public abstract partial class BasePhoneInterface
    {
        /// <summary>
        /// 资料权限标志，由 GetUserPower 设置："1" 全部权限，"0" 只能看授权表中的资料
        /// P 商品 B 往来单位 K 仓库 A 账户 S 机构(门店) E 职员
        /// </summary>
        protected string PNum, BNum, KNum, ANum, SNum, ENum;

        /// <summary>
        /// 获取用户的资料权限，结果写入 PNum、BNum、KNum、ANum、SNum、ENum
        /// </summary>
        protected BCWUser GetUserPower(string DbName, string LoginID)
        {
            // Fills the protected flag fields read by GetLimitSqlStr(Column, NumName, LoginID), so
            // call this before building filtered SQL.
            return GetUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
        }

        /// <summary>
        /// 获取用户的资料权限。未启用基本信息授权控制（Belrator_Sysdata 的 UserPower 不是"是"）、
        /// 超级用户（Belrator_User.SysType=1），或授权表中有根节点 00000 的全部授权（RState=2）时为 "1"，否则为 "0"
        /// </summary>
        protected BCWUser GetUserPower(string DbName, string LoginID, ref string PNum, ref string BNum, ref string KNum, ref string ANum, ref string SNum, ref string ENum)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ISNULL((SELECT TOP 1 TypeValues FROM Belrator_Sysdata WHERE TypeName='UserPower'),'') UserPower,");
            strSql.Append(" ISNULL((SELECT TOP 1 CAST(SysType AS VARCHAR(10)) FROM Belrator_User WHERE LoginID=@LoginID),'') SysType");
            foreach (string num in new string[] { "PNum", "BNum", "KNum", "ANum", "SNum", "ENum" })
            {
                // One COUNT column per flag, aliased with the flag's name so PowerFlag can read
                // row[num].
                strSql.Append(",(SELECT COUNT(1) FROM " + RightTable(num) + " WHERE Etypeid=@LoginID AND RightID='00000' AND RState='2') " + num);
            }
            SqlParameter[] parameters = { new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = LoginID ?? "" } };
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query(strSql.ToString(), parameters).Tables[0];
            // With no row, every flag becomes "0".
            DataRow row = dt.Rows.Count > 0 ? dt.Rows[0] : null;
            // Full rights apply when the UserPower setting is anything but "是", including missing
            // (''), or when SysType is 1. An unknown LoginID yields SysType '' and falls to the
            // root-grant counts.
            bool all = row != null && (row["UserPower"].ToString() != "是" || row["SysType"].ToString() == "1");
            PNum = PowerFlag(row, "PNum", all);
            BNum = PowerFlag(row, "BNum", all);
            KNum = PowerFlag(row, "KNum", all);
            ANum = PowerFlag(row, "ANum", all);
            SNum = PowerFlag(row, "SNum", all);
            ENum = PowerFlag(row, "ENum", all);
            return new BCWUser { LoginID = LoginID, PNum = PNum, BNum = BNum, KNum = KNum, ANum = ANum, SNum = SNum, ENum = ENum };
        }

        private static string PowerFlag(DataRow row, string num, bool all)
        {
            // For example, all=false with a PNum root-grant count of 2 gives "1", and a count of 0
            // gives "0".
            return all || (row != null && Convert.ToInt32(row[num]) > 0) ? "1" : "0";
        }

        /// <summary>
        /// 权限标志对应的授权表
        /// </summary>
        private static string RightTable(string NumName)
        {
            switch (NumName)
            {
                case "PNum": return "Belrator_PRight";
                case "BNum": return "Belrator_BRight";
                case "KNum": return "Belrator_KRight";
                case "ANum": return "Belrator_ARight";
                case "SNum": return "Belrator_SRight";
                case "ENum": return "Belrator_ERight";
                default: throw new ArgumentException("未知的权限类别：" + NumName, "NumName");
            }
        }

        /// <summary>
        /// 权限过滤（放在 FROM/JOIN 之后）：NumValue 为 "1" 时返回空串，否则返回与授权表的 INNER JOIN，
        /// 只保留 Column 在该用户授权表中的行
        /// </summary>
        protected string GetLimitSqlStr(string NumValue, string NumName, string Column, string LoginID)
        {
            if (NumValue == "1")
            {
                return "";
            }
            // The column, with non-word characters removed, is part of the alias so that two joins
            // on the same right table don't clash. For example, PNum with "p.PtypeID" gives
            // LmtPNumpPtypeID.
            string alias = "Lmt" + NumName + Regex.Replace(Column, @"\W", "");
            // Quotes in LoginID are doubled for the SQL literal. Column is inserted as given.
            return " INNER JOIN " + RightTable(NumName) + " " + alias + " ON " + alias + ".RightID=" + Column.Trim() + " AND " + alias + ".Etypeid='" + (LoginID ?? "").Replace("'", "''") + "' ";
        }

        /// <summary>
        /// 权限过滤（放在 WHERE 之后）：按 NumName 对应的权限标志，全部权限时返回空串，
        /// 否则返回 " AND Column IN (授权表中该用户的资料)"
        /// </summary>
        protected string GetLimitSqlStr(string Column, string NumName, string LoginID)
        {
            string NumValue;
            switch (NumName)
            {
                case "PNum": NumValue = PNum; break;
                case "BNum": NumValue = BNum; break;
                case "KNum": NumValue = KNum; break;
                case "ANum": NumValue = ANum; break;
                case "SNum": NumValue = SNum; break;
                // Any other NumName, including "ENum", reads ENum. RightTable still throws for
                // unknown names unless that flag is "1".
                default: NumValue = ENum; break;
            }
            if (NumValue == "1")
            {
                return "";
            }
            return " AND " + Column.Trim() + " IN (SELECT RightID FROM " + RightTable(NumName) + " WHERE Etypeid='" + (LoginID ?? "").Replace("'", "''") + "') ";
        }

        /// <summary>
        /// 逗号分隔的编号转为 " AND (Column LIKE '编号%' OR ...)"，编号为空时返回空串（含下级）
        /// </summary>
        protected string StrConverToWhereLikes(string Column, string IDList)
        {
            return StrConverToWhereLikes("AND", Column, IDList);
        }

        /// <summary>
        /// 同上，Connector 为条件前的连接词（"AND"、"OR" 或 "" 表示不加）
        /// </summary>
        protected string StrConverToWhereLikes(string Connector, string Column, string IDList)
        {
            StringBuilder likes = new StringBuilder();
            foreach (string item in (IDList ?? "").Split(','))
            {
                string id = item.Trim();
                if (id.Length == 0)
                {
                    continue;
                }
                // Blank items are skipped, so "01, ,02" gives "Col LIKE '01%' OR Col LIKE '02%'".
                likes.Append(likes.Length == 0 ? "" : " OR ");
                likes.Append(Column + " LIKE '" + id.Replace("'", "''") + "%'");
            }
            if (likes.Length == 0)
            {
                return "";
            }
            return " " + Connector + " (" + likes + ") ";
        }
    }
}
