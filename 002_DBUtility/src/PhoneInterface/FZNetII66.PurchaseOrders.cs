/*
 * Builds SQL text for the bill, purchase-order and colour/size purchase reports of one account
 * database and runs it through SQLDBManger.getDbHelper(DbName). GetBusinessBillReport returns the
 * header row of one bill, or for purchase orders the header rows of several bills with their
 * combined totals. GetBusinessInReport returns a filtered bill list: it first calls
 * GetBillLimitSql for permission fragments, then reads the class fields BNum, KNum and PNum to
 * decide which rights joins to splice into the FROM clause. GetProcurementDetailStat returns one
 * page of colour/size purchase lines and reports the overall quantity and amount through its ref
 * parameters. Filter values are passed through SqlText before being concatenated into the SQL.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using DBUtility.DBManager;
using Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// 获取单据报表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="SortID">1数量大到小 2 数量小到大 3 金额大到小 4金额小到大</param>
        /// <param name="IsBusiness">进销存分类 Woolorder  采购订单 Woolaudit 采购/销售 单据审核 Wooldraft 采购销售单据草稿 Woolprocess其他单据查询 </param>
        /// <param name="BillTypeID">单据类型编号</param> 
        /// <returns></returns>
        public override DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            // asc collects the SQL text. orderby stays empty unless SortID is one of "1" to "4",
            // so a null or other SortID leaves the rows in the order the database returns them.
            StringBuilder asc = new StringBuilder();
            string orderby = "";
            BillTypeID = SqlText(BillTypeID);
            BillNumberID = SqlText(BillNumberID);
            // BillNumberIn turns a comma list into a quoted IN list, e.g. "A1,B2" becomes
            // "'A1','B2'"; a null BillNumberID stays null. Only the Woolorder query uses this
            // list; the other branches compare vchcode to BillNumberID as a single value.
            string BillNumberIn = BillNumberID == null ? null : "'" + BillNumberID.Replace(",", "','") + "'";
            if (SortID != null)
            {
                // SortID is trimmed before comparing, so " 3 " still orders by SumTotal
                // descending.
                if (SortID.ToString().Trim() == "1")
                {
                    orderby = " order by SumQty desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    orderby = " order by SumQty asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    orderby = " order by SumTotal desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    orderby = " order by SumTotal asc  ";
                }
            }

            // IsBusiness picks the query shape: Woolaudit and Wooldraft read Dlyndx rows with
            // draft '1', Woolprocess reads the same columns with draft '2', and Woolorder reads
            // DlyNdxOrder with totals taken from BakDlyOrder.
            switch (IsBusiness)
            {
                case "Woolaudit":
                case "Wooldraft":
                    #region 单据审核
                    // The first two columns echo the requested type and number back as literals,
                    // so each row carries them whatever the joins find. VipCardID is matched to
                    // VipCards.CardID, and BranchId to Branch for the store name.
                    asc.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VipCardID,VipCards.CardNo, a.BranchId STypeID,branch.FullName STypeName , c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.summary,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                    asc.Append(" ISNULL(a.Comment,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                    // Quantities and amounts come back as text of a decimal(20,8) value; a qty of
                    // -3 yields '3.00000000' because abs is taken first. SumTotal is Preferential
                    // plus Total, FreeTotal is Preferential alone, BillTotal is Total and ReTotal
                    // is AtypeTotal.
                    asc.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                    asc.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                    asc.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                    asc.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                    asc.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                    asc.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                    asc.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                    asc.Append(" from Dlyndx a  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                    asc.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                    // Only the bill whose vchcode equals BillNumberID, with draft '1', RedWord 'F'
                    // and the given VchType, is returned; the sort clause comes last, after the
                    // WHERE.
                    asc.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + orderby);
                    #endregion
                    break;
                case "Woolprocess":
                    #region 其他查询
                    // Same select list and joins as the audit branch; only the draft value in the
                    // WHERE differs.
                    asc.Append(" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.VipCardID,VipCards.CardNo, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.summary,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                    asc.Append(" ISNULL(a.Comment,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                    asc.Append(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                    asc.Append(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                    asc.Append(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                    asc.Append(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                    asc.Append(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                    asc.Append(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                    asc.Append("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                    asc.Append(" from Dlyndx a LEFT JOIN VipCards ON CardID=a.VipCardID  left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                    asc.Append(" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                    // draft '2' here versus '1' above is what separates the Woolprocess result
                    // from Woolaudit and Wooldraft.
                    asc.Append(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + orderby);
                    #endregion
                    break;
                case "Woolorder":
                    #region 采购查询
                    // For order bills, CheckName is the employee matching InputNo (alias e2).
                    // BillID appears twice in the select list: first as the echoed literal, then
                    // as a.Vchcode.
                    asc.Append("    select  '" + BillTypeID + "' BillTypeID,'" + BillNumberID + "' BillID,a.todate, a.BranchId STypeID,branch.FullName STypeName,a.Vchcode BillID,a.VchType BillType,a.inputno CheckID,e2.fullname CheckName, c.typeid bTypeID_,f.typeid eTypeID_, e.typeid dTypeID_, isnull(c.fullname,'') AS BTypeName,f.typeid as eTypeID_, isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,  isnull(e.fullname,'') AS DTypeName,  ");
                    // For VchType 211 the two stock columns swap: kTypeID_ and KTypeName come from
                    // KtypeId2 (s2), and kTypeID2_ and KTypeName2 come from KtypeId (d). For every
                    // other type, KtypeId is the first stock and KtypeId2 the second.
                    asc.Append("  case when a.VchType='211' then a.KtypeId2 else   d.typeid end AS  kTypeID_,");
                    asc.Append("  case when a.VchType='211' then s2.fullname else  isnull(d.fullname,'') end AS KTypeName,");
                    asc.Append(" case when a.VchType='211' then a.KtypeId  else a.ktypeid2 end kTypeID2_,");
                    asc.Append(" case when a.VchType='211' then isnull(d.fullname,'') else  s2.fullname end KTypeName2, ");
                    // PayMoneyAccount is the name of one account, taken with top 1 and no
                    // ordering, from the bill's BakDly lines with usedtype '2' and the same
                    // vchtype. It is null when no such line exists.
                    asc.Append(" (select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + "' and c.atypeid=ac.typeid and c.usedtype='2' ) as PayMoneyAccount, ISNULL(a.comment,'') AS  Commnet, ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.date,121) billdate,     ");
                    // Amounts here come from the derived tables g and h rather than from the index
                    // row, and the absolute value of each is taken before formatting.
                    asc.Append("  CASE WHEN Cast(abs(g.qty)  as int)= abs(g.qty)  THEN Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,    ");
                    asc.Append("  CASE WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(20))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as SumTotal,    ");
                    asc.Append("  CASE WHEN Cast( abs(h.YouHui) as int)= abs(h.YouHui) THEN Cast(Cast( abs(h.YouHui) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(h.YouHui) as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,  ");
                    // BillTotal is |g.Total| minus |h.YouHui|; a Total of 1000 and a YouHui of -50
                    // give 950.00000000.
                    asc.Append("  CASE WHEN Cast(abs(g.Total)-abs(h.YouHui) as int)=abs(g.Total)-abs(h.YouHui)  THEN Cast(Cast( abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) END as BillTotal ,    ");
                    asc.Append("  case WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as ReTotal     ");
                    asc.Append("  from DlyNdxOrder a    left join Branch on Branch.BranchID=a.BranchId ");
                    asc.Append("  left join Department e on a.Dtypeid=e.typeid     ");
                    asc.Append("  left join employee b on a.etypeid=b.typeId    left join Stock s2  on a.ktypeid2=s2.typeId left join  employee e2 on  e2.typeid=a.InputNo  ");
                    asc.Append("   left join Stock d2  on a.ktypeid2=d2.typeId left join  employee f2 on  f2.typeid=a.InputNo   ");
                    // The trailing comma after the last left join makes g, h and i single-row
                    // tables cross-joined to every header row, so each returned row carries the
                    // same totals.
                    asc.Append("   left join  employee f on  f.typeid=a.etypeid left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId ,  ");
                    // g sums Qty and Total over the lines of all bills in BillNumberIn, not per
                    // bill: asking for "A1,B2" gives both rows the combined figures.
                    asc.Append("   (select SUM(Qty) AS qty, SUM(Total) AS Total FROM     ");
                    asc.Append("  BakDlyOrder       ");
                    asc.Append("   where Vchcode in(" + BillNumberIn + ")) g,    ");
                    // h negates the sum of qty*(1-Discount) over lines whose ATypeid equals the
                    // fixed id, and abs(h.YouHui) above turns it positive again. With no matching
                    // lines the sum is NULL, and that NULL carries through to FreeTotal and
                    // BillTotal.
                    asc.Append("  (select -SUM(qty*(1-Discount)) AS YouHui FROM BakDlyOrder where ATypeid='0000100001' and Vchcode in(" + BillNumberIn + ")) h,   ");
                    asc.Append("  (select SUM(TOTAL) AS SKTOTAL FROM BakDlyOrder    ");
                    asc.Append("   where ( ATypeid LIKE '0000100003%' OR ATypeid LIKE '0000100004%' ) and Vchcode in(" + BillNumberIn + ") ) i    ");
                    asc.Append("  where       ");
                    asc.Append("  a.vchcode in(" + BillNumberIn + ")  and vchtype='" + BillTypeID + "'   " + orderby);
                    #endregion
                    break;
                // Any other IsBusiness value leaves a one-space query text for sql_table.
                default:
                    asc.Append(" ");
                    break;
            }
            DataTable ds = new DataTable();
            // The empty table is handed to sql_table, and the table it returns is what the caller
            // receives.
            ds = SQLDBManger.getDbHelper(DbName).sql_table(asc.ToString(), ds);
            return ds;
        }
         
         
        /// <summary>
        /// 单据列表的权限过滤（放在 WHERE 之后）：用户 00000 不过滤；其他用户先读取其权限标志，
        /// dataAuth 限往来单位与仓库（a.btypeid、a.ktypeid），productAuth 限订单明细 b 的商品，detailAuth 限单据明细的 ptypeid
        /// </summary>
        protected void GetBillLimitSql(string DbName, string UserID, out string dataAuth, out string productAuth, out string detailAuth)
        {
            // All three outputs start empty so callers can append them to a WHERE clause
            // unconditionally; for user 00000 nothing is added.
            dataAuth = productAuth = detailAuth = "";
            if (UserID != "00000")
            {
                GetUserPower(DbName, UserID);
                // dataAuth joins two fragments, one on a.btypeid with BNum and one on a.ktypeid
                // with KNum, so the query it is appended to must name the bill index a.
                dataAuth = GetLimitSqlStr("a.btypeid", "BNum", UserID) + GetLimitSqlStr("a.ktypeid", "KNum", UserID);
                // productAuth refers to alias b, so it fits queries whose order lines are aliased
                // b. detailAuth names no alias and is used inside a subquery over a single line
                // table, as in the product join further down.
                productAuth = GetLimitSqlStr("b.PtypeId", "PNum", UserID);
                detailAuth = GetLimitSqlStr("ptypeid", "PNum", UserID);
            }
        }

        /// <summary>
        /// 获取采购订单进度
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="SortID">排序方式</param>
        /// <param name="STypeID_">门店</param>
        /// <param name="IsBusiness">单据标识 进销存使用</param>
        /// <param name="BTypeID_">供应商编号</param>
        /// <param name="ETypeID_">业务员编号</param>
        /// <param name="ETypeID2_">制单人编号</param>
        /// <param name="KTypeID_">管理仓库编号</param>
        /// <param name="DTypeID_">往来部门编号</param>
        /// <param name="BillCode">单据编码</param>
        /// <param name="BillType">单据类型编码</param>
        /// <param name="Comment">备注</param>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="JHBeginDate">交货开始日期</param>
        /// <param name="JHEndDate">交货结束日期</param>
        /// <param name="ZT">进度状态 0 所有  1 完成</param>
        /// <param name="DJTQ">单据条件 0所制单据  1我的单据 2下属单据 3所有单据</param>
        /// <param name="UserID">用户ID</param>
        /// <param name="PTypeID_">商品编号</param>
        /// <returns></returns>
        public override DataTable GetBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_)
        {
            StringBuilder asc = new StringBuilder();

            string dataAuth = "";//数据权限
            string dataAuth2 = "";//工作组权限
            string productAuth, detailAuth;//商品权限
            // GetBillLimitSql receives UserID as it arrived, before SqlText is applied below. The
            // BNum, KNum and PNum fields compared later in this method are read only when UserID
            // is not 00000, the same case in which GetBillLimitSql calls GetUserPower.
            GetBillLimitSql(DbName, UserID, out dataAuth, out productAuth, out detailAuth);

            // When a filter is empty after SqlText, the LIKE 'x%' conditions below become LIKE
            // '%', which matches any non-null column value.
            STypeID_ = SqlText(STypeID_);
            BTypeID_ = SqlText(BTypeID_);
            ETypeID_ = SqlText(ETypeID_);
            ETypeID2_ = SqlText(ETypeID2_);
            KTypeID_ = SqlText(KTypeID_);
            DTypeID_ = SqlText(DTypeID_);
            BillCode = SqlText(BillCode);
            BillType = SqlText(BillType);
            Comment = SqlText(Comment);
            BeginDate = SqlText(BeginDate);
            EndDate = SqlText(EndDate);
            JHBeginDate = SqlText(JHBeginDate);
            JHEndDate = SqlText(JHEndDate);
            ZT = SqlText(ZT);
            UserID = SqlText(UserID);
            PTypeID_ = SqlText(PTypeID_);
            // ENum is a class field set to "1" on every call; this method does not read it
            // afterwards.
            ENum = "1";//代表商品全部显示
            string StypeIDSql = ""; ;//门店SQL变量
            // Woolorder lists purchase orders from DlyNdxOrder. Every other IsBusiness value goes
            // to the else branch, which builds a query only for Woolprocess and Wooldraft.
            if (IsBusiness == "Woolorder")
            {
                //采购订单列表
                string BillTypeSql = "";//单据类型
                // An empty BillType adds no type filter to the main query, while the product
                // subquery further down still limits itself to VchType 7 or 8.
                if (!string.IsNullOrEmpty(BillType))
                {
                    BillTypeSql = " and  a.vchtype='" + BillType + "' ";
                }
                string ZTSql = "";//查询状态
                // ZT "0" or empty means every state; any other value must equal a.IsOver, e.g. ZT
                // "1" keeps only finished orders.
                if (!string.IsNullOrEmpty(ZT) && ZT != "0")
                {
                    ZTSql = " and a.IsOver='" + ZT + "' ";
                }
                // The delivery-date range is applied only when both ends are given; with only one
                // end set, no todate filter is added.
                if (JHBeginDate != "" && JHEndDate != "")
                {
                    ZTSql = ZTSql + " and a.todate>='" + JHBeginDate + "' and a.todate<='" + JHEndDate + "'";
                }

                // An empty store list gives like '%', i.e. any non-null BranchID.
                if (STypeID_.ToString().Trim() == "")
                {
                    StypeIDSql = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    // Each comma-separated store id becomes a prefix match, and the matches are
                    // ORed inside one parenthesis: "01,02,03" yields And (a.BranchID like '01%' or
                    // a.BranchID like '02%' or a.BranchID like '03%' ). A single id needs no
                    // parentheses.
                    string[] bList = STypeID_.Split(new char[] { ',' });
                    if (bList.Length == 1)
                    {
                        StypeIDSql = "  And a.BranchID like '" + STypeID_ + "%'  ";
                    }
                    else
                    {
                        for (int i = 0; i < bList.Length; i++)
                        {
                            // With at least two ids, the first one opens the parenthesis and the
                            // last one closes it, so the group is always balanced.
                            if (i == 0)
                            {
                                StypeIDSql = StypeIDSql + "  And (a.BranchID like '" + bList[i] + "%'  ";
                            }
                             
                            else if (i == bList.Length - 1)
                            {
                                StypeIDSql = StypeIDSql + "  or a.BranchID like '" + bList[i] + "%' ) ";
                            }
                             
                            else
                            {
                                StypeIDSql = StypeIDSql + "  or a.BranchID like '" + bList[i] + "%'  ";
                            }
                             
                        }
                    }
                }

                string JDZ = "";
                // Only DJTQ "0" restricts the list to bills whose InputNo equals ETypeID2_; "1",
                // "2", "3" and any other value add no creator filter in this method.
                if (DJTQ == "0")//制表条件 0所制单据  1我的单据 2下属单据 3所有单据
                {
                    JDZ = " and a.InputNo='" + ETypeID2_ + "' ";
                }

                string BRDataRightSql2 = "";
                string KRDataRightSql2 = "";//当前工作组权限


                // These joins are spliced into the main FROM after the btype c and Stock dd joins,
                // so they may refer to c and dd; placing them earlier would leave those aliases
                // undefined. When KNum is "1" a Stock join is appended; otherwise a
                // Belrator_KRight join on dd.typeid is appended.
                if (UserID != "00000")
                {
                    if (BNum == "1")
                    {
                        BRDataRightSql2 = "  ";
                    }
                    else
                    {
                        BRDataRightSql2 = "   left join Belrator_BRight wb on c.typeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                    }
                     


                    if (KNum == "1")
                    {
                        BRDataRightSql2 += " left join Stock d on a.ktypeid=dd.typeId ";
                    }
                     
                    else
                    {
                        BRDataRightSql2 += "   left join Belrator_KRight k on dd.typeid=k.RightID   and k.Etypeid='" + UserID + "' ";
                    }
                }


                //商品
                string PTypeIDSql = "";
                string dataRightSql = "";
                string dataRightSql2101 = "";
                string dataRightSql2102 = "";

                // The product filter is a subquery of bill numbers that have a line whose PtypeId
                // starts with PTypeID_. It repeats the header filters, so the subquery and the
                // main query narrow to the same bills.
                if (!string.IsNullOrEmpty(PTypeID_))
                {
                    if (UserID == "00000")
                    {
                        dataRightSql2101 = "  ";
                        dataRightSql2102 = "   ";
                        
                    }
                    else
                    {
                        // dataRightSql2101 follows DlyNdxOrder a in the subquery and joins on
                        // a.btypeid and a.ktypeid. With BNum "1" neither rights join is added,
                        // even if KNum is not "1"; with KNum "1" only the btype rights join
                        // remains.
                        if (BNum == "1")
                        {
                            dataRightSql2101 = "  ";
                        }
                        else
                        {
                            dataRightSql2101 = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                            if (KNum == "1")
                            {

                            }
                            else
                            {
                                dataRightSql2101 = "  left join Belrator_BRight wb on a.btypeid=wb.RightID and wb.Etypeid='" + UserID + "'"
                                                           + "    left join Belrator_KRight k on a.ktypeid=k.RightID    and k.Etypeid='" + UserID + "'  ";
                            }
                        }

                        // dataRightSql2102 is placed straight after BakDlyOrder b because it joins
                        // on b.PtypeId.
                        if (PNum == "1")
                        {
                            dataRightSql2102 = "  ";
                        }
                        else
                        {
                            dataRightSql2102 = " left join Belrator_pRight kk on b.PtypeId=kk.RightID   and kk.Etypeid='" + UserID + "' ";
                        }
                    }

                    // Inside the subquery the type is fixed to VchType 8 or 7, and group by
                    // a.Vchcode returns each bill once however many of its lines match.
                    // productAuth applies to b and dataAuth to a, matching the aliases used here.
                    PTypeIDSql = " and  a.vchcode in (   select a.Vchcode from BakDlyOrder b " + dataRightSql2102 + ",DlyNdxOrder a   " + dataRightSql + dataRightSql2101 + " where a.Vchcode=b.Vchcode and b.PtypeId like '" + PTypeID_ + "%' " + productAuth + "  "
                                             + "and  a.etypeid like '" + ETypeID_ + "%'  and  a.Dtypeid like '" + DTypeID_ + "%'  and  (a.VchType='8'  or  a.VchType='7' )  and a.Number like '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' "
                                            + "and a.ktypeid like '" + KTypeID_ + "%'    " + BillTypeSql + " and a.comment like '" + Comment + "%'  and a.Date>='" + BeginDate + "' " + dataAuth + "  and a.Date<='" + EndDate + "'  " + dataAuth2 + "   group by a.Vchcode) ";
                }
                // todate and IsOver give the caller the delivery date and completion state of each
                // order.
                asc.Append("    select   a.todate, a.IsOver,a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,  CONVERT(varchar(10),a.date,121) billdate ");
                asc.Append("  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");
                asc.Append("   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(dd.usercode,'') as KTypeCode,   ");
                asc.Append("   isnull(dd.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");
                asc.Append("   a.comment as Summary,  ");
                // Total is the per-bill amount from derived table b, formatted like the other
                // amounts as decimal(20,8) text.
                asc.Append("  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( b.Total ");
                asc.Append("  as decimal(20,8)) as varchar(2000)) END as Total  ");
                // b computes SUM(DiscountPrice*Qty) per Vchcode; lines of 2 at 10.5 and 3 at 4
                // give 33. It joins DlyNdxOrder, so lines without an index row are not counted.
                asc.Append("  from (select b.Vchcode,SUM(b.DiscountPrice*b.Qty)as Total FROM DlyNdxOrder a     ,BakDlyOrder b where a.Vchcode=b.Vchcode  ");
                asc.Append(" group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + dataRightSql + " left join  btype c on  a.btypeid=c.typeId  left join Stock dd on  dd.typeid=a.ktypeId  " + BRDataRightSql2 + " left join employee f on  f.typeid=a.etypeid left join Department DE ");
                asc.Append("    on a.Dtypeid=DE.TypeId  ");
                // Vchtype e and employee g are joined through the WHERE clause. Bills whose type
                // has no Vchtype row, or whose InputNo has no employee row, are dropped, unlike
                // the left-joined supplier, stock, salesman and department.
                asc.Append("   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                asc.Append("  like '" + BTypeID_ + "%'   " + BillTypeSql + dataAuth + dataAuth2 + StypeIDSql + KRDataRightSql2 + JDZ);
                // Both date bounds are inclusive, and stock, salesman and department are prefix
                // matches.
                asc.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "'    and a.ktypeid like '" + KTypeID_ + "%'  and a.etypeid like '" + ETypeID_ + "%'  AND a.Dtypeid like '" + DTypeID_ + "%'   " + PTypeIDSql);
                // BillCode is matched anywhere in a.Number ('%x%'), while Comment is matched only
                // as a prefix; ZTSql, with its state and delivery-date conditions, comes last.
                asc.Append("  and a.Number like '%" + BillCode + "%'   and a.comment like  '" + Comment + "%'   " + ZTSql);
            }
             
            else
            {
                // Woolprocess and Wooldraft share the filters built from here on and differ mainly
                // in the draft condition and a few columns.
                string ENumSql = "";
                string HistorySql = "";
                string HistorySql2 = "";

                string dataRightSql = "";
                string dataRightSql2102 = "";
                string dataRightSql2101 = "";
                string PTypeIDSql = "";

                //单据类型 其他型据查询 及单据审核
                string BillTypeSql = "";
                // A non-empty BillType must equal a.vchtype exactly.
                if (BillType != "")
                {
                    BillTypeSql = " and a.vchtype = '" + BillType + "'";
                }
                
                // Store filtering works as in the Woolorder branch: empty means any, one id is a
                // prefix match, and several ids are ORed prefix matches in one parenthesis.
                if (STypeID_.ToString().Trim() == "")
                {
                    StypeIDSql = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    string[] bList = STypeID_.Split(new char[] { ',' });
                    if (bList.Length == 1)
                    {
                        StypeIDSql = "  And a.BranchID like '" + STypeID_ + "%'  ";
                    }
                    else
                    {
                        for (int i = 0; i < bList.Length; i++)
                        {
                            if (i == 0)
                            {
                                StypeIDSql = StypeIDSql + "  And (a.BranchID like '" + bList[i] + "%'  ";
                            }
                             
                            else if (i == bList.Length - 1)
                            {
                                StypeIDSql = StypeIDSql + "  or a.BranchID like '" + bList[i] + "%' ) ";
                            }
                             
                            else
                            {
                                StypeIDSql = StypeIDSql + "  or a.BranchID like '" + bList[i] + "%'  ";
                            }
                             
                        }
                    }
                }
                //制单条件;
                if (DJTQ == "0")//0所制单据  1我的单据 2下属单据 3所有单据
                {
                    ENumSql = " and a.InputNo='" + ETypeID2_ + "' ";
                }

                //供应商数据权限

                if (UserID == "00000")
                {
                    dataRightSql2101 = " left join  btype c on a.btypeid=c.typeId";
                    dataRightSql = "";
                }
                else
                {
                    if (BNum == "1")
                    {
                        dataRightSql2101 = " left join  btype c on a.btypeid=c.typeId";
                        dataRightSql = "";
                    }
                    else
                    {
                        dataRightSql2101 = " left join  btype c on a.btypeid=c.typeId  left join Belrator_BRight wb on c.typeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                    }
                }
                //商品
                if (PTypeID_.ToString() != "")
                {
                    // The bills are joined to their lines with the product (dlydata for other bills,
                    // BakDly for drafts), the b that the product-rights join below reads.
                    PTypeIDSql = " inner join (select Vchcode,PtypeId from " + (IsBusiness.Trim() == "Woolprocess" ? "dlydata" : "BakDly") + " where PtypeId like '" + PTypeID_ + "%'" + detailAuth + ") b on a.vchcode=b.vchcode ";
                    if (UserID == "00000")
                    {
                        dataRightSql2101 = " left join  btype c on a.btypeid=c.typeId";
                        dataRightSql2102 = "   ";
                    }
                    else
                    {
                        if (BNum == "1")
                        {
                            dataRightSql2101 = " left join  btype c on a.btypeid=c.typeId  ";
                        }
                        else
                        {
                            // Here the BRight join is on a.btypeid rather than c.typeid; when KNum
                            // is not "1", the stock rights join on a.ktypeid is added as well.
                            dataRightSql2101 = " left join  btype c on a.btypeid=c.typeId  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "'  ";
                            if (KNum == "1")
                            {
                            }
                            else
                            {
                                dataRightSql2101 = " left join  btype c on a.btypeid=c.typeId  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "'  left join Belrator_KRight k on a.ktypeid=k.RightID    and k.Etypeid='" + UserID + "'  ";
                            }
                        }

                        if (PNum == "1")
                        {
                            dataRightSql2102 = "  ";
                        }
                        else
                        {
                            // kk joins on b.PtypeId, the alias of the line join, so
                            // dataRightSql2102 is appended directly after PTypeIDSql in the FROM
                            // clause; without a product filter it stays empty.
                            dataRightSql2102 = " left join Belrator_pRight kk on b.PtypeId=kk.RightID    and kk.Etypeid='" + UserID + "' ";
                        }
                    }
                }
                // Woolprocess lists bills with draft '2' whose RedOld and RedWord are both 'F';
                // Comment is matched anywhere in a.Comment.
                if (IsBusiness.Trim() == "Woolprocess")//其他单据查询
                {
                    asc.Append(" select distinct a.vchcode BillNumberID,a.vchtype BillTypeID,  ");
                    asc.Append(" v.name as BillType,a.vchcode,a.draft,CONVERT(varchar(10),a.date,121) BillDate  ");
                    asc.Append(" ,a.number BillCode,a.InputNo, '' as BTypeCode,c.fullname as BTypeName,isnull(e1.fullname,'') as ETypeName,  ");
                    asc.Append(" a.account, a.redword,a.AcceptState,a.checkandaccept, isnull(e1.usercode,'') as ETypeCode,  ");
                    // vctypeid left-pads the vip card id with zeros to ten characters, e.g. 42
                    // becomes '0000000042'.
                    asc.Append(" a.ktypeid,isnull(k2.fullname,'') as KType2Name,a.etypeid,a.redold,right('0000000000'+cast(a.vipcardid as varchar),10) as vctypeid,  ");
                    // For vchtypes 212, 218, 222 and 234 the branch shown is BranchId2; all other
                    // types use BranchId.
                    asc.Append("  a.qty,CASE WHEN a.vchtype in (212,218,222,234) THEN a.BranchId2 ELSE a.BranchId END as BcTypeId,  ");
                    asc.Append("  a.BtypeId    ");

                    asc.Append("  , a.comment as Summary ,a.summary Comment, ");
                    // Total is forced to 0 for vchtypes 170 and 125; other types show a.Total.
                    asc.Append("   case when a.vchtype=170 then 0 when a.vchtype=125 then 0 else a.Total   ");
                    asc.Append("  end as Total,a.PrintNum,AccountTime,e.fullname as inputname , e1.fullname as inputname1, '' AS inputname2,  ");
                    asc.Append("  '' AS inputname3, '' AS inputname4,'' AS inputname5, a.vipcardid,a.ifcheck,");
                    asc.Append("	c.usercode BTypeCode,c.fullname BTypeName,  ");
                    asc.Append("  k2.usercode KTypeCode,  DE.usercode DTypeCode,DE.fullname DTypeName,  k2.fullname KTypeName,c.fullname UserName,  ");
                    // auditFlag reads IfAudit from this bill's AuditingBill row (BillIndexType
                    // '1') whose AuditingID has a flow set: 0 means pending audit, 1 approved and
                    // -1 rejected, and no row gives the original-bill label. The scalar subquery
                    // must yield at most one row, or SQL Server raises an error for the whole
                    // query.
                    asc.Append("  CASE (SELECT IfAudit FROM AuditingBill AB WHERE  exists(select 1 from AuditingFlowSet AF where AB.AuditingID=AF.AuditingID )   ");
                    asc.Append("  AND AB.VchCode=a.vchcode AND BillIndexType= '1')  WHEN 0 THEN '待审核' WHEN 1 THEN '审核通过' WHEN -1 THEN '审核未通过' ELSE '原始单据'   ");
                    asc.Append("  END AS auditFlag "); 
                    // PTypeIDSql and dataRightSql2102 come directly after dlyndx a, so the line
                    // alias b exists before the product rights join refers to it.
                    asc.Append("  from dlyndx a  " + PTypeIDSql + dataRightSql2102 + " left join vchtype v on a.vchtype=v.vchtype   ");
                    asc.Append("  left join Stock k2 on a.KTypeId=k2.TypeId   ");
                    asc.Append(" left join Department DE on a.Dtypeid=DE.typeId    ");
                    asc.Append("  left join employee e on a.inputno=e.TypeId  " + dataRightSql + "  ");
                    // dataRightSql2101 is where alias c comes from; the select list reads
                    // BTypeName, BTypeCode and UserName from it.
                    asc.Append("  left join employee e1 on a.etypeid=e1.TypeId  " + dataRightSql2101 + " ");
                    asc.Append(" where draft='2'  and a.btypeid like '" + BTypeID_ + "%' and RedOld ='F' and RedWord  ='F' " + dataAuth + dataAuth2 + StypeIDSql);
                    asc.Append(" and a.etypeid like '" + ETypeID_ + "%' " + ENumSql + " and a.ktypeid like '" + KTypeID_ + "%' " + HistorySql);
                    asc.Append(" and a.number like '%" + BillCode + "%' " + BillTypeSql + " and a.Comment like '%" + Comment + "%' ");
                    asc.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' " + HistorySql2);
                    // Rows are ordered by AccountTime ascending; SortID is not used in this
                    // branch.
                    asc.Append(" ORDER BY accounttime");
                }
                else if (IsBusiness.Trim() == "Wooldraft")//单据审核
                {
                    // Wooldraft returns the same columns as Woolprocess, but UserName is the input
                    // employee e.
                    asc.Append(" select distinct a.vchcode BillNumberID,a.vchtype BillTypeID,  ");
                    asc.Append(" v.name as BillType,a.vchcode,a.draft,CONVERT(varchar(10),a.date,121) BillDate  ");
                    asc.Append(" ,a.number BillCode,a.InputNo, '' as BTypeCode,c.fullname as BTypeName,isnull(e1.fullname,'') as ETypeName,  ");
                    asc.Append(" a.account, a.redword,a.AcceptState,a.checkandaccept, isnull(e1.usercode,'') as ETypeCode,  ");
                    asc.Append(" a.ktypeid,isnull(k2.fullname,'') as KType2Name,a.etypeid,a.redold,right('0000000000'+cast(a.vipcardid as varchar),10) as vctypeid,  ");
                    asc.Append("  a.qty,CASE WHEN a.vchtype in (212,218,222,234) THEN a.BranchId2 ELSE a.BranchId END as BcTypeId,  ");
                    asc.Append("  a.BtypeId");

                    asc.Append(",  a.comment as Summary ,a.summary Comment, case when a.vchtype=170 then 0 when a.vchtype=125 then 0 else a.Total   ");
                    asc.Append("  end as Total,a.PrintNum,AccountTime,e.fullname as inputname , e1.fullname as inputname1, '' AS inputname2,  ");
                    asc.Append("  '' AS inputname3, '' AS inputname4,'' AS inputname5, a.vipcardid,a.ifcheck,");
                    asc.Append("  	c.usercode BTypeCode,c.fullname BTypeName,  ");
                    asc.Append("  k2.usercode KTypeCode,  DE.usercode DTypeCode,DE.fullname DTypeName,  k2.fullname KTypeName,e.fullname UserName,  ");
                    asc.Append("  CASE (SELECT IfAudit FROM AuditingBill AB WHERE  exists(select 1 from AuditingFlowSet AF where AB.AuditingID=AF.AuditingID )   ");
                    asc.Append("  AND AB.VchCode=a.vchcode AND BillIndexType= '1')  WHEN 0 THEN '待审核' WHEN 1 THEN '审核通过' WHEN -1 THEN '审核未通过' ELSE '原始单据'   ");
                    asc.Append("  END AS auditFlag "); 
                    asc.Append("  from dlyndx a " + PTypeIDSql + dataRightSql2102 + " left join vchtype v on a.vchtype=v.vchtype   ");
                    asc.Append(" left join Department DE on a.Dtypeid=DE.typeId    ");
                    asc.Append(" left join Stock k2 on a.KTypeId=k2.TypeId   ");
                    asc.Append(" left join employee e on a.inputno=e.TypeId  " + dataRightSql + " ");
                    asc.Append(" left join employee e1 on a.etypeid=e1.TypeId   ");
                    // draft in (1,10) and the absence of a RedOld condition distinguish this query
                    // from Woolprocess; redword='F' is still required.
                    asc.Append(" " + dataRightSql2101 + " where  a.draft in(1,10)   and a.btypeid like '" + BTypeID_ + "%'   " + dataAuth + dataAuth2 + StypeIDSql);
                    asc.Append(" and a.etypeid like '" + ETypeID_ + "%' " + ENumSql + " and a.ktypeid like '" + KTypeID_ + "%' " + HistorySql);
                    asc.Append(" and a.number like '%" + BillCode + "%' " + BillTypeSql + " and a.Comment like '%" + Comment + "%' ");
                    asc.Append(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "' and redword='F' " + HistorySql2);
                    asc.Append("  ORDER BY accounttime");
                } 
            }


            DataTable ds = new DataTable();
            // Query returns a DataSet, and its first table is what the caller receives.
            ds = SQLDBManger.getDbHelper(DbName).Query(asc.ToString()).Tables[0];
            return ds;
        }

        /// <summary>
        /// 获取颜色尺码报表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="SortID">1数量大到小 2 数量小到大 3 金额大到小 4金额小到大</param>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="SumQty">数量合计</param>
        /// <param name="SumTotal">金额合计</param>
        /// <param name="STypeID_">门店</param>
        /// <param name="KTypeID_">仓库</param>
        /// <param name="BillNum">单据条数</param>
        /// <param name="DTypeID_">采购部门</param>
        /// <param name="BTypeID_">供应商</param>
        /// <param name="PTypeID_">产品</param>
        /// <param name="ColorID_">颜色</param>
        /// <param name="SizeID_">尺码</param>
        /// <param name="ETypeID_">业务员</param>
        /// <param name="IsBusiness">王单标识</param>
        /// <returns></returns>
        public override DataTable GetProcurementDetailStat(GetProcurementDetailObject json, ref string SumQty, ref string SumTotal)
        {
            #region 进数据
            // TimeSql holds every filter, not just the dates: the inclusive date range always,
            // then an equality condition for each non-empty id, unlike the prefix LIKE used in the
            // bill list.
            string TimeSql = "   and a.Date>='" + SqlText(json.BeginDate) + "' and a.date<='" + SqlText(json.EndDate) + "'";
            if (!string.IsNullOrEmpty(json.KTypeID_))
            {
                TimeSql = TimeSql + " and a.Ktypeid='" + SqlText(json.KTypeID_) + "'";
            }
            if (!string.IsNullOrEmpty(json.BTypeID_))
            {
                TimeSql = TimeSql + " and a.BTypeID='" + SqlText(json.BTypeID_) + "'";
            }
            if (!string.IsNullOrEmpty(json.DTypeID_))
            {
                TimeSql = TimeSql + " and a.Dtypeid='" + SqlText(json.DTypeID_) + "'";
            }
            if (!string.IsNullOrEmpty(json.ETypeID_))
            {
                TimeSql = TimeSql + " and a.ETypeID='" + SqlText(json.ETypeID_) + "'";
            }

            if (!string.IsNullOrEmpty(json.PTypeID_))
            {
                TimeSql = TimeSql + " and a.PTypeID='" + SqlText(json.PTypeID_) + "'";
            }

            // Store, colour and size accept comma lists turned into IN lists, e.g. ColorID_
            // "01,05" becomes b.ColorID IN('01','05'). The store filters header a, while colour
            // and size filter detail b.
            if (!string.IsNullOrEmpty(json.STypeID_))
            {
                string str = "'" + SqlText(json.STypeID_).Replace(",", "','") + "'";
                TimeSql = TimeSql + " and a.BranchId IN(" + str + ")";
            }
            if (!string.IsNullOrEmpty(json.ColorID_))
            {
                string str = "'" + SqlText(json.ColorID_).Replace(",", "','") + "'";
                TimeSql = TimeSql + " and b.ColorID IN(" + str + ")";
            }
            if (!string.IsNullOrEmpty(json.SizeID_))
            {
                string str = "'" + SqlText(json.SizeID_).Replace(",", "','") + "'";
                TimeSql = TimeSql + " and b.SizeID IN(" + str + ")";
            }

            // SortID 1 to 6 sorts by quantity, total and price, each descending then ascending;
            // "5" gives order by price desc. Other values leave the order unset.
            string Order = "";
            if (!string.IsNullOrEmpty(json.SortID))
            {
                if (json.SortID.ToString().Trim() == "1")
                {
                    Order = " order by Qty desc ";
                }
                else if (json.SortID.ToString().Trim() == "2")
                {
                    Order = " order by Qty  asc  ";
                }
                else if (json.SortID.ToString().Trim() == "3")
                {
                    Order = " order by Total desc  ";
                }
                else if (json.SortID.ToString().Trim() == "4")
                {
                    Order = " order by Total  asc  ";
                }
                else if (json.SortID.ToString().Trim() == "5")
                {
                    Order = " order by price  desc  ";
                }
                else if (json.SortID.ToString().Trim() == "6")
                {
                    Order = " order by price  asc  ";
                }
            }
            // dbSql2 yields one row per colour/size detail line of BuyBillData lines with Draft
            // '2' and Vchtype 34 or 6. Detail rows match on both Vchcode and DlyOrder, so each
            // header line gets only its own breakdown; Qty and Total come from the detail row and
            // Price from the header's Tax_price.
            string dbSql2 = string.Format(@"SELECT b.ColorID ColorID,cr.Name ColorName,b.SizeID SizeID,sz.Name SizeName,
                                                            a.Date BillDate,bp.TypeId BTypeID_,bp.UserCode BuserCode,bp.FullName BTypeName,a.PtypeId PTypeID_,p.FullName PTypeName,p.UserCode PuserCode,
                                                            b.Qty,b.Tax_Total Total,a.Tax_price Price 
                                                        FROM BuyBillData  a
                                                            INNER JOIN BuyBillDataDetail b ON b.Vchcode=a.Vchcode AND b.DlyOrder=a.DlyOrder
                                                            LEFT JOIN Color cr ON cr.ColorID=b.ColorID
                                                            LEFT JOIN Size sz ON sz.SizeId=b.SizeID
                                                            LEFT JOIN Ptype p ON p.TypeID=a.PtypeId
                                                            LEFT JOIN Btype bp ON bp.TypeId=a.BtypeId
                                                        WHERE  a.Draft='2' AND a.Vchtype in('34','6') {0}", TimeSql);
            DataTable ds2 = new DataTable();
            // Totals are taken over the whole filtered set before paging, so they are the same on
            // every page. An aggregate without GROUP BY returns exactly one row, and ISNULL turns
            // an empty result into 0, so Rows[0] is present.
            ds2 = SQLDBManger.getDbHelper(json.DbName).Query("SELECT ISNULL(SUM(qty) ,0) sumqty,ISNULL(SUM(Total),0) sumtotal FROM (" + dbSql2 + ") z").Tables[0];
            SumQty = ds2.Rows[0]["sumqty"].ToString();
            SumTotal = ds2.Rows[0]["sumtotal"].ToString();
            // Paging options for Sql_table: startIndex is parsed from json.CountNub, and int.Parse
            // throws if it is not an integer string. Each page holds 50 rows.
            Dictionary<string, object> dic = new Dictionary<string, object>()
            {
                {"isNeedPaging",true},
                {"startIndex", int.Parse(json.CountNub) },
                {"pageLength", 50 }
            };
            // The sort clause is applied to the outer select over t2, whose column names Qty,
            // Total and Price are the aliases defined in dbSql2.
            return SQLDBManger.getDbHelper(json.DbName).Sql_table("select * from (" + dbSql2 + ") t2 " + Order, dic);

            #endregion

        }
    }


}
