/*
 * Builds SQL Server query text for bill reports and a member-card top-up, runs it through
 * DBManager.SQLDBManger.getDbHelper(DbName), and returns the resulting table or a status string.
 * GetBusinessBillReport first checks the bill-code list and maps the bill type to a detail table.
 * It then gathers the bills' payment accounts into comma lists and picks one SELECT shape from the
 * IsBusiness mode. GetBusinessInReport loads the user's rights fragments and escapes the text
 * filters it splices into SQL. It then assembles either an order-bill search or a general bill
 * search with branch, rights and product filters. VipCardRecharge fetches a new bill number first
 * and then calls the top-up stored procedure; the two private helpers double quotes and check
 * numeric code lists before values reach the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Overrides the three public members below from FZNetII96 and adds two private helpers;
    /// GetBusinessInReport reads the inherited BNum, KNum and PNum members and sets ENum.
    /// </summary>
    class FZNetII97 : FZNetII96
    {
         #region 查询业务单据

         /// <summary>
         /// Returns header rows for the bills whose codes are listed in BillNumberID, shaped by
         /// IsBusiness: "CheckBill", "NoticeBill"/"Woolaudit"/"Wooldraft", "Woolprocess" or
         /// "Woolorder". BillTypeID picks the detail table and is matched against VchType, and
         /// SortID "1" to "4" orders by SumQty or SumTotal. Each row carries the same BillID,
         /// PayMoneyAccount, atyeptotal and FullName literals, because they are computed once for
         /// the whole list rather than per bill.
         /// </summary>
         public override DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID)
         {
             System.Text.StringBuilder strSQL = new System.Text.StringBuilder();
             // Stays empty for a null SortID or for any value other than "1" to "4", and then no
             // ORDER BY is added to the query.
             string s_OrderBy = "";

             // BillNumberID is spliced unquoted into IN (...) lists below, so it must hold only
             // comma-separated integers. A bad list throws ArgumentException before any query
             // runs; null or empty passes through unchanged.
             BillNumberID = CheckVchCodeList(BillNumberID);
             // BillTypeID is placed inside quotes (VchType='...'), so its quotes are doubled; a
             // value without quotes compares equal to the type codes below as before.
             BillTypeID = EscapeLiteral(BillTypeID);

             // Trim lets a value with surrounding spaces, such as " 3 ", choose the same order as
             // "3".
             if (SortID != null)
             {
                 if (SortID.ToString().Trim() == "1")
                 {
                     s_OrderBy = " order by SumQty desc ";
                 }
                 else if (SortID.ToString().Trim() == "2")
                 {
                     s_OrderBy = " order by SumQty asc  ";
                 }
                 else if (SortID.ToString().Trim() == "3")
                 {
                     s_OrderBy = " order by SumTotal desc  ";
                 }
                 else if (SortID.ToString().Trim() == "4")
                 {
                     s_OrderBy = " order by SumTotal asc  ";
                 }
             }
             // tablename names the detail table read by the account lookup and by the kk
             // subqueries. moneywhere is the UsedType filter for the account lookup only and
             // accepts UsedType 1 or 2 unless the bill type narrows it; the kk subqueries use
             // UsedType='2' on their own.
             string tablename = string.Empty;
             string moneywhere = "  (a.UsedType='2' or a.UsedType='1' ) and ";




             // Chooses the detail table that the account lookup and the kk subquery read from. An
             // unlisted type leaves tablename empty; the account lookup is then skipped, and the
             // kk subquery would have an incomplete FROM clause.
             if (BillTypeID == "11" || BillTypeID == "8" || BillTypeID == "45" || BillTypeID == "24")
             {
                 tablename = "SalebillA";
             }
             else if (BillTypeID == "12" || BillTypeID == "100")
             {

                 tablename = "RetailBillA";
             }
             else if (BillTypeID == "7" || BillTypeID == "34" || BillTypeID == "6")
             {
                 tablename = "BuyBillA";
             }
             else if (BillTypeID == "222" || BillTypeID == "236" || BillTypeID == "235")
             {
                 tablename = "SendBillA";
             }
             else if (BillTypeID == "17")
             {
                 tablename = "StockBillA";
             }
             else if (BillTypeID == "4" || BillTypeID == "66" || BillTypeID == "125")
             {
                 tablename = "MoneyBillA";
             }
             else if (BillTypeID == "226" || BillTypeID == "225")
             {
                 tablename = "SendBillData";
             }

             else if (BillTypeID == "236")
             {
                 tablename = "SendBillData";
             }
             else if (BillTypeID == "36" || BillTypeID == "35" || BillTypeID == "84" || BillTypeID == "85")
             {
                 // For these types only UsedType 2 rows count as payment accounts in the lookup,
                 // instead of the default that also takes UsedType 1.
                 tablename = "MoneyBillA";
                 moneywhere = " a.UsedType='2' and ";
             }

             string Wooldraftwhere = "";

             // Wooldraft mode adds VipCardID=0 to the account lookup, after the fixed account
             // exclusions.
             if (IsBusiness == "Wooldraft")
             {
                 Wooldraftwhere = " and VipCardID=0 ";
             }

             // These are comma-terminated lists built from the lookup rows in row order and kept
             // parallel by position: accounts A and B with totals 30.00 and 70.00 give "A,B," and
             // "30.00,70.00,". They stay empty when the lookup is skipped or finds no rows.
             string paymoney = "";
             string atyeptotal = "";
             string atypename = "";

             // The lookup runs only when a detail table was chosen and the type is neither 4 nor
             // 66; those two types still use MoneyBillA in the kk subqueries.
             if (BillTypeID != "4" && BillTypeID != "66" && tablename != "")
             {
                 // Lists each distinct account, total and name for the listed bills, skipping zero
                 // totals and a fixed set of account IDs. Totals keep their sign for vchtype 12
                 // and 100 and are made positive otherwise, after rounding to two decimals, so
                 // -45.678 on a type 11 bill gives 45.68. DISTINCT folds identical
                 // account/total/name rows into one.
                 string getatypes = string.Format("select DISTINCT a.AtypeId,CASE WHEN (a.vchtype = '12' OR a.vchtype = '100') THEN  CAST(a.Total AS DECIMAL(20, 2)) ELSE ABS(CAST(a.Total AS DECIMAL(20, 2))) END  Total,b.fullname from {0} a,atype b where   a.BranchId=b.BranchID AND a.atypeid=b.typeid and vchcode in ({1})  AND  {2} AtypeId<>'0000100001' AND a.Total<>'0'  AND AtypeId<>'0000300001' AND AtypeId<>'0000100005' AND AtypeId<>'0000400001' and AtypeId<>'0000200001'  AND AtypeId<>'000030000200004'  " + Wooldraftwhere + "", tablename, BillNumberID, moneywhere);
                 DataTable dttel = new DataTable();
                 dttel = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(getatypes, dttel);

                 if (dttel.Rows.Count > 0)
                 {
                     for (int i = 0; i < dttel.Rows.Count; i++)
                     {
                         // Each piece is quote-escaped because the lists are later placed between
                         // single quotes as constant columns, so an account name containing '
                         // would otherwise end the literal early.
                         paymoney = paymoney + EscapeLiteral(dttel.Rows[i]["AtypeId"].ToString()) + ",";
                         atyeptotal = atyeptotal + EscapeLiteral(dttel.Rows[i]["Total"].ToString()) + ",";
                         atypename = atypename + EscapeLiteral(dttel.Rows[i]["fullname"].ToString()) + ",";
                     }
                 }
             }

             // IsBusiness picks the query shape; the order clause, table choice and account lists
             // built above are shared by every shape.
             switch (IsBusiness)
             {
                 #region
                 // CheckBill applies no draft filter. It keeps only non-red bills (RedWord='F') of
                 // the given VchType and includes the second-branch and audit columns.
                 case "CheckBill":
                     // CheckState is 1 for Draft 4 and 2 otherwise. AuditState is '0' with no
                     // AuditingBill row, '1' when IfAudit is 0 and '2' for any other value. For
                     // vchtype 230 the source is the first sendbill whose dlyvchcode equals this
                     // bill, cast to text; other types use ognvchcode.
                     strSQL.AppendLine(" select   CASE WHEN Draft=4 THEN 1 ELSE 2 END  CheckState,case vchtype when 230 then (select top 1 cast(vchcode as varchar(50)) from sendbill m where m.dlyvchcode = a.vchcode) else ognvchcode end  SourceBillID,a.SourceVchType SourceBillType,ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState,'" + BillNumberID + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_,d2.FullName KTypeName2, '" + paymoney + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + atypename + "' FullName,a.VipCardID ,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                     strSQL.AppendLine(" ISNULL(a.summary,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                     // Quantity keeps its sign only for vchtype 12; every other type shows the
                     // absolute value, so -3 becomes 3.00000000.
                     strSQL.AppendLine(" CASE WHEN a.vchtype='12' THEN Cast(a.qty as decimal(20,8)) ELSE Cast(abs(a.qty)  as decimal(20,8)) END  as SumQty,   ");
                     // Both CASE branches produce the same decimal(20,8) text, so a non-null
                     // amount comes back as a string with eight decimals: Preferential 2 plus
                     // Total 98 gives '100.00000000'. SumTotal adds the discount back onto Total.
                     strSQL.AppendLine(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                     strSQL.AppendLine(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                     strSQL.AppendLine(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                     strSQL.AppendLine(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                     strSQL.AppendLine(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                     strSQL.AppendLine("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");

                     // Dlyndx a is the bill header and every join is a LEFT JOIN, so a bill
                     // missing its card, branch, department, stock, customer or employee row still
                     // appears, with NULL or '' in those columns.
                     strSQL.AppendLine(" from Dlyndx a  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");

                     strSQL.AppendLine(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   left join Branch br on br.BranchID=a.BranchId2 ");
                     strSQL.AppendLine(" left join AuditingBill ab on ab.VchCode=a.VchCode");
                     // With a list like "101,102" the query returns the matching headers of that
                     // VchType, and s_OrderBy, if set, comes last.
                     strSQL.AppendLine(" where a.vchcode in (" + BillNumberID + ")   and RedWord='F'    and VchType='" + BillTypeID + "'  " + s_OrderBy);
                     break;

                 #endregion

                 // The three modes share one query family; the empty case labels fall into this
                 // block.
                 case "NoticeBill":
                 case "Woolaudit":
                 case "Wooldraft":

                     // Woolaudit adds no draft filter, while NoticeBill and Wooldraft keep only
                     // rows with draft='1'.
                     string pwhere;
                     if (IsBusiness == "Woolaudit")
                     {
                         pwhere = "";
                     }
                     else
                     {
                         pwhere = " and draft='1' ";
                     }


                     // Types 17 and 24 use this shape, which has no second-branch columns. Its d2
                     // and d joins are the reverse of the final branch, so kTypeID2_/KTypeName2
                     // come from ktypeid and kTypeID_/KTypeName from ktypeid2.
                     if (BillTypeID == "17" || BillTypeID == "24")
                     {
                         #region 需要根据帐户表进行查询
                         strSQL.AppendLine(" select  CASE WHEN Draft=4 THEN 1 ELSE 2 END  CheckState,a.OgnVchCode SourceBillID,a.SourceVchType SourceBillType,CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState,'" + BillNumberID + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_,d2.FullName KTypeName2, '" + paymoney + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + atypename + "' FullName,a.VipCardID ,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                         strSQL.AppendLine(" ISNULL(a.summary,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                         // Here SumQty is the absolute quantity as eight-decimal text for every
                         // type, with no vchtype 12 exception.
                         strSQL.AppendLine(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                         strSQL.AppendLine(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                         strSQL.AppendLine(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                         strSQL.AppendLine(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                         strSQL.AppendLine(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                         strSQL.AppendLine(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                         strSQL.AppendLine("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");

                         strSQL.AppendLine(" from Dlyndx a  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");

                         strSQL.AppendLine(" left join Stock d2 on a.ktypeid=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid2=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                         // kk groups the detail table's UsedType 2 rows per bill and keeps the
                         // largest AtypeId, code, name and total; type 17 reads StockBillA and
                         // type 24 SalebillA, following the mapping above. Grouping by vchcode
                         // keeps kk at one row per bill, so the LEFT JOIN does not repeat header
                         // rows.
                         strSQL.AppendLine("  left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  " + tablename + " where  ");
                         strSQL.AppendLine("  UsedType='2')gg  ");

                         strSQL.AppendLine(" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk     ");

                         strSQL.AppendLine("  on kk.Vchcode=a.Vchcode ");
                         strSQL.AppendLine(" left join AuditingBill ab on ab.VchCode=a.VchCode");
                         strSQL.AppendLine(" where a.vchcode in (" + BillNumberID + ")   " + pwhere + " and RedWord='F'    and VchType='" + BillTypeID + "'  " + s_OrderBy);
                     }


                         #endregion

                     else if (BillTypeID == "131" || BillTypeID == "132" || BillTypeID == "133" || BillTypeID == "134")
                     {
                         // Notice types 131 to 134 read DlyNdxNtf headers. isUsed is 1 when some
                         // Dlyndx row's OgnVchCode, cast to bigint, equals this bill's code. The
                         // DISTINCT in that subquery keeps one match per source code, so headers
                         // are not repeated. Preferential, FreeTotal and ReTotal come back as
                         // empty strings.
                         strSQL.AppendLine("SELECT  CASE WHEN DLY.SOURCEBILLID IS NOT NULL THEN 1 ELSE 0 END isUsed,OgnVchCode SourceBillID,SourceVchType SourceBillType,ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName, '') StypeName2,CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState,'" + BillNumberID + "' BillID,a.VchType BillTypeID, d2.TypeID kTypeID2_, d2.FullName KTypeName2, '" + paymoney + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + atypename + "' FullName,a.VipCardID ,VipCards.CardNo, '' Preferential, a.BranchId STypeID, branch.FullName STypeName, c.typeid as bTypeID_,isnull(c.fullname, '') AS BTypeName, isnull(f.fullname, '') AS ETypeName, e.typeid as dTypeID_,isnull(e.FullName, '') AS DTypeName, d.typeid AS  kTypeID_,isnull(d.fullname, '') AS KTypeName, ISNULL(a.Comment, '') AS Commnet, a.etypeid AS eTypeID_,  ");
                         strSQL.AppendLine(" ISNULL(a.summary, '') AS Explain, ISNULL(a.number, '') AS BillCode, CONVERT(varchar(10), a.Date, 121) BillDate,  ");
                         strSQL.AppendLine(" CASE WHEN a.vchtype = '12' THEN Cast(a.qty as decimal(20, 8)) ELSE Cast(abs(a.qty)  as decimal(20, 8)) END as SumQty,   ");
                         // SumTotal and BillTotal both come from T, the sum of DlyNtf totals per
                         // bill, and fall back to 0 when the bill has no detail rows.
                         strSQL.AppendLine(" ISNULL(BillTotal,0) as SumTotal, '' as FreeTotal ,ISNULL(BillTotal,0) as BillTotal , '' as ReTotal");
                         strSQL.AppendLine(" from DlyNdxNtf a  LEFT JOIN VipCards ON CardID = a.VipCardID left join Branch on Branch.BranchID = a.BranchId  left join Department e on a.DTypeId = e.typeid left join employee b on a.InputNo = b.typeId");

                         strSQL.AppendLine("  LEFT JOIN AuditingBill ab on ab.VchCode=a.VchCode ");
                         strSQL.AppendLine(" LEFT JOIN (SELECT SUM(Total) BillTotal,Vchcode BillID FROM DlyNtf GROUP BY Vchcode )T ON t.BillID=a.Vchcode");
                         strSQL.AppendLine(" LEFT JOIN (SELECT DISTINCT CAST(OgnVchCode AS BIGINT) SourceBillID From DlyNdx ) dly on dly.SourceBillID=a.VchCode");

                         strSQL.AppendLine(" left join Stock d2 on a.ktypeid2 = d2.typeId left join btype c on a.btypeid = c.typeId left join Stock d on a.ktypeid = d.typeId  left join employee f on f.typeid = a.etypeid   left join Branch br on br.BranchID = a.BranchId2");

                         // Notice bills get no draft or RedWord filter, so pwhere does not apply
                         // to them.
                         strSQL.AppendLine(" where a.vchcode in (" + BillNumberID + ")    and VchType = '" + BillTypeID + "' " + s_OrderBy);
                     }
                     else
                     {
                         #region
                         // Same columns as CheckBill, except that SourceBillID is always
                         // a.OgnVchCode; the kk subquery and the pwhere draft filter are added.
                         strSQL.AppendLine(" select   CASE WHEN Draft=4 THEN 1 ELSE 2 END  CheckState,a.OgnVchCode SourceBillID,a.SourceVchType SourceBillType,ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState,'" + BillNumberID + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_,d2.FullName KTypeName2, '" + paymoney + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + atypename + "' FullName,a.VipCardID ,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                         strSQL.AppendLine(" ISNULL(a.summary,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                         strSQL.AppendLine(" CASE WHEN a.vchtype='12' THEN Cast(a.qty as decimal(20,8)) ELSE Cast(abs(a.qty)  as decimal(20,8)) END  as SumQty,   ");
                         strSQL.AppendLine(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                         strSQL.AppendLine(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                         strSQL.AppendLine(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                         strSQL.AppendLine(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                         strSQL.AppendLine(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                         strSQL.AppendLine("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");

                         strSQL.AppendLine(" from Dlyndx a  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");

                         strSQL.AppendLine(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   left join Branch br on br.BranchID=a.BranchId2 ");
                         strSQL.AppendLine("  left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  " + tablename + " where  ");
                         strSQL.AppendLine("  UsedType='2')gg  ");

                         strSQL.AppendLine(" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk     ");

                         strSQL.AppendLine("  on kk.Vchcode=a.Vchcode ");
                         strSQL.AppendLine(" left join AuditingBill ab on ab.VchCode=a.VchCode");
                         // pwhere sits between the IN list and RedWord, so it must either start
                         // with "and" or be empty.
                         strSQL.AppendLine(" where a.vchcode in (" + BillNumberID + ") " + pwhere + " and RedWord='F'    and VchType='" + BillTypeID + "'  " + s_OrderBy);
                         #endregion
                     }
                     break;

                 // Woolprocess reads posted bills (draft='2') and has no AuditingBill join or
                 // AuditState column.
                 case "Woolprocess":

                     if (BillTypeID == "17" || BillTypeID == "24")
                     {
                         #region 需要根据帐户表进行查询
                         // For types 17 and 24, d2 (ktypeid2) is labelled kTypeID_/KTypeName and d
                         // (ktypeid) is labelled kTypeID2_/KTypeName2, the reverse of the labels
                         // in the other Woolprocess shape.
                         strSQL.AppendLine(" select  CASE WHEN Draft=4 THEN 1 ELSE 2 END  CheckState,a.OgnVchCode SourceBillID,a.SourceVchType SourceBillType,'" + BillNumberID + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID_,d2.FullName KTypeName ,'" + paymoney + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + atypename + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID2_,isnull(d.fullname,'') AS KTypeName2, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                         strSQL.AppendLine(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                         strSQL.AppendLine(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                         strSQL.AppendLine(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                         strSQL.AppendLine(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                         strSQL.AppendLine(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                         strSQL.AppendLine(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                         strSQL.AppendLine(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                         strSQL.AppendLine("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");

                         strSQL.AppendLine(" from Dlyndx a LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");

                         strSQL.AppendLine(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                         // Here BillNumberID is quoted as a single literal rather than placed in
                         // an IN list, so vchcode is compared with the whole text.
                         strSQL.AppendLine(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + s_OrderBy);
                     }
                         #endregion

                     else
                     {
                         #region
                         strSQL.AppendLine(" select  CASE WHEN Draft=4 THEN 1 ELSE 2 END  CheckState,a.OgnVchCode SourceBillID,a.SourceVchType SourceBillType,ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,'" + BillNumberID + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_,ISNULL(d2.fullname, '') AS KTypeName2, '" + paymoney + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + atypename + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                         strSQL.AppendLine(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                         strSQL.AppendLine(" CASE WHEN a.vchtype='12' THEN Cast(a.qty as decimal(20,8)) ELSE Cast(abs(a.qty)  as decimal(20,8)) END  as SumQty,   ");
                         strSQL.AppendLine(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                         strSQL.AppendLine(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                         strSQL.AppendLine(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                         strSQL.AppendLine(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                         strSQL.AppendLine(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                         strSQL.AppendLine("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");

                         strSQL.AppendLine(" from Dlyndx a LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");

                         strSQL.AppendLine(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   left join Branch br on br.BranchID=a.BranchId2 ");
                         // Same quoted-literal bill filter as the 17/24 shape, with posted,
                         // non-red bills of the given VchType.
                         strSQL.AppendLine(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + s_OrderBy);
                         #endregion
                     }
                     break;

                 case "Woolorder":
                     // Woolorder reads order headers from DlyNdxOrder and rebuilds their amounts
                     // from BakDlyOrder lines. PHType comes from PHID, and CheckID/CheckName are
                     // the input user.
                     strSQL.AppendLine("    select  a.PHID PHType, a.OgnVchCode SourceBillID,a.SourceVchType SourceBillType,ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState,a.VchType BillTypeID,'" + paymoney + "' PayMoneyAccount,'" + atyeptotal + "' atyeptotal,'" + atypename + "' FullName,a.todate, a.BranchId STypeID,branch.FullName STypeName,a.Vchcode BillID,a.VchType BillType,a.inputno CheckID,e2.fullname CheckName, c.typeid bTypeID_,f.typeid eTypeID_, e.typeid dTypeID_, isnull(c.fullname,'') AS BTypeName,f.typeid as eTypeID_, isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,  isnull(e.fullname,'') AS DTypeName,  ");
                     // For vchtype 211 the two stock roles swap: kTypeID_ and KTypeName come from
                     // ktypeid2 (s2), and the second-stock columns come from ktypeid (d). Other
                     // types put ktypeid first.
                     strSQL.AppendLine("  case when a.VchType='211' then a.KtypeId2 else   d.typeid end AS  kTypeID_,");
                     strSQL.AppendLine("  case when a.VchType='211' then s2.fullname else  isnull(d.fullname,'') end AS KTypeName,");
                     strSQL.AppendLine(" case when a.VchType='211' then a.KtypeId  else a.ktypeid2 end kTypeID2_,");
                     strSQL.AppendLine(" case when a.VchType='211' then isnull(d.fullname,'') else  s2.fullname end KTypeName2, ");
                     // This subquery must return at most one row per bill. It filters by the outer
                     // row's bill and the type, and takes the first matching account.
                     strSQL.AppendLine(" (select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.vchcode and c.vchtype='" + BillTypeID + "' and c.atypeid=ac.typeid and c.usedtype='2' ) as PayMoneyAccount1, ISNULL(a.comment,'') AS  Commnet, ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.date,121) billdate,     ");
                     // SumQty and SumTotal come from g, the per-bill sums of Qty and BargainTotal,
                     // shown as positive eight-decimal text.
                     strSQL.AppendLine("  CASE WHEN Cast(abs(g.qty)  as int)= abs(g.qty)  THEN Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,    ");
                     strSQL.AppendLine("  CASE WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as SumTotal,    ");
                     // FreeTotal is |YouHui| from h, and BillTotal is |g.Total| minus |h.YouHui|:
                     // Total 100 with YouHui -5 gives '95.00000000'. A bill with no lines for the
                     // listed account has a NULL YouHui, and then FreeTotal and BillTotal are NULL
                     // too. ReTotal repeats the SumTotal value.
                     strSQL.AppendLine("  CASE WHEN Cast( abs(h.YouHui) as int)= abs(h.YouHui) THEN Cast(Cast( abs(h.YouHui) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(h.YouHui) as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,  ");
                     strSQL.AppendLine("  CASE WHEN Cast(abs(g.Total)-abs(h.YouHui) as int)=abs(g.Total)-abs(h.YouHui)  THEN Cast(Cast( abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) END as BillTotal ,    ");
                     strSQL.AppendLine("  case WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as ReTotal     ");

                     strSQL.AppendLine("  from DlyNdxOrder a   left join Branch on Branch.BranchID=a.BranchId    left join Branch br on br.BranchID=a.BranchId2");
                     strSQL.AppendLine("  left join Department e on a.Dtypeid=e.typeid     ");
                     strSQL.AppendLine("  left join employee b on a.etypeid=b.typeId    left join Stock s2  on a.ktypeid2=s2.typeId left join  employee e2 on  e2.typeid=a.InputNo  ");

                     strSQL.AppendLine("   left join Stock d2  on a.ktypeid2=d2.typeId left join  employee f2 on  f2.typeid=a.InputNo   ");
                     strSQL.AppendLine(" left join AuditingBill ab on ab.VchCode=a.VchCode");
                     strSQL.AppendLine("   left join  employee f on  f.typeid=a.etypeid left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId left join  ");

                     // g and h repeat the IN list, so each aggregate reads only the listed bills'
                     // lines. g sums quantity and BargainTotal. h takes -SUM(qty*(1-Discount))
                     // over lines with the one listed ATypeid, so qty 10 at Discount 0.8 gives -2.
                     strSQL.AppendLine("   (select Vchcode,SUM(Qty) AS qty, SUM(BargainTotal) AS Total FROM     ");
                     strSQL.AppendLine("  BakDlyOrder     ");
                     strSQL.AppendLine("   where Vchcode in(" + BillNumberID + ") GROUP BY Vchcode) g ON g.Vchcode=a.Vchcode LEFT JOIN    ");

                     strSQL.AppendLine("  (select Vchcode,-SUM(qty*(1-Discount)) AS YouHui FROM BakDlyOrder where ATypeid='0000100001' and Vchcode in(" + BillNumberID + ") GROUP BY Vchcode) h ON  h.Vchcode=a.Vchcode  ");

                     strSQL.AppendLine("  left join (select Vchcode,SUM(TOTAL) AS SKTOTAL FROM BakDlyOrder    ");
                     strSQL.AppendLine("   where ( ATypeid LIKE '0000100003%' OR ATypeid LIKE '0000100004%' ) and Vchcode in(" + BillNumberID + ") GROUP BY Vchcode ) i  ON i.Vchcode=a.Vchcode   ");
                     strSQL.AppendLine("  where       ");
                     // The order query filters only by bill list and vchtype, with no draft or
                     // RedWord condition, and s_OrderBy comes last.
                     strSQL.AppendLine("  a.vchcode in(" + BillNumberID + ")  and vchtype='" + BillTypeID + "'   " + s_OrderBy);

                     break;
                 // An unknown IsBusiness leaves just a blank line as the query text, which is
                 // still passed to sql_table.
                 default:
                     strSQL.AppendLine(" ");
                     break;
             }


             // The SQL built for the chosen mode runs against the database named by DbName, and
             // the table returned by sql_table becomes the result.
             DataTable dt = new DataTable();
             dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSQL.ToString(), dt);
             return dt;
         }
         #endregion

         #region 查询进销存单据
         /// <summary>
         /// Searches bill headers in a date range. "Woolorder" searches order headers
         /// (DlyNdxOrder), and every other mode searches Dlyndx with a draft value set by the mode.
         /// Text filters become prefix or substring LIKE patterns, so an empty BTypeID_ gives like
         /// '%' and keeps every non-null value. Rights arrive from GetBillLimitSql as SQL fragments
         /// that are appended to the WHERE clauses.
         /// </summary>
         public override DataTable GetBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_)
         {
             System.Text.StringBuilder strSQL = new System.Text.StringBuilder();

             string isover = "";
             string inputno = "";
             string BranchIDin = "";
             // The rights flags are read for the user; ENum is then reset on every call.
             string dataAuth, productAuth, detailAuth;
             GetBillLimitSql(DbName, UserID, out dataAuth, out productAuth, out detailAuth);
             ENum = "1";

             // Each filter that ends up between quotes has its single quotes doubled. A null stays
             // null and is added as empty text when concatenated.
             STypeID_ = EscapeLiteral(STypeID_);
             BTypeID_ = EscapeLiteral(BTypeID_);
             ETypeID_ = EscapeLiteral(ETypeID_);
             ETypeID2_ = EscapeLiteral(ETypeID2_);
             KTypeID_ = EscapeLiteral(KTypeID_);
             DTypeID_ = EscapeLiteral(DTypeID_);
             BillCode = EscapeLiteral(BillCode);
             BillType = EscapeLiteral(BillType);
             Comment = EscapeLiteral(Comment);
             BeginDate = EscapeLiteral(BeginDate);
             EndDate = EscapeLiteral(EndDate);
             JHBeginDate = EscapeLiteral(JHBeginDate);
             JHEndDate = EscapeLiteral(JHEndDate);
             ZT = EscapeLiteral(ZT);
             UserID = EscapeLiteral(UserID);
             PTypeID_ = EscapeLiteral(PTypeID_);

             if (IsBusiness == "Woolorder")
             {

                 string vchtype = "";
                 if (!string.IsNullOrEmpty(BillType))
                 {
                     // An empty BillType leaves all vchtypes in the main query, but the product
                     // subquery still limits itself to vchtype 7 and 8.
                     vchtype = " and  a.vchtype='" + BillType + "' ";
                 }

                 string state = "";
                 // ZT "0" or empty means no IsOver filter, and any other value must equal IsOver.
                 // The todate range applies only when both ends are non-empty.
                 if (!string.IsNullOrEmpty(ZT) && ZT != "0")
                 {
                     state = " and a.IsOver='" + ZT + "' ";
                 }

                 if (JHBeginDate != "" && JHEndDate != "")
                 {

                     state = state + " and a.todate>='" + JHBeginDate + "' and a.todate<='" + JHEndDate + "'";
                 }

                 // STypeID_ must be non-null here. Empty gives like '%' and one code gives a
                 // prefix match. A list "01,02,03" gives And (a.BranchID like '01%' or a.BranchID
                 // like '02%' or a.BranchID like '03%' ), with the first and last pieces opening
                 // and closing the parentheses. Pieces are not trimmed, and a trailing comma makes
                 // the last piece like '%'.
                 if (STypeID_.ToString().Trim() == "")
                 {
                     BranchIDin = "  And a.BranchID like '" + STypeID_ + "%'  ";
                 }
                 else
                 {
                     string[] BranchIDs = STypeID_.Split(',');
                     if (BranchIDs.Length == 1)
                     {
                         BranchIDin = "  And a.BranchID like '" + STypeID_ + "%'  ";
                     }
                     else
                     {
                         for (int i = 0; i < BranchIDs.Length; i++)
                         {
                             if (i == 0)
                             {
                                 BranchIDin = BranchIDin + "  And (a.BranchID like '" + BranchIDs[i] + "%'  ";
                             }
                             else if (i == (BranchIDs.Length - 1))
                             {
                                 BranchIDin = BranchIDin + "  or a.BranchID like '" + BranchIDs[i] + "%' ) ";
                             }
                             else
                             {
                                 BranchIDin = BranchIDin + "  or a.BranchID like '" + BranchIDs[i] + "%'  ";
                             }
                         }
                     }
                 }

                 string inputnoWhere = "";
                 // DJTQ "0" limits the search to bills entered by ETypeID2_; any other value,
                 // including null, adds no filter.
                 if (DJTQ == "0")
                 {
                     inputnoWhere = " and a.InputNo='" + ETypeID2_ + "' ";
                 }

                 string table1 = "";
                 string table2 = "";

                 // table1 follows the btype c join in FROM because the BRight join refers to
                 // c.typeid. Both KNum branches add the Stock d join, which the select list reads
                 // for KTypeCode and KTypeName.
                 if (BNum == "1")
                 {
                     table1 = "  ";
                 }
                 else
                 {
                     table1 = table1 + "   left join Belrator_BRight wb on c.typeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                 }

                 if (KNum == "1")
                 {
                     table1 = table1 + " left join Stock d on a.ktypeid=d.typeId ";
                 }
                 else
                 {
                     table1 = table1 + "  left join Stock d on a.ktypeid=d.typeId   left join Belrator_KRight k on d.typeid=k.RightID    and k.Etypeid='" + UserID + "' ";
                 }

                 string table11 = "";
                 string table22 = "";
                 string table33 = "";
                 string SPType = "";

                 // The product filter is built only when PTypeID_ is set. It adds a.vchcode in
                 // (subquery) over order lines whose PtypeId starts with PTypeID_, repeating the
                 // header filters inside the subquery.
                 if (!string.IsNullOrEmpty(PTypeID_))
                 {
                     // UserID "00000" gets no rights joins. Other users get BRight unless BNum is
                     // "1", KRight only when BRight is joined and KNum is not "1", and pRight
                     // unless PNum is "1".
                     if (UserID == "00000")
                     {
                         table11 = "  ";
                         table22 = "   ";
                     }
                     else
                     {
                         if (BNum == "1")
                         {
                             table11 = "  ";
                         }
                         else
                         {
                             table11 = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                             if (KNum != "1")
                             {
                                 table11 = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "'   left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + UserID + "'  ";
                             }
                         }
                         if (PNum == "1")
                         {
                             table22 = "  ";
                         }
                         else
                         {
                             table22 = " left join Belrator_pRight kk on b.PtypeId=kk.RightID  and kk.Etypeid='" + UserID + "' ";
                         }
                     }
                     // table22 follows BakDlyOrder b because it joins on b.PtypeId, and table11
                     // follows DlyNdxOrder a because it joins on a.btypeid and a.ktypeid. Each
                     // join must come after the alias it refers to. GROUP BY keeps one code per
                     // bill in the IN list.
                     SPType = " and  a.vchcode in (   select a.Vchcode from BakDlyOrder b " + table22 + ",DlyNdxOrder a   " + isover + table11 + " where a.Vchcode=b.Vchcode and b.PtypeId like '" + PTypeID_ + "%' " + productAuth + dataAuth + "  and  a.etypeid like '" + ETypeID_ + "%'  and  a.Dtypeid like '" + DTypeID_ + "%'  and  (a.VchType='8'  or  a.VchType='7' )  and a.Number like '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like '" + KTypeID_ + "%'    " + vchtype + " and (a.comment like '%" + Comment + "%'  or a.Summary like '%" + Comment + "%' ) and a.Date>='" + BeginDate + "' " + inputno + "  and a.Date<='" + EndDate + "'  " + table33 + "   group by a.Vchcode) ";
                 }

                 // The per-bill total b, Vchtype e and employee g are joined through the WHERE
                 // clause. A header without lines, without a vchtype row or without an input
                 // employee is therefore left out, while the remaining joins are LEFT JOINs.
                 strSQL.AppendLine("    select   CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState,a.todate, a.IsOver,a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,  CONVERT(varchar(10),a.date,121) billdate ");

                 strSQL.AppendLine("  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");
                 strSQL.AppendLine("   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(d.usercode,'') as KTypeCode,   ");
                 strSQL.AppendLine("   isnull(d.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");
                 strSQL.AppendLine("   a.comment as Summary,  ");

                 // Total is the per-bill sum of DiscountPrice*Qty, so 3 units at 12.5 give
                 // '37.50000000'.
                 strSQL.AppendLine("  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( b.Total ");
                 strSQL.AppendLine("  as decimal(20,8)) as varchar(2000)) END as Total  ");

                 // The derived table b sums lines for every order bill, and the outer WHERE then
                 // keeps only the headers that pass the filters.
                 strSQL.AppendLine("  from (select b.Vchcode,SUM(b.DiscountPrice*b.Qty)as Total  FROM DlyNdxOrder a,BakDlyOrder b where a.Vchcode=b.Vchcode   group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + isover + " left join  btype c on  a.btypeid=c.typeId  left join Stock dd on  dd.typeid=a.ktypeId  " + table1 + " left join employee f on  f.typeid=a.etypeid left join Department DE  on a.Dtypeid=DE.TypeId  ");
                 strSQL.AppendLine(" left join AuditingBill ab on ab.VchCode=a.VchCode");
                 strSQL.AppendLine("   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                 // Fragments are concatenated directly after the btypeid LIKE, so each one, such
                 // as vchtype, BranchIDin, inputnoWhere or dataAuth, must start with its own "and"
                 // or be empty.
                 strSQL.AppendLine("  like '" + BTypeID_ + "%'   " + vchtype + inputno + table2 + BranchIDin + inputnoWhere + dataAuth);

                 strSQL.AppendLine(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "'    and a.ktypeid like '" + KTypeID_ + "%'  and a.etypeid like '" + ETypeID_ + "%'  AND a.Dtypeid like '" + DTypeID_ + "%'   " + SPType);
                 // Rows come back newest first by date.
                 strSQL.AppendLine("  and a.Number like '%" + BillCode + "%'   and  (a.comment like  '%" + Comment + "%'   or  a.Summary like '%" + Comment + "%' ) " + state + " order by date desc");

             }
             else
             {
                 string state = "", PHState = "";
                 string tabel2 = "";
                 // STypeID_2 holds the draft value required by the final filter and is reassigned
                 // below for every mode.
                 string STypeID_2 = "asaa";

                 if (STypeID_.ToString().Trim() == "")
                 {
                     BranchIDin = "  And ( a.BranchID like '" + STypeID_ + "%' or a.BranchID2 like '" + STypeID_ + "%' ) ";
                 }
                 else
                 {
                     // For "01,02" the loop produces And ( (a.BranchID like '01%' or a.BranchID2
                     // like '01%' ) or ( a.BranchID like '02%'or a.BranchID2 like '02%') ), so a
                     // bill is found through either branch column.
                     string[] BranchIDs = STypeID_.Split(',');
                     if (BranchIDs.Length == 1)
                     {
                         BranchIDin = "  And ( a.BranchID like '" + STypeID_ + "%' or a.BranchID2 like '" + STypeID_ + "%' )  ";
                     }
                     else
                     {
                         for (int i = 0; i < BranchIDs.Length; i++)
                         {
                             if (i == 0)
                             {
                                 // In the multi-branch case, each OR group tests BranchID and
                                 // BranchID2, as in the single-branch and empty cases
                                 // above.
                                 BranchIDin = BranchIDin + "  And ( (a.BranchID like '" + BranchIDs[i] + "%' or a.BranchID2 like '" + BranchIDs[i] + "%' )  ";
                             }
                             else if (i == (BranchIDs.Length - 1))
                             {
                                 BranchIDin = BranchIDin + "  or ( a.BranchID like '" + BranchIDs[i] + "%'or a.BranchID2 like '" + BranchIDs[i] + "%')  ) ";
                             }
                             else
                             {
                                 BranchIDin = BranchIDin + "  or ( a.BranchID like '" + BranchIDs[i] + "%' or a.BranchID2 like '" + BranchIDs[i] + "%' )  ";
                             }
                         }
                     }
                 }

                 // Woolprocess lists posted bills (draft 2) and Wooldraft lists drafts (draft 1);
                 // any other mode gets a value that is neither, compared as text in the final
                 // filter.
                 if (IsBusiness.Trim() == "Woolprocess")
                 {
                     STypeID_2 = "2";
                 }
                 else if (IsBusiness.Trim() == "Wooldraft")
                 {
                     STypeID_2 = "1";
                 }
                 else
                 {
                     STypeID_2 = "xxwwqqttyy";
                 }

                 if (DJTQ == "0")
                 {
                     inputno = " and a.InputNo='" + ETypeID2_ + "' ";
                 }

                 // With BNum "1" no customer-rights join is added. Otherwise BRight is joined on
                 // Btype b, whose join comes right before PHState in FROM.
                 if (BNum == "1")
                 {
                     PHState = " ";
                     state = "";
                 }
                 else
                 {
                     PHState = "  left join Belrator_BRight wb on b.typeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";

                 }

                 // PTypeID_ must be non-null here because ToString is called on it. When a product
                 // is given and the user is not "00000", the rights join moves to a.btypeid and
                 // may add KRight. tabel2 adds pRight on bb.PtypeId after the Stock d join, where
                 // bb (dlydataall) is already declared.
                 if (PTypeID_.ToString() != "")
                 {
                     if (UserID == "00000")
                     {
                         tabel2 = "   ";
                     }
                     else
                     {
                         if (BNum != "1")
                         {
                             PHState = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "'  ";

                             if (KNum != "1")
                             {
                                 PHState = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "'  left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + UserID + "'  ";
                             }
                         }
                         if (PNum == "1")
                         {
                             tabel2 = "  ";
                         }
                         else
                         {

                             tabel2 = " left join Belrator_pRight kk on bb.PtypeId=kk.RightID    and kk.Etypeid='" + UserID + "' ";
                         }
                     }
                 }

                 strSQL = new System.Text.StringBuilder();

                 // The inner query is DISTINCT because the dlydataall bb join can repeat a header
                 // once per detail row, and DISTINCT folds identical rows back together. The outer
                 // query adds empty KTypeName2/KTypeCode2 columns and the ordering. rdate is NULL
                 // whenever retypeid is NULL or empty.
                 strSQL.AppendLine(" select '' KTypeName2,'' KTypeCode2,* from ( select distinct CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState,case when isnull(retypeid,'')='' then null else rdate end rdate,f.retypeid,bfc.ifmust,a.dlyvchcode,a.vchtype BillTypeID, ");
                 // vchtype 254 gets a fixed name literal, and other types take v.name from
                 // vchtype.
                 strSQL.AppendLine("case a.vchtype when 254 then '受托代销结算清单' else v.name end as BillType,a.vchcode BillNumberID,a.draft,a.date BillDate,a.number BillCode, ");
                 strSQL.AppendLine("a.InputNo, b.usercode BTypeCode,b.fullname BTypeName,a.redword,a.AcceptState,e1.fullname UserName, ");
                 // checkandaccept is read from the linked bill (dlyvchcode) only when that bill is
                 // posted (draft 2) with redold 'F', and is 0 otherwise.
                 strSQL.AppendLine("ISNULL((select checkandaccept from dlyndx where vchcode=a.dlyvchcode and draft=2 and redold='F'),0) checkandaccept, ");

                 strSQL.AppendLine(" d.usercode KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName,   d.fullName KTypeName, ");
                 strSQL.AppendLine(" a.ktypeid,isnull(k2.fullname,'') as KType2Name,a.etypeid ,e.usercode ETypeCode,e.fullname ETypeName, a.xw_vsf1 as etypeid2,a.redold, ");
                 strSQL.AppendLine(" isnull(vc.cardno,'') as vctypeid,isnull(vc.HolderName,'') as HolderName, ");
                 strSQL.AppendLine(" vc.holderTel,vc.holderAdd, ");
                 // Qty keeps its sign for vchtypes 12, 100, 213, 230 and 254 and is made positive
                 // otherwise.
                 strSQL.AppendLine(" CASE WHEN a.vchtype in (12,100,213,230,254) THEN a.Qty ELSE ABS(a.Qty) END AS Qty, ");
                 // BranchID shows BranchId2 for the listed vchtypes and BranchId for all others.
                 strSQL.AppendLine(" CASE WHEN a.vchtype in (225,235,226,236,222,234) THEN a.BranchId2 ELSE a.BranchId END as BranchID,a.BtypeId,a.summary comment,a.comment summary, ");

                 // Total keeps its sign for the listed vchtypes, is forced to 0 for vchtype 125
                 // and is otherwise absolute. A type 11 bill with Total -80 shows 80, while a type
                 // 12 bill keeps -80.
                 strSQL.AppendLine("case WHEN a.vchtype in (12,100,213,57,230,4,66,254) THEN a.Total ");
                 strSQL.AppendLine("when a.vchtype=125 then 0 ");
                 strSQL.AppendLine("else ABS(a.Total)  ");
                 strSQL.AppendLine("end as Total,a.PrintNum,AccountTime, e1.fullname as inputname,a.linktel,a.linkman,a.address,  ");

                 strSQL.AppendLine(" a.vipcardid,a.ifcheck, '' AS auditFlag ,0 yftotal,0.00 alltotal ,f.petypeid from dlyndx a   ");

                 strSQL.AppendLine(" LEFT JOIN dlydataall bb on a.vchcode=bb.vchcode   ");

                 strSQL.AppendLine(" LEFT JOIN  Btype b ON a.BtypeId=b.TypeId " + PHState);
                 strSQL.AppendLine(" LEFT JOIN Stock d on a.ktypeid=d.typeId  " + tabel2);
                 strSQL.AppendLine(" LEFT JOIN Department DE on a.Dtypeid=DE.typeId  ");

                 strSQL.AppendLine("LEFT JOIN vchtype v on a.vchtype=v.vchtype   ");
                 strSQL.AppendLine(" LEFT JOIN AuditingBill ab on ab.VchCode=a.VchCode");
                 strSQL.AppendLine(" LEFT JOIN vipcards vc on a.vipcardid=vc.cardid   left join Stock k2 on a.KTypeId2=k2.TypeId   left join employee e on a.EtypeId=e.TypeId  ");
                 strSQL.AppendLine(" LEFT JOIN employee e1 on a.inputno=e1.TypeId   left join dbo.DlyNdxB f ON a.Vchcode = f.Vchcode    ");
                 // The BillFlowConfig row must match the vchtype, have ifmust=1 and match a branch
                 // key. The effective branch is BranchId for vchtypes 224, 232, 235 and 236, and
                 // otherwise BranchId2 unless that is empty or NULL. If the effective branch
                 // starts with '00001' the key is '00001' itself, so '00001003' gives '00001'
                 // while '00002003' is used unchanged.
                 strSQL.AppendLine(" LEFT JOIN BillFlowConfig bfc ON bfc.Vchtype=a.VchType AND bfc.ifmust=1 AND bfc.Branchid ");
                 strSQL.AppendLine("=(CASE WHEN LEFT( ");
                 strSQL.AppendLine("(CASE WHEN a.vchtype in (224,232,235,236) THEN a.BranchId ELSE  ");
                 strSQL.AppendLine("(CASE WHEN BranchId2='' OR ISNULL(BranchId2,'')='' THEN a.BranchId ELSE a.BranchId2 END)  END),5)='00001' THEN '00001' ELSE  ");
                 strSQL.AppendLine("(CASE WHEN a.vchtype in (224,232,235,236) THEN a.BranchId ELSE  ");
                 strSQL.AppendLine("(CASE WHEN BranchId2='' OR ISNULL(BranchId2,'')='' THEN a.BranchId ELSE a.BranchId2 END)  END) ");
                 strSQL.AppendLine(" END) ");
                 // BETWEEN makes the date range inclusive at both ends, compared with the escaped
                 // text values.
                 strSQL.AppendLine("where 1=1  and a.date BETWEEN '" + BeginDate + "' AND '" + EndDate + "'  ");

                 // The product filter keeps bills with a line whose ptypeid starts with PTypeID_
                 // within the same dates. Woolprocess searches dlydata and the other modes search
                 // BakDly, each with the detailAuth fragment appended.
                 if (!string.IsNullOrEmpty(PTypeID_))
                 {
                     if (IsBusiness.Trim() == "Woolprocess")
                     {
                         strSQL.AppendLine(" AND a.Vchcode IN ( SELECT Vchcode FROM dlydata WHERE date BETWEEN '" + BeginDate + "' AND '" + EndDate + "' and ptypeid LIKE '" + PTypeID_ + "%'" + detailAuth + ")   ");
                     }
                     else
                     {
                         strSQL.AppendLine(" AND a.Vchcode IN ( SELECT Vchcode FROM BakDly WHERE date BETWEEN '" + BeginDate + "' AND '" + EndDate + "' and  ptypeid LIKE '" + PTypeID_ + "%'" + detailAuth + ") ");
                     }
                 }

                 if (!string.IsNullOrEmpty(BillType))
                 {

                     strSQL.AppendLine("  and  a.vchtype='" + BillType + "'");
                 }
                 // Comment is matched against both Summary and Comment. The select list labels
                 // a.summary as comment and a.comment as summary.
                 strSQL.AppendLine("and a.number like '%" + BillCode + "%' and (a.Summary like '%" + Comment + "%' or a.Comment like '%" + Comment + "%' ) AND a.Dtypeid like '" + DTypeID_ + "%'  ");
                 strSQL.AppendLine("  and a.btypeid like '" + BTypeID_ + "%'  and a.etypeid like '" + ETypeID_ + "%' and a.ktypeid like '" + KTypeID_ + "%'   " + state + state + BranchIDin + inputno + dataAuth);

                 // Types 232, 230 and 234 are excluded, only Redold 'F' rows are kept, and draft
                 // must equal STypeID_2. The closing ") temp" ends the DISTINCT subquery opened in
                 // the first select line.
                 strSQL.AppendLine(" and a.vchtype <> 232 and a.vchtype <> 230 and a.vchtype <> 234  AND a.Redold = 'F' and a.draft='" + STypeID_2 + "' ) temp ");
                 strSQL.AppendLine(" ORDER BY temp.BillDate desc ");

             }

             // Unlike GetBusinessBillReport, this method runs the text through Query and returns
             // the first table of the result.
             return DBManager.SQLDBManger.getDbHelper(DbName).Query(strSQL.ToString()).Tables[0];
         }
         #endregion

         /// <summary>
         /// 会员卡充值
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
         public override string VipCardRecharge(string DbName, string CardNO, string ETypeID_, string STypeID_, string PayAtypeID_, string PayMoney, string Preferential, string Comment, string LoginID, string BillCode)
         {
             //先获取编号
             string Codesql = "declare @p6 nvarchar(4000)  set @p6 = N''  exec FN_VchNumber_Get @VchType = 125,@Date = N'" + DateTime.Now.ToString("yyyy-MM-dd") + "',@BranchId = N'',@PCName = N'',@IsMustNoSame = 1,@Number = @p6 output select @p6";
             // FN_VchNumber_Get is called for VchType 125 with today's date and an empty branch,
             // and the output number is selected back. Its first cell becomes strNumber, so the
             // call must return at least one row.
             DataTable CodeDT = DBManager.SQLDBManger.getDbHelper(DbName).Query(Codesql).Tables[0];
             // An empty or null gift amount is sent as "0"; PayMoney is passed exactly as given.
             Preferential = string.IsNullOrEmpty(Preferential) ? "0" : Preferential;
             var param = new Dictionary<string, object>();//存储过程的参数
             DataTable dt = new DataTable();
             param.Add("DateTime", DateTime.Now.ToString("yyyy-MM-dd"));              //日期
             param.Add("CardId", CardNO);               //会员卡id
             param.Add("Etypeid", ETypeID_);             //经办人id
             param.Add("Atypeid", PayAtypeID_);             //付款方式id
             param.Add("BranchId", STypeID_);            //门店
             param.Add("FillMoney", PayMoney);               //充值金额
             // 621355968000000000 is the tick count at the Unix epoch. Subtracting it from UTC
             // ticks and dividing by 10,000,000 ticks per second therefore gives whole seconds
             // since the epoch. TVchcode and JMVchcode read the clock separately, so they can
             // differ by one second if a second boundary falls between the two reads.
             param.Add("TVchcode", (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000);
             param.Add("Comment", Comment);           //备注
             param.Add("IfTrans", "0");
             param.Add("OperatorId", ETypeID_);              //操作员id
             param.Add("strNumber", CodeDT.Rows[0][0].ToString());             //单据编号
             param.Add("YHTotal", Preferential);               //赠送金额
             param.Add("cash", "1");  //现金充值1 授信充值0
             param.Add("shopid", "");  //一般为空
             param.Add("deskid", 0);  //一般为0
             param.Add("JMVchcode", ((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000));               //单据编号数字形式
             param.Add("PayTypeids", "0,");               //付款方式数组

             // The procedure name and the parameter dictionary go to sql_table_cz, and the method
             // returns "true" whenever that call returns without throwing.
             dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_cz("FZCardsFillMoneyPro", dt, param).Copy();

             return "true";

         }

         /// <summary>
         /// Doubles each single quote so a value can sit inside a T-SQL '...' literal, so it's
         /// becomes it''s. Null is returned as null.
         /// </summary>
         private static string EscapeLiteral(string value)
         {
             return value == null ? null : value.Replace("'", "''");
         }

         /// <summary>
         /// Checks that every comma-separated piece parses as a long and then returns the input
         /// unchanged, ready to be spliced into IN (...). "101,102" passes, and so does "101, 102"
         /// because TryParse allows surrounding spaces. "101,,102" or "101,x" throws
         /// ArgumentException naming BillNumberID, while null and empty are returned without
         /// checks.
         /// </summary>
         private static string CheckVchCodeList(string value)
         {
             if (string.IsNullOrEmpty(value))
             {
                 return value;
             }
             foreach (string part in value.Split(','))
             {
                 long code;
                 if (!long.TryParse(part, out code))
                 {
                     throw new ArgumentException("Invalid bill number list.", "BillNumberID");
                 }
             }
             return value;
         }

    
    }
}
