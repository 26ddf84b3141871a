/*
 * Adds a member card and records a card top-up through stored procedures on the database chosen by
 * DbName. InsertVipCard maps an InsertVip object onto the parameter set of FN_FZSetVipCard, reads
 * the first cell it returns as the result, and then stores an optional Base64 photo under the card
 * number. VipCardRecharge first asks FN_VchNumber_Get for a voucher number and then passes it,
 * together with the payment details, to FZCardsFillMoneyPro. Both methods override base-class
 * methods of the same name and inherit everything else from FZNetII97.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
namespace DBUtility.PhoneInterface
{
    class FZNetII98 : FZNetII97
    { 

        /// <summary>
        /// 新增会员卡
        /// </summary>
        /// <param name="DbName">数据库名</param>
        /// <param name="back">会员资料</param>
        /// <returns>新卡结果，卡号重复时返回提示，出错返回-1</returns>
        public override string InsertVipCard(string DbName, InsertVip back)
        {
            // The outer try turns any exception into the return value "-1". That includes
            // int.Parse failing on a non-numeric first cell and a malformed Base64 photo.
            try
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                DataTable value = new DataTable();

                // CardId is sent as "0". The fixed values below (zero totals, empty Custom fields,
                // State "1", empty or zero child and profile fields) fill the keys that the
                // InsertVip object does not supply.
                dictionary["CardId"] = "0";
                dictionary["HolderName"] = back.Person;
                dictionary["HolderTel"] = back.Mobile;
                dictionary["Birthday"] = back.Birthday;
                dictionary["HolderID"] = back.IDCard;
                // An empty BeginDate falls back to today's date as yyyy-MM-dd. On validDate, an
                // empty EndDate falls back to 2099-01-01, the same value SaveMoneyvalidDate always
                // gets.
                dictionary["HandOutDate"] = string.IsNullOrEmpty(back.BeginDate) ? DateTime.Now.ToString("yyyy-MM-dd") : back.BeginDate;
                dictionary["Email"] = back.Email;
                dictionary["sex"] = back.SexType;
                dictionary["HolderAdd"] = back.Address;
                dictionary["Holderwork"] = back.Company;
                dictionary["Comment"] = back.Comment;
                dictionary["AllConsume"] = "0";
                dictionary["AllIntegral"] = "0";
                dictionary["LJXFJFJE"] = "0";
                dictionary["isover"] = "0";
                // The password is passed through FZNetII66.SysPassWord with a second argument of 1
                // before it goes to the procedure.
                dictionary["PassWord"] = FZNetII66.SysPassWord(back.PWD, 1);
                dictionary["Custom1"] = "";
                dictionary["Custom2"] = "";
                dictionary["Custom3"] = "";
                dictionary["Custom4"] = "";
                dictionary["Custom5"] = "";
                dictionary["BranchID"] = back.STypeID;
                dictionary["CardNo"] = back.CardNO;
                dictionary["Typeid"] = back.CardTypeID;
                dictionary["makeDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                dictionary["State"] = "1";
                dictionary["SaveMoneyvalidDate"] = "2099-01-01";
                dictionary["validDate"] = string.IsNullOrEmpty(back.EndDate) ? "2099-01-01" : back.EndDate;
                // HolderPY is derived from the holder name by GetChineseSpell.Convert, so it
                // follows whatever Person holds, including null.
                dictionary["HolderPY"] = GetChineseSpell.Convert(back.Person);
                dictionary["UndoIntegral"] = "0";
                dictionary["BirthType"] = "0";
                dictionary["VipRefID"] = "0";
                dictionary["ifstopvipref"] = "1";
                dictionary["etypeid"] = "";
                dictionary["shopid"] = "0";
                dictionary["Handoutdatetime"] = "";
                dictionary["bbbirthday"] = "";
                dictionary["bbsex"] = "0";
                dictionary["bbfullname"] = "";
                dictionary["name"] = "";
                dictionary["shengxiao"] = "0";
                dictionary["height"] = "0";
                dictionary["weight"] = "0";
                dictionary["milk"] = "";
                dictionary["diapers"] = "";
                dictionary["Commonbrand"] = "";
                dictionary["lovecolor"] = "";
                dictionary["mmheight"] = "0";
                dictionary["mmweight"] = "0";
                dictionary["bodytype"] = "";
                dictionary["BuyType"] = "";
                dictionary["saletype"] = "0";
                dictionary["edd"] = "";
                dictionary["guoming"] = "";
                dictionary["ptypeids"] = "";
                dictionary["days"] = "";
                dictionary["memos"] = "";
                dictionary["YearIniMoney"] = "0";
                // A failure inside the procedure call is swallowed here and leaves value as the
                // empty table created above. That case therefore ends in the duplicate-card
                // message below rather than "-1".
                try
                {
                    value = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", value, dictionary).Copy();
                }
                catch
                {
                }
                string result = "";
                if (value.Rows.Count > 0)
                {
                    // The procedure's answer is the trimmed first cell of the first row. -9 means
                    // the card number already exists; any other number is returned to the caller
                    // as the new card's result.
                    result = value.Rows[0][0].ToString().Trim();
                    if (int.Parse(result) == -9)
                    {
                        return "卡号已存在！";
                    }
                    // The photo is written only after the card row succeeds. The decoded bytes are
                    // read back whole through a MemoryStream, which yields the same array, and go
                    // in as @image. The card number is inlined with single quotes doubled, so
                    // O'Neil becomes O''Neil.
                    if (!string.IsNullOrEmpty(back.Graph))
                    {
                        byte[] graph = System.Convert.FromBase64String(back.Graph);
                        MemoryStream stream = new MemoryStream(graph);
                        graph = new BinaryReader(stream).ReadBytes(System.Convert.ToInt32(stream.Length));
                        string sql = "  insert into VipCardsGraph(CardNo,Graph) values('" + (back.CardNO ?? "").Replace("'", "''") + "',@image ) ";
                        DBManager.SQLDBManger.getDbHelper(DbName).Writre(sql, graph);
                    }
                }
                // result is still empty only when no row came back. This happens, for example,
                // after a swallowed procedure failure, and it is reported with the same
                // duplicate-card message.
                if (result.Trim() == "")
                {
                    return "卡号已存在！";
                }
                // The table is disposed only on this path; the early returns and the catch leave
                // it to the garbage collector.
                value.Dispose();
                return result;
            }
            catch
            {
            }
            return "-1";
        }

        /// <summary>
        /// 会员卡充值 2016年8月25日02:15:20
        /// </summary>
        /// <param name="CardNO">会员卡号</param>
        /// <param name="STypeID_">门店ID</param>
        /// <param name="ETypeID_">经办人id</param>
        /// <param name="PayAtypeID_">1现金</param>
        /// <param name="PayMoney">充值金额</param>
        /// <param name="Preferential">优免金额</param>
        /// <param name="Comment">备注</param>
        /// <param name="LoginID">登录者Id</param>
        /// <param name="BillCode">单据号</param>
        public override string VipCardRecharge(string DbName, string CardNO, string ETypeID_, string STypeID_, string PayAtypeID_, string PayMoney, string Preferential, string Comment, string LoginID, string BillCode)
        {
            // FN_VchNumber_Get is called with today's date and empty branch and PC names, and it
            // writes the voucher number into the output variable @p6. The trailing select returns
            // that number as the first cell read below. There is no catch, so an empty result
            // makes Rows[0] throw to the caller.
            string strsql1 = "declare @p6 nvarchar(4000)  set @p6 = N''  exec FN_VchNumber_Get @VchType = 125,@Date = N'" + DateTime.Now.ToString("yyyy-MM-dd") + "',@BranchId = N'',@PCName = N'',@IsMustNoSame = 1,@Number = @p6 output select @p6";
            DataTable div = DBManager.SQLDBManger.getDbHelper(DbName).Query(strsql1).Tables[0];
            // A missing discount amount is sent as "0" instead of an empty string.
            Preferential = string.IsNullOrEmpty(Preferential) ? "0" : Preferential;
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            DataTable value = new DataTable();

            dictionary["DateTime"] = DateTime.Now.ToString("yyyy-MM-dd");
            dictionary["CardId"] = CardNO;
            dictionary["Etypeid"] = ETypeID_;
            dictionary["Atypeid"] = PayAtypeID_;
            dictionary["BranchId"] = STypeID_;
            dictionary["FillMoney"] = PayMoney;
            // This subtracts 621355968000000000, the tick count of 1970-01-01, from the UTC ticks
            // and divides by 10,000,000 ticks per second, giving Unix seconds. For example,
            // 621355968000000000 plus 15,000,000,000 ticks gives 1500. JMVchcode repeats this with
            // a second clock read, so the two values can differ by a second.
            dictionary["TVchcode"] = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000;
            dictionary["Comment"] = Comment;
            dictionary["IfTrans"] = "0";
            // The operator is taken from ETypeID_, the handler id, not from LoginID.
            dictionary["OperatorId"] = ETypeID_;
            dictionary["strNumber"] = div.Rows[0][0].ToString();
            dictionary["YHTotal"] = Preferential;
            dictionary["cash"] = "1"; 
            dictionary["shopid"] = ""; 
            dictionary["deskid"] = 0;
            dictionary["JMVchcode"] = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000;
            dictionary["PayTypeids"] = "0,"; 
            dictionary["zsjf"] =0;
            // Exceptions from the procedure reach the caller unchanged. When the procedure
            // returns, the method answers "true" without looking at the copied table.
            value = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_cz("FZCardsFillMoneyPro", value, dictionary).Copy();

            return "true";
        }
    }


}
