/*
 * Builds and runs SQL Server queries for a phone client: a paged list of bills awaiting a check,
 * the detail lines of chosen bills, and sales reports summed by branch, by warehouse, by product
 * level and by product per warehouse. Each method builds SQL text from its request object. Most
 * single values go through EscapeSqlValue, while list-style filters such as STypeID_ and KTypeID_
 * are spliced in exactly as sent. The text then runs on the DbHelperSQL that
 * SQLDBManger.getDbHelper returns for the request's DbName. The report methods first call
 * GetUserPower to fill the PNum, BNum and KNum fields; any value other than "1" adds an INNER JOIN
 * to a rights table keyed by LoginID. Paged calls pass isNeedPaging, a startIndex taken from
 * CountNub and a page length of 50 to Sql_table. Totals or breakdown tables come back through ref
 * parameters.
 */
using System.Collections.Generic;
using System.Text;
using Model.JsonClass;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        #region 审核单据
        /// <summary>
        /// 获取审核单据列表
        /// </summary>
        /// <returns></returns>
        public override DataTable GetCheckBillList(GetCheckBillList json)
        {
            // Collects optional " AND ..." fragments. Each one starts with AND, so the set can be
            // appended after the "where 1=1" written into either query branch, whichever fields
            // were supplied.
            string filter = "";
            if (!string.IsNullOrEmpty(json.BTypeID_))
            {
                filter += "  And  a.btypeid ='" + EscapeSqlValue(json.BTypeID_) + "' "; //客户查询
            }
            if (!string.IsNullOrEmpty(json.BillType))
            {
                filter += "   And a.vchtype = '" + EscapeSqlValue(json.BillType) + "' ";
            }
            if (!string.IsNullOrEmpty(json.STypeID_))
            {
                // STypeID_ goes inside IN (...) as given, so the caller must send a ready
                // comma-separated list of quoted branch IDs. It tests bk.BranchID, the branch on
                // the joined detail rows, not a.BranchId.
                filter += "  AND bk.BranchID In (" + json.STypeID_ + ") "; //机构查询
            }
            if (!string.IsNullOrEmpty(json.BeginDate))
            {
                filter += " AND a.Date >='" + EscapeSqlValue(json.BeginDate) + "' ";
            }
            if (!string.IsNullOrEmpty(json.EndDate))
            {
                filter += " AND a.Date <='" + EscapeSqlValue(json.EndDate) + "' ";
            }
            if (!string.IsNullOrEmpty(json.KTypeID_))
            {
                // Both warehouse lists are spliced into IN (...) unchanged and test the raw
                // ktypeid and ktypeid2 columns, even where the select swaps them for type 211
                // further down.
                filter += " AND a.ktypeid in(" + json.KTypeID_ + ")";
            }
            if (!string.IsNullOrEmpty(json.KTypeID2_))
            {
                filter += " AND a.ktypeid2 in(" + json.KTypeID2_ + ")  ";
            }

            if (!string.IsNullOrEmpty(json.ETypeID_))
            {
                filter += " AND a.etypeid = '" + EscapeSqlValue(json.ETypeID_) + "' ";
            }
            if (!string.IsNullOrEmpty(json.BillCode))
            {
                // Code, summary and comment filters are substring matches with % on both sides, so
                // "12" matches numbers such as "A-0012-X".
                filter += "  AND a.Number like '%" + EscapeSqlValue(json.BillCode) + "%'  ";
            }
            if (!string.IsNullOrEmpty(json.Comment))
            {
                filter += "  AND a.summary like '%" + EscapeSqlValue(json.Comment) + "%' "; //备注
            }
            if (!string.IsNullOrEmpty(json.Explain))
            {
                filter += "   AND a.comment like '%" + EscapeSqlValue(json.Explain) + "%'  "; //说明
            }
            if (!string.IsNullOrEmpty(json.BillState))
            {
                // State "0" means no check-state row exists for the bill. This matches the
                // ISNULL(billcheck.BillState,'0') in the select, so a row shown as "0" is found
                // again when filtering by "0".
                if (json.BillState == "0")
                {
                    filter += "   AND billcheck.BillState is null  ";
                }
                else
                {
                    filter += "   AND billcheck.BillState ='" + EscapeSqlValue(json.BillState) + "'  ";
                }
            }
            StringBuilder strSql = new StringBuilder();
            // Bill types 7, 8, 211 and 221 are read from DlyNdxOrder with BakDlyOrder details;
            // every other type reads Dlyndx with bakdly. The two branches differ in columns, joins
            // and extra filters.
            if (json.BillType == "7" || json.BillType == "8" || json.BillType == "211" || json.BillType == "221")
            {
                strSql.AppendLine(" SELECT DISTINCT ");
                strSql.AppendLine("          a.Vchcode BillNumberID,");
                strSql.AppendLine("          a.VchType BillTypeID,");
                strSql.AppendLine("          a.Number BillCode,");
                strSql.AppendLine("          CONVERT(VARCHAR(10), a.date, 121) BillDate,");
                strSql.AppendLine("          a.todate ArriveDate,");
                strSql.AppendLine("          a.BranchId STypeID,");
                strSql.AppendLine("          Branch.UserCode STypeCode,");
                strSql.AppendLine("          Branch.FullName STypeName,");
                strSql.AppendLine("          b.typeid BTypeID,");
                strSql.AppendLine("          b.UserCode BTypeCode,");
                strSql.AppendLine("          b.fullname BTypeName,");
                // For type 211 the two warehouse sides are swapped. For example, a row with
                // ktypeid 'A' and ktypeid2 'B' returns KTypeID 'B' and KTypeID2 'A'; the code and
                // name columns follow the same swap.
                strSql.AppendLine("          CASE WHEN a.VchType = '211' THEN a.KtypeId2 ELSE a.KtypeId END AS KTypeID,");
                strSql.AppendLine("          CASE WHEN a.VchType = '211' THEN s2.UserCode ELSE s.UserCode END AS KTypeCode,");
                strSql.AppendLine("          CASE WHEN a.VchType = '211' THEN s2.fullname ELSE s.fullname END AS KTypeName,");
                strSql.AppendLine("          CASE WHEN a.VchType = '211' THEN a.KtypeId ELSE a.ktypeid2 END KTypeID2,");
                strSql.AppendLine("          CASE WHEN a.VchType = '211' THEN s.UserCode ELSE s2.UserCode END KTypeCode2,");
                strSql.AppendLine("          CASE WHEN a.VchType = '211' THEN s.fullname ELSE s2.fullname  END KTypeName2,");
                strSql.AppendLine("          e.TypeId ETypeID,");
                strSql.AppendLine("          e.UserCode ETypeCode,");
                strSql.AppendLine("          e.FullName ETypeName,");
                strSql.AppendLine("          d.TypeId DTypeID,");
                strSql.AppendLine("          d.UserCode DTypeCode,");
                strSql.AppendLine("          d.FullName DTypeName,");
                strSql.AppendLine("          e2.TypeId UserID,");
                strSql.AppendLine("          e2.UserCode UserCode,");
                strSql.AppendLine("          e2.FullName UserName,");
                // Quantity and total come from derived table g, which sums BakDlyOrder per Vchcode
                // for the requested vchtype. ABS turns negative sums positive, and the quantity is
                // returned as text with two decimals, e.g. -12.5 becomes "12.50".
                strSql.AppendLine("         CAST(CAST(ABS(g.qty) AS DECIMAL(20, 2)) AS VARCHAR(2000))   BillQty,");
                strSql.AppendLine("          ABS(g.Total) BillTotal,");
                strSql.AppendLine("          ISNULL(a.comment, '') AS Explain,");
                strSql.AppendLine("          ISNULL(a.summary, '') AS Comment,");
                strSql.AppendLine("          ISNULL(billcheck.BillState,'0') BillState");
                strSql.AppendLine(" FROM");
                strSql.AppendLine("      DlyNdxOrder a");
                // Joining detail rows through bk can repeat one bill once per detail line; SELECT
                // DISTINCT folds the repeats back into one row per bill.
                strSql.AppendLine("     LEFT JOIN BakDlyOrder bk ON bk.Vchcode=a.Vchcode  LEFT JOIN Branch ON Branch.BranchID = bk.BranchId--机构");
                strSql.AppendLine("      LEFT JOIN btype b ON a.btypeid = b.typeId--客户");
                strSql.AppendLine("      LEFT JOIN Department d  ON a.Dtypeid = d.typeid--部门");
                strSql.AppendLine("      LEFT JOIN Stock s  ON a.ktypeid = s.typeId--仓库出");
                strSql.AppendLine("      LEFT JOIN Stock s2 ON a.ktypeid2 = s2.typeId--仓库入");
                strSql.AppendLine("      LEFT JOIN employee e  ON a.etypeid = e.typeId--经手人");
                strSql.AppendLine("      LEFT JOIN employee e2 ON e2.typeid = a.InputNo--制单人");
                // BillItem sits in the join condition rather than in WHERE. A bill with no state
                // row for that item therefore still appears, with BillState '0'.
                strSql.AppendLine("      LEFT JOIN Belrator_BillCheckFillState billcheck on a.Vchcode= billcheck.BillNumberID AND BillItem='" + EscapeSqlValue(json.BillItem) + "'");
                strSql.AppendLine("      LEFT JOIN(SELECT  Vchcode, SUM(Qty) AS qty, SUM(Total) AS Total");
                strSql.AppendLine("                          FROM    BakDlyOrder");
                strSql.AppendLine("                          WHERE   vchtype='" + EscapeSqlValue(json.BillType) + "'");
                strSql.AppendLine("                          GROUP BY Vchcode");
                // "where 1=1" gives the filter text, appended later, a clause to attach its
                // leading ANDs to.
                strSql.AppendLine("         ) g ON g.Vchcode = a.Vchcode where 1=1 ");
                // Leaves out any bill whose Vchcode has an AuditingBill row with IfAudit = 0.
                strSql.AppendLine("     and   a.Vchcode not in ( SELECT VchCode  FROM    AuditingBill   WHERE   IfAudit = 0) ");
                // Arrive-date limits are added only in this branch, on a.ToDate. The other branch
                // returns ArriveDate as '' and ignores these two fields. They still land in the
                // query because filter is appended after the branch ends.
                if (!string.IsNullOrEmpty(json.ArriveBeginDate))
                {
                    filter += " AND a.ToDate >='" + EscapeSqlValue(json.ArriveBeginDate) + "' ";

                }
                if (!string.IsNullOrEmpty(json.ArriveEndDate))
                {
                    filter += " AND a.ToDate <='" + EscapeSqlValue(json.ArriveEndDate) + "' ";
                }
            }
            else
            {
                strSql.AppendLine(" SELECT  DISTINCT ");
                strSql.AppendLine("          a.Vchcode BillNumberID,");
                strSql.AppendLine("          a.VchType BillTypeID,");
                strSql.AppendLine("          a.Number BillCode,");
                strSql.AppendLine("          CONVERT(VARCHAR(10), a.date, 121) BillDate,");
                strSql.AppendLine("          '' ArriveDate,");
                strSql.AppendLine("          a.BranchId STypeID,");
                strSql.AppendLine("          Branch.UserCode STypeCode,");
                strSql.AppendLine("          Branch.FullName STypeName,");
                strSql.AppendLine("          b.typeid BTypeID,");
                strSql.AppendLine("          b.UserCode BTypeCode,");
                strSql.AppendLine("          b.fullname BTypeName,");
                strSql.AppendLine("          a.KtypeId KTypeID,");
                strSql.AppendLine("          s.UserCode KTypeCode,");
                strSql.AppendLine("          s.fullname KTypeName,");
                strSql.AppendLine("          a.ktypeid2 KTypeID2,");
                strSql.AppendLine("          s2.UserCode KTypeCode2,");
                strSql.AppendLine("          s2.fullname KTypeName2,");
                strSql.AppendLine("          e.TypeId ETypeID,");
                strSql.AppendLine("          e.UserCode ETypeCode,");
                strSql.AppendLine("          e.FullName ETypeName,");
                strSql.AppendLine("          d.TypeId DTypeID,");
                strSql.AppendLine("          d.UserCode DTypeCode,");
                strSql.AppendLine("          d.FullName DTypeName,");
                strSql.AppendLine("          e2.TypeId UserID,");
                strSql.AppendLine("          e2.UserCode UserCode,");
                strSql.AppendLine("          e2.FullName UserName,");
                strSql.AppendLine("          CAST(CAST(ABS(a.qty) AS DECIMAL(20, 2)) AS VARCHAR(2000))   BillQty,");
                // BillTotal here is Preferential plus Total rounded to two decimals, with no ABS,
                // unlike the order branch.
                strSql.AppendLine("          CAST(CAST(a.Preferential + a.Total AS DECIMAL(20, 2)) AS VARCHAR(2000)) BillTotal,");
                strSql.AppendLine("          a.comment AS Explain,");
                strSql.AppendLine("          a.summary AS Comment,");
                strSql.AppendLine("          ISNULL(billcheck.BillState,'0') BillState");
                strSql.AppendLine(" FROM");
                strSql.AppendLine("      Dlyndx  a");
                strSql.AppendLine("      LEFT JOIN bakdly bk ON bk.Vchcode=a.Vchcode  LEFT JOIN Branch ON Branch.BranchID = bk.BranchId--机构");
                strSql.AppendLine("      LEFT JOIN btype b ON a.btypeid = b.typeId--客户");
                strSql.AppendLine("      LEFT JOIN Department d  ON a.Dtypeid = d.typeid--部门");
                strSql.AppendLine("      LEFT JOIN Stock s  ON a.ktypeid = s.typeId--仓库出");
                strSql.AppendLine("      LEFT JOIN Stock s2 ON a.ktypeid2 = s2.typeId--仓库入");
                strSql.AppendLine("      LEFT JOIN employee e  ON a.etypeid = e.typeId--经手人");
                strSql.AppendLine("      LEFT JOIN employee e2 ON e2.typeid = a.InputNo --制单人  ");
                strSql.AppendLine("      LEFT JOIN Belrator_BillCheckFillState billcheck on a.Vchcode= billcheck.BillNumberID AND BillItem='" + EscapeSqlValue(json.BillItem) + "'   where 1=1 ");
                strSql.AppendLine("      and  a.Vchcode not in ( SELECT VchCode  FROM    AuditingBill   WHERE   IfAudit = 0) ");
                // Prepends two fixed conditions for this branch only. After both lines the text
                // reads RedWord = 'F', then draft = '1', then the caller's filters.
                filter = "   AND a.draft = '1'  " + filter;
                filter = "   AND a.RedWord = 'F' " + filter;
            }
            // One append serves both branches, because each branch's SQL ends right after its
            // "where 1=1 ... not in (...)" clause.
            strSql.AppendLine(filter);
            // startIndex is parsed to int here, so a non-numeric CountNub throws FormatException
            // before any query runs. The other methods pass CountNub on as a string.
            Dictionary<string, object> dict = new Dictionary<string, object> {
                    {"isNeedPaging", true},
                    {"startIndex", int.Parse(json.CountNub)},
                    {"pageLength",50}
                };
            DbHelperSQL dbHelper = SQLDBManger.getDbHelper(json.DbName);
            return dbHelper.Sql_table(strSql.ToString(), dict);
        }
        #endregion

        #region 审核单据明细
        /// <summary>
        /// Returns the detail lines of the chosen bills, each with the quantity still left after
        /// what earlier check bills have already counted.
        /// </summary>
        public override DataTable GetCheckBillDetail(GetCheckBillDetail json)
        {
            StringBuilder sb = new StringBuilder();
            DbHelperSQL db = SQLDBManger.getDbHelper(json.DbName);
            // Element 0 of the result is SQL text placed inside IN (...) and element 1 is the
            // SqlParameter list handed to Query with the statement. Both must stay together, or
            // the IN text names parameters that were never supplied.
            List<object> split = db.ParameterSplit(json.BillNumberID);
            string BillNumberID = (string)split[0];
            // This is the same type split as the list method, but it tests BillTypeID. BillType is
            // used only to build the BillTypeCheck value 'xxxCheck'.
            if (json.BillTypeID == "7" || json.BillTypeID == "8" || json.BillTypeID == "211" || json.BillTypeID == "221")
            {
                sb.AppendLine(" SELECT  a.DlyOrder DlyOrder, '0' DetailType , a.vchcode BillNumberID,a.PtypeId PTypeID, a.KtypeId KTypeID, '' KTypeID2,");
                sb.AppendLine("   '1' UsedType ,'' unitid_ ,'' UnitNum ,'' UnitRate,'' UnitName, ");
                // UnitQty is ABS(detail qty) at two decimals minus BaseCheckQty. For example, qty
                // -10 with check lines summing PDAQty*UintRate to 6 gives "4.00"; with no check
                // lines, ISNULL makes it "10.00".
                sb.AppendLine("   CAST(CAST(ABS(bdtil.Qty) AS DECIMAL(20,2)) - ISNULL(tb.BaseCheckQty,0)  AS VARCHAR(2000)) UnitQty , ");
                sb.AppendLine("   bdtil.colorid,Color.name ColorName,bdtil.sizeid,size.name SizeName,a.Comment  ");
                sb.AppendLine("   FROM BakDlyOrder a  left join BakDlyOrderDetail  bdtil on bdtil.DlyOrder= a.DlyOrder  ");
                sb.AppendLine("   LEFT JOIN Color on color.ColorID=bdtil.ColorID left join size on size.SizeId=bdtil.SizeID   left join Stock  s on s.typeid =a.ktypeid   ");
                // TB sums checked quantity per order line, color and size from check bills whose
                // BillTypeCheck is the request's BillType plus "Check". The join matches on all
                // three, so checks against one color or size never reduce another.
                sb.AppendLine(
    @"LEFT JOIN 
                                                                            (
                                                                                SELECT WBL.OrderID,SUM(WBL.PDAQty*WBL.UintRate) AS BaseCheckQty,wbl.ColorID,WBL.SizeID
                                                                                FROM dbo.Belrator_Billindex WB,dbo.Belrator_Billindex_List WBL
                                                                                WHERE 1=1 AND WB.BillNumberID=WBL.BillNumberID AND WB.BillTypeCheck='" + EscapeSqlValue(json.BillType) + @"Check'  AND WBL.OrderID<>'' 
                                                                                GROUP BY WBL.OrderID,wbl.ColorID,WBL.SizeID
                                                                            ) TB  on TB.OrderID = bdtil.DlyOrder AND tb.SizeID=bdtil.SizeID AND tb.ColorID=bdtil.ColorID ");
                sb.AppendLine("  WHERE   a.vchcode in (" + BillNumberID + ") and a.vchtype='" + EscapeSqlValue(json.BillTypeID) + "'  ");
            }
            else
            {
                // A DlyOrder longer than 8 characters loses its first two characters and is cast
                // back to int; for example, 1234567890 becomes 34567890. The TB join below applies
                // the same cut, so OrderID is compared with the shortened value.
                sb.AppendLine(" select CASE WHEN LEN(a.DlyOrder)>8 THEN  CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)), 3, LEN(a.DlyOrder))AS INT) ELSE a.DlyOrder END DlyOrder,");
                sb.AppendLine(" '0' DetailType ,a.vchcode BillNumberID,a.PtypeId PTypeID,a.KtypeId KTypeID, '' KTypeID2,a.UsedType,  ");
                sb.AppendLine(" '' unitid_,'' UnitNum,'' UnitRate,'' UnitName,  ");
                // This branch keeps eight decimals before subtracting BaseCheckQty, where the
                // order branch keeps two.
                sb.AppendLine(" CAST(CAST(ABS(e.Qty) AS DECIMAL(20, 8))-ISNULL(tb.BaseCheckQty,0) AS VARCHAR(2000)) UnitQty , ");
                sb.AppendLine(" d.colorid,d.name ColorName,c.sizeid,c.name SizeName,a.Comment FROM ");
                // The INNER JOINs to size and color drop any detail row lacking a matching size or
                // color. The order branch uses LEFT JOINs and keeps such rows with null names.
                sb.AppendLine(@" BakDly   a 
INNER JOIN bakdlydetail e ON a.DlyOrder = e.DlyOrder AND a.Vchcode = e.Vchcode
INNER JOIN size c ON e.SizeID = c.SizeID
INNER JOIN color d ON e.ColorID = d.ColorID
LEFT JOIN 
(
SELECT WBL.OrderID,SUM(WBL.PDAQty*WBL.UintRate) AS BaseCheckQty,wbl.ColorID,WBL.SizeID
FROM dbo.Belrator_Billindex WB,dbo.Belrator_Billindex_List WBL
WHERE 1=1 AND WB.BillNumberID=WBL.BillNumberID AND WB.BillTypeCheck='" + EscapeSqlValue(json.BillType) + @"Check'  AND WBL.OrderID<>'' 
GROUP BY WBL.OrderID,wbl.ColorID,WBL.SizeID
) TB  on TB.OrderID = CASE WHEN LEN(e.DlyOrder) > 8 THEN CAST(SUBSTRING(CAST(e.DlyOrder AS VARCHAR(20)), 3,
                             LEN(e.DlyOrder)) AS INT) ELSE a.DlyOrder END AND tb.SizeID=e.SizeID AND tb.ColorID=e.ColorID ");
                // The vchcode list comes from ParameterSplit and vchtype is the escaped
                // BillTypeID. Only the DlyOrder select list and the TB match apply the shortening.
                sb.AppendLine(" where  a.vchcode in (" + BillNumberID + ") and a.vchtype='" + EscapeSqlValue(json.BillTypeID) + "' ");
            }
            // Only the first table of the returned DataSet is used.
            return db.Query(sb.ToString(), ((List<SqlParameter>)split[1]).ToArray()).Tables[0];
        }
        #endregion

        #region 销售明细报表(机构)
        /// <summary>
        /// Sums sales per branch over a date range, one paged page per call. Totals over all
        /// matching rows are returned through dtSum.
        /// </summary>
        public override DataTable GetStockSaleBranchReport(GetStockSaleBranchReport json, ref DataTable dtSum)
        {
            var db = SQLDBManger.getDbHelper(json.DbName);
            // Refreshes the PNum, BNum and KNum fields that decide which rights joins are added
            // below.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            // Any SortID other than "1" to "4" leaves order empty, so rows come back in whatever
            // order SQL Server gives. The same switch is repeated in each report method.
            string order = "";
            // 排序字段：1数量DESC,2数量ASC,3金额DESC,4金额ASC
            switch (json.SortID)
            {
                case "1":
                    order = " order by qty DESC";
                    break;
                case "2":
                    order = " order by qty ";
                    break;
                case "3":
                    order = " order by Total DESC";
                    break;
                case "4":
                    order = " order by Total ";
                    break;
                default:
                    break;
            }

            // Despite its name, where holds JOIN clauses. They are placed directly after "DlyData
            // B" in the FROM list, so each one keeps only detail rows whose product, partner or
            // warehouse ID is granted to LoginID.
            string where = "";
            //以机构为主,此处B表为机构DlyData,先判断主表,再对机构权限进行判断.
            if (PNum != "1")
            {
                where += " INNER JOIN belrator_pright wp ON wp.RightID=b.PtypeId AND wp.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            if (BNum != "1")
            {
                where += " INNER JOIN Belrator_BRight wb ON wb.RightID=b.BtypeId AND wb.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            if (KNum != "1")
            {
                where += " INNER JOIN dbo.Belrator_kRight wk ON wk.RightID=b.KtypeId AND wk.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            // Placeholders: {0} and {1} are the escaped dates, {2} is a complete predicate tail
            // for b.BranchID (for example "in ('01','02')"), {3} is the rights joins and {4} is
            // the ORDER BY. Sums are negated so stored negative quantities show as positive;
            // ISNULL makes an empty sum 0. Warehouses whose ID starts with 99999 are excluded.
            string sqlOrder = string.Format(@"  
                    SELECT b.*,br.FullName,br.UserCode FROM (    
                            SELECT    B.BranchId,CAST(ISNULL(-SUM(B.Qty),0) AS DECIMAL(18,8)) Qty, CAST(ISNULL(-SUM(B.Tax_total),0)AS DECIMAL(18,8)) Total
                            FROM    Dlyndx A ,
                                            DlyData B {3}
                            WHERE  A.vchtype in('11','12','45','24','222','224')  
                                AND A.RedOld = 'F'
                                AND A.Draft = '2'
                                AND A.vchcode = B.vchcode
                                AND a.[date] >= '{0}'
                                AND a.[date] <= '{1}'
                                AND a.ktypeid NOT LIKE '99999%'
                                AND b.BranchID {2}
                            GROUP BY B.BranchId 
                    ) b LEFT JOIN dbo.Branch br ON br.BranchID=b.BranchId {4}", EscapeSqlValue(json.BeginDate), EscapeSqlValue(json.EndDate), json.STypeID_, where, order);
            // This has the same filters and joins without GROUP BY, so its single row totals every
            // matching branch, not just the 50 rows on the current page.
            string sqlSum = string.Format(@"
                        SELECT   CAST(ISNULL(-SUM(B.Qty),0) AS DECIMAL(18,8)) SumQty, CAST(ISNULL(-SUM(B.Tax_total),0)AS DECIMAL(18,8)) SumTotal
                        FROM    Dlyndx A ,
                                       DlyData B {3}
                        WHERE  A.vchtype in('11','12','45','24','222','224')  
                            AND A.RedOld = 'F'
                            AND A.Draft = '2'
                            AND A.vchcode = B.vchcode
                            AND a.[date] >= '{0}'
                            AND a.[date] <= '{1}'
                            AND a.ktypeid NOT LIKE '99999%'
                            AND b.BranchID {2}", EscapeSqlValue(json.BeginDate), EscapeSqlValue(json.EndDate), json.STypeID_, where);
            // The totals query runs first and fills the ref table before the paged query.
            dtSum = db.Query(sqlSum).Tables[0];
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("isNeedPaging", true);
            // startIndex is passed as the raw CountNub string here.
            dict.Add("startIndex", json.CountNub);
            dict.Add("pageLength", 50);
            return db.Sql_table(sqlOrder, dict);
        }
        #endregion

        #region 销售明细报表(仓库)
        /// <summary>
        /// Same selection as the branch report, but summed per warehouse within one branch. It has
        /// no paging, no totals table and no 99999 warehouse exclusion.
        /// </summary>
        public override DataTable GetStockSaleStockReport(GetStockSaleStockReport json)
        {
            var db = SQLDBManger.getDbHelper(json.DbName);
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            string order = "";
            // 排序字段：1数量DESC,2数量ASC,3金额DESC,4金额ASC
            switch (json.SortID)
            {
                case "1":
                    order = " order by qty DESC";
                    break;
                case "2":
                    order = " order by qty ";
                    break;
                case "3":
                    order = " order by Total DESC";
                    break;
                case "4":
                    order = " order by Total ";
                    break;
                default:
                    break;
            }
            string where = "";
            //以机构为主,此处B表为机构DlyData,先判断主表,再对机构权限进行判断.
            if (PNum != "1")
            {
                where += " INNER JOIN belrator_pright wp ON wp.RightID=b.PtypeId AND wp.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            if (BNum != "1")
            {
                where += " INNER JOIN Belrator_BRight wb ON wb.RightID=b.BtypeId AND wb.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            if (KNum != "1")
            {
                where += " INNER JOIN dbo.Belrator_kRight wk ON wk.RightID=b.KtypeId AND wk.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            // Here STypeID_ is escaped and compared with '=', so it must be a single branch ID,
            // not a list. {3} and {4} are the rights joins and the ORDER BY.
            string sqlOrder = string.Format(@"  
                    SELECT b.*,st.FullName KTypeName,st.UserCode KTypeCode FROM (    
                            SELECT    B.KTypeID,CAST(ISNULL(-SUM(B.Qty),0) AS DECIMAL(18,8)) Qty, CAST(ISNULL(-SUM(B.Tax_total),0)AS DECIMAL(18,8)) Total
                            FROM    Dlyndx A ,
                                           DlyData B {3}
                            WHERE  A.vchtype in('11','12','45','24','222','224')  
                                AND A.RedOld = 'F'
                                AND A.Draft = '2'
                                AND A.vchcode = B.vchcode
                                AND a.[date] >= '{0}'
                                AND a.[date] <= '{1}'
                                AND b.BranchID ='{2}'
                            GROUP BY B.ktypeid 
                    ) b LEFT JOIN Stock st ON st.typeid=b.ktypeid {4}", EscapeSqlValue(json.BeginDate), EscapeSqlValue(json.EndDate), EscapeSqlValue(json.STypeID_), where, order);
            // The whole result is returned at once, since no paging dictionary is used.
            return db.Query(sqlOrder).Tables[0];
        }
        #endregion

        #region 销售报表（商品流水）
        /// <summary>
        /// 销售报表（商品流水）
        /// </summary>
        /// <returns></returns>
        public override DataTable GetStockSalePTypeReport(GetStockSalePTypeReport json, ref DataTable dtSum)
        {
            // Lists the children of one product node with summed sales, or the node itself when it
            // is a leaf. Totals come back through dtSum.
            var db = SQLDBManger.getDbHelper(json.DbName);
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            string order = "";
            // 排序字段：1数量DESC,2数量ASC,3金额DESC,4金额ASC
            switch (json.SortID)
            {
                case "1":
                    order = " order by qty DESC";
                    break;
                case "2":
                    order = " order by qty ";
                    break;
                case "3":
                    order = " order by Total DESC";
                    break;
                case "4":
                    order = " order by Total ";
                    break;
                default:
                    break;
            }
            string where = "";
            // whereOrder applies product rights to the outer ptype list, hiding products the user
            // may not see. where applies the rights to the sales rows being summed.
            string whereOrder = "";
            if (PNum != "1")
            {
                where += " INNER JOIN belrator_pright wp ON wp.RightID=b.PtypeId AND wp.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
                whereOrder = " INNER JOIN belrator_pright wp ON wp.RightID=p.PtypeId AND wp.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            if (BNum != "1")
            {
                where += " INNER JOIN Belrator_BRight wb ON wb.RightID=b.BtypeId AND wb.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            if (KNum != "1")
            {
                where += " INNER JOIN dbo.Belrator_kRight wk ON wk.RightID=b.KtypeId AND wk.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            // length is how many characters past the node ID are kept when sales product IDs are
            // cut into group keys.
            int length = 0;
            // An empty ID or "00000" means the top level with length 0. The key is then the first
            // 5 characters, matching 5-character children of "00000".
            if (string.IsNullOrEmpty(json.PTypeID_) || json.PTypeID_ == "00000")
            {
                json.PTypeID_ = "00000";
            }
            else
            {
                // For node "00001" the key is the first 10 characters, so sales of "000010000301"
                // count under child "0000100003". A leaf's own ID is shorter than 10, so SUBSTRING
                // returns it whole and it still matches itself.
                length = 5;
            }
            // With NotZero "1", products without sales are dropped too: their kk.qty is NULL, and
            // NULL<>0 is not true.
            string queryNoZero = json.NotZero == "1" ? " AND kk.qty<>0" : "";
            // Placeholders: {0} where, {1} and {2} dates, {3} branch predicate tail, {4} node ID,
            // {5} length, {6} no-zero filter, {7} ORDER BY, {8} whereOrder, {9} warehouse
            // predicate tail. Price is Tax_total/Qty, or 0 when the quantity sum is 0. Products
            // with StockType '3' are left out.
            string sqlOrder = string.Format(@"
                    SELECT  p.FullName PTypeName ,
	                                p.UserCode PTypeCode ,
	                                p.SonNum Sonnum ,
	                                p.ParID ParID ,
	                                p.typeId PTypeID ,
	                                CAST(ISNULL(kk.Qty,0)    AS DECIMAL(10, 2)) Qty,
	                                CAST(ISNULL(kk.price,0)  AS DECIMAL(10, 2)) Price,
	                                CAST(ISNULL(kk.Total,0)  AS DECIMAL(10, 2)) Total 
                    FROM   ptype p
                                {8}
                                LEFT JOIN (
                                            SELECT  SUBSTRING(B.PtypeId, 1, LEN('{4}') + {5}) AS PtypeId , -SUM(B.Qty) AS Qty ,
                                                            CASE WHEN SUM(B.Qty) <> '0' THEN ISNULL(SUM(B.Tax_total) / SUM(B.Qty),'0') ELSE '0' END AS Price ,-SUM(B.Tax_total) AS Total 
                                             FROM    --Dlyndx A ,
                                                            DlyData B {0}
                                            WHERE    B.vchtype in('11','12','45','24','222','224')  
                                                        AND B.RedOld = 'F'
                                                        AND B.Draft = '2'
                                                        --AND B.vchcode = B.vchcode
                                                        --AND B.PtypeId LIKE '{4}%'
                                                        AND B.KtypeID  {9}
                                                        AND B.[date] >= '{1}'
                                                        AND B.[date] <= '{2}'
                                                        AND B.BranchID {3}
                                            GROUP BY SUBSTRING(B.PtypeId, 1, LEN('{4}') + {5})
                                ) kk ON kk.PtypeId = p.TypeID
                WHERE   p.StockType != '3'  and  ((p.typeid ='{4}' AND   p.sonnum = 0 ) OR p.parid ='{4}') {6} {7}", where, EscapeSqlValue(json.BeginDate), EscapeSqlValue(json.EndDate), json.STypeID_, EscapeSqlValue(json.PTypeID_), length, queryNoZero, order, whereOrder, json.KTypeID_);

            // Totals are taken over the grouped sales keys without the ptype join, whereOrder or
            // StockType test. The sum can therefore include keys that never appear as a listed
            // row.
            string sqlSum = string.Format(@"
                      SELECT sum(cast(isnull(kk.Qty,0)  as decimal(10, 2))) sumQty,sum(cast(isnull(kk.Total,0)  as decimal(10, 2))) sumTotal From (
                            SELECT  SUBSTRING(B.PtypeId, 1, LEN('{4}') + {5}) AS PtypeId , -SUM(B.Qty) AS Qty ,  -SUM(B.Tax_total) AS Total 
                            FROM    --Dlyndx A ,
                                           DlyData B {0}
                            WHERE    B.vchtype in('11','12','45','24','222','224')  
                                AND B.RedOld = 'F'
                                AND B.Draft = '2'
                                --AND a.vchcode = B.vchcode
                                --AND a.PtypeId LIKE '{4}%'
                                AND B.KtypeID  {6}
                                AND B.[date] >= '{1}'
                                AND B.[date] <= '{2}'
                                AND B.BranchID {3}
                        GROUP BY SUBSTRING(B.PtypeId, 1, LEN('{4}') + {5}) 
                ) kk", where, EscapeSqlValue(json.BeginDate), EscapeSqlValue(json.EndDate), json.STypeID_, EscapeSqlValue(json.PTypeID_), length, json.KTypeID_);
            // The totals run before the paged list, as in the branch report.
            dtSum = db.Query(sqlSum).Tables[0];
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("isNeedPaging", true);
            dict.Add("startIndex", json.CountNub);
            dict.Add("pageLength", 50);
            return db.Sql_table(sqlOrder, dict);
        }
        #endregion

        #region 销售报表（商品分布）
        /// <summary>
        /// 销售报表（商品分布）
        /// </summary>
        /// <returns></returns>
        public override DataTable GetStockSalePTypeDistrReport(GetStockSalePTypeDistrReport json, ref DataTable dtBody)
        {
            // Returns one product's sales per warehouse as a paged table. Through dtBody it also
            // returns the color and size breakdown for just the warehouses on that page.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DbHelperSQL db = SQLDBManger.getDbHelper(json.DbName);
            string order = "";
            switch (json.SortID)
            {
                case "1":
                    order = " order by qty DESC";
                    break;
                case "2":
                    order = " order by qty ";
                    break;
                case "3":
                    order = " order by Total DESC";
                    break;
                case "4":
                    order = " order by Total ";
                    break;
                default:
                    break;
            }
            // Only partner and warehouse rights apply here; PNum is read but adds no join in this
            // method.
            string where = "";
            if (BNum != "1")
            {
                where += " INNER JOIN Belrator_BRight wb ON wb.RightID=dl.BtypeId AND wb.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            if (KNum != "1")
            {
                where += " INNER JOIN Belrator_kRight wk ON wk.RightID=dl.KtypeId AND wk.Etypeid='" + EscapeSqlValue(json.LoginID) + "' ";
            }
            // Placeholders: {0} product ID, {1} and {2} dates, {3} warehouse predicate tail, {4}
            // branch predicate tail, {5} rights joins, {6} ORDER BY. Price is 0 when the quantity
            // sum is 0, otherwise total/qty at eight decimals.
            string orderBody = string.Format(@"
                        SELECT saleData.PTypeID,saleData.KTypeID,s.UserCode KTypeCode,s.FullName KTypeName,p.UserCode PTypeCode,p.FullName PTypeName,saleData.qty,saleData.price,saleData.total from 
                            (  
                                SELECT  dl.PtypeId,dl.KtypeId ,
                                        SUM(-dl.[Qty]) AS [Qty],
                                        CASE WHEN SUM(-dl.[Qty]) = '0' THEN '0' ELSE CAST(SUM(-dl.[Tax_Total]) / SUM(-dl.[Qty]) AS DECIMAL(18,8)) END price,
                                        SUM(-dl.[Tax_Total]) AS [Total]
                                FROM    DlyData dl {5}
                                    WHERE dl.vchtype in('11','12','45','24','222','224')  
                                        AND dl.PtypeId = '{0}'
                                        AND dl.[date] >= '{1}'
                                        AND dl.[date] <= '{2}' 
                                        AND dl.KtypeID {3}
                                        AND dl.Redold = 'F'
                                        AND dl.Draft = '2'
                                        AND dl.BranchID {4}
                                GROUP BY dl.PtypeId,dl.KtypeId
                          ) saleData 
                          LEFT JOIN Stock s on saleData.KtypeId=s.typeid  
                          LEFT JOIN Ptype p on saleData.PtypeId=p.typeid {6}",
                        EscapeSqlValue(json.PTypeID_),
                        EscapeSqlValue(json.BeginDate),
                        EscapeSqlValue(json.EndDate),
                        json.KTypeID_,
                        json.STypeID_,
                        where,
                        order);
            Dictionary<string, object> dict = new Dictionary<string, object> { { "isNeedPaging", true }, { "startIndex", json.CountNub }, { "pageLength", 50 } };
            DataTable dtBase = db.Sql_table(orderBody, dict);
            // Starts the list with an empty quoted ID so the IN list is never empty. For example,
            // rows K1 and K2 give "'','K1','K2'"; a page with no rows gives "''" and the breakdown
            // query returns nothing.
            string queryKType = "\'\',";
            foreach (DataRow dr in dtBase.Rows)
            {
                // Each warehouse ID from the current page is wrapped in quotes and followed by a
                // comma.
                queryKType += "\'" + dr["KTypeID"].ToString() + "\',";
            }
            // Cuts off the trailing comma left by the last append.
            queryKType = queryKType.Substring(0, queryKType.LastIndexOf(","));
            // The breakdown sums DlyDataDetail per warehouse, color and size, joined by Vchcode
            // and DlyOrder, for only the page's warehouses. Its vchtype list also includes 100,
            // which the page query does not. The rights joins in {5} fit because both queries use
            // the alias dl.
            string sqlBody = string.Format(@"
                        SELECT detalied.KtypeId,detalied.ColorID,detalied.SizeID,detalied.qty,s.Name SizeName,c.Name ColorName From
                               (
                                    SELECT dl.KtypeId,dd.ColorID,dd.SizeID,SUM(-dd.Qty) qty FROM 
	                                    DlyData dl 
	                                    INNER JOIN DlyDataDetail dd ON dd.Vchcode=dl.Vchcode AND dd.DlyOrder=dl.DlyOrder
                                        {5}
                                    WHERE dl.vchtype IN ( 11, 12, 24, 45, 100, 222, 224 )
                                                    AND dl.PtypeId = '{0}'
                                                    AND dl.[date] >= '{1}'
                                                    AND dl.[date] <= '{2}' 
                                                    AND dl.KtypeID in ({3})
                                                    AND dl.Redold = 'F'
                                                    AND dl.Draft = '2'
                                                    AND dl.BranchID {4}
                                    GROUP BY dl.KtypeId,dd.ColorID,dd.SizeID
                               ) detalied 
                              LEFT JOIN dbo.Color c ON detalied.ColorID=c.ColorID
                              LEFT JOIN dbo.Size s ON  detalied.SizeID=s.SizeId", EscapeSqlValue(json.PTypeID_), EscapeSqlValue(json.BeginDate), EscapeSqlValue(json.EndDate), queryKType, json.STypeID_, where);
            // dtBody holds breakdown rows for every warehouse on the page; callers match them to
            // dtBase rows by KtypeId.
            dtBody = db.Query(sqlBody).Tables[0];
            // The paged per-warehouse table is the return value; the breakdown is only reachable
            // through dtBody.
            return dtBase;
        }
        #endregion
    }
}
