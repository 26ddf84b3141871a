/*
 * Builds and runs the detail report of one bill for the PhoneInterface layer, choosing its SQL by
 * business kind (IsBusiness) and bill type. Steps run in a fixed order: the inputs are sanitised,
 * a sort clause and account filters are chosen, a first query fetches the bill's payment accounts
 * and flattens them into three comma lists, and then a switch assembles the main SELECT, splicing
 * those lists in as literal columns. Both queries go through
 * SQLDBManger.getDbHelper(DbName).sql_table, so they run against the same named database. The
 * second table is returned as it comes back, and nothing outside the method's locals is read or
 * changed.
 */
using System.Linq;
using System.Data;
using DBUtility.DBManager;
namespace DBUtility.PhoneInterface
{
    internal partial class FZSIIV30 : BasePhoneInterface
    {
        #region 单据业务-----查看某种单据具体单据的信息

        /// <summary>
        /// 返回单据业务具体明细报表
        /// </summary>
        /// <param name="DbName">链接数据库</param>
        /// <param name="SortID">排序方式 1.数量大-小  2.数量小-大 3.总价大-小 4.总价小-大</param>
        /// <param name="IsBusiness">类型：草稿业务Wooldraft/加工业务Woolprocess/订货业务Woolorder</param>
        /// <param name="BillTypeID">单据ID</param>
        public override System.Data.DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness
            , string BillTypeID, string BillNumberID)
        {
            // BillTypeID is later placed between single quotes in the SQL text, so each quote is
            // doubled to keep it inside its literal, e.g. 1'1 becomes 1''1. A null is left alone;
            // C# concatenation adds nothing for null, so the literals then read ''.
            if (BillTypeID != null)
            {
                BillTypeID = BillTypeID.Replace("'", "''");
            }
            if (BillNumberID != null)
            {
                // Keeps only digits and commas, so "12a,3'" becomes "12,3". Commas survive because
                // the Woolorder query puts BillNumberID inside IN (...) lists, where several bill
                // codes may be passed; the other queries compare it as one quoted value.
                BillNumberID = new string(BillNumberID.Where(ch => char.IsDigit(ch) || ch == ',').ToArray());
            }
            // Holds the main report query; only the switch below appends to it.
            System.Text.StringBuilder Sql = new System.Text.StringBuilder();
            // Stays empty when SortID is null or not 1 to 4 after trimming, so the query then has
            // no ORDER BY and rows come in whatever order the server returns.
            string OrderByUsu = "";
            if (SortID != null)
            {
                // SortID is already a string, so ToString() returns it unchanged; Trim lets " 2 "
                // reach the 2 case.
                if (SortID.ToString().Trim() == "1")
                {
                    // SQL Server takes a select alias in ORDER BY only on its own, not inside an
                    // expression, so SumQty and SumTotal are sorted as the varchar they are made;
                    // every row of one report carries the same bill's figures.
                    OrderByUsu = " order by SumQty desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    OrderByUsu = " order by SumQty asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    OrderByUsu = " order by SumTotal desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    OrderByUsu = " order by SumTotal asc  ";
                }

            }

            // Spliced at the head of the account query's WHERE clause, hence the trailing "and".
            // By default rows with UsedType 1 or 2 qualify.
            string UsedType = " (UsedType=1 Or UsedType=2) and ";
            // Bill types 35 and 36 narrow the filter to UsedType 2 only. This is an exact string
            // test, so "035" takes the default.
            if (BillTypeID == "36" || BillTypeID == "35")
            {
                UsedType = " UsedType='2' and ";
            }
            string TableName = "";
            string dlysql= "";
            // The account lookup reads dlya for Woolprocess and BakDly for every other IsBusiness
            // value, unrecognised ones included; only the BakDly case adds VipCardID=0 through
            // dlysql, which is otherwise empty and adds nothing.
            if (IsBusiness == "Woolprocess")
            {
                TableName = "dlya";
            }
            else
            {
                TableName = "BakDly";
                dlysql = " and VipCardID=0";
            }
            // Total keeps its sign for vchtype 12 or 100 and is made positive otherwise, both cast
            // to two decimals: -20.456 on another vchtype gives 20.46. The bill code test sits in
            // the LEFT JOIN's ON clause, but the WHERE test on b.TypeID drops rows with no match,
            // since NULL != value is not true, so only account rows of this bill remain. DISTINCT
            // merges rows with equal account, amount and name, so two 50.00 payments to one
            // account show once.
            string sql = string.Format("SELECT  DISTINCT a.AtypeId,CASE WHEN (a.vchtype = '12' OR a.vchtype = '100') THEN  CAST(a.Total AS DECIMAL(20, 2)) ELSE ABS(CAST(a.Total AS DECIMAL(20, 2))) END  Total,b.FullName FROM " + TableName + " a LEFT JOIN dbo.Atype b on a.AtypeId=b.TypeID  AND  a.Vchcode='{0}' WHERE   " + UsedType + "  b.TypeID!='0000100001'  AND AtypeId<>'000030000200004' "+ dlysql + " ", BillNumberID);

            DataTable dt = new DataTable();
            // getDbHelper(DbName) picks the database here the same way as for the main query at
            // the end.
            dt = SQLDBManger.getDbHelper(DbName).sql_table(sql, dt);
            // These three strings become the literal columns PayMoneyAccount, atyeptotal and
            // FullName in every Wooldraft and Woolprocess query; the Woolorder query builds
            // PayMoneyAccount itself and uses none of them, though this lookup still runs.
            string strAtpeids = string.Empty;
            string strAtypeTotals = string.Empty;
            string strAtpeidNames = string.Empty;
            // For bill types 4 and 66, or when the lookup returned no rows, the three strings stay
            // empty and those report columns are ''.
            if (BillTypeID != "4" && BillTypeID != "66" && dt.Rows.Count > 0)
            {
                //拼接收款账户、金额与名称
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Entries line up by position and each ends in a comma: accounts A1 and A2
                    // paid 100.00 and 20.00 give "A1,A2," and "100.00,20.00," plus two names, so
                    // splitting on commas yields a trailing empty item. Quotes are doubled because
                    // each string later sits inside a '...' literal.
                    strAtpeids += dt.Rows[i]["AtypeId"].ToString().Replace("'", "''") + ",";
                    strAtypeTotals += dt.Rows[i]["Total"].ToString() + ",";
                    // DataRow lookup by column name falls back to a case-insensitive match, so
                    // "fullname" finds the FullName column of the lookup query.
                    strAtpeidNames += dt.Rows[i]["fullname"].ToString().Replace("'", "''") + ",";
                }
            }

            // IsBusiness picks the source and draft flag: Wooldraft reads Dlyndx rows with
            // draft='1', Woolprocess reads Dlyndx with draft='2', and Woolorder reads DlyNdxOrder;
            // inside the first two, BillTypeID picks the column set and stock joins.
            switch (IsBusiness)
            {
                case "Wooldraft":
                    // For vchtype 11 the query takes Dlyndx rows of this bill code that are drafts
                    // with RedWord 'F'. Its first columns echo BillTypeID, BillNumberID and the
                    // three account lists as constants, so every row carries the same values
                    // there.
                    if (BillTypeID == "11")
                    {
                        //销售草稿
                        Sql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,'" + strAtpeids + "' PayMoneyAccount,'" + strAtypeTotals + "' atyeptotal,'" + strAtpeidNames + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        // CONVERT style 121 starts with yyyy-mm-dd, and varchar(10) keeps just
                        // those ten characters, dropping the time of day.
                        Sql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        // SumQty is abs(qty) cast to decimal(20,8) text by either arm of the CASE,
                        // so a quantity of -3 comes out as '3.00000000'.
                        Sql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        // SumTotal is Preferential plus Total, e.g. 10 and 90 give '100.00000000';
                        // FreeTotal is Preferential, BillTotal is Total and ReTotal is AtypeTotal,
                        // all in the same eight-decimal text form.
                        Sql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Sql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Sql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Sql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Sql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        // Every join is LEFT, so the bill row stays even when a card, branch,
                        // department, partner, stock or employee has no match; those columns are
                        // then NULL, or '' where ISNULL wraps them.
                        Sql.Append(" from Dlyndx a    LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Sql.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        // OrderByUsu follows the WHERE text directly, so each value given to it
                        // above starts with a space.
                        Sql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByUsu + "");

                    }
                    else if (BillTypeID == "12")
                    {
                        //销售退货草稿
                        Sql.Append(" select  '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,'" + strAtpeids + "' PayMoneyAccount,'" + strAtypeTotals + "' atyeptotal,'" + strAtpeidNames + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        // The sales return query for vchtype 12 has the same columns as the 11
                        // query but keeps the sign of qty.
                        Sql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        // qty is not passed through abs here, so a quantity of -3 stays
                        // '-3.00000000' in SumQty, unlike the other Dlyndx queries.
                        Sql.Append(" CASE WHEN Cast((a.qty)  as int)= (a.qty)  THEN Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Sql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Sql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Sql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Sql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Sql.Append(" from Dlyndx a    LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Sql.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        // The interpolated string yields the same text as the + concatenation used
                        // elsewhere, with the sanitised values in place.
                        Sql.Append($" where a.vchcode='{BillNumberID}'  and draft ='1' and RedWord='F'    and VchType='{BillTypeID}'  " + OrderByUsu + "");

                    }
                    else if (BillTypeID == "17" || BillTypeID == "24")
                    {
                        //零售草稿
                        Sql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + strAtpeids + "' PayMoneyAccount,'" + strAtypeTotals + "' atyeptotal,'" + strAtpeidNames + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        // The retail query for vchtypes 17 and 24 also returns BillType from
                        // a.VchType and a second stock pair, kTypeID2_ and KTypeName2.
                        Sql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Sql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Sql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Sql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Sql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Sql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Sql.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        // Here d joins ktypeid2 and d2 joins ktypeid, so kTypeID_ and KTypeName
                        // describe the second stock and kTypeID2_ and KTypeName2 the first, the
                        // reverse of the catch-all query below.
                        Sql.Append("  left join Stock d2 on a.ktypeid=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid2=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        Sql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByUsu + "");

                    }
                    else
                    {
                        //I类单据-调拨/盘点/成本调整/采购（退货）草稿
                        Sql.Append(" select ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,'" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + strAtpeids + "' PayMoneyAccount,'" + strAtypeTotals + "' atyeptotal,'" + strAtpeidNames + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        // The catch-all query serves any BillTypeID other than 11, 12, 17 and 24,
                        // null included; with null the VchType test compares against ''.
                        Sql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Sql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Sql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Sql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Sql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Sql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        // br is a second alias of Branch joined on BranchId2, feeding StypeID2 and
                        // StypeName2, which fall back to '' when there is no match.
                        Sql.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Branch br on br.BranchID=a.BranchId2     left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        // In this query d2 is joined on ktypeid2 and feeds kTypeID2_, while d on
                        // ktypeid feeds kTypeID_.
                        Sql.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        Sql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByUsu + "");

                    }
                    break;
                case "Woolprocess":
                    // The Woolprocess queries mirror the Wooldraft ones column for column with
                    // small differences noted below, and each filters on draft='2' instead of '1'.
                    if (BillTypeID == "11")
                    {
                        //销售单据
                        Sql.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,'" + strAtpeids + "' PayMoneyAccount,'" + strAtypeTotals + "' atyeptotal,'" + strAtpeidNames + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.FullName STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        Sql.Append(" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Sql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Sql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Sql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Sql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Sql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Sql.Append(" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId  LEFT JOIN VipCards ON CardID=a.VipCardID  left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Sql.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        // Apart from draft='2', this text matches the draft query for vchtype 11.
                        Sql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByUsu + "");

                    }
                    else if (BillTypeID == "12")
                    {
                        //销售退货
                        Sql.Append(" select   '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + strAtpeids + "' PayMoneyAccount,'" + strAtypeTotals + "' atyeptotal,'" + strAtpeidNames + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.FullName STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        // Unlike the draft return query, this one adds the d2 stock pair from
                        // ktypeid2, and at the next line it again keeps the sign of qty.
                        Sql.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Sql.Append(" CASE WHEN Cast((a.qty)  as int)= (a.qty)  THEN Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Sql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Sql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Sql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Sql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Sql.Append(" from Dlyndx a  LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Sql.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        Sql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByUsu + "");

                    }
                    else if (BillTypeID == "17" || BillTypeID == "24")
                    {
                        //零售
                        Sql.Append(" select   '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,d2.TypeID kTypeID_,d2.FullName KTypeName,'" + strAtpeids + "' PayMoneyAccount,'" + strAtypeTotals + "' atyeptotal,'" + strAtpeidNames + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.FullName STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID2_,isnull(d.fullname,'') AS KTypeName2, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        // The select above names d2, joined on ktypeid2, as kTypeID_ and KTypeName
                        // and names d as kTypeID2_ and KTypeName2. ktypeid2 thus fills kTypeID_ as
                        // in the draft retail query, though the joins run the other way round;
                        // this query has no BillType column.
                        Sql.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Sql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Sql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Sql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Sql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Sql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Sql.Append(" from Dlyndx a  LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Sql.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        Sql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByUsu + "");

                    }
                    else
                    {
                        //I类单据-加工业务-调拨/盘点/成本调整/采购（退货）
                        Sql.Append(" select    ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,'" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + strAtpeids + "' PayMoneyAccount,'" + strAtypeTotals + "' atyeptotal,'" + strAtpeidNames + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.FullName STypeName ,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        // Same shape as the draft catch-all query without its BillType column,
                        // with the second branch from BranchId2 and the second stock from
                        // ktypeid2.
                        Sql.Append(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Sql.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Sql.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Sql.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Sql.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Sql.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Sql.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Sql.Append(" from Dlyndx a  LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId   left join Branch br on br.BranchID=a.BranchId2    left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Sql.Append("  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        Sql.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + OrderByUsu + "");
                    }
                    break;

                // Woolorder takes one query for every BillTypeID. Its figures come from
                // BakDlyOrder aggregates, not from the header row, and its account column comes
                // from a subquery on BakDly.
                case "Woolorder":
                    //I类单据-订货业务
                    Sql.Append("  select  ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,CASE WHEN a.Subscription<>0 THEN 1 ELSE 0 END AS isUsed, '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.todate,  a.BranchId STypeID,branch.FullName STypeName,a.Vchcode BillID,a.VchType BillType, a.inputno CheckID,e2.fullname CheckName, c.typeid bTypeID_,f.typeid eTypeID_,e.typeid dTypeID_, isnull(c.fullname,'') AS BTypeName,f.typeid as eTypeID_, isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,  isnull(e.fullname,'') AS DTypeName,  ");
                    // For vchtype 211 the stock slots swap: kTypeID_ and KTypeName take KtypeId2
                    // and its s2 name, while kTypeID2_ and KTypeName2 take KtypeId and d's name.
                    // For other types kTypeID_ is the ktypeid stock, and KTypeName2 is s2.fullname
                    // without ISNULL, so it can be NULL.
                    Sql.Append("  case when a.VchType='211' then a.KtypeId2 else   d.typeid end AS  kTypeID_,");
                    Sql.Append("  case when a.VchType='211' then s2.fullname else  isnull(d.fullname,'') end AS KTypeName,");
                    Sql.Append("  case when a.VchType='211' then a.KtypeId  else a.ktypeid2 end kTypeID2_,");
                    Sql.Append("  case when a.VchType='211' then isnull(d.fullname,'') else  s2.fullname end KTypeName2, ");
                    // As a scalar subquery, this takes the first BakDly row with usedtype 2 of the
                    // outer row's vchcode. When it matches none, PayMoneyAccount is NULL.
                    Sql.Append(" (select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + "' and c.atypeid=ac.typeid and c.usedtype='2' ) as PayMoneyAccount,  ISNULL(a.comment,'') AS  Commnet, ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.date,121) billdate,     ");
                    // g.qty and g.Total are sums over every BakDlyOrder row of all listed bill
                    // codes, so with "12,34" each returned header shows the combined quantity and
                    // total, not its own.
                    Sql.Append("  CASE WHEN Cast(abs(g.qty)  as int)= abs(g.qty)  THEN Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,    ");
                    Sql.Append("  CASE WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as SumTotal,    ");
                    Sql.Append("  CASE WHEN Cast( abs(h.YouHui) as int)= abs(h.YouHui) THEN Cast(Cast( abs(h.YouHui) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(h.YouHui) as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,  ");
                    // BillTotal is abs(g.Total) minus abs(h.YouHui): a total of -500 and YouHui 30
                    // give '470.00000000', while ReTotal repeats SumTotal as '500.00000000'.
                    Sql.Append("  CASE WHEN Cast(abs(g.Total)-abs(h.YouHui) as int)=abs(g.Total)-abs(h.YouHui)  THEN Cast(Cast( abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) END as BillTotal ,    ");
                    Sql.Append("  case WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as ReTotal     ");
                    Sql.Append("  from DlyNdxOrder a  left join Branch on Branch.BranchID=a.BranchId    left join Branch br on br.BranchID=a.BranchId2  ");
                    Sql.Append("  left join Department e on a.Dtypeid=e.typeid     ");
                    Sql.Append("  left join employee b on a.etypeid=b.typeId    left join Stock s2  on a.ktypeid2=s2.typeId left join  employee e2 on  e2.typeid=a.InputNo  ");
                    Sql.Append("   left join Stock d2  on a.ktypeid2=d2.typeId left join  employee f2 on  f2.typeid=a.InputNo   ");
                    // The trailing comma cross-joins the derived tables g, h and i. Each is an
                    // aggregate without GROUP BY, so each yields one row, and the header row count
                    // is unchanged.
                    Sql.Append("   left join  employee f on  f.typeid=a.etypeid left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId ,  ");
                    Sql.Append("   (select SUM(Qty) AS qty, SUM(Total) AS Total FROM     ");
                    Sql.Append("  BakDlyOrder      ");
                    Sql.Append("   where Vchcode in(" + BillNumberID + ")) g,    ");
                    // YouHui is minus the sum of qty*(1-Discount) over rows with that fixed
                    // account ID: qty 10 at Discount 0.9 gives -1, so FreeTotal is '1.00000000'.
                    // With no such rows SUM returns NULL, and FreeTotal and BillTotal become NULL.
                    Sql.Append("  (select -SUM(qty*(1-Discount)) AS YouHui FROM BakDlyOrder where ATypeid='0000100001' and Vchcode in(" + BillNumberID + ")) h,   ");
                    Sql.Append("  (select SUM(TOTAL) AS SKTOTAL FROM BakDlyOrder    ");
                    Sql.Append("   where ( ATypeid LIKE '0000100003%' OR ATypeid LIKE '0000100004%' ) and Vchcode in(" + BillNumberID + ") ) i    ");
                    Sql.Append("  where       ");
                    // The IN list lets several bill codes through; BillNumberID reaches this text
                    // holding only digits and commas.
                    Sql.Append("  a.vchcode in(" + BillNumberID + ")  and vchtype='" + BillTypeID + "'   " + OrderByUsu + "");

                    break;
                // Any other IsBusiness value, null included, leaves the command as a single space;
                // it still goes to sql_table, and what that helper does with it decides the
                // result.
                default:
                    Sql.Append(" ");
                    break;
            }
            // Each branch yields a different column set, so a caller of this method must check
            // which columns the returned table holds before reading them.
            DataTable ResultTable = new DataTable();
            ResultTable = SQLDBManger.getDbHelper(DbName).sql_table(Sql.ToString(), ResultTable);
            return ResultTable;
        }
        #endregion //单据业务-----查看某种单据具体单据的信息
    }
}
