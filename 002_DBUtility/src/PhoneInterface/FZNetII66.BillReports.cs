/*
 * Builds SQL Server queries for a bill-report interface and returns their results as DataTables.
 * GetBillReportOfBillList picks one inner SELECT by business kind (notices, transfer checks,
 * posted or draft sales bills, orders) and grows a shared WHERE string for it. It wraps that
 * SELECT in an outer query that joins names and codes for branches, customers, warehouses,
 * departments and employees plus an audit state, then reads it one page of 50 rows at a time.
 * GetBillReportOfBillHead repeats the inner/outer shape for a single bill ID, adds contact and
 * member-card columns and does not page. GetBillHeadPayInfo picks an account-line table from the
 * bill type and lists a bill's payment accounts; all three pass most user values through SqlText
 * before splicing them into the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 非账无盘
    /// </summary>
    partial class FZNetII66 : BasePhoneInterface
    {
        #region 获取单据列表报表

        /// <summary>
        /// Returns one page of bill-list rows for the filters in json. The local lambda builds the
        /// full SQL text and the paged read at the end executes it, so every filter decision
        /// happens while the string is assembled.
        /// </summary>
        public override DataTable GetBillReportOfBillList(Model.JsonClass.ReqJsonGetBillReportOfBillList json)
        {
            // Runs with the same database name and login that the query below is built and
            // executed with, before any SQL is assembled.
            GetUserPower(json.DbName, json.LoginID);

            //获得表头SQLStr方法
            Func<Model.JsonClass.ReqJsonGetBillReportOfBillList, string> getDataHeadTableStr = (s) =>
            {
                //仓库是否为剔除项
                string WareHouseIn = "211,221,223,226,222,225,230,235,236";

                #region 拆分查询语句，增加查询效率

                // Exactly one switch branch below fills SqlStr with the inner SELECT, and the
                // outer wrapper later nests that text as a derived table named T.
                string SqlStr = string.Empty;

                #region 初始化where条件

                // Both ends of the bill-date range are inclusive. The lambda reads dates and bill
                // type from s, which is the same object as json here, so mixing s and json changes
                // nothing.
                string strWhere = " And a.Date>='" + SqlText(s.BeginDate) + "' and a.Date<='" + SqlText(s.EndDate) + "'  ";


                if (!string.IsNullOrWhiteSpace(s.BillType))
                {
                    // Turns a comma list into a quoted SQL IN list; for example "Sale,Buy" becomes
                    // 'Sale','Buy', and these names are mapped to numeric bill types through
                    // Belrator_BillNameGrasp.
                    string GetBillType = "'" + SqlText(s.BillType).Replace(",", "','") + "'";
                    strWhere += " and  a.vchtype IN (SELECT BillTypeID FROM dbo.Belrator_BillNameGrasp WHERE BillType IN (" + GetBillType + "))  ";
                }
                else
                {
                    // With no bill type requested, the list falls back to every bill type whose
                    // name the login has BillQuery=1 for in Belrator_UserLimitMain.
                    strWhere += string.Format(@" and  a.vchtype IN (
                                    SELECT BillTypeID FROM dbo.Belrator_BillNameGrasp WHERE BillType IN
                                        (SELECT LimitID FROM dbo.Belrator_UserLimitMain
                                                WHERE LoginID='{0}' AND BillQuery=1 ) )  ", SqlText(json.LoginID));
                }

                // The arrival-date filter is applied only when both ends are given; a single end
                // on its own is ignored.
                if (!string.IsNullOrWhiteSpace(json.ArriveBeginDate)
                            && !string.IsNullOrWhiteSpace(json.ArriveEndDate))
                {
                    strWhere += " and a.todate>='" + SqlText(json.ArriveBeginDate)
                     + "' and a.todate<='" + SqlText(json.ArriveEndDate) + "'";
                }

                // Warehouse, employee and department use prefix matches, while bill number,
                // comment/summary and customer use contains matches. An empty filter value becomes
                // LIKE '%' or '%%', which passes any non-null value but still drops rows whose
                // column is NULL. For the vchtypes in WareHouseIn the warehouse match tests
                // KtypeId2 instead of KtypeID.
                strWhere += @"and  ( CASE WHEN a.VchType IN (" + WareHouseIn + @")  THEN a.KtypeId2 ELSE a.KtypeID END) like '" + SqlText(json.KTypeID) + @"%'  and a.etypeid like '" + SqlText(json.ETypeID) + @"%'  AND a.Dtypeid like '" + SqlText(json.DTypeID) + @"%'
                                    and a.Number like '%" + SqlText(json.BillCode) + @"%'   and  (a.comment like  '%" + SqlText(json.Comment) + @"%'   or  a.Summary like '%" + SqlText(json.Comment) + @"%' )
                                    and a.btypeid  like '%" + SqlText(json.BTypeID) + @"%'  ";

                #endregion

                // Every branch must expose BillID, BillTypeID, SourceVchType, STypeID, BtypeID,
                // KtypeID, KTypeIDIn, DtypeID, EtypeId and GraspUserID, because the outer wrapper
                // joins on those names.
                switch (json.Business)
                {
                    case "NoticeBill":
                        #region 出通知单
                        string strSqlStr2 = "";
                        if (!string.IsNullOrWhiteSpace(json.STypeID))
                        {
                            // The branch filter accepts a match on either BranchId or BranchId2.
                            // The first StrConverToWhereLikes call gets an empty connector and the
                            // second gets "OR", and the whole group is wrapped in parentheses so
                            // it stays a single AND term.
                            strWhere += @" AND ( " + StrConverToWhereLikes("", @"a.BranchId", json.STypeID) + StrConverToWhereLikes("OR", @"a.BranchId2", json.STypeID) + @" ) ";
                        }
                        if (!string.IsNullOrWhiteSpace(json.OrderState) && json.OrderState != "0")
                        {
                            // The dly alias comes from the LEFT JOIN in the SELECT below.
                            // OrderState "1" keeps notices that no posted DlyNdx bill points back
                            // to (IS NULL), and any other non-zero value keeps those that are
                            // already referenced.
                            strWhere += @" and dly.SourceBillID IS  " + (json.OrderState == "1" ? "" : " Not ") + " NULL ";
                        }
                        if (!string.IsNullOrEmpty(json.PTypeID))
                        {
                            // The subquery reuses the alias a for its own DlyNdxNtf rows, so every
                            // a.-prefixed condition already in strWhere applies inside it too. It
                            // keeps notices that have at least one DlyNtf detail row whose product
                            // ID starts with PTypeID.
                            strSqlStr2 = @" and  a.vchcode in ( Select a.Vchcode from DlyNdxNtf a,DlyNtf b Where a.Vchcode=b.Vchcode and b.PtypeId like '" + SqlText(json.PTypeID) + @"%' " + strWhere + "  )";
                        }
                        // Bill totals are summed from DlyNtf Tax_Total per Vchcode through an
                        // INNER JOIN, so a notice with no detail rows drops out of the list. An
                        // OgnVchCode of '0' is shown as an empty source ID. OrderState is 2 when
                        // some DlyNdx row with Redold='F' has this notice's VchCode as its
                        // OgnVchCode, and 1 otherwise.
                        SqlStr = "SELECT '' DispatchUserID,'' DispatchUserName,'' CheckUserName,'' CheckUserID,SourceVchType,BillSource SourceBillCode,CASE WHEN OgnVchCode ='0' THEN '' ELSE OgnVchCode END SourceBillID,\r\n                                            a.Vchcode BillID,VchType BillTypeID,Number BillCode,Date BillDate,ToDate ArriveDate,\r\n\t                                        InputNo GraspUserID,BranchId STypeID,BtypeID,KtypeID,KtypeId2 KTypeIDIn,DtypeID,EtypeId,Qty BillQty,ISNULL(BillTotal,0) BillTotal,'' CheckState,\r\n                                            Summary Comment,Comment Explain,1 AccountState,CASE WHEN dly.SOURCEBILLID IS NOT NULL THEN 2 ELSE 1 END  OrderState\r\n\t                                    FROM DlyNdxNtf a\r\n\t                                    INNER JOIN (SELECT SUM(Tax_Total) BillTotal,Vchcode BillID FROM DlyNtf  GROUP BY Vchcode )T ON t.BillID=a.Vchcode\r\n                                        LEFT JOIN (SELECT DISTINCT CAST(OgnVchCode AS BIGINT) SourceBillID From DlyNdx WHERE Redold ='F' AND OgnVchCode<>'0') dly on dly.SourceBillID = a.VchCode\r\n                                        Where 1=1 " + strWhere + strSqlStr2;
                        #endregion
                        break;
                    case "CheckBill":
                        #region 调拨检单相关
                        string strSqlStr3 = "";
                        if (!string.IsNullOrEmpty(json.PTypeID))
                        {
                            // This product subquery is built before the check-state, branch,
                            // check-date and inbound-warehouse filters are appended, so only the
                            // common filters narrow it. Its vchtype list is wider than the outer
                            // query's 230/235/236.
                            strSqlStr3 = @" and  a.vchcode in ( Select a.Vchcode from DlyNdx a,bakdly b Where a.Vchcode=b.Vchcode and a.vchtype in (235,236,230,232,224) and b.PtypeId like '" + SqlText(json.PTypeID) + @"%' " + strWhere + "  )";
                        }
                        // CheckState "0" adds no filter and "2" keeps Draft='2'. Any other value
                        // keeps Draft='4', plus vchtype 230 rows still at Draft='1'.
                        strWhere += json.CheckState == "0" ? "" :
                          (json.CheckState == "2" ? "  and a.Draft='2' " : " and ( a.Draft='4'  or (a.Draft='1' and a.VchType='230')) ");
                        if (!string.IsNullOrWhiteSpace(json.STypeID))
                        {
                            // Here the outbound branch filter tests BranchId2, and the inbound
                            // filter below tests BranchId. Both use the two-argument
                            // StrConverToWhereLikes overload rather than the OR pair used in the
                            // other branches.
                            strWhere += StrConverToWhereLikes(" a.BranchId2", json.STypeID);
                        }
                        if (!string.IsNullOrWhiteSpace(json.STypeIDIn))
                        {
                            strWhere += StrConverToWhereLikes(" a.BranchId", json.STypeIDIn);
                        }
                        // A CheckDate of "无" counts as no filter. With an end date the filter is
                        // an inclusive range, and without one it is an exact match on checkdate.
                        if (!string.IsNullOrWhiteSpace(json.CheckDate) && json.CheckDate != "无")
                        {
                            if (!string.IsNullOrWhiteSpace(json.CheckEndDate))
                            {
                                strWhere += " and a.checkdate >= '" + SqlText(json.CheckDate) + "' AND a.checkdate<='" + SqlText(json.CheckEndDate) + "'";
                            }
                            else
                            {
                                strWhere += " and a.checkdate = '" + SqlText(json.CheckDate) + "'";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(json.KTypeIDIn))
                        {
                            // Mirrors how the KTypeIDIn output column is chosen below: for
                            // WareHouseIn types the inbound warehouse is KtypeID, otherwise
                            // KtypeId2, and it must match exactly rather than by prefix.
                            strWhere += " and ( CASE WHEN VchType IN (" + WareHouseIn + @")  THEN a.KtypeID ELSE a.KtypeId2  END) = '" + SqlText(json.KTypeIDIn) + "'";
                        }
                        // For type 230, CheckState is 2 when Draft=2 and 1 otherwise; for 235/236
                        // it is 1 when Draft=4 and 2 otherwise. AccountState is 1 only for
                        // Draft=2. The warehouse permission is applied here to the raw a.KtypeID,
                        // which is why the outer wrapper skips its own KNum check for CheckBill:
                        // the outer T.KtypeID holds the swapped KtypeId2 for these types.
                        SqlStr = @" SELECT InputNO1 DispatchUserID,ISNULL(DispatchUserName,'') DispatchUserName,InputNO2 CheckUserID,ISNULL(CheckUserName,'') CheckUserName,
                                                SourceVchType,BillSource SourceBillCode,CASE WHEN OgnVchCode ='0' THEN '' ELSE OgnVchCode END SourceBillID,
                                                Vchcode BillID,VchType BillTypeID,Number BillCode,Date BillDate,'' ArriveDate,
                                                CASE WHEN VchType IN (" + WareHouseIn + @")  THEN a.BranchId2 ELSE a.BranchId END STypeID,
                                                CASE WHEN VchType IN (" + WareHouseIn + @")  THEN a.KtypeId2 ELSE KtypeID END KtypeID,
                                                CASE WHEN VchType IN (" + WareHouseIn + @")  THEN KtypeID ELSE a.KtypeId2  END KTypeIDIn,
	                                            InputNo GraspUserID,BtypeID,DtypeID,EtypeId,Qty BillQty,Total BillTotal,CASE WHEN VchType=230 THEN CASE WHEN Draft=2 THEN 2 ELSE 1 END  ELSE CASE WHEN Draft=4 THEN 1 ELSE 2 END  END 
                                                CheckState,Summary Comment,Comment Explain,CASE WHEN Draft=2 THEN 1 ELSE 0 END  AccountState,2 OrderState
	                                    FROM  DlyNdx a
                                                    LEFT JOIN (SELECT TypeId,FullName DispatchUserName FROM  dbo.Employee) T1 ON T1.TypeId=a.InputNO1
                                                    LEFT JOIN (SELECT TypeId,FullName CheckUserName FROM  dbo.Employee) T2 ON T2.TypeId=a.InputNO2
	                                    WHERE VchType IN (230,235,236) " + strWhere + strSqlStr3
                         //仓库过滤
                         + GetLimitSqlStr("a.KtypeID", "KNum", json.LoginID);
                        #endregion
                        break;
                    case "AccountBill":
                    case "DraftBill":
                        #region 销售（零售）单相关
                        // AccountBill keeps Draft='2' and DraftBill keeps Draft='1'. This is
                        // appended before the product subquery is built, so that subquery inherits
                        // it.
                        strWhere = strWhere + @" and a.Draft='" + (json.Business == "AccountBill" ? "2" : "1") + "'";
                        if (!string.IsNullOrWhiteSpace(json.STypeID))
                        {
                            strWhere += @" AND ( " + StrConverToWhereLikes("", @"a.BranchId", json.STypeID) + StrConverToWhereLikes("OR", @"a.BranchId2", json.STypeID) + @" ) ";
                        }
                        string strSqlStr1 = "";
                        if (!string.IsNullOrEmpty(json.PTypeID))
                        {
                            // Keeps bills having at least one Allbilldata detail line whose
                            // product ID starts with PTypeID. The inner alias a again lets the
                            // accumulated strWhere apply to the subquery.
                            strSqlStr1 = @" AND  a.vchcode IN ( SELECT a.Vchcode from DlyNdx a,Allbilldata b WHERE a.Vchcode=b.Vchcode and b.PtypeId like '" + SqlText(json.PTypeID) + @"%' " + strWhere + "  )";
                        }
                        // Transfer/check types 230, 232, 235 and 236 are excluded, and only rows
                        // with Redold='F' are read. Vchtype 17 joins the warehouse swap but not
                        // the branch swap; for example, a type-17 row reports a.KtypeId2 as
                        // KtypeID and KtypeID as KTypeIDIn while keeping BranchId as STypeID.
                        // AccountState is the literal 1 or 0 chosen from Business.
                        SqlStr = @"SELECT InputNO1 DispatchUserID,InputNO2 CheckUserID,SourceVchType,BillSource SourceBillCode,CASE WHEN OgnVchCode ='0' THEN '' ELSE OgnVchCode END SourceBillID,
                                                a.Vchcode BillID,VchType BillTypeID,Number BillCode,Date BillDate,'' ArriveDate,
                                                CASE WHEN VchType IN (" + WareHouseIn + @")  THEN a.BranchId2 ELSE a.BranchId END STypeID,
                                                CASE WHEN VchType IN (" + WareHouseIn + @",17)  THEN a.KtypeId2 ELSE KtypeID END KtypeID,
                                                CASE WHEN VchType IN (" + WareHouseIn + @",17)  THEN KtypeID ELSE a.KtypeId2 END KTypeIDIn,
                                                InputNo GraspUserID,BtypeID,DtypeID,EtypeId,Qty BillQty,ISNULL(Total,0) BillTotal,'' CheckState,
                                                Summary Comment,Comment Explain," + (json.Business == "AccountBill" ? "1" : "0") + @" AccountState,'2' OrderState
                                        FROM dbo.DlyNdx a
                                        WHERE 1=1 and a.VchType not in (232,230,235,236)  AND a.Redold = 'F' " + strWhere + strSqlStr1;
                        #endregion
                        break;
                    case "OrderBill":
                        #region 订单相关

                        string strSqlStr = "";

                        if (!string.IsNullOrWhiteSpace(json.STypeID))
                        {
                            strWhere += @" AND ( " + StrConverToWhereLikes("", @"a.BranchId", json.STypeID) + StrConverToWhereLikes("OR", @"a.BranchId2", json.STypeID) + @" ) ";
                        }

                        if (!string.IsNullOrWhiteSpace(json.OrderState) && json.OrderState != "0")
                        {
                            // OrderState "1" keeps open orders (IsOver=0) and other non-zero
                            // values keep finished ones. The output OrderState below uses the same
                            // split, 1 for IsOver=0 and 2 otherwise.
                            strWhere += @" AND a.IsOver =" + (json.OrderState == "1" ? "0" : "1");
                        }

                        if (!string.IsNullOrEmpty(json.PTypeID))
                        {
                            // Matches order detail rows in BakDlyOrder by product-ID prefix, and
                            // reuses the alias a so the branch and IsOver filters added above also
                            // apply inside the subquery.
                            strSqlStr = @" AND  a.vchcode in ( SELECT a.Vchcode FROM DlyNdxOrder a,BakDlyOrder b Where a.Vchcode=b.Vchcode and b.PtypeId like '" + SqlText(json.PTypeID) + @"%' " + strWhere + "  )";
                        }

                        // Unlike the notice branch, order totals come through a LEFT JOIN, so an
                        // order with no BakDlyOrder rows is kept with BillTotal 0 through ISNULL.
                        SqlStr = "SELECT '' DispatchUserID,'' DispatchUserName,'' CheckUserName,'' CheckUserID,SourceVchType,BillSource SourceBillCode,CASE WHEN OgnVchCode ='0' THEN '' ELSE OgnVchCode END SourceBillID,\r\n                                            a.Vchcode BillID,VchType BillTypeID,Number BillCode,Date BillDate,a.ToDate ArriveDate,\r\n                                            CASE WHEN VchType IN (" + WareHouseIn + ")  THEN a.KtypeId2 ELSE KtypeID END KtypeID,\r\n                                            CASE WHEN VchType IN (" + WareHouseIn + ")  THEN KtypeID ELSE a.KtypeId2 END KTypeIDIn,\r\n                                            CASE WHEN VchType IN (" + WareHouseIn + ")  THEN a.BranchId2 ELSE a.BranchId END STypeID,\r\n\t                                        InputNo GraspUserID, BtypeID,DtypeID,EtypeId,Qty BillQty,ISNULL(t.BillTotal,0) BillTotal,'' CheckState,\r\n\t                                        Summary Comment,Comment Explain,1 AccountState,case when a.IsOver=0 then 1 else 2 end OrderState\r\n                                        FROM dbo.DlyNdxOrder a \r\n                                                LEFT JOIN (SELECT SUM(Tax_Total) BillTotal,Vchcode BillID FROM dbo.BakDlyOrder GROUP BY Vchcode )T ON t.BillID=a.Vchcode\r\n                                        WHERE 1=1 " + strWhere + strSqlStr;

                        #endregion
                        break;
                }

                #endregion

                #region 获取表头数据

                // Joins display names and codes onto the inner rows, with ISNULL turning missing
                // lookups into empty strings. AuditState is '0' with no AuditingBill row, '1' when
                // IfAudit=0 and '2' otherwise. Customer and branch permission filters always
                // apply, and the warehouse filter applies for every business kind except
                // CheckBill, whose inner query already filtered on the raw warehouse column.
                SqlStr =
                         @"SELECT t.*,
                                ISNULL(br.FullName,'') STypeName,ISNULL(br.UserCode,'') STypeCode,
                                ISNULL(bt.FullName,'') BTypeName,ISNULL(bt.UserCode,'') BTypeCode,
                                ISNULL(st.FullName,'') KTypeName,ISNULL(st.UserCode,'') KTypeCode,
                                ISNULL(stIn.FullName,'') KTypeNameIn,ISNULL(stIn.UserCode,'') KTypeCodeIn,
                                ISNULL(dp.FullName,'') DTypeName,ISNULL(dp.UserCode,'') DTypeCode,
                                ISNULL(el.FullName,'') ETypeName,ISNULL(el.UserCode,'') ETypeCode,
                                ISNULL(el2.FullName,'') GraspUserName,wbg.BillName BillName,wbg.BillType,
                                wbg2.BillName  SourceBillName,wbg2.BillType SourceBillType
                                ,CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState
                            FROM (" + SqlStr + @" )  T
                                LEFT JOIN Branch br ON br.BranchID=t.STypeID
                                LEFT JOIN Btype bt ON bt.TypeId=t.BtypeID
                                LEFT JOIN Stock st ON st.TypeId=t.KtypeID
                                LEFT JOIN Stock stIn ON stIn.TypeId=t.KTypeIDIn
                                LEFT JOIN Department dp ON dp.TypeId=t.DtypeID
                                LEFT JOIN Employee el ON el.TypeId=t.EtypeId
                                LEFT JOIN AuditingBill ab on ab.VchCode=T.BillID
                                LEFT JOIN VchType vc on vc.Vchtype=T.BillTypeID
                                LEFT JOIN Employee el2 ON el2.TypeId=t.GraspUserID
                                LEFT JOIN Belrator_BillNameGrasp wbg on wbg.BillTypeID=T.BillTypeID
                                LEFT JOIN Belrator_BillNameGrasp wbg2 on wbg2.BillTypeID=T.SourceVchType
                            WHERE 1=1  " + GetLimitSqlStr("T.BtypeID", "BNum", json.LoginID) +
                          (json.Business == "CheckBill" ? "" : GetLimitSqlStr("T.KtypeID", "KNum", json.LoginID))
                          + GetLimitSqlStr("T.STypeID", "SNum", json.LoginID);//业务局数据权限加门店权限

                // The lambda only produces text; execution and paging happen in the caller.
                return SqlStr;

                #endregion

            };

            //获取表头数据
            System.Data.DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName).Sql_table(getDataHeadTableStr(json), new Dictionary<string, object>()
                    {
                        { "isNeedPaging", true},
                        { "startIndex", Convert.ToInt32(json.CountNub)},
                        { "pageLength", 50}
                    });

            // dt holds a single page: Sql_table receives isNeedPaging, a start index taken from
            // CountNub and a fixed page length of 50, so the caller advances CountNub to fetch
            // further pages.
            return dt;
        }
        #endregion

        #region 获取单据支付详情
        /// <summary>
        /// 获取单据支付详情
        /// </summary>
        public override DataTable GetBillHeadPayInfo(string billtype, string IsBusiness, string billID, string dbName)
        {
            // Table names the per-bill account-line table to read. Each case that falls through to
            // the query sets it, and the other cases return early.
            string Table = string.Empty;

            // The default keeps UsedType 1 or 2. The string ends in "and" because it is spliced
            // into the WHERE clause just before the AtypeId exclusions.
            string strUsedType = @"  (a.UsedType='2' or a.UsedType='1' ) and ";

            // Bill types are grouped by the account-line table that stores them; several names
            // share one table.
            switch (billtype)
            {
                case "SaleOrder":
                case "Sale":
                case "SaleBackChange":
                case "SaleBack":
                    Table = "SalebillA";
                    break;
                case "Retail"://小票
                case "ShopRetail":
                    Table = "RetailBillA";
                    break;
                case "Buy":
                case "BuyOrder":
                case "BuyBack":
                    Table = "BuyBillA";
                    break;
                case "DistinctSendCheck":
                case "JoinPick":
                case "SameSendCheck":
                case "DistinctPick":
                case "SamePick":
                    Table = "SendBillA";
                    break;

                case "SameMove":
                    Table = "StockBillA";
                    break;
                case "Voucher":
                    Table = "MoneyBillA";
                    break;

                // Collection and payment bills, like any unlisted bill type, yield an empty
                // DataTable with no columns instead of running a query.
                case "CollectionBill":
                case "PayBill":
                    return new DataTable();
                case "CashBill":
                case "MoneyBill":
                case "FixedAssetsBuy":
                case "FixedAssetsSell":
                    Table = "MoneyBillA";
                    // Money-type bills read MoneyBillA like Voucher, but keep only UsedType 2.
                    strUsedType = " a.UsedType='2' and ";
                    break;
                default:
                    return new DataTable();

            }

            string strReplacr = "";

            // For draft bills, only lines with VipCardID=0 are kept. The fragment starts with
            // "and" because it is appended after the last WHERE condition.
            if (IsBusiness == "DraftBill")
            {
                strReplacr = " and VipCardID=0 ";
            }

            // PayTotal keeps its sign for vchtype 12 or 100 and is made absolute for every other
            // vchtype. PayType is '3', '2' or '1' for three specific account TypeIDs and '0' for
            // the rest. Zero totals and a fixed set of account IDs are excluded, and DISTINCT
            // removes duplicate account rows for the same bill.
            string SqlStr2 = string.Format(@"Select DISTINCT '' Comment,a.AtypeId PayID, CASE WHEN ( a.vchtype = '12'OR a.vchtype = '100' ) THEN 
                                                                    CAST(a.Total AS DECIMAL(20, 8)) ELSE ABS(CAST(a.Total AS DECIMAL(20, 8))) END  PayTotal, b.fullname PayName,
                                                                    CASE WHEN  TypeID='0000299999'  THEN '3'  WHEN b.TypeID='0000100888' THEN '2'  WHEN b.TypeID='0000200888' THEN '1'   ELSE  '0' END as PayType
                                                                FROM {0} a,atype b 
                                                                WHERE  a.BranchId=b.BranchID AND a.Atypeid=b.typeid and vchcode='{1}'  AND  {2} 
                                                                    AtypeId<>'0000100001' AND a.Total<>'0'  AND AtypeId<>'0000300001'
                                                                    AND AtypeId<>'0000100005' AND AtypeId<>'0000400001' AND 
                                                                    AtypeId<>'0000200001'  AND AtypeId<>'000030000200004' {3}",
                                                                        Table,
                                                                            SqlText(billID),
                                                                            strUsedType,
                                                                            strReplacr);

            // Returns the first result table from the plain, unpaged query.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(dbName).Query(SqlStr2).Tables[0];
        }
        #endregion

        #region 获取单据列表表头报表
        /// <summary>
        /// Returns the header row of a single bill, chosen by json.BillID, for the given business
        /// kind. It uses the same inner-SELECT-then-wrapper layout as the list report, but applies
        /// no date, permission or paging filters.
        /// </summary>
        public override DataTable GetBillReportOfBillHead(Model.JsonClass.ReqJsonGetBillReportOfBillHead json)
        {
            //仓库是否为剔除项
            string WareHouseIn = "211,221,223,226,222,225,230,235,236";

            List<string> ListBillName = new List<string>();

            ListBillName.Add(@"CollectionBill");
            ListBillName.Add(@"PayBill");
            ListBillName.Add(@"MoneyBill");
            ListBillName.Add(@"CashBill");
            ListBillName.Add(@"Voucher");
            ListBillName.Add(@"FixedAssetsBuy");
            ListBillName.Add(@"FixedAssetsSell");
            string SqlStr = "";
            // Each branch selects a single bill by Vchcode. Every branch must expose the columns
            // the wrapper joins on, including VipCardID and STypeIDIn, which the list query does
            // not need.
            switch (json.Business)
            {
                // OrderUsed and OrderState both derive from whether some DlyNdx row with
                // Redold='F' references this notice through OgnVchCode. Bill totals come from an
                // INNER JOIN on summed DlyNtf Tax_Total, so a notice with no detail rows returns
                // no header row.
                case "NoticeBill":
                    //VIPCardID 为会员ID
                    #region 出通知单
                    SqlStr = "SELECT a.PHID PHType,a.VipCardID,a.Vchcode BillID,a.SourceVchType,a.OgnVchCode SourceBillID,a.VchType BillTypeID,Number BillCode,Date BillDate,'' ArriveDate,\r\n\t\t                                    InputNo GraspUserID,a.BranchId STypeID,a.BranchId2 STypeIDIn,BtypeID,KtypeID,KtypeId2 KTypeIDIn,0 PreferentialTotal,DtypeID,EtypeId,Qty BillQty,ISNULL(BillTotal,0) BillTotal,'' CheckState,\r\n\t\t                                    Summary Comment,Comment Explain,1 AccountState,CASE WHEN dly.SOURCEBILLID IS NOT NULL THEN 2 ELSE 1 END  OrderState,\r\n                                            CASE WHEN dly.SOURCEBILLID IS NOT NULL THEN 1 ELSE 0 END  OrderUsed\r\n\t                                    FROM DlyNdxNtf a \r\n\t                                      INNER JOIN (SELECT SUM(Tax_Total) BillTotal,Vchcode BillID FROM DlyNtf  GROUP BY Vchcode )T ON t.BillID=a.Vchcode\r\n                                          LEFT JOIN (SELECT DISTINCT CAST(OgnVchCode AS BIGINT) SourceBillID From DlyNdx  WHERE  Redold ='F' AND OgnVchCode<>'0') dly on dly.SourceBillID = a.VchCode\r\n\t                                    WHERE 1=1  AND a.Vchcode='" + SqlText(json.BillID) + "' ";
                    #endregion
                    break;
                case "CheckBill":
                    #region 调拨检单相关
                    // Vchtype 230 takes its source ID from the first sendbill row whose dlyvchcode
                    // is this bill, and other types use OgnVchCode. The inbound and outbound
                    // columns are always swapped here: STypeIDIn is BranchId, STypeID is
                    // BranchId2, KTypeIDIn is KtypeID and KtypeID is KtypeId2. CheckState is 1
                    // only for Draft=4.
                    SqlStr = @"SELECT  a.PHID PHType,0 OrderUsed,a.VipCardID,a.Vchcode BillID, CASE vchtype WHEN 230 THEN ( SELECT TOP 1 CAST(vchcode AS VARCHAR(50))  FROM  sendbill m WHERE m.dlyvchcode = a.vchcode  )
		                                    ELSE ognvchcode END SourceBillID, a.SourceVchType,a.VchType BillTypeID,Number BillCode,Date BillDate,'' ArriveDate,
		                                    ISNULL(a.InputNO2,'') CheckUserID,ISNULL(em.FullName,'') CheckUserName,ISNULL(a.checkdate,'') CheckDate,InputNo GraspUserID,a.BranchId STypeIDIn,a.BranchId2 STypeID,BtypeID,KtypeID KTypeIDIn,KtypeId2 KtypeID,0 PreferentialTotal,
		                                    a.DtypeID,EtypeId,Qty BillQty,isnull(a.Total,0) BillTotal,CASE WHEN Draft = 4 THEN 1 ELSE 2  END CheckState,Summary Comment,a.Comment Explain,1 AccountState,2 OrderState
	                                    FROM dbo.DlyNdx a 
                                                    LEFT JOIN dbo.Employee em ON a.InputNO2=em.TypeId
	                                    WHERE 1=1 AND a.VchType IN (230,235,236) AND a.Vchcode='" + SqlText(json.BillID) + "'";

                    #endregion
                    break;
                case "AccountBill":
                case "DraftBill":
                    #region 销售（零售）单相关

                    // Branch columns swap only for WareHouseIn types, while warehouse columns also
                    // swap for vchtype 17, matching the list query. AccountState is 1 for Draft=2
                    // and 0 otherwise, and PreferentialTotal is read from a.Preferential; the
                    // other branches report 0 for it.
                    SqlStr = @"SELECT  a.PHID PHType,0 OrderUsed,a.VipCardID,a.Vchcode BillID,a.SourceVchType,a.OgnVchCode SourceBillID,a.VchType BillTypeID,Number BillCode,Date BillDate,'' ArriveDate,
                                                CASE WHEN VchType IN (" + WareHouseIn + @")  THEN a.BranchId2 ELSE a.BranchId END STypeID,
                                                CASE WHEN VchType IN (" + WareHouseIn + @")  THEN a.BranchId ELSE a.BranchId2 END STypeIDIn,		                                   
                                                CASE WHEN VchType IN (" + WareHouseIn + @",17)  THEN a.KtypeId2 ELSE KtypeID END KtypeID,
                                                CASE WHEN VchType IN (" + WareHouseIn + @",17)  THEN a.KtypeID ELSE KtypeId2 END KTypeIDIn,
                                                InputNo GraspUserID,BtypeID,a.Preferential PreferentialTotal,DtypeID,EtypeId,Qty BillQty,
                                                ISNULL(a.Total,0) BillTotal,'' CheckState,Summary Comment,Comment Explain,CASE WHEN Draft = 2 THEN 1 ELSE 0  END  AccountState, 2  OrderState
	                                    FROM DlyNdx a 
	                                    WHERE 1=1  AND a.Vchcode='" + SqlText(json.BillID) + "'";
                    #endregion
                    break;
                case "OrderBill":
                    #region 订单相关

                    // OrderUsed is 1 when any DlyNdx or DlyNdxNtf row has this order's VchCode as
                    // its OgnVchCode. Both sides are cast to VARCHAR for that comparison, and
                    // unlike the notice branch there is no Redold filter. BillTotal is 0 through
                    // ISNULL when the order has no BakDlyOrder detail rows.
                    SqlStr = "SELECT a.PHID PHType,a.VipCardID,a.Vchcode BillID,a.SourceVchType,a.OgnVchCode SourceBillID,a.VchType BillTypeID,Number BillCode,Date BillDate,a.ToDate ArriveDate,\r\n                                            CASE WHEN VchType IN (" + WareHouseIn + @")  THEN a.BranchId2 ELSE a.BranchId END STypeID,
                                            CASE WHEN VchType IN (" + WareHouseIn + @")  THEN a.BranchId ELSE a.BranchId2 END STypeIDIn,		                                   
                                            CASE WHEN VchType IN (" + WareHouseIn + @")  THEN a.KtypeId2 ELSE KtypeID END KtypeID,
                                            CASE WHEN VchType IN (" + WareHouseIn + @")  THEN a.KtypeID ELSE KtypeId2 END KTypeIDIn,
                                            InputNo GraspUserID,BtypeID,0 PreferentialTotal, DtypeID,EtypeId,Qty BillQty,ISNULL(t.BillTotal,0) BillTotal,'' CheckState,
		                                    Summary Comment,Comment Explain,1 AccountState,case when a.IsOver=0 then 1 else 2 end OrderState, CASE WHEN dly.SOURCEBILLID IS NOT NULL THEN 1 ELSE 0 END  OrderUsed
	                                    FROM dbo.DlyNdxOrder a 
	                                    LEFT JOIN (SELECT SUM(Tax_Total) BillTotal,Vchcode BillID FROM dbo.BakDlyOrder GROUP BY Vchcode )T ON t.BillID=a.Vchcode
                                        LEFT JOIN (
                                                    SELECT OgnVchCode  SourceBillID From DlyNdx WHERE OgnVchCode<>'0' 
                                            UNION
                                                    SELECT OgnVchCode SourceBillID From DlyNdxNtf WHERE OgnVchCode<>'0' ) dly on CAST(dly.SourceBillID AS VARCHAR(8000)) = CAST(a.VchCode AS VARCHAR(8000))
	                                    Where 1=1 AND a.Vchcode='" + SqlText(json.BillID) + "'";
                    #endregion
                    break;
            }

            // Adds the member card number from VipCards, the customer's address, phone and contact
            // person, and the inbound branch name and code on top of the list report's lookups.
            // The AuditState mapping is the same: '0' with no audit row, '1' when IfAudit=0, '2'
            // otherwise.
            SqlStr =
                     @"SELECT t.*,
                            ISNULL(Swbg.BillType,'') SourceBillType, ISNULL(vip.CardNo,'') CardNo,
                            ISNULL(br.FullName,'') STypeName,ISNULL(br.UserCode,'') STypeCode,
                            ISNULL(brIn.FullName,'') STypeNameIn,ISNULL(brIn.UserCode,'') STypeCodeIn,
                            ISNULL(bt.FullName,'') BTypeName,ISNULL(bt.UserCode,'') BTypeCode,ISNULL(bt.Address,'') Address,ISNULL(bt.Tel1,'') Tel,ISNULL(bt.Person,'') Person,
                            ISNULL(st.FullName,'') KTypeName,ISNULL(st.UserCode,'') KTypeCode,
                            ISNULL(stIn.FullName,'') KTypeNameIn,ISNULL(stIn.UserCode,'') KTypeCodeIn,
                            ISNULL(dp.FullName,'') DTypeName,ISNULL(dp.UserCode,'') DTypeCode,
                            ISNULL(el.FullName,'') ETypeName,ISNULL(el.UserCode,'') ETypeCode,
                            ISNULL(el2.FullName,'') GraspUserName,ISNULL(wbg.BillName,'') BillName,ISNULL(wbg.BillType,'') BillType
                            ,CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState 
                        FROM (" + SqlStr + @")  T
                            LEFT JOIN VipCards vip ON vip.CardID=T.VipCardID
                            LEFT JOIN Branch br ON br.BranchID=t.STypeID
                            LEFT JOIN Branch brIn ON brIn.BranchID=t.STypeIDIn
                            LEFT JOIN Btype bt ON bt.TypeId=t.BtypeID
                            LEFT JOIN Stock st ON st.TypeId=t.KtypeID
                            LEFT JOIN Stock stIn ON stIn.TypeId=t.KTypeIDIn
                            LEFT JOIN Department dp ON dp.TypeId=t.DtypeID
                            LEFT JOIN Employee el ON el.TypeId=t.EtypeId
                            LEFT JOIN AuditingBill ab on ab.VchCode=T.BillID
                            LEFT JOIN VchType vc on vc.Vchtype=T.BillTypeID
                            LEFT JOIN Employee el2 ON el2.TypeId=t.GraspUserID
                            LEFT JOIN Belrator_BillNameGrasp wbg on wbg.BillTypeID=T.BillTypeID
                            LEFT JOIN Belrator_BillNameGrasp Swbg on Swbg.BillTypeID=T.SourceVchType";

            // Runs without paging and returns the first result table, which normally holds one row
            // per matching bill ID.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName).Query(SqlStr).Tables[0];
        }
        #endregion
    }
}
