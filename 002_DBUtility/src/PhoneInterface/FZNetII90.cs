/*
 * Builds SQL Server report queries for a phone client by joining strings, and runs each one
 * through SQLDBManger.getDbHelper(DbName). The reports are a filtered bill list, header rows and
 * line rows for given bills, VIP card activity, and a progress list for bills of a few fixed
 * voucher types. Each public method overrides one of FZNetII66, quotes text inputs with SqlText,
 * checks bill-code lists with IdList, and returns the first result table. GetBusinessInReport
 * first reads rights fragments from GetBillLimitSql and sets ENum, and the inherited BNum, KNum
 * and PNum flags decide which rights joins it adds.
 */
using System;
using System.Data;
using System.Text;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Adds no fields of its own. Its members are five report overrides and two private static
    /// helpers that prepare their input. All shared state it reads or writes, such as BNum, KNum,
    /// PNum and ENum, is inherited.
    /// </summary>
    class FZNetII90: FZNetII66
    {
        /// <summary>
        /// Returns the bill list for one screen. IsBusiness "Woolorder" lists order headers from
        /// DlyNdxOrder with a line total. Any other value lists dlyndx bills filtered by a draft
        /// value derived from IsBusiness. BTypeID_, ETypeID_, KTypeID_ and DTypeID_ match as
        /// prefixes (LIKE 'id%'), so an empty id keeps every non-null value. BillCode and Comment
        /// match anywhere in the text. The date strings are compared directly with a.Date, so they
        /// must be in a form SQL Server can convert. The result is Tables[0] of the DataSet that
        /// Query returns.
        /// </summary>
        public override DataTable GetBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_)
        {
            StringBuilder strSql = new StringBuilder();
            string str10 = "";
            string str11 = "";
            string str12 = "";
            // The rights flags are read for the user; the inherited ENum field is then set before
            // the query is built.
            string productAuth, detailAuth;
            // GetBillLimitSql gets UserID before it is quoted below, and fills three fragments.
            // str11 is appended to the outer WHERE of both branches, productAuth to the product
            // subquery of the order branch, and detailAuth to the dlydata or BakDly subquery of
            // the other branch. They are spliced in exactly as returned, with nothing added in
            // front. So a non-empty fragment has to carry its own leading connective such as and.
            GetBillLimitSql(DbName, UserID, out str11, out productAuth, out detailAuth);
            ENum = "1";
            // SqlText doubles every single quote, so each value stays inside its '...' literal;
            // a'b becomes a''b, and null stays null. IsBusiness and DJTQ are only compared in C#
            // and never spliced into SQL, so they are left as given.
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

            // Order branch: reads DlyNdxOrder headers joined to per-bill line totals and lookup
            // tables. The draft filter used by the other branch does not apply here.
            if (IsBusiness == "Woolorder")
            {
                string todateSql = "";
                // todateSql carries the bill-type filter, not a date filter. An empty BillType
                // leaves every order type in the list.
                if (!string.IsNullOrEmpty(BillType))
                {
                    todateSql = " and  a.vchtype='" + BillType + "' ";
                }
                string ztSql = "";
                // ZT narrows the list by a.IsOver. Both an empty ZT and "0" mean no filter, so "0"
                // cannot be used to select rows where IsOver is '0'.
                if (!string.IsNullOrEmpty(ZT) && ZT != "0")
                {
                    ztSql = " and a.IsOver='" + ZT + "' ";
                }
                // The planned-date range on a.todate is added only when both JHBeginDate and
                // JHEndDate are non-empty. With one bound missing, no todate filter is added at
                // all.
                if (JHBeginDate != "" && JHEndDate != "")
                {
                    ztSql = ztSql + " and a.todate>='" + JHBeginDate + "' and a.todate<='" + JHEndDate + "'";
                }
                // An empty STypeID_ gives LIKE '%'. That matches every non-null BranchID, so bills
                // with a null BranchID still drop out.
                if (STypeID_.ToString().Trim() == "")
                {
                    str12 = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    // A comma list becomes one bracketed OR group of prefix matches. For 01,02,03
                    // the loop yields And (a.BranchID like '01%' or a.BranchID like '02%' or
                    // a.BranchID like '03%'). The first item opens the bracket and the last closes
                    // it, so at least two parts are needed; the Length check above guarantees
                    // that. A trailing comma leaves an empty last part whose pattern '%' matches
                    // any branch.
                    string[] strArray = STypeID_.Split(new char[] { ',' });
                    if (strArray.Length == 1)
                    {
                        str12 = "  And a.BranchID like '" + STypeID_ + "%'  ";
                    }
                    else
                    {
                        for (int j = 0; j < strArray.Length; j++)
                        {
                            if (j == 0)
                            {
                                str12 = str12 + "  And (a.BranchID like '" + strArray[j] + "%'  ";
                            }
                            else if (j == (strArray.Length - 1))
                            {
                                str12 = str12 + "  or a.BranchID like '" + strArray[j] + "%' ) ";
                            }
                            else
                            {
                                str12 = str12 + "  or a.BranchID like '" + strArray[j] + "%'  ";
                            }
                        }
                    }
                }
                string str13 = "";
                // DJTQ "0" limits the list to bills whose InputNo equals ETypeID2_. Any other DJTQ
                // adds no such filter.
                if (DJTQ == "0")
                {
                    str13 = " and a.InputNo='" + ETypeID2_ + "' ";
                }
                string businessSql = "";
                // When BNum is "1", no btype right join is added. Otherwise Belrator_BRight is
                // joined for UserID. It joins on c.typeid, so it must stay after the btype c join
                // in the FROM list.
                if (BNum == "1")
                {
                    businessSql = "  ";
                }
                else
                {
                    businessSql = businessSql + "   left join Belrator_BRight wb on c.typeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                }
                // Both KNum branches join Stock under alias d. The select list needs d for
                // KTypeCode and KTypeName, so it must stay in either branch. The extra
                // Belrator_KRight k join is a left join, so on its own it keeps every bill. It
                // changes the rows only through conditions that refer to k.
                if (KNum == "1")
                {
                    businessSql = businessSql + " left join Stock d on a.ktypeid=d.typeId ";
                }
                else
                {
                    businessSql = businessSql + "  left join Stock d on a.ktypeid=d.typeId   left join Belrator_KRight k on d.typeid=k.RightID    and k.Etypeid='" + UserID + "' ";
                }
                string ptypeIDSql = "";
                string ptypeIDSql2 = "";
                string str18 = "";
                string str19 = "";
                // The product filter works only through str18, an IN subquery on the bill code.
                // With an empty PTypeID_ neither ptypeIDSql string is built or used.
                if (!string.IsNullOrEmpty(PTypeID_))
                {
                    // User "00000" gets no rights joins inside the subquery. productAuth is still
                    // appended there as GetBillLimitSql returned it.
                    if (UserID == "00000")
                    {
                        ptypeIDSql = "  ";
                        ptypeIDSql2 = "   ";
                    }
                    else
                    {
                        // Inside the subquery, the rights joins attach to the subquery's own
                        // DlyNdxOrder a, by btypeid and ktypeid, not to btype c and Stock d as in
                        // the outer query. The K join is added only when B rights are also joined,
                        // because the KNum check sits inside the BNum else branch.
                        if (BNum == "1")
                        {
                            ptypeIDSql = "  ";
                        }
                        else
                        {
                            ptypeIDSql = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                            if (KNum != "1")
                            {
                                ptypeIDSql = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "'   left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + UserID + "'  ";
                            }
                        }
                        // ptypeIDSql2 joins product rights on the order line b.PtypeId. That is
                        // why it is placed right after BakDlyOrder b in the subquery's FROM list.
                        if (PNum == "1")
                        {
                            ptypeIDSql2 = "  ";
                        }
                        else
                        {
                            ptypeIDSql2 = " left join Belrator_pRight kk on b.PtypeId=kk.RightID  and kk.Etypeid='" + UserID + "' ";
                        }
                    }
                    // str18 keeps bills that have at least one order line whose PtypeId starts
                    // with PTypeID_. The subquery repeats the outer filters and also requires
                    // VchType 7 or 8. In its FROM, ptypeIDSql2 follows BakDlyOrder b and
                    // ptypeIDSql follows DlyNdxOrder a, because each ANSI join can only see the
                    // comma item it hangs off. Swapping them would leave their aliases unresolved.
                    // GROUP BY a.Vchcode only removes duplicate codes.
                    str18 = " and  a.vchcode in (   select a.Vchcode from BakDlyOrder b " + ptypeIDSql2 + ",DlyNdxOrder a   " + str10 + ptypeIDSql + " where a.Vchcode=b.Vchcode and b.PtypeId like '" + PTypeID_ + "%' " + productAuth + "  and  a.etypeid like '" + ETypeID_ + "%'  and  a.Dtypeid like '" + DTypeID_ + "%'  and  (a.VchType='8'  or  a.VchType='7' )  and a.Number like '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like '" + KTypeID_ + "%'    " + todateSql + " and (a.comment like '%" + Comment + "%'  or a.Summary like '%" + Comment + "%' ) and a.Date>='" + BeginDate + "' " + str11 + "  and a.Date<='" + EndDate + "'  " + str19 + "   group by a.Vchcode) ";
                }
                // The select list renames columns to the names the client reads: vchcode as
                // BillNumberID, Number as BillCode and vchtype as BillTypeID. The date is returned
                // as yyyy-mm-dd text through CONVERT style 121 into varchar(10). Partner, staff
                // and stock names fall back to empty text through isnull; department and user
                // names do not. summary is returned as Comment and comment as Summary.
                strSql.AppendLine("    select   a.todate, a.IsOver,a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,  CONVERT(varchar(10),a.date,121) billdate ");
                strSql.AppendLine("  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");
                strSql.AppendLine("   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(d.usercode,'') as KTypeCode,   ");
                strSql.AppendLine("   isnull(d.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");
                strSql.AppendLine("   a.comment as Summary,  ");
                // Total is returned as text of decimal(20,8) whichever branch is taken; 12.5 gives
                // '12.50000000'.
                strSql.AppendLine("  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( b.Total ");
                strSql.AppendLine("  as decimal(20,8)) as varchar(2000)) END as Total  ");
                // Derived table b sums DiscountPrice*Qty per Vchcode. Lines of 2 at 10 and 1 at
                // 5.5 give a Total of 25.5. b is matched by plain equality in WHERE, so an order
                // with no BakDlyOrder line is left out of the list.
                strSql.AppendLine("  from (select b.Vchcode,SUM(b.DiscountPrice*b.Qty)as Total  FROM DlyNdxOrder a     ,BakDlyOrder b where a.Vchcode=b.Vchcode  ");
                // The ANSI left joins bind to DlyNdxOrder a, the last comma item, so every ON
                // clause can refer to a and to aliases joined before it. Vchtype e and employee g
                // are comma items matched in WHERE, which makes them inner joins. A bill whose
                // vchtype or InputNo has no row there is dropped.
                strSql.AppendLine(" group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + str10 + " left join  btype c on  a.btypeid=c.typeId  left join Stock dd on  dd.typeid=a.ktypeId  " + businessSql + " left join employee f on  f.typeid=a.etypeid left join Department DE ");
                strSql.AppendLine("    on a.Dtypeid=DE.TypeId  ");
                strSql.AppendLine("   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                // The rights fragment str11, the branch group str12 and the InputNo filter str13
                // are appended as they are. str12 and str13 each begin with their own And.
                strSql.AppendLine("  like '" + BTypeID_ + "%'   " + todateSql + str11 + str12 + str13);
                strSql.AppendLine(" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + "'    and a.ktypeid like '" + KTypeID_ + "%'  and a.etypeid like '" + ETypeID_ + "%'  AND a.Dtypeid like '" + DTypeID_ + "%'   " + str18);
                // Comment matches either the comment or the Summary column. Rows come newest first
                // by bill date.
                strSql.AppendLine("  and a.Number like '%" + BillCode + "%'   and  (a.comment like  '%" + Comment + "%'   or  a.Summary like '%" + Comment + "%' ) " + ztSql + " order by date desc");
            }
            else
            {
                // Non-order branch: reads dlyndx through a DISTINCT inner query aliased temp, then
                // orders by its BillDate column.
                string str15 = "";
                string str14 = "";
                string str17 = "";
                string str21 = "asaa";
                if (STypeID_.ToString().Trim() == "")
                {
                    // Here the branch filter tests both BranchID and BranchID2, so a bill matches
                    // when either side belongs to a listed branch. For 01,02 the loop builds And (
                    // (BranchID like '01%' or BranchID2 like '01%' ) or ( BranchID like '02%' or
                    // BranchID2 like '02%') ).
                    str12 = "  And ( a.BranchID like '" + STypeID_ + "%' or a.BranchID2 like '" + STypeID_ + "%' ) ";
                }
                else
                {
                    string[] strArray = STypeID_.Split(new char[] { ',' });
                    if (strArray.Length == 1)
                    {
                        str12 = "  And ( a.BranchID like '" + STypeID_ + "%' or a.BranchID2 like '" + STypeID_ + "%' )  ";
                    }
                    else
                    {
                        for (int j = 0; j < strArray.Length; j++)
                        {
                            if (j == 0)
                            {
                                str12 = str12 + "  And ( (a.BranchID like '" + strArray[j] + "%' or a.BranchID2 like '" + strArray[j] + "%' )  ";
                            }
                            else if (j == (strArray.Length - 1))
                            {
                                str12 = str12 + "  or ( a.BranchID like '" + strArray[j] + "%'or a.BranchID2 like '" + strArray[j] + "%')  ) ";
                            }
                            else
                            {
                                str12 = str12 + "  or ( a.BranchID like '" + strArray[j] + "%' or a.BranchID2 like '" + strArray[j] + "%' )  ";
                            }
                        }
                    }
                }
                string str20 = "";
                // str21 becomes the draft value compared in the last WHERE line. "Woolprocess"
                // gives '2' and "Wooldraft" gives '1'. Any other IsBusiness sets a different
                // literal, and the query then returns only bills whose draft column equals that
                // literal.
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    str21 = "2";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    str21 = "1";
                }
                else
                {
                    str21 = "xxwwqqttyy";
                }
                // As in the order branch, DJTQ "0" restricts the list to bills entered by
                // ETypeID2_.
                if (DJTQ == "0")
                {
                    str20 = " and a.InputNo='" + ETypeID2_ + "' ";
                }
                // With BNum "1", str14 holds only a space and no B rights join is added. Otherwise
                // the join attaches to the Btype row b by b.typeid.
                if (BNum == "1")
                {
                    str14 = " ";
                    str15 = "";
                }
                else
                {
                    str14 = "  left join Belrator_BRight wb on b.typeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                }
                // When a product filter is given and UserID is not "00000", str14 is replaced by
                // joins on a.btypeid (plus a.ktypeid when KNum is not "1"). str17 adds the product
                // right join on the bill lines, bb.PtypeId.
                if (PTypeID_.ToString() != "")
                {
                    // For user "00000", str14 keeps whatever the BNum check above put in it, and
                    // no product rights join is added. For other users, when BNum is not "1",
                    // str14 is rebuilt on a.btypeid, adding the K join when KNum is not "1". When
                    // BNum is "1", str14 stays a space.
                    if (UserID == "00000")
                    {
                        str17 = "   ";
                    }
                    else
                    {
                        if (BNum != "1")
                        {
                            str14 = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "'  ";
                            if (KNum != "1")
                            {
                                str14 = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "'  left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + UserID + "'  ";
                            }
                        }
                        if (PNum == "1")
                        {
                            str17 = "  ";
                        }
                        else
                        {
                            // str17 refers to bb, the dlydataall line joined just after dlyndx a.
                            // It therefore has to come after that join, so it is appended to the
                            // Stock d line.
                            str17 = " left join Belrator_pRight kk on bb.PtypeId=kk.RightID    and kk.Etypeid='" + UserID + "' ";
                        }
                    }
                }
                strSql = new StringBuilder();
                // LEFT JOIN dlydataall bb yields one row per bill line, and no bb column is
                // selected. DISTINCT therefore folds those rows back into one per bill; bb is
                // joined so that str17 can test bb.PtypeId. The outer select puts empty KTypeName2
                // and KTypeCode2 columns in front of every inner column. rdate is null whenever
                // f.retypeid is null or empty.
                strSql.AppendLine(" select '' KTypeName2,'' KTypeCode2,* from ( select distinct case when isnull(retypeid,'')='' then null else rdate end rdate,f.retypeid,bfc.ifmust,a.dlyvchcode,a.vchtype BillTypeID, ");
                // Vchtype 254 gets a fixed bill-type name. Every other type takes its name from
                // the vchtype table.
                strSql.AppendLine("case a.vchtype when 254 then '受托代销结算清单' else v.name end as BillType,a.vchcode BillNumberID,a.draft,a.date BillDate,a.number BillCode, ");
                strSql.AppendLine("a.InputNo, b.usercode BTypeCode,b.fullname BTypeName,a.redword,a.AcceptState,e1.fullname UserName, ");
                // checkandaccept is read from the dlyndx row whose vchcode equals this bill's
                // dlyvchcode, with draft 2 and redold 'F'. When no such row exists it is 0.
                strSql.AppendLine("ISNULL((select checkandaccept from dlyndx where vchcode=a.dlyvchcode and draft=2 and redold='F'),0) checkandaccept, ");
                strSql.AppendLine(" d.usercode KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName,   d.fullName KTypeName, ");
                strSql.AppendLine(" a.ktypeid,isnull(k2.fullname,'') as KType2Name,a.etypeid ,e.usercode ETypeCode,e.fullname ETypeName, a.xw_vsf1 as etypeid2,a.redold, ");
                strSql.AppendLine(" isnull(vc.cardno,'') as vctypeid,isnull(vc.HolderName,'') as HolderName, ");
                strSql.AppendLine(" vc.holderTel,vc.holderAdd, ");
                // Qty keeps its sign for vchtypes 12, 100, 213, 230 and 254, and is made positive
                // for all others. A quantity of -3 on type 11 is shown as 3.
                strSql.AppendLine(" CASE WHEN a.vchtype in (12,100,213,230,254) THEN a.Qty ELSE ABS(a.Qty) END AS Qty, ");
                // For vchtypes 225, 235, 226, 236, 222 and 234 the BranchID column shows
                // BranchId2; all other types show BranchId.
                strSql.AppendLine(" CASE WHEN a.vchtype in (225,235,226,236,222,234) THEN a.BranchId2 ELSE a.BranchId END as BranchID,a.BtypeId,a.summary comment,a.comment summary, ");
                // Total keeps its sign for types 12, 100, 213, 57, 230, 4, 66 and 254. It is
                // forced to 0 for type 125 and otherwise made positive, so -80 on type 11 becomes
                // 80.
                strSql.AppendLine("case WHEN a.vchtype in (12,100,213,57,230,4,66,254) THEN a.Total ");
                strSql.AppendLine("when a.vchtype=125 then 0 ");
                strSql.AppendLine("else ABS(a.Total)  ");
                strSql.AppendLine("end as Total,a.PrintNum,AccountTime, e1.fullname as inputname,a.linktel,a.linkman,a.address,  ");
                // auditFlag, yftotal and alltotal are constant placeholder columns. The literals 0
                // and 0.00 only fix their types in the result.
                strSql.AppendLine(" a.vipcardid,a.ifcheck, '' AS auditFlag ,0 yftotal,0.00 alltotal ,f.petypeid from dlyndx a   ");
                strSql.AppendLine(" LEFT JOIN dlydataall bb on a.vchcode=bb.vchcode   ");
                // str14 is placed after Btype b because the default rights join refers to
                // b.typeid. The product-filter variants refer only to a.
                strSql.AppendLine(" LEFT JOIN  Btype b ON a.BtypeId=b.TypeId " + str14);
                strSql.AppendLine(" LEFT JOIN Stock d on a.ktypeid=d.typeId  " + str17);
                strSql.AppendLine(" LEFT JOIN Department DE on a.Dtypeid=DE.typeId  ");
                strSql.AppendLine("LEFT JOIN vchtype v on a.vchtype=v.vchtype   ");
                strSql.AppendLine(" LEFT JOIN vipcards vc on a.vipcardid=vc.cardid   left join Stock k2 on a.KTypeId2=k2.TypeId   left join employee e on a.EtypeId=e.TypeId  ");
                strSql.AppendLine(" LEFT JOIN employee e1 on a.inputno=e1.TypeId   left join dbo.DlyNdxB f ON a.Vchcode = f.Vchcode    ");
                // BillFlowConfig is joined only through rows with ifmust=1, so bfc.ifmust is
                // either 1 or null. The branch it matches is BranchId for types 224, 232, 235 and
                // 236. For other types it is BranchId2, falling back to BranchId when BranchId2 is
                // null or empty. Any branch whose first five characters are '00001' is matched as
                // '00001': 0000100007 becomes 00001, while 0000200003 is used as it is.
                strSql.AppendLine("LEFT JOIN BillFlowConfig bfc ON bfc.Vchtype=a.VchType AND bfc.ifmust=1 AND bfc.Branchid ");
                strSql.AppendLine("=(CASE WHEN LEFT( ");
                strSql.AppendLine("(CASE WHEN a.vchtype in (224,232,235,236) THEN a.BranchId ELSE  ");
                strSql.AppendLine("(CASE WHEN BranchId2='' OR ISNULL(BranchId2,'')='' THEN a.BranchId ELSE a.BranchId2 END)  END),5)='00001' THEN '00001' ELSE  ");
                strSql.AppendLine("(CASE WHEN a.vchtype in (224,232,235,236) THEN a.BranchId ELSE  ");
                strSql.AppendLine("(CASE WHEN BranchId2='' OR ISNULL(BranchId2,'')='' THEN a.BranchId ELSE a.BranchId2 END)  END) ");
                strSql.AppendLine(" END) ");
                // BETWEEN includes both ends. If a.date carries a time of day, an EndDate given
                // without a time stops at that day's midnight.
                strSql.AppendLine("where 1=1  and a.date BETWEEN '" + BeginDate + "' AND '" + EndDate + "'  ");
                // The product filter reads dlydata for "Woolprocess" and BakDly for every other
                // value. It keeps bills with a line dated in the same range whose ptypeid starts
                // with PTypeID_, and detailAuth is added inside that subquery.
                if (!string.IsNullOrEmpty(PTypeID_))
                {
                    if (IsBusiness.Trim() == "Woolprocess")
                    {
                        strSql.AppendLine(" AND a.Vchcode IN ( SELECT Vchcode FROM dlydata WHERE date BETWEEN '" + BeginDate + "' AND '" + EndDate + "' and ptypeid LIKE '" + PTypeID_ + "%'" + detailAuth + ")   ");
                    }
                    else
                    {
                        strSql.AppendLine(" AND a.Vchcode IN ( SELECT Vchcode FROM BakDly WHERE date BETWEEN '" + BeginDate + "' AND '" + EndDate + "' and  ptypeid LIKE '" + PTypeID_ + "%'" + detailAuth + ") ");
                    }
                }
                // A non-empty BillType keeps a single vchtype; the value was quoted by SqlText
                // above.
                if (!string.IsNullOrEmpty(BillType))
                {
                    strSql.AppendLine("  and  a.vchtype='" + BillType + "'");
                }
                strSql.AppendLine("and a.number like '%" + BillCode + "%' and (a.Summary like '%" + Comment + "%' or a.Comment like '%" + Comment + "%' ) AND a.Dtypeid like '" + DTypeID_ + "%'  ");
                // Partner, staff and stock ids match as prefixes, so an empty id keeps every
                // non-null value. str12 adds the branch group, str20 the InputNo filter and str11
                // the rights fragment.
                strSql.AppendLine("  and a.btypeid like '" + BTypeID_ + "%'  and a.etypeid like '" + ETypeID_ + "%' and a.ktypeid like '" + KTypeID_ + "%'   " + str15 + str15 + str12 + str20 + str11);
                // Types 232 and 234 never appear in this list, and neither do bills whose Redold
                // is not 'F'.
                strSql.AppendLine(" and a.vchtype <> 232 and a.vchtype <> 234 AND a.Redold = 'F' and a.draft='" + str21 + "' ) temp ");
                strSql.AppendLine(" ORDER BY temp.BillDate desc ");
            }
            // Query returns a DataSet, and only its first table is used.
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
        }
        /// <summary>
        /// Returns header rows for the bills in BillNumberID, a comma list of bill codes, for one
        /// BillTypeID. IsBusiness picks the query: "CheckBill"; the shared states "NoticeBill",
        /// "Woolaudit" and "Wooldraft"; "Woolprocess"; or "Woolorder". Any other value runs a blank
        /// statement. First, the bill's payment-account lines are read from a per-type table and
        /// folded into three comma strings, which every header row carries as literal columns.
        /// </summary>
        public override DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            StringBuilder strSql = new StringBuilder();
            string strOrderBySql = "";
            BillTypeID = SqlText(BillTypeID);
            // BillNumberID is placed unquoted inside IN (...). IdList returns it unchanged but
            // throws ArgumentException unless every comma part parses as a long. Null or empty is
            // returned as it is.
            BillNumberID = IdList(BillNumberID);

            // SortID 1 and 2 order by SumQty, and 3 and 4 by SumTotal. Odd values sort descending
            // and even values ascending. Null or any other value adds no ORDER BY.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    strOrderBySql = " order by SumQty desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    strOrderBySql = " order by SumQty asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    strOrderBySql = " order by SumTotal desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    strOrderBySql = " order by SumTotal asc  ";
                }
            }
            // outTable names the per-type table that holds account lines. For a BillTypeID not
            // listed below it stays empty, and the account lookup is skipped.
            string outTable = string.Empty;

            // By default, account lines with UsedType 1 or 2 are read. Types 35 and 36 narrow this
            // to UsedType 2.
            string outWhere = " (a.UsedType='2' or a.UsedType='1' ) and ";

            // Several types share one table. Types 11, 8, 45 and 24 use the sale table; 7, 34 and
            // 6 the buy table; 12 and 100 RetailBillA. Types 4, 66, 35 and 36 use MoneyBillA, 222,
            // 235 and 236 SendBillA, 225 and 226 SendBillData, and 17 StockBillA.
            if (BillTypeID == "11")//销售单
            {
                outTable = "SalebillA";
            }
            else if (BillTypeID == "12" || BillTypeID == "100")//零售单
            {
                outTable = "RetailBillA";
            }
            else if (BillTypeID == "7")//采购入库
            {
                outTable = "BuyBillA";
            }
            else if (BillTypeID == "8")//销售出库
            {
                outTable = "SalebillA";
            }
            else if (BillTypeID == "34")//盘亏
            {
                outTable = "BuyBillA";
            }
            else if (BillTypeID == "6")//其他入库
            {
                outTable = "BuyBillA";
            }
            else if (BillTypeID == "45")//其他出库
            {
                outTable = "SaleBillA";
            }
            else if (BillTypeID == "222" || BillTypeID == "235" || BillTypeID == "236")//配送单
            {
                outTable = "SendBillA";
            }
            else if (BillTypeID == "24")//退货单
            {
                outTable = "SaleBillA";
            }
            else if (BillTypeID == "17")//盘点单
            {
                outTable = "StockBillA";
            }
            else if (BillTypeID == "4" || BillTypeID == "66")
            {
                outTable = "MoneyBillA";
            }
            else if (BillTypeID == "226" || BillTypeID == "225")
            {
                outTable = "SendBillData";
            }
            else if (BillTypeID == "36" || BillTypeID == "35")
            {
                outTable = "MoneyBillA";
                outWhere = " a.UsedType='2' and ";
            }
            string outBranchId = "";
            // Wooldraft reads only account lines with VipCardID=0. This condition affects the
            // account lookup, not the header query.
            if (IsBusiness == "Wooldraft")
            {
                outBranchId = " and VipCardID=0 ";
            }

            string outPayMoneyAccount = "";
            string outatyeptotal = "";
            string outFullName = "";

            // Types 4 and 66 skip the lookup even though they map to MoneyBillA, so their three
            // account strings stay empty.
            if (BillTypeID != "4" && BillTypeID != "66" && !string.IsNullOrEmpty(outTable))
            {
                // {0} is outTable, {1} the checked id list and {2} outWhere, which ends in and so
                // it links to the next condition. Lines with a zero total or one of the listed
                // AtypeIds are left out. Totals are rounded to two places; types 12 and 100 keep
                // their sign and the rest are made positive. DISTINCT drops identical account,
                // total and name triples, so two equal payments on one account appear once.
                string strSql1 = string.Format("select DISTINCT a.AtypeId,CASE WHEN (a.vchtype = '12' OR a.vchtype = '100') THEN  CAST(a.Total AS DECIMAL(20, 2)) ELSE ABS(CAST(a.Total AS DECIMAL(20, 2))) END  Total,b.fullname from {0} a,atype b where   a.BranchId=b.BranchID AND a.atypeid=b.typeid and vchcode in ({1})  AND  {2} AtypeId<>'0000100001' AND a.Total<>'0'  AND AtypeId<>'0000300001' AND AtypeId<>'0000100005' AND AtypeId<>'0000400001' and AtypeId<>'0000200001'  AND AtypeId<>'000030000200004'  " + outBranchId + " ", outTable, BillNumberID, outWhere);

                DataTable dt2 = new DataTable();
                dt2 = SQLDBManger.getDbHelper(DbName).sql_table(strSql1, dt2);

                if (dt2.Rows.Count > 0)
                {
                    // Each row adds one item plus a trailing comma to three parallel strings, so
                    // item i of each string belongs to the same account line. Two rows give
                    // strings like A1,A2, and 10.00,5.50, plus the two names. SqlText doubles
                    // quotes here because these strings are later spliced into '...' literal
                    // columns of the header query.
                    for (int i = 0; i < dt2.Rows.Count; i++)
                    {
                        outPayMoneyAccount = outPayMoneyAccount + SqlText(dt2.Rows[i]["AtypeId"].ToString()) + ",";
                        outatyeptotal = outatyeptotal + SqlText(dt2.Rows[i]["Total"].ToString()) + ",";
                        outFullName = outFullName + SqlText(dt2.Rows[i]["fullname"].ToString()) + ",";
                    }
                }
            }
            switch (IsBusiness)
            {
                // 检查单据
                case "CheckBill":
                    // CheckBill applies no draft filter. CheckState is 1 for draft 4 and 2
                    // otherwise. For type 230, SourceBillID is the vchcode of the first sendbill
                    // row whose dlyvchcode equals this bill; other types use ognvchcode.
                    // AuditState is 0 when no AuditingBill row exists, 1 when IfAudit is 0, and 2
                    // otherwise. BillID repeats the whole BillNumberID text on every row.
                    strSql.AppendLine(" select   CASE WHEN Draft=4 THEN 1 ELSE 2 END  CheckState,case vchtype when 230 then (select top 1 cast(vchcode as varchar(50)) from sendbill m where m.dlyvchcode = a.vchcode) else ognvchcode end SourceBillID,a.SourceVchType SourceBillType,ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState,'" + BillNumberID + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_,d2.FullName KTypeName2, '" + outPayMoneyAccount + "' PayMoneyAccount,'" + outatyeptotal + "' atyeptotal,'" + outFullName + "' FullName,a.VipCardID ,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                    strSql.AppendLine(" ISNULL(a.summary,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                    // In this query SumQty is a decimal(20,8) number, signed for type 12 and
                    // positive otherwise. The other header queries return it as text.
                    strSql.AppendLine(" CASE WHEN a.vchtype='12' THEN Cast(a.qty as decimal(20,8)) ELSE Cast(abs(a.qty)  as decimal(20,8)) END  as SumQty,   ");
                    // SumTotal adds Preferential back to Total before formatting, so Total 95 with
                    // Preferential 5 gives '100.00000000'. FreeTotal is Preferential alone,
                    // BillTotal is Total, and ReTotal is AtypeTotal, each as decimal(20,8) text.
                    strSql.AppendLine(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                    strSql.AppendLine(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                    strSql.AppendLine(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                    strSql.AppendLine(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                    strSql.AppendLine(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                    strSql.AppendLine("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                    strSql.AppendLine(" from Dlyndx a  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                    strSql.AppendLine(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   left join Branch br on br.BranchID=a.BranchId2 ");
                    strSql.AppendLine(" left join AuditingBill ab on ab.VchCode=a.VchCode");
                    // Rows must have RedWord 'F' and the given VchType; strOrderBySql is appended
                    // last.
                    strSql.AppendLine(" where a.vchcode in (" + BillNumberID + ")   and RedWord='F'    and VchType='" + BillTypeID + "'  " + strOrderBySql);
                    break;
                // 通知单
                case "NoticeBill":
                // 审核单据
                case "Woolaudit":
                // 草稿单据
                case "Wooldraft":
                    // Types 17 and 24 use a separate query with no join for the second branch, so
                    // StypeID2 and StypeName2 are absent. Their Stock joins are swapped: d2 reads
                    // ktypeid and d reads ktypeid2, so kTypeID_ and KTypeName come from ktypeid2.
                    // The break ends the case so the general query below is not appended as well.
                    if (BillTypeID == "17" || BillTypeID == "24")
                    {
                        strSql.AppendLine(" select  a.OgnVchCode SourceBillID,a.SourceVchType SourceBillType,'0'  AuditState,'" + BillNumberID + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_,d2.FullName KTypeName2, '" + outPayMoneyAccount + "' PayMoneyAccount,'" + outatyeptotal + "' atyeptotal,'" + outFullName + "' FullName,a.VipCardID ,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                        strSql.AppendLine(" ISNULL(a.summary,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        strSql.AppendLine(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        strSql.AppendLine(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        strSql.AppendLine(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        strSql.AppendLine(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        strSql.AppendLine(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        strSql.AppendLine("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        strSql.AppendLine(" from Dlyndx a  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        strSql.AppendLine(" left join Stock d2 on a.ktypeid=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid2=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        // kk joins one UsedType '2' account line of outTable per bill to its Atype
                        // row, so a bill with several such lines is returned once.
                        strSql.AppendLine("  left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  " + outTable + " where  ");
                        strSql.AppendLine("  UsedType='2')gg  ");
                        strSql.AppendLine(" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk     ");
                        strSql.AppendLine("  on kk.Vchcode=a.Vchcode ");
                        // NoticeBill, Woolaudit and Wooldraft all share this query, so each of
                        // them returns only bills with draft '1'.
                        strSql.AppendLine(" where a.vchcode in (" + BillNumberID + ")   and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + strOrderBySql);
                        break;
                    }
                    // General draft-state query for the other types. It joins BranchId2's Branch
                    // row as br to supply StypeID2 and StypeName2. It joins kk on outTable's
                    // UsedType '2' lines in the same way as the query above.
                    strSql.AppendLine(" select   a.OgnVchCode SourceBillID,a.SourceVchType SourceBillType,ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,'0'  AuditState,'" + BillNumberID + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_,d2.FullName KTypeName2, '" + outPayMoneyAccount + "' PayMoneyAccount,'" + outatyeptotal + "' atyeptotal,'" + outFullName + "' FullName,a.VipCardID ,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                    strSql.AppendLine(" ISNULL(a.summary,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                    strSql.AppendLine(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                    strSql.AppendLine(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                    strSql.AppendLine(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                    strSql.AppendLine(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                    strSql.AppendLine(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                    strSql.AppendLine(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                    strSql.AppendLine("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                    strSql.AppendLine(" from Dlyndx a  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                    strSql.AppendLine(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   left join Branch br on br.BranchID=a.BranchId2 ");
                    strSql.AppendLine("  left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  " + outTable + " where  ");
                    strSql.AppendLine("  UsedType='2')gg  ");
                    strSql.AppendLine(" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk     ");
                    strSql.AppendLine("  on kk.Vchcode=a.Vchcode ");
                    strSql.AppendLine(" where a.vchcode in (" + BillNumberID + ")  and draft ='1' and RedWord='F'    and VchType='" + BillTypeID + "'  " + strOrderBySql);
                    break;
                // 已审核单据
                case "Woolprocess":
                    // For types 17 and 24, the processed query labels d2, read from ktypeid2, as
                    // kTypeID_ and KTypeName. It labels d, read from ktypeid, as kTypeID2_ and
                    // KTypeName2, the reverse of the general query below.
                    if (BillTypeID == "17" || BillTypeID == "24")
                    {
                        strSql.AppendLine(" select  a.OgnVchCode SourceBillID,a.SourceVchType SourceBillType,'" + BillNumberID + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID_,d2.FullName KTypeName ,'" + outPayMoneyAccount + "' PayMoneyAccount,'" + outatyeptotal + "' atyeptotal,'" + outFullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID2_,isnull(d.fullname,'') AS KTypeName2, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                        strSql.AppendLine(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        strSql.AppendLine(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        strSql.AppendLine(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        strSql.AppendLine(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        strSql.AppendLine(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        strSql.AppendLine(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        strSql.AppendLine("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        strSql.AppendLine(" from Dlyndx a LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        strSql.AppendLine(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        // This compares vchcode with BillNumberID as one quoted value rather than
                        // an IN list, so it expects a single bill code. Processed bills are those
                        // with draft '2' and RedWord 'F'.
                        strSql.AppendLine(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + strOrderBySql);
                        break;
                    }
                    // General processed query: no AuditState column and no kk account join. Only
                    // kTypeID2_, from ktypeid2, is returned for the second stock, without a name
                    // column.
                    strSql.AppendLine(" select  a.OgnVchCode SourceBillID,a.SourceVchType SourceBillType,ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,'" + BillNumberID + "' BillID,a.VchType BillTypeID,d2.TypeID kTypeID2_, '" + outPayMoneyAccount + "' PayMoneyAccount,'" + outatyeptotal + "' atyeptotal,'" + outFullName + "' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet,a.etypeid AS eTypeID_,  ");
                    strSql.AppendLine(" ISNULL(a.summary ,'') AS Explain, ISNULL(a.number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                    strSql.AppendLine(" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                    strSql.AppendLine(" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                    strSql.AppendLine(" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                    strSql.AppendLine(" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                    strSql.AppendLine(" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                    strSql.AppendLine(" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                    strSql.AppendLine("  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                    strSql.AppendLine(" from Dlyndx a LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    left join Branch br on br.BranchID=a.BranchId2  ");
                    strSql.AppendLine(" left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                    strSql.AppendLine(" where a.vchcode='" + BillNumberID + "'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + "'  " + strOrderBySql);
                    break;
                // 订单单据
                case "Woolorder":
                    // Order headers come from DlyNdxOrder with a fixed AuditState of '0' and no
                    // draft or RedWord filter. BillID is the row's own Vchcode, not the text of
                    // the id list.
                    strSql.AppendLine("    select   a.PHID PHType,a.OgnVchCode SourceBillID,a.SourceVchType SourceBillType,'0'   AuditState,a.VchType BillTypeID,'" + outPayMoneyAccount + "' PayMoneyAccount,'" + outatyeptotal + "' atyeptotal,'" + outFullName + "' FullName,a.todate, a.BranchId STypeID,branch.FullName STypeName,a.Vchcode BillID,a.VchType BillType,a.inputno CheckID,e2.fullname CheckName, c.typeid bTypeID_,f.typeid eTypeID_, e.typeid dTypeID_, isnull(c.fullname,'') AS BTypeName,f.typeid as eTypeID_, isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,  isnull(e.fullname,'') AS DTypeName,  ");

                    // Type 211 swaps the two stocks. kTypeID_ and KTypeName come from KtypeId2
                    // (alias s2), and kTypeID2_ and KTypeName2 from KtypeId (alias d). Every other
                    // type maps them directly.
                    strSql.AppendLine("  case when a.VchType='211' then a.KtypeId2 else   d.typeid end AS  kTypeID_,");
                    strSql.AppendLine("  case when a.VchType='211' then s2.fullname else  isnull(d.fullname,'') end AS KTypeName,");
                    strSql.AppendLine(" case when a.VchType='211' then a.KtypeId  else a.ktypeid2 end kTypeID2_,");
                    strSql.AppendLine(" case when a.VchType='211' then isnull(d.fullname,'') else  s2.fullname end KTypeName2, a.BranchId2 STypeID2,ISNULL(branch2.FullName,'') STypeName2,");
                    // PayMoneyAccount1 is a scalar subquery. It takes the first UsedType '2' account
                    // row of the outer row's bill and type.
                    strSql.AppendLine(" (select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + "' and c.atypeid=ac.typeid and c.usedtype='2' ) as PayMoneyAccount1, ISNULL(a.comment,'') AS  Commnet, ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.date,121) billdate,     ");
                    // SumQty and SumTotal are the absolute per-bill sums from g. A bill with no
                    // order lines gets null for both.
                    strSql.AppendLine("  CASE WHEN Cast(abs(g.qty)  as int)= abs(g.qty)  THEN Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,    ");
                    strSql.AppendLine("  CASE WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as SumTotal,    ");
                    // h sums only lines whose ATypeid is 0000100001, as -SUM(qty*(1-Discount)).
                    // Ten units at Discount 0.9 give -1, shown as a FreeTotal of 1. BillTotal
                    // subtracts that from the absolute total, so a total of 100 gives 99. When the
                    // bill has no such line, YouHui is null and FreeTotal and BillTotal are null
                    // too.
                    strSql.AppendLine("  CASE WHEN Cast( abs(h.YouHui) as int)= abs(h.YouHui) THEN Cast(Cast( abs(h.YouHui) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(h.YouHui) as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,  ");
                    strSql.AppendLine("  CASE WHEN Cast(abs(g.Total)-abs(h.YouHui) as int)=abs(g.Total)-abs(h.YouHui)  THEN Cast(Cast( abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) END as BillTotal ,    ");
                    // ReTotal repeats SumTotal in the same text form.
                    strSql.AppendLine("  case WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as ReTotal     ");


                    strSql.AppendLine("  from DlyNdxOrder a   left join Branch on Branch.BranchID=a.BranchId  ");
                    strSql.AppendLine("   left join Branch Branch2  on Branch2.BranchID=a.BranchId2  ");
                    strSql.AppendLine("  left join Department e on a.Dtypeid=e.typeid     ");
                    strSql.AppendLine("  left join employee b on a.etypeid=b.typeId    left join Stock s2  on a.ktypeid2=s2.typeId left join  employee e2 on  e2.typeid=a.InputNo  ");
                    strSql.AppendLine("   left join Stock d2  on a.ktypeid2=d2.typeId left join  employee f2 on  f2.typeid=a.InputNo   ");
                    strSql.AppendLine("   left join  employee f on  f.typeid=a.etypeid left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId left join  ");
                    strSql.AppendLine("   (select Vchcode,SUM(Qty) AS qty, SUM(Total) AS Total FROM     ");
                    strSql.AppendLine("  BakDlyOrder     ");
                    // The per-bill derived tables are limited to the same id list, so they
                    // aggregate only lines of the requested bills.
                    strSql.AppendLine("   where Vchcode in(" + BillNumberID + ") GROUP BY Vchcode) g ON g.Vchcode=a.Vchcode LEFT JOIN    ");
                    strSql.AppendLine("  (select Vchcode,-SUM(qty*(1-Discount)) AS YouHui FROM BakDlyOrder where ATypeid='0000100001' and Vchcode in(" + BillNumberID + ") GROUP BY Vchcode) h ON  h.Vchcode=a.Vchcode  ");
                    strSql.AppendLine("  left join (select Vchcode,SUM(TOTAL) AS SKTOTAL FROM BakDlyOrder    ");
                    strSql.AppendLine("   where ( ATypeid LIKE '0000100003%' OR ATypeid LIKE '0000100004%' ) and Vchcode in(" + BillNumberID + ") GROUP BY Vchcode ) i  ON i.Vchcode=a.Vchcode   ");
                    strSql.AppendLine("  where       ");
                    // vchtype is matched by value only; there is no draft or RedWord condition
                    // here.
                    strSql.AppendLine("  a.vchcode in(" + BillNumberID + ")  and vchtype='" + BillTypeID + "'   " + strOrderBySql);
                    break;
                default:

                    // Unknown IsBusiness values leave a single space as the statement, and it is
                    // still passed to sql_table.
                    strSql.AppendLine(" ");
                    break;
            }


            DataTable dt1 = new DataTable();
            dt1 = SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt1);

            return dt1;

        }
        /// <summary>
        /// Returns line rows for the bills in BillNumberID: product, stock, unit, quantity, prices
        /// and discount, and for goods one row per color and size. IsBusiness and BillTypeID
        /// together choose the line and detail tables. The shared draft states read sale, send,
        /// buy, retail, notice or money lines, "Woolprocess" reads posted DlyData lines, and
        /// "Woolorder" reads order lines. Most numbers are returned as decimal(20,8) text.
        /// </summary>
        public override DataTable GetBusinessBillListReport(string DbName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            StringBuilder strSql = new StringBuilder();
            DataTable dt = new DataTable();
            string strOrderBySql = "  ";
            BillTypeID = SqlText(BillTypeID);
            BillNumberID = IdList(BillNumberID);

            // SortID 1 to 6 sort on UnitQty, Total or Price, descending for odd values and
            // ascending for even ones. The columns are cast back to DECIMAL(20,8) because most
            // branches return them as text, which keeps the sort numeric. Null or any other value
            // leaves only spaces, so no ORDER BY is added.
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    strOrderBySql = " order by cast(UnitQty as DECIMAL(20,8)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    strOrderBySql = " order by cast(UnitQty as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    strOrderBySql = " order by cast(Total as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    strOrderBySql = " order by cast(Total as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    strOrderBySql = " order by cast(Price as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    strOrderBySql = " order by cast(Price as DECIMAL(20,8)) asc  ";
                }
            }
            switch (IsBusiness)
            {
                //检查单据
                case "CheckBill":
                    // CheckBill reads send lines. For type 230, UnitQty is the line's own
                    // quantity; for other types it is the quantity of the matching line N of the
                    // source bill, or 0 when none matches. Remark is 0 for draft 4 and the line
                    // quantity otherwise. OrderID and DlyOrder drop the first two characters of
                    // DlyOrder, so 51234 becomes 234.
                    strSql.AppendLine(" select CASE WHEN a.VchType=230 THEN Abs(e.qty) else ABS(isnull(N.qty,0)) end UnitQty,abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.Comment,CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),3,LEN(a.DlyOrder))AS INT) OrderID,CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),3,LEN(a.DlyOrder))AS INT) DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.BargainTotal) BargainTotal,abs(e.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                    strSql.AppendLine("  case when a.draft=4 then 0 else  Abs(e.qty) end  Remark,     ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    strSql.AppendLine(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                    strSql.AppendLine(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                    strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice, pb.FullBarCode AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                    strSql.AppendLine(" SendBillData  a  ");
                    // N collects the lines of the bill named by this SendBill's OgnVchCode, and is
                    // matched by phrows, color and size. Its subquery compares Vchcode with
                    // BillNumberID as one quoted value, so this case expects a single bill code
                    // even though the outer filter is an IN list. The lookups after the detail
                    // join are left joins, so a line lacking a size, color, product or barcode row
                    // still appears.
                    strSql.AppendLine(@"INNER JOIN SendBillDataDetail e ON a.DlyOrder = e.DlyOrder AND a.Vchcode = e.Vchcode
                                                        LEFT JOIN Belrator_PTypeUnits wpu ON wpu.ptypeid_ = a.ptypeid  AND wpu.UnitNum = ( a.SingleUnit + 1 )
                                                        LEFT JOIN Stock s ON s.typeid = a.ktypeid 
                                                        LEFT JOIN size c ON  e.SizeID = c.SizeID
                                                        LEFT JOIN color d ON  e.ColorID = d.ColorID
                                                        LEFT JOIN ptype b ON  a.ptypeid = b.typeId
                                                        LEFT JOIN PtypeBar pb ON  pb.PtypeID = b.TypeID  AND pb.ColorID = e.ColorID
                                                        AND pb.SizeID = e.SizeID  AND pb.PRI = '1'
                                                        LEFT JOIN ( SELECT b1.dlyorder,b1.phrows,l1.colorid, l1.sizeid,l1.qty
                                                                    FROM  SendBillData b1 , SendBillDataDetail l1
                                                                    WHERE
                                                                        b1.vchcode = l1.vchcode   AND b1.dlyorder = l1.dlyorder
                                                                        AND b1.Vchcode=(SELECT OgnVchCode FROM dbo.SendBill WHERE Vchcode='" + BillNumberID + @"')
                                                                  ) N ON N.phrows = a.phrows
                                                                         AND N.colorid =e.colorid
                                                                         AND N.sizeid = e.sizeid
                                                where a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "' ");
                    break;
                //通知单
                case "NoticeBill":
                //审核单据
                case "Woolaudit":
                //业务单据草稿单据
                case "Wooldraft":
                    // Types 218, 212, 225 and 226 read SendBillData, and only Wooldraft adds Draft
                    // '1'. The WHERE test s.TypeID<>'99999' also drops lines with no Stock row,
                    // because comparing null is not true.
                    if (BillTypeID == "218" || BillTypeID == "212" || BillTypeID == "225" || BillTypeID == "226")
                    {
                        string strDraftSql = IsBusiness == "Wooldraft" ? " AND a.Draft='1' " : "";
                        // DlyOrder drops only the first character here, so 51234 becomes 1234.
                        // Unit is Unit1 when a.unit is '0', Unit2 when it is '1', and null
                        // otherwise. wpu matches the unit row whose UnitNum is SingleUnit + 1, so
                        // SingleUnit 0 picks UnitNum 1.
                        strSql.AppendLine("  select    a.OrdDlyorder SourceOrderDlyOrder , a.OrdVchcode SourceOrderBillID, a.NtfDlyOrder SourceNoticeDlyOrder,  a.NtfVchcode SourceNoticeBillID,abs(e.Tax_Total) Tax_Total,a.VipDiscount,CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),2,LEN(a.DlyOrder))AS INT) DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(e.[Convert]) Preferential,a.UsedType, b.TypeID PTypeId, b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.AppendLine("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.AppendLine("  Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strSql.AppendLine(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        // DiscountPrice is Price times Discount/100, and DiscountTotal multiplies
                        // that by the detail quantity. Price 200 at Discount 85 with Qty 3 gives
                        // 170 and 510. Discount itself is returned as a fraction: 85 becomes
                        // '0.8500000000'.
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.AppendLine("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,pb.FullBarCode AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.AppendLine(" SendBillData   ");
                        strSql.AppendLine(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strSql.AppendLine(" SendBillDataDetail e,size c,color d,  ");
                        strSql.AppendLine(" ptype b,PtypeBar pb   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  AND pb.PtypeID=b.TypeID  AND pb.ColorID = e.ColorID AND pb.SizeID=e.SizeID AND pb.PRI='1' ");
                        strSql.AppendLine(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder   and a.Vchcode=e.Vchcode     ");
                        strSql.AppendLine("and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'   " + strDraftSql + strOrderBySql);
                    }
                    // Type 24 reads sale lines and joins the bill's dlyndx row l. UsedType '1'
                    // lines show the stock of l's ktypeid, and all other lines the stock of its
                    // KtypeId2. DlyOrder is returned unchanged, and the break stops later blocks
                    // from running.
                    if (BillTypeID == "24")//退货单
                    {
                        strSql.AppendLine("  select   abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(e.[Convert]) Preferential,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                        strSql.AppendLine("   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.AppendLine("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.AppendLine("  Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(abs(a.Price)*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(abs(a.Price)*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.AppendLine("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,pb.FullBarCode AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.AppendLine(" SaleBillData a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        strSql.AppendLine(" SaleBillDataDetail e,size c,color d,  ");
                        strSql.AppendLine(" ptype b,PtypeBar pb,dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.AppendLine(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    and a.Vchcode=e.Vchcode   AND pb.PtypeID=b.TypeID  AND pb.ColorID = e.ColorID AND pb.SizeID=e.SizeID AND pb.PRI='1' ");
                        strSql.AppendLine("and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'  and a.Vchcode=l.Vchcode " + strOrderBySql);
                        break;
                    }
                    // Type 4 returns money lines, with the account code and name in the product
                    // columns and empty strings in the goods columns. GROUP BY over every selected
                    // source column collapses duplicate rows from the Atype join. The fixed ORDER
                    // BY DlyOrder ignores SortID.
                    if (BillTypeID == "4")
                    {
                        strSql.AppendLine("  select a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId  PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,     ");
                        strSql.AppendLine("  '' UnitQty, '' Price,     CASE WHEN Cast( abs(a.total)    ");
                        strSql.AppendLine("  as int)=  abs(a.total)  THEN Cast(Cast(  abs(a.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)    ");
                        strSql.AppendLine("  as decimal(20,8)) as varchar(2000)) END as Total,        ");
                        strSql.AppendLine("  ''  Discount,'' DiscountPrice, '' DiscountTotal,'' Retailprice,     '0' AS Remark, a.comment,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      MoneyBillA    a left join   ");
                        strSql.AppendLine("  Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID    AND a.BranchId=dbo.Atype.BranchID  ");
                        strSql.AppendLine("  where a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'   GROUP by a.AtypeId,atype.UserCode,Atype.FullName,s.usercode,   s.fullname,a.Total,a.Comment,UsedType,a.DlyOrder,a.vchcode    ORDER by  DlyOrder  ");
                        break;
                    }
                    // Types 34 and 6 read buy lines. Discount is formatted as decimal(20,8) here,
                    // so 85 shows as '0.85000000' rather than the ten-place form used elsewhere.
                    if (BillTypeID == "34" || BillTypeID == "6")
                    {
                        strSql.AppendLine(" select  a.OrdDlyorder SourceOrderDlyOrder, a.OrdVchcode SourceOrderBillID, a.NtfDlyOrder SourceNoticeDlyOrder,  a.NtfVchcode SourceNoticeBillID,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(e.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.AppendLine(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        strSql.AppendLine(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice, '0' AS Remark,pb.FullBarCode AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.AppendLine(" BuyBillData   ");
                        strSql.AppendLine(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strSql.AppendLine(" BuyBillDataDetail e,size c,color d,  ");
                        strSql.AppendLine(" ptype b,PtypeBar pb where a.ptypeid=b.typeId  AND pb.PtypeID=b.TypeID  AND pb.ColorID = e.ColorID AND pb.SizeID=e.SizeID AND pb.PRI='1'  AND e.ColorID=d.ColorID   ");
                        strSql.AppendLine(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder     ");
                        strSql.AppendLine("and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'   " + strOrderBySql);
                        break;
                    }
                    // Type 11 reads sale lines joined to their size and color detail, and passes
                    // through the source order and notice references.
                    if (BillTypeID == "11")//销售单
                    {
                        strSql.AppendLine(" select   a.OrdDlyorder SourceOrderDlyOrder , a.OrdVchcode SourceOrderBillID, a.NtfDlyOrder SourceNoticeDlyOrder,  a.NtfVchcode SourceNoticeBillID,abs(e.Tax_Total) Tax_Total, a.VipDiscount,a.Comment,CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),2,LEN(a.DlyOrder))AS INT) DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.BargainTotal) BargainTotal, abs(e.[Convert]) Preferential, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.AppendLine(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs( a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,pb.FullBarCode AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.AppendLine(" SaleBilldata   ");
                        strSql.AppendLine(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strSql.AppendLine(" SaleBillDataDetail e,size c,color d,  ");
                        strSql.AppendLine(" ptype b,PtypeBar pb  where a.ptypeid=b.typeId  AND pb.PtypeID=b.TypeID  AND pb.ColorID = e.ColorID AND pb.SizeID=e.SizeID AND pb.PRI='1'  AND e.ColorID=d.ColorID   ");
                        strSql.AppendLine(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    and a.Vchcode=e.Vchcode   ");
                        strSql.AppendLine("and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'   " + strOrderBySql);
                        break;
                    }
                    // Retail types 12 and 100 read BakDly lines and derive UsedType from the
                    // detail total. It is 1 when the total is above zero and 2 for zero, negative
                    // or null.
                    if (BillTypeID == "12" || BillTypeID == "100")//零售单
                    {
                        strSql.AppendLine(" select   a.OrdDlyorder SourceOrderDlyOrder , a.OrdVchcode SourceOrderBillID, a.NtfDlyOrder SourceNoticeDlyOrder,  a.NtfVchcode SourceNoticeBillID,abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.Comment,CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),2,LEN(a.DlyOrder))AS INT) DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal, abs(e.[Convert]) Preferential, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.AppendLine(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs( a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice, '0' AS Remark,pb.FullBarCode AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total>0 then 1 else 2 end as UsedType  from     ");
                        strSql.AppendLine(" BakDly   ");
                        strSql.AppendLine(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strSql.AppendLine(" bakdlydetail e,size c,color d,  ");
                        strSql.AppendLine(" ptype b ,PtypeBar pb where a.ptypeid=b.typeId  AND pb.PtypeID=b.TypeID  AND pb.ColorID = e.ColorID AND pb.SizeID=e.SizeID AND pb.PRI='1'  AND e.ColorID=d.ColorID   ");
                        strSql.AppendLine(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    and a.Vchcode=e.Vchcode   ");
                        strSql.AppendLine("and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'   " + strOrderBySql);
                        break;
                    }
                    // Types 35 and 36 list UsedType '1' money lines against Expenses through
                    // xtypeid. The expense code and name go in the product columns, and totals are
                    // decimal(22,8) text.
                    if (BillTypeID == "36" || BillTypeID == "35")
                    {
                        strSql.AppendLine(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                        strSql.AppendLine(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.AppendLine(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice, '0' AS Remark,'' BarCode from MoneyBillA a,Expenses at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberID + ") and a.vchtype='" + BillTypeID + "' ");
                        strSql.AppendLine(" and a.xtypeid=at.typeid  AND a.BranchId=at.BranchID" + strOrderBySql);
                        break;
                    }
                    // Types 66, 84 and 85 match the account itself through atypeid and show its
                    // fullname.
                    if (BillTypeID == "66" || BillTypeID == "84" || BillTypeID == "85")
                    {
                        strSql.AppendLine(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.fullname PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                        strSql.AppendLine(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.AppendLine(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice, '0' AS Remark,'' BarCode from MoneyBillA a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberID + ") and a.vchtype='" + BillTypeID + "' ");
                        strSql.AppendLine(" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID" + strOrderBySql);
                        break;
                    }
                    // Type 125 keeps the sign of each total and lists lines of every UsedType.
                    // PTypeName joins the account name and the partner name with '-', giving
                    // 'name-' when no partner exists. FirstATypeName is the account in the same
                    // branch whose typeid is the first five characters of atypeid, so 0000300002
                    // looks up 00003.
                    if (BillTypeID == "125")
                    {
                        strSql.AppendLine(" select a.UsedType,a.Vchcode Vchcode, a.comment, a.dlyorder OrderID,'' PassQty, '' AS PTypeId, at.UserCode PTypeCode, at.fullname + '-' + ISNULL(b.fullname,'') PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast((a.total) as int) = (a.total)");
                        strSql.AppendLine(" THEN Cast(Cast((a.total) as decimal(22, 8)) as varchar(200))  ELSE Cast(Cast((a.total)");
                        strSql.AppendLine(" as decimal(22, 8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice, '0' AS Remark,'' BarCode");
                        strSql.AppendLine(" , (SELECT    fullname FROM  atype WHERE     branchid = a.branchid AND typeid = LEFT(a.atypeid, 5) ) AS FirstATypeName");
                        strSql.AppendLine(" from MoneyBillA a  JOIN Atype at ON a.atypeid = at.typeid  AND a.BranchId = at.BranchID   LEFT JOIN btype b ON b.typeid = a.BtypeId where a.vchcode in (" + BillNumberID + ") and a.vchtype = '" + BillTypeID + "'");
                        strSql.AppendLine(" " + strOrderBySql);
                        break;
                    }
                    // Notice types 131 to 134 read DlyNtf lines. UsedType is fixed at '1', and
                    // Remark carries the detail ToQty. Size, color and product are inner joins, so
                    // a line missing one of them is dropped, while the barcode stays optional. The
                    // \r\n\t sequences only add whitespace to the statement.
                    if (BillTypeID == "131" || BillTypeID == "132" || BillTypeID == "133" || BillTypeID == "134")
                    {
                        strSql.AppendLine(" select a.OrdDlyorder SourceOrderDlyOrder,a.OrdVchcode SourceOrderBillID,a.DlyOrder SourceNoticeDlyOrder,a.Vchcode SourceNoticeBillID,abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.Comment,a.DlyOrder  OrderID,a.DlyOrder DlyOrder,a.vchcode vchcode,'1' UsedType,abs(a.BargainTotal) BargainTotal,abs(e.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.AppendLine(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strSql.AppendLine(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,e.ToQty AS Remark,pb.FullBarCode AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.AppendLine(" DlyNtf   ");
                        strSql.AppendLine(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid  ");
                        strSql.AppendLine("INNER  join  DlyNtfDetail e  ON  a.DlyOrder = e.DlyOrder  AND a.Vchcode = e.Vchcode\r\n\t                                                        INNER  join size c ON  e.SizeID = c.SizeID\r\n\t                                                        INNER  join color d ON e.ColorID = d.ColorID\r\n\t                                                        INNER  join ptype b ON  a.ptypeid = b.typeId\r\n\t                                                        LEFT join PtypeBar pb ON pb.PtypeID = b.TypeID  AND pb.ColorID = e.ColorID  AND pb.SizeID = e.SizeID AND pb.PRI='1' ");
                        strSql.AppendLine(" Where a.DlyOrder = e.DlyOrder AND a.Vchcode = e.Vchcode   ");
                        strSql.AppendLine("and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'   " + strOrderBySql);
                        break;
                    }
                    // Any other type in these states falls back to BakDly lines. OrderID and
                    // DlyOrder drop the first two characters of DlyOrder.
                    strSql.AppendLine(" select  a.OrdDlyorder SourceOrderDlyOrder , a.OrdVchcode SourceOrderBillID, a.NtfDlyOrder SourceNoticeDlyOrder,  a.NtfVchcode SourceNoticeBillID, abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.Comment,CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),3,LEN(a.DlyOrder))AS INT) OrderID,CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),3,LEN(a.DlyOrder))AS INT) DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.BargainTotal) BargainTotal,abs(e.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                    strSql.AppendLine(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    strSql.AppendLine(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                    strSql.AppendLine(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                    strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,pb.FullBarCode AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                    strSql.AppendLine(" BakDly   ");
                    strSql.AppendLine(" a LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                    strSql.AppendLine(" bakdlydetail e,size c,color d,  ");
                    strSql.AppendLine(" ptype b,PtypeBar pb  where a.ptypeid=b.typeId  AND pb.PtypeID=b.TypeID  AND pb.ColorID = e.ColorID AND pb.SizeID=e.SizeID AND pb.PRI='1'  AND e.ColorID=d.ColorID   ");
                    strSql.AppendLine(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder   and a.Vchcode=e.Vchcode    ");
                    strSql.AppendLine("and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'   " + strOrderBySql);
                    break;
                // 已审核单据
                case "Woolprocess":
                    //发货单
                    if (BillTypeID == "218")
                    {
                        strSql.AppendLine(" select   abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode, a.UsedType,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,a.ColorId ColorID,d.Name Color,c.SizeID SizeID,c.Name Size,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,  wpu.unitid_ as unitID_, ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.AppendLine(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,     ");
                        strSql.AppendLine(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.AppendLine(" DlyData  ");
                        strSql.AppendLine(" a   LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strSql.AppendLine(" DlyDataDetail e,size c,color d,  ");
                        strSql.AppendLine(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'     ");
                        strSql.AppendLine(" and  e.SizeID=c.SizeID and a.DlyOrder=e.DlyOrder  and a.Vchcode=e.Vchcode   ");
                        // Matches a single quoted bill code, like the other single-bill branches
                        // in this case.
                        strSql.AppendLine("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + strOrderBySql);
                        break;
                    }
                    // Processed types 35 and 36 use the same expense-line query as the draft
                    // states.
                    if (BillTypeID == "35" || BillTypeID == "36")
                    {
                        strSql.AppendLine(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                        strSql.AppendLine(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.AppendLine(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice,  '0' AS Remark,'' BarCode from MoneyBillA a,Expenses at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberID + ") and a.vchtype='" + BillTypeID + "' ");
                        strSql.AppendLine(" and a.xtypeid=at.typeid AND a.BranchId=at.BranchID " + strOrderBySql);
                        break;
                    }
                    // Processed types 66 and 125 show the account's at.name rather than its
                    // fullname, and make every total positive.
                    if (BillTypeID == "66" || BillTypeID == "125")
                    {
                        strSql.AppendLine(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                        strSql.AppendLine(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.AppendLine(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice,  '0' AS Remark,'' BarCode from MoneyBillA a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberID + ") and a.vchtype='" + BillTypeID + "' ");
                        strSql.AppendLine(" and a.atypeid=at.typeid AND a.BranchId=at.BranchID " + strOrderBySql);
                        break;
                    }
                    // Processed type 24 joins the SaleBill header l instead of dlyndx to choose
                    // the stock by UsedType. It reads the barcode from the product's Type column.
                    if (BillTypeID == "24")//退货单
                    {
                        strSql.AppendLine("  select    abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                        strSql.AppendLine("   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        strSql.AppendLine("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.AppendLine("  Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,    ");
                        strSql.AppendLine(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20)) END AS DiscountPrice,     ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*abs(e.Qty)) as int)= abs(a.Price*(a.Discount/100)*abs(e.Qty)) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*abs(e.Qty))  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(abs(a.Price)*(a.Discount/100)*abs(e.Qty)) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.AppendLine("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        strSql.AppendLine(" SaleBillData a  LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        strSql.AppendLine(" SaleBillDataDetail e,size c,color d,  ");
                        strSql.AppendLine(" ptype b   ,SaleBill l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.AppendLine(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    and a.Vchcode=e.Vchcode    ");
                        strSql.AppendLine("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  and a.Vchcode=l.Vchcode " + strOrderBySql);
                        break;
                    }
                    // Processed type 4 reads DlyA lines with a non-empty UsedType. Whole totals
                    // are formatted as decimal(18,10) and fractional ones as decimal(20,8), so 100
                    // shows as '100.0000000000' and 12.5 as '12.50000000'.
                    if (BillTypeID == "4")
                    {
                        strSql.AppendLine("    select  a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,    ");
                        strSql.AppendLine("   '' UnitQty,      ");
                        strSql.AppendLine("   '' Price,     CASE WHEN Cast( abs(a.total)      as int)=  abs(a.total)  ");
                        strSql.AppendLine("     THEN Cast(Cast(  abs(a.total)  as decimal(18,10)) as varchar(20))  ELSE Cast(Cast(  abs(a.total)  ");
                        strSql.AppendLine("       as decimal(20,8)) as varchar(2000)) END as Total, ");
                        strSql.AppendLine("         ''    Discount,    ''       DiscountPrice,      ");
                        strSql.AppendLine("         '' DiscountTotal, ");
                        strSql.AppendLine("                  '' Retailprice,    '0'  AS Remark,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      DlyA    a ");
                        strSql.AppendLine("   left join        Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID  AND a.BranchId=dbo.Atype.BranchID  ");
                        strSql.AppendLine("   where a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  and a.UsedType<>''    GROUP by a.AtypeId,atype.UserCode,Atype.FullName,s.usercode,  ");
                        strSql.AppendLine("      s.fullname,a.Total,a.Comment ,UsedType,a.DlyOrder,a.vchcode         ORDER by  DlyOrder  ");
                        break;
                    }
                    // Processed retail types derive UsedType from the detail total, as the draft
                    // states do: 1 above zero and 2 otherwise.
                    if (BillTypeID == "12" || BillTypeID == "100")//零售单
                    {
                        strSql.AppendLine(" select    a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(e.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,  ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        strSql.AppendLine(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,     ");
                        strSql.AppendLine(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20)) END AS DiscountPrice,     ");
                        strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        strSql.AppendLine(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total>0 then 1 else 2 end as UsedType  from     ");
                        strSql.AppendLine(" DlyData  ");
                        strSql.AppendLine(" a  LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                        strSql.AppendLine(" DlyDataDetail e,size c,color d,  ");
                        strSql.AppendLine(" ptype b where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        strSql.AppendLine(" and  e.SizeID=c.SizeID and a.DlyOrder=e.DlyOrder  and a.Vchcode=e.Vchcode  ");
                        strSql.AppendLine(" and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "' " + strOrderBySql);
                        break;
                    }
                    // Type 17 keeps only lines whose Usedtype is empty; every other type keeps all
                    // its lines.
                    string strUsedTypeSql = "";
                    if (BillTypeID == "17")
                    {
                        strUsedTypeSql = " and a.Usedtype='' ";
                    }
                    strSql.AppendLine(" select    abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(a.BargainTotal) BargainTotal,abs(e.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,  ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    strSql.AppendLine(" Cast(Cast( (a.Discount/100)  as decimal(18,10)) as varchar(20))  as  Discount,     ");
                    strSql.AppendLine(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(20)) END AS DiscountPrice,     ");
                    strSql.AppendLine(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                    strSql.AppendLine(" DlyData  ");
                    strSql.AppendLine(" a  LEFT JOIN Belrator_PTypeUnits wpu ON  wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  left join Stock  s on s.typeid =a.ktypeid,  ");
                    strSql.AppendLine(" DlyDataDetail e,size c,color d,  ");
                    strSql.AppendLine(" ptype b where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                    strSql.AppendLine(" and  e.SizeID=c.SizeID and a.DlyOrder=e.DlyOrder  and a.Vchcode=e.Vchcode  ");
                    // The general processed query takes an IN list, unlike the single-code
                    // branches above it.
                    strSql.AppendLine(" and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "' " + strUsedTypeSql + "  " + strOrderBySql);
                    break;
                // 订单单据
                case "Woolorder":
                    //采购订单
                    strSql.AppendLine("    select '1', abs(bdtil.Tax_Total) Tax_Total,a.DlyOrder DlyOrder, abs(a.BargainTotal) BargainTotal, abs(bdtil.[Convert]) Preferential,a.ColorId ColorID,color.Name Color,bdtil.SizeID SizeID,size.Name Size, a.Vchcode,a.comment ,wu.UnitID_ unitID_, '1' UnitRate, a.DlyOrder OrderID ,a.DlyOrder,a.ptypeid AS PTypeId,'0.00' as distotal,isnull((select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + "' and ac.typeid=c.atypeid and c.usedtype='2' and c.atypeid!='000040000390000' ),'') as PayMoneyAccount,a.Vchcode AS OrderID, b.TypeId AS PTypeId,b.Standard AS PStandard,b.Type AS PType,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, b.unit1 AS Unit,  ");
                    strSql.AppendLine(" CASE WHEN Cast( abs(bdtil.Qty) as int)= abs(bdtil.Qty) THEN Cast(Cast(abs(bdtil.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,  ");
                    strSql.AppendLine("  CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price, ");
                    strSql.AppendLine("  CASE WHEN Cast( abs(bdtil.total)  as int)=  abs(bdtil.total)  THEN Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000)) END as Total, ");
                    // Discount is shown as a fraction. A whole Discount such as 95 gives
                    // '0.95000000', and a fractional one such as 92.5 gives '0.9250000000'.
                    strSql.AppendLine("  CASE WHEN Cast( abs(a.Discount) as int)= abs(a.Discount) THEN Cast(Cast(abs(a.Discount/100)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.Discount/100)  as decimal(18,10)) as varchar(20)) END AS Discount, ");
                    strSql.AppendLine("  CASE WHEN Cast(abs(a.DiscountPrice)  as int)= abs(a.DiscountPrice) THEN Cast(Cast(abs(a.DiscountPrice)  as decimal(20,8)) as varchar(20))  ELSE Cast(Cast( abs(a.DiscountPrice)  as decimal(20,8)) as varchar(20)) END AS DiscountPrice,");
                    // DiscountTotal is the absolute value of DiscountPrice times the detail
                    // quantity, returned as a number rather than text.
                    strSql.AppendLine("  Cast( abs(a.DiscountPrice*bdtil.Qty)  as decimal(20,8)) DiscountTotal,  ");
                    strSql.AppendLine("  '' AS Retailprice, ");
                    // Remark is the smaller of qty and ToQty: qty 5 with ToQty 7 gives 5, and qty
                    // 5 with ToQty 3 gives 3.
                    strSql.AppendLine("    CASE WHEN bdtil.qty - bdtil.ToQty<0 THEN bdtil.qty ELSE bdtil.ToQty  END Remark");
                    strSql.AppendLine(" from BakDlyOrder a  left join BakDlyOrderDetail  bdtil on bdtil.DlyOrder= a.DlyOrder   left join Color on color.ColorID=a.ColorId left join size on size.SizeId=bdtil.SizeID   left join Stock  s on s.typeid =a.ktypeid ,  ");
                    // The unit id is found by matching Belrator_Units.FullName to the product's
                    // unit1 name.
                    strSql.AppendLine("  ptype b   left join Belrator_Units wu on wu.FullName=b.unit1  ");
                    strSql.AppendLine("  where a.ptypeid=b.typeId    ");
                    strSql.AppendLine("  and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + "'  ");
                    // GROUP BY lists every non-aggregated column, so rows repeated by the joins
                    // collapse to one per line, color and size. Any column added to the select
                    // list has to be added here too.
                    strSql.AppendLine("    group by    a.BargainTotal ,  bdtil.[Convert],bdtil.Tax_Total, ");
                    strSql.AppendLine("   a.ptypeid,a.discounttotal,a.Vchcode,b.typeid,b.Standard,b.Type,b.usercode,b.fullname,s.usercode  ");
                    strSql.AppendLine(" ,s.fullname,bdtil.Qty,a.ToQty,a.Price,a.DiscountPrice, bdtil.total ");
                    strSql.AppendLine("  ,a.discount, a.toqty,wu.UnitID_ ,b.Unit1  ,a.DlyOrder,a.UnitRate,a.unit,a.comment  ,a.ColorId  ,color.Name  ,bdtil.SizeID  ,size.Name,bdtil.ToQty    " + strOrderBySql);
                    break;
                default:

                    strSql.AppendLine(" ");
                    break;
            }


            dt = SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);

            return dt;
        }

        /// <summary>
        /// Lists VIP card activity from two sources combined with UNION ALL: dlyndx bills that
        /// carry a card, and POS retail history. Both halves alias the bill as b and the card as d,
        /// so one sqlWhere fragment applies to each. CZTotal and SumTotal come from the card row,
        /// so they repeat on every bill of that card.
        /// </summary>
        public override DataTable GetVipCardConsumption(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CardType, string VipCardName, string VipCardPhone)
        {
            DataTable dt = new DataTable();
            string strSql = "";
            string sqlWhere = "";
            VipCardCode = SqlText(VipCardCode);
            VipCardName = SqlText(VipCardName);
            VipCardPhone = SqlText(VipCardPhone);
            CardType = SqlText(CardType);
            StratDate = SqlText(StratDate);
            EndDate = SqlText(EndDate);


            // Card number, holder name and phone match anywhere in the text; CardType must match
            // exactly.
            if (!string.IsNullOrEmpty(VipCardCode))//卡号
            {
                sqlWhere = sqlWhere + " and d.cardno like '%" + VipCardCode + "%' ";
            }
            if (!string.IsNullOrEmpty(VipCardName))//会员名称
            {
                sqlWhere = sqlWhere + " and d.HolderName like '%" + VipCardName + "%'  ";
            }
            if (!string.IsNullOrEmpty(VipCardPhone))//手机
            {
                sqlWhere = sqlWhere + " and d.HolderTel like '%" + VipCardPhone + "%'  ";
            }
            if (!string.IsNullOrEmpty(CardType))//会员类型
            {
                sqlWhere = sqlWhere + " and d.CardTypeID='" + CardType + "'  ";
            }
            // The date filter needs both bounds. CONVERT style 20 into varchar(10) gives
            // yyyy-mm-dd, so the bounds are compared as text and must use that form.
            if (!string.IsNullOrEmpty(StratDate) && !string.IsNullOrEmpty(EndDate))//单据日期
            {
                sqlWhere = sqlWhere + " and CONVERT(varchar(10), b.Date, 20)  between '" + StratDate.ToString() + "' and '" + EndDate.ToString() + "' ";
            }



            // In the bill half, Qty and Total come from per-bill sums of dlydata. Total is
            // negated, so a Tax_total sum of -120.5 shows as 120.50, and Qty is rounded to a whole
            // number. The POS half has BillTypeID 0, a fixed bill name and an empty comment. It
            // takes the card from detail rows grouped by card and bill, so a POS bill with two
            // cards appears once per card.
            strSql = "  select  b.Vchcode BillID,b.VchType BillTypeID ,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName, b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,-CAST((f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid left join VipCardTypes bb on d.CardTypeID=bb.OrderID  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype  where b.vipCardID>0 " + sqlWhere + "  UNION ALL   select b.Vchcode BillID,0 BillTypeID ,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName,  f.VipCardid as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  'POS零售' as BillName,b.Number as billcode,CAST(b.Qty as numeric(12,2)) as qty,   CAST(b.Total as numeric(12,2)) as total,''as comment    from RetailPOSBillHis b    join (select  VipCardid ,vchcode from  RetailPOSBillDetailHis group by VipCardid,Vchcode) f on b.vchcode=f.vchcode    left join VipCards d on f.VipCardid=d.cardid  left join VipCardTypes bb on d.CardTypeID=bb.OrderID    where 1=1  and  f.vipCardID>0 " + sqlWhere + "";
            dt = SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
            return dt;
        }

        /// <summary>
        /// Lists bills of vchtypes 224, 230, 232, 235 and 236 for the stocks that
        /// FN_GetStockListOfBranchIni returns for LoginID. State "1" and "2" select the two
        /// progress groups below. Any other State leaves the statement empty, and it is still run.
        /// </summary>
        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State,
    string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate,
    string LoginID, string StypeID_)
        {
            DataTable dt = new DataTable();

            StringBuilder strSql = new StringBuilder();

            string sqlwhere = "";
            BeginDate = SqlText(BeginDate);
            EndDate = SqlText(EndDate);
            SaveBeginDate = SqlText(SaveBeginDate);
            SaveEnddate = SqlText(SaveEnddate);
            EtypeID_ = SqlText(EtypeID_);
            BillCode = SqlText(BillCode);
            KtypeID_ = SqlText(KtypeID_);
            KtypeID2_ = SqlText(KtypeID2_);
            PtypeID_ = SqlText(PtypeID_);
            LoginID = SqlText(LoginID);

            // Each filter is added only when its trimmed value is non-empty. Bill dates compare
            // a.date directly, while save dates compare accounttime converted to yyyy-mm-dd text
            // by style 120. Ids match as prefixes, and BillCode matches anywhere in the number.
            if (BeginDate.Trim().Length != 0)
            {
                sqlwhere += "  and  a.date >= '" + BeginDate + "' ";
            }
            if (EndDate.Trim().Length != 0)
            {
                sqlwhere += "  and  a.date <= '" + EndDate + "' ";
            }
            if (SaveBeginDate.Trim().Length != 0)
            {
                sqlwhere += "  and  convert(char(10),a.accounttime,120) >= '" + SaveBeginDate + "'";
            }
            if (SaveEnddate.Trim().Length != 0)
            {
                sqlwhere += "   and  convert(char(10),a.accounttime,120) <= '" + SaveEnddate + "'";
            }

            if (EtypeID_.Trim().Length != 0)
            {
                sqlwhere += "  and  a.EtypeId like '" + EtypeID_ + "%' ";
            }
            if (BillCode.Trim().Length != 0)
            {
                sqlwhere += "  and  a.number like '%" + BillCode + "%' ";
            }

            if (KtypeID_.Trim().Length != 0)
            {
                sqlwhere += "  and  a.KtypeId like '" + KtypeID_ + "%' ";
            }
            if (KtypeID2_.Trim().Length != 0)
            {
                sqlwhere += "  and  a.KtypeId2 like '" + KtypeID2_ + "%' ";
            }

            // The product filter tests b, the union of dlydata and bakdly lines, so a bill
            // qualifies when any of its lines in either table matches.
            if (!string.IsNullOrEmpty(PtypeID_) && PtypeID_.Trim().Length != 0)
            {
                sqlwhere += "  and  b.ptypeid like '" + PtypeID_ + "%' ";
            }

            //正在执行的单据
            if (State == "1")
            {
                // DISTINCT folds the line rows from b back into one row per bill. phname maps PHID
                // 1, 2 and 3 to fixed labels and anything else to empty. A bill is kept when
                // either of its stocks is in the function's list for LoginID, or when its KtypeId
                // is empty.
                strSql.AppendLine(" select distinct a.VerifyFlow,a.vchcode,a.vchtype VCHTYPE,a.draft,CASE WHEN a.PHID='1' THEN '配货' WHEN a.PHID='2' THEN '退货' WHEN a.PHID='3' THEN '调配' ELSE '' END phname,a.date,a.number,a.inputno,a.redold,a.redword,a.acceptstate,a.checkandaccept, ");
                strSql.AppendLine(@" a.accounttime,a.branchid as bctypeid,a.branchid2 as bctypeid2,a.ktypeid,a.ktypeid2,a.btypeId,a.summary,a.comment,a.vipcardid,a.ifcheck, a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4, ");
                strSql.AppendLine(@" a.qty,a.total,(select name from vchtype where vchtype=a.vchtype) as vchname,(select fullname from branch where branchid=a.branchid) as bcfullname, ");
                strSql.AppendLine(@" (select fullname from branch where branchid=a.branchid2) as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName, ");
                strSql.AppendLine(@" (select fullname from stock where typeid=a.ktypeid2) as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname, ");
                strSql.AppendLine(@" (select fullname from employee where typeid=a.inputno) as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1, ");
                // For type 230, inputname2 is inputno. For other types it is inputno2, falling
                // back to inputno3, because the TOP 1 ordering puts the inputno2 match first.
                strSql.AppendLine(@" (select top 1 fullname from employee where (a.vchtype<>230 and (typeid=a.inputno2 or typeid=a.inputno3)) or (a.vchtype=230 and typeid=a.inputno) order by case when typeid=a.inputno2 then 0 else 1 end)  ");
                strSql.AppendLine(@" as inputname2,(select fullname from employee where typeid=a.inputno4) as inputname4,'' as billstate,Branch.FullName stypename  from dlyndx a left join Branch on Branch.BranchID=a.BranchId  inner join  ");
                strSql.AppendLine(@" (select atypeid,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from dlydata   ");
                strSql.AppendLine(@" union all select atypeId,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from bakdly) b   ");
                strSql.AppendLine(@" on a.vchcode=b.vchcode Where 1=1  and a.vchtype in (235,236,230,232,224)  and (exists(select 1 from FN_GetStockListOfBranchIni('" + LoginID + @"','','') l  ");
                strSql.AppendLine(@" where l.ktypeid=a.ktypeid OR l.ktypeid=a.ktypeid2) OR a.KtypeId = '' ) " + sqlwhere + " ");
                // State "1" rows must be draft 4, or draft 1 for types 230, 232 and 224.
                strSql.AppendLine(@"  and (a.draft =4 or (a.vchtype in (230,232,224) and a.draft=1)) ");
            }
            //已经执行的单据
            else if (State == "2")
            {
                // In State "2", VerifyFlow is the checkandaccept value of the bill's branch, not
                // the bill's own column.
                strSql.AppendLine("  select distinct (select checkandaccept from branch where branchid=a.branchid) VerifyFlow,a.vchcode,a.vchtype VCHTYPE,VchType.Name vchname,  ");
                strSql.AppendLine(" a.draft,a.date,a.number,CASE WHEN a.PHID='1' THEN '配货' WHEN a.PHID='2' THEN '退货' WHEN a.PHID='3' THEN '调配' ELSE '' END phname,a.inputno,a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4,a.redold,a.redword,a.acceptstate,a.checkandaccept,a.accounttime,a.branchid as   ");
                strSql.AppendLine(@" bctypeid,Branch.FullName stypename, a.branchid2 as bctypeid2,hh.Name stypename2, a.ktypeid,a.ktypeid2,a.btypeId,a.summary,a.comment,a.vipcardid,a.ifcheck,abs(a.qty) qty,a.total,  ");
                strSql.AppendLine(@" (select name from vchtype where vchtype=a.vchtype) as vchname,(select fullname from branch where branchid=a.branchid) as bcfullname,  ");
                strSql.AppendLine(@" (select fullname from branch where branchid=a.branchid2) as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName,  ");
                strSql.AppendLine(@" (select fullname from stock where typeid=a.ktypeid2) as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname,  ");
                strSql.AppendLine(@" (select fullname from employee where typeid=a.inputno) as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1,  ");
                // Here inputname2 is inputno2 when checkandaccept is 1 and inputno3 when it is 2;
                // type 230 uses inputno.
                strSql.AppendLine(@" (select fullname from employee where (a.vchtype<>230 and ((typeid=a.inputno2 and a.checkandaccept=1)    ");
                strSql.AppendLine(@" or (typeid=a.inputno3 and a.checkandaccept=2 ))) or (a.vchtype=230 and typeid=a.inputno)) as inputname2,   ");
                // ifaudit is the IfAudit of this bill's AuditingBill row with BillIndexType '1'
                // whose AuditingID has a flow set, or null when there is none.
                strSql.AppendLine(@" (select fullname from employee where typeid=a.inputno4) as inputname4,'' as billstate,a.dlyvchcode ,(SELECT IfAudit FROM AuditingBill AB   ");
                strSql.AppendLine(@"  WHERE exists(select 1 from AuditingFlowSet AF where AB.AuditingID=AF.AuditingID ) AND AB.VchCode=a.vchcode AND BillIndexType= '1')    ");
                strSql.AppendLine(@"  ifaudit   from dlyndx a  inner join (select atypeid,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6   ");
                strSql.AppendLine(@"      from dlydata  union all select atypeId,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6  ");
                strSql.AppendLine(@"      from bakdly) b  on a.vchcode=b.vchcode left join Branch on Branch.BranchID=a.BranchId left join Branch hh on hh.BranchID=a.BranchId2     ");
                strSql.AppendLine(@" left join VchType on a.VchType=VchType.VchType Where 1=1  and a.vchtype in (  ");
                strSql.AppendLine(@"         235,236,230,232,224)  and (exists(select 1 from FN_GetStockListOfBranchIni('" + LoginID + @"','','') l where l.ktypeid=a.ktypeid OR    ");
                // Kept bills have checkandaccept 0 or 1, or 2 on type 230. AND binds tighter than
                // OR, so the last condition reads (draft 2, CheckAndAccept not 2, redold 'F') or
                // (draft 2, CheckAndAccept 2, redold 'F', type 230).
                strSql.AppendLine(@"         l.ktypeid=a.ktypeid2) OR a.KtypeId = '' ) " + sqlwhere + " and ((a.checkandaccept=1     ");
                strSql.AppendLine(@"       ) or a.checkandaccept=0 or (a.checkandaccept=2 and a.vchtype=230)) and (a.draft =2 and a.CheckAndAccept<>2    ");
                strSql.AppendLine(@"       and redold='F' or (a.draft =2 and a.CheckAndAccept=2 and redold='F' and a.vchtype = 230))   ");
            }

            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        /// <summary>
        /// Doubles each single quote so the result can sit between quotes in SQL text: a'b becomes
        /// a''b. Null returns null, which concatenates as an empty string. Callers that call Trim
        /// or ToString on the result therefore need a non-null input.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the input unchanged after checking that every comma-separated part parses as a
        /// long. An empty part, as in 1,,2, or any non-numeric text throws ArgumentException. Null
        /// or empty input returns at once, without a check.
        /// </summary>
        private static string IdList(string ids)
        {
            if (string.IsNullOrEmpty(ids))
            {
                return ids;
            }
            long id;
            foreach (string part in ids.Split(','))
            {
                // long.TryParse with its default style accepts surrounding whitespace and a
                // leading sign, so 1, 2 and -5 pass and reach the SQL as written.
                if (!long.TryParse(part, out id))
                {
                    throw new ArgumentException("Bill numbers must be numeric.", "ids");
                }
            }
            return ids;
        }
    }
}
