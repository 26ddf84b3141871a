/*
 * Builds SQL Server queries for bill lists, bill details and several receivable, payable and sales
 * reports, and returns each result as a DataTable from the helper chosen by DbName. Most methods
 * build the SQL text by concatenation, passing each caller-supplied string through
 * EscapeSqlLiteral, which doubles single quotes. The receivable and payable statements instead
 * fill parameter dictionaries and call two stored procedures in order: an opening total returned
 * through the ref table, then the detail list. GetSaleDetaillxReport passes the class members
 * KNum, ANum and SNum to GetUserPower by reference, and GetKTypeSaleReport reads the members KNum,
 * PNum and SNum when it builds its limit clauses.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {


        #region 获取单据数据

        /// <summary>
        /// 获取单据数据
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="State"></param>
        /// <param name="EtypeID_"></param>
        /// <param name="BillCode"></param>
        /// <param name="KtypeID_"></param>
        /// <param name="KtypeID2_"></param>
        /// <param name="PtypeID_"></param>
        /// <param name="SaveBeginDate"></param>
        /// <param name="SaveEnddate"></param>
        /// <returns></returns>
        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate,string LoginID,string StypeID_)
        {
            // The empty table is handed to the helper together with the query, and the method
            // returns whatever the helper returns.
            DataTable dt = new DataTable();
            // Holds one of three query shapes, chosen by State below; the optional filters in
            // where are built first so both real shapes can share them.
            StringBuilder strb = new StringBuilder();
            //权限设置
            string where = "";
            // A filter is added only when its trimmed value is non-empty. Only PtypeID_ is checked
            // for null, so a null in any of the other filter strings throws NullReferenceException
            // at its Trim call. Date bounds are inclusive on both ends.
            if (BeginDate.Trim().Length > 0)
            {
                where += "  and  a.date >= '" + EscapeSqlLiteral(BeginDate) + "' ";
            }
            if (EndDate.Trim().Length > 0)
            {
                where += "  and  a.date <= '" + EscapeSqlLiteral(EndDate) + "' ";
            }
            // The save-time bounds filter on accounttime, independently of the bill-date bounds
            // above; both pairs can be combined.
            if (SaveBeginDate.Trim().Length > 0)
            {
                where += "  and  a.accounttime >= '" + EscapeSqlLiteral(SaveBeginDate) + "'  ";
            }
            if (SaveEnddate.Trim().Length > 0)
            {
                where += "  and  a.accounttime <= '" + EscapeSqlLiteral(SaveEnddate) + "' ";
            }
            // Id filters use a prefix match, so EtypeID_ "0001" keeps bills whose EtypeId is
            // "0001" or "000105".
            if (EtypeID_.Trim().Length > 0)
            {
                where += "  and  a.EtypeId like '" + EscapeSqlLiteral(EtypeID_) + "%' ";
            }
            // The bill number uses a contains match (wildcards on both sides), unlike the prefix
            // match on the id filters; "12" matches "XS-2012-1".
            if (BillCode.Trim().Length > 0)
            {
                where += "  and  a.number like '%" + EscapeSqlLiteral(BillCode) + "%' ";
            }
            if (KtypeID_.Trim().Length > 0)
            {
                where += "  and  a.KtypeId like '" + EscapeSqlLiteral(KtypeID_) + "%' ";
            }
            // KtypeID2_ filters the second warehouse column, independently of KtypeID_.
            if (KtypeID2_.Trim().Length > 0)
            {
                where += "  and  a.KtypeId2 like '" + EscapeSqlLiteral(KtypeID2_) + "%' ";
            }
            // This filter tests b, the bill's line rows, so a bill is kept when any one of its
            // lines has a matching product; DISTINCT in the select then collapses the repeats.
            if (!string.IsNullOrEmpty(PtypeID_) && PtypeID_.Trim().Length > 0)
            {
                where += "  and  b.ptypeid like '" + EscapeSqlLiteral(PtypeID_) + "%' ";
            }

            // State "1" returns bills with draft 4, plus vchtype 230, 232 and 224 with draft 1.
            // Any State other than "1" or "2" falls to the empty-schema query.
            if (State == "1")//未审核单据
            {
                // DISTINCT is needed because the inner join to b gives one row per bill line. PHID
                // '1', '2' and '3' map to the three labels; any other value, null included, gives
                // an empty phname.
                strb.Append(" select distinct a.VerifyFlow,a.vchcode,a.vchtype VCHTYPE,a.draft,CASE WHEN a.PHID='1' THEN '配货' WHEN a.PHID='2' THEN '退货' WHEN a.PHID='3' THEN '调配' ELSE '' END phname,a.date,a.number,a.inputno,a.redold,a.redword,a.acceptstate,a.checkandaccept, ");
                strb.Append(" a.accounttime,a.branchid as bctypeid,a.branchid2 as bctypeid2,a.ktypeid,a.ktypeid2,a.btypeId,a.summary,a.comment,a.vipcardid,a.ifcheck, a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4, ");
                strb.Append(" a.qty,a.total,(select name from vchtype where vchtype=a.vchtype) as vchname,(select fullname from branch where branchid=a.branchid) as bcfullname, ");
                strb.Append(" (select fullname from branch where branchid=a.branchid2) as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName, ");
                strb.Append(" (select fullname from stock where typeid=a.ktypeid2) as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname, ");
                strb.Append(" (select fullname from employee where typeid=a.inputno) as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1, ");
                // For type 230 the reviewer name comes from inputno. Other types use inputno2 or
                // inputno3. If both of those match, the inputno2 employee is taken.
                strb.Append(" (select top 1 fullname from employee where (a.vchtype<>230 and (typeid=a.inputno2 or typeid=a.inputno3)) or (a.vchtype=230 and typeid=a.inputno) order by case when typeid=a.inputno2 then 0 else 1 end)  ");
                // The left join keeps bills whose BranchId has no Branch row; their stypename is
                // then null. billstate is always returned as an empty string.
                strb.Append(" as inputname2,(select fullname from employee where typeid=a.inputno4) as inputname4,'' as billstate,Branch.FullName stypename  from dlyndx a left join Branch on Branch.BranchID=a.BranchId  inner join  ");
                // b unions the current line table with bakdly, so a bill qualifies whether its
                // lines sit in either table. The inner join drops bills that have lines in
                // neither.
                strb.Append(" (select atypeid,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from dlydata   ");
                strb.Append(" union all select atypeId,vchcode,ptypeid,comment,custvalue1,custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from bakdly) b   ");
                // Access rule: a bill passes when either of its warehouses is in the list
                // FN_GetStockListOfBranchIni returns for LoginID, or when its KtypeId is the empty
                // string.
                strb.Append(" on a.vchcode=b.vchcode Where 1=1  and a.vchtype in (212,218,230,232,224)  and (exists(select 1 from FN_GetStockListOfBranchIni('" + EscapeSqlLiteral(LoginID) + "','','') l  ");
                // The optional filters go after the access rule; every fragment starts with "and",
                // so the order does not matter.
                strb.Append(" where l.ktypeid=a.ktypeid OR l.ktypeid=a.ktypeid2) OR a.KtypeId = '' ) " + where + " ");
                strb.Append("  and (a.draft =4 or (a.vchtype in (230,232,224) and a.draft=1)) ");
            }
            else if (State == "2")//备货单
            {
                // State "2" uses the same columns, joins and access rule as State "1"; only the
                // final conditions differ.
                strb.Append("  select distinct a.VerifyFlow,a.vchcode,a.vchtype VCHTYPE,a.draft,CASE WHEN a.PHID='1' THEN '配货' WHEN a.PHID='2' THEN '退货' WHEN a.PHID='3' THEN '调配' ELSE '' END phname ,a.date,a.number,a.inputno,a.redold,a.redword,a.acceptstate, ");
                strb.Append(" a.checkandaccept,a.accounttime,a.branchid as bctypeid,a.branchid2 as bctypeid2,a.ktypeid,a.ktypeid2,a.btypeId,a.summary, a.InputNO1,a.InputNO2,a.InputNO3,a.InputNO4, ");
                strb.Append(" a.comment,a.vipcardid,a.ifcheck,a.qty,a.total, ");
                strb.Append(" (select name from vchtype where vchtype=a.vchtype) as vchname, ");
                strb.Append(" (select fullname from branch where branchid=a.branchid) as bcfullname,(select fullname from branch where branchid=a.branchid2)  ");
                strb.Append(" as bcfullname2,(select fullname from stock where typeid=a.ktypeid) as KTypeName,(select fullname from stock where typeid=a.ktypeid2)  ");
                strb.Append(" as KType2Name,(select fullname from employee where typeid=a.etypeid) as efullname,(select fullname from employee where typeid=a.inputno)  ");
                strb.Append(" as inputname,(select fullname from employee where typeid=a.inputno1) as inputname1,(select top 1 fullname from employee where (a.vchtype<>230  ");
                strb.Append(" and (typeid=a.inputno2 or typeid=a.inputno3)) or (a.vchtype=230 and typeid=a.inputno) order by case when typeid=a.inputno2 then 0 else 1 end) as inputname2,(select fullname from employee  ");
                strb.Append(" where typeid=a.inputno4) as inputname4,'' as billstate,Branch.FullName stypename  from dlyndx a left join Branch on Branch.BranchID=a.BranchId   ");
                strb.Append(" inner join (select atypeid,vchcode,ptypeid,comment,custvalue1, ");
                strb.Append(" custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from dlydata  ");
                strb.Append("  union all select atypeId,vchcode,ptypeid,comment,custvalue1, ");
                strb.Append(" custvalue2,custvalue3,custvalue4,custvalue5,custvalue6 from bakdly) b  on a.vchcode=b.vchcode Where 1=1   ");
                strb.Append(" and a.vchtype in (212,218,230,232,224)   ");
                strb.Append(" and (exists(select 1 from FN_GetStockListOfBranchIni('" + EscapeSqlLiteral(LoginID) + "','','') l where l.ktypeid=a.ktypeid OR l.ktypeid=a.ktypeid2) OR a.KtypeId = '' )  ");
                // Besides the shared type list, this branch narrows to vchtype 224 and always
                // requires draft 2 with redold 'F'.
                strb.Append(" and a.vchtype=224 " + where + "  and (a.draft =2 and a.CheckAndAccept<>2 and redold='F' or (a.draft =2 and a.CheckAndAccept=2  ");
                strb.Append(" and redold='F' and a.vchtype = 230))  ");
            }
            else
            {
                // For any other State, "where 1=2" returns no rows but still gives callers the
                // column names, every column typed as an empty string.
                strb.Append("      select '' VerifyFlow,'' vchcode,'' VCHTYPE,'' vchname,");
                strb.Append("   '' draft,'' date,'' number,''  phname,'' inputno,'' InputNO1,'' InputNO2,'' InputNO3,'' InputNO4,'' redold,'' redword,'' acceptstate,'' checkandaccept,");
                strb.Append("   '' accounttime,'' bctypeid,'' stypename, '' bctypeid2,'' stypename2,'' ktypeid,'' ktypeid2,'' btypeId,'' summary,'' comment,'' vipcardid,'' ifcheck,");
                strb.Append("  ''qty,'' total,'' bcfullname,'' bcfullname2,'' KTypeName,'' KType2Name ,'' efullname,'' inputname,'' inputname1 from  dlyndx where 1=2  ");
            }
            // The query runs on the helper that getDbHelper returns for DbName.
            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strb.ToString(), dt);
        }
        #endregion

        #region //查询具体单据的进销存流水
        /// <summary>
        /// 查询具体单据的进销存流水
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="Vchcode"></param>
        /// <returns></returns>
        public override DataTable GetFZFZGetBillCourseDetail(string DbName, string Vchcode)
        {
            // The result lists one row per line, colour and size of a send bill, priced at the
            // cost price found for the same line.
            DataTable dt = new DataTable();
            StringBuilder strb = new StringBuilder();
            //要配货单的配货金额

            strb.Append("     select z.sumretailtotal,z.SumQty,m.Vchcode,  M.DlyOrder,M.phrows,M.usedtype,M.ifsupply,M.comment,M.custvalue1,M.custvalue2,M.custvalue3,M.custvalue4,M.custvalue5,");
            // discount, tax, vipdiscount and convert are constants here, not read from the bill.
            // Qty is the absolute value of M.qty.
            strb.Append("   M.custvalue6,N.costmode,100 as discount,0 as tax, 100 as vipdiscount, M.opid, M.ptypesingleunit,M.singleunit,abs(M.qty) Qty ,0 [convert],");
            // Every amount is N.joincostprice times M.qty, rounded to two places; price 12.5 and
            // M.qty 3 give 37.50. M.qty is the negated detail quantity, so a stored -3 yields
            // 37.50, and a stored 3 yields -37.50. Without a matching N row the price is null and
            // so are these amounts.
            strb.Append("   round(N.joincostprice * M.qty,2) as bargaintotal,M.duqty,round(N.joincostprice * M.qty,2) as total,N.joincostprice as discountprice,");
            strb.Append("   0 as taxtotal, round(N.joincostprice * M.qty,2) as tax_total ,round(N.joincostprice * M.qty,2) as discounttotal, ");
            strb.Append("  round(N.joincostprice * M.qty,2) as salemoney,round(N.joincostprice * M.qty,2) as joincosttotal,N.joincostprice as joincostpricebak ");
            // retailtotal uses abs(qty), so it is never negative for a non-negative retail price:
            // 99.9 with qty -2 gives 199.80.
            strb.Append("   ,M.retailprice, round(M.retailprice*abs(M.qty),2) as retailtotal,M.sizegroupid,M.typeid PtypeId,M.usercode pusercode,M.fullname pfullname,M.standard,");
            strb.Append("  M.type,M.area,M.unit1,M.unit2,M.unitrate,M.coloridlist,M.sizeidlist,M.usegoodnumber,M.usegoodvaliddate,M.userule,");
            strb.Append("  M.validday,M.goodsnumber,M.producedate,M.validdate,M.numberorder ,M.colorid ColorID,M.cid,M.colorname colorname,M.sizeid SizeId,M.sid,");
            strb.Append("  M.sizename sizename,M.ordvchcode,M.orddlyorder,M.ntfvchcode,M.ntfdlyorder,M.packqty,M.packid,M.packusercode,M.packname ,");
            // acceptqty comes from the same detail quantity as N.qty (see N below), with null
            // turned into 0; accepttotal is acceptqty times joincostprice, rounded to two places.
            strb.Append("  N.joincostprice,N.joincostprice as price,isnull(N.acceptqty,0) acceptqty,round(isnull(N.acceptqty,0)*joincostprice,2)");
            // diffqty is always returned as 0.
            strb.Append("   accepttotal, abs(isnull(N.qty, 0)) as qty,0 as diffqty from(select b.dlyorder,b.Vchcode,b.phrows,b.usedtype,b.ifsupply,b.comment,");
            strb.Append("   b.custvalue1,b.custvalue2,b.custvalue3,b.custvalue4,b.custvalue5,b.custvalue6 ,b.discount, b.tax, b.vipdiscount, ");
            strb.Append("  b.opid, p.singleunit as ptypesingleunit,b.singleunit,-l.qty qty,b.retailprice,-l.duqty duqty,p.sizegroupid,p.typeid,");
            strb.Append("  p.usercode,p.fullname,p.standard,p.type,p.area,p.duunit,p.unit1,p.unit2,p.unitrate1 as unitrate,p.coloridlist,p.sizeidlist,");
            // The batch-number and expiry flags become 0 or 1: any non-zero value gives 1. userule
            // is 1 only when goodsnumberruleid is above 0.
            strb.Append("  case p.usegoodnumber when 0 then 0 else 1 end usegoodnumber,case p.usegoodvaliddate when 0 then 0 else 1 end usegoodvaliddate,");
            strb.Append("   case when p.goodsnumberruleid>0 then 1 else 0 end userule,p.validday,l.goodsnumber,l.producedate,l.validdate,l.numberorder ,");
            strb.Append("  l.colorid,l.colorid as cid,c.name as colorname ,l.sizeid,l.sizeid as sid,s.name as sizename ,b.ordvchcode,l.orddlyorder");
            strb.Append("   ,b.ntfvchcode,l.ntfdlyorder,b.packqty,b.packcode as packid,d.usercode as packusercode,d.pmname as packname from SendBillData b");
            strb.Append("    left join SendBillDataDetail l on b.dlyorder=l.dlyorder left join ptype p on b.ptypeid=p.typeid left join ");
            strb.Append("   color c on l.colorid=c.colorid left join size s on l.sizeid=s.sizeid left join pmmain d on b.packcode=d.pmid  ");
            // Because l.vchcode is tested in the WHERE, a line without a matching detail row is
            // dropped even though SendBillDataDetail is left-joined. Both tables carry the bill
            // code, so both are filtered.
            strb.Append("   where b.vchcode='" + EscapeSqlLiteral(Vchcode) + "' and l.vchcode='" + EscapeSqlLiteral(Vchcode) + "'  ) M left join ");
            strb.Append("   (select b1.dlyorder,b1.phrows, l1.colorid,l1.sizeid,b1.joincostprice,b1.costmode,l1.qty qty,l1.qty acceptqty,l1.bargaintotal  ");
            strb.Append("   accepttotal from SendBillData b1,SendBillDataDetail l1 where b1.vchcode='" + EscapeSqlLiteral(Vchcode) + "' and l1.vchcode='" + EscapeSqlLiteral(Vchcode) + "' ");
            // N is matched on row, colour and size. If two N rows share that key, the M row
            // appears once for each of them.
            strb.Append("   and b1.dlyorder=l1.dlyorder) N  on N.phrows=M.phrows and N.colorid=M.colorid and N.sizeid=M.sizeid     ");
            strb.Append("  LEFT JOIN ");
            // z repeats the bill totals on every row: lines of 3 at 10 and 2 at 5 give
            // sumretailtotal 40 and SumQty 5.
            strb.Append("  (select b.vchcode, SUM(round(b.retailprice * abs(l.qty), 2)) as sumretailtotal, SUM(ABS(l.Qty)) SumQty  from SendBillData b");
            strb.Append("  left  join SendBillDataDetail l on b.dlyorder = l.dlyorder where b.vchcode = '" + EscapeSqlLiteral(Vchcode) + "'  and l.vchcode = '" + EscapeSqlLiteral(Vchcode) + "'    GROUP BY b.Vchcode");
            strb.Append("  ) z ON z.Vchcode = m.Vchcode ");
            // Rows come out in line order, then colour, then size.
            strb.Append("  Order by M.dlyorder,  M.colorid,M.sizeid ");

            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strb.ToString(), dt);
        }
        #endregion


        #region //查询往来单位汇总列表


        /// <summary>
        /// 查询往来单位汇总列表
        /// </summary>
        /// <param name="STypeID_">门店编号</param>
        /// <param name="BTypeID_">往来单位编号(全部往来单位用空)</param>
        /// <returns></returns>
        public override DataTable GetBTypeAPTotalLinerReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId, string BNum, string isShowAPZero, string isShowARZero)
        {
            BCWUser u = GetUserPower(DbName, UserId);
            //权限设置,单位权限 //客户权限 //员工权限
            BTypeID_ = BTypeID_ == "00000" ? "" : BTypeID_;
            // After "00000" has been turned into an empty string, the LIKE on b.TypeID below
            // matches every unit. These conditions apply to the outer z, so they test the summed
            // totals.
            string Where = string.Empty;
            // isShowAPZero "0" hides units whose summed APTotal is 0, and isShowARZero "0" does
            // the same for ARTotal. With both set, a unit must be non-zero in both; any other
            // value keeps the zero rows.
            if (isShowAPZero == "0")
            {
                Where = " and APTotal !=0";
            }
            if (isShowARZero == "0")
            {
                Where += " And ARTotal!=0";
            }

            // BB sums BranchBtype per unit within the branch filter. ARTotal is net of deposit00:
            // rows with 500/120 and 300/0 give 680. The inner join drops units with no BranchBtype
            // rows, and deleted units are left out. The GetLimitSqlStr fragment is applied to both
            // BType and BranchBtype.
            string strsql = "SELECT * FROM \r\n                                       ( \r\n                                                SELECT B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName,bb.ArTotal,BB.APTotal  \r\n                                                FROM \r\n                                                        BType B\r\n                                                        " + GetLimitSqlStr(BNum, "BNum", "B.TypeId", UserId) + " \r\n                                                        INNER JOIN  (\r\n                                                                SELECT  BR.BtypeID  as TypeID,Sum(ARTotal-deposit00) as ARTotal,Sum(APTotal) as APTotal\r\n                                                                FROM BranchBtype BR \r\n                                                                           " + GetLimitSqlStr(BNum, "BNum", "BR.BTypeID", UserId) + " \r\n                                                                WHERE 1=1 " + StrConverToWhereLikes("BR.BranchId", STypeID_) + "\r\n                                                                Group By  BR.BtypeID  \r\n                                                        ) BB ON BB.TypeID=B.TypeID   \r\n                                                WHERE  B.Deleted='0'  AND b.TypeID  like '" + EscapeSqlLiteral(BTypeID_) + "%'\r\n                                        ) z WHERE 1=1 " + Where;

            // This method runs its query through QueryTable rather than sql_table.
            return DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(strsql);
        }
        #endregion

        #region 获取应收对账单的
        /// <summary>
        /// 获取应收对账单的
        /// </summary>
        /// <param name="STypeID_"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="dtTotal"></param>
        /// <returns></returns>
        public override DataTable GetReceivableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {
            // The first procedure call fills dtTotal: the statement's start time goes in as the
            // procedure's Enddate, with the unit and branch as the other inputs.
            Dictionary<string, object> dicTemp = new Dictionary<string, object>();
            dicTemp["szSelect"] = "Btype";
            dicTemp["szAtypeid"] = "";
            dicTemp["szPtypeid"] = "";
            dicTemp["szBtypeid"] = BTypeID_;
            dicTemp["szEtypeid"] = "";
            dicTemp["szKtypeid"] = "";
            dicTemp["Enddate"] = starttime;
            dicTemp["dQty"] = "";
            dicTemp["dTotal"] = "";
            dicTemp["BranchId"] = STypeID_;
            // OperatorId is fixed at "00000" in both calls rather than taken from the caller.
            dicTemp["OperatorId"] = "00000";
            dicTemp["IsStop"] = 0;
            dicTemp["includeYS"] = 0;
            dicTemp["includeYF"] = 0;
            dicTemp["containsWayQty"] = 0;
            // The helper's table is copied, and the copy replaces the caller's dtTotal through the
            // ref parameter.
            dtTotal = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal_btype", dtTotal, dicTemp).Copy();

            System.Data.DataTable dt = new System.Data.DataTable();
            Dictionary<string, object> Json = new Dictionary<string, object>();
            // The second call asks FZMXZBGetAllList_BK for the detail rows between starttime and
            // endtime, for the fixed account id, unit and branch, with IncludeYSYF "1".
            Json["cMode"] = "BK";
            Json["szAtypeId"] = "0000100005";
            Json["szPtypeId"] = "";
            Json["szBtypeId"] = BTypeID_;
            Json["szEtypeId"] = "";
            Json["szKtypeId"] = "";
            Json["szPeriod"] = "";
            Json["szBeginData"] = starttime;
            Json["szEndData"] = endtime;
            Json["ifjs"] = "0";
            Json["ifstop"] = "";
            Json["SaleTraitname"] = "";
            Json["deptid"] = "";
            Json["Branchid"] = STypeID_;
            Json["OperatorId"] = "00000";
            Json["IncludeYSYF"] = "1";


            // dt is passed to the helper and then replaced by the table it returns.
            dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erpfzNET("FZMXZBGetAllList_BK",  dt, Json);

            // When the first cell of the first row is "B", the result is discarded and a table
            // with no columns and no rows is returned. An empty result is returned as it is.
            if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "B")
                dt = new DataTable();

            return dt;
        }
        #endregion

        #region //商品销售明细
        /// <summary>
        /// //商品销售明细
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="SortID"></param>
        /// <param name="STypeID_"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="KTypeID_"></param>
        /// <param name="PTypeID_"></param>
        /// <param name="ETypeID"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="UserId"></param>
        /// <param name="PNum"></param>
        /// <param name="BNum"></param>
        /// <param name="ENum"></param>
        /// <returns></returns>
        public override System.Data.DataTable GetSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // GetUserPower can overwrite PNum, BNum and ENum, and the class members KNum, ANum and
            // SNum, through ref; the PNum and BNum tests below see the values after this call.
            BCWUser u = GetUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            System.Data.DataTable dt = new System.Data.DataTable();
            StringBuilder strb = new StringBuilder();
            string ordersql = "";
            string p = "";
            string b = "";
            string wherep = "";
            string whereb = "";

            // PNum "1" reads PType with no product restriction. Any other value takes products
            // from the rights rows for UserId and ties each sale line to a right through wherep.
            if (PNum == "1")
            {

                p = " PType P ";
                wherep = " ";
            }
            else
            {
                p = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + EscapeSqlLiteral(UserId) + "'";
                wherep = "AND B.TypeID=w.rightid ";
            }

            // BNum "1" joins BType without restriction; otherwise only units listed in the rights
            // rows for UserId are kept, through whereb.
            if (BNum == "1")
            {

                b = " ,BType BT ";
                whereb = "";

            }
            else
            {
                b = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID and wb.Etypeid='" + EscapeSqlLiteral(UserId) + "' ";
                whereb = " and A.BTypeID=wb.RightID";
            }

            strb.Append(" Select  A.Date billdate,BT.TypeID BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName, P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,    ");
            strb.Append("   '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size,    ");
            // Qty is the negated sum of the detail quantities, sent as text at eight decimals;
            // stored quantities summing to -5 give "5.00000000".
            strb.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,8)) as varchar(20))    ");
            strb.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,8)) as varchar(20)) END  as Qty,     ");
            // Price is line sale money over line quantity, both negated, and is '0' when the
            // quantity sum is 0; -300 over -4 gives "75.00000000".
            strb.Append(" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,8)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,8)) as varchar(20)) end END as Price,  ");
            // Total sums the detail rows' sale money, negated, so stored -300 becomes
            // "300.00000000".
            strb.Append(" CASE WHEN Cast(sum(-c.SaleMoney) as int)=sum(-c.SaleMoney)    ");
            strb.Append(" THEN Cast(Cast(sum(-c.SaleMoney)  as decimal(18,8)) as varchar(20))     ");
            strb.Append(" ELSE Cast(Cast(sum(-c.SaleMoney)  as decimal(18,8)) as varchar(20)) END as Total      ");
            // The p and b fragments are joined with commas, so their filters arrive through wherep
            // and whereb, not through ON clauses.
            strb.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E ," + p + b + "  ");
            // Only bills of the six listed vchtype values with RedWord 'F' and Draft '2' count.
            strb.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            strb.Append(" and  B.PTypeID=P.TypeID " + wherep + " AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            strb.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + whereb);
            // Both dates are inclusive. The branch must match exactly, while product, unit,
            // warehouse and employee use prefix matches, so an empty string matches all.
            strb.Append(" and A.Date>= '" + EscapeSqlLiteral(BeginDate) + "' and A.Date<='" + EscapeSqlLiteral(EndDate) + "' ");
            strb.Append(" and P.TypeID LIKE '" + EscapeSqlLiteral(PTypeID_) + "%'  and BT.TypeID  Like  '" + EscapeSqlLiteral(BTypeID_) + "%'   ");
            strb.Append("  And A.KTypeID like '" + EscapeSqlLiteral(KTypeID_) + "%' and A.ETypeID like  '" + EscapeSqlLiteral(ETypeID) + "%' and A.BranchId='" + EscapeSqlLiteral(STypeID_) + "'   ");
            // The grouping gives one row per product, colour, size, customer and day.
            strb.Append(" GROUP BY  P.TypeID,P.UserCode,P.FullName, ");
            strb.Append(" P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name,A.Date, BT.TypeID,BT.UserCode ,BT.FullName  " + ordersql);
            dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strb.ToString(), dt);
            return dt;
        }
        #endregion

        #region
        /// <summary>
        /// 获取应付对账单的
        /// </summary>
        /// <param name="STypeID_"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="dtTotal"></param>
        /// <returns></returns>
        public override DataTable GetPayableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {
            // The account id is set in both calls here, where the receivable version leaves
            // szAtypeid empty in its first call.
            Dictionary<string, object> dicTemp = new Dictionary<string, object>();
            dicTemp["szSelect"] = "Btype";
            dicTemp["szAtypeid"] = "0000200001";
            dicTemp["szPtypeid"] = "";
            dicTemp["szBtypeid"] = BTypeID_;
            dicTemp["szEtypeid"] = "";
            dicTemp["szKtypeid"] = "";
            // As in GetReceivableListfz, the start time becomes the procedure's Enddate for the
            // opening total.
            dicTemp["Enddate"] = starttime;
            dicTemp["dQty"] = "";
            dicTemp["dTotal"] = "";
            dicTemp["BranchId"] = STypeID_;
            dicTemp["OperatorId"] = "00000";
            dicTemp["IsStop"] = 0;
            dicTemp["includeYS"] = 0;
            dicTemp["includeYF"] = 0;
            dicTemp["containsWayQty"] = 0;
            dtTotal = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal_btype", dtTotal,dicTemp).Copy();
            // The opening balance is negated so that the payable statement shows a positive figure
            // where the procedure returns a negative one, e.g. -1200 becomes "1200". No row or a
            // database null is left as it came.
            if (dtTotal != null && dtTotal.Rows.Count > 0 && dtTotal.Rows[0][0] != DBNull.Value)
            {
                dtTotal.Rows[0][0] = (0 - Convert.ToDouble(dtTotal.Rows[0][0])).ToString();
            }


            // The detail call differs from the receivable one only in the fixed account id.
            Dictionary<string, object> Json = new Dictionary<string, object>();
            Json["cMode"] = "BK";
            Json["szAtypeId"] = "0000200001";
            Json["szPtypeId"] = "";
            Json["szBtypeId"] = BTypeID_;
            Json["szEtypeId"] = "";
            Json["szKtypeId"] = "";
            Json["szPeriod"] = "";
            Json["szBeginData"] = starttime;
            Json["szEndData"] = endtime;
            Json["ifjs"] = "0";
            Json["ifstop"] = "";
            Json["SaleTraitname"] = "";
            Json["deptid"] = "";
            Json["Branchid"] = STypeID_;
            Json["OperatorId"] = "00000";
            Json["IncludeYSYF"] = "1";

            System.Data.DataTable dt = new System.Data.DataTable();

            // dt is replaced by the table the helper returns.
            dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erpfzNET("FZMXZBGetAllList_BK", dt, Json);

            // When the first cell of the first row is "B", the result is discarded and an empty
            // table with no columns is returned.
            if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "B")
                dt = new DataTable();

            return dt;
        }
        #endregion



        #region //往来科目明细汇总表

        /// <summary>
        /// Sums ttl00 plus total for each leaf account under the two fixed id prefixes, within the
        /// branch filter and the user's limit fragment.
        /// </summary>
        public override DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID)
        {

            BCWUser u = GetUserPower(DbName, UserID);

            //权限设置      
            string ordersql = "";
            // SortID "3" and "4" sort by Total; any other value leaves the rows unordered.
            switch (SortID)
            {
                case "3":
                    ordersql = " ORDER BY Total DESC";
                    break;
                case "4":
                    ordersql = " ORDER BY Total ASC";
                    break;
            }

            // ISNULL wraps the sum, so an account with no usable values reports 0. A null in
            // either addend makes that row's sum null, and SUM skips it; ttl00 100 and total 50
            // give 150.
            string strsql = "SELECT A.TypeID AS ATypeID_,A.ParID,A.Sonnum as Sonnum,A.FullName as ATypeName,\r\n                                          CAST(ISNULL(sum(A.ttl00+a.total),0) AS decimal(18,8))  Total \r\n                                    FROM Atype A  \r\n                                    WHERE  a.deleted='0' AND a.sonnum='0' AND (a.typeid like '0000100003%' or a.typeid like '0000100004%') \r\n                                                 " + StrConverToWhereLikes("A.BranchId", STypeID_) + "\r\n                                                   " + GetLimitSqlStr("A.TypeID", "ANum", UserID) + " \r\n                                    GROUP BY A.TypeID,A.ParID,A.Sonnum,A.FullName " + ordersql;

            return DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(strsql);
        }
        #endregion

        #region //门店销售明细汇总表

        public override DataTable GetKTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum, string DTypeID_, string ENum, string KKNum, int NotZreo)
        {
            BCWUser u = GetUserPower(DbName, UserId);
            //权限设置           
            string ordersql = "";
            // SortID "1" to "6" sort by quantity, total or price, down then up; any other value
            // leaves the rows unordered.
            switch (SortID)
            {
                case "1":
                    ordersql = " ORDER BY Qty DESC";
                    break;
                case "2":
                    ordersql = " ORDER BY Qty ASC";
                    break;
                case "3":
                    ordersql = " ORDER BY Total DESC";
                    break;
                case "4":
                    ordersql = " ORDER BY Total  ASC";
                    break;
                case "5":
                    ordersql = " ORDER BY CAST(Price AS DECIMAL(18,8)) DESC";
                    break;
                case "6":
                    ordersql = " ORDER BY CAST(Price AS DECIMAL(18,8)) ASC";
                    break;
            }

            // The incoming j is always overwritten. The grouping key is the first len(KTypeID_)+j
            // characters of the warehouse id: "00001" with j 5 groups sales under 10-character ids
            // such as "0000100002", and "00000" with j 0 keeps 5 characters.
            j = KTypeID_ == "00000" ? 0 : 5;

            string notzreosql = "";
            // NotZreo 1 drops rows whose quantity is zero; any other value keeps them.
            if (NotZreo == 1)
            {
                notzreosql = " and kk.Qty<>'0'  ";
            }

            // The outer WHERE keeps the chosen leaf itself (sonnum 0) or its direct children, and
            // those are exactly the ids the SubString grouping yields. Ids starting with 99999 are
            // excluded. With the LEFT JOIN, a warehouse with no sales still appears with null
            // figures unless NotZreo filters it out. MlRate divides by Total through NULLIF, so a
            // row whose sales total is zero gets a null rate.
            string strsql = " SELECT stock.FullName kTypeName,STOCK.UserCode KTypeCode, stock.SonNum Sonnum,stock.ParID ParID, kk.KtypeID KTypeID_,\r\n                                                CAST(kk.Qty AS DECIMAL(18,10)) Qty,CAST(kk.price AS DECIMAL(18,10)) Price,CAST(kk.Total  AS  DECIMAL(18,10) ) Total,\r\n                                                CAST(kk.MTotal AS DECIMAL(18,10) ) MTotal,cast(kk.MTotal/NULLIF(kk.Total,0)*100 as dec(18,10))   AS MlRate \r\n                                        FROM  Stock \r\n                                                " + GetLimitSqlStr(KNum, "KNum", "stock.typeId", UserId) + " \r\n                                                LEFT JOIN (\r\n                                                        SELECT SubString(B.Ktypeid,1,len('" + EscapeSqlLiteral(KTypeID_) + "')+" + j + ")   AS KtypeID,     -Sum(B.Qty) as Qty,  \r\n                                                                Case When Sum(B.Qty)<>'0' Then IsNull(Sum(B.Tax_total)/Sum(B.Qty),'0') Else '0' End as Price,  \r\n                                                                -SUM(B.Tax_total) as Total,-Sum(B.Tax_total)+SUM(CostTotal) MTotal \r\n                                                        From Dlyndx A  \r\n                                                                INNER JOIN DlyData B  ON A.vchcode=B.vchcode  \r\n                                                                " + GetLimitSqlStr(KNum, "KNum", "B.ktypeId", UserId) + GetLimitSqlStr(BNum, "BNum", "B.BtypeId", UserId) + GetLimitSqlStr(PNum, "PNum", "B.PtypeId", UserId) + GetLimitSqlStr(SNum, "SNum", "B.BranchID", UserId) + "  \r\n                                                        WHERE A.vchtype IN('11','12','45','24','222','224')  AND A.RedOld='F' and A.Draft='2'  \r\n                                                                AND A.[date] >='" + EscapeSqlLiteral(BeginDate) + "' AND a.[date] <=   '" + EscapeSqlLiteral(EndDate) + "'\r\n                                                                AND A.BtypeId LIKE '" + EscapeSqlLiteral(BTypeID_) + "%' \r\n                                                                AND B.PtypeId LIKE '" + EscapeSqlLiteral(PTypeID_) + "%' \r\n                                                                AND B.EtypeId LIKE '" + EscapeSqlLiteral(ETypeID) + "%'   \r\n                                                                " + StrConverToWhereLikes("B.BranchID", STypeID_) + "\r\n                                                        GROUP BY SubString(B.Ktypeid,1,len('" + EscapeSqlLiteral(KTypeID_) + "')+" + j + ") \r\n                                               )kk ON kk.KtypeID=stock.TypeID \r\n                                        WHERE  ((stock.typeid ='" + EscapeSqlLiteral(KTypeID_) + "' AND   stock.sonnum = 0 ) OR stock.parid ='" + EscapeSqlLiteral(KTypeID_) + "')  \r\n                                        AND (stock.typeid  NOT LIKE '99999%')  " + notzreosql + ordersql;

            // In the query, Qty and Total flip the stored signs, while Price divides the unflipped
            // sums; Tax_total -200 over Qty -4 gives Qty 4, Price 50 and Total 200. MTotal adds
            // CostTotal as stored, so a CostTotal of -120 gives MTotal 80 and MlRate 40. The limit
            // fragments use the class members KNum, PNum and SNum.
            return DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(strsql);

        }
        #endregion

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Single quotes are doubled so the value stays inside the surrounding '...' literal:
            // O'Neil becomes O''Neil. Null comes back as null, which C# concatenation turns into
            // an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
