/*
 * Builds statistics-board reports by composing SQL Server queries against the database named in
 * each request and returning DataTables or DataSets. Most reports get a DbHelperSQL for
 * json.DbName, then narrow rows by branch in one of two ways: to the branches passed in STypeID,
 * expanded by ParameterSplit, or, when none are passed, to the branches listed for the login in
 * Belrator_SRight unless the SNum flag is "1". GetUserPower writes the shared PNum, BNum, KNum,
 * ANum, SNum and ENum fields, so each method calls it before reading them. Bill-based reports keep
 * only Draft 2, Redold 'F' rows inside the inclusive @beginDate..@endDate range. Multi-table
 * results are copied into a new DataSet under fixed table names, and two lookups at the end read a
 * VIP card and check card balances against a bill.
 */
using DBUtility.DBManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    internal partial class FZNetII66:BasePhoneInterface
    {
        #region 销售趋势

        /// <summary>
        /// 销售趋势的统计图折线图
        /// </summary>
        /// <param name="json"></param>
        /// <param name="sumtotal"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfBuySaleTrendReport(ReqJsonGetStatsBoardOfBuySaleTrendReport json, ref string sumtotal)
        {
            DbHelperSQL dbtemp = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> paralist = new List<SqlParameter>();
            // A null date becomes an empty string so the parameter always carries a value. The
            // strings are compared directly with the Date column in the SQL below.
            paralist.Add(new SqlParameter("@beginDate", SqlDbType.VarChar) { Value = json.BeginDate ?? "" });
            paralist.Add(new SqlParameter("@endDate", SqlDbType.VarChar) { Value = json.EndDate ?? "" });
            // @loginId is always bound, though only the rights subquery refers to it. SQL Server
            // accepts parameters that the command text does not use.
            paralist.Add(new SqlParameter("@loginId", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
            //过滤门店
            string whereFilterBranch = "";
            // With no explicit branches, the user's rights are loaded into the shared fields.
            // Unless SNum is "1", rows are limited to branches listed for this login. The "a."
            // prefix matches the dlydata A alias in both queries below.
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    whereFilterBranch = " and a.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@loginId )";
                }
            }
            else
            {
                // Index 0 is the IN-list text and index 1 its SqlParameter list. The parameters
                // must join paralist so that both queries below can bind the placeholders in that
                // text.
                List<object> passSqlContext = dbtemp.ParameterSplit(json.STypeID);
                paralist.AddRange(passSqlContext[1] as List<SqlParameter>);
                whereFilterBranch = " and a.BranchId  in(" + passSqlContext[0].ToString() + ")";
            }
            string vchTypes = "";
            // sign is placed before Tax_total inside every SUM. "-" negates it for sales, and ""
            // leaves it unchanged for purchases.
            string sign = "-";
            // Any ReportName other than "SaleTrendReport" falls to the purchase branch.
            if (json.ReportName == "SaleTrendReport")//销售趋势
            {
                vchTypes = "'11','45','12','224','100','24','222'";
            }
            else//采购趋势
            {
                sign = "";
                vchTypes = "'6','34'";
            }
            // The grand total for the whole range goes back through sumtotal as text. ISNULL turns
            // SUM over no rows into 0, so there is always one row and Rows[0][0] reads "0" rather
            // than an empty value.
            sumtotal = dbtemp.Query(@"SELECT ISNULL(SUM(" + sign + @"Tax_total),0) SumTotal
                                                                             FROM dlydata A
                                                                    WHERE   a.VchType IN (" + vchTypes + ") AND Draft = '2'  AND Redold = 'F' " + whereFilterBranch + @"
                                                                                AND Date>= @beginDate AND Date<= @endDate", paralist.ToArray()).Tables[0].Rows[0][0].ToString();

            string sqlStr = "";
            // master..spt_values with type 'p' supplies the integers 1 to 12, giving one row per
            // month. The LEFT JOIN keeps months with no bills, ISNULL shows them as 0, and
            // ItemName reads like "3月". Bills are grouped by MONTH(Date) only, so the same month
            // of different years inside the range adds together.
            if (json.DateType == "Year")//查询最近一年的销售总额
            {
                sqlStr = "SELECT CAST(t.BillDate AS VARCHAR(10))+'月' ItemName,\r\n                                                    ISNULL(bill.Total, 0) ItemValue\r\n                                            FROM    ( SELECT    number BillDate FROM master..spt_values    WHERE type = 'p' AND number <= 12 AND number >= 1   ) T\r\n                                                    LEFT JOIN ( SELECT  SUM(" + sign + @"Tax_total) Total ,
                                                                        MONTH(Date) monthDate
                                                                FROM    dlydata A
                                                                WHERE   a.VchType IN (" + vchTypes + @")  AND Draft = '2'  AND Redold = 'F' " + whereFilterBranch + @"
                                                                        AND  Date>=@beginDate AND Date<=@endDate 
                                                                GROUP BY MONTH(Date)
                                                        ) bill ON bill.monthDate = BillDate";

            }
            else//查询最近7天或本月的销售总额
            {
                // Any DateType other than "Year" or "Month" produces 7 day slots.
                int count = 7;
                if (json.DateType == "Month")
                {
                    // The slot count is the length of the current calendar month, for example 30
                    // or 31, taken from the clock rather than from @beginDate.
                    count = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                }
                // The slots are @beginDate plus 0 to count-1 days, formatted with style 120 and
                // cut to VARCHAR(10), which gives yyyy-mm-dd strings matched to the grouped Date.
                // With 7 slots starting on day 28 of a 30-day month, the labels run 28号, 29号, 30号,
                // 1号, 2号, 3号, 4号. Days without bills show 0.
                sqlStr = @" SELECT CAST(DAY(T.BillDate) AS VARCHAR(10))+'号' ItemName,ISNULL(Total,0) ItemValue
                                                 FROM    ( SELECT    CONVERT(VARCHAR(10), DATEADD(day, number, @beginDate ), 120) AS BillDate
                                                                        FROM      master..spt_values
                                                                        WHERE     type = 'p' AND number < "+count+@"
                                                                    ) t
                                                        LEFT JOIN ( SELECT  SUM(" + sign + @"Tax_total) Total ,  Date billDate
                                                                    FROM    dlydata A
                                                                    WHERE   a.VchType IN ( " + vchTypes + @" )   AND Draft = '2'  AND Redold = 'F' " + whereFilterBranch + @"
                                                                             AND  Date>=@beginDate AND Date<=@endDate 
                                                                    GROUP BY Date
                                                          ) bill ON bill.billDate = t.BillDate";

            }

            // Each row holds ItemName and ItemValue for one slot. The same parameter array,
            // including any branch parameters from ParameterSplit, is bound again here.
            DataTable itemdt = dbtemp.Query(sqlStr, paralist.ToArray()).Tables[0];

            return itemdt;
        }

        #endregion
        #region 购销趋势

        /// <summary>
        /// 采购汇总
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfBuyReport(ReqJsonGetStatsBoardOfBuySaleReport json)
        {
            DbHelperSQL dbtemp = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> paralist = new List<SqlParameter>();
            paralist.Add(new SqlParameter("@beginDate", SqlDbType.VarChar) { Value = json.BeginDate ?? "" });
            paralist.Add(new SqlParameter("@endDate", SqlDbType.VarChar) { Value = json.EndDate ?? "" });
            paralist.Add(new SqlParameter("@loginId", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
            //过滤门店
            string whereFilterBranch = "";
            // The branch rule is the same as in the trend report. The fragment is appended with
            // "and" after the fixed WHERE conditions.
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    whereFilterBranch = " and a.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@loginId )";
                }
            }
            else
            {
                List<object> passSqlContext = dbtemp.ParameterSplit(json.STypeID);
                paralist.AddRange(passSqlContext[1] as List<SqlParameter>);
                whereFilterBranch = " and a.BranchId  in(" + passSqlContext[0].ToString() + ")";
            }

            // Returns one row. SumTotal adds Tax_total unchanged for types '6' and '34', and
            // BillsQty counts the matched dlydata rows with a non-null Vchcode. With no matches,
            // both come back as 0.
            DataTable itemdt = dbtemp.Query(@"SELECT ISNULL(SUM(Tax_total),0) SumTotal,COUNT(A.Vchcode) BillsQty
                                                                             FROM dlydata A
                                                                    WHERE   a.VchType IN ('6','34') AND Draft = '2'  AND Redold = 'F' " + whereFilterBranch + @"
                                                                                AND Date>= @beginDate AND Date<= @endDate", paralist.ToArray()).Tables[0];

            return itemdt;
        }

        #endregion

        #region 点滴业务 的 销售趋势
        /// <summary>
        /// 销售汇总
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfSaleReport(ReqJsonGetStatsBoardOfBuySaleReport json)
        {
            DbHelperSQL dbtemp = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> paralist = new List<SqlParameter>();
            paralist.Add(new SqlParameter("@beginDate", SqlDbType.VarChar) { Value = json.BeginDate ?? "" });
            paralist.Add(new SqlParameter("@endDate", SqlDbType.VarChar) { Value = json.EndDate ?? "" });
            paralist.Add(new SqlParameter("@loginId", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
            //过滤门店
            string whereFilterBranch = "";
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    // There is no "a." prefix here. The fragment goes both into the outer query
                    // over dlydata A and into a subquery over unaliased dlydata, and a bare
                    // BranchId resolves correctly in each.
                    whereFilterBranch = " and BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@loginId )";
                }
            }
            else
            {
                List<object> passSqlContext = dbtemp.ParameterSplit(json.STypeID);
                paralist.AddRange(passSqlContext[1] as List<SqlParameter>);
                whereFilterBranch = " and BranchId  in(" + passSqlContext[0].ToString() + ")";
            }
            // SumTotal negates Tax_total, as the sale trend does. CustomerNewQty counts distinct
            // BtypeId on matching sales whose Belrator_BTypeEditMain row is not deleted and was
            // created within the range. SUBSTRING(CreateTime,0,11) yields the first 10 characters
            // in SQL Server, because a start of 0 shortens the length by one. Those characters are
            // then compared as strings with the date parameters.
            string sqlstr = @"SELECT ISNULL(SUM(-Tax_total),0) SumTotal,COUNT(A.Vchcode) BillsQty,
                                                (  SELECT COUNT( DISTINCT  BtypeId)
                                                    FROM    dlydata 
                                                    WHERE   VchType IN ('11','45','12','224','100','24','222') and  Draft = '2'  AND Redold = 'F' " + whereFilterBranch + @"
                                                            AND Date>= @beginDate AND Date<= @endDate
                                                            AND BtypeId IN ( SELECT BTypeID FROM   Belrator_BTypeEditMain WHERE  Deleted = 0 AND SUBSTRING(CreateTime,0,11) <=@endDate  AND SUBSTRING(CreateTime,0,11) >=@beginDate )
                                                ) CustomerNewQty
                                                    FROM dlydata A
                                        WHERE   VchType IN ('11','45','12','224','100','24','222') and  Draft = '2'  AND Redold = 'F' " + whereFilterBranch + @"
                                                    AND Date>= @beginDate AND Date<= @endDate";
            // The result is one row with SumTotal, BillsQty and CustomerNewQty.
            DataTable itemdt = dbtemp.Query(sqlstr, paralist.ToArray()).Tables[0];

            return itemdt;
        }

        /// <summary>
        /// 库存统计模块
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfInventoryTopReport(ReqJsonGetStatsBoardOfInventoryTopReport json)
        {
            DbHelperSQL dbtemp = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> paralist = new List<SqlParameter>();
            // This report takes no dates because it reads current stock. Only @loginId and any
            // branch parameters are bound.
            paralist.Add(new SqlParameter("@loginId", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
            //过滤门店
            string whereFilterBranch = "";
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    // The fragment starts with "where" because the stock queries have no WHERE of
                    // their own. It is inserted both into the outer join and into the Percentage
                    // subquery, so each share is measured against the same branch set.
                    whereFilterBranch = " where  BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@loginId )";
                }
            }
            else
            {
                List<object> passSqlContext = dbtemp.ParameterSplit(json.STypeID);
                paralist.AddRange(passSqlContext[1] as List<SqlParameter>);
                whereFilterBranch = " where BranchId  in(" + passSqlContext[0].ToString() + ")";
            }
            // Selects the five warehouses with the largest summed Total. Percentage is a
            // warehouse's Total times 100 over the total of all filtered stock, so 250 out of 1000
            // gives 25. A zero overall sum becomes NULL through NULLIF, the division then yields
            // NULL, and the outer ISNULL shows 0.
            string sqlstr = @" SELECT TOP 5 SUM(Qty) SumQty,SUM(Total) SumTotal,s.TypeID KTypeID,s.UserCode KTypeCode,s.FullName KTypeName,
                                                ISNULL(CAST(SUM(Total) * 100 /NULLIF(( SELECT  ISNULL(SUM(Total), 1) SumAllTotal FROM GoodsStocks a  INNER JOIN Stock s ON s.TypeID = a.KtypeId " + whereFilterBranch + @" ),0) AS DECIMAL(18,8)),0)  Percentage
                                        FROM    GoodsStocks a
                                                INNER JOIN Stock s ON s.TypeID = a.KtypeId " + whereFilterBranch + @"
                                        GROUP BY s.TypeID,s.UserCode,s.FullName
                                        ORDER BY SumTotal DESC";


            // Returns up to five rows, fewer when fewer warehouses have stock rows.
            DataTable itemdt = dbtemp.Query(sqlstr, paralist.ToArray()).Tables[0];

            return itemdt;
        }

        /// <summary>
        /// 库存统计模块
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfInstantSumReports(ReqJsonGetStatsBoardOfInstantSumReports json)
        {
            DbHelperSQL dbtemp = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> paralist = new List<SqlParameter>();
            paralist.Add(new SqlParameter("@loginId", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
            //过滤门店
            string whereFilterBranch = "";
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    // The same "and" fragment follows WHERE 1=1 in the stock query, the Atype
                    // query and the BranchBtype query. Each of those sources therefore needs an
                    // unqualified BranchId column.
                    whereFilterBranch = " and   BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@loginId )";
                }
            }
            else
            {
                List<object> passSqlContext = dbtemp.ParameterSplit(json.STypeID);
                paralist.AddRange(passSqlContext[1] as List<SqlParameter>);
                whereFilterBranch = " and  BranchId  in(" + passSqlContext[0].ToString() + ")";
            }
            // Two single-row blocks are joined ON 1 = 1 into one row. T holds the stock quantity
            // and value, plus PTypeQty, the count of Ptype rows with SonNum 0 and Deleted 0, which
            // is not branch-filtered. T2 holds the receivable and payable totals, computed as in
            // the account report below. It also holds SumAccountTotal, the sum of ttl00 + total
            // over Atype rows with sonnum '0' under two typeid prefixes, cast to decimal(18,8);
            // both CASE branches produce that same cast.
            string sqlstr = @" SELECT  *  FROM 
                                        ( SELECT ISNULL(SUM(Qty), 0) InventoryQty ,
                                            ISNULL(SUM(Total), 0) InventoryTotal ,
                                            (SELECT  COUNT(TypeID) FROM dbo.Ptype WHERE  SonNum = 0 AND Deleted = 0 ) PTypeQty
                                            FROM  GoodsStocks LEFT JOIN Stock ON Stock.TypeID=GoodsStocks.KtypeId
                                            WHERE  1=1 " + whereFilterBranch + @"
                                        ) T
                                        LEFT JOIN ( 
			                                 SELECT ISNULL(SUM(ARTotal ), 0) SumARTotal ,
                                                    ISNULL(SUM( ApTotal ), 0) SumAPTotal ,
                                                    (SELECT Cast( CASE WHEN Cast(ISNULL(sum(A.ttl00+a.total),0) as int)=ISNULL(sum(A.ttl00+a.total),0) 
                                                                THEN Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,8)) as varchar(20))
                                                                ELSE Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,8)) as varchar(20))
                                                               END as decimal(18,8)) as Total  
                                                    FROM Atype a WHERE  sonnum='0'  AND (typeid like '0000100003%' or typeid like '0000100004%')  " + whereFilterBranch + @" ) SumAccountTotal
                                            FROM  (
                                                        SELECT  CAST(CASE WHEN b.UserType != '1'
                                                                      THEN CAST(ISNULL(t.ARTotal, '0') AS DECIMAL(18,8))
                                                                           - CAST(ISNULL(t.APTotal, '0') AS DECIMAL(18,8))
                                                                      ELSE 0  END AS DECIMAL(18,8)) AS ARTotal ,
                                                                CAST(CASE WHEN b.UserType = '1' THEN CAST(ISNULL(t.APTotal, '0') AS DECIMAL(18,8))
                                                                           - CAST(ISNULL(t.ARTotal, '0') AS DECIMAL(18,8))
                                                                      ELSE 0 END AS DECIMAL(18,8)) APTotal 
                                                         FROM (
                                                                SELECT ISNULL(SUM(ARTotal - Deposit), 0) ARTotal ,
	                                                                   ISNULL(SUM( ApTotal  - prepayment), 0) ApTotal,SUBSTRING(BTypeID, 1,5) BTypeID
                                                                        FROM BranchBtype  WHERE 1=1 " + whereFilterBranch + @"
                                                                        group BY SUBSTRING(BTypeID, 1, 5) 
                                                                    ) t LEFT JOIN Btype b ON t.BTypeID=b.TypeId
                                            ) T
                                      ) T2 ON 1 = 1";


            // The result is a single row containing every column from T and T2.
            DataTable itemdt = dbtemp.Query(sqlstr, paralist.ToArray()).Tables[0];

            return itemdt;
        }

      /// <summary>
        /// 账户统计模块
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataSet GetStatsBoardOfARAPTotalReport(ReqJsonGetStatsBoardOfARAPTotalReport json)
        {
            // The DataSet receives three tables in this order: SumDT, ArDT and ApDT.
            DataSet ds = new DataSet();
            DbHelperSQL dbtemp = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> paralist = new List<SqlParameter>();
            paralist.Add(new SqlParameter("@loginId", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
            //过滤门店
            string whereFilterBranch = "";
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    // The "bb." prefix matches the BranchBtype bb alias used in all three queries.
                    whereFilterBranch = " and   bb.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@loginId )";
                }
            }
            else
            {
                List<object> passSqlContext = dbtemp.ParameterSplit(json.STypeID);
                paralist.AddRange(passSqlContext[1] as List<SqlParameter>);
                whereFilterBranch = " and  bb.BranchId  in(" + passSqlContext[0].ToString() + ")";
            }

            // BranchBtype balances are grouped by the first five characters of BTypeID and joined
            // to Btype. With ARTotal 500, Deposit 100, ApTotal 200 and prepayment 50, the inner
            // sums are 400 and 150. A UserType other than '1' puts the net 250 into ARTotal;
            // UserType '1' puts -250 into APTotal. A prefix with no Btype match has a NULL
            // UserType, so both CASE tests fail and it adds 0 to both.
            string sqlstr = @"SELECT ISNULL(SUM(ARTotal), 0) SumARTotal ,
                                                    ISNULL(SUM(ApTotal), 0) SumAPTotal 
                                            FROM (
                                                        SELECT  CAST(CASE WHEN b.UserType != '1'
                                                                  THEN CAST(ISNULL(t.ARTotal, '0') AS DECIMAL(18,8))
                                                                       - CAST(ISNULL(t.APTotal, '0') AS DECIMAL(18,8))
                                                                  ELSE 0  END AS DECIMAL(18,8)) AS ARTotal ,
                                                            CAST(CASE WHEN b.UserType = '1' THEN CAST(ISNULL(t.APTotal, '0') AS DECIMAL(18,8))
                                                                       - CAST(ISNULL(t.ARTotal, '0') AS DECIMAL(18,8))
                                                                  ELSE 0 END AS DECIMAL(18,8)) APTotal 
                                                     FROM (
                                                            SELECT ISNULL(SUM(ARTotal - Deposit), 0) ARTotal ,
	                                                                        ISNULL(SUM( ApTotal  - prepayment), 0) ApTotal,SUBSTRING(BTypeID, 1,5) BTypeID
                                                                            FROM BranchBtype  bb WHERE 1=1 " + whereFilterBranch + @"
                                                                            group BY SUBSTRING(BTypeID, 1, 5) 
                                                            ) t LEFT JOIN Btype b ON t.BTypeID=b.TypeId
                                          ) bb";


            // Copy detaches the table from the DataSet that Query returned. A DataTable that
            // already belongs to one DataSet cannot be added to another.
            DataTable summary = dbtemp.Query(sqlstr, paralist.ToArray()).Tables[0].Copy();
            summary.TableName = "SumDT";
            ds.Tables.Add(summary);

            // Selects the five Btype rows with the largest ARTotal - Deposit + prepayment -
            // ApTotal, limited to BtypeID prefixes 00002, 00003, 00004 and 00006. With the figures
            // above, that is 500 - 100 + 50 - 200 = 250. Grouping by Btype columns merges the
            // branch rows of one Btype.
            string arsqlstr = @"SELECT  TOP 5 SUM(bb.ARTotal-bb.Deposit+bb.prepayment-bb.ApTotal) SumTotal,b.FullName BTypeName,b.UserCode BTypeCode,b.TypeId BTypeID,b.Tel1 BTypeTel
                                                    FROM    BranchBtype bb
                                                            LEFT JOIN dbo.Btype b ON b.TypeId = bb.BtypeID
                                                            WHERE (bb.BtypeID like '00002%' OR bb.BtypeID like '00003%' OR bb.BtypeID like '00004%'   OR bb.BtypeID like '00006%'  ) " + whereFilterBranch + @"
                                                    GROUP BY b.FullName,b.UserCode,b.TypeId,b.Tel1
                                                    ORDER BY SumTotal DESC";


            DataTable ardt = dbtemp.Query(arsqlstr, paralist.ToArray()).Tables[0].Copy();
            ardt.TableName = "ArDT";
            ds.Tables.Add(ardt);

            // This is the mirror of ArDT: APTotal + Deposit - ARTotal - prepayment for prefixes
            // 00001 and 00007. The same figures give 200 + 100 - 500 - 50 = -250.
            string apsqlstr = @"SELECT  TOP 5 SUM(bb.APTotal+bb.Deposit-bb.ARTotal-bb.prepayment) SumTotal,b.FullName BTypeName,b.UserCode BTypeCode,b.TypeId BTypeID,b.Tel1 BTypeTel
                                                    FROM    BranchBtype bb
                                                            LEFT JOIN dbo.Btype b ON b.TypeId = bb.BtypeID
                                                            WHERE ( bb.BtypeID like '00001%' OR bb.BtypeID like '00007%'  )" + whereFilterBranch + @"
                                                    GROUP BY b.FullName,b.UserCode,b.TypeId,b.Tel1
                                                    ORDER BY SumTotal DESC";


            DataTable apdt = dbtemp.Query(apsqlstr, paralist.ToArray()).Tables[0].Copy();
            apdt.TableName = "ApDT";
            ds.Tables.Add(apdt);
            return ds;

        }
        #endregion

        #region  收款统计表
        /// <summary>
        /// 收款统计表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataSet GetStatsBoardOfBuySaleTrendReport(ReqJsonGetCollectionReport json)
        {
            // This overload builds a collection report with three tables. SumDT holds the grand
            // total, ItemDT one page of per-employee totals, and ItemBodyDT each listed employee's
            // totals per payment type.
            DataSet ds = new DataSet();
            DbHelperSQL dbtemp = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> paralist = new List<SqlParameter>();
            // The dates are bound exactly as given, without the "" fallback used by the other
            // reports.
            paralist.Add(new SqlParameter("@beginDate", SqlDbType.VarChar) { Value = json.BeginDate });
            paralist.Add(new SqlParameter("@endDate", SqlDbType.VarChar) { Value = json.EndDate });
            paralist.Add(new SqlParameter("@loginId", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
            //过滤经办人权限
            string whereCommon = "", whereCommon1 = "";
            // Rights are loaded unconditionally here because ENum, SNum and ANum are all read
            // below.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            // An explicit employee replaces the employee-rights rule. Without one, any ENum other
            // than "1" limits bills to employees listed for the login in Belrator_ERight.
            // whereCommon and whereCommon1 are both spliced into the DLYNDX subquery of all three
            // queries.
            if (!string.IsNullOrEmpty(json.ETypeID))
            {
                whereCommon += " and EtypeId=@etypeid";
                paralist.Add(new SqlParameter("@etypeid", SqlDbType.VarChar) { Value = json.ETypeID });
            }
            else if (ENum != "1")
            {
                whereCommon1 = whereCommon1 + " and   EtypeId  in ( SELECT  RightID FROM  Belrator_ERight WHERE Etypeid=@loginId )";
            }

            //过滤门店
            if (string.IsNullOrEmpty(json.STypeID))
            {
                if (SNum != "1")
                {
                    whereCommon1 = whereCommon1 + " and   BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@loginId )";
                }
            }
            else
            {
                List<object> passSqlContext = dbtemp.ParameterSplit(json.STypeID);
                paralist.AddRange(passSqlContext[1] as List<SqlParameter>);
                whereCommon1 = whereCommon1 + " and  BranchId  in(" + passSqlContext[0].ToString() + ")";
            }
            //过滤账户权限
            string whereFilterAccount = "";
            // Any ANum other than "1" restricts the DlyA account lines to accounts listed for the
            // login in Belrator_ARight.
            if (ANum != "1")
            {
                whereFilterAccount = whereFilterAccount + " and   b.AtypeId IN (SELECT RightID FROM Belrator_ARight WHERE Etypeid=@loginId )";
            }


            // Bills of the listed VchType values come from DLYNDX, with BranchId2 used as BranchId
            // for type 222, and are joined to their DlyA lines. Lines with paytypeid 2, or with
            // paytypeid 3 on one specific account, count negatively. Lines with UsedType 3 on type
            // 12 are dropped, as are lines with a negative paytypeid. EXISTS keeps a line if its
            // account and derived branch appear in FN_GetPowerRangeAFull's result. It also keeps
            // it if exactly one Employee row has TypeId '00000' and a 00001 branch while the
            // bill's branch does not start with 00001.
            string sumsqlstr = @"SELECT  isnull(sum(total),0) SumTotal FROM (
	                                                   SELECT a.EtypeId,a.BranchId,b.paytypeid,CASE WHEN (paytypeid = 2 ) OR (paytypeid = 3 and  atypeId ='0000200887') THEN -Total ELSE Total END  Total
	                                            FROM  ( 
                                                                SELECT Vchcode,DATE,Redold,etypeid,inputno,Draft,PHID,vchType,BtypeId,CASE WHEN Vchtype = 222 THEN BranchId2 ELSE BranchId END AS BranchId  
                                                                    FROM DLYNDX 
                                                                WHERE VchType IN (11,4,24,45,12,100,222,224) " + whereCommon + whereCommon1 + @"
                                                            ) A 
	                                                    INNER JOIN DlyA B ON A.Vchcode = B.VchCode 
	                                            where 1 = 1    AND (B.UsedType <> 3 OR B.VchType <> 12) AND A.Draft = 2 AND A.Redold = 'F' AND paytypeid >-1 " + whereFilterAccount + @"
		                                                AND A.[DATE]>=@beginDate AND A.[DATE]<=@endDate 
		                                                AND EXISTS (SELECT 1 FROM (SELECT * FROM dbo.FN_GetPowerRangeAFull('00000','0000100003,0000100004,0000400003,0000299999,0000200887',''))#AListTemp WHERE (#AListTemp.TypeID = B.AtypeId AND #AListTemp.BranchID = A.BranchId)
		                                                OR ((SELECT COUNT(1) FROM dbo.Employee WHERE TypeId = '00000' AND BranchId LIKE '00001%') = 1 AND A.BranchId NOT LIKE '00001%'))
                                                ) t  ";
            // SumDT always has exactly one row, because ISNULL gives 0 when no line matches.
            DataTable sumdt = dbtemp.Query(sumsqlstr, paralist.ToArray()).Tables[0].Copy();
            sumdt.TableName = "SumDT";
            ds.Tables.Add(sumdt);

            // Per-employee totals are numbered by ROW_NUMBER in EtypeId order and paged 50 at a
            // time: CountNub 1 keeps ids 1 to 50, and CountNub 3 keeps 101 to 150. The INNER JOIN
            // to PayTypeid drops lines without a PayTypeid row, a join that SumDT does not have.
            // ItemName and ItemCode come from Employee and are NULL when no employee matches.
            string itemsqlstr = "SELECT * FROM ("+@"
                                                            SELECT ROW_NUMBER()over(order by t.EtypeId) as id,isnull(sum(total),0) ItemSumTotal,
                                                            t.EtypeId ItemID,bra.FullName ItemName ,bra.UserCode ItemCode FROM
	                                                                (
	                                                                        SELECT a.EtypeId,a.BranchId,b.paytypeid,CASE WHEN (paytypeid = 2 ) OR (paytypeid = 3 and  atypeId ='0000200887') THEN -Total ELSE Total END  Total
	                                                                FROM  ( 
                                                                                    SELECT Vchcode,DATE,Redold,etypeid,inputno,Draft,PHID,vchType,BtypeId,CASE WHEN Vchtype = 222 THEN BranchId2 ELSE BranchId END AS BranchId  
                                                                                        FROM DLYNDX 
                                                                                    WHERE VchType IN (11,4,24,45,12,100,222,224) " + whereCommon + whereCommon1 + @"
                                                                                ) A 
	                                                                        INNER JOIN DlyA B ON A.Vchcode = B.VchCode 
	                                                                where 1 = 1     AND (B.UsedType <> 3 OR B.VchType <> 12) AND A.Draft = 2 AND A.Redold = 'F' AND paytypeid >-1 " + whereFilterAccount + @"
		                                                                    AND A.[DATE]>=@beginDate AND A.[DATE]<=@endDate 
		                                                                    AND EXISTS (SELECT 1 FROM (SELECT * FROM dbo.FN_GetPowerRangeAFull('00000','0000100003,0000100004,0000400003,0000299999,0000200887',''))#AListTemp WHERE (#AListTemp.TypeID = B.AtypeId AND #AListTemp.BranchID = A.BranchId)
		                                                                    OR ((SELECT COUNT(1) FROM dbo.Employee WHERE TypeId = '00000' AND BranchId LIKE '00001%') = 1 AND A.BranchId NOT LIKE '00001%'))
                                                                    ) t

                                                                INNER JOIN PayTypeid pay on t.paytypeid=pay.PayTypeid
                                                                LEFT JOIN Employee bra ON bra.TypeId=t.EtypeId
                                                        GROUP BY t.EtypeId,bra.FullName,bra.UserCode
                                                ) t WHERE id BETWEEN " + ((Convert.ToInt32(json.CountNub) - 1) * 50 + 1) + " AND " + (Convert.ToInt32(json.CountNub) * 50);

            DataTable itemdt = dbtemp.Query(itemsqlstr, paralist.ToArray()).Tables[0].Copy();
            itemdt.TableName = "ItemDT";
            ds.Tables.Add(itemdt);

            //获取所有的Item的TypeID
            string itemTypeIDS = "''";
            for (int i = 0; i < itemdt.Rows.Count; i++)
            {
                // Each ItemID on the page is bound as @itemId0, @itemId1 and so on, and these are
                // added only after the first two queries have run. For three items the list reads
                // @itemId0,@itemId1,@itemId2.
                string itemParaName = "@itemId" + i;
                paralist.Add(new SqlParameter(itemParaName, SqlDbType.VarChar) { Value = itemdt.Rows[i]["ItemID"].ToString() });
                if (i == 0)
                {
                    itemTypeIDS = itemParaName;
                }
                else
                {
                    itemTypeIDS = itemTypeIDS + "," + itemParaName;
                }

            }
            // Gives, for each employee on the page and each payment type, the total of the same
            // filtered lines. The label is '银行' for PayTypeid 1 and the PayTypeid name otherwise.
            // ItemID links each row back to its ItemDT row.
            string itembodyIDS = @"SELECT SUM(t.total) Total,CASE WHEN pay.PayTypeid=1 THEN '银行' ELSE  pay.Name END AccountName,t.EtypeId ItemID
                                                    FROM (
	                                                       SELECT a.EtypeId,a.BranchId,b.paytypeid,CASE WHEN (paytypeid = 2 ) OR (paytypeid = 3 and  atypeId ='0000200887') THEN -Total ELSE Total END  Total
	                                                                FROM  ( 
                                                                                    SELECT Vchcode,DATE,Redold,etypeid,inputno,Draft,PHID,vchType,BtypeId,CASE WHEN Vchtype = 222 THEN BranchId2 ELSE BranchId END AS BranchId  
                                                                                        FROM DLYNDX 
                                                                                    WHERE VchType IN (11,4,24,45,12,100,222,224) " + whereCommon + whereCommon1 + @"
                                                                                ) A 
	                                                                        INNER JOIN DlyA B ON A.Vchcode = B.VchCode 
	                                                                where 1 = 1  AND (B.UsedType <> 3 OR B.VchType <> 12) AND A.Draft = 2 AND A.Redold = 'F' AND paytypeid >-1 " + whereFilterAccount + @"
		                                                                    AND A.[DATE]>=@beginDate AND A.[DATE]<=@endDate 
		                                                                    AND EXISTS (SELECT 1 FROM (SELECT * FROM dbo.FN_GetPowerRangeAFull('00000','0000100003,0000100004,0000400003,0000299999,0000200887',''))#AListTemp WHERE (#AListTemp.TypeID = B.AtypeId AND #AListTemp.BranchID = A.BranchId)
		                                                                    OR ((SELECT COUNT(1) FROM dbo.Employee WHERE TypeId = '00000' AND BranchId LIKE '00001%') = 1 AND A.BranchId NOT LIKE '00001%'))
                                                                    ) t
                                                    INNER JOIN PayTypeid pay on t.paytypeid=pay.PayTypeid
                                                WHERE  t.EtypeId  in (" + itemTypeIDS + @")
                                        group BY pay.Name,pay.PayTypeid,t.EtypeId";
            DataTable itembodydt = dbtemp.Query(itembodyIDS, paralist.ToArray()).Tables[0].Copy();
            itembodydt.TableName = "ItemBodyDT";
            ds.Tables.Add(itembodydt);
            return ds;

        }

        #endregion

        #region 会员统计表
        /// <summary>
        /// 会员统计表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetVipStoredCard(ReqJsonGetVipStoredCard json)
        {
            //密码转换
            string md = SysPassWord(json.PassWord,1);
                // The password converted by SysPassWord in mode 1 is bound as @PassWord and
                // returned as userPass beside the stored PassWord column. The query itself does
                // not filter on either value.
                SqlParameter[] paralist = new SqlParameter[] {
                 new SqlParameter("@BranchId",SqlDbType.VarChar) { Value = json.STypeID },
                    new SqlParameter("@PassWord",SqlDbType.VarChar) { Value = md},
                    new SqlParameter("@CardNo",SqlDbType.VarChar) { Value =json.CardNo}
                  };

            // The card is found by CardNo, limited to card types bound in VipCardbound to the
            // branch passed in STypeID; no match gives an empty table. CardState 0, 2 and 3 map to
            // 停用, 挂失 and 作废, and any other value maps to 启用. Integral values pass through
            // decimal(18,8) into varchar(20).
            string sqlstr = @"SELECT vs.ValidDate,CAST(ISNULL(AllConsume,0) AS DECIMAL(18,8)) SumTotal,
	                                           CAST(CAST(AllIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS SumIntegral,
	                                           CAST(CAST(UndoIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS Integral,
	                                           SaveMoney StoredTotal,VS.Comment,HolderTel,CardNo,CardID,HolderName,CAST(IsAllowAdd AS VARCHAR(10)) IsAllowAdd,
	                                           CASE WHEN CardState = '0' THEN '停用' WHEN CardState = '2' THEN '挂失' WHEN CardState = '3' THEN '作废' ELSE '启用' END AS StateName,
                                              @PassWord  userPass,PassWord
                                         FROM  VipCards VS
                                                left join VipCardTypes VT on VT.OrderID=VS.CardTypeID
                                         WHERE CardNo=@CardNo  AND CardTypeID IN (SELECT CardTypeId FROM dbo.VipCardbound WHERE BranchId=@BranchId)";

            DataTable dt = SQLDBManger.getDbHelper(json.DbName).Query(sqlstr, paralist).Tables[0];

            return dt;
        }

        /// <summary>
        /// 检查会员卡余额是否足够
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="vchCode"></param>
        /// <param name="billType"></param>
        /// <returns></returns>
        public override DataTable CheckVipBalance(string dbName, string vchCode, string billType)
        {
            DbHelperSQL dbhelper = SQLDBManger.getDbHelper(dbName);
            // This single @VchCode array is reused by whichever query below runs.
            SqlParameter[] paralist = new SqlParameter[] { new SqlParameter("@VchCode", SqlDbType.VarChar) { Value = vchCode } };
            // For sale bills, returns every card whose SaveMoney is below the line Total, on lines
            // with UsedType 2 and a non-zero VipCardID. For example, a Total of 120 against a
            // SaveMoney of 100 returns that card. An empty result means no such shortfall was
            // found.
            if (billType=="Sale")
            {
                string sqlstr = @"SELECT  vs.CardID,vs.CardNo
                                                    FROM dbo.SaleBillA sa
                                                            INNER JOIN VipCards vs ON sa.VipCardID = vs.CardID AND sa.Total > vs.SaveMoney
                                                    WHERE VchCode =@VchCode AND UsedType=2
                                                            AND VipCardID<> 0";
                return dbhelper.Query(sqlstr, paralist).Tables[0];
            }
            // Retail bills apply the same test to RetailBillA.
            if(billType=="Retail")
            {
                string sqlstr = @"SELECT  vs.CardID,vs.CardNo
                                                    FROM dbo.RetailBillA sa
                                                            INNER JOIN VipCards vs ON sa.VipCardID = vs.CardID AND sa.Total > vs.SaveMoney
                                                     WHERE VchCode =@VchCode AND UsedType=2
                                                            AND VipCardID<> 0";
                return dbhelper.Query(sqlstr, paralist).Tables[0];
            }
            // Any other billType gets an empty DataTable with no columns and no rows.
            return new DataTable();
        }



        #endregion

    }
}
