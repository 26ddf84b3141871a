/*
 * Builds and runs the SQL behind a statistics board for one account database: sales and purchase
 * trends and totals, a top-five stock-by-warehouse list, an instant summary, receivable and
 * payable balances with top-five lists, per-employee collection figures with paging, and
 * stored-value card lookup and balance checks. Most methods start the same way. They get a
 * DbHelperSQL for json.DbName and then build a branch filter. If the caller sent an STypeID list,
 * ParameterSplit turns it into SQL parameters. If the list is empty, the filter comes from the
 * login's rights after GetUserPower has filled the inherited SNum and related fields. Where a
 * method builds that filter, it splices the text into its queries and passes the matching
 * parameter array to Query. Dates and login IDs go into the SQL text through EscapeSqlLiteral,
 * while the card lookups bind SqlParameters. Results are DataTables, or DataSets holding named
 * table copies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;
using Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30: BasePhoneInterface
    {
        /// <summary>
        /// 获取销售｜采购走势
        /// </summary>
        /// <param name="json">入参</param>
        /// <param name="sumtotal">汇总金额</param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfBuySaleTrendReport(ReqJsonGetStatsBoardOfBuySaleTrendReport json, ref string sumtotal)
        {
            DbHelperSQL sqlHelper = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> sqlParams = new List<SqlParameter>(); ;
            string stype = "";
            #region 所属门店
            // With no branch list from the caller, the filter falls back to the login's rights.
            // GetUserPower must run first because it writes SNum and the other right fields that
            // this class shares across methods. An SNum of "1" leaves stype empty, so all branches
            // are counted.
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID,
                                ref PNum, ref BNum, ref KNum,
                                ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    stype = @" and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid='"+ EscapeSqlLiteral(json.LoginID) + "' )";
                }
            }
            else
            {
                // ParameterSplit returns the IN-list text at index 0 and its matching SqlParameter
                // list at index 1. Both must be used together so the placeholders spliced into
                // stype resolve when sqlParams is passed to Query.
                List<Object> listTexts = sqlHelper.ParameterSplit(json.STypeID);
                sqlParams.AddRange(listTexts[1] as List<SqlParameter>);
                stype = " and b.BranchId  in(" + listTexts[0].ToString() + ")";
            }
           
            #endregion

            // The same escaped dates feed both the total query and the per-period query, so
            // sumtotal and the chart rows cover the same range.
            string beginDate = EscapeSqlLiteral(json.BeginDate);
            string endDate = EscapeSqlLiteral(json.EndDate);
            string vchtype = "";
            // fh is a sign prefix placed before b.Tax_total: "-" for "SaleTrendReport" and empty
            // otherwise, so sales amounts are negated before summing. Any ReportName other than
            // "SaleTrendReport" takes the purchase voucher codes.
            string fh = "-";
            if (json.ReportName == "SaleTrendReport")
            {
                vchtype = "'11','45','12','224','100','24','222'";
            }
            else
            {
                fh = "";
                vchtype = "'6','34'";

            }
            #region 汇总金额
            // This is the grand total for the range, returned through sumtotal. ISNULL makes it 0
            // when no voucher matches. It applies the same Draft '2' and Redold 'F' conditions as
            // the chart queries below, so the total agrees with the chart.
            string sumDT = @"SELECT ISNULL(SUM("+fh+@"b.Tax_total),0) SumTotal
                                                                             FROM  Dlyndx A,DlyData b 
                                                                    WHERE  a.Vchcode=b.Vchcode and a.VchType IN ("+vchtype+@") AND a.Draft = '2'  AND a.Redold = 'F' "+stype+@"
                                                                                AND a.Date>= '"+ beginDate+@"' AND a.Date<= '"+ endDate + @"'";
            // An aggregate without GROUP BY always returns exactly one row, so Rows[0][0] exists
            // even for an empty range and reads "0" then.
            sumtotal= sqlHelper.Query(sumDT, sqlParams.ToArray()).Tables[0].Rows[0][0].ToString();
            #endregion
            string sql = "";
            // Year mode uses the numbers 1 to 12 from master..spt_values (type 'p') to give one
            // row per month. These are left-joined to monthly sums, so months without vouchers
            // show 0. Months are matched by MONTH() alone, so the same month from different years
            // in the range adds into one row.
            if (json.DateType == "Year")//年
            {
                sql = @"SELECT CAST(t.BillDate AS VARCHAR(10))+'月' ItemName,
                                                    ISNULL(bill.Total, 0) ItemValue
                                            FROM    ( SELECT    number BillDate FROM master..spt_values    WHERE type = 'p' AND number <= 12 AND number >= 1   ) T
                                                    LEFT JOIN ( SELECT  SUM("+fh+@"b.Tax_total) Total ,
                                                                        MONTH( a.Date) monthDate
                                                                FROM    Dlyndx A,DlyData b 
                                                                WHERE   a.Vchcode=b.Vchcode and  a.VchType IN (" + vchtype + @")  AND a.Draft = '2'  AND a.Redold = 'F' 
                                                                        AND  a.Date>='"+ beginDate + @"' AND a.Date<='"+ endDate + @"'  "+ stype + @"
                                                                GROUP BY MONTH(a.Date)
                                                        ) bill ON bill.monthDate = BillDate";
            }
            else
            {
              // Day mode: datecut is how many consecutive day rows are generated starting at
              // beginDate. It is 7 by default, or, for DateType "Month", the day count of the
              // current month taken from DateTime.Now, not from beginDate. For example, a 31-day
              // current month gives numbers 0 to 30, which is 31 dates.
              string datecut="7";
                if (json.DateType == "Month")
                {
                    datecut = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month).ToString();

                }

                // Each generated day is formatted with style 120 as yyyy-mm-dd text and joined to
                // per-date sums on a.Date. Days with no match show 0. The label keeps only the day
                // of the month, so the fifth day of any month becomes '5号'.
                sql = @" SELECT CAST(DAY(T.BillDate) AS VARCHAR(10))+'号' ItemName,ISNULL(Total,0) ItemValue
                                                 FROM    ( SELECT    CONVERT(VARCHAR(10), DATEADD(day, number, '" + beginDate + @"' ), 120) AS BillDate    FROM      master..spt_values
                                                                        WHERE     type = 'p' AND number < "+ datecut + @"
                                                                    ) t
                                                        LEFT JOIN ( SELECT  SUM("+fh+@"b.Tax_total) Total , a.Date billDate
                                                                    FROM    Dlyndx A,DlyData b 
                                                                    WHERE   a.Vchcode=b.Vchcode and  a.VchType IN ( " + vchtype + @" )   AND a.Draft = '2'  AND a.Redold = 'F' 
                                                                             AND  a.Date>='" + beginDate + @"' AND a.Date<='" + endDate + @"'  " + stype + @"
                                                                    GROUP BY a.Date
                                                          ) bill ON bill.billDate = t.BillDate";
            }

            // sqlParams holds the branch placeholders from ParameterSplit. It is empty when the
            // filter came from user rights, and the query text then has no placeholders.
            return sqlHelper.Query(sql, sqlParams.ToArray()).Tables[0];
        }
        /// <summary>
        /// 获取采购概要
        /// </summary>
        /// <param name="json">入参</param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfBuyReport(ReqJsonGetStatsBoardOfBuySaleReport json)
        {
            DbHelperSQL sqlHelper = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> sqlParams = new List<SqlParameter>(); ;
            string stype = "";
            #region 所属门店
            // This is the same branch filter as the trend report: the caller's list if given,
            // otherwise the login rights loaded by GetUserPower.
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID,
                                ref PNum, ref BNum, ref KNum,
                                ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    stype = @" and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid='" + EscapeSqlLiteral(json.LoginID) + @"' )";
                }
            }
            else
            {
                List<Object> listTexts = sqlHelper.ParameterSplit(json.STypeID);
                sqlParams.AddRange(listTexts[1] as List<SqlParameter>);
                stype = " and b.BranchId  in(" + listTexts[0].ToString() + ")";
            }

            #endregion
            // Returns one row with the summed tax-inclusive total, without the sign flip used for
            // sales, and the count of vouchers with codes '6' and '34', the pair the trend report
            // uses for purchases. COUNT(DISTINCT A.Vchcode) is needed because the join to DlyData
            // gives one row per detail line.
            string sql = @"SELECT ISNULL(SUM(b.Tax_total),0) SumTotal,COUNT( DISTINCT A.Vchcode) BillsQty
                                                    FROM  Dlyndx A,DlyData b 
                                        WHERE  a.Vchcode=b.Vchcode and   a.VchType IN ('6','34') AND a.Draft = '2'  AND a.Redold = 'F' " + stype + @"
                                                    AND a.Date>= '" + EscapeSqlLiteral(json.BeginDate) + @"' AND a.Date<= '" + EscapeSqlLiteral(json.EndDate) + @"'";
            return sqlHelper.Query(sql, sqlParams.ToArray()).Tables[0];
        }
        /// <summary>
        /// 获取销售概要
        /// </summary>
        /// <param name="json">入参</param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfSaleReport(ReqJsonGetStatsBoardOfBuySaleReport json)
        {
            DbHelperSQL sqlHelper = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> sqlParams = new List<SqlParameter>(); ;
            string stype = "";
            #region 所属门店
            // The branch filter is built the same way as in the other board methods. The resulting
            // stype is spliced into both the outer query and the CustomerNewQty subquery below.
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID,
                                ref PNum, ref BNum, ref KNum,
                                ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    stype = @" and b.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid='" + EscapeSqlLiteral(json.LoginID) + @"' )";
                }
            }
            else
            {
                List<Object> listTexts = sqlHelper.ParameterSplit(json.STypeID);
                sqlParams.AddRange(listTexts[1] as List<SqlParameter>);
                stype = " and b.BranchId  in(" + listTexts[0].ToString() + ")";
            }

            #endregion
            string beginDate = EscapeSqlLiteral(json.BeginDate);
            string endDate = EscapeSqlLiteral(json.EndDate);
            // The sales summary negates totals as the trend report does for sales. CustomerNewQty
            // counts distinct BtypeId values that had qualifying sales in the range and whose
            // Belrator_BTypeEditMain CreateTime, cut by SUBSTRING(…,0,11) to its first 10
            // characters, falls between beginDate and endDate as a string comparison. The subquery
            // declares its own A and b aliases. The branch placeholders appear twice, but one
            // parameter set serves both because SQL Server matches parameters by name.
            string sql = @"SELECT ISNULL(SUM(-b.Tax_total),0) SumTotal,COUNT(DISTINCT A.Vchcode) BillsQty,
                                        (
                                                SELECT COUNT( DISTINCT  b.BtypeId)
                                                FROM    Dlyndx A,DlyData b 
                                                WHERE   a.Vchcode=b.Vchcode and  a.VchType IN ( '11', '45', '12', '224', '100', '24', '222' )  AND a.Draft = '2' AND a.Redold = 'F'
                                                         AND  a.Date<= '"+ endDate + @"' AND a.Date>= '"+ beginDate + @"'  "+stype+@"
                                                         AND b.BtypeId IN ( SELECT BTypeID FROM   Belrator_BTypeEditMain WHERE  Deleted = 0 AND SUBSTRING(CreateTime,0,11) <='"+ endDate + @"'  AND SUBSTRING(CreateTime,0,11) >='"+ beginDate + @"' )
                                        )  CustomerNewQty
                                                    FROM  Dlyndx A,DlyData b 
                                        WHERE   a.Vchcode=b.Vchcode and   a.VchType IN ('11','45','12','224','100','24','222') AND a.Draft = '2'  AND a.Redold = 'F' 
                                                    AND a.Date>= '" + beginDate + @"' AND a.Date<= '" + endDate + @"'"+stype;
                                        
            return sqlHelper.Query(sql, sqlParams.ToArray()).Tables[0];
        }
        /// <summary>
        /// 商品概要/商品TOP5
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfInventoryTopReport(ReqJsonGetStatsBoardOfInventoryTopReport json)
        {
            DbHelperSQL sqlHelper = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> sqlParams = new List<SqlParameter>(); ;
            string stype = "";
            #region 所属门店
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID,
                                ref PNum, ref BNum, ref KNum,
                                ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    // Here the filter starts with "where", not "and", because it is the only
                    // condition on the stock queries. BranchId is unqualified, so it must resolve
                    // in the GoodsStocks/Stock join.
                    stype = @" where  BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid='" + EscapeSqlLiteral(json.LoginID) + @"' )";
                }
            }
            else
            {
                List<Object> listTexts = sqlHelper.ParameterSplit(json.STypeID);
                sqlParams.AddRange(listTexts[1] as List<SqlParameter>);
                stype = " where BranchId  in(" + listTexts[0].ToString() + ")";
            }
            #endregion
            // Lists the top five warehouses by stock value. Percentage is a warehouse's total ×
            // 100 divided by the total over the same branch filter. NULLIF turns a zero
            // denominator into NULL, so the result becomes NULL and the outer ISNULL reports 0.
            // For example, 250 out of 1000 gives 25.
            string sql = @" SELECT TOP 5 SUM(Qty) SumQty,SUM(Total) SumTotal,s.TypeID KTypeID,s.UserCode KTypeCode,s.FullName KTypeName,
                                                ISNULL( CAST(SUM(Total) * 100 / NULLIF((SELECT  ISNULL(SUM(Total), 1) SumAllTotal FROM GoodsStocks a  INNER JOIN Stock s ON s.TypeID = a.KtypeId  "+stype+@" ),0) AS DECIMAL(18, 8)),0) Percentage
                                        FROM    GoodsStocks a
                                                INNER JOIN Stock s ON s.TypeID = a.KtypeId "+stype+ @"
                                        GROUP BY s.TypeID,s.UserCode,s.FullName
                                        ORDER BY SumTotal DESC";
            return sqlHelper.Query(sql, sqlParams.ToArray()).Tables[0];
        }
        /// <summary>
        /// 获取即时统计
        /// </summary>
        /// <param name="json">入参</param>
        /// <returns></returns>
       public override DataTable GetStatsBoardOfInstantSumReports(ReqJsonGetStatsBoardOfInstantSumReports json)
        {
            DbHelperSQL sqlHelper = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> sqlParams = new List<SqlParameter>(); ;
            string stype = "";
            #region 所属门店
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID,
                                ref PNum, ref BNum, ref KNum,
                                ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    // The filter starts with "and" and uses an unqualified BranchId because it is
                    // appended to several different subqueries below: stock, Atype and
                    // BranchBtype.
                    stype = @" and   BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid='" + EscapeSqlLiteral(json.LoginID) + @"' )";
                }
            }
            else
            {
                List<Object> listTexts = sqlHelper.ParameterSplit(json.STypeID);
                sqlParams.AddRange(listTexts[1] as List<SqlParameter>);
                stype = " and  BranchId  in(" + listTexts[0].ToString() + ")";
            }

            #endregion
            #region （本期往来与上期往来：不包含 应收临时往来单位(00007)、应付临时往来单位(00006)）
            // Produces one row by joining two single-row subqueries with ON 1 = 1. T holds stock
            // quantity and value, plus PTypeQty, the count of Ptype rows with SonNum 0 and Deleted
            // 0, which ignores the branch filter. T2 holds SumARTotal, SumAPTotal and
            // SumAccountTotal, the sum of ttl00 + total over Atype rows with sonnum '0' under the
            // two listed type-ID prefixes.
            string sql = @"SELECT  *  FROM 
                                        ( SELECT ISNULL(SUM(Qty), 0) InventoryQty ,
                                            ISNULL(SUM(Total), 0) InventoryTotal ,
                                            (SELECT  COUNT(TypeID) FROM Ptype WHERE  SonNum = 0 AND Deleted = 0 ) PTypeQty
                                            FROM  GoodsStocks LEFT JOIN Stock ON Stock.TypeID=GoodsStocks.KtypeId
                                            WHERE  1=1 "+stype+@"
                                        ) T
                                        LEFT JOIN ( 
			                                SELECT ISNULL(SUM(ARTotal ), 0) SumARTotal ,
                                                    ISNULL(SUM( ApTotal ), 0) SumAPTotal ,
                                                    (SELECT Cast( CASE WHEN Cast(ISNULL(sum(A.ttl00+a.total),0) as int)=ISNULL(sum(A.ttl00+a.total),0) 
                                                                THEN Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,8)) as varchar(20))
                                                                ELSE Cast(Cast(ISNULL(sum(A.ttl00+a.total),0) as decimal(18,9)) as varchar(20))
                                                               END as decimal(18,8)) as Total  
                                                    FROM Atype a WHERE  sonnum='0'  AND (typeid like '0000100003%' or typeid like '0000100004%')  "+stype+@" ) SumAccountTotal
                                            FROM  (
                                                        SELECT  CAST(CASE WHEN b.UserType != '1'
                                                                      THEN CAST(ISNULL(t.ARTotal, '0') AS DECIMAL(18,8))
                                                                           - CAST(ISNULL(t.APTotal, '0') AS DECIMAL(18,8))
                                                                      ELSE 0  END AS DECIMAL(18, 8)) AS ARTotal ,
                                                                CAST(CASE WHEN b.UserType = '1' THEN CAST(ISNULL(t.APTotal, '0') AS DECIMAL(18,8))
                                                                           - CAST(ISNULL(t.ARTotal, '0') AS DECIMAL(18,8))
                                                                      ELSE 0 END AS DECIMAL(18,8)) APTotal 
                                                         FROM (
                                                                SELECT ISNULL(SUM(ARTotal - Deposit), 0) ARTotal ,
	                                                                   ISNULL(SUM( ApTotal  - prepayment), 0) ApTotal,SUBSTRING(BTypeID, 1,5) BTypeID
                                                                        FROM BranchBtype  WHERE 1=1 AND SUBSTRING(BranchID, 1,5)='00001' "+stype+@"
                                                                        group BY SUBSTRING(BTypeID, 1, 5) 
                                                                    ) t LEFT JOIN Btype b ON t.BTypeID=b.TypeId
                                                            where B.typeid NOT LIKE '00007%' AND B.typeid NOT LIKE '00006%'
                                            ) T
                                      ) T2 ON 1 = 1";
            #endregion
            // In T2, BranchBtype rows whose BranchID starts with '00001' are grouped by the first
            // five characters of BTypeID. For Btype.UserType other than '1', ARTotal is (ARTotal −
            // Deposit) − (ApTotal − prepayment). For UserType '1', APTotal is the reverse
            // difference.
            return sqlHelper.Query(sql, sqlParams.ToArray()).Tables[0];
        }
        /// <summary>
        /// 各类往来余额与收欠款TOP5
        /// </summary>
        /// <param name="json">入参</param>
        /// <returns></returns>
       public override DataSet GetStatsBoardOfARAPTotalReport(ReqJsonGetStatsBoardOfARAPTotalReport json)
        {
            // Three queries fill this DataSet in order, as tables named SumDT, ArDT and ApDT.
            DataSet dataSet = new DataSet();
            DbHelperSQL sqlHelper = SQLDBManger.getDbHelper(json.DbName);
            List<SqlParameter> sqlParams = new List<SqlParameter>(); ;
            string stype = "";
            #region 所属门店
            if (string.IsNullOrEmpty(json.STypeID))
            {
                GetUserPower(json.DbName, json.LoginID,
                                ref PNum, ref BNum, ref KNum,
                                ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    // The filter is qualified with the alias bb, so every query in this method
                    // must alias BranchBtype as bb.
                    stype = @" and   bb.BranchId  in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid='"+ EscapeSqlLiteral(json.LoginID) + @"' )";
                }
            }
            else
            {
                List<Object> listTexts = sqlHelper.ParameterSplit(json.STypeID);
                sqlParams.AddRange(listTexts[1] as List<SqlParameter>);
                stype = " and  bb.BranchId  in(" + listTexts[0].ToString() + ")";
            }

            #endregion
            #region 汇总往来余额
            // Uses the same net receivable and payable computation as the instant summary. Amounts
            // are grouped on the first five characters of BTypeID (LEN('00000') is 5) and put into
            // ARTotal or APTotal by Btype.UserType. Groups under '00007' and '00006' are dropped,
            // and only BranchID values starting with '00001' are read.
            string sumDT =@"SELECT ISNULL(SUM(ARTotal), 0) SumARTotal ,
                                                    ISNULL(SUM(ApTotal ), 0) SumAPTotal 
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
	                                                                        ISNULL(SUM( ApTotal  - prepayment), 0) ApTotal,SUBSTRING(BTypeID, 1, LEN('00000') + 0) BTypeID
                                                                            FROM BranchBtype  bb WHERE 1=1 AND SUBSTRING(BranchID, 1,5)='00001'  "+stype+@"
                                                                            group BY SUBSTRING(BTypeID, 1, LEN('00000') + 0) 
                                                            ) t LEFT JOIN Btype b ON t.BTypeID=b.TypeId
                                                        where B.typeid NOT LIKE '00007%' AND B.typeid NOT LIKE '00006%'
                                            ) bb";
            // Copy() detaches the result from the DataSet that Query returned. A DataTable can
            // belong to only one DataSet, and Tables.Add would throw otherwise.
            DataTable PBodyDT = sqlHelper.Query(sumDT, sqlParams.ToArray()).Tables[0].Copy();
            PBodyDT.TableName = "SumDT";
            dataSet.Tables.Add(PBodyDT);
            #endregion
            #region 应收往来
            // Lists the top five units with IDs under '00002', '00003' or '00004', ranked by
            // ARTotal − Deposit + prepayment − ApTotal. Rows are joined to Btype on the full
            // BtypeID, unlike the summary, which groups on the five-character prefix.
            string arTotalDT = @"SELECT  TOP 5 SUM(bb.ARTotal-bb.Deposit+bb.prepayment-bb.ApTotal) SumTotal,
                                                    b.FullName BTypeName,b.UserCode BTypeCode,b.TypeId BTypeID,b.Tel1 BTypeTel
                                                    FROM    BranchBtype bb
                                                            LEFT JOIN dbo.Btype b ON b.TypeId = bb.BtypeID
                                                           WHERE (bb.BtypeID like '00002%' OR bb.BtypeID like '00003%' OR bb.BtypeID like '00004%'   ) AND SUBSTRING(bb.BranchID, 1,5)='00001'" + stype+@"
                                                    GROUP BY b.FullName,b.UserCode,b.TypeId,b.Tel1
                                                    ORDER BY SumTotal DESC";
            PBodyDT = sqlHelper.Query(arTotalDT, sqlParams.ToArray()).Tables[0].Copy();
            PBodyDT.TableName = "ArDT";
            dataSet.Tables.Add(PBodyDT);
            #endregion
            #region 应付往来
            // Lists the top five units under '00001', ranked by APTotal + Deposit − ARTotal −
            // prepayment, the sign-reversed form of the receivable expression above.
            string apTotalDT = @"SELECT  TOP 5 SUM(bb.APTotal+bb.Deposit-bb.ARTotal-bb.prepayment) SumTotal,b.FullName BTypeName,b.UserCode BTypeCode,b.TypeId BTypeID,b.Tel1 BTypeTel
                                                    FROM    BranchBtype bb
                                                            LEFT JOIN dbo.Btype b ON b.TypeId = bb.BtypeID
                                                            WHERE bb.BtypeID like '00001%'  AND SUBSTRING(bb.BranchID, 1,5)='00001' " +stype+@"
                                                    GROUP BY b.FullName,b.UserCode,b.TypeId,b.Tel1
                                                    ORDER BY SumTotal DESC";
            // Reassigning PBodyDT does not affect tables already added, because each Copy() is a
            // separate object.
            PBodyDT = sqlHelper.Query(apTotalDT, sqlParams.ToArray()).Tables[0].Copy();
            PBodyDT.TableName = "ApDT";
            dataSet.Tables.Add(PBodyDT);
            #endregion
            return dataSet;
        }
        /// <summary>
        /// 员工部门业绩报表
        /// </summary>
        /// <param name="json">入参</param>
        /// <returns></returns>
        public override DataSet GetStatsBoardOfBuySaleTrendReport(ReqJsonGetCollectionReport json)
        {
            // Unlike the other board methods, rights are always loaded here, and ANum rather than
            // SNum decides the rights filter.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DbHelperSQL sqlHelper = SQLDBManger.getDbHelper(json.DbName);
            DataSet resultDataSet = new DataSet();
            string branchSql = "";
            if (!string.IsNullOrEmpty(json.STypeID))
            {
                // Branch and employee lists arrive comma-separated. After escaping, each comma
                // becomes ',' so a list "x,y" turns into ('x','y'). These lists are inlined, so
                // the queries in this method pass no parameter array.
                branchSql = " and  a.Branchid in ('" + EscapeSqlLiteral(json.STypeID).Replace(",", "','") + "')";
            }
            string etypeSql = "";
            if (!string.IsNullOrEmpty(json.ETypeID))
            {
                etypeSql = " and  a.etypeid in ('" + EscapeSqlLiteral(json.ETypeID).Replace(",", "','") + "')";
            }

            #region 权限

            string sqlRightWhere = "";
            // When ANum is not "1", only accounts listed for the login in Belrator_ARight are
            // counted, in all three queries.
            if (ANum != "1")
            {
                sqlRightWhere = sqlRightWhere + " and   a.AtypeId IN (SELECT RightID FROM Belrator_ARight WHERE Etypeid='" + EscapeSqlLiteral(json.LoginID) + "' )";
            }        
            #endregion
            string beginDate = EscapeSqlLiteral(json.BeginDate);
            string endDate = EscapeSqlLiteral(json.EndDate);
            // One-row total over DlyA. Amounts on account '0000299999' are subtracted and all
            // others added, limited to the listed voucher types, the listed account IDs and
            // prefixes, non-red-reversed rows and the date range.
            string sqlSUM = @"SELECT   ISNULL(SUM(CASE a.atypeid   WHEN '0000299999' THEN -a.total  ELSE a.total  END),0) AS SumTotal
                                                    FROM    DlyA a
                                                    LEFT JOIN DlyNdx dn ON a.VchCode = dn.Vchcode
                                                    WHERE   a.vchtype IN ( 4, 66, 11, 45, 12, 13, 222, 224, 12, 13, 250, 24, 26 ) --参照BS:vchtype IN ( 4, 66, 12, 13, 26 )--
                                                         AND a.RedOld = 'F'  " + sqlRightWhere+@"
                                                         AND a.[date] >= '" + beginDate + @"'
                                                         AND a.[date] <= '" + endDate + @"'" + 
                                                         branchSql + etypeSql + @"
                                                         AND ( LEFT(a.[atypeid], 10) = '0000100003' OR LEFT(a.[atypeid], 10) = '0000100004' OR a.atypeid = '000040000300006' OR a.atypeid = '0000299999'  OR a.atypeid = '000040000300663' )";
            DataTable sumDT = sqlHelper.Query(sqlSUM).Tables[0].Copy();
            sumDT.TableName = "SumDT";
            resultDataSet.Tables.Add(sumDT);
            // Per-employee totals use the same filters and sign rule, grouped by DlyNdx.EtypeId. A
            // DlyA row with no DlyNdx match groups under '00000'. Names and codes come from
            // joining Employee on DlyA.EtypeId, while grouping uses the DlyNdx employee.
            string sqlItem = @"SELECT  ISNULL(dn.EtypeId, '00000') AS [ItemID] ,e.UserCode ItemCode,e.FullName ItemName,
                                        SUM(CASE a.atypeid WHEN '0000299999' THEN -a.total ELSE a.total END) AS ItemSumTotal 
                                        FROM    DlyA a
                                        LEFT JOIN DlyNdx dn ON a.VchCode = dn.Vchcode
                                        LEFT JOIN dbo.Employee e ON e.TypeId=a.EtypeId
                                        WHERE   a.vchtype IN ( 4, 66, 11, 45, 12, 13, 222, 224, 12, 13, 250, 24, 26 ) --参照BS:vchtype IN ( 4, 66, 12, 13, 26 )--
                                            AND a.RedOld = 'F' " + sqlRightWhere+ @"
                                            AND a.[date] >= '" + beginDate + @"'
                                            AND a.[date] <= '" + endDate + @"'" +
                                            branchSql+etypeSql +@"
                                            AND ( LEFT(a.[atypeid], 10) = '0000100003' OR LEFT(a.[atypeid], 10) = '0000100004' OR a.atypeid = '000040000300006' OR a.atypeid = '0000299999'  OR a.atypeid = '000040000300663' )
                                        GROUP BY dn.EtypeId,e.FullName ,e.UserCode";
            // The paging dictionary passed to Sql_table asks for rows starting at json.CountNub
            // with 50 per page, so ItemDT holds only one page of employees.
            Dictionary<string, object> pagingInfo = new Dictionary<string, object>();
            pagingInfo.Add("isNeedPaging", true);
            pagingInfo.Add("startIndex", json.CountNub);
            pagingInfo.Add("pageLength", 50);
            DataTable itemDT = sqlHelper.Sql_table(sqlItem, pagingInfo).Copy();
            itemDT.TableName = "ItemDT";
            resultDataSet.Tables.Add(itemDT);
            //各帐类
            string accountTypeIDvalue = "''";
            for (int i = 0; i < itemDT.Rows.Count; i++)
            {
                if (i == 0)
                {
                    accountTypeIDvalue = "'" + EscapeSqlLiteral(itemDT.Rows[i]["ItemID"].ToString()) + "'";
                }
                else
                {
                    accountTypeIDvalue = accountTypeIDvalue + ",'" + EscapeSqlLiteral(itemDT.Rows[i]["ItemID"].ToString()) + "'";
                }
            }
            // Breaks each employee on the page down by account, grouped by employee and account,
            // with the account name from Atype matched on both TypeId and BranchId. The page's ID
            // list is applied to a.EtypeId in place of etypeSql, although those IDs were taken
            // from dn.EtypeId.
            string sqlItemBody = @"SELECT  ISNULL(dn.EtypeId, '00000') AS [ItemID],
                                                          SUM(CASE a.atypeid WHEN '0000299999' THEN -a.total ELSE a.total END) AS Total
                                                          ,Atype.FullName AccountName
                                                    FROM    DlyA a
                                                    LEFT JOIN DlyNdx dn ON a.VchCode = dn.Vchcode
                                                    LEFT JOIN Atype ON Atype.TypeId=a.AtypeId AND  Atype.BranchID=a.BranchId
                                                    WHERE   a.vchtype IN ( 4, 66, 11, 45, 12, 13, 222, 224, 12, 13, 250, 24, 26 ) --参照BS:vchtype IN ( 4, 66, 12, 13, 26 )--
		                                                    AND a.RedOld = 'F' " + sqlRightWhere + @"
                                                           AND a.[date] >= '" + beginDate + @"'
                                                           AND a.[date] <= '" + endDate + @"'" 
                                                           +branchSql+@" and  a.EtypeId  in ("+ accountTypeIDvalue + @")
                                                           AND ( LEFT(a.[atypeid], 10) = '0000100003'  OR LEFT(a.[atypeid], 10) = '0000100004' OR a.atypeid = '000040000300006' OR a.atypeid = '0000299999' OR a.atypeid = '000040000300663')
                                                    GROUP BY dn.EtypeId,a.aTypeid,Atype.FullName";
            DataTable itemBodyDT = sqlHelper.Query(sqlItemBody).Tables[0].Copy();
            itemBodyDT.TableName = "ItemBodyDT";
            resultDataSet.Tables.Add(itemBodyDT);
            return resultDataSet;
        }
        /// <summary>
        /// 会员储值卡
        /// </summary>
        /// <param name="json">入参</param>
        /// <returns></returns>
        public override DataTable GetVipStoredCard(ReqJsonGetVipStoredCard json)
        {
            // SysPassWord with mode 1 transforms the supplied password. The query returns it as
            // userPass next to the stored PassWord column, and no password condition appears in
            // the WHERE clause.
            string passWord = SysPassWord(json.PassWord, 1);
            SqlParameter[] sqlParams =
            {
                  new SqlParameter("@BranchId", SqlDbType.VarChar)
                  {
                      // STypeID is bound as @BranchId. A card is returned only if its card type is
                      // bound to that branch in VipCardbound, it is not deleted and its CardNo
                      // matches.
                      Value= json.STypeID
                  },
                  new SqlParameter("@PassWord", SqlDbType.VarChar)
                  {
                      Value= passWord
                  },
                  new SqlParameter("@CardNo", SqlDbType.VarChar)
                  {
                      Value= json.CardNo
                  }
            };
            // StateName maps CardState '0', '2' and '3' to labels and shows any other value as
            // enabled. Integral values pass through decimal(18,8) into varchar(20).
            string sql = @"SELECT vs.ValidDate,CAST(ISNULL(AllConsume,0) AS DECIMAL(18,8)) SumTotal,
	                                           CAST(CAST(AllIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS SumIntegral,
	                                           CAST(CAST(UndoIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS Integral,
	                                           SaveMoney StoredTotal,VS.Comment,HolderTel,CardNo,CardID,HolderName,CAST(IsAllowAdd AS VARCHAR(10)) IsAllowAdd,
	                                           CASE WHEN CardState = '0' THEN '停用' WHEN CardState = '2' THEN '挂失' WHEN CardState = '3' THEN '作废' ELSE '启用' END AS StateName,
                                               @PassWord  userPass,PassWord
                                         FROM  VipCards VS
                                         left join VipCardTypes VT on VT.OrderID=VS.CardTypeID
                                         WHERE VS.Deleted='0' AND CardNo=@CardNo  AND CardTypeID IN (SELECT CardTypeId FROM dbo.VipCardbound WHERE BranchId=@BranchId)";

            DbHelperSQL sqlHelper = SQLDBManger.getDbHelper(json.DbName);
            return sqlHelper.Query(sql, sqlParams).Tables[0];
        }
        /// <summary>
        /// 检查储值卡余额是否足够
        /// </summary>
        /// <param name="dbName">账套库名</param>
        /// <param name="vchCode">单据编号</param>
        /// <param name="billType">单据类型</param>
        /// <returns></returns>
        public override DataTable CheckVipBalance(string dbName, string vchCode,string billType)
        {
            DbHelperSQL sqlHelper = SQLDBManger.getDbHelper(dbName);
            // Only "Sale" and "Retail" are checked. Any other billType returns a new, empty
            // DataTable with no columns.
            if (billType == "Sale" || billType == "Retail")
            {
                string sqlType = "SELECT BillTypeID FROM dbo.Belrator_BillNameGrasp WHERE BillType='" + billType + @"'";
                // Looks up the bill type ID for the name. Rows[0] requires a matching row in
                // Belrator_BillNameGrasp.
                string billTypeID = sqlHelper.Query(sqlType).Tables[0].Rows[0][0].ToString();

                SqlParameter[] sqlParams =
                {
                      new SqlParameter("@VchCode", SqlDbType.VarChar)
                      {
                          Value= vchCode
                      },
                      new SqlParameter("@BillTypeID", SqlDbType.VarChar)
                      {
                          Value= billTypeID
                      }
                };
                // Returns each card whose stored balance SaveMoney is below the Total of a BakDly
                // row for this voucher and type, with UsedType 2 and a non-zero card ID. An empty
                // result means no such row was found.
                string sql = @"SELECT vs.CardID,vs.CardNo
                                                FROM  dbo.BakDly  a
                                                   INNER JOIN VipCards vs ON a.VipCardID = vs.CardID AND a.Total > vs.SaveMoney
                                                WHERE Vchcode=@VchCode AND UsedType=2 AND VchType=@BillTypeID  AND VipCardID<>0";

                return sqlHelper.Query(sql, sqlParams).Tables[0];
            }
            return new DataTable();
        }
    }
}
