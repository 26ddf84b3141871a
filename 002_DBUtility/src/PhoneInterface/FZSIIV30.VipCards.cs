/*
 * Builds and runs SQL Server queries and stored-procedure calls for member cards (search,
 * birthdays, consumption and recharge history, recharging, creating a card) and for stock and
 * purchase-order reports, returning DataTables or status strings. Most methods start from fixed
 * SQL text and append optional filter fragments. Caller values are passed through EscapeSql or
 * ToSqlInList before being embedded. The finished text goes to the helper returned by
 * SQLDBManger.getDbHelper for the named database. The report methods call GetUserPower before any
 * GetLimitSqlStr call that passes the inherited PNum, SNum, KNum or BNum values, so that call
 * order must be kept.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using DBUtility.DBManager;
using Model.JsonClass;
using Model;

namespace DBUtility.PhoneInterface
{
    internal partial class FZSIIV30 : DBUtility.PhoneInterface.BasePhoneInterface
    {
        /// <summary>
        /// 获取会员资料
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="VipCardCode">会员卡号</param>
        /// <param name="VipCardName">会员姓名</param>
        /// <param name="VipCardPhone">会员电话</param>
        /// <param name="BeginDate">发卡开始日期</param>
        /// <param name="EndDate">发卡结束日期</param>
        /// <param name="STypeID_">发卡门店</param>
        /// <param name="CardType">卡类型</param>
        /// <param name="CardZT">卡状态</param>
        /// <returns></returns>
        public DataTable GetVipCard(string DbName, string VipCardCode, string VipCardName, string VipCardPhone,
                                                                                      string BeginDate, string EndDate, string STypeID_, string CardType,string CardZT)
        {
            // sql_table receives this empty table and returns the filled one, which replaces dt.
            DataTable dt = new DataTable();
            StringBuilder strsql = new StringBuilder();
            // Each fragment added below begins with "AND", so the whole string can be appended
            // directly after the fixed WHERE clause built later.
            string WhereSql = string.Empty;
            //会员卡号
            if (!string.IsNullOrEmpty(VipCardCode))
            {
                // The card-number box also matches phone numbers, so an input of "138" returns
                // cards whose number or phone contains 138. ISNULL lets a null CardNo compare as
                // empty. A null HolderTel makes its LIKE unknown, so only the card-number side can
                // match for that row.
                WhereSql += "AND ( ISNULL(VS.CardNo,'') like '%" + EscapeSql(VipCardCode) + "%' or   Vs.HolderTel like '%" + EscapeSql(VipCardCode) + "%' ) ";
            }
            //会员姓名
            if (!string.IsNullOrEmpty(VipCardName))
            {
                WhereSql += "AND ISNULL(VS.HolderName,'') like  '%" + EscapeSql(VipCardName) + "%' ";
            }
            //会员电话
            if (!string.IsNullOrEmpty(VipCardPhone))
            {
                WhereSql += "AND Vs.HolderTel like '%" + EscapeSql(VipCardPhone) + "%' ";
            }
            //发卡开始日期
            if (!string.IsNullOrEmpty(BeginDate))
            {
                // Both date bounds are inclusive and compare HandOutDate with the text exactly as
                // the caller sent it.
                WhereSql += "AND vs.HandOutDate >= '" + EscapeSql(BeginDate) + "' ";
            }
            //发卡结束日期
            if (!string.IsNullOrEmpty(EndDate))
            {
                WhereSql += "AND vs.HandOutDate <= '" + EscapeSql(EndDate) + "' ";
            }
            //发卡状态
            if (!string.IsNullOrEmpty(CardZT))
            {
                // CardState is matched exactly against codes such as '0', '2' and '3', which the
                // select list below turns into labels.
                WhereSql += "AND vs.CardState= '" + EscapeSql(CardZT) + "' ";
            }
            //卡类型
            if (!string.IsNullOrEmpty(CardType))
            {
                WhereSql += "AND  vs.CardTypeID= '" + EscapeSql(CardType) + "' ";
            }
            //发卡门店
            if (!string.IsNullOrEmpty(STypeID_))
            {
                // The store filter accepts a comma-separated list, for example "01,'02'" becomes
                // IN ('01','02'). It filters on the card type's BranchID, not on the department
                // that issued the card.
                WhereSql += " AND  vt.BranchID in  (" + ToSqlInList(STypeID_) + ") ";
            }

            // The first Discount column is a rate. For type '2' it is pricetypeid/100, so 85 gives
            // 0.8500. For other types it is Discount/100.
            strsql.Append("  SELECT   CASE WHEN vt.TYPE='2' THEN     CAST(CAST(   vt.pricetypeid AS DECIMAL(10,4))/100 AS DECIMAL(10,4))   ELSE  CAST(vt.Discount/100 AS DECIMAL(10,4))  END  Discount , vs.HandOutDate CardActivateDate,VS.Birthday Birthday,VS.HolderTel VipCardPhone,VT.Discount Discount,VT.BranchID  STypeID_,  Branch.FullName STypeName, cast(vs.UndoIntegral as Float) as UndoIntegral,vs.SaveMoney,vs.CardNo AS VipCardCode,vs.CardID,vt.Name AS TypeName, vs.HolderName AS BName,   ");
            // State labels: '0' is shown as disabled, '2' as reported lost, '3' as voided, and any
            // other value as enabled. LjJf is AllIntegral rendered as text through decimal(18,8).
            strsql.Append("  CASE WHEN CardState='0' THEN '停用' WHEN CardState='2' THEN '挂失' WHEN CardState='3' THEN '作废' ELSE '启用' END AS Deleted,'' FullName,Cast(Cast( vs.AllIntegral as decimal(18,8)) as varchar(20))   AS LjJf,  vs.CardState,   ");
            // LjTotal drops decimals for whole amounts and keeps two otherwise. A total of 120.00
            // becomes "120", and 120.5 becomes "120.50".
            strsql.Append("  CASE WHEN Cast( vs.AllConsume as int)= vs.AllConsume THEN Cast(Cast(vs.AllConsume as decimal(18,0)) as varchar(20))  ");
            // FullName, BeginMoney and BeginCent are constant empty-string columns in every row.
            strsql.Append("  ELSE Cast(Cast( vs.AllConsume as decimal(18,2)) as varchar(20)) END AS LjTotal,ISNULL(VS.Comment,'') AS Comment,'' BeginMoney,'' BeginCent    ");
            // Branch is left-joined, so card types without a matching branch still appear.
            // VipCards is joined by the comma form, and its join condition is the WHERE clause on
            // the next line.
            strsql.Append("  FROM VipCardTypes VT left join Branch on Branch.BranchID=vt.BranchID,VipCards VS   ");
            // Cards with Deleted other than '0' are excluded before any caller filter applies.
            strsql.Append("  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0' ");
            strsql.Append(" " + WhereSql + "  ");
            // The query has no paging or ORDER BY, so every matching card is returned in the order
            // the server chooses.
            dt = SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// Filters cards by birthday month and day, optionally limited to the issuing departments.
        /// Unlike GetVipCard, its string arguments must not be null, because each one is trimmed.
        /// </summary>
        public override DataTable GetVipCardBirthday(string DbName, string STypeID_, string BeginDate, string EndDate)
        {
            DataTable dt = new DataTable();
            string sql = "";
            string WhereSql = string.Empty;
            if (BeginDate.Trim().Length > 0)
            {
                // substring(Birthday,6,11) takes the text from the sixth character onward. For a
                // 'yyyy-MM-dd' birthday this is 'MM-dd', so the bounds are expected in that form,
                // for example '05-01' to '05-31'. A range that crosses the year end, such as
                // '12-20' to '01-10', matches nothing, because both conditions must hold.
                sql += "    and substring(Birthday,6,11)>='" + EscapeSql(BeginDate) + "' ";
            }
            if (EndDate.Trim().Length > 0)
            {
                sql += "    and substring(Birthday,6,11)<='" + EscapeSql(EndDate) + "' ";
            }
            // This method filters on HandOutDept (the issuing department), while GetVipCard
            // filters on the card type's BranchID.
            if (STypeID_.Trim().Length > 0)
            {
                //替换门店ID
                sql += "  and VipCards.HandOutDept in ( " + ToSqlInList(STypeID_) + ") ";
            }
            // Despite its name, WhereSql holds the complete statement. "where 1=1" lets every
            // optional fragment start with "and". Cards whose birthMD is empty are excluded, and
            // so are cards where it is NULL, because <> against NULL is not true.
            WhereSql = " select CardNo VipCardCode,HandOutDate CardActivateDate,HolderName VipCardName,HolderTel VipCardPhone,  CardTypeID CardType,CardState CardState,HolderAdd CardholderAddress,HolderID CardholderID,Birthday Birthday, Holderwork CardholderOrganization   from VipCards  left join  VipCardTypes on vipcards.CardTypeID =VipCardTypes.OrderID     where 1=1  and  VipCards.birthMD<>''  " + sql;

            dt = SQLDBManger.getDbHelper(DbName).sql_table(WhereSql.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// 消费记录
        /// </summary>
        public override DataTable GetVipCardConsumption(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate,string CardType,string VipCardName,string VipCardPhone)
        {
            // Combines two bill sources for cards with vipCardID above zero: ordinary bills from
            // Dlyndx/dlydata and POS receipts from PosRetailBill/PosRetailBillDetail. One filter
            // fragment is applied to both.
            DataTable dt = new DataTable();
            string sql = "";
            string WhereSql = "";

            if (!string.IsNullOrEmpty(VipCardCode))
            {
                WhereSql += " and d.cardno like '%" + EscapeSql(VipCardCode) + "%' ";
            }
            if (!string.IsNullOrEmpty(VipCardName))
            {
                WhereSql += " and d.HolderName like '%" + EscapeSql(VipCardName) + "%'  ";
            }
            if (!string.IsNullOrEmpty(VipCardPhone))
            {
                WhereSql += " and d.HolderTel like '%" + EscapeSql(VipCardPhone) + "%'  ";
            }
            if (!string.IsNullOrEmpty(CardType))
            {
                WhereSql += " and d.CardTypeID='" + EscapeSql(CardType) + "'  ";
            }
            // The date filter is added only when both dates are given; a single date is ignored.
            // CONVERT style 20 cut to 10 characters gives 'yyyy-MM-dd', so whole days are compared
            // as text and both ends are inclusive.
            if (!string.IsNullOrEmpty(StratDate) && !string.IsNullOrEmpty(EndDate))
            {
                WhereSql += " and CONVERT(varchar(10), b.Date, 20)  between '" + EscapeSql(StratDate) + "' and '" + EscapeSql(EndDate) + "' ";
            }

            // The first branch takes bill names from vchtype. The POS branch uses BillTypeID 0 and
            // a fixed name for POS receipt sales. Qty and Total are absolute values, so returns
            // show as positive. Replace("Date", "BillDate") turns b.Date into b.BillDate so the
            // shared fragment fits PosRetailBill. It rewrites every occurrence of "Date" in the
            // fragment.
            sql = "  select b.vchcode BillID,b.VchType BillTypeID,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName, b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype left join VipCardTypes bb on d.CardTypeID=bb.OrderID  where  b.vipCardID>0 " + WhereSql + "  UNION ALL  select b.vchcode BillID,0 BillTypeID,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName, b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.BillDate,121) as BillDate,    'POS小票销售出库' as BillName,b.vchnumber as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,''as comment    from PosRetailBill b    left join VipCards d on b.vipcardid=d.cardid  left join VipCardTypes bb on d.CardTypeID=bb.OrderID   join (select sum(qty)as qty,sum(retailtotal) as total,vchcode from PosRetailBillDetail group by vchcode) f on b.vchcode=f.vchcode  where 1=1 and  b.vipCardID>0 " + WhereSql.Replace("Date", "BillDate");
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// 充值记录
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="VipCardCode"></param>
        /// <param name="LoginId"></param>
        /// <param name="StratDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="CountNub"></param>
        /// <returns></returns>
        public override DataTable GetVipCardRecharge(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CountNub)
        {
            // Builds the recharge history of one card within a fill-time range. The total column
            // is a running balance: current SaveMoney minus all later fills (higher OrderId) on
            // the same card. With SaveMoney 300 and fills of 100 (OrderId 1) and 200 (OrderId 2),
            // row 2 shows 300 and row 1 shows 100. Both dates are always inserted, and an empty
            // value is placed into the BETWEEN as ''.
            string sql = string.Format(@"
                                            SELECT  v.CardNo ,
                                                    t.Name TYpeName ,
                                                    CONVERT(VARCHAR(10), a.FillTime, 121) Data ,
                                                    A.FillMoney ,
                                                    v.SaveMoney - ( SELECT  ISNULL(SUM(A1.FillMoney), 0)
                                                                    FROM    CardFillList A1
                                                                    WHERE   A1.OrderId > A.OrderId
                                                                            AND a.CardId = a1.CardId
                                                                  ) AS total,
                                                    a.Comment
                                            FROM    dbo.CardFillList A
                                                    INNER JOIN VipCards v ON a.CardId = v.CardID
                                                    LEFT JOIN VipCardTypes t ON t.OrderID = v.CardTypeID
                                            WHERE  v.CardNo='{0}' --AND a.FillType = '1'
                                                    --AND v.cardstate != 0
                                                    AND CONVERT(varchar(10), a.FILLTIME, 20)  between '{1}' and '{2}' ", EscapeSql(VipCardCode), EscapeSql(StratDate), EscapeSql(EndDate));

            // Sql_table receives a paging flag, a start index taken from CountNub, and a fixed
            // page length of 50.
            Dictionary<string, object> Pargars = new Dictionary<string, object>();
            Pargars.Add("isNeedPaging", true);
            Pargars.Add("startIndex", CountNub);
            Pargars.Add("pageLength", 50);

            DataTable dt = SQLDBManger.getDbHelper(DbName).Sql_table(sql, Pargars);
            return dt;
        }
        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="CardNO"></param>
        /// <param name="ETypeID_"></param>
        /// <param name="STypeID_"></param>
        /// <param name="PayAtypeID_"></param>
        /// <param name="PayMoney"></param>
        /// <param name="Preferential"></param>
        /// <param name="Comment"></param>
        /// <param name="LoginID"></param>
        /// <param name="BillCode"></param>
        /// <returns></returns>
        public override string VipCardRecharge(string DbName, string CardNO, string ETypeID_, string STypeID_, string PayAtypeID_, string PayMoney, string Preferential,
                                                                              string Comment, string LoginID, string BillCode)
        {

            // Obtains the next voucher number from FZGetVchNumber for today's date through the @p5
            // output parameter, then selects it so it arrives as the first cell of the first
            // table.
            string CmdTxt = "declare @p5 varchar(50) set @p5 = '0' exec FZGetVchNumber; 1 2,125,'" + DateTime.Now.ToString("yyyy-MM-dd") + "','',@p5 output select @p5";
            DataTable drTemp = SQLDBManger.getDbHelper(DbName).Query(CmdTxt).Tables[0];
            // Left-pads the number to five digits: "7" becomes "000007", and keeping the last five
            // gives "00007". A longer value such as "123456" keeps only "23456".
            string Voucher = "00000" + drTemp.Rows[0][0].ToString();
            Voucher = Voucher.Substring(Voucher.Length - 5, 5);
            // An empty bonus amount is sent as "0" rather than an empty string.
            if (string.IsNullOrEmpty(Preferential))
            {
                Preferential = "0";
            }
            // Produces codes of the form KJPZ-yyyy-MM-dd-00007, and this code is passed to the
            // procedure as strNumber.
            string VchCode = "KJPZ-" + DateTime.Now.ToString("yyyy-MM-dd") + "-" + Voucher;

            Dictionary<string, Object> Parameter = new Dictionary<string, object>();
            DataTable drRTemp = new DataTable();
            Parameter["DateTime"] = DateTime.Now.ToString("yyyy-MM-dd");
            // The procedure's CardId parameter receives the CardNO argument exactly as passed.
            Parameter["CardId"] = CardNO;
            Parameter["Etypeid"] = ETypeID_;
            Parameter["Atypeid"] = PayAtypeID_;
            Parameter["BranchId"] = STypeID_;
            Parameter["FillMoney"] = PayMoney;
            Parameter["TVchcode"] = "0";
            Parameter["Comment"] = Comment;
            Parameter["IfTrans"] = "0";
            // The operator is recorded as the same ETypeID_ that is passed as Etypeid.
            Parameter["OperatorId"] = ETypeID_;
            Parameter["strNumber"] = VchCode;
            Parameter["GiveMoney"] = Preferential;
            Parameter["mode"] = "1";
            // The returned table is copied and not used further. The method returns "true"
            // whenever the procedure call returns, and any exception from it reaches the caller.
            drRTemp = SQLDBManger.getDbHelper(DbName).sql_table_cz("FZCardsFillMoneyPro", drRTemp, Parameter).Copy();
            return "true";
        }

        /// <summary>
        /// Lists stock per leaf product with quantity, second-unit quantity, average cost, cost
        /// total and retail-valued total. It can be limited by store, warehouse, product prefix and
        /// user permissions.
        /// </summary>
        public override DataTable GetLinearList(GetStockReportRootObject json)
        {
            string PowerWhere = string.Empty;
            string SPowerWhere = string.Empty;
            string sql_Join = string.Empty;
            //门店过滤
            string AndSTypeID_ = StrConverToWhereLikes("st.Branchid", json.STypeID_);
            //仓库过滤
            string AndKTypeID_ = StrConverToWhereLikes("GS.KTypeID", json.KTypeID_);
            // Login "00000" skips all permission joins. For any other login, GetUserPower must run
            // first so that the PNum, SNum and KNum values used by GetLimitSqlStr are loaded.
            if (json.LoginID != "00000")
            {
                GetUserPower(json.DbName, json.LoginID);
                PowerWhere = GetLimitSqlStr(PNum, "PNum", "P.typeId", json.LoginID);
                SPowerWhere = GetLimitSqlStr(SNum, "SNum", "st.BranchID", json.LoginID);
                // The warehouse and product permission joins go inside the stock subquery, while
                // the product permission for the outer PType list is added separately through
                // PowerWhere.
                sql_Join = GetLimitSqlStr(KNum, "KNum", "GS.KtypeId", json.LoginID) + GetLimitSqlStr(PNum, "PNum", "GS.PtypeId", json.LoginID);
            }

            string NotZreoStr = "";
            //库存为0的不显示
            if (json.NotZreo == 1)
            {
                // The subquery already drops zero stock rows before summing. This outer filter
                // also removes products with no stock at all, because their joined Qty is NULL and
                // NULL<>'0' is not true.
                NotZreoStr = " and GS.Qty<>'0'  ";
            }
            // Qty1 converts Qty to the second unit by dividing by UnitRate1, so 24 pieces at a
            // rate of 12 gives 2. A zero rate yields '0' instead of dividing. Price is Total/Qty,
            // or '0' when the summed quantity is zero. AveTotal is RetailPrice times Qty.
            string sqlstr = @"SELECT P.UserCode AS PTypeCode,P.TypeID AS PTypeID_,P.ParID AS ParID_,P.sonnum AS Sonnum,p.BarCode,P.FullName AS PTypeName,p.Type PStandard,
                                            P.Unit1 AS Unit, CAST(ISNULL(GS.Qty, '0') AS DECIMAL(18, 8)) Qty,P.Unit2 AS Unit1,
                                            CASE WHEN p.UnitRate1 = 0 THEN '0' ELSE CAST(ISNULL(GS.Qty* (1 / p.UnitRate1),'0') AS DECIMAL(18,8)) END Qty1,
                                            CAST(ISNULL(GS.Price, '0') AS DECIMAL(18, 8)) Price,
                                            CAST(ISNULL(GS.Total, '0') AS DECIMAL(18, 8)) Total,
                                            CAST(ISNULL(p.RetailPrice, '0') AS DECIMAL(18, 8))  RetailPrice,
                                            CAST(ISNULL(p.RetailPrice, 0) * ISNULL(GS.Qty, 0) AS DECIMAL(18, 8)) AveTotal 
                                      FROM  PType P 
                                            " + PowerWhere + @"  
                                            Left Join ( 
                                                    SELECT GS.PTypeID AS PTypeID,ISNULL(SUM(GS.Qty),'0') AS Qty,
                                                            CASE WHEN SUM(GS.Qty) <> 0 THEN ISNULL(SUM(Total) / SUM(GS.Qty), '0') ELSE '0' END AS Price,
                                                            ISNULL(SUM(Total), '0') AS Total  
                                                    From Stock st 
                                                            INNER JOIN GoodsStocks GS  ON GS.ktypeid=st.typeid   
                                                            " + sql_Join + SPowerWhere + @" 
                                                            WHERE  GS.Qty<>0 " + AndKTypeID_ + AndSTypeID_ + @"
                                                    GROUP BY  GS.PTypeID
                                             ) GS On  GS.PTypeID =P.TypeID  
                                       WHERE  P.Deleted='0'  and P.sonnum='0'  " + NotZreoStr;
            // "00000" means all products. Any other value keeps leaf products whose TypeID starts
            // with it, for example "00001" keeps "00001" followed by any characters.
            sqlstr = json.PTypeID_ == "00000" ? sqlstr : sqlstr + " and (P.TypeID like '" + EscapeSql(json.PTypeID_) + "%' and P.sonnum='0' )";
            return SQLDBManger.getDbHelper(json.DbName).QueryTable(sqlstr);

        }

        /// <summary>
        /// 新增会员
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="back"></param>
        /// <returns></returns>
        public override string InsertVipCard(string DbName, InsertVip back)
        {
            // Any exception escaping the inner steps, such as an invalid Base64 photo, lands in
            // the catch below, and the method returns "-1".
            try
            {
                Dictionary<string, object> Parameter = new Dictionary<string, object>();
                DataTable ResultTable = new DataTable();
                Parameter["CardId"] = "0";
                Parameter["HolderName"] = back.Person; //持卡人
                Parameter["HolderTel"] = back.Mobile;//电话
                Parameter["Birthday"] = back.Birthday;//生日
                Parameter["HolderID"] = back.IDCard;//身份证
                // Issue date defaults to today, and validDate below defaults to a fixed far-future
                // date when EndDate is empty.
                Parameter["HandOutDate"] = string.IsNullOrEmpty(back.BeginDate) ? DateTime.Now.ToString("yyyy-MM-dd") : back.BeginDate;//发卡日期
                Parameter["Email"] = back.Email;//邮箱
                Parameter["sex"] = back.SexType;//性别
                Parameter["HolderAdd"] = back.Address;//家庭住址
                Parameter["Holderwork"] = back.Company;//工作单位
                Parameter["Comment"] = back.Comment;//备注
                Parameter["AllConsume"] = "0";//累计消费
                Parameter["AllIntegral"] = "0";//累计积分
                Parameter["LJXFJFJE"] = "0";//累计消费积分金额
                Parameter["isover"] = "0";
                // The password is not stored as given; it is passed through SysPassWord with mode
                // 1 first.
                Parameter["PassWord"] = SysPassWord(back.PWD, 1);
                Parameter["Custom1"] = "";
                Parameter["Custom2"] = "";
                Parameter["Custom3"] = "";
                Parameter["Custom4"] = "";
                Parameter["Custom5"] = "";
                Parameter["BranchID"] = back.STypeID;//发卡部门ID
                Parameter["CardNo"] = back.CardNO; //会员卡号
                Parameter["Typeid"] = back.CardTypeID;//会员卡类型
                Parameter["makeDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                Parameter["State"] = "1";
                Parameter["validDate"] = string.IsNullOrEmpty(back.EndDate) ? "2099-01-01" : back.EndDate;
                // HolderPY is produced from the holder name by GetChineseSpell.Convert.
                Parameter["HolderPY"] = GetChineseSpell.Convert(back.Person);
                Parameter["UndoIntegral"] = "0";
                Parameter["BirthType"] = "0";
                Parameter["etypeid"] = "";
                Parameter["momname"] = "";
                Parameter["expectbornday"] = "";
                Parameter["babyname"] = "";
                Parameter["babybirthday"] = "";
                Parameter["babyBirthType"] = "2";
                // babysex reuses the holder's SexType.
                Parameter["babysex"] = back.SexType;
                Parameter["paperdiaper"] = "";
                Parameter["Milkpowder1"] = "";
                Parameter["Milkpowder2"] = "";
                Parameter["Milkpowder3"] = "";
                Parameter["Milkpowder4"] = "";
                try
                {
                    // A failing procedure call is swallowed here and leaves ResultTable empty,
                    // which sends control to the lookup branch below.
                    ResultTable = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", ResultTable, Parameter).Copy();
                }
                catch
                {
                }
                string ResultCardID = "";

                // The photo is stored under the new card's ID when the procedure returns one, and
                // on the fallback path when it returned no row but a matching card exists.
                if (ResultTable.Rows.Count > 0)
                {
                    // The first cell of the first row is taken as the card ID. A photo is stored
                    // only when that value parses as a positive integer and Graph is non-empty. A
                    // result such as "0" stores no photo but is still returned as the card ID.
                    ResultCardID = ResultTable.Rows[0][0].ToString().Trim();
                    int newCardId;
                    if (int.TryParse(ResultCardID, out newCardId) && newCardId > 0 && !string.IsNullOrEmpty(back.Graph))
                    {
                        SQLDBManger.getDbHelper(DbName).ExecuteSql("  insert into VIPGraph(CardID,Graph) values(@CardID,@image ) ",
                            new SqlParameter("@CardID", ResultCardID), new SqlParameter("@image", SqlDbType.Image) { Value = Convert.FromBase64String(back.Graph) });
                    }
                }
                else
                {
                    // When the procedure returned no row, the card is looked up by card number and
                    // holder name. A match there is treated as the created card.
                    string sql = "  select CardID from VipCards where CardNo='" + EscapeSql(back.CardNO) + "' and HolderName='" + EscapeSql(back.Person) + "' ";
                    DataTable dt = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        ResultCardID = dt.Rows[0][0].ToString();

                        if (!string.IsNullOrEmpty(back.Graph))
                        {
                            //插入图片
                            byte[] imageData = Convert.FromBase64String(back.Graph);
                            System.IO.MemoryStream stream = new MemoryStream(imageData);
                            BinaryReader binaryReader = new BinaryReader(stream);
                            imageData = binaryReader.ReadBytes(Convert.ToInt32(stream.Length));
                            // ResultCardID comes from the lookup just made; the photo bytes go
                            // through Writre as the @image parameter.
                            string imageSql = "  insert into VIPGraph(CardID,Graph) values('" + ResultCardID + "',@image ) ";
                            SQLDBManger.getDbHelper(DbName).Writre(imageSql, imageData);
                        }

                    }
                    else
                    {
                        ResultCardID = "";
                    }
                }
                // An empty ID is returned as a message that the card number already exists. This
                // happens when the procedure returned a blank value, or when it returned nothing
                // and no matching card was found.
                if (ResultCardID.Trim() == "")
                {
                    return "卡号已存在！";
                }

                // ResultTable is disposed only on this successful path.
                ResultTable.Dispose();
                return ResultCardID;
            }
            catch
            {
            }
            // Reached only after an exception in the outer try.
            return "-1";
        }


        #region 进销存统计

        /// <summary>
        /// 查询进货指标与完成情况统计表.
        /// </summary>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="SumDt">合计数据表</param>
        /// <returns>datatabel</returns>
        public override System.Data.DataTable GetSaleOrderPTypeSumReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate,
                                                                              string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt)
        {
            //权限过滤
            GetUserPower(DbName, LoginID);

            // JHSql collects the order-level filters: delivery date range, employee, BType and
            // store. It is inserted into the order subquery only.
            string JHSql = "";
            if (!string.IsNullOrEmpty(JHBeginDate))//交货开始日期
            {
                JHSql += " AND dx.ToDate >= '" + EscapeSql(JHBeginDate) + "' ";
            }
            if (!string.IsNullOrEmpty(JHEndDate))//交货结束日期
            {
                JHSql += " AND dx.ToDate <= '" + EscapeSql(JHEndDate) + "' ";
            }
            if (!string.IsNullOrEmpty(ETypeID_))
            {
                JHSql += " AND d.EtypeId = '" + EscapeSql(ETypeID_) + "' ";
            }
            if (!string.IsNullOrEmpty(BTypeID_))
            {
                JHSql += " AND d.BtypeId = '" + EscapeSql(BTypeID_) + "' ";
            }

            JHSql += StrConverToWhereLikes("d.Branchid", STypeID_);


            // Lists the direct children of PTypeID_ (ParID = PTypeID_), or PTypeID_ itself when it
            // is a leaf. Order figures come from VchType 8 orders in the date range, grouped by
            // the first len(PTypeID_)+j characters of ptypeid, so descendants roll up to child
            // level. With "00001" and j = 5, ids are cut to 10 characters. Because 0 is inlined
            // into "0 = 1", every branch of the qty2 CASE yields Toqty. qty3 is the shortfall
            // qty1-qty2, floored at 0. CompleteRate divides by NULL when qty1 is 0, so 150 of 200
            // gives 75.00 and 0 ordered gives NULL.
            string CmdText = @"SELECT  p.typeid AS ptypeid,p.SonNum,d.qty1 OrderQty,d.qty2 OrderToQty,d.Total OrderTotal, isnull(NotToQty,0) NotToQty,
                                            CASE WHEN ( ( d.qty2 - d.qty1 ) >= 0 ) THEN 0  ELSE d.qty1 - d.qty2 END AS qty3 ,G.qty AS Stockqty,CosTTotal StockTotal, 
                                            CAST(d.qty2/(CASE d.qty1 WHEN 0 THEN NULL ELSE d.qty1 END)*100 as dec(18,2)) CompleteRate,p.Unit1 Unit,p.FullName PFullName,p.UserCode PUserCode 
                                    FROM   PType P
                                                " + GetLimitSqlStr(PNum, "PNum", "P.typeId", LoginID) + @"
                                                LEFT JOIN ( 
                                                               SELECT  SUBSTRING(Ptypeid,1,len('" + EscapeSql(PTypeID_) + "')+" + j + @") AS PtypeID,SUM(qty1) AS qty1,  sum(NotToQty) NotToQty,
                                                                        SUM(qty2) AS qty2,SUM(total) AS total 
                                                               FROM ( 
                                                                            SELECT  d.ptypeid,SUM(dxDetail.Qty) AS [Qty1],  SUM(CASE dx.isover WHEN 0 THEN dxDetail.Toqty  ELSE  ( CASE WHEN dxDetail.qty < dxDetail.toqty THEN dxDetail.toqty ELSE 
                                                                                        CASE WHEN " + 0 + @" = 1 then dxDetail.qty ELSE dxDetail.toqty END  END )  END ) AS qty2, 
                                                                                        SUM(dxDetail.bargaintotal) AS total,dx.vchtype,SUM (CASE WHEN dxDetail.qty-dxDetail.toqty<0 THEN 0 ELSE dxDetail.qty-dxDetail.toqty END) NotToQty 
                                                                            FROM   BakDlyOrder d 
                                                                                      INNER  JOIN dlyndxorder dx ON d.Vchcode = dx.Vchcode  
                                                                                      INNER  JOIN bakdlyOrderDetail dxDetail ON dxDetail.DlyOrder=d.DlyOrder 
                                                                                      " + GetLimitSqlStr(PNum, "PNum", "d.PtypeId", LoginID) + GetLimitSqlStr(KNum, "KNum", "d.KtypeId", LoginID) + GetLimitSqlStr(BNum, "BNum", "d.BtypeId", LoginID) + GetLimitSqlStr(SNum, "SNum", "d.BranchId", LoginID) + @"
                                                                            WHERE dx.VchType=8 AND  dx.Date BETWEEN '" + EscapeSql(BeginDate) + "' AND '" + EscapeSql(EndDate) + @"' 
                                                                                    " + JHSql + @"
                                                                                    AND dx.KtypeId like '" + EscapeSql(KTypeID_) + @"%'
                                                                            GROUP BY d.ptypeid,dx.VchType
                                                ) T   GROUP BY SUBSTRING(Ptypeid,1,len('" + EscapeSql(PTypeID_) + "')+" + j + @")   ) d ON d.ptypeid = p.typeid  
                                               LEFT JOIN (
                                                        SELECT  SUBSTRING(ptypeid, 1, len('" + EscapeSql(PTypeID_) + "')+" + j + @") AS ptypeid, 
                                                                SUM(Qty) qty, SUM(Total) AS CostTotal 
                                                      FROM GoodsStocks g
                                                                  INNER  JOIN  stock s ON  g.ktypeid = s.typeid   
                                                                  " + GetLimitSqlStr(PNum, "PNum", "g.PTypeID", LoginID) + GetLimitSqlStr(KNum, "KNum", "g.KtypeId", LoginID) + GetLimitSqlStr(SNum, "SNum", "s.BranchID", LoginID) + @"
                                                       WHERE EXISTS ( SELECT 1  FROM   dbo.Ptype FilterP  WHERE  g.PtypeId = FilterP.TypeId ) 
                                                             " + StrConverToWhereLikes("s.BranchID", STypeID_) + StrConverToWhereLikes("s.typeId", KTypeID_) + @"
                                                     GROUP BY SUBSTRING(ptypeid, 1, len('" + EscapeSql(PTypeID_) + "')+" + j + @") 
                                            ) G ON p.Typeid = G.Ptypeid 
                               WHERE  P.Deleted='0' and (P.ParID ='" + EscapeSql(PTypeID_) + "' Or (P.TypeID='" + EscapeSql(PTypeID_) + "' and P.sonnum='0'))   ";
            // Keeps rows with ordered quantity above zero. Products with no orders have NULL qty1
            // and are dropped as well.
            if (NotZreo == 1)
            {
                CmdText += @"  AND  d.qty1>0  ";
            }
            DbHelperSQL helper = SQLDBManger.getDbHelper(DbName);
            // The totals query wraps the exact row query as a derived table, so SumDt sums the
            // same rows that are returned. It runs as a separate query before the row query.
            string CmdTextCount = string.Format(@"SELECT sum(NotToQty) sumNotToQty, SUM(OrderQty)sumOrderQty, SUM(OrderToQty) sumOrderToQty, SUM(OrderTotal) sumOrderTotal, SUM(StockTotal) sumStockTotal, SUM(StockQty) SumStockQty   FROM( {0} ) M", CmdText);
            SumDt = helper.QueryTable(CmdTextCount);
            return helper.QueryTable(CmdText);
        }

        /// <summary>
        /// 查询进货指标与完成情况统计表明细
        /// </summary>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="SumDt">合计数据表</param>
        /// <returns>datatabel</returns>
        public override System.Data.DataTable GetSaleOrderPTypeDetailReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate,
                                                                            string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt)
        {
            //权限过滤
            GetUserPower(DbName, LoginID);
            // Same purchase-order report as the summary, but broken down per leaf product, colour
            // and size, with stock taken from Goodsstockdetail.
            string JHSql = "";
            if (!string.IsNullOrEmpty(JHBeginDate))//交货开始日期
            {
                JHSql += " AND dx.ToDate >= '" + EscapeSql(JHBeginDate) + "' ";
            }

            if (!string.IsNullOrEmpty(JHEndDate))//交货结束日期
            {
                JHSql += " AND dx.ToDate <= '" + EscapeSql(JHEndDate) + "' ";
            }
            if (!string.IsNullOrEmpty(ETypeID_))
            {
                JHSql += " AND d.EtypeId = '" + EscapeSql(ETypeID_) + "' ";
            }
            if (!string.IsNullOrEmpty(BTypeID_))
            {
                JHSql += " AND d.BtypeId = '" + EscapeSql(BTypeID_) + "' ";
            }
            // Unless PTypeID_ is "00000", the product list is limited to products whose ParID or
            // TypeID starts with it.
            string WhereSql = PTypeID_ != "00000" ? " AND  (Pa.ParID  LIKE '" + EscapeSql(PTypeID_) + "%' Or Pa.TypeID LIKE '" + EscapeSql(PTypeID_) + "%' )" : "";

            // p lists every leaf product with each of its colours and sizes. Order and stock rows
            // join on product, size and colour together. Unlike the summary, qty3 here is
            // qty1-qty2 without a floor, so over-delivery gives a negative value. The order total
            // is 0 when the summed quantity is 0. Stock is limited to warehouses whose ParID
            // starts with KTypeID_, or leaf warehouses whose TypeID does.
            string CmdText = @"SELECT   p.ptypeid AS ptypeid,ISNULL(qty1, 0) AS  OrderQty,ISNULL(qty2, 0) AS  OrderToQty,ISNULL(total, 0) AS  OrderTotal,
                                                ISNULL(d.qty1 - d.qty2, 0) AS qty3,ISNULL(G.qty, 0) AS Stockqty, isnull(NotToQty,0) NotToQty,CosTTotal StockTotal,   G.qty,p.Unit,p.PFullName,p.PUserCode,
                                                s.SizeId,s.Name SizeName,s.BarCode SizeCode,c.ColorID,c.Name ColorName,c.BarCode ColorCode,
                                                cast(d.qty2/(case d.qty1 when 0 then null else d.qty1 end)*100 as dec(18,2)) CompleteRate
                                    FROM  ( 
                                                        SELECT    typeid ptypeid,   ps.sizeid,pc.colorid,porder,pa.Unit1 Unit,pa.FullName PFullName,pa.UserCode PUserCode
                                                        FROM     PType Pa
                                                                        LEFT JOIN PtypeColor pc ON pa.typeid = pc.ptypeid  
                                                                        LEFT JOIN PtypeSize ps ON pa.typeid = ps.ptypeid 
                                                        WHERE pa.Deleted=0 AND pa.SonNum=0  AND pa.typeid <> '00000' 
                                                                      " + GetLimitSqlStr("Pa.typeId", "PNum", LoginID) + WhereSql + @"
                                                ) p 
                                                LEFT JOIN  ( 
                                                            SELECT  Ptypeid, SUM(qty1) AS qty1, SUM(qty2) AS qty2, sum(NotToQty) NotToQty, SUM(total) AS total, sizeid, colorid 
                                                            FROM   ( 
                                                                            SELECT  d.ptypeid, SUM(dd.Qty) AS Qty1, 
            	                                                                    SUM(CASE dx.isover WHEN 0 THEN dd.Toqty   ELSE  ( CASE WHEN dd.qty < dd.toqty THEN dd.toqty ELSE CASE WHEN " + 0 + @" = 1 then dd.qty ELSE dd.toqty END END )  END ) AS qty2,        
                                                                                    CASE SUM(dd.qty) WHEN 0 THEN 0 ELSE SUM(dd.bargaintotal) END AS total, 
                                                                                    dd.sizeid, dd.colorid, dx.vchtype,SUM (CASE WHEN dd.qty-dd.toqty<0 THEN 0 ELSE dd.qty-dd.toqty END) NotToQty  
                                                                            FROM    BakDlyOrder d 
                                                                                           INNER JOIN  bakdlyOrderDetail dd ON d.DlyOrder = dd.DlyOrder 
            	                                                                           LEFT JOIN dlyndxorder dx ON d.Vchcode = dx.Vchcode 
                                                                           WHERE  dx.VchType=8 AND dx.BtypeId LIKE '" + EscapeSql(BTypeID_) + @"%'  
                                                                                        AND   dx.Date BETWEEN '" + EscapeSql(BeginDate) + "' AND '" + EscapeSql(EndDate) + @"' 
                                                                                        " + GetLimitSqlStr("d.PTypeID", "PNum", LoginID) + GetLimitSqlStr("d.BTypeID", "BNum", LoginID) + GetLimitSqlStr("dX.KtypeId", "KNum", LoginID) + StrConverToWhereLikes("d.Branchid", STypeID_) + JHSql + @"
                                                                            GROUP BY d.ptypeid,dx.vchtype,dd.sizeid,dd.colorid 
                                                                       ) t 
                                                          GROUP BY ptypeid,  sizeid, colorid 
                                                ) d ON d.ptypeid = p.ptypeid  AND d.sizeid = p.sizeid  AND d.colorid = p.colorid 
                                                LEFT JOIN ( 
                                                            SELECT  ptypeid, SUM(gd.Qty) qty, SUM(gd.Total) AS CostTotal, sizeid, colorid 
                                                            FROM    GoodsStocks g
                                                                           INNER JOIN  Goodsstockdetail gd ON  gd.OrderId=g.OrderId  
                                                                           INNER JOIN   stock s  ON  g.ktypeid = s.typeid 
                                                             WHERE  (s.ParID like '" + EscapeSql(KTypeID_) + "%' Or (s.TypeID like '" + EscapeSql(KTypeID_) + @"%' and s.sonnum='0'))    
                                                                            " + GetLimitSqlStr("g.PTypeID", "PNum", LoginID) + GetLimitSqlStr("g.KtypeId", "KNum", LoginID) + @"
                                                           GROUP BY ptypeid,  sizeid, colorid 
                                                ) G ON p.ptypeid = g.ptypeid AND p.sizeid = g.sizeid  AND p.colorid = g.colorid 
                                                LEFT JOIN Color c ON c.ColorId = p.ColorId 
                                                LEFT JOIN Size s ON s.SizeID = p.SizeID	 
                                    WHERE   1=1  ";

            // Rows with no matching order have NULL qty1 and are removed by this filter too.
            if (NotZreo == 1)
            {
                CmdText += @"    AND  qty1>0  ";
            }
            // The totals query wraps CmdText before ORDER BY is appended, because SQL Server does
            // not accept ORDER BY inside a derived table without TOP.
            string CmdTextCount = string.Format(@"SELECT  sum(NotToQty) sumNotToQty,SUM(OrderQty)sumOrderQty, SUM(OrderToQty) sumOrderToQty, SUM(OrderTotal) sumOrderTotal, SUM(StockTotal) sumStockTotal, SUM(StockQty) SumStockQty FROM( {0} ) M", CmdText);
            SumDt = SQLDBManger.getDbHelper(DbName).QueryTable(CmdTextCount);
            // Sorts by product, then colour, then size.
            CmdText += @" ORDER BY p.ptypeid,p.colorid, p.sizeid ";

            return SQLDBManger.getDbHelper(DbName).QueryTable(CmdText);
        }

        #endregion

        /// <summary>
        /// 将逗号分隔的ID列表转换为IN子句中的字符串常量列表
        /// </summary>
        private static string ToSqlInList(string values)
        {
            // Splits on commas, trims each item, removes one pair of surrounding single quotes,
            // passes the item through EscapeSql and quotes it again. " 01, '02' " becomes
            // '01','02'. An empty string yields '', and a lone "'" is too short to unwrap and is
            // passed through EscapeSql as it is. Callers check for empty input first, and null
            // input would throw on Split.
            List<string> items = new List<string>();
            foreach (string part in values.Split(','))
            {
                string item = part.Trim();
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                items.Add("'" + EscapeSql(item) + "'");
            }
            return string.Join(",", items.ToArray());
        }

    }
}
