/*
 * Builds SQL text for sales and profit rankings, a color/size ranking for one product, a partner's
 * receivable/payable detail, and the bill-audit workflow (list, count, permission check, submit,
 * process, reverse, and read audit reasons). Each statement runs against the database named by the
 * request's DbName through SQLDBManger.getDbHelper, and the result comes back as a table, a flag
 * or a string. Request values placed inside quotes go through SqlText, and bare numeric ones go
 * through SqlInteger, so a non-integer value raises FormatException before its statement runs.
 * Listing methods send a paging dictionary with a start index parsed from CountNub and a page
 * length of 50. The audit-reason readers find the branch of the bill's audit flow, then the
 * caller's step in it, then pick matching entries from the bill's stored reason text.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using DBUtility.DBManager;
using Model.JsonClass;
using System.Linq;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 将数值参数格式化为SQL整数文本
        /// </summary>
        private static string SqlInteger(object value)
        {
            // Accepts any object: it is first turned into invariant-culture text, so a null value
            // becomes an empty string and fails the parse.
            long number;
            // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " 42"
            // yields "42" and "-7" yields "-7". "4.5", "1e3" and values outside the long range
            // fail.
            if (!long.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                // Throwing here means the value never reaches the SQL text unquoted; callers that
                // catch Exception turn this into a false result.
                throw new FormatException("数值格式不正确");
            }
            // Re-emits the parsed number in canonical invariant form, so the text spliced into SQL
            // contains only an optional minus sign and digits.
            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 销售排行榜
        /// </summary>
        /// <returns></returns>
        public override DataTable SalesRanking(GetSaleTopDataListRootObject json)
        {
            // Only SortID "1" sorts by quantity; any other value, including null, sorts by amount.
            string SortSQL = "";
            string SortID = json.SortID;
            if (SortID == "1")
            {
                SortSQL = " ORDER BY Qty DESC";
            }
            else
            {
                SortSQL = " ORDER BY Total DESC";
            }
            string RetStr = "";
            // Cmode picks the grouping: "p" groups by the product joined through PtypeId, "k" by
            // the Stock row joined through KtypeId, and any other value by the employee joined
            // through EtypeId.
            if (json.Cmode == "p")
            {
                // Quantities and amounts are summed negated, so the stored sign on these lines is
                // flipped for display. TOP 50 is applied after the sort that {0} appends after
                // GROUP BY. Only posted rows (Draft '2', Redold 'F') of the listed voucher types
                // within the inclusive date range count. {3} is the branch condition text built by
                // StrConverToWhereLikes and appended to the WHERE.
                RetStr = string.Format(@"SELECT  TOP 50 SUM(-b.Qty) Qty,SUM(-b.Tax_total) Total,p.TypeID,p.UserCode,p.FullName
                                                        FROM Dlyndx a,DlyData b 
                                                                    LEFT JOIN ptype p ON p.TypeID=b.PtypeId
                                                    WHERE 
                                                        a.Vchcode=b.Vchcode AND a.VchType IN ('11','45','24','12','222','224','100') AND a.Draft='2' AND a.Redold='F'
                                                        AND  a.Date>='{1}' AND a.Date<='{2}'  {3}
                                                    GROUP BY p.TypeId,p.FullName,p.UserCode {0}", SortSQL, SqlText(json.BeginDate), SqlText(json.EndDate), StrConverToWhereLikes("b.BranchId", json.STypeID_));
            }
            else if (json.Cmode == "k")
            {
                // Same filters and sign flip as the product branch, grouped by stock location
                // instead.
                RetStr = string.Format(@"SELECT  TOP 50 SUM(-b.qty) Qty ,SUM(-b.Tax_total) Total,s.FullName,s.UserCode,s.TypeID 
                                                    FROM Dlyndx A,DlyData b 
                                                                LEFT JOIN Stock s ON s.TypeID=b.KtypeId
                                                    WHERE a.Vchcode=b.Vchcode AND a.VchType IN ('11','45','24','12','222','224','100') AND Draft='2' AND a.Redold='F'
                                                            AND a.Date>='{1}'  AND a.Date<='{2}'  {3}
                                                   GROUP  BY s.TypeID,s.UserCode,s.FullName   {0} ", SortSQL, SqlText(json.BeginDate), SqlText(json.EndDate), StrConverToWhereLikes("b.BranchId", json.STypeID_));
            }
            else
            {
                // Fallback grouping by employee; it also covers a null or unexpected Cmode.
                RetStr = string.Format(@"SELECT  TOP 50 SUM(-b.qty) Qty ,SUM(-b.Tax_total) Total,e.FullName,e.UserCode,e.TypeID 
                                                     FROM Dlyndx A,DlyData b 
                                                                    LEFT JOIN Employee e ON e.TypeId=b.EtypeId
                                                    WHERE a.Vchcode=b.Vchcode AND a.VchType IN ('11','45','24','12','222','224','100') AND Draft='2' AND a.Redold='F'
                                                         AND  a.Date>='{1}' AND a.Date<='{2}' {3}
                                                    GROUP  BY e.TypeId,e.FullName,e.UserCode 
                                                                                {0}", SortSQL, SqlText(json.BeginDate), SqlText(json.EndDate), StrConverToWhereLikes("b.BranchId", json.STypeID_));
            }
            // Returns only the first result table of the query.
            return SQLDBManger.getDbHelper(json.DbName).Query(RetStr).Tables[0];
        }

        /// <summary>
        /// 商品盈利排行榜
        /// </summary>
        /// <returns></returns>
        public override DataTable GetSaleProfitRanking(ReqJsonGetSaleProfitRanking json)
        {
            // An unmatched SortParam leaves OrderStr empty, so the page comes back in whatever
            // order the server returns. limitSql collects extra join text that is placed before
            // the WHERE.
            string OrderStr = string.Empty, tj_Type = string.Empty, strsql = string.Empty, limitSql = string.Empty;
            // Built once and appended at the end of the WHERE clause as the branch condition.
            string branchids = StrConverToWhereLikes("B.BranchID", json.BranchIDs);
            // The login "00000" skips the permission lookup and gets no limit joins; every other
            // login adds them.
            if (json.LoginID != "00000")
            {
                // Runs before SNum and BNum are read on the next line, which pass them to
                // GetLimitSqlStr for the branch and the partner column.
                GetUserPower(json.DbName, json.LoginID);
                limitSql += GetLimitSqlStr(SNum, "SNum", "B.BranchID", json.LoginID) + GetLimitSqlStr(BNum, "BNum", "B.BtypeId", json.LoginID);
            }
            // ToUpper makes the match case-insensitive; a null SortParam throws
            // NullReferenceException here.
            switch (json.SortParam.ToUpper())
            {
                case "MLTOTAL":
                    OrderStr = "ORDER BY MlTotal DESC";
                    break;
                case "MLRATIO":
                    OrderStr = "ORDER BY MlRatio DESC";
                    break;
            }
            // Only PTYPE and BTYPE supply the join that defines the alias item, which the SELECT
            // and GROUP BY both use.
            switch (json.InfoType.ToUpper())
            {
                case "PTYPE":
                    tj_Type = "INNER JOIN PType item ON  B.PTypeID = item.TypeID";
                    break;
                case "BTYPE":
                    tj_Type = "INNER JOIN Btype item ON  B.BtypeId = item.TypeID ";
                    break;
            }
            // Amounts come from DlyDataDetail and are negated. For example, BargainTotal -200 and
            // CostTotal -150 give SaleTotal 200, CostTotal 150, MlTotal (-150)-(-200)=50, and
            // MlRatio (200-150)/200*100 = 25.00. When sales sum to 0, the CASE returns 0 to avoid
            // dividing by zero.
            strsql = @"SELECT item.TypeID AS ItemID,item.UserCode AS ItemCode,item.FullName AS ItemName,
	                            SUM(-c.Qty) Qty,SUM(-c.BargainTotal) SaleTotal,SUM(-c.CostTotal) CostTotal,
	                            SUM(c.CostTotal-c.BargainTotal) MlTotal,--((-c.BargainTotal)-(-c.CostTotal))
	                            CASE WHEN SUM(-c.BargainTotal)=0 THEN 0 ELSE
	                            CAST(SUM(-c.BargainTotal + c.CostTotal)/SUM(-c.BargainTotal)*100 AS DECIMAL(18,2)) END MlRatio
                            From Dlyndx A
	                            LEFT JOIN DlyData B ON A.vchcode = B.vchcode 
	                            LEFT JOIN DlyDataDetail C ON  B.Vchcode = C.Vchcode AND B.DlyOrder = C.DlyOrder 
	                            " + tj_Type + @" 
                                   " + limitSql + @"
                            WHERE  A.Date>= '" + SqlText(json.BeginDate) + "' and A.Date<='" + SqlText(json.EndDate) + "' " +
                                        "And  A.vchtype IN (100,11,45,24,12,222,224,172)  AND A.Redold='F' and A.Draft='2'  " + branchids + @"  
                            GROUP BY item.TypeID,item.UserCode,item.FullName " + OrderStr;
            // CountNub must be a numeric string; int.Parse throws on null or non-numeric text
            // before any query is sent.
            Dictionary<string, object> dic = new Dictionary<string, object>() { { "isNeedPaging", true }, { "startIndex", int.Parse(json.CountNub) }, { "pageLength", 50 } };
            // Sql_table receives the unsorted, unpaged SQL plus this dictionary and applies the
            // paging.
            return SQLDBManger.getDbHelper(json.DbName).Sql_table(strsql, dic);
        }

        /// <summary>
        /// 单品款色码销售排行榜
        /// </summary>
        /// <returns></returns>
        public override DataTable GetOnePTypeColorSizeSaleRanking(ReqJsonGetOnePTypeColorSizeSaleRanking json)
        {
            // Called for every login here, including "00000", because the inner query below always
            // adds the SNum and KNum limit joins.
            GetUserPower(json.DbName, json.LoginID);
            // Sums quantity per size and color for the one product given by PTypeID, over all
            // posted rows of the listed voucher types with no date filter. The inner joins drop
            // detail rows whose color or size is missing from Color or Size.
            string SortNameOne = @"SELECT sz.Name SizeName,cl.Name ColorName, SUM(-c.Qty) Qty
                                        From Dlyndx A
                                                    INNER JOIN DlyData B ON A.vchcode = B.vchcode 
                                                    INNER JOIN DlyDataDetail C ON  B.Vchcode = C.Vchcode AND B.DlyOrder = C.DlyOrder 
                                                    INNER JOIN Color cl ON cl.ColorID = c.ColorID
                                                    INNER JOIN Size sz ON sz.SizeId = c.SizeID
                                                    " + GetLimitSqlStr(SNum, "SNum", "B.BranchID", json.LoginID) + GetLimitSqlStr(KNum, "KNum", "B.KtypeId", json.LoginID) + @"
                                        WHERE A.vchtype IN (100,11,45,24,12,222,224)
	                                        AND A.Redold='F' and A.Draft='2' AND b.PtypeId='" + SqlText(json.PTypeID) + @"' 
                                        GROUP BY sz.Name,cl.Name";

            string SortNameTw = string.Empty;
            // The outer query regroups the inner totals. For example, red/S 3 and red/M 2 give
            // "red" 5 under COLOR, "S" 3 and "M" 2 under SIZE, and "red/S" 3 and "red/M" 2 in the
            // default case.
            switch (json.SortParam.ToUpper())
            {
                case "COLOR":
                    {
                        SortNameTw = "SELECT ColorName ItemName,SUM(Qty) SaleQty FROM (" + SortNameOne + ") T1 GROUP BY ColorName ORDER BY SaleQty DESC ";
                    }
                    break;
                case "SIZE":
                    {
                        SortNameTw = "SELECT SizeName ItemName,SUM(Qty) SaleQty FROM (" + SortNameOne + ") T1 GROUP BY SizeName ORDER BY SaleQty DESC ";
                    }
                    break;
                default:
                    {
                        // The default case covers any SortParam other than COLOR or SIZE. It keeps
                        // one row per color/size pair, labeled color and size joined by a slash.
                        SortNameTw = "SELECT ColorName+'/'+SizeName ItemName,Qty SaleQty FROM ( " + SortNameOne + ") T1 ORDER BY T1.Qty DESC ";
                    }
                    break;
            }
            // Paging follows the same scheme as the profit ranking: page length 50, starting at
            // the parsed CountNub.
            Dictionary<string, object> dic = new Dictionary<string, object>() { { "isNeedPaging", true }, { "startIndex", int.Parse(json.CountNub) }, { "pageLength", 50 } };
            return SQLDBManger.getDbHelper(json.DbName).Sql_table(SortNameTw, dic);
        }

        /// <summary>
        /// 单位往来单位
        /// </summary>
        /// <returns></returns>
        public override DataTable GetBTypeARAPTotalDetailList(BTypeARAPTotalDetailList json)
        {
            // SurRed is spliced into all four sub-queries at {3}, so the red-bill choice applies
            // to sales, purchases, income and payments alike.
            string SurRed = "";
            // Only "0" hides red bills; any other value, including null, keeps them.
            if (json.IncludeRedBill == "0")       //不显示红单
            {
                SurRed = "  and  dn.RedWord='F'";
            }
            #region  销售单
            // Lists line items of vouchers for partner BTypeID_ that have a dlya entry under the
            // first listed account id, grouped per bill and product. A Tax_total of -30 goes to
            // AddTotal 30, and +30 goes to RecTotal 30; zero lands in neither. Qty, price and
            // total are cast to VARCHAR(20) so they share a text type with the empty-string
            // literals that the income and payment parts put in these columns.
            string SqlSale = string.Format(@"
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
                                                    AND dn.Vchcode IN (SELECT VchCode FROM dlya WHERE atypeid = '0000100005' and vchtype IN ( 36, 34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 ))
                                                    AND dn.btypeid ='{2}' 
                               )T1  GROUP BY BillID,BillType,BillCode,BillDate,PTypeCode,PTypeName,ETypeCode,ETypeName", SqlText(json.BeginDate), SqlText(json.EndDate), SqlText(json.BTypeID_), SurRed);
            #endregion

            #region  进货
            // Mirrors the sales part column for column, which UNION ALL requires, but selects
            // vouchers that have a dlya entry under the second listed account id.
            string SqlProcureMent = string.Format(@"
                           SELECT BillID,BillType,BillCode,BillDate,PTypeCode,PTypeName,ETypeCode,ETypeName,
                           CAST(CAST(SUM(Qty)AS DECIMAL(18,8)) AS VARCHAR(20)) Qty,
                           CAST(CAST(SUM(price)AS DECIMAL(18,8)) AS VARCHAR(20)) price,
                           CAST(CAST(SUM(total) AS DECIMAL(18,8)) AS VARCHAR(20)) total,
                           SUM(AddTotal) AddTotal,SUM(RecTotal) RecTotal   FROM (	
                                                    SELECT  dn.vchcode BillID,dn.vchtype BillType,dn.Number BillCode,dn.date BillDate,p.UserCode PTypeCode,p.FullName PTypeName,e.UserCode ETypeCode,e.FullName ETypeName,
                                                        b.Qty  Qty,b.price price,b.Tax_total Total,
                                                        CASE WHEN b.Tax_total< 0  THEN  CAST(-1*b.Tax_total AS DECIMAL(18,8))  ELSE 0  END AS  AddTotal,
                                                        CASE WHEN b.Tax_total> 0  THEN  CAST(b.Tax_total AS DECIMAL(18,8))  ELSE 0  END AS RecTotal
                                                    FROM     
                                                        DlyData b  
                                                        --INNER JOIN dlya a ON b.vchcode = a.vchcode  
                                                        INNER JOIN DlyNdx dn ON dn.Vchcode=b.Vchcode
                                                        LEFT JOIN btype c ON dn.btypeid = c.typeid
                                                        LEFT JOIN Employee e ON e.TypeId=dn.EtypeId
                                                        LEFT JOIN Ptype  p ON p.TypeID=b.PtypeId
                                                    WHERE   '{0}' <= b.[date]  AND '{1}' >= b.[date]   {3}
                                                    --AND dn.atypeid = '0000200001'  
                                                    --AND b.vchtype IN ( 34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 )  
                                                    AND dn.Vchcode IN  (SELECT VchCode FROM dlya WHERE atypeid = '0000200001' and vchtype IN ( 36, 34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 ))
                                                   AND dn.btypeid ='{2}'  
                                   )T2  GROUP BY BillID,BillType,BillCode,BillDate,PTypeCode,PTypeName,ETypeCode,ETypeName", SqlText(json.BeginDate), SqlText(json.EndDate), SqlText(json.BTypeID_), SurRed);
            #endregion

            #region 收入
            // Selects account-entry rows (non-empty UsedType) for the partner on vouchers tied to
            // the same account id as the sales part. Rows whose own atypeid is either of the two
            // ids in the CASE have their total negated before the same sign split into AddTotal
            // and RecTotal. Product and quantity columns are empty strings.
            string SqlIncome = string.Format(@"SELECT dn.Vchcode BillID,dn.VchType BillType,dn.Number BillCode,dn.Date BillDate,
			                                                '' PTypeCode,'' PTypeName,e.UserCode ETypeCode,e.FullName ETypeName,'' Qty,'' Price,'' Total,
                                                            CASE WHEN (CASE WHEN a.atypeid = '0000299999' THEN -a.total WHEN ( a.atypeid = '0000200888' ) THEN -a.total ELSE a.total END) < 0
                                                            THEN CAST(-1 * (CASE WHEN a.atypeid = '0000299999' THEN -a.total WHEN ( a.atypeid = '0000200888' ) THEN -a.total ELSE a.total END) AS DECIMAL(18, 8)) ELSE 0  END AddTotal,
                                                            CASE WHEN (CASE WHEN a.atypeid = '0000299999' THEN -a.total WHEN ( a.atypeid = '0000200888' ) THEN -a.total ELSE a.total END) > 0 THEN CAST((CASE WHEN a.atypeid = '0000299999' THEN -a.total WHEN ( a.atypeid = '0000200888' ) THEN -a.total ELSE a.total END) AS DECIMAL(18, 8))  ELSE 0  END RecTotal
			                                            FROM 
			                                                dbo.dlya a 
			                                                INNER JOIN  DlyNdx dn ON a.VchCode=dn.Vchcode
			                                                LEFT JOIN Employee e ON e.TypeId=a.EtypeId
			                                            WHERE  '{0}' <= a.[date]   
			                                            AND '{1}' >= a.[date] {3}  and  a.Vchcode IN  (SELECT VchCode FROM dlya WHERE atypeid = '0000100005' and vchtype IN (36, 34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 ))
		                                                AND  a.UsedType!='' and a.btypeid ='{2}'", SqlText(json.BeginDate), SqlText(json.EndDate), SqlText(json.BTypeID_), SurRed);
            #endregion

            #region 支出
            // Payment rows use the purchase part's account id and split a.Total by sign without
            // any negation. The date range is inclusive on both ends, as in the other three parts.
            string SqlPay = string.Format(@"SELECT dn.Vchcode BillID,dn.VchType BillType,dn.Number BillCode,dn.Date BillDate,
			                                               '' PTypeCode,'' PTypeName, e.UserCode ETypeCode,e.FullName ETypeName,'' Qty,'' Price,'' Total,
                                                            CASE WHEN a.Total< 0  THEN CAST(-1*a.Total AS DECIMAL(18,8)) ELSE 0 END  AddTotal ,
                                                            CASE WHEN a.Total> 0  THEN CAST(a.Total AS DECIMAL(18,8)) ELSE 0 END RecTotal
			                                            FROM 
			                                                dbo.dlya a 
			                                                INNER JOIN  DlyNdx dn ON a.VchCode=dn.Vchcode
			                                                LEFT JOIN Employee e ON e.TypeId=a.EtypeId
			                                            WHERE  '{0}' <= a.[date]  
			                                            AND '{1}' >= a.[date]  {3} and  a.Vchcode IN  (SELECT VchCode FROM dlya WHERE atypeid = '0000200001' and vchtype IN ( 36,34, 6, 28, 11, 45, 12, 13, 100, 101, 222, 224, 24, 66, 4, 26 ))
		                                                AND  a.UsedType!='' and a.btypeid ='{2}'", SqlText(json.BeginDate), SqlText(json.EndDate), SqlText(json.BTypeID_), SurRed);
            #endregion

            // The four parts must keep the same column count and order for UNION ALL; the combined
            // set is wrapped so paging applies to all of it together.
            string SqlUnion = string.Format(@" SELECT  * FROM (
                                                                  {0}   
                                                            UNION ALL  {1} 
                                                            UNION ALL  {2}  UNION ALL  {3} 
                                                                    ) T1  ", SqlSale, SqlProcureMent, SqlIncome, SqlPay);
            Dictionary<string, object> dic = new Dictionary<string, object>() { { "isNeedPaging", true }, { "startIndex", int.Parse(json.CountNub) }, { "pageLength", 50 } };
            return SQLDBManger.getDbHelper(json.DbName).Sql_table(SqlUnion, dic);
        }

        /// <summary>
        /// 获得待审核单据列表
        /// </summary>
        /// <returns></returns>
        public override DataTable GetApprovedBillList(GetApprovedBillList json)
        {
            // IfAudit is spliced bare, so SqlInteger must accept it; the other arguments are
            // passed as N'' strings, and @inputno_Bill is always empty.
            string SqlStr = string.Format(@"
                                    EXEC   Pr_Belrator_AuditingBillReport
                                                @IFAudit_Bill={0},
                                                @szBeginData=N'{1}',
                                                @szEndData=N'{2}',
                                                @vchtype_Bill=N'{3}',
                                                @branchid_Bill=N'{4}',
                                                @inputno_Bill=N'{5}',
                                                @numberid_Bill=N'{6}',
                                                @summary_Bill=N'{7}',
                                                @OperatorID=N'{8}'", SqlInteger(json.IfAudit), SqlText(json.BeginDate), SqlText(json.EndDate), SqlText(json.BillType), SqlText(json.STypeID_), "", SqlText(json.BillCode), SqlText(json.Comment), SqlText(json.UserID_));
            // The stored procedure's output is paged 50 rows at a time, starting at the parsed
            // CountNub.
            Dictionary<string, object> dic = new Dictionary<string, object>() { { "isNeedPaging", true }, { "startIndex", int.Parse(json.CountNub) }, { "pageLength", 50 } };
            return SQLDBManger.getDbHelper(json.DbName).Sql_table(SqlStr, dic);
        }

        /// <summary>
        /// 获得待审核单据总数量
        /// </summary>
        /// <returns></returns>
        public override DataTable GetAuditBillQty(GetAuditBillQty json)
        {
            // The count variant passes empty strings for voucher type, input number and partner.
            // Unlike the list, it does not filter by bill code or comment.
            string SqlStr = string.Format("EXEC [Pr_Belrator_AuditingBillSum] \r\n                                                                @IFAudit_Bill={0},\r\n                                                                @szBeginData=N'{1}',\r\n                                                                @szEndData=N'{2}',\r\n                                                                @vchtype_Bill=N'',\r\n                                                                @branchid_Bill=N'{3}',\r\n                                                                @inputno_Bill=N'{4}',\r\n                                                                @btypeid_Bill=N'',\r\n                                                                @OperatorID=N'{5}'", SqlInteger(json.IfAudit), SqlText(json.BeginDate), SqlText(json.EndDate), SqlText(json.STypeID_), "", SqlText(json.UserID_));
            // Not paged; the caller gets the procedure's table as is.
            return SQLDBManger.getDbHelper(json.DbName).Table_strProc(SqlStr);
        }

        /// <summary>
        /// 判断该用户是否具有审核权
        /// </summary>
        /// <param name="billID"></param>
        /// <param name="BillIndexType">0 1</param> 
        /// <param name="dBName"></param>
        /// <param name="loginID"></param>
        /// <returns></returns>
        public override bool IsUserAudits(string billID, string BillIndexType, string dBName, string loginID)
        {
            // Any failure, including a non-numeric billID rejected by SqlInteger or a database
            // error, is reported as false rather than thrown.
            try
            {
                string Sql = "";
                // Only "1" uses the general bill check; any other value goes to the order check
                // with BillIndexType 0.
                if (BillIndexType == "1")
                {
                    Sql = string.Format(@"EXEC Pr_Belrator_BillAudtingCheckReason 
                                            @vchcode = {0}, --bigint
                                            @BillIndexType = 1, --int
                                            @OperatorID = '{1}'", SqlInteger(billID), SqlText(loginID));
                }
                else
                {
                    Sql = string.Format(@"EXEC PR_Belrator_BillAudtingCheckReason_Order 
                                            @vchcode = {0}, --bigint
                                            @BillIndexType = 0, --int
                                            @OperatorID = '{1}'", SqlInteger(billID), SqlText(loginID));
                }
                DataTable Dt = SQLDBManger.getDbHelper(dBName).Table_strProc(Sql);
                // The caller is considered to have audit rights whenever the check procedure
                // returns at least one row; the row contents are not read.
                return (Dt.Rows.Count > 0 && Dt != null) ? true : false;
            }
            catch (Exception)
            {
                return false;
            }


        }

        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="billID">单据编号</param>
        /// <param name="billTypeID"></param>
        /// <param name="billIndexType">0 订单单 1 其他单据</param>
        /// <param name="loginID">登录用户ID</param>
        /// <param name="dBName"></param>
        /// <returns></returns>
        public override bool SubAudits(string billID, string billTypeID, string billIndexType, string loginID, string dBName)
        {
            // A non-numeric billID or billIndexType, or any database error, yields false instead
            // of an exception.
            try
            {
                // The procedure's return code is captured in @S and selected as the batch's last
                // result set, so it can be read after any sets the procedure itself emits.
                string SqlStr = string.Format(@"DECLARE @S INT
                                                                            EXEC @S=Pr_Belrator_AddDataToAuditingBill 
                                                                            @VchCode = {0}, -- bigint
                                                                            @BillIndexType = {1}, -- int
                                                                            @OperatorETypeID = '{2}'
                                                                            SELECT @S ", SqlInteger(billID), SqlInteger(billIndexType), SqlText(loginID));
                DataSet ds = SQLDBManger.getDbHelper(dBName).Query(SqlStr);
                // Takes the last table because that is where SELECT @S lands, whatever comes
                // before it.
                DataTable dt = ds.Tables[ds.Tables.Count - 1];
                // Only a return code of exactly "0" counts as success; an empty table or any other
                // code gives false.
                return (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "0") ? true : false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 一键审核处理单据
        /// </summary>
        /// <returns></returns>
        public override string BillAuditingDeal(SubmitBillAudit json)
        {
            DbHelperSQL DB = SQLDBManger.getDbHelper(json.DbName);
            // BillNumberID and AuditState must be integers, or SqlInteger throws before the batch
            // is sent; nothing in this method catches that.
            string SqlStr = string.Format(@"
                        DECLARE @count INT 
                        EXEC @count=Pr_Belrator_BillAuditingDeal 
                                 @OperatorID=N'{0}',
                                 @nBillID={1},
                                 @AudStat={2},
                                 @AudExplain=N'{3}',
                                 @BillIndexType=N'{4}'
                        SELECT @count", SqlText(json.UserID_), SqlInteger(json.BillNumberID), SqlInteger(json.AuditState), SqlText(json.AuditExplain), SqlText(json.BillIType));
            // Returns the procedure's raw return code as text and leaves its meaning to the
            // caller; an empty table here throws rather than returning a code.
            return DB.Table_strProc(SqlStr).Rows[0][0].ToString();
        }

        /// <summary>
        /// 反审核单据
        /// </summary>
        /// <returns></returns>
        public override string UnCheckBill(SubmitBillAudit json)
        {
            DbHelperSQL DB = SQLDBManger.getDbHelper(json.DbName);
            // Looks up the branch of the audit flow the bill is attached to; the branch is later
            // passed to the reverse-audit procedure.
            string SqlStr = @"SELECT TOP 1 af.BranchID FROM dbo.AuditingBill ab INNER JOIN 
                                 AuditingFlowSet af ON ab.AuditingID = af.AuditingID  WHERE VchCode='" + SqlText(json.BillNumberID) + "'";
            DataTable dt = DB.Query(SqlStr).Tables[0];
            // A bill with no audit record cannot be reversed, so the generic failure message is
            // returned before any other check.
            if (dt.Rows.Count < 1)
            {
                return "单据反审核失败，请确认后重试！";
            }
            // For these two bill types, a bill already at Draft 4 is reported as awaiting
            // acceptance, and the procedure is not called.
            if (json.BillIType == "218" || json.BillIType == "212")     //采购需要多判断，是否已审核
            {
                string Sql = "SELECT COUNT(*) FROM dbo.DlyNdx WHERE Vchcode='" + SqlText(json.BillNumberID) + "' AND Draft=4";
                if (Convert.ToInt32(DB.GetFirstCell(Sql)) > 0)
                {
                    return "审核过账待验收,无需反审核";
                }
            }
            // BillIType is spliced bare through SqlInteger, so a non-numeric type throws here,
            // after the two lookups above have already run.
            SqlStr = string.Format(@"
                                        DECLARE @count INT    
                                        EXEC @count=Pr_Belrator_UnCheckBill 
                                                 @OperatorId=N'{0}',
                                                 @BillNumberId={1},
                                                 @BillType={2},
                                                 @branchid=N'{3}'
                                        SELECT @count", SqlText(json.UserID_), SqlInteger(json.BillNumberID), SqlInteger(json.BillIType), SqlText(dt.Rows[0]["BranchID"].ToString()));
            // The batch ends with SELECT @count, so the first cell holds the procedure's return
            // code.
            string Ret = DB.Table_strProc(SqlStr).Rows[0][0].ToString();
            string RetStr = string.Empty;
            // The return code is turned into a message; only "0" passes through unchanged, and
            // that is the success value the caller checks for.
            switch (Ret)
            {
                case "0":
                    {
                        RetStr = "0";
                    }
                    break;
                case "-1":
                    {
                        RetStr = "审核不通过，无需反审核！";
                    }
                    break;

                case "-2":
                    {
                        RetStr = "您不是审核人，不能进行反审核！";
                    }
                    break;
                case "-3":
                    {
                        RetStr = "该单据已经过账，不能进行反审核！";
                    }
                    break;
                case "-4":
                    {
                        RetStr = "订单已经被调用过，不能进行反审核！";
                    }
                    break;
                case "-5":
                    {
                        RetStr = "反审核失败，请确认后重试！";
                    }
                    break;
                case "-6":
                    {
                        RetStr = "该种单据没有设置审核，无需进行反审核！";
                    }
                    break;
                case "-7":
                    {
                        RetStr = "该单据没有提交审核，役有审核记录，无需进行反审核！";
                    }
                    break;
                case "-8":
                    {
                        RetStr = "该单隔已经在智能配货中暂存，现在不能进行反审核！";
                    }
                    break;
                case "-9":
                    {
                        RetStr = "重新处理通知数失败！";
                    }
                    break;
                case "-10":
                    {
                        RetStr = "单据存在下游单据，无法反审核";
                    }
                    break;
                case "-11":
                    {
                        RetStr = "委外订单已经被调用过，不能进行反审核！";
                    }
                    break;
                case "-12":
                    {
                        RetStr = "收货检验单已经被调用过，不能进行反审核！";
                    }
                    break;
                case "-13":
                    {
                        RetStr = "由 366Ec 订货生成的订单不能反审核！";
                    }
                    break;
                case "-14":
                    {
                        RetStr = "物料需求单已经被调用过，不能进行反审核！";
                    }
                    break;
                // Any code not listed, such as a new negative value, falls back to the generic
                // failure message.
                default:
                    {
                        RetStr = "单据反审核失败，请确认后重试！";
                    }
                    break;
            }
            return RetStr;
        }

        /// <summary>
        /// 获得单据审批原因
        /// </summary>
        /// <returns></returns>
        public override string GetBillAndits(GetBillAndits json)
        {
            string Ret = "";
            DbHelperSQL DB = SQLDBManger.getDbHelper(json.DbName);

            // As in UnCheckBill, a bill with no audit record stops here, returning the code "-10".
            string SqlStr = string.Format(@"SELECT TOP 1 af.BranchID FROM dbo.AuditingBill ab INNER JOIN 
                                 AuditingFlowSet af ON ab.AuditingID = af.AuditingID  WHERE VchCode='{0}'", SqlText(json.BillNumberID));
            DataTable dt1 = DB.Query(SqlStr).Tables[0];
            if (dt1.Rows.Count < 1)
            {
                return "-10";
            }
            // Finds the caller's step or steps in the enabled flow for this bill type. The branch
            // matches by prefix through LIKE, so a flow set on a parent branch also matches.
            SqlStr = string.Format(@"SELECT FD.AuditingStep,fs.AuditingType FROM  
                                                                AuditingFlowDetail FD LEFT JOIN  AuditingFlowSet FS ON FS.AuditingID=FD.AuditingID
                                                                WHERE  FS.BranchID like'{0}%'  AND fs.IfUse='1' AND FS.BillType='{1}' AND FD.ETypeID='{2}'", SqlText(dt1.Rows[0][0].ToString()), SqlText(json.BillType), SqlText(json.UserID_));
            DataTable dt = DB.Query(SqlStr).Tables[0];

            SqlStr = string.Format(@"SELECT StepReasons FROM  dbo.AuditingBill WHERE VchCode='{0}'", SqlText(json.BillNumberID));
            DataTable dt2 = DB.Query(SqlStr).Tables[0];
            // Reasons are read when the caller has a step in the flow and the bill has a reason
            // row, or when the login is "00000". If neither holds, the method returns an empty
            // string.
            if ((dt.Rows.Count > 0 && dt != null && dt2.Rows.Count > 0 && dt2 != null) || (json.UserID_ == "00000" && dt2 != null))
            {
                string BillReason = "";
                // The login "00000" always reads step "0". Otherwise the first step row returned
                // for the caller is used.
                string Step = json.UserID_ == "00000" ? "0" : dt.Rows[0]["AuditingStep"].ToString();
                // StepReasons holds records split by 'и', each with the step before 'ж' and the
                // reason after it. For example, "1жAи2жBи1жC" with step "1" gives "A;C;".
                foreach (string item in dt2.Rows[0][0].ToString().Split(new char[] { 'и' }))
                {
                    string[] items = item.Split(new char[] { 'ж' });
                    if (items[0] == Step)
                    {
                        BillReason += items[1] + ";";
                    }
                }
                Ret = BillReason;
            }
            return Ret;
        }

        /// <summary>
        /// 获得单据审核原因
        /// </summary>
        /// <returns></returns>
        public override string GetBillAuditReason(GetBillAuditReason json)
        {
            string ret = "";
            DbHelperSQL DB = SQLDBManger.getDbHelper(json.DbName);
            // Same branch lookup as GetBillAndits; "-10" means the bill has no audit record.
            string SqlStr = string.Format(@"SELECT TOP 1 af.BranchID FROM dbo.AuditingBill ab INNER JOIN 
                                 AuditingFlowSet af ON ab.AuditingID = af.AuditingID  WHERE VchCode='{0}'", SqlText(json.BillID));
            DataTable dt1 = DB.Query(SqlStr).Tables[0];
            if (dt1.Rows.Count < 1)
            {
                return "-10";
            }
            // Same step lookup as GetBillAndits, keyed on GraspUserID; this version also reads
            // AuditingType.
            string stepsql = string.Format(@"SELECT FD.AuditingStep,fs.AuditingType FROM  
                                                                AuditingFlowDetail FD LEFT JOIN  AuditingFlowSet FS ON FS.AuditingID=FD.AuditingID
                                                                WHERE  FS.BranchID like'{0}%'  AND fs.IfUse='1' AND FS.BillType='{1}' AND FD.ETypeID='{2}'", SqlText(dt1.Rows[0][0].ToString()), SqlText(json.BillType), SqlText(json.GraspUserID));
            DataTable dt = DB.Query(stepsql).Tables[0];
            // ISNULL keeps both columns as strings, so the empty checks and splits below never see
            // DBNull.
            string detailsql = string.Format(@"SELECT ISNULL(StepReasons,'') AS StepReasons,ISNULL(BillDetail,'') AS BillDetail FROM  dbo.AuditingBill WHERE VchCode='{0}'", SqlText(json.BillID));
            DataTable dt2 = DB.Query(detailsql).Tables[0];
            if ((dt.Rows.Count > 0 && dt != null && dt2.Rows.Count > 0 && dt2 != null) || (json.GraspUserID == "00000" && dt2 != null))
            {
                string BillReason = "";
                string oIsVerify = "0";
                // The code is mapped to a label: "0" special, "1" sequential, "2" any, and
                // anything else countersign. The login "00000" is treated as type "0".
                string Type = json.GraspUserID == "00000" ? "0" : dt.Rows[0]["AuditingType"].ToString();                     //审核类型
                switch (Type)
                {
                    case "0":
                        Type = "特别审核";
                        break;
                    case "1":
                        Type = "顺序审核";
                        break;
                    case "2":
                        Type = "任意审核";
                        break;
                    default:
                        Type = "会签审核";
                        break;
                }
                string Step = json.GraspUserID == "00000" ? "0" : dt.Rows[0]["AuditingStep"].ToString();
                // Runs after the switch, because Type now holds the label rather than the code.
                // Only sequential flows for a login other than "00000" move the step forward.
                if (Type == "顺序审核" && json.GraspUserID != "00000")
                {
                    var BillDetail = dt2.Rows[0]["BillDetail"].ToString();
                    if (!string.IsNullOrWhiteSpace(BillDetail))
                    {
                        // BillDetail uses the same record and field separators as StepReasons. If
                        // the text ends with a record separator, the last element is empty, so
                        // Length - 2 picks the last complete record, and its seventh field is read
                        // as a step number.
                        var Details = BillDetail.Split(new char[] { 'и' });
                        var detail = Details[Details.Length - 2].Split(new char[] { 'ж' });
                        // Keeps the caller's step rows that come after that recorded step; the
                        // first one in returned order becomes the step whose reasons are shown.
                        // For example, caller steps 1 and 3 with a recorded step of 1 give step 3.
                        List<DataRow> dr = dt.AsEnumerable().Where(T => Convert.ToInt32(T["AuditingStep"]) > Convert.ToInt32(detail[6])).ToList();
                        if (dr.Count > 0)
                        {
                            Step = dr[0]["AuditingStep"].ToString();
                        }
                    }
                }
                // Collects the reasons recorded for the chosen step, using the same record and
                // field split as GetBillAndits.
                foreach (string item in dt2.Rows[0]["StepReasons"].ToString().Split(new char[] { 'и' }))
                {
                    string[] items = item.Split(new char[] { 'ж' });
                    if (items[0] == Step)
                    {
                        // A reason mentioning the in/out-stock check sets the second output field
                        // to "1".
                        if (items[1].Contains("出入库校验"))
                        {
                            oIsVerify = "1";
                        }
                        BillReason += items[1] + ";";
                    }
                }
                // The result is three comma-joined parts: type label, verify flag ("0" or "1"),
                // and the reasons, each ending in ";". It is empty when the caller has no step and
                // is not "00000".
                ret = Type + "," + oIsVerify + "," + BillReason;
            }
            return ret;
        }
    }
}
