/*
 * Builds the SQL behind a set of phone-side reports (sales by warehouse with colour and size
 * detail, branch and account cost totals, sales-price history, customer detail, stock, price
 * lists, balances before a bill, and top-5 sales boards) and returns the results as DataTables.
 * Most methods first call GetUserPower to fill the shared permission fields PNum, BNum, KNum,
 * ANum, SNum and ENum. When a field is not "1", the method adds an INNER JOIN or IN filter against
 * the matching Belrator_*Right table for the login. Text values are quoted through EscapeLiteral
 * or passed as SqlParameters, some paged reports also return a totals table through a ref
 * argument, and the main query goes through Sql_table with a page of 50 rows.
 */
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;
namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 商品销售配色码单
        /// </summary>
        public override DataTable GetStockSalePTypeDistrReport(GetStockSalePTypeDistrReport json, ref DataTable dtBody)
        {
            // Passes the shared permission fields by ref so the checks below read what
            // GetUserPower leaves for this database and login. They are instance fields, so each
            // report method refreshes them before use rather than relying on an earlier call.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            // Each report resolves its own helper from json.DbName, so the queries run against the
            // database the caller names.
            DBUtility.DbHelperSQL sqlDb = DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName);
            string SortStr = "";
            // Only SortID "1" to "4" add an ORDER BY: quantity or amount, descending for the odd
            // values and ascending for the even ones. Any other value leaves SortStr empty, and
            // the rows come back in whatever order the server produces.
            switch (json.SortID)
            {
                case "1":
                    SortStr = " order by qty DESC";
                    break;
                case "2":
                    SortStr = " order by qty ";
                    break;
                case "3":
                    SortStr = " order by Total DESC";
                    break;
                case "4":
                    SortStr = " order by Total ";
                    break;
            }

            // Rights collects optional INNER JOINs that use the alias dl. The detail query also
            // names its DlyData table dl, so the same fragment can be spliced into both queries
            // and both apply the same permission limits.
            string Rights = "";
            // BNum other than "1" keeps only rows whose BtypeId appears in Belrator_BRight for
            // this login. The KNum check below does the same for KtypeId against Belrator_kRight.
            if (BNum != "1")
            {
                Rights = Rights + " INNER JOIN Belrator_BRight wb ON wb.RightID=dl.BtypeId AND wb.Etypeid='" + EscapeLiteral(json.LoginID) + "' ";
            }
            if (KNum != "1")
            {
                Rights = Rights + " INNER JOIN Belrator_kRight wk ON wk.RightID=dl.KtypeId AND wk.Etypeid='" + EscapeLiteral(json.LoginID) + "' ";
            }

            #region 主表
            //主表
            string sql = string.Format(@"
                        SELECT saleData.PTypeID,saleData.KTypeID,s.UserCode KTypeCode,s.FullName KTypeName,p.UserCode PTypeCode,p.FullName PTypeName,saleData.qty,saleData.price,saleData.total from 
                            (  
                                SELECT  dl.PtypeId,dl.KtypeId ,
                                        SUM(-dl.[Qty]) AS [Qty],
                                        CASE WHEN SUM(-dl.[Qty]) = '0' THEN '0' ELSE CAST(SUM(-dl.[BargainTotal]) / SUM(-dl.[Qty]) AS DECIMAL(18, 8)) END price,
                                        SUM(-dl.[BargainTotal]) AS [Total]
                                FROM    DlyData dl {5}
                                    WHERE dl.vchtype IN ( 11, 12, 24, 45, 100, 222, 224 )
                                        AND dl.PtypeId = '{0}'
                                        AND dl.[date] >= '{1}'
                                        AND dl.[date] <= '{2}' 
                                        AND dl.KtypeID {3}
                                        AND dl.Redold = 'F'
                                        AND (dl.Vchtype NOT IN(222, 224)  OR usedtype = '1'  )
                                        AND dl.BranchID {4}
                                GROUP BY dl.PtypeId,dl.KtypeId
                          ) saleData 
                          LEFT JOIN Stock s on saleData.KtypeId=s.typeid  
                          LEFT JOIN Ptype p on saleData.PtypeId=p.typeid {6}", EscapeLiteral(json.PTypeID_), EscapeLiteral(json.BeginDate), EscapeLiteral(json.EndDate), json.KTypeID_, json.STypeID_, Rights, SortStr);

            // Paging options for Sql_table: the start index is json.CountNub and the page length
            // is 50 rows. Only this head query is paged.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("isNeedPaging", true);
            dic.Add("startIndex", json.CountNub);
            // 每页数据条数
            dic.Add("pageLength", 50);
            // The head query groups sales of the single product json.PTypeID_ by warehouse and
            // negates Qty and BargainTotal. Price is total divided by quantity, with a zero
            // quantity giving 0 instead of a division error. Example: rows with Qty -3 and -2 and
            // totals -30 and -20 give Qty 5, Total 50 and price 10. KTypeID_ and STypeID_ are
            // spliced in after the column name without an operator, so they must carry their own
            // comparison, such as an IN list.
            DataTable dthead = sqlDb.Sql_table(sql, dic);

            #endregion

            #region 从表
            //处理转成where条件
            string KTypeIDStr1 = "'',";
            // Collects the warehouse ids on the current head page so the colour and size detail
            // covers only the warehouses shown on that page.
            foreach (DataRow row in dthead.Rows)
            {
                KTypeIDStr1 += "'" + EscapeLiteral(row["KTypeID"].ToString()) + "',";
            }
            // The list starts with "''," so it is never empty, and the text is cut at the last
            // comma to drop the trailing one. Example: warehouses K1 and K2 give "'','K1','K2',",
            // which becomes "'','K1','K2'". With no head rows it is just "''", which keeps the IN
            // clause valid SQL.
            KTypeIDStr1 = KTypeIDStr1.Substring(0, KTypeIDStr1.LastIndexOf(","));
            // The detail query joins DlyDataDetail on Vchcode and DlyOrder and uses the same
            // product, date, voucher-type, branch and permission filters as the head. It sums
            // negated quantities per warehouse, colour and size and then attaches the colour and
            // size names.
            string sql2 = string.Format(@"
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
                                                    AND (dl.Vchtype NOT IN(222, 224)  OR dl.usedtype = '1'  )
                                                    AND dl.BranchID {4}
                                    GROUP BY dl.KtypeId,dd.ColorID,dd.SizeID
                               ) detalied 
                              LEFT JOIN dbo.Color c ON detalied.ColorID=c.ColorID
                              LEFT JOIN dbo.Size s ON  detalied.SizeID=s.SizeId", EscapeLiteral(json.PTypeID_), EscapeLiteral(json.BeginDate), EscapeLiteral(json.EndDate), KTypeIDStr1, json.STypeID_, Rights);
            // The detail rows go back to the caller through the ref argument. They are not paged,
            // but they are already limited to the warehouses in the head page.
            dtBody = sqlDb.Query(sql2).Tables[0];
            #endregion

            // The returned table holds one row per warehouse for the requested page. The caller
            // matches dtBody rows to it by KtypeId.
            return dthead;
        }


        /// <summary>
        /// 往来分析明细表查询
        /// </summary>
        /// <param name="json"></param>
        /// <param name="dtSum"></param>
        /// <returns></returns>
        public override DataTable GetCostBranchReport(GetCostBranchReport json, ref DataTable dtSum)
        {
            // Refreshes the permission fields for this login. Only ANum is read in this method.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            DBUtility.DbHelperSQL sqlDb = DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName);
            string WhereCashMoney = "";
            // With NotZero "1" the outer WHERE also drops branches with no matching movement,
            // because their moneys.total is NULL and NULL<>0 is not true, even though the SELECT
            // shows such rows as 0 through ISNULL.
            if (json.NotZero == "1")
            {
                WhereCashMoney = " and moneys.total<>0";
            }
            string Rights = "";
            // ANum other than "1" keeps only DlyA rows whose atypeid is listed in Belrator_ARight
            // for the login. The join uses the alias B, which names the DlyA table in every query
            // that uses this fragment.
            if (ANum != "1")
            {
                Rights = " INNER JOIN Belrator_ARight T ON  T.RightID = B.atypeid  AND t.etypeid = '" + EscapeLiteral(json.LoginID) + "'";
            }
            // StrConverToWhereLikes turns the caller's branch and employee selections into
            // condition fragments for the named columns. The same fragments go into both the list
            // query and the total query so the two agree.
            string BtypeWhere = StrConverToWhereLikes("b.BranchId",json.STypeID_);
            string EtypeId= StrConverToWhereLikes("b.EtypeId",json.ETypeID_);

            #region 查询1
            // Lists every Branch row with Sonnum 0 and LEFT JOINs each one to its summed DlyA
            // total, so branches without movement still appear. Both SQL strings limit DlyA to
            // voucher types 35, 36, 4 and 66, non-zero UsedType, the date range, and atypeid
            // starting with '00004' but not with '0000400001' or '0000400002'. SumSql repeats
            // these filters without grouping, and its single total row goes to dtSum before the
            // paged list runs.
            string sql = string.Format(@"
                                    Select br.BranchID STypeID,br.FullName STypeName,br.UserCode STypeCode,    ISNULL(moneys.total,0) total
                                        From   Branch  br left join 
                                        (
                                            SELECT  b.BranchID,SUM(CAST(ISNULL(b.total,0) AS DECIMAL(18,8))) total
                                            FROM    DlyA b
                                                           LEFT JOIN Atype a ON A.branchid = b.branchid AND A.typeid = b.AtypeId
                                                           {5}
                                            WHERE   b.vchtype IN ( 35, 36 ,4,66)
                                                    AND b.UsedType <> 0
		                                            AND b.Date>='{0}'
		                                            AND b.date<='{1}'
		                                              {6}  {3}
                                                    AND LEFT(b.atypeid, 5) = '00004'
                                                    AND b.atypeid NOT LIKE '0000400001%'
                                                    AND b.atypeid NOT LIKE '0000400002%'
                                            Group by b.BranchID
                                        ) moneys on br.BranchID=moneys.BranchID
                                    Where   br.Sonnum=0  {2}  {4}
                                    ", EscapeLiteral(json.BeginDate), EscapeLiteral(json.EndDate), StrConverToWhereLikes("br.BranchId",json.STypeID_), EtypeId, WhereCashMoney,Rights, BtypeWhere);

            #endregion
            //汇总
            #region 查询2
            string SumSql = string.Format(@"
                                        SELECT CAST(ISNULL(SUM(b.total),0) AS DECIMAL(18,8)) SumTotal
                                        FROM    DlyA b
                                                        LEFT JOIN Atype a ON A.branchid = b.branchid AND A.typeid = b.AtypeId
                                                        {4}
                                        WHERE   b.vchtype IN ( 35, 36 ,4,66)
                                                AND b.UsedType <> 0
		                                        AND b.Date>='{0}'
		                                        AND b.date<='{1}'
		                                         {2}  {3}
                                                AND LEFT(b.atypeid, 5) = '00004'
                                                AND b.atypeid NOT LIKE '0000400001%'
                                                AND b.atypeid NOT LIKE '0000400002%'  ", EscapeLiteral(json.BeginDate), EscapeLiteral(json.EndDate), BtypeWhere, EtypeId,Rights);
            #endregion
            //汇总
            dtSum = sqlDb.Query(SumSql).Tables[0];

            // Only the per-branch list is paged (50 rows from json.CountNub). dtSum covers every
            // matching DlyA row, not just the branches on the page.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("isNeedPaging", true);
            dic.Add("startIndex", json.CountNub);
            // 每页数据条数
            dic.Add("pageLength", 50);
            // Returns one page of branches with their totals. The caller reads the grand total
            // from dtSum.
            return sqlDb.Sql_table(sql, dic);
        }

        /// <summary>
        /// Returns unpaged DlyA totals grouped by account for the same voucher types, date range,
        /// atypeid prefix rules, branch and employee conditions and ANum permission join used in
        /// GetCostBranchReport. Because Atype is INNER JOINed on both branchid and typeid,
        /// movements without a matching Atype row for their branch drop out.
        /// </summary>
        public override DataTable GetCostATypeReport(GetCostATypeReport json)
        {
            // Fills the permission fields, of which only ANum is read below.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DBUtility.DbHelperSQL sqlDb = DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName);
            string Rights = "";
            if (ANum != "1")
            {
                Rights = " INNER JOIN Belrator_ARight T ON  T.RightID = B.atypeid  AND t.etypeid = '" + EscapeLiteral(json.LoginID) + "'";
            }

            string BtypeWhere = StrConverToWhereLikes("b.BranchId",json.STypeID_);
            string EtypeId = StrConverToWhereLikes("b.EtypeId",json.ETypeID_);

            #region 查询1
            // Groups by the account's name, code and id, so each account appears once with its
            // summed total cast to DECIMAL(18,8). ISNULL inside the CAST only matters if every
            // summed total is NULL.
            string sql1 = string.Format(@"
                                        SELECT CAST(ISNULL(SUM(b.total),0) AS DECIMAL(18,8)) Total,a.FullName ATypeName,a.UserCode ATypeCode,a.TypeID ATypeID
                                        FROM    DlyA b
                                                        INNER JOIN Atype a ON A.branchid = b.branchid AND A.typeid = b.AtypeId
                                                        {4}
                                        WHERE   b.vchtype IN ( 35, 36,4,66 )
                                                AND b.UsedType <> 0
		                                        AND b.Date>='{0}'
		                                        AND b.date<='{1}'
		                                         {2}  {3}
                                                AND LEFT(b.atypeid, 5) = '00004'
                                                AND b.atypeid NOT LIKE '0000400001%'
                                                AND b.atypeid NOT LIKE '0000400002%'  
                                        group by a.FullName,a.UserCode,a.TypeID ", EscapeLiteral(json.BeginDate), EscapeLiteral(json.EndDate), BtypeWhere, EtypeId,Rights);
            #endregion
            // Takes the first result table of the query with no paging or ordering, so the row
            // order is whatever the server returns.
            return sqlDb.Query(sql1).Tables[0];
        }

        /// <summary>
        /// 历史价查询
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable PTypeHistorySaleReportData(GetPTypeHistorySaleReport json, ref DataTable sumdt)
        {
            // Fills the permission fields. PNum and BNum decide which Belrator joins are added
            // below.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            DBUtility.DbHelperSQL sqlDb = DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName);
            string Rights = "";
            // The permission joins use the alias b, which names the DlyData table in fromSql. PNum
            // filters by product and BNum by trading partner.
            if (PNum != "1")
            {
                Rights = Rights + " INNER JOIN Belrator_PRight wp ON wp.RightID=b.PtypeId AND wp.Etypeid='" + EscapeLiteral(json.LoginID) + "' ";
            }
            if (BNum != "1")
            {
                Rights = Rights + " INNER JOIN Belrator_BRight wb ON wb.RightID=b.BtypeId AND wb.Etypeid='" + EscapeLiteral(json.LoginID) + "' ";
            }
            //基础Sql
            string fromSql = string.Format(@" 
                                                                      FROM   Dlyndx A 
		                                                                    INNER JOIN  DlyData B  ON   A.vchcode = B.vchcode 
                                                                            {3}
                                                                      WHERE A.vchtype IN ('11','12','45','24','222','224','100') 
                                                                            AND A.Redold = 'F'
                                                                            AND A.Draft = '2'
                                                                            AND A.Date >= '{0}'
                                                                            AND A.Date <= '{1}'
                                                                            --AND A.BranchID {2}
                                                                            AND A.BtypeId='{2}'
                                                                     ", EscapeLiteral(json.BeginDate), EscapeLiteral(json.EndDate), EscapeLiteral(json.BTypeID_), Rights);

            // fromSql is the shared FROM and WHERE clause: Dlyndx joined to DlyData on vchcode,
            // the listed voucher types, Redold 'F', Draft '2', the date range and an exact BtypeId
            // match on json.BTypeID_. The total query reuses it as-is, so its SumQty and SumTotal
            // cover every matching row, not one page.
            string sumSql = string.Format(@"SELECT   CAST(ISNULL(SUM(-b.Qty),0) as DECIMAL(18,8)) SumQty,CAST(ISNULL(SUM(-B.Tax_total),0) as DECIMAL(18,8)) SumTotal  {0}  ", fromSql);

            string mainSql = "";
            // SumType "1" gives one row per product with an empty BillDate and orders the rows by
            // product id. Any other value groups by product and document date, giving the newest
            // dates first. In both cases price is -SUM(Tax_total) divided by SUM(-Qty), or 0 when
            // the quantity sums to zero. Example: Qty -4 and Tax_total -100 give Qty 4, Total 100
            // and price 25.
            if (json.SumType == "1")
            {
                //合计
                mainSql = string.Format(@" 
                                    SELECT p.TypeID PTypeID,p.FullName PTypeName,p.UserCode PTypeCode,detaile.Qty,'' BillDate,detaile.Price,detaile.Total ,p.RetailPrice
                                                FROM
                                                    (
                                                        SELECT  b.PTypeID,SUM(-b.Qty) Qty,SUM(-B.Tax_total) Total,
                                                            CASE WHEN SUM(-b.Qty) = 0 THEN 0 ELSE - SUM(Tax_total) / SUM(-b.Qty) END price
                                                        {0} GROUP BY b.PtypeId
                                                   ) detaile
                                                     INNER JOIN Ptype p ON p.TypeID=detaile.PTypeID order by p.TypeID asc", fromSql);
            }
            else
            {
                //单据
                mainSql = string.Format(@" 
                                    SELECT p.TypeID PTypeID,p.FullName PTypeName,p.UserCode PTypeCode,detaile.Qty,detaile.Date BillDate,detaile.Price,detaile.Total,p.RetailPrice 
                                                FROM
                                                    (
                                                        SELECT   A.date, b.PTypeID,SUM(-b.Qty) Qty,SUM(-B.Tax_total) Total,
                                                            CASE WHEN SUM(-b.Qty) = 0 THEN 0 ELSE - SUM(Tax_total) / SUM(-b.Qty) END price
                                                        {0} GROUP BY b.PtypeId,a.date
                                                   ) detaile
                                                     INNER JOIN Ptype p ON p.TypeID=detaile.PTypeID order by detaile.date desc,p.typeid asc", fromSql);
            }

            // Runs the total query before the paged main query. The two are independent, so sumdt
            // stays correct whichever page is requested.
            sumdt = sqlDb.Query(sumSql).Tables[0];

            // Page of 50 rows starting at json.CountNub. The ORDER BY inside mainSql decides which
            // rows fall on each page.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("isNeedPaging", true);
            dic.Add("startIndex", json.CountNub);
            // 每页数据条数
            dic.Add("pageLength", 50);
            return sqlDb.Sql_table(mainSql, dic);
        }


        /// <summary>
        /// 客户详情
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="bTypeID"></param>
        /// <param name="loginID"></param>
        /// <returns></returns>
        public override DataTable GetBTypeDetailInfo(string dbName, string bTypeID, string loginID)
        {
            // Returns the customer row only when TypeID matches and the customer is neither
            // deleted nor stopped, so otherwise the table is empty. The derived table sums ARTotal
            // minus deposit and APTotal minus prepayment over all BranchBtype rows for the
            // customer, with ISNULL turning "no rows" into 0. The ON 1=1 attaches that single
            // aggregate row to every customer row the main join produces.
            string sql = @"SELECT UserCode,FullName,Address AS Area,tel1 AS Tel,
                                                Person,tel2 AS MoPhone,PostCode,
                                                taxno AS TaxNumber,Account AS BankAccount,Bank AS BankName,
                                                faxno AS Fax,Email,Comment,Address,a.ARTotal,a.APTotal
                                        FROM    BType b 
                                                LEFT JOIN BtypeDistribute bb ON b.TypeId = bb.BtypeId
                                               LEFT JOIN  (SELECT  
                                                                        ISNULL(SUM(ARTotal - deposit),0) ARTotal ,
                                                                        ISNULL(SUM(APTotal - prepayment),0) AS APTotal
                                                                FROM   BranchBtype BR
                                                                WHERE     BR.BtypeID=@BTypeID ) a ON 1=1
                                        WHERE   TypeID = @BTypeID AND deleted = '0' AND stop = '0'";
            // The customer id is passed as a parameter, and null becomes an empty string, which
            // matches no TypeID.
            System.Data.SqlClient.SqlParameter[] paras = new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@BTypeID", bTypeID ?? "") };
            // Looks up the helper for the named database and returns the first result table.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(dbName).Query(sql, paras).Tables[0];
        }

        /// <summary>
        /// 获取商品库存
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="pTypeID"></param>
        /// <param name="loginID"></param>
        /// <param name="CountNub"></param>
        /// <returns></returns>
        public override DataTable GetPtypeStock(string DbName, string pTypeID, string loginID, string CountNub, ref string sumQty)
        {
            // This method takes its arguments directly instead of through a request object, so the
            // helper comes from DbName.
            DBUtility.DbHelperSQL sqlDb = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);

            #region 查询仓库权限
            GetUserPower(DbName, loginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            #endregion
            string Rights = "";
            // KNum other than "1" keeps only stock rows whose warehouse is listed in
            // Belrator_kRight for the login. The fragment is spliced into both the list query and
            // the total query so they cover the same rows.
            if (KNum != "1")
            {
                Rights = Rights + "  INNER JOIN Belrator_kRight wk ON wk.RightID=a.KtypeId AND wk.Etypeid='" + EscapeLiteral(loginID) + "'  ";
            }

            // Lists stock per warehouse, colour and size for one product, leaving out zero
            // quantities. It is ordered by warehouse, product, colour and size so that paging is
            // stable.
            string sql = @"SELECT  a.KtypeId ,stock.FullName KtypeName,c.ColorId ,Color.Name ColorName,c.Qty ,c.SizeId ,Size.Name SizeName
                                                    FROM    GoodsStocks a
                                                            INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId " + Rights + @"
                                                            LEFT JOIN Stock ON Stock.TypeID = a.KtypeId
                                                            LEFT JOIN Size ON Size.SizeId = c.SizeId
                                                            LEFT JOIN Color ON Color.ColorId = c.ColorId
                                                    WHERE   a.PtypeId = '" + EscapeLiteral(pTypeID) + @"'
                                                            AND c.Qty <> 0
                                                    ORDER BY a.KtypeId,a.PtypeId , c.ColorId,c.SizeId";

            // The total query has no GROUP BY, so it always returns exactly one row, and isnull
            // makes it 0 when nothing matches.
            string sumSql = @"SELECT  isnull(sum(c.Qty),0) sumQty
                                                    FROM    GoodsStocks a
                                                            INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId " + Rights + @"
                                                            LEFT JOIN Stock ON Stock.TypeID = a.KtypeId
                                                            LEFT JOIN Size ON Size.SizeId = c.SizeId
                                                            LEFT JOIN Color ON Color.ColorId = c.ColorId
                                                    WHERE   a.PtypeId = '" + EscapeLiteral(pTypeID) + @"'
                                                            AND c.Qty <> 0";

            // The single-row result above means Rows[0][0] is always present. The total goes back
            // to the caller as text through sumQty and covers all pages.
            sumQty = sqlDb.Query(sumSql).Tables[0].Rows[0][0].ToString();

            // Paging for the stock list: 50 rows starting at CountNub.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("isNeedPaging", true);
            dic.Add("startIndex", CountNub);
            // 每页数据条数
            dic.Add("pageLength", 50);
            return sqlDb.Sql_table(sql, dic);
        }

        /// <summary>
        /// 获取商品的价格列表
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="loginID"></param>
        /// <returns></returns>
        public override DataTable GetPtypePrice(string dbName, string pTypeID, string loginID)
        {
            // Lists each price type the login may see in Belrator_UserPriceLimit and looks up this
            // product's price for it, showing 0 when there is none. PtypePrice ids 'ZDSJ' and
            // 'LSSJ1' are renamed to '88881' and 'RetailPrice' so they line up with
            // wupl.PriceType. The inner WHERE drops price types M and K and 'CKCB'. Because it
            // tests pt columns, it also drops PtypePrice rows that have no PriceType match.
            string sql = @"SELECT  wupl.FullName priceName ,
                                                ISNULL(t.Price, 0) price ,
                                                wupl.PriceType
                                        FROM    Belrator_UserPriceLimit wupl
                                                LEFT JOIN ( SELECT  pt.type ,
                                                                    pp.Price ,
                                                                    pt.DisplayName ,
                                                                    CASE WHEN pp.PriceTypeID = 'ZDSJ' THEN '88881'
                                                                         WHEN pp.PriceTypeID = 'LSSJ1' THEN 'RetailPrice'
                                                                         ELSE pp.PriceTypeID
                                                                    END PriceTypeID
                                                            FROM    PtypePrice pp
                                                                    LEFT JOIN PriceType pt ON pp.PriceTypeid = pt.PriceTypeID
                                                            WHERE   pp.Ptypeid = @PTypeID
                                                                    AND pt.type != 'M'
                                                                    AND pt.type != 'K'
                                                                    AND pt.PriceTypeID != 'CKCB'
                                                            --UNION ALL
                                                            --SELECT  '2' ,
                                                            --        MininumPrice Price ,
                                                            --        '最低售价' ,
                                                            --        '88881' PriceTypeID
                                                            --FROM    Ptype
                                                            --WHERE   typeid = '00001000010000100002'
                                                          ) T ON t.PriceTypeID = wupl.PriceType
                                        WHERE   wupl.loginid = @LoginID
                                                AND wupl.PriceType NOT LIKE 'YSZK%'
                                                AND wupl.PriceType NOT LIKE 'ZDSJ%'
                                                AND wupl.PriceType NOT LIKE 'YSCGZK%'
                                        ORDER BY wupl.PriceType";
            // Both values are bound as parameters, and null becomes an empty string, which matches
            // no product or login.
            System.Data.SqlClient.SqlParameter[] paras = new System.Data.SqlClient.SqlParameter[]
            {
                new System.Data.SqlClient.SqlParameter("@PTypeID", pTypeID ?? ""),
                new System.Data.SqlClient.SqlParameter("@LoginID", loginID ?? "")
            };

            // Returns price types ordered by PriceType code. A login with no rows in
            // Belrator_UserPriceLimit gets an empty table.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(dbName).Query(sql, paras).Tables[0];
        }

        /// <summary>
        /// 获取单据以前的汇总 如果传入单据号就校验单据金额是否已经使用过了
        /// </summary>
        /// <param name="billTypeID"></param>
        /// <param name="billNumberID"></param>
        /// <param name="dbName"></param>
        /// <param name="IsBusiness"></param>
        /// <returns></returns>
        public override DataTable GetBillBeforeTotal(string billTypeID, string billNumberID, string dbName, string IsBusiness)
        {
            // Starts as an empty table with no columns, and that is what comes back for any
            // IsBusiness or billTypeID that no branch below handles.
            DataTable dt = new DataTable();
            DBUtility.DbHelperSQL sqlDb = DBUtility.DBManager.SQLDBManger.getDbHelper(dbName);
            switch (IsBusiness)
            {
                #region 主管理
                // DraftBill works out the balance from the current BranchBtype rows of the partner
                // on the voucher, summed per BtypeID.
                case "DraftBill":
                    string sql = "";
                    // For sale-side bill types the balance is ARTotal minus APTotal, with deposit
                    // as the advance. Example: ARTotal 500 and APTotal 200 give 300 here, while
                    // the purchase branch below gives -300 for the same figures and uses
                    // prepayment instead.
                    if (billTypeID == "Sale" || billTypeID == "SaleBack" || billTypeID == "SaleBackChange" || billTypeID == "Retail" || billTypeID == "CollectionBill")
                    {
                        sql = sql + @"SELECT  SUM(ISNULL(( BB.ARTotal - BB.APTotal), 0)) BeforeApArTotal,SUM(ISNULL(BB.deposit,0)) BeforeYpYrTotal
                                                    FROM    dbo.BranchBtype BB
                                               LEFT JOIN dbo.Btype B ON BB.BtypeID = B.TypeId
                                               WHERE b.TypeId IN(SELECT BtypeId FROM dbo.DlyNdx WHERE Vchcode=@Vchcode)  GROUP  BY Bb.BtypeID ";
                        // The voucher code is bound as @Vchcode, so the IN subquery picks the
                        // BtypeId recorded on that DlyNdx row.
                        dt = sqlDb.Query(sql, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@Vchcode", billNumberID ?? "") }).Tables[0];
                    }
                    else if (billTypeID == "PayBill" || billTypeID == "Buy" || billTypeID == "BuyBack")
                    {
                        // Purchase and payment types reverse the sign and read prepayment in place
                        // of deposit.
                        sql = sql + @"SELECT   SUM(ISNULL(( BB.APTotal - BB.ARTotal), 0)) BeforeApArTotal,SUM(ISNULL(BB.prepayment,0)) BeforeYpYrTotal
                                                            FROM    dbo.BranchBtype BB
                                                                    LEFT JOIN dbo.Btype B ON BB.BtypeID = B.TypeId
                                                            WHERE   b.TypeId IN ( SELECT    BtypeId
                                                                                  FROM      dbo.DlyNdx
                                                                                  WHERE     Vchcode = @Vchcode ) GROUP  BY Bb.BtypeID";
                        dt = sqlDb.Query(sql, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@Vchcode", billNumberID ?? "") }).Tables[0];
                    }
                    break;
                #endregion
                #region 账管理
                // AccountBill does not recompute anything: it returns the YSYFTotal and
                // YuSYuFTotal values already stored on the voucher's DlyNdx row under the same
                // column names as the DraftBill branch.
                case "AccountBill":
                    // Both the sale-side and purchase-side bill types share this one lookup. Any
                    // other type leaves dt empty.
                    if (billTypeID == "Sale" || billTypeID == "SaleBack" || billTypeID == "SaleBackChange" || billTypeID == "Retail" || billTypeID == "CollectionBill" ||
                        billTypeID == "PayBill" || billTypeID == "Buy" || billTypeID == "BuyBack")
                    {
                        string sql1 = @"SELECT YSYFTotal BeforeApArTotal,YuSYuFTotal BeforeYpYrTotal  FROM dbo.DlyNdx  where  Vchcode = @Vchcode";
                        dt = sqlDb.Query(sql1, new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@Vchcode", billNumberID ?? "") }).Tables[0];

                    }
                    break;
                    #endregion
            }
            // Callers get the columns BeforeApArTotal and BeforeYpYrTotal from either branch, or
            // an empty table otherwise.
            return dt;
        }

        /// <summary>
        /// 客户销售排行榜
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfSaleTopReportOfBtype(ReqJsonGetStatsBoardOfSaleTopReport json)
        {
            // The four top-5 boards share the same filter building. They differ only in the table
            // they group by.
            DBUtility.DbHelperSQL sqlDb = DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName);
            List<System.Data.SqlClient.SqlParameter> ParaList = new List<System.Data.SqlClient.SqlParameter>();
            string SubWhere = "";

            // With no STypeID, branches are limited only by permission. When SNum is not "1",
            // BranchId must be among the login's Belrator_SRight ids, bound through @LoginID.
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    SubWhere = " and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    ParaList.Add(new System.Data.SqlClient.SqlParameter("@LoginID", json.LoginID ?? ""));
                }
            }
            else
            {
                // ParameterSplit returns the placeholder list in element 0 and its SqlParameters
                // in element 1. The placeholders go into the IN list, and the parameters are added
                // to ParaList so they are sent with the query.
                List<object> obj = sqlDb.ParameterSplit(json.STypeID);
                ParaList.AddRange(obj[1] as List<System.Data.SqlClient.SqlParameter>);
                SubWhere = " and b.BranchId  in(" + obj[0].ToString() + ")";
                // An explicit branch list is intersected with the permission list, so a user
                // without full rights cannot widen the board by naming branches. @LoginID is added
                // at most once because only one of the two blocks runs.
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    SubWhere += " and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    ParaList.Add(new System.Data.SqlClient.SqlParameter("@LoginID", json.LoginID ?? ""));
                }
            }

            //默认查询前一个月
            var BeginDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd HH:mm:ss");
            var EndDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // The window runs from one month before now to now on the application clock. AddMonths
            // clamps to the last valid day, so a day-31 start in a shorter month moves back to
            // that month's end. The query counts distinct vouchers and sums negated Tax_total per
            // customer, and TOP 5 with ORDER BY Total DESC keeps the five largest.
            string sql = string.Format(@"SELECT  TOP 5 count(DISTINCT b.Vchcode) BillSQty,SUM(-b.Tax_total) Total,bt.FullName,bt.UserCode,bt.TypeID 
                                                     FROM Dlyndx A,DlyData b 
                                                                    LEFT JOIN btype bt ON bt.TypeId=b.BtypeId
                                                    WHERE a.Vchcode=b.Vchcode AND a.VchType IN ('11','45','24','12','222','224','100') AND Draft='2' AND a.Redold='F'
                                                         AND  a.Date>='{0}' AND a.Date<='{1}' {2}
                                                    GROUP  BY bt.TypeId,bt.FullName,bt.UserCode  order by Total desc", BeginDate, EndDate, SubWhere);

            // All values from the request travel in ParaList. Only the generated dates and fixed
            // fragments are formatted into the text.
            return sqlDb.Query(sql, ParaList.ToArray()).Tables[0];

        }

        /// <summary>
        /// 销售员销售排行榜
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfSaleTopReportOfEtype(ReqJsonGetStatsBoardOfSaleTopReport json)
        {
            // Same filters and window as the customer board, grouped by the salesperson on each
            // DlyData row instead.
            DBUtility.DbHelperSQL sqlDb = DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName);
            List<System.Data.SqlClient.SqlParameter> ParaList = new List<System.Data.SqlClient.SqlParameter>();
            string SubWhere = "";

            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    SubWhere = " and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    ParaList.Add(new System.Data.SqlClient.SqlParameter("@LoginID", json.LoginID ?? ""));
                }
            }
            else
            {
                List<object> obj = sqlDb.ParameterSplit(json.STypeID);
                ParaList.AddRange(obj[1] as List<System.Data.SqlClient.SqlParameter>);
                SubWhere = " and b.BranchId  in(" + obj[0].ToString() + ")";
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    SubWhere += " and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    ParaList.Add(new System.Data.SqlClient.SqlParameter("@LoginID", json.LoginID ?? ""));
                }
            }

            //默认查询前一个月
            var BeginDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd HH:mm:ss");
            var EndDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // LEFT JOIN Employee keeps rows whose EtypeId has no employee, and these group
            // together under NULL name and id.
            string sql = string.Format(@"SELECT  TOP 5 count(DISTINCT b.Vchcode) BillSQty,SUM(-b.Tax_total) Total,e.FullName,e.UserCode,e.TypeID 
                                                     FROM Dlyndx A,DlyData b 
                                                                    LEFT JOIN Employee e ON e.TypeId=b.EtypeId
                                                    WHERE a.Vchcode=b.Vchcode AND a.VchType IN ('11','45','24','12','222','224','100') AND Draft='2' AND a.Redold='F'
                                                         AND  a.Date>='{0}' AND a.Date<='{1}'  {2}
                                                    GROUP  BY e.TypeId,e.FullName,e.UserCode  order by Total desc", BeginDate, EndDate, SubWhere);

            return sqlDb.Query(sql, ParaList.ToArray()).Tables[0];
        }

        /// <summary>
        /// 商品销售排行榜
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfSaleTopReportOfPtype(ReqJsonGetStatsBoardOfSaleTopReport json)
        {
            // Same filters and window as the customer board, grouped by product with its spec,
            // type and base unit.
            DBUtility.DbHelperSQL sqlDb = DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName);
            List<System.Data.SqlClient.SqlParameter> ParaList = new List<System.Data.SqlClient.SqlParameter>();
            string SubWhere = "";

            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    SubWhere = " and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    ParaList.Add(new System.Data.SqlClient.SqlParameter("@LoginID", json.LoginID ?? ""));
                }
            }
            else
            {
                List<object> obj = sqlDb.ParameterSplit(json.STypeID);
                ParaList.AddRange(obj[1] as List<System.Data.SqlClient.SqlParameter>);
                SubWhere = " and b.BranchId  in(" + obj[0].ToString() + ")";
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    SubWhere += " and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    ParaList.Add(new System.Data.SqlClient.SqlParameter("@LoginID", json.LoginID ?? ""));
                }
            }

            //默认查询前一个月
            var BeginDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd HH:mm:ss");
            var EndDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // Besides the voucher count and amount, this board also sums negated Qty as BaseQty.
            // Ranking is still by amount, not quantity.
            string sql = string.Format(@"SELECT  TOP 5 count(DISTINCT b.Vchcode) BillSQty,sum(-b.Tax_total) Total,p.TypeID,p.UserCode,p.FullName,
                                                                        p.Standard,p.Type,p.Unit1 BaseUnit,sum(-b.Qty) BaseQty
                                                                    FROM Dlyndx a,DlyData b 
                                                                                LEFT JOIN ptype p ON p.TypeID=b.PtypeId
                                                                    WHERE 
                                                                        a.Vchcode=b.Vchcode AND a.VchType IN ('11','45','24','12','222','224','100') AND a.Draft='2' AND a.Redold='F'
                                                                        AND  a.Date>='{0}' AND a.Date<='{1}' {2}
                                                                    GROUP BY p.TypeId,p.FullName,p.UserCode,p.Standard,p.Type,p.Unit1  order by Total desc", BeginDate, EndDate, SubWhere);

            return sqlDb.Query(sql, ParaList.ToArray()).Tables[0];
        }

        /// <summary>
        /// 仓库销售排行榜
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfSaleTopReportOfStock(ReqJsonGetStatsBoardOfSaleTopReport json)
        {
            // Same filters and window as the customer board, grouped by warehouse.
            DBUtility.DbHelperSQL sqlDb = DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName);
            List<System.Data.SqlClient.SqlParameter> ParaList = new List<System.Data.SqlClient.SqlParameter>();
            string SubWhere = "";

            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    SubWhere = " and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    ParaList.Add(new System.Data.SqlClient.SqlParameter("@LoginID", json.LoginID ?? ""));
                }
            }

            else
            {
                List<object> obj = sqlDb.ParameterSplit(json.STypeID);
                ParaList.AddRange(obj[1] as List<System.Data.SqlClient.SqlParameter>);
                SubWhere = " and b.BranchId  in(" + obj[0].ToString() + ")";
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    SubWhere += " and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    ParaList.Add(new System.Data.SqlClient.SqlParameter("@LoginID", json.LoginID ?? ""));
                }
            }

            //默认查询前一个月
            var BeginDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd HH:mm:ss");
            var EndDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // Ranks warehouses by negated Tax_total. The LEFT JOIN keeps rows whose KtypeId has no
            // Stock row, and these group together under NULL.
            string sql = string.Format(@"SELECT  TOP 5 count(DISTINCT b.Vchcode) BillSQty,sum(-b.Tax_total) Total,s.FullName,s.UserCode,s.TypeID 
                                                    FROM Dlyndx A,DlyData b 
                                                                LEFT JOIN Stock s ON s.TypeID=b.KtypeId
                                                    WHERE a.Vchcode=b.Vchcode AND a.VchType IN ('11','45','24','12','222','224','100') AND Draft='2' AND a.Redold='F'
                                                            AND a.Date>='{0}'  AND a.Date<='{1}'   {2}
                                                   GROUP  BY s.TypeID,s.UserCode,s.FullName   order by Total desc ", BeginDate, EndDate, SubWhere);

            return sqlDb.Query(sql, ParaList.ToArray()).Tables[0];
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each quote, so a'b
        /// becomes a''b. Convert.ToString turns null into an empty string. Only values placed
        /// between quotes in the SQL text go through it.
        /// </summary>
        private static string EscapeLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
