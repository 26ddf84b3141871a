/*
 * Runs the bill-audit queries and commands for one database, which each call picks with
 * json.DbName (or dBName) through SQLDBManger.getDbHelper. The customer detail list unions four
 * queries and pages the result 50 rows at a time. The audit list and audit counts pass their
 * filters to stored procedures. The audit and un-audit actions call a procedure, read its return
 * code, and on success adjust order or notice quantities. The reason lookups split the
 * 'и'/'ж'-delimited StepReasons text. Every input value is placed straight into SQL text, either
 * through SqlStr (single quotes doubled) or SqlNum (an integer or NULL). Several methods first
 * look up the BranchID of the bill's audit flow.
 */
using System;
using System.Linq;
using System.Data;
using Model.JsonClass;
using JsonClass = Model.JsonClass;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 客户开单资料查询
    /// </summary>
    internal partial class FZNetII66:BasePhoneInterface
    {
        /// <summary>
        /// 客户开单资料查询
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetBTypeARAPTotalDetailList(JsonClass.BTypeARAPTotalDetailList json)
        {
            // WhereStr is inserted as {3} in all four queries, and each of them aliases DlyNdx as
            // dn, so the filter applies everywhere. Only the exact value "0" adds it. Any other
            // IncludeRedBill, including null, leaves it empty.
            string WhereStr = "";
            if (json.IncludeRedBill == "0")
                WhereStr = "  and  dn.RedWord='F'";
            else
                WhereStr = "";
            // Returns line-level rows for the customer's vouchers whose dlya row has atypeid
            // '0000100005', a non-zero total and one of the listed vchtypes. A negative Tax_total
            // goes into AddTotal as a positive amount and a positive one into RecTotal, so -30
            // gives AddTotal 30 and RecTotal 0. Grouping gives one row per bill, product and
            // employee. Qty, price and total are cast to VARCHAR so these columns can union with
            // the '' literals of sql3 and sql4.
            string sql = string.Format(@"
                                    SELECT BillID,BillType,BillCode,BillDate,PTypeCode,PTypeName,ETypeCode,ETypeName,
                                    CAST(CAST(SUM(Qty)AS DECIMAL(18,8)) AS VARCHAR(20)) Qty,
                                    CAST(CAST(SUM(price)AS DECIMAL(18,8)) AS VARCHAR(20)) price,
                                    CAST(CAST(SUM(total) AS DECIMAL(18,8)) AS VARCHAR(20)) total,
                                    SUM(AddTotal) AddTotal,SUM(RecTotal) RecTotal   FROM (	
                                                    SELECT  dn.vchcode BillID,dn.vchtype BillType,dn.Number BillCode,dn.date BillDate,p.UserCode PTypeCode,p.FullName PTypeName,e.UserCode ETypeCode,e.FullName ETypeName,
                                                       b.Qty  Qty,b.price price,b.Tax_total Total,
                                                        CASE WHEN b.Tax_total< 0 THEN CAST(-1*b.Tax_total AS DECIMAL(18,8)) ELSE 0  END AS AddTotal,  
                                                        CASE WHEN b.Tax_total> 0 THEN CAST(b.Tax_total AS DECIMAL(18,8)) ELSE 0  END AS RecTotal
                                                    FROM      
                                                        DlyData b  
                                                       -- INNER JOIN dlya a ON b.vchcode = a.vchcode  
                                                        INNER JOIN DlyNdx dn ON dn.Vchcode=b.Vchcode
                                                        LEFT JOIN btype c ON dn.btypeid = c.typeid
                                                        LEFT JOIN Employee e ON e.TypeId=dn.EtypeId
                                                        LEFT JOIN Ptype  p ON p.TypeID=b.PtypeId
                                                    WHERE   '{0}' <= b.[date]  AND '{1}' >= b.[date]  {3}
                                                    --AND dn.atypeid = '0000100005'  
                                                    --AND b.vchtype IN ( 34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 )  
                                                    AND dn.Vchcode IN (SELECT VchCode FROM dlya WHERE atypeid = '0000100005' and total<>0 and  vchtype IN ( 34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 ))
                                                    AND dn.btypeid ='{2}' 
                                )T1  GROUP BY BillID,BillType,BillCode,BillDate,PTypeCode,PTypeName,ETypeCode,ETypeName", SqlStr(json.BeginDate), SqlStr(json.EndDate), SqlStr(json.BTypeID_), WhereStr);

            // Mirrors sql but for atypeid '0000200001', and the sign mapping is reversed. A
            // Tax_total of 30 gives AddTotal 30, and -30 gives RecTotal 30.
            string sql2 = string.Format(@"
                                    SELECT BillID,BillType,BillCode,BillDate,PTypeCode,PTypeName,ETypeCode,ETypeName,
                                    CAST(CAST(SUM(Qty)AS DECIMAL(18,8)) AS VARCHAR(20)) Qty,
                                    CAST(CAST(SUM(price)AS DECIMAL(18,8)) AS VARCHAR(20)) price,
                                    CAST(CAST(SUM(total) AS DECIMAL(18,8)) AS VARCHAR(20)) total,
                                    SUM(AddTotal) AddTotal,SUM(RecTotal) RecTotal   FROM (	
                                                    SELECT  dn.vchcode BillID,dn.vchtype BillType,dn.Number BillCode,dn.date BillDate,p.UserCode PTypeCode,p.FullName PTypeName,e.UserCode ETypeCode,e.FullName ETypeName,
                                                        b.Qty  Qty,b.price price,b.Tax_total Total,
                                                        CASE WHEN b.Tax_total> 0  THEN  CAST(b.Tax_total AS DECIMAL(18,8))  ELSE 0  END AS AddTotal,
                                                        CASE WHEN b.Tax_total< 0  THEN  CAST(-1*b.Tax_total AS DECIMAL(18,8))  ELSE 0  END AS RecTotal
                                                    FROM     
                                                        DlyData b  
                                                        --INNER JOIN dlya a ON b.vchcode = a.vchcode  
                                                        INNER JOIN DlyNdx dn ON dn.Vchcode=b.Vchcode
                                                        LEFT JOIN btype c ON dn.btypeid = c.typeid
                                                        LEFT JOIN Employee e ON e.TypeId=dn.EtypeId
                                                        LEFT JOIN Ptype  p ON p.TypeID=b.PtypeId
                                                    WHERE   '{0}' <= b.[date]  AND '{1}' >= b.[date]  {3}
                                                    --AND dn.atypeid = '0000200001'  
                                                    --AND b.vchtype IN ( 34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 )  
                                                    AND dn.Vchcode IN  (SELECT VchCode FROM dlya WHERE atypeid = '0000200001' and total<>0 and  vchtype IN ( 34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 ))
                                                    AND dn.btypeid ='{2}'  
                                    )T2  GROUP BY BillID,BillType,BillCode,BillDate,PTypeCode,PTypeName,ETypeCode,ETypeName", SqlStr(json.BeginDate), SqlStr(json.EndDate), SqlStr(json.BTypeID_), WhereStr);



            // Returns header-level rows straight from dlya, one per matching dlya row, limited to
            // rows with a non-empty UsedType. The product columns are blank and Qty/Price/Total
            // are '' so the column list lines up with sql and sql2. UNION ALL matches columns by
            // position, so the order here must stay the same. The sign mapping follows sql.
            string sql3 = string.Format(@"SELECT dn.Vchcode BillID,dn.VchType BillType,dn.Number BillCode,dn.Date BillDate,
			                                                '' PTypeCode,'' PTypeName,e.UserCode ETypeCode,e.FullName ETypeName,'' Qty,'' Price,'' Total,
                                                            CASE WHEN a.Total< 0  THEN CAST(-1*a.Total AS DECIMAL(18,8)) ELSE 0 END AddTotal,
                                                            CASE WHEN a.Total> 0  THEN CAST(a.Total AS DECIMAL(18,8)) ELSE 0 END RecTotal
			                                            FROM 
			                                                dbo.dlya a 
			                                                INNER JOIN  DlyNdx dn ON a.VchCode=dn.Vchcode
			                                                LEFT JOIN Employee e ON e.TypeId=a.EtypeId
			                                            WHERE  '{0}' <= a.[date]  
			                                            AND '{1}' >= a.[date] {3}  and  a.Vchcode IN  (SELECT VchCode FROM dlya WHERE atypeid = '0000100005' and total<>0 and vchtype IN ( 34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 ))
		                                                AND  a.UsedType!='' and a.btypeid ='{2}'", SqlStr(json.BeginDate), SqlStr(json.EndDate), SqlStr(json.BTypeID_), WhereStr);

            // Mirrors sql3 for atypeid '0000200001', with the sign mapping of sql2.
            string sql4 = string.Format(@"SELECT dn.Vchcode BillID,dn.VchType BillType,dn.Number BillCode,dn.Date BillDate,
			                                               '' PTypeCode,'' PTypeName, e.UserCode ETypeCode,e.FullName ETypeName,'' Qty,'' Price,'' Total,
                                                            CASE WHEN a.Total> 0  THEN CAST(a.Total AS DECIMAL(18,8)) ELSE 0 END AddTotal,
                                                            CASE WHEN a.Total< 0  THEN CAST(-1*a.Total AS DECIMAL(18,8)) ELSE 0 END RecTotal
			                                            FROM 
			                                                dbo.dlya a 
			                                                INNER JOIN  DlyNdx dn ON a.VchCode=dn.Vchcode
			                                                LEFT JOIN Employee e ON e.TypeId=a.EtypeId
			                                            WHERE  '{0}' <= a.[date]  
			                                            AND '{1}' >= a.[date]  {3} and  a.Vchcode IN  (SELECT VchCode FROM dlya WHERE atypeid = '0000200001' and total<>0 and  vchtype IN ( 34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 ))
		                                                AND  a.UsedType!='' and a.btypeid ='{2}'", SqlStr(json.BeginDate), SqlStr(json.EndDate), SqlStr(json.BTypeID_), WhereStr);

            // Page numbers are 1-based with 50 rows per page. CountNub 1 gives BETWEEN 1 AND 50,
            // and CountNub 2 gives BETWEEN 51 AND 100. Convert.ToInt32 throws on a CountNub that
            // is not an integer.
            string sql5 = string.Format(@"Select * from ( SELECT  ROW_NUMBER()OVER(order BY BillDate DESC,BillID ASC ) num,* FROM (
                                                                  {0}   UNION ALL  {1}  UNION ALL  {2}  UNION ALL  {3} 
                                                                    ) T1 ) T2 WHERE num BETWEEN {4} AND {5} ", sql, sql2, sql3, sql4, ((Convert.ToInt32(json.CountNub) - 1) * 50 + 1), Convert.ToInt32(json.CountNub) * 50);

            // Rows come newest BillDate first and by ascending BillID within a date, across all
            // four parts. Query returns a DataSet, and Tables[0] holds the page.
            return SQLDBManger.getDbHelper(json.DbName).Query(sql5).Tables[0];
        }

        /// <summary>
        /// Passes the filters to Pr_Belrator_AuditingBillReport and returns its table. IfAudit goes
        /// through SqlNum, so a non-integer becomes NULL, and the input number is always passed as
        /// an empty string. The page bounds are (CountNub-1)*50 and CountNub*50, so CountNub 2
        /// sends 50 and 100. How those bounds are read is up to the procedure.
        /// </summary>
        public override DataTable GetApprovedBillList(JsonClass.GetApprovedBillList json)
        {
            // This uses 50-row pages like the customer detail list. Empty N''
            // arguments leave those filters unset.
            string cmdText = string.Format(@"
                                    EXEC   Pr_Belrator_AuditingBillReport
                                                @IFAudit_Bill={0},
                                                @szBeginData=N'{1}',
                                                @szEndData=N'{2}',
                                                @vchtype_Bill=N'{3}',
                                                @branchid_Bill=N'{4}',
                                                @etypeid_Bill=N'',
                                                @inputno_Bill=N'{5}',
                                                @btypeid_Bill=N'',
                                                @numberid_Bill=N'{6}',
                                                @summary_Bill=N'{7}',
                                                @comment_Bill=N'',
                                                @ktypeid=N'',
                                                @ktypeid2=N'',
                                                @OperatorID=N'{8}',
                                                @beginPage={9},
                                                @endPage={10}", SqlNum(json.IfAudit), SqlStr(json.BeginDate), SqlStr(json.EndDate),
                SqlStr(json.BillType), SqlStr(json.STypeID_), "", SqlStr(json.BillCode),
                SqlStr(json.Comment), SqlStr(json.UserID_), (Convert.ToInt32(json.CountNub) - 1) * 50, Convert.ToInt32(json.CountNub) * 50);

            // Table_strProc returns a DataTable directly, unlike Query, which returns a DataSet.
            return SQLDBManger.getDbHelper(json.DbName).Table_strProc(cmdText);
        }

        public override DataTable GetAuditBillQty(JsonClass.GetAuditBillQty json)
        {

            // Sends the same audit-state, date, branch and operator filters as
            // GetApprovedBillList, without bill type, code, summary or paging. It returns the
            // table produced by Pr_Belrator_AuditingBillSum.
            string cmdText = string.Format("EXEC [Pr_Belrator_AuditingBillSum] \r\n" +
"                                                                @IFAudit_Bill={0},\r\n" +
"                                                                @szBeginData=N'{1}',\r\n" +
"                                                                @szEndData=N'{2}',\r\n" +
"                                                                @vchtype_Bill=N'',\r\n" +
"                                                                @branchid_Bill=N'{3}',\r\n" +
"                                                                @inputno_Bill=N'{4}',\r\n" +
"                                                                @btypeid_Bill=N'',\r\n" +
"                                                                @OperatorID=N'{5}'", SqlNum(json.IfAudit), SqlStr(json.BeginDate), SqlStr(json.EndDate), SqlStr(json.STypeID_), "", SqlStr(json.UserID_));


            return SQLDBManger.getDbHelper(json.DbName).Table_strProc(cmdText);
        }

        public override string BillAuditingDeal(JsonClass.SubmitBillAudit json)
        {
            // One helper serves the audit call and the follow-up quantity statements, all against
            // the same database.
            DbHelperSQL dbUtil = SQLDBManger.getDbHelper(json.DbName);
            // The procedure's return code is captured into @count and selected, so the batch
            // returns it as a one-cell table. The later checks read the string "0" as success.
            string sql = string.Format(@"
                        DECLARE @count INT 
                        EXEC @count=Pr_Belrator_BillAuditingDeal 
                                 @OperatorID=N'{0}',
                                 @nBillID={1},
                                 @AudStat={2},
                                 @AudExplain=N'{3}',
                                 @BillIndexType=N'{4}'
                        SELECT @count", SqlStr(json.UserID_), SqlNum(json.BillNumberID), SqlNum(json.AuditState), SqlStr(json.AuditExplain), SqlStr(json.BillIType));
            // This string is what the method returns, whatever the follow-up updates below do.
            // Their exceptions are not caught here and reach the caller.
            string result = dbUtil.Table_strProc(sql).Rows[0][0].ToString();

            if (json.BillIType == "0")
            {
                // IfAudit is read after the audit procedure has run, so it reflects the state the
                // procedure left. If BillNumberID is not an integer, SqlNum gives "= NULL", no row
                // matches, and the update is skipped.
                string selOrderSql = " SELECT IfAudit FROM DlyNdxOrder WHERE Vchcode = " + SqlNum(json.BillNumberID) ?? "";
                DataTable dtOrder = dbUtil.Query(selOrderSql).Tables[0];

                //订单审核成功，更新虚拟库存
                if (json.AuditState == "1" && result == "0" && dtOrder != null && dtOrder.Rows.Count > 0 && dtOrder.Rows[0][0].ToString() == "1")
                {
                    // Uses @sign=1 here, while UnCheckBill calls the same procedure with @sign=-1.
                    // The selected @ret value is not read.
                    string virtQtyStr = "DECLARE @ret INT; exec @ret=BillOrderUpdateVirtualQty @vchcode=" + SqlNum(json.BillNumberID) + ",@sign=1; select @ret";
                    dbUtil.Table_strProc(virtQtyStr);
                }
            }

            if (json.BillIType == "2")
            {
                // Bill index type "2" repeats the order check against DlyNdxNtf. The update runs
                // only on an approval request (AuditState "1") with return code "0" and an IfAudit
                // of "1".
                string selNtfSql = "SELECT IfAudit FROM DlyNdxNtf WHERE Vchcode = " + SqlNum(json.BillNumberID) ?? "";
                DataTable dtNtf = dbUtil.Query(selNtfSql).Tables[0];          
                //通知单审核通过，更新通知数
                if (json.AuditState == "1" && result == "0" && dtNtf != null && dtNtf.Rows.Count > 0 && dtNtf.Rows[0][0].ToString() == "1")
                {
                    // Unlike the order update, the voucher code is passed as a quoted N'' string
                    // through SqlStr. The selected value is not read.
                    string ntfQtySql = @"DECLARE @p VARBINARY(200);
                                                                            EXEC @p =BillReverseUpdateNtfQty @vchcode=N'" + SqlStr(json.BillNumberID) + @"'
                                                                           SELECT @p";

                    dbUtil.Table_strProc(ntfQtySql);

                }
            }


            return result;
        }

        public override string UnCheckBill(JsonClass.SubmitBillAudit json)
        {
            DbHelperSQL db = SQLDBManger.getDbHelper(json.DbName);
            // Finds the branch of the flow that this bill's AuditingBill row points to. TOP 1
            // without ORDER BY keeps a single row when several match.
            string sql = string.Format(@"SELECT TOP 1 af.BranchID FROM dbo.AuditingBill ab INNER JOIN 
                                 AuditingFlowSet af ON ab.AuditingID = af.AuditingID  WHERE VchCode='{0}'", SqlStr(json.BillNumberID));

            DataTable dtBran = db.Query(sql).Tables[0];
            // With no audit record joined to a flow, the generic failure text is returned and
            // Pr_Belrator_UnCheckBill is never called.
            if (dtBran.Rows.Count < 1)
            {
                return "单据反审核失败，请确认后重试！";
            }
            // BillIType goes through SqlNum here, so a non-integer type is sent as NULL, while
            // BranchID comes from the lookup above.
            string cmdText = string.Format(@"
                                        DECLARE @count INT    
                                        EXEC @count=Pr_Belrator_UnCheckBill 
                                                 @OperatorId=N'{0}',
                                                 @BillNumberId={1},
                                                 @BillType={2},
                                                 @branchid=N'{3}'
                                        SELECT @count", SqlStr(json.UserID_), SqlNum(json.BillNumberID), SqlNum(json.BillIType), SqlStr(dtBran.Rows[0]["BranchID"].ToString()));

            // The return code, compared as a string, drives both the virtual-quantity reversal and
            // the message switch below.
            string result = db.Table_strProc(cmdText).Rows[0][0].ToString();

            //订单类单据对虚拟数量更新
            if (json.BillIType == "8" || json.BillIType == "7")
            {
                string selOrderSql = " SELECT IfAudit FROM DlyNdxOrder WHERE Vchcode = " + SqlNum(json.BillNumberID) ?? "";
                DataTable dtOrder = db.Query(selOrderSql).Tables[0];

                //订单反审核成功，更新虚拟库存
                if (result == "0" && dtOrder != null && dtOrder.Rows.Count > 0 && dtOrder.Rows[0][0].ToString() == "2")
                {
                    // Any exception from the reversal is caught and ignored, so the returned
                    // message still reflects only the procedure's return code.
                    try
                    {
                        string virtQtyStr = "DECLARE @ret INT; exec  @ret=BillOrderUpdateVirtualQty @vchcode=" + SqlNum(json.BillNumberID) + ",@sign=-1;select @ret";
                        db.Table_strProc(virtQtyStr);
                    }
                    catch (Exception e)
                    {

                    }
                }
            }

            string resultStr = string.Empty;//0为成功
            // Codes "-1" to "-14" map to specific messages, and "0" passes through unchanged as
            // the success marker. Any other value, including an unlisted code, gets the generic
            // failure message.
            switch (result)
            {
                case "0":
                    resultStr = "0";
                    break;
                case "-1":
                    resultStr = "审核不通过，无需反审核！";
                    break;
                case "-2":
                    resultStr = "您不是审核人，不能进行反审核！";
                    break;
                case "-3":
                    resultStr = "该单据已经过账，不能进行反审核！";
                    break;
                case "-4":
                    resultStr = "订单已经被调用过，不能进行反审核！";
                    break;
                case "-5":
                    resultStr = "反审核失败，请确认后重试！";
                    break;
                case "-6":
                    resultStr = "该种单据没有设置审核，无需进行反审核！";
                    break;
                case "-7":
                    resultStr = "该单据没有提交审核，役有审核记录，无需进行反审核！";
                    break;
                case "-8":
                    resultStr = "该单隔已经在智能配货中暂存，现在不能进行反审核！";
                    break;
                case "-9":
                    resultStr = "重新处理通知数失败！";
                    break;
                case "-10":
                    resultStr = "单据存在下游单据，无法反审核";
                    break;
                case "-11":
                    resultStr = "委外订单已经被调用过，不能进行反审核！";
                    break;
                case "-12":
                    resultStr = "收货检验单已经被调用过，不能进行反审核！";
                    break;
                case "-13":
                    resultStr = "由 366Ec 订货生成的订单不能反审核！";
                    break;
                case "-14":
                    resultStr = "物料需求单已经被调用过，不能进行反审核！";
                    break;
                default:
                    resultStr = "单据反审核失败，请确认后重试！";
                    break;
            }
            return resultStr;
        }

        public override DataSet GetBillAuditHistory(JsonClass.GetBillAuditHistory json)
        {
            // Both SELECT statements run as one batch and come back as two tables of the same
            // DataSet.
            DbHelperSQL dbUtil = SQLDBManger.getDbHelper(json.DbName);

            // The first result set holds the bill's audit header and CreateDate. The first branch
            // joins AuditingBill to a flow set of the requested BillType. The second covers rows
            // with AuditingID 0, supplying the requested BillType and AuditingType 1 itself. Each
            // branch is TOP 1, so T has at most two rows. The INNER JOIN keeps only rows whose
            // voucher exists with that VchType in DlyNdx, DlyNdxOrder or DlyNdxNtf.
            string sql = string.Format(@"SELECT t.*,T2.CreateDate FROM ( 
                                                           SELECT TOP 1 a.BillDate,a.VchCode,a.IfAudit,a.BillDetail,a.StepReasons,b.BillType,b.AuditingType,e.FullName FROM AuditingBill a,AuditingFlowSet b,Employee e
                                                          WHERE a.AuditingID = b.AuditingID AND a.ETypeID = e.TypeID  AND a.VchCode={0} AND b.BillType={1}
                                                 UNION ALL
                                                          SELECT TOP 1 a.BillDate, a.VchCode, a.IfAudit, a.BillDetail, a.StepReasons,{1} as BillType, 1 as AuditingType, e.FullName FROM AuditingBill a, Employee e
                                                          WHERE a.AuditingID = 0 AND a.ETypeID = e.TypeID  AND a.VchCode = {0}
                                                ) T
                                                INNER JOIN
                                                (
	                                                SELECT Vchcode,CreateDate FROM dbo.DlyNdx WHERE VchType={1}
		                                                UNION ALL
	                                                SELECT Vchcode,CreateDate FROM dbo.DlyNdxOrder WHERE VchType={1}
		                                                UNION ALL
	                                                SELECT Vchcode,CreateDate FROM dbo.DlyNdxNtf  WHERE VchType={1}
                                                ) T2 ON T.VchCode=T2.Vchcode;", SqlNum(json.BillNumberD), SqlNum(json.BillType));

            // The second result set lists the steps of every flow referenced by this bill's
            // AuditingBill rows, ordered by AuditingStep. An empty or NULL employee name shows
            // '管理员'. AuditingType 1, 2 and 3 become labels, and any other value gives NULL.
            sql += @"SELECT a.AuditingDescription AS StepName,CASE WHEN ISNULL(d.FullName,'')='' THEN '管理员' ELSE ISNULL(d.FullName,'') END as UserName,
                                                    CASE c.AuditingType WHEN 1 THEN '顺序审核' WHEN 2 THEN '任意审核' WHEN 3 THEN '会签审核' END AS AudiType,a.AuditingStep,
                                                    ISNULL(dep.FullName,'') DeptName,a.ETypeID
                                            FROM dbo.AuditingFlowDetail a 
                                                    INNER JOIN dbo.AuditingFlowSet c ON a.AuditingID = c.AuditingID 
                                                    LEFT JOIN dbo.Employee d ON a.ETypeID = d.TypeId
                                                    LEFT JOIN dbo.Department dep ON d.Dtypeid=dep.TypeId
                                            WHERE EXISTS(SELECT 1 FROM dbo.AuditingBill b WHERE b.VchCode =" + SqlNum(json.BillNumberD) + " AND a.AuditingID = b.AuditingID)\r\n" +
                                            "ORDER BY a.AuditingStep";
            return dbUtil.Query(sql);
        }

        public override string GetBillAndits(JsonClass.GetBillAndits json)
        {
            // Ends up empty unless the permission check below passes, so an empty string also
            // means "no reasons for this user".
            string reason = "";//格接单据返回的意见
            DbHelperSQL db = SQLDBManger.getDbHelper(json.DbName);
            string querySql = string.Format(@"SELECT TOP 1 af.BranchID FROM dbo.AuditingBill ab INNER JOIN 
                                 AuditingFlowSet af ON ab.AuditingID = af.AuditingID  WHERE VchCode='{0}'", SqlStr(json.BillNumberID));

            DataTable dtBranchID = db.Query(querySql).Tables[0];
            if (dtBranchID.Rows.Count < 1)
            {
                // "-10" is returned when the bill has no audit record tied to a flow.
                return "-10";
            }

            // LIKE '{0}%' is a prefix match, so a bill branch of "01" also matches flows of branch
            // "0101". Rows are kept only where the caller is the step's assigned employee in an
            // active flow of this bill type.
            string flowQuerySql = string.Format(@"SELECT FD.AuditingStep,fs.AuditingType FROM  
                                                                AuditingFlowDetail FD LEFT JOIN  AuditingFlowSet FS ON FS.AuditingID=FD.AuditingID
                                                                WHERE  FS.BranchID like'{0}%'  AND fs.IfUse='1' AND FS.BillType='{1}' AND FD.ETypeID='{2}'",
                                                                SqlStr(dtBranchID.Rows[0][0].ToString()), SqlStr(json.BillType), SqlStr(json.UserID_));
            DataTable dt = db.Query(flowQuerySql).Tables[0];

            string reasonQuerySql = string.Format(@"SELECT StepReasons FROM  dbo.AuditingBill WHERE VchCode='{0}'", SqlStr(json.BillNumberID));
            DataTable dtReason = db.Query(reasonQuerySql).Tables[0];

            //管理员和正常流程
            if ((dt.Rows.Count > 0 && dt != null && dtReason.Rows.Count > 0 && dtReason != null) || (json.UserID_ == "00000" && dtReason != null))
            {
                string billReason = "";
                //这里要确定第一步审核人时的意见，如果是管理员，则默认给0，否则取相应的AuditingStep
                string auditingStep = json.UserID_ == "00000" ? "0" : dt.Rows[0]["AuditingStep"].ToString();
                // StepReasons holds records separated by 'и', each with the step in field 0 and
                // the text in field 1. For "1жOKи2жNo" at step "2", the result is "No;". Several
                // records with the same step are joined with ';'.
                foreach (var item in dtReason.Rows[0][0].ToString().Split('и'))
                {
                    string[] it = item.Split('ж');
                    if (it[0] == auditingStep)
                        billReason += it[1] + ";";
                }
                reason = billReason;
            }
            return reason.ToString();
        }

        public override string GetBillAuditReason(GetBillAuditReason json)
        {
            string reason = "";//格接单据返回的意见
            // Follows GetBillAndits, but works from BillID and GraspUserID and returns the audit
            // type and an interception flag along with the reasons.
            DbHelperSQL db = SQLDBManger.getDbHelper(json.DbName);
            string querySql = string.Format(@"SELECT TOP 1 af.BranchID FROM dbo.AuditingBill ab INNER JOIN 
                                 AuditingFlowSet af ON ab.AuditingID = af.AuditingID  WHERE VchCode='{0}'", SqlStr(json.BillID));

            DataTable dtBranchID = db.Query(querySql).Tables[0];
            if (dtBranchID.Rows.Count < 1)
            {
                return "-10"; //无权限，该单据不在您授权范围内！
            }

            // Uses the same branch-prefix flow lookup as GetBillAndits.
            string flowQuerySql = string.Format(@"SELECT FD.AuditingStep,fs.AuditingType FROM  
                                                                AuditingFlowDetail FD LEFT JOIN  AuditingFlowSet FS ON FS.AuditingID=FD.AuditingID
                                                                WHERE  FS.BranchID like'{0}%'  AND fs.IfUse='1' AND FS.BillType='{1}' AND FD.ETypeID='{2}'",
                                                                SqlStr(dtBranchID.Rows[0][0].ToString()), SqlStr(json.BillType), SqlStr(json.GraspUserID));
            DataTable dt = db.Query(flowQuerySql).Tables[0];

            //获取单据明细
            string reasonQuerySql = string.Format(@"SELECT ISNULL(StepReasons,'') AS StepReasons,ISNULL(BillDetail,'') AS BillDetail FROM  dbo.AuditingBill WHERE VchCode='{0}'", SqlStr(json.BillID));
            // ISNULL turns NULL columns into '', so the ToString and Split calls below work on
            // empty text rather than on DBNull.
            DataTable dtReason = db.Query(reasonQuerySql).Tables[0];

            //管理员和正常流程
            if ((dt.Rows.Count > 0 && dt != null && dtReason.Rows.Count > 0 && dtReason != null) || 
                (json.GraspUserID == "00000" && dtReason != null))
            {
                string billReason = "";
                //这里要确定第一步审核人时的意见，如果是管理员，则默认给0，否则取相应的AuditingStep
                string retAllIntercept = "0";//用于判断是否全局变量
                // The numeric type from the first matching flow row is replaced by its label.
                // "00000" always gets the "0" label, and any code other than 0, 1 or 2 falls to
                // the default label.
                string auditingType = json.GraspUserID == "00000" ? "0" : dt.Rows[0]["AuditingType"].ToString();
                switch (auditingType)
                {
                    case "0":
                        auditingType = "特别审核";
                        break;
                    case "1":
                        auditingType = "顺序审核";
                        break;
                    case "2":
                        auditingType = "任意审核";
                        break;
                    default:
                        auditingType = "会签审核";
                        break;
                }

                string auditingStep = json.GraspUserID == "00000" ? "0" : dt.Rows[0]["AuditingStep"].ToString();

                //若顺审模式的审核步骤，不比审核单据中的审核步骤低，则取审核单据中的步骤
                if (auditingType == "顺序审核" && json.GraspUserID != "00000")
                {
                    // BillDetail records are split on 'и', and the second-to-last record's seventh
                    // 'ж' field is read as a step number. The first flow row whose AuditingStep is
                    // greater than that number, in the order the query returned, replaces
                    // auditingStep. With flow steps 1 and 3 and a stored value of 1, the step
                    // becomes "3". Convert.ToInt32 throws on non-numeric values, and that
                    // exception is not caught.
                    string billDetail = dtReason.Rows[0]["BillDetail"].ToString();
                    if (!string.IsNullOrWhiteSpace(billDetail))
                    {
                        string[] item = billDetail.Split('и');
                        string[] detail = item[item.Length - 2].Split('ж');
                        var filterArrar = dt.AsEnumerable().Where(T => Convert.ToInt32(T["AuditingStep"])>Convert.ToInt32(detail[6])).ToList();
                        if (filterArrar.Count > 0)
                            auditingStep = filterArrar[0]["AuditingStep"].ToString();
                    }
                }

                // Reasons are parsed as in GetBillAndits. If any reason for the chosen step
                // contains "出入库校验", the flag is set to "1".
                foreach (var item in dtReason.Rows[0]["StepReasons"].ToString().Split('и'))
                {
                    string[] it = item.Split('ж');
                    if (it[0] == auditingStep)
                    {
                        if (it[1].Contains("出入库校验"))
                        {
                            retAllIntercept = "1"; //表示为全局用于处理
                        }
                        billReason += it[1]+";"; //多个理由用分号链接
                    }
                }
                // With sequential audit, no flagged reason and reasons "A" and "B", the result is
                // "顺序审核,0,A;B;".
                reason = auditingType+","+retAllIntercept+","+ billReason;
            }
            return reason; //第0位：顺序审核/特别审核，第1位：判断是否全局，第2位：具体理由
        }

        public override bool IsUserAudits(string billID,string BillIndexType,string dBName,string loginID)
        {
            try
            {
                string commandText = "";
                // BillIndexType "1" and "2" each pick their own check procedure. Every other
                // value, including null, uses the order variant with @BillIndexType 0.
                switch(BillIndexType)
                {
                    case "1":
                        {
                            commandText = string.Format(@"EXEC Pr_Belrator_BillAudtingCheckReason 
                                            @vchcode = {0}, --bigint
                                            @BillIndexType = 1, --int
                                            @OperatorID = '{1}'",SqlNum(billID),SqlStr(loginID));
                            break;
                        }
                    case "2":
                        {
                            commandText= string.Format(@"EXEC PR_Belrator_BillAudtingCheckReason_Ntf 
                                            @vchcode = {0}, --bigint
                                            @BillIndexType = 2, --int
                                            @OperatorID = '{1}'", SqlNum(billID),SqlStr(loginID));
                            break;
                        }
                   default:
                        {
                            commandText= string.Format(@"EXEC PR_Belrator_BillAudtingCheckReason_Order 
                                            @vchcode = {0}, --bigint
                                            @BillIndexType = 0, --int
                                            @OperatorID = '{1}'", SqlNum(billID),SqlStr(loginID));
                            break;
                        }
                }

                DataTable dt = SQLDBManger.getDbHelper(dBName).Table_strProc(commandText);
                // True as soon as the procedure returns any row. Because of the catch below, an
                // error and a "no" answer both come back as false.
                return (dt.Rows.Count > 0 && dt != null) ? true : false;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public override bool SubAudits(string billID, string billTypeID, string billIndexType, string loginID, string dBName)
        {
            try
            {
                // The table name returned by GetGJPTabName is sent to the procedure as @tbName,
                // with quotes doubled.
                string tableName = GetGJPTabName(billTypeID);
                string commandText = string.Format(@"DECLARE @S INT
                                                                            EXEC @S=Pr_Belrator_AddDataToAuditingBill 
                                                                            @VchCode = {0}, -- bigint
                                                                            @BillIndexType = {1}, -- int
                                                                            @OperatorETypeID = '{2}', -- varchar(50)
                                                                            @JoinBill = NULL, -- bit
                                                                            @tbName = '{3}' -- varchar(50)
                                                                            SELECT @S ", SqlNum(billID), SqlNum(billIndexType), SqlStr(loginID), SqlStr(tableName));

                DataSet dataSet= SQLDBManger.getDbHelper(dBName).Query(commandText);
                // SELECT @S is the batch's final statement, so its value is in the last table even
                // when the procedure emits result sets of its own first.
                DataTable dt = dataSet.Tables[dataSet.Tables.Count - 1];

                // Success requires that returned value to be exactly "0". Any other code, no row,
                // or an exception gives false.
                return (dt.Rows.Count>0 && dt.Rows[0][0].ToString() == "0");
            }
            catch (Exception e)
            {
                return false;
            }
        }

        //判断当前单据是否最后一个审核人
        public override bool IsLastLevel(JsonClass.SubmitBillAudit json,string billtype)
        {
            // The converted value is what gets compared with AuditingFlowSet.BillType below.
            string bt = Billtype.ConverToGraspBillID(billtype, json.DbName);
            DbHelperSQL dbUtil = SQLDBManger.getDbHelper(json.DbName);
            string sql = string.Format(@"SELECT TOP 1 af.BranchID FROM dbo.AuditingBill ab INNER JOIN 
                                 AuditingFlowSet af ON ab.AuditingID = af.AuditingID  WHERE VchCode='{0}'", SqlStr(json.BillNumberID));

            DataTable dtBranchID =  dbUtil.Query(sql).Tables[0];
            if (dtBranchID.Rows.Count < 1)
            {
                // A bill with no audit record tied to a flow is never treated as being at its last
                // level.
                return false;
            }

            // Matches flows of AuditingType '1' with an exact BranchID, not the prefix match used
            // by the reason lookups. It needs the caller to be assigned to the step equal to
            // AuditingLevel. The two halves differ only in step != '0' and step = '0', so together
            // they cover every step. With AuditingLevel 3, a user at step 3 gets true and a user
            // at step 2 gets false.
            string cmdText = string.Format(@"SELECT a.BillType,a.AuditingLevel,b.AuditingStep,b.ETypeID FROM AuditingFlowSet a
                                        JOIN AuditingFlowDetail b ON a.AuditingID=b.AuditingID
                                        WHERE a.AuditingType='1' AND a.BillType='{0}' AND a.BranchID='{1}' AND IfUse='1'  AND b.AuditingStep!='0'
                                        and a.AuditingLevel=b.AuditingStep
                                        AND b.ETypeID='{2}'
                                        UNION ALL --特审
                                        SELECT a.BillType,a.AuditingLevel,b.AuditingStep,b.ETypeID FROM AuditingFlowSet a
                                        JOIN AuditingFlowDetail b ON a.AuditingID=b.AuditingID
                                        WHERE a.AuditingType='1' AND a.BillType='{0}' AND a.BranchID='{1}' AND IfUse='1'  AND b.AuditingStep='0'
                                        and a.AuditingLevel=b.AuditingStep
                                        AND b.ETypeID='{2}'",SqlStr(bt),SqlStr(dtBranchID.Rows[0][0].ToString()),SqlStr(json.UserID_));


            DataTable dtIsLastLevel = SQLDBManger.getDbHelper(json.DbName).Query(cmdText).Tables[0];//是否顺序最后一个审核人
            if (dtIsLastLevel.Rows.Count>0)
            {
                return true;
            }

            return false;
        }

        //文本值转义单引号后再拼入SQL
        private static string SqlStr(object value)
        {
            // Null becomes "" and each quote is doubled, so O'Neil becomes O''Neil. Callers always
            // wrap the result in '...' or N'...'.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        //数值只接受整数，否则以NULL拼入SQL
        private static string SqlNum(object value)
        {
            long number;
            // long.TryParse with default styles accepts an optional sign and surrounding spaces,
            // so "42" and " 42" give 42. Values such as "4.2", "abc", an empty string or null give
            // the unquoted literal NULL.
            return value != null && long.TryParse(value.ToString(), out number) ? number.ToString() : "NULL";
        }
    }
}
