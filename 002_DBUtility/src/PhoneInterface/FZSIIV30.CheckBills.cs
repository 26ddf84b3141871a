/*
 * Answers phone-interface requests by building SQL Server text from request fields and running it
 * on the helper returned for json.DbName. Quoted literals go through SqlValue, but ID lists and
 * BranchID fragments are spliced in as given, so callers must send them already formatted.
 * GetCheckBillList pages bill headers together with their check state. GetCheckBillDetail returns,
 * for each line, size and color, the quantity still left after subtracting what
 * Belrator_Billindex_List already records. The three sales reports first call GetUserPower, which
 * fills PNum, BNum and KNum; those values decide which permission joins are added, and two of the
 * reports also return grand totals through dtSum.
 */
using DBUtility.DBManager;
using Model.JsonClass;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace DBUtility.PhoneInterface
{
    internal partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// Sends two statements in one batch, so the returned DataSet holds two tables: first the
        /// bill's audit header, then the steps of the flow the bill is bound to.
        /// </summary>
        public override DataSet GetBillAuditHistory(GetBillAuditHistory json)
        {
            DbHelperSQL dbhelper = SQLDBManger.getDbHelper(json.DbName);
            // The header is a UNION ALL of two TOP 1 lookups. One is a bill tied to a flow set
            // whose BillType matches. The other is a bill with AuditingID 0, for which BillType is
            // echoed from the request and AuditingType is fixed at 1. The creation date comes from
            // DlyNdx.Date or DlyNdxOrder.OrderTime, matched on VchCode and VchType. The format
            // arguments already include their quotes, so {0} and {1} appear bare in the template.
            string sql = string.Format(@"SELECT t.*,T2.CreateDate FROM ( 
                                                           SELECT TOP 1 a.BillDate,a.VchCode,a.IfAudit,a.BillDetail,a.StepReasons,b.BillType,b.AuditingType,e.FullName FROM AuditingBill a,AuditingFlowSet b,Employee e
                                                          WHERE a.AuditingID = b.AuditingID AND a.ETypeID = e.TypeID  AND a.VchCode={0} AND b.BillType={1}
                                                 UNION ALL
                                                          SELECT TOP 1 a.BillDate, a.VchCode, a.IfAudit, a.BillDetail, a.StepReasons,{1} as BillType, 1 as AuditingType, e.FullName FROM AuditingBill a, Employee e
                                                          WHERE a.AuditingID = 0 AND a.ETypeID = e.TypeID  AND a.VchCode = {0}
                                                ) T
                                                INNER JOIN
                                                (
	                                                SELECT Vchcode,Date CreateDate FROM dbo.DlyNdx WHERE VchType={1}
		                                                UNION ALL
	                                                SELECT Vchcode,OrderTime CreateDate FROM dbo.DlyNdxOrder WHERE VchType={1}
                                                ) T2 ON T.VchCode=T2.Vchcode;", "'" + SqlValue(json.BillNumberD) + "'", "'" + SqlValue(json.BillType) + "'");
            // Lists steps ordered by AuditingStep. An empty or missing employee name shows as
            // '管理员', and any AuditingType other than 1, 2 or 3 leaves AudiType null. The statement
            // is appended after the semicolon so the batch runs both queries.
            sql += @"SELECT a.AuditingDescription AS StepName,CASE WHEN ISNULL(d.FullName,'')='' THEN '管理员' ELSE ISNULL(d.FullName,'') END as UserName,
                                                    CASE c.AuditingType WHEN 1 THEN '顺序审核' WHEN 2 THEN '任意审核' WHEN 3 THEN '会签审核' END AS AudiType,a.AuditingStep,
                                                    ISNULL(dep.FullName,'') DeptName,a.ETypeID
                                            FROM dbo.AuditingFlowDetail a 
                                                    INNER JOIN dbo.AuditingFlowSet c ON a.AuditingID = c.AuditingID 
                                                    LEFT JOIN dbo.Employee d ON a.ETypeID = d.TypeId
                                                    LEFT JOIN dbo.Department dep ON d.Dtypeid=dep.TypeId
                                            WHERE EXISTS(SELECT 1 FROM dbo.AuditingBill b WHERE b.VchCode ='" + SqlValue(json.BillNumberD) + @"' AND a.AuditingID = b.AuditingID)
                                            ORDER BY a.AuditingStep";
            return dbhelper.Query(sql);
        }

        /// <summary>
        /// Returns one row per product with its summed stock over warehouses whose KTypeID starts
        /// with KTypeID_ and whose branch passes the STypeID_ fragment.
        /// </summary>
        public override DataTable GetPTypeStockQty(GetPTypeStockQty json)
        {
            // PTypeID_ sits raw inside IN (...), so it must be a ready list such as '0001','0002'.
            // STypeID_ follows S.BranchID directly and must carry its own operator, for example =
            // '01'. A null or empty KTypeID_ formats as nothing, giving LIKE '%', which matches
            // every warehouse. A product with no stock rows yields no row rather than 0.
            string sql = string.Format(@"SELECT  P.TypeID AS PTypeID,CAST(ISNULL(SUM(GS.Qty), '0') AS FLOAT) AS StockQty
                                                            FROM  GoodsStocks GS,PType P,Stock S
                                                        WHERE
                                                                GS.PTypeID = P.TypeID
                                                                AND GS.KTypeID = s.TypeID
                                                                AND P.Deleted = '0'
                                                                AND GS.PTypeID in ({0})
                                                                AND GS.KTypeID LIKE '{1}%'
                                                                AND S.BranchID {2}
                                                        GROUP BY P.TypeID", json.PTypeID_, SqlValue(json.KTypeID_), json.STypeID_);
            return SQLDBManger.getDbHelper(json.DbName).Query(sql).Tables[0];
        }

        /// <summary>
        /// Breaks one product's stock down by size and color, summing detail quantities across the
        /// matching warehouses.
        /// </summary>
        public override DataTable GetPTypeStockQtyDetail(GetPTypeStockQtyDetail json)
        {
            // The inner-style joins to Color and Size drop any detail row whose color or size is
            // missing. A row is also skipped only when both the header quantity and the detail
            // quantity are zero. PTypeID_ here is a single quoted value, unlike the IN list in
            // GetPTypeStockQty.
            string sql = string.Format(@"SELECT  Size.Name SizeName,Color.Name ColorName,P.TypeID AS PTypeID,GSD.SizeId,GSD.ColorId,SUM(GSD.Qty) StockQty
                                                                FROM  GoodsStocks GS,Goodsstockdetail GSD,PType P,Stock S,Color,Size
                                                        WHERE   GS.OrderId = GSD.OrderId AND  GS.PTypeID = P.TypeID 
                                                                        AND Color.ColorID=GSD.ColorId
                                                                        AND Size.SizeId=GSD.SizeId
                                                                        AND GS.KTypeID = s.TypeID
                                                                        AND P.Deleted = '0'
                                                                        AND (GS.Qty<>0 OR GSD.Qty<>0)
                                                                        AND GS.PTypeID ='{0}'
                                                                        AND GS.KTypeID LIKE '{1}%'
                                                                        AND S.BranchID {2}
                                                        GROUP BY P.TypeID,GSD.SizeId,GSD.ColorId,Size.Name,Color.Name", SqlValue(json.PTypeID_), SqlValue(json.KTypeID_), json.STypeID_);
            return SQLDBManger.getDbHelper(json.DbName).Query(sql).Tables[0];
        }


        /// <summary>
        /// Builds a filtered, paged list of bill headers. Each filter is added only when its
        /// request field is non-empty, so an empty request returns every bill of the chosen source
        /// table.
        /// </summary>
        public override DataTable GetCheckBillList(GetCheckBillList json)
        {
            // Every fragment starts with AND because both query shapes end in where 1=1, which
            // lets the fragments be joined in any order.
            string sqlcondition = "";
            //业务最小核算单元匹配
            if (!string.IsNullOrEmpty(json.BTypeID_))
            {
                sqlcondition += "  And  a.btypeid ='" + SqlValue(json.BTypeID_) + "' ";
            }
            if (!string.IsNullOrEmpty (json.BillType))
            {
                sqlcondition +=   "   And a.vchtype = '"+ SqlValue(json.BillType) + "' ";
            }
            if (!string.IsNullOrEmpty(json.STypeID_))
            {
                // STypeID_, KTypeID_ and KTypeID2_ are inserted raw into IN (...), so they must
                // already be comma-separated and quoted as the columns require.
                sqlcondition += "  AND a.BranchID In (" + json.STypeID_ + ") ";
            }
            if (!string.IsNullOrEmpty(json.BeginDate))
            {
                sqlcondition += " AND a.Date >='" + SqlValue(json.BeginDate) + "' ";
            }
            if (!string.IsNullOrEmpty(json.EndDate))
            {
                sqlcondition += " AND a.Date <='" + SqlValue(json.EndDate) + "' ";
            }
            if (!string.IsNullOrEmpty(json.KTypeID_))
            {
                sqlcondition += " AND a.ktypeid in(" + json.KTypeID_ + ")";
            }
            if (!string.IsNullOrEmpty(json.KTypeID2_))
            {
                sqlcondition += " AND a.ktypeid2 in(" + json.KTypeID2_ + ")  ";
            }
            if (!string.IsNullOrEmpty(json.ETypeID_))
            {
                sqlcondition += " AND a.etypeid = '" + SqlValue(json.ETypeID_) + "' ";
            }
            if (!string.IsNullOrEmpty(json.BillCode))
            {
                // Bill code, summary and comment use contains-matching. Comment feeds a.summary
                // and Explain feeds a.comment, mirroring the select aliases below.
                sqlcondition += "  AND a.Number like '%" + SqlValue(json.BillCode) + "%'  ";
            }
            if (!string.IsNullOrEmpty(json.Comment))
            {
                sqlcondition += "  AND a.summary like '%" + SqlValue(json.Comment) + "%' ";
            }
            if (!string.IsNullOrEmpty(json.Explain))
            {
                sqlcondition += "   AND a.comment like '%" + SqlValue(json.Explain) + "%'  ";
            }
            if (!string.IsNullOrEmpty(json.BillState))
            {
                // State "0" means no row in Belrator_BillCheckFillState for this bill and
                // BillItem. This matches ISNULL(billcheck.BillState,'0') in the select, so
                // filtering on "0" returns exactly the rows that display as "0".
                if (json.BillState == "0")
                {
                    sqlcondition += "   AND billcheck.BillState is null  ";
                }
                else
                {
                    sqlcondition += "   AND billcheck.BillState ='" + SqlValue(json.BillState) + "'  ";
                }
            }
            StringBuilder sql = new StringBuilder();
            #region 欧单
            // Bill types 7, 8, 211 and 221 read headers from DlyNdxOrder; every other type reads
            // Dlyndx. GetCheckBillDetail splits on the same four values.
            if (json.BillType == "7" || json.BillType == "8" || json.BillType == "211" || json.BillType == "221")
            {
                sql.AppendLine(" SELECT ");
                sql.AppendLine("          a.Vchcode BillNumberID,");
                sql.AppendLine("          a.VchType BillTypeID,");
                sql.AppendLine("          a.Number BillCode,");
                sql.AppendLine("          CONVERT(VARCHAR(10), a.date, 121) BillDate,");
                sql.AppendLine("          a.todate ArriveDate,");
                sql.AppendLine("          a.BranchId STypeID,");
                sql.AppendLine("          Branch.UserCode STypeCode,");
                sql.AppendLine("          Branch.FullName STypeName,");
                sql.AppendLine("          b.typeid BTypeID,");
                sql.AppendLine("          b.UserCode BTypeCode,");
                sql.AppendLine("          b.fullname BTypeName,");
                // For VchType 211 the two warehouse sides are swapped in the output: KTypeID shows
                // ktypeid2 and KTypeID2 shows ktypeid. The KTypeID_ and KTypeID2_ filters still
                // compare the unswapped columns.
                sql.AppendLine("          CASE WHEN a.VchType = '211' THEN a.KtypeId2 ELSE a.KtypeId END AS KTypeID,");
                sql.AppendLine("          CASE WHEN a.VchType = '211' THEN s2.UserCode ELSE s.UserCode END AS KTypeCode,");
                sql.AppendLine("          CASE WHEN a.VchType = '211' THEN s2.fullname ELSE s.fullname END AS KTypeName,");
                sql.AppendLine("          CASE WHEN a.VchType = '211' THEN a.KtypeId ELSE a.ktypeid2 END KTypeID2,");
                sql.AppendLine("          CASE WHEN a.VchType = '211' THEN s.UserCode ELSE s2.UserCode END KTypeCode2,");
                sql.AppendLine("          CASE WHEN a.VchType = '211' THEN s.fullname ELSE s2.fullname  END KTypeName2,");
                sql.AppendLine("          e.TypeId ETypeID,");
                sql.AppendLine("          e.UserCode ETypeCode,");
                sql.AppendLine("          e.FullName ETypeName,");
                sql.AppendLine("          d.TypeId DTypeID,");
                sql.AppendLine("          d.UserCode DTypeCode,");
                sql.AppendLine("          d.FullName DTypeName,");
                sql.AppendLine("          e2.TypeId UserID,");
                sql.AppendLine("          e2.UserCode UserCode,");
                sql.AppendLine("          e2.FullName UserName,");
                // Quantity and total come from the BakDlyOrder aggregate g, as absolute values. A
                // header with no lines leaves g null, so both come out null.
                sql.AppendLine("         CAST(CAST(ABS(g.qty) AS DECIMAL(20, 2)) AS VARCHAR(2000))    BillQty,");
                sql.AppendLine("          ABS(g.Total) BillTotal,");
                sql.AppendLine("          ISNULL(a.comment, '') AS Explain,");
                sql.AppendLine("          ISNULL(a.summary, '') AS Comment,");
                sql.AppendLine("          ISNULL(billcheck.BillState,'0') BillState");
                sql.AppendLine(" FROM");
                sql.AppendLine("      DlyNdxOrder a");
                sql.AppendLine("      LEFT JOIN Branch ON Branch.BranchID = a.BranchId--机构");
                sql.AppendLine("      LEFT JOIN btype b ON a.btypeid = b.typeId--客户");
                sql.AppendLine("      LEFT JOIN Department d  ON a.Dtypeid = d.typeid--部门");
                sql.AppendLine("      LEFT JOIN Stock s  ON a.ktypeid = s.typeId--仓库出");
                sql.AppendLine("      LEFT JOIN Stock s2 ON a.ktypeid2 = s2.typeId--仓库入");
                sql.AppendLine("      LEFT JOIN employee e  ON a.etypeid = e.typeId--经手人");
                sql.AppendLine("      LEFT JOIN employee e2 ON e2.typeid = a.InputNo--制单人");
                // BillItem is placed in the join condition rather than the WHERE, so bills without
                // a state row are kept with a null billcheck, which the select reports as '0'.
                sql.AppendLine("      LEFT JOIN Belrator_BillCheckFillState billcheck on a.Vchcode= billcheck.BillNumberID AND BillItem='" + SqlValue(json.BillItem) + "'");
                // Lines are summed per Vchcode, restricted to the requested BillType, before the
                // join.
                sql.AppendLine("      LEFT JOIN(SELECT  Vchcode, SUM(Qty) AS qty, SUM(Total) AS Total");
                sql.AppendLine("                          FROM    BakDlyOrder");
                sql.AppendLine("                          WHERE   vchtype='" + SqlValue(json.BillType) + "'");
                sql.AppendLine("                          GROUP BY Vchcode");
                sql.AppendLine("         ) g ON g.Vchcode = a.Vchcode where 1=1 ");

              
                // Arrival-date filters exist only on this path because only DlyNdxOrder supplies
                // ToDate; the other path ignores ArriveBeginDate and ArriveEndDate and outputs an
                // empty ArriveDate.
                if (!string.IsNullOrEmpty(json.ArriveBeginDate))
                {
                    sqlcondition += " AND a.ToDate >='" + SqlValue(json.ArriveBeginDate) + "' ";
                }
                if (!string.IsNullOrEmpty(json.ArriveEndDate))
                {
                    sqlcondition += " AND a.ToDate <='" + SqlValue(json.ArriveEndDate) + "' ";
                }
            }
            #endregion
            #region 正常销售
            else
            {
                sql.AppendLine(" SELECT ");
                sql.AppendLine("          a.Vchcode BillNumberID,");
                sql.AppendLine("          a.VchType BillTypeID,");
                sql.AppendLine("          a.Number BillCode,");
                sql.AppendLine("          CONVERT(VARCHAR(10), a.date, 121) BillDate,");
                sql.AppendLine("          '' ArriveDate,");
                sql.AppendLine("          a.BranchId STypeID,");
                sql.AppendLine("          Branch.UserCode STypeCode,");
                sql.AppendLine("          Branch.FullName STypeName,");
                sql.AppendLine("          b.typeid BTypeID,");
                sql.AppendLine("          b.UserCode BTypeCode,");
                sql.AppendLine("          b.fullname BTypeName,");
                sql.AppendLine("          a.KtypeId KTypeID,");
                sql.AppendLine("          s.UserCode KTypeCode,");
                sql.AppendLine("          s.fullname KTypeName,");
                sql.AppendLine("          a.ktypeid2 KTypeID2,");
                sql.AppendLine("          s2.UserCode KTypeCode2,");
                sql.AppendLine("          s2.fullname KTypeName2,");
                sql.AppendLine("          e.TypeId ETypeID,");
                sql.AppendLine("          e.UserCode ETypeCode,");
                sql.AppendLine("          e.FullName ETypeName,");
                sql.AppendLine("          d.TypeId DTypeID,");
                sql.AppendLine("          d.UserCode DTypeCode,");
                sql.AppendLine("          d.FullName DTypeName,");
                sql.AppendLine("          e2.TypeId UserID,");
                sql.AppendLine("          e2.UserCode UserCode,");
                sql.AppendLine("          e2.FullName UserName,");
                sql.AppendLine("          CAST(CAST(ABS(a.qty) AS DECIMAL(20, 2)) AS VARCHAR(2000))   BillQty,");
                // BillTotal adds Preferential back onto Total. For example, Total 90 with
                // Preferential 10 shows 100.00.
                sql.AppendLine("          CAST(CAST(a.Preferential + a.Total AS DECIMAL(20, 2)) AS VARCHAR(2000)) BillTotal,");
                sql.AppendLine("          a.comment AS Explain,");
                sql.AppendLine("          a.summary AS Comment,");
                sql.AppendLine("          ISNULL(billcheck.BillState,'0') BillState");
                sql.AppendLine(" FROM");
                sql.AppendLine("      Dlyndx  a");
                sql.AppendLine("      LEFT JOIN Branch ON Branch.BranchID = a.BranchId--机构");
                sql.AppendLine("      LEFT JOIN btype b ON a.btypeid = b.typeId--客户");
                sql.AppendLine("      LEFT JOIN Department d  ON a.Dtypeid = d.typeid--部门");
                sql.AppendLine("      LEFT JOIN Stock s  ON a.ktypeid = s.typeId--仓库出");
                sql.AppendLine("      LEFT JOIN Stock s2 ON a.ktypeid2 = s2.typeId--仓库入");
                sql.AppendLine("      LEFT JOIN employee e  ON a.etypeid = e.typeId--经手人");
                sql.AppendLine("      LEFT JOIN employee e2 ON e2.typeid = a.InputNo  --制单人 ");
                sql.AppendLine("      LEFT JOIN Belrator_BillCheckFillState billcheck on a.Vchcode= billcheck.BillNumberID AND BillItem='" + SqlValue(json.BillItem) + "'  where 1=1 ");
                // Both restrictions are prepended to the shared filters, giving "AND RedWord = 'F'
                // AND draft = '1' ..." on this path only; order bills are not filtered on either
                // column.
                sqlcondition = "   AND draft = '1'  " + sqlcondition;
                sqlcondition = "   AND RedWord = 'F' " + sqlcondition;
            }
            #endregion
            // The filters are appended after where 1=1 in both branches, so this must run after
            // the branch has finished adding the arrival-date conditions.
            sql.AppendLine(sqlcondition);
            Dictionary<string, object> dicParams = new Dictionary<string, object>();
            dicParams["isNeedPaging"] = true;
            // CountNub is parsed with int.Parse, so a null value throws ArgumentNullException and
            // a non-numeric value throws FormatException before any query runs. pageLength is
            // fixed at 50.
            dicParams["startIndex"] = int.Parse(json.CountNub);
            dicParams["pageLength"] = 50;
            return SQLDBManger.getDbHelper(json.DbName).Sql_table(sql.ToString(), dicParams);
        }

        /// <summary>
        /// Returns per-line, per-size, per-color quantities for one or more bills, less whatever
        /// has already been checked. BillTypeID picks the source tables and filters vchtype, while
        /// BillType names the check records.
        /// </summary>
        public override DataTable GetCheckBillDetail(GetCheckBillDetail json)
        {
            StringBuilder sql = new StringBuilder();
            // The SqlInList result is placed directly inside IN (...) by both branches below.
            string  billNumberID = SqlInList(json.BillNumberID);
            #region 欧单
            // Uses the same four types as GetCheckBillList to choose BakDlyOrder over BakDly.
            if (json.BillTypeID == "7" || json.BillTypeID == "8" || json.BillTypeID == "211" || json.BillTypeID == "221")
            {
                // UnitQty is ABS(detail qty) minus the summed PDAQty*UintRate of check lines whose
                // header BillTypeCheck equals BillType + "Check", matched on order id, size and
                // color. For example, a detail qty of -10 with one check line of PDAQty 3 and
                // UintRate 2 gives 10 - 6 = 4. The LEFT JOINs keep lines with no detail, which
                // then yield a null UnitQty. UsedType is fixed at '1'.
                sql.AppendLine(@"SELECT  a.DlyOrder DlyOrder, '0' DetailType , a.vchcode BillNumberID,  a.PtypeId PTypeID, a.KtypeId KTypeID, '' KTypeID2,
                                                                            '1' UsedType , '' unitid_ , '' UnitNum ,'' UnitRate,'' UnitName,CAST(CAST(ABS(bdtil.Qty) AS DECIMAL(20,2)) - ISNULL(tb.BaseCheckQty,0) AS VARCHAR(2000)) UnitQty , 
                                                                            bdtil.colorid, Color.name ColorName, bdtil.sizeid,size.name SizeName, a.Comment  
                                                                      FROM BakDlyOrder a  
                                                                            LEFT JOIN BakDlyOrderDetail  bdtil on bdtil.DlyOrder= a.DlyOrder  
                                                                            LEFT JOIN Color on color.ColorID=bdtil.ColorID left join size on size.SizeId=bdtil.SizeID   left join Stock  s on s.typeid =a.ktypeid  
                                                                            LEFT JOIN 
                                                                                (
                                                                                    SELECT WBL.OrderID,SUM(WBL.PDAQty*WBL.UintRate) AS BaseCheckQty,wbl.ColorID,WBL.SizeID
                                                                                    FROM dbo.Belrator_Billindex WB,dbo.Belrator_Billindex_List WBL
                                                                                    WHERE 1=1 AND WB.BillNumberID=WBL.BillNumberID AND WB.BillTypeCheck='" + SqlValue(json.BillType) + "Check'  AND WBL.OrderID<>'' " +
                                                                                    @" GROUP BY WBL.OrderID,wbl.ColorID,WBL.SizeID
                                                                                ) TB  on TB.OrderID = bdtil.DlyOrder AND tb.SizeID=bdtil.SizeID AND tb.ColorID=bdtil.ColorID ");
                // The vchtype filter uses BillTypeID, not BillType, so a mismatch between the two
                // only changes which check records are subtracted.
                sql.AppendLine(@"  WHERE   a.vchcode in (" + billNumberID + @") and a.vchtype='" + SqlValue(json.BillTypeID) + @"'  ");
            }
            #endregion
            #region 销售
            else
            {
                // Sales lines carry their own UsedType.
                sql.AppendLine(@" select a.DlyOrder DlyOrder,  '0' DetailType ,  a.vchcode BillNumberID, a.PtypeId PTypeID, a.KtypeId KTypeID, '' KTypeID2,");
                sql.AppendLine(@" a.UsedType, '' unitid_,'' UnitNum,'' UnitRate,'' UnitName,  ");
                // Rounds to 8 decimals before subtracting, where the order branch uses 2.
                sql.AppendLine(@" CAST(CAST(ABS(e.Qty) AS DECIMAL(20, 8))-ISNULL(tb.BaseCheckQty,0) AS VARCHAR(2000)) UnitQty , ");
                sql.AppendLine(@" d.colorid,d.name ColorName,c.sizeid,c.name SizeName,a.Comment from ");
                // The INNER JOINs drop any line that has no bakdlydetail row or whose size or
                // color is missing. The detail is also matched on Vchcode as well as DlyOrder.
                sql.AppendLine(@"BakDly a
                                                                          INNER JOIN bakdlydetail e ON a.DlyOrder = e.DlyOrder AND a.Vchcode = e.Vchcode
                                                                          INNER JOIN size c ON e.SizeID = c.SizeID
                                                                          INNER JOIN color d ON e.ColorID = d.ColorID
                                                                          LEFT JOIN 
                                                                            (
                                                                                SELECT WBL.OrderID,SUM(WBL.PDAQty*WBL.UintRate) AS BaseCheckQty,wbl.ColorID,WBL.SizeID
                                                                                FROM dbo.Belrator_Billindex WB,dbo.Belrator_Billindex_List WBL
                                                                                WHERE 1=1 AND WB.BillNumberID=WBL.BillNumberID AND WB.BillTypeCheck='" + SqlValue(json.BillType) + "Check'  AND WBL.OrderID<>'' " +
                                                                                @" GROUP BY WBL.OrderID,wbl.ColorID,WBL.SizeID
                                                                            ) TB  on TB.OrderID = e.DlyOrder AND tb.SizeID=e.SizeID AND tb.ColorID=e.ColorID ");
                sql.AppendLine(@" where a.vchcode in (" + billNumberID + @") and a.vchtype='" + SqlValue(json.BillTypeID) + @"' ");
            }
            #endregion

            // Not paged; every matching line for the listed bills is returned.
            return SQLDBManger.getDbHelper(json.DbName).Query(sql.ToString()).Tables[0];
        }

        /// <summary>
        /// 机构销售统计
        /// </summary>
        /// <param name="json"></param>
        /// <param name="dtSum"></param>
        /// <returns></returns>
        public override DataTable GetStockSaleBranchReport(GetStockSaleBranchReport json, ref DataTable dtSum)
        {
            // Fills PNum, BNum and KNum, which the permission section reads. Any value other than
            // "1" adds a join limiting rows to what LoginID may see.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DbHelperSQL dbhelper = SQLDBManger.getDbHelper(json.DbName);

            #region 数量金额降序升序
            // An unknown or empty SortID leaves strlast empty, so no ORDER BY is added.
            string strlast = "";
            switch (json.SortID)
            {
                case "1"://数量降序
                    strlast = " order by qty DESC";
                    break;
                case "2"://数量升序
                    strlast = " order by qty ";
                    break;
                case "3"://金额降序
                    strlast = " order by Total DESC";
                    break;
                case "4"://金额升序
                    strlast = " order by Total ";
                    break;
            }
            #endregion

            #region 权限
            // Each right adds an INNER JOIN against its rights table keyed by LoginID. Sale rows
            // whose product, unit or warehouse has no entry for that login drop out of both the
            // list and the totals, because both queries use sPeace.
            string sPeace = "";
            if (PNum != "1")
            {
                sPeace = sPeace + " INNER JOIN belrator_pright wp ON wp.RightID=s.PtypeId AND wp.Etypeid='" + SqlValue(json.LoginID) + "' ";
            }
            if (BNum != "1")
            {
                sPeace = sPeace + " INNER JOIN Belrator_BRight wb ON wb.RightID=s.BtypeId AND wb.Etypeid='" + SqlValue(json.LoginID) + "' ";
            }
            if (KNum != "1")
            {
                sPeace = sPeace + " INNER JOIN dbo.Belrator_kRight wk ON wk.RightID=s.KtypeId AND wk.Etypeid='" + SqlValue(json.LoginID) + "' ";
            }
            #endregion

            // Quantities and totals are negated sums. For example, rows with Qty -3 and -2 report
            // 5. Vchtypes 222 and 224 count only where usedtype = '1'; the other listed types
            // count regardless. STypeID_ follows s.BranchID as a raw fragment carrying its own
            // operator.
            string strsql = string.Format(@"
                            SELECT  br.BranchId,br.FullName,br.UserCode,CAST(ISNULL(-SUM(s.Qty),0) AS DECIMAL(18,8)) Qty, CAST(ISNULL(-SUM(s.BargainTotal),0)AS DECIMAL(18,8)) Total
                                FROM  DlyData S INNER JOIN Branch br ON br.BranchID = s.BranchID {3}
                            WHERE   s.[date] >= '{0}'
                                AND s.[date] <= '{1}'
                                AND s.Redold = 'F'
                                AND s.BranchID {2}
                                AND s.vchtype IN ( 11, 12, 24, 45, 100, 222, 224 )
                                AND ( s.Vchtype NOT IN ( 222, 224 ) OR usedtype = '1' )
                            GROUP BY br.BranchId,br.UserCode,br.FullName {4}
                            ", SqlValue(json.BeginDate), SqlValue(json.EndDate), json.STypeID_, sPeace, strlast);

            // Runs the same filters and joins without grouping or sorting, so dtSum holds totals
            // across all branches, not just the returned page.
            string strsql1 = string.Format(@"
                            SELECT  CAST(ISNULL(-SUM(s.Qty),0) AS DECIMAL(18,8)) SumQty, CAST(ISNULL(-SUM(s.BargainTotal),0)AS DECIMAL(18,8)) SumTotal
                                    FROM  DlyData S INNER JOIN Branch br ON br.BranchID = s.BranchID {3}
                            WHERE s.[date] >= '{0}'
                                            AND s.[date] <= '{1}'
                                            AND s.Redold = 'F'
                                            AND s.BranchID {2}
                                            AND s.vchtype IN ( 11, 12, 24, 45, 100, 222, 224 )
                                            AND(s.Vchtype NOT IN ( 222, 224 ) OR usedtype = '1' )", SqlValue(json.BeginDate), SqlValue(json.EndDate), json.STypeID_, sPeace);
            dtSum = dbhelper.Query(strsql1).Tables[0];

            // Unlike GetCheckBillList, CountNub is passed as the string, unparsed, with pageLength
            // 50.
            Dictionary<string, object> dicParams = new Dictionary<string, object>();
            dicParams.Add("isNeedPaging", true);
            dicParams.Add("startIndex", json.CountNub);
            dicParams.Add("pageLength", 50);
            return dbhelper.Sql_table(strsql, dicParams);
        }

        /// <summary>
        /// 机构销售统计-仓库统计
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStockSaleStockReport(GetStockSaleStockReport json)
        {
            // Same rights handling as the branch report, but groups by warehouse for a single
            // branch.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DbHelperSQL dbhelper = SQLDBManger.getDbHelper(json.DbName);

            #region 数量金额降序升序
            string strlast = "";
            switch (json.SortID)
            {
                case "1"://数量降序
                    strlast = " order by qty DESC";
                    break;
                case "2"://数量升序
                    strlast = " order by qty ";
                    break;
                case "3"://金额降序
                    strlast = " order by Total DESC";
                    break;
                case "4"://金额升序
                    strlast = " order by Total ";
                    break;
            }
            #endregion

            #region 权限
            string sPeace = "";
            if (PNum != "1")
            {
                sPeace = sPeace + " INNER JOIN belrator_pright wp ON wp.RightID=s.PtypeId AND wp.Etypeid='" + SqlValue(json.LoginID) + "' ";
            }
            if (BNum != "1")
            {
                sPeace = sPeace + " INNER JOIN Belrator_BRight wb ON wb.RightID=s.BtypeId AND wb.Etypeid='" + SqlValue(json.LoginID) + "' ";
            }
            if (KNum != "1")
            {
                sPeace = sPeace + " INNER JOIN dbo.Belrator_kRight wk ON wk.RightID=s.KtypeId AND wk.Etypeid='" + SqlValue(json.LoginID) + "' ";
            }
            #endregion

            // Here STypeID_ is one quoted branch id compared with =, not a raw fragment. The
            // result is neither paged nor given totals.
            string strsql = string.Format(@"
                            SELECT  s.ktypeid,st.FullName KTypeName,st.UserCode KTypeCode,CAST(ISNULL(-SUM(s.Qty),0) AS DECIMAL(18,8)) Qty, 
                                            CAST(ISNULL(-SUM(s.BargainTotal),0)AS DECIMAL(18,8)) Total
                                FROM  DlyData S INNER JOIN Stock st ON st.typeid = s.Ktypeid {3}
                            WHERE   s.[date] >= '{0}'
                                AND s.[date] <= '{1}'
                                AND s.Redold = 'F'
                                AND s.BranchID ='{2}'
                                AND s.vchtype IN ( 11, 12, 24, 45, 100, 222, 224 )
                                AND (s.Vchtype NOT IN ( 222, 224 ) OR usedtype = '1' )
                            GROUP BY s.ktypeid,st.UserCode,st.FullName {4}
                            ", SqlValue(json.BeginDate), SqlValue(json.EndDate), SqlValue(json.STypeID_), sPeace, strlast);
            return dbhelper.Query(strsql).Tables[0];
        }

        /// <summary>
        /// 机构销售统计-商品销售统计
        /// </summary>
        /// <param name="json"></param>
        /// <param name="dtSum"></param>
        /// <returns></returns>
        public override DataTable GetStockSalePTypeReport(GetStockSalePTypeReport json, ref DataTable dtSum)
        {
            // Rolls sales up to the children of one product node. PTypeID_ picks the node, and
            // products with no sales still appear through the LEFT JOIN.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DbHelperSQL dbhelper = SQLDBManger.getDbHelper(json.DbName);

            #region 数量金额降序升序
            string strlast = "";
            switch (json.SortID)
            {
                case "1"://数量降序
                    strlast = " order by qty DESC";
                    break;
                case "2"://数量升序
                    strlast = " order by qty ";
                    break;
                case "3"://金额降序
                    strlast = " order by Total DESC";
                    break;
                case "4"://金额升序
                    strlast = " order by Total ";
                    break;
            }
            #endregion

            #region 权限
            string sPeace = "";
            // sPeace1 filters the outer Ptype rows and is set only from the product right; sPeace
            // filters the sales rows inside the subquery.
            string sPeace1 = "";
            if (PNum != "1")
            {
                sPeace = sPeace + " INNER JOIN belrator_pright wp ON wp.RightID=s.PtypeId AND wp.Etypeid='" + SqlValue(json.LoginID) + "' ";
                sPeace1 = " INNER JOIN belrator_pright wp ON wp.RightID=p.PtypeId AND wp.Etypeid='" + SqlValue(json.LoginID) + "' ";
            }
            if (BNum != "1")
            {
                sPeace = sPeace + " INNER JOIN Belrator_BRight wb ON wb.RightID=s.BtypeId AND wb.Etypeid='" + SqlValue(json.LoginID) + "' ";
            }
            if (KNum != "1")
            {
                sPeace = sPeace + " INNER JOIN Belrator_kRight wk ON wk.RightID=s.KtypeId AND wk.Etypeid='" + SqlValue(json.LoginID) + "' ";
            }
            #endregion

            // NumberA sets how many characters past the node code are kept when sales product ids
            // are cut down to a prefix.
            int NumberA = 0; //NumberA：循环几条数据
            // A missing PTypeID_ is rewritten to "00000" on the request object. With that root,
            // NumberA stays 0, so ids are cut to their first 5 characters. Any other node, for
            // example a 5-character code, uses 5 + 5 = 10 characters.
            if (string.IsNullOrEmpty(json.PTypeID_) || json.PTypeID_ == "00000")
            {
                json.PTypeID_ = "00000";
            }
            else
            {
                NumberA = 5;
            }

            // On the LEFT JOIN, a product with no sales has a null kk.qty, and null <> 0 is not
            // true, so NotZero "1" also hides unsold products.
            string strnotzero = json.NotZero == "1" ? " AND kk.qty<>0" : "";
            // The subquery groups sales by id prefix and joins the prefix to p.TypeID. The WHERE
            // keeps the node itself only when it has no children (sonnum = 0), plus its direct
            // children (parid). Price is Total/Qty, for example 100/4 = 25, or '0' when the summed
            // quantity is zero. Output values are rounded to 2 decimals.
            string strsql = string.Format(@" 
                        SELECT  p.FullName PTypeName ,
	                            p.UserCode PTypeCode ,
	                            p.SonNum Sonnum ,
	                            p.ParID ParID ,
	                            p.typeId PTypeID ,
	                            CAST(ISNULL(kk.Qty,0)    AS DECIMAL(10, 2)) Qty,
	                            CAST(ISNULL(kk.price,0)  AS DECIMAL(10, 2)) Price,
	                            CAST(ISNULL(kk.Total,0)  AS DECIMAL(10, 2)) Total 
                       FROM   Ptype p
			                         {9}
                                     LEFT JOIN ( 
                                                    Select  Substring(S.PtypeId, 1, LEN('{0}')+{1}) AS PtypeId ,
                                                            Sum(-S.[Qty]) AS [Qty] ,
                                                            Case when sum(-S.[Qty]) = '0' THEN '0'  Else Cast(SUM(-S.[BargainTotal]) / SUM(-S.[Qty]) AS DECIMAL(18, 8))
                                                            End price,SUM(-S.[BargainTotal]) AS [Total] 
                                                    FROM    DlyData S {8}
                                                    WHERE  s.[date] >= '{2}'
                                                            AND s.[date] <= '{3}' 
                                                            AND s.KtypeID {4}
                                                            AND s.Redold = 'F'
                                                            AND s.vchtype IN(11, 12, 24, 45, 100, 222,224)
                                                            AND (s.Vchtype NOT IN(222, 224)  OR usedtype = '1'  )
                                                            AND s.BranchID {5}
                                                group by substring(S.PtypeId, 1, LEN('{0}')+{1})
                                         ) kk ON kk.PtypeId = p.TypeID
                      WHERE  ((p.typeid = '{0}'  AND p.sonnum = 0 ) OR p.parid = '{0}') {6} {7}
                                  ", SqlValue(json.PTypeID_), NumberA, SqlValue(json.BeginDate), SqlValue(json.EndDate), json.KTypeID_, json.STypeID_, strnotzero, strlast, sPeace, sPeace1);

            // Totals apply the same prefix grouping and sPeace filters but not sPeace1 or NotZero,
            // so they can include sales of products that the listed rows leave out.
            string strsql1 = string.Format(@"
                   SELECT sum(cast(isnull(kk.Qty,0)  as decimal(10, 2))) sumQty,sum(cast(isnull(kk.Total,0)  as decimal(10, 2))) sumTotal From (
                         Select  Substring(S.PtypeId, 1, LEN('{0}')+{1}) AS PtypeId ,
                                sum(-s.[qty]) as [qty],sum(-s.[BargainTotal]) as [total] 
                        FROM    DlyData S
                                        {6}
                        WHERE  s.[date] >= '{2}'
                                AND s.[date] <= '{3}' 
                                AND s.KtypeID {4}
                                AND s.Redold = 'F'
                                AND s.vchtype IN(11, 12, 24, 45, 100, 222,224)
                                AND (s.Vchtype NOT IN(222, 224)  OR usedtype = '1'  )
                                AND s.BranchID {5}
                        group by substring(S.PtypeId, 1, LEN('{0}')+{1})     
                ) kk", SqlValue(json.PTypeID_), NumberA, SqlValue(json.BeginDate), SqlValue(json.EndDate), json.KTypeID_, json.STypeID_, sPeace);
            // Must run before Sql_table, so that dtSum is set even though the page query is
            // returned last.
            dtSum = dbhelper.Query(strsql1).Tables[0];

            Dictionary<string, object> dicParams = new Dictionary<string, object>();
            dicParams.Add("isNeedPaging", true);
            dicParams.Add("startIndex", json.CountNub);
            dicParams.Add("pageLength", 50);
            return dbhelper.Sql_table(strsql, dicParams);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' literal. For example, O'Neil
        /// becomes O''Neil. Null stays null, which string.Format and concatenation render as empty
        /// text.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
