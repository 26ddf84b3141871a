/*
 * Builds and runs SQL Server report queries for the phone interface, one override per report. Each
 * method gets a DbHelperSQL for the tenant database named in the request. Most also call
 * GetUserPower and check the PNum/BNum/KNum/ANum/SNum flags it fills. Any flag that is not "1"
 * adds a join or IN filter against a Belrator_*Right table keyed by the login id. Values reach the
 * SQL in one of two ways: as SqlParameters, or as text escaped by QuoteLiteral inside quoted
 * literals. Paged reports first run a separate total query, then hand the detail query to
 * Sql_table with a fixed page length of 50.
 */
using DBUtility.DBManager;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Returns one row per branch with the summed amount for the date range, and fills dtSum
        /// with the grand total for the same filters. The main query starts from Branch and LEFT
        /// JOINs the money rows, so a branch with no matching rows still appears, with total 0 from
        /// ISNULL inside SUM.
        /// </summary>
        public override DataTable GetCostBranchReport(GetCostBranchReport json, ref DataTable dtSum)
        {
            // ANum is read right after this call to decide whether the account-rights join is
            // added.
            GetUserPower(json.DbName, json.LoginID);
            DbHelperSQL sqlDBHelper = SQLDBManger.getDbHelper(json.DbName);
            // With NotZero "1", the filter goes into the outer WHERE after the LEFT JOIN, so it is
            // tested per money row before grouping. Zero-amount rows are dropped, and so is any
            // branch with no rows at all, because NULL<>0 is not true. Without it, such a branch
            // shows total 0.
            string ashx = "";
            if (json.NotZero == "1")
            {
                ashx = " and moneys.total<>0";
            }

            // When ANum is not "1", an INNER JOIN on Belrator_ARight keeps only rows whose atypeid
            // is granted to this login. It is placed only in the first half of each UNION ALL; the
            // second half, with its fixed account ids, has no such join. The login id goes through
            // QuoteLiteral because it sits inside a quoted literal.
            string Aright = "";
            if (ANum != "1")
            {
                Aright = " INNER JOIN Belrator_ARight T ON  T.RightID = b.atypeid  AND t.etypeid = '" + QuoteLiteral(json.LoginID) + "'";
            }
            // Filters on the money rows' BranchId and EtypeId, built from the request id lists and
            // substituted into both halves of each union.
            string STypeID = StrConverToWhereLikes("b.BranchId", json.STypeID_);
            string STypeID_ = StrConverToWhereLikes("b.EtypeId", json.ETypeID_);

            // Placeholders: {0} branch filter on br, {1} EtypeId filter, {2} NotZero filter,
            // {3}/{4} escaped begin/end dates, {5} rights join, {6} BranchId filter on the money
            // rows. Both union halves share the voucher-type list, the date range, the draft = 2
            // test and the NOT EXISTS exclusion. The first half takes account ids starting with
            // '00004' except two sub-prefixes; the second takes three fixed ids. In both halves,
            // atypeid '0000200004' has its sign flipped before summing. Only branches with Sonnum
            // = 0 are listed.
            string strSql = string.Format(@"  
                SELECT br.BranchID STypeID,br.FullName STypeName,br.UserCode STypeCode,SUM(CAST(ISNULL(moneys.total,0) AS DECIMAL(18,8))) total
                FROM  Branch  br  LEFT JOIN
                   (       
                        SELECT CASE WHEN b.atypeid = '0000200004' THEN -b.Total ELSE b.Total END AS total,BranchId 
                                FROM MoneyBillA  b {5}
                        WHERE   b.vchtype IN ( 35, 36, 125,4,66 ) 
                                AND b.date >= '{3}'
                                AND b.date <= '{4}'
                                AND LEFT(b.atypeid, 5) = '00004'
                                AND b.atypeid NOT LIKE '0000400001%'
                                AND b.atypeid NOT LIKE '0000400002%'
                                AND ( b.vchtype <> 125 OR ( b.vchtype = 125  AND b.xtypeid <> '' ) )
                                AND b.draft = 2
                                AND NOT EXISTS ( SELECT 1 FROM   MoneyBill d WHERE  dlyvchcode = b.vchcode AND vchtype = 35 AND redold = 'F' )
                                 {6}    {1}
                      UNION ALL
                                SELECT CASE WHEN b.atypeid = '0000200004' THEN -b.Total ELSE b.Total END AS total,BranchId 
                                        FROM MoneyBillA b
                                WHERE   b.vchtype IN ( 35, 36, 125 ,4,66) 
                                        AND b.date >= '{3}'
                                        AND b.date <= '{4}'
                                        AND ( b.atypeid = '000010188800002' OR b.atypeid = '000010188800003' OR b.atypeid = '0000200004' )
                                        AND ( b.vchtype <> 125 OR ( b.vchtype = 125  AND b.xtypeid <> '' ) )
                                        AND b.draft = 2
                                        AND NOT EXISTS ( SELECT 1 FROM   MoneyBill d WHERE  dlyvchcode = b.vchcode AND vchtype = 35 AND redold = 'F' )
                                        {6}  {1}
                ) moneys ON br.BranchID=moneys.BranchId
                WHERE  br.Sonnum=0  {0}  {2}
                GROUP BY br.BranchID,br.FullName,br.UserCode"
              , StrConverToWhereLikes("br.BranchId", json.STypeID_), STypeID_, ashx, QuoteLiteral(json.BeginDate), QuoteLiteral(json.EndDate), Aright, STypeID
              );
            // Grand total over the same union as the main query, with no Branch join, so the br
            // filter and the NotZero filter are not applied here. Placeholders are renumbered: {0}
            // BranchId filter, {1} EtypeId filter, {2}/{3} dates, {4} rights join. ISNULL makes an
            // empty result 0 instead of NULL.
            string strSql2 = string.Format(@"  
                SELECT  CAST(ISNULL(SUM(total),0) AS DECIMAL(18,8)) SumTotal
                FROM  
                   (       
                        SELECT CASE WHEN b.atypeid = '0000200004' THEN -b.Total ELSE b.Total END AS total,BranchId 
                             FROM MoneyBillA b  {4}
                        WHERE   b.vchtype IN ( 35, 36, 125,4,66 ) 
                                AND b.date >= '{2}'
                                AND b.date <= '{3}'
                                AND LEFT(b.atypeid, 5) = '00004'
                                AND b.atypeid NOT LIKE '0000400001%'
                                AND b.atypeid NOT LIKE '0000400002%'
                                AND ( b.vchtype <> 125 OR ( b.vchtype = 125  AND b.xtypeid <> '' ) )
                                AND b.draft = 2
                                AND NOT EXISTS ( SELECT 1 FROM   MoneyBill d WHERE  dlyvchcode = b.vchcode AND vchtype = 35 AND redold = 'F' )
                                 {0}    {1}
                  UNION ALL
                        SELECT CASE WHEN b.atypeid = '0000200004' THEN -b.Total ELSE b.Total END AS total,BranchId 
                             FROM MoneyBillA b
                        WHERE   b.vchtype IN ( 35, 36, 125 ,4,66) 
                                AND b.date >= '{2}'
                                AND b.date <= '{3}'
                                AND ( b.atypeid = '000010188800002' OR b.atypeid = '000010188800003' OR b.atypeid = '0000200004' )
                                AND ( b.vchtype <> 125 OR ( b.vchtype = 125  AND b.xtypeid <> '' ) )
                                AND b.draft = 2
                                AND NOT EXISTS ( SELECT 1 FROM   MoneyBill d WHERE  dlyvchcode = b.vchcode AND vchtype = 35 AND redold = 'F' )
                                 {0}  {1}
                 ) moneys "
              , STypeID, STypeID_, QuoteLiteral(json.BeginDate), QuoteLiteral(json.EndDate), Aright
              );
            // The total is queried on its own, so it covers every matching row, not just the page
            // returned below.
            dtSum = sqlDBHelper.Query(strSql2).Tables[0];

            // Paging options for Sql_table: startIndex comes from the request's CountNub, and the
            // page length is fixed at 50.
            System.Collections.Generic.Dictionary<string, object> _paramDict = new System.Collections.Generic.Dictionary<string, object>()
            {
                {"isNeedPaging", true},
                {"startIndex", json.CountNub},
                {"pageLength", 50}
            };

            // The detail query has no ORDER BY of its own, so the row order across pages is
            // whatever Sql_table applies.
            return sqlDBHelper.Sql_table(strSql, _paramDict);
        }


        /// <summary>
        /// Sums money rows per expense item by joining Expenses to MoneyBillA on branch and on
        /// xtypeid = typeid. The result is not paged. Rows are grouped by AtypeId, FullName,
        /// UserCode and Rec and ordered by Rec, so one AtypeId appears more than once if its
        /// Expenses rows carry different Rec values.
        /// </summary>
        public override DataTable GetCostATypeReport(GetCostATypeReport json)
        {
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            // Dates are bound as parameters here rather than quoted into the text. A null date
            // becomes an empty string.
            List<SqlParameter> parster = new List<SqlParameter>();
            parster.Add(new SqlParameter("@beginDate", (object)json.BeginDate ?? ""));
            parster.Add(new SqlParameter("@endDate", (object)json.EndDate ?? ""));

            // The rights join uses @LoginID, and that parameter is added only when the join text
            // is, so the SQL and the parameter list stay in step.
            string Aright = "";
            if (ANum != "1")
            {
                Aright = " INNER JOIN Belrator_ARight T ON  T.RightID = b.atypeid  AND t.etypeid = @LoginID";
                parster.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
            }

            string ashx = "";
            if (ashx == "1")
            {
                ashx = " and b.total<>0";
            }
            // Filter texts for {0} and {1} in both halves of the union; {2} is the rights join and
            // {3} is ashx.
            string STypeID = StrConverToWhereLikes("b.BranchId", json.STypeID_);
            string STypeID_ = StrConverToWhereLikes("b.EtypeId", json.ETypeID_);

            // Same union and sign rule as the branch report. Here each money row also needs a
            // matching Expenses row on branchid and typeid, and the outer query groups on the
            // expense columns instead of the branch.
            string strSql = string.Format(@"  
                SELECT SUM(CAST(ISNULL(moneys.total,0) AS DECIMAL(18,8))) Total,AtypeId ATypeID,FullName ATypeName,UserCode ATypeCode
                FROM   
                   (       
                                SELECT  a.Rec,CASE WHEN b.atypeid = '0000200004' THEN -b.Total ELSE b.Total END AS total,a.AtypeId,a.FullName,a.UserCode  
                                        FROM 
                                                Expenses a INNER JOIN MoneyBillA  b  ON A.branchid = b.branchid AND A.typeid = b.xtypeid  {2}
                                WHERE   b.vchtype IN ( 35, 36, 125 ,4,66) 
                                        AND b.date >= @beginDate
                                        AND b.date <= @endDate
                                        AND LEFT(b.atypeid, 5) = '00004'
                                        AND b.atypeid NOT LIKE '0000400001%'
                                        AND b.atypeid NOT LIKE '0000400002%'
                                        AND ( b.vchtype <> 125 OR ( b.vchtype = 125  AND b.xtypeid <> '' ) )
                                        AND b.draft = 2
                                        AND NOT EXISTS ( SELECT 1 FROM   MoneyBill d WHERE  dlyvchcode = b.vchcode AND vchtype = 35 AND redold = 'F' )
                                        {0}  {1}  {3}
                      UNION ALL
                                SELECT a.Rec,CASE WHEN b.atypeid = '0000200004' THEN -b.Total ELSE b.Total END AS total,a.AtypeId,a.FullName,a.UserCode 
                                        FROM  Expenses a INNER JOIN MoneyBillA  b  ON A.branchid = b.branchid AND A.typeid = b.xtypeid
                                WHERE   b.vchtype IN ( 35, 36, 125,4,66 ) 
                                        AND b.date >= @beginDate
                                        AND b.date <= @endDate
                                        AND ( b.atypeid = '000010188800002'
                                                   OR b.atypeid = '000010188800003'
                                                  OR b.atypeid = '0000200004'
                                            )
                                        AND ( b.vchtype <> 125 OR ( b.vchtype = 125  AND b.xtypeid <> '' ) )
                                        AND b.draft = 2
                                        AND NOT EXISTS ( SELECT 1 FROM   MoneyBill d WHERE  dlyvchcode = b.vchcode AND vchtype = 35 AND redold = 'F' )
                                        {0}  {1}  {3}
                ) moneys 
                GROUP BY AtypeId,FullName,UserCode,Rec order by Rec  "
              , STypeID, STypeID_, Aright, ashx
              );

            // The helper is fetched only after the SQL is built; nothing before this point touches
            // the database.
            DbHelperSQL sqlDBHelper = SQLDBManger.getDbHelper(json.DbName);
            return sqlDBHelper.Query(strSql, parster.ToArray()).Tables[0];
        }

        /// <summary>
        /// Reports sales history for products sold to one customer, BTypeID_, in one date range, in
        /// pages of 50, and fills sumdt with the total quantity and amount. One FROM/WHERE template
        /// is shared by the total query and the detail query, so both always cover the same rows.
        /// </summary>
        public override DataTable PTypeHistorySaleReportData(GetPTypeHistorySaleReport json, ref DataTable sumdt)
        {

            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DbHelperSQL sqlDBHelper = SQLDBManger.getDbHelper(json.DbName);

            // A product-rights join is added when PNum is not "1", and a customer-rights join when
            // BNum is not "1". Either, both or neither may be present.
            string StrToken = "";
            if (PNum != "1")
            {
                StrToken += " INNER JOIN Belrator_PRight wp ON wp.RightID=b.PtypeId AND wp.Etypeid='" + QuoteLiteral(json.LoginID) + "' ";
            }
            if (BNum != "1")
            {
                StrToken += " INNER JOIN Belrator_BRight wb ON wb.RightID=A.BtypeId AND wb.Etypeid='" + QuoteLiteral(json.LoginID) + "' ";
            }

            // Placeholders: {0}/{1} escaped dates, {2} json.STypeID_ inserted as-is right after
            // "A.BranchID", {3} escaped customer id, {4} rights joins. Because {2} follows the
            // column name directly, STypeID_ must carry its own comparison, such as "= '...'" or
            // "IN (...)".
            string strTemplate = string.Format(@" 
                                                                      FROM   Dlyndx A 
		                                                                    INNER JOIN  DlyData B  ON   A.vchcode = B.vchcode 
                                                                            {4}
                                                                      WHERE A.vchtype IN ('11','12','45','24','222','224','100') 
                                                                            AND A.Redold = 'F'
                                                                            AND A.Draft = '2'
                                                                            AND A.Date >= '{0}'
                                                                            AND A.Date <= '{1}'
                                                                            AND A.BranchID {2}
                                                                            AND A.BtypeId='{3}'
                                                                     ", QuoteLiteral(json.BeginDate), QuoteLiteral(json.EndDate), json.STypeID_, QuoteLiteral(json.BTypeID_), StrToken);//执行的SQL语句

            #region 查询销售合计
            // Quantity and tax total are negated so stored sales rows add up as positive figures.
            // With no matching rows both sums come back as 0.
            string strSqlSum = string.Format(@"SELECT   CAST(ISNULL(SUM(-b.Qty),0) as DECIMAL(18,8)) SumQty,CAST(ISNULL(SUM(-B.Tax_total),0) as DECIMAL(18,8)) SumTotal  {0}  ", strTemplate);
            #endregion

            #region 查询销售往来账目明细

            string strSql = "";
            // SumType "1" groups per product and returns an empty BillDate. Any other value groups
            // per product and date, newest dates first. Price is the negated tax total divided by
            // the negated quantity, and 0 when the quantity nets to zero. Example: rows with Qty
            // -3 and -2 and Tax_total -150 and -100 give Qty 5, Total 250, Price 50.
            if (json.SumType == "1")
            {
                strSql = string.Format(@" 
                                    SELECT p.TypeID PTypeID,p.FullName PTypeName,p.UserCode PTypeCode,detaile.Qty,'' BillDate,detaile.Price,detaile.Total,p.RetailPrice
                                                FROM
                                                    (
                                                        SELECT  b.PTypeID,SUM(-b.Qty) Qty,SUM(-B.Tax_total) Total,
                                                            CASE WHEN SUM(-b.Qty) = 0 THEN 0 ELSE - SUM(Tax_total) / SUM(-b.Qty) END price
                                                        {0} GROUP BY b.PtypeId
                                                   ) detaile
                                                     INNER JOIN Ptype p ON p.TypeID=detaile.PTypeID order by p.TypeID asc", strTemplate);

            }
            else
            {
                // Same columns as the summary branch, but grouped by date too, so one product can
                // return one row per date.
                strSql = string.Format(@" 
                                    SELECT p.TypeID PTypeID,p.FullName PTypeName,p.UserCode PTypeCode,detaile.Qty,detaile.Date BillDate,detaile.Price,detaile.Total,p.RetailPrice
                                                FROM
                                                    (
                                                        SELECT   A.date, b.PTypeID,SUM(-b.Qty) Qty,SUM(-B.Tax_total) Total,
                                                            CASE WHEN SUM(-b.Qty) = 0 THEN 0 ELSE - SUM(Tax_total) / SUM(-b.Qty) END price
                                                        {0} GROUP BY b.PtypeId,a.date
                                                   ) detaile
                                                     INNER JOIN Ptype p ON p.TypeID=detaile.PTypeID order by detaile.date desc,p.typeid asc", strTemplate);
            }
            #endregion

            // The total is computed before paging and does not depend on CountNub.
            sumdt = sqlDBHelper.Query(strSqlSum).Tables[0];

            // Same paging contract as the branch report: CountNub is the start index and 50 rows
            // is the page length.
            Dictionary<string, object> _paramDict = new Dictionary<string, object>();
            _paramDict.Add("isNeedPaging", true);
            _paramDict.Add("startIndex", json.CountNub);
            _paramDict.Add("pageLength", 50);

            return sqlDBHelper.Sql_table(strSql, _paramDict);
        }

        /// <summary>
        /// Returns one customer's contact, tax and bank fields with receivable and payable
        /// balances. Only rows where deleted and stop are '0' are returned. The loginID argument is
        /// not used in the query.
        /// </summary>
        public override DataTable GetBTypeDetailInfo(string dbName, string bTypeID, string loginID)
        {
            // The balance subquery sums ARTotal - deposit and APTotal - prepayment over every
            // BranchBtype row for the customer, across all branches. Joined ON 1=1, it attaches
            // the same two figures to each returned row, and ISNULL gives 0 when the customer has
            // no rows.
            string strSql = " SELECT UserCode,FullName,\r\n                                                Address AS Area,tel1 AS Tel,Person ,tel2 AS MoPhone ,\r\n                                                PostCode,faxno AS Fax,Email,Comment,Address,taxno AS TaxNumber ,\r\n                                                Account AS BankAccount ,\r\n                                                Bank AS BankName,\r\n                                                a.ARTotal,a.APTotal\r\n                                         FROM   BType b\r\n                                                LEFT JOIN BtypeDistribute bb ON b.TypeId = bb.BtypeId\r\n                                                LEFT JOIN  (SELECT  \r\n                                                                                ISNULL(SUM(ARTotal - deposit),0) ARTotal ,\r\n                                                                                ISNULL(SUM(APTotal - prepayment),0) AS APTotal\r\n                                                                        FROM   BranchBtype BR\r\n                                                                        WHERE     BR.BtypeID=@BTypeID ) a ON 1=1" + @"
                                         WHERE  deleted = '0'
                                                AND stop = '0'
                                                AND TypeId = @BTypeID";
            // Only @BTypeID is bound; a null id becomes an empty string, which matches no TypeId
            // unless one is stored empty.
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@BTypeID", SqlDbType.VarChar) { Value = bTypeID ?? "" }
            };
            return SQLDBManger.getDbHelper(dbName).Query(strSql, parameters).Tables[0];
        }

        //采购查询货品库存界面 FZ
        public override DataTable GetPtypeStock(string DbName, string pTypeID, string loginID, string CountNub,  ref string sumQty)
        {
            // Returns the non-zero stock of one product per store, color and size, in pages of 50.
            // sumQty is set to the total of those quantities as text.
            DbHelperSQL dBHelper = SQLDBManger.getDbHelper(DbName);
            GetUserPower(DbName, loginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            string strRights = "";
            // When KNum is not "1", an INNER JOIN on Belrator_kRight keeps only stores granted to
            // the login; the same text goes into both queries.
            if (KNum != "1")
            {
                strRights += "  INNER JOIN Belrator_kRight wk ON wk.RightID=a.KtypeId AND wk.Etypeid='" + QuoteLiteral(loginID) + "'  ";
            }
            // Escaped once and reused in both queries inside quoted literals.
            string pTypeIDLiteral = QuoteLiteral(pTypeID);
            // Detail rows use INNER JOINs to Stock, Size and Color, so a stock line whose store,
            // size or color row is missing is left out. Rows are ordered by store, product, color
            // and size so page boundaries stay stable.
            string strSql = "SELECT  a.KtypeId ,stock.FullName KtypeName,c.ColorId ,Color.Name ColorName,c.Qty ,c.SizeId ,Size.Name SizeName\r\n                                                    FROM    GoodsStocks a\r\n                                                            INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId \r\n                                                            INNER JOIN Stock ON Stock.TypeID = a.KtypeId\r\n                                                            INNER JOIN Size ON Size.SizeId = c.SizeId\r\n                                                            INNER JOIN Color ON Color.ColorId = c.ColorId " + strRights + "\r\n                                                    WHERE   a.PtypeId = '" + pTypeIDLiteral + "'\r\n                                                            AND c.Qty <> 0\r\n                                                    ORDER BY a.KtypeId,a.PtypeId , c.ColorId,c.SizeId";
            // The total uses LEFT JOINs to Stock, Size and Color. A stock line still counts here
            // even when one of those rows is missing.
            string strSql2 = "SELECT  isnull(sum(c.Qty),0) sumQty\r\n                                                    FROM    GoodsStocks a\r\n                                                            INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId " + strRights + "\r\n                                                            LEFT JOIN Stock ON Stock.TypeID = a.KtypeId\r\n                                                            LEFT JOIN Size ON Size.SizeId = c.SizeId\r\n                                                            LEFT JOIN Color ON Color.ColorId = c.ColorId\r\n                                                    WHERE   a.PtypeId = '" + pTypeIDLiteral + "'\r\n                                                            AND c.Qty <> 0";

            // ISNULL makes the aggregate 0 when nothing matches, so the first cell always exists
            // and sumQty is never null.
            sumQty = dBHelper.Query(strSql2).Tables[0].Rows[0][0].ToString();

            System.Collections.Generic.Dictionary<string, object> _paramDict = new System.Collections.Generic.Dictionary<string, object>();
            _paramDict.Add("isNeedPaging", true);
            _paramDict.Add("startIndex", CountNub);
            _paramDict.Add("pageLength", 50);

            // A second helper for the same database runs the paged detail query; CountNub is the
            // start index.
            return SQLDBManger.getDbHelper(DbName).Sql_table(strSql, _paramDict);
        }

        /// <summary>
        /// Doubles every single quote so a value can sit between quotes in SQL text, e.g. O'Neil
        /// becomes O''Neil. Null becomes an empty string. The result is only meant for use inside
        /// '...' literals.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Lists each price type configured for the login in Belrator_UserPriceLimit, with this
        /// product's price for it, or 0 when the product has none. Price types whose id starts with
        /// YSZK or YSCGZK are left out, and rows are ordered by PriceType.
        /// </summary>
        public override DataTable GetPtypePrice(string dbName, string pTypeID, string loginID)
        {
            // The inner union supplies the product's prices, keyed by price type id. PtypePrice
            // rows keep their own ids, except 'LSSJ1', which is renamed to 'RetailPrice'; types M,
            // K, D and the CKCB id are excluded. The product's MininumPrice is added under the
            // fixed id '88881'. Each login price type matches these ids through the LEFT JOIN.
            string strSql = "SELECT  wupl.FullName priceName,ISNULL(t.Price,0) price,wupl.PriceType\r\n                                        FROM    Belrator_UserPriceLimit wupl\r\n                                                LEFT JOIN ( SELECT  pt.type ,\r\n                                                                    pp.Price ,\r\n                                                                    pt.DisplayName ,\r\n                                                                    CASE WHEN pp.PriceTypeID = 'LSSJ1'\r\n                                                                            THEN 'RetailPrice'\r\n                                                                            ELSE pp.PriceTypeID\r\n                                                                    END PriceTypeID\r\n                                                            FROM    PtypePrice pp\r\n                                                                    LEFT JOIN PriceType pt ON pp.PriceTypeid = pt.PriceTypeID\r\n                                                            WHERE   pp.Ptypeid = @PTypeID\r\n                                                                    AND pt.type != 'M'\r\n                                                                    AND pt.type != 'K'\r\n                                                                        AND pt.type != 'D'\r\n                                                                    AND pt.PriceTypeID != 'CKCB'\r\n                                                            UNION ALL\r\n                                                            SELECT  '2' ,\r\n                                                                    MininumPrice Price ,\r\n                                                                    '最低售价' ,\r\n                                                                    '88881' PriceTypeID\r\n                                                            FROM    Ptype\r\n                                                            WHERE   typeid = @PTypeID" + @"
                                                            ) T ON t.PriceTypeID = wupl.PriceType
                                        WHERE   wupl.loginid = @LoginID AND wupl.PriceType NOT LIKE 'YSZK%' AND wupl.PriceType NOT LIKE 'YSCGZK%' ORDER BY wupl.PriceType";

            // Both ids are bound as VarChar; null inputs become empty strings.
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@PTypeID", SqlDbType.VarChar) { Value = pTypeID ?? "" },
                new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = loginID ?? "" }
            };
            return SQLDBManger.getDbHelper(dbName).Query(strSql, parameters).Tables[0];
        }

        /// <summary>
        /// 根据单据类型判断，查询期初单据时,单据修改之前往来的费用
        /// </summary>
        /// <param name="billTypeID">类型id</param>
        /// <param name="billNumberID">单据编号</param>
        /// <param name="dbName">数据名</param>
        /// <returns></returns>
        public override DataTable GetBillBeforeTotal(string billTypeID, string billNumberID, string dbName, string IsBusiness)
        {
            // An empty DataTable with no columns is returned when IsBusiness or billTypeID matches
            // no branch below.
            DataTable dt = new DataTable();
            DbHelperSQL dBHelper = SQLDBManger.getDbHelper(dbName);

            // IsBusiness picks where the balance before the bill comes from. "DraftBill" reads the
            // customer's running balance in BranchBtype for the bill's branch. "AccountBill" reads
            // YSYFTotal stored on the bill itself.
            switch (IsBusiness)
            {

                // The bill is looked up in DlyNdx by Vchcode to get its customer and branch. The
                // BranchID subquery is compared with "=", so it must yield at most one row.
                case "DraftBill"://ERP期初
                    string Exp = "";
                    // For sales-side types the balance is receivable minus payable, with deposit
                    // as the second figure. Example: ARTotal 500 and APTotal 200 give 300.
                    if (billTypeID == "Sale" || billTypeID == "SaleBack" || billTypeID == "SaleBackChange" || billTypeID == "Retail" || billTypeID == "CollectionBill")
                    {
                        Exp += "SELECT  ISNULL(( BB.ARTotal - BB.APTotal ), 0) BeforeApArTotal,ISNULL(BB.deposit,0) BeforeYpYrTotal\r\n                                                    FROM    dbo.BranchBtype BB\r\n                                               LEFT JOIN dbo.Btype B ON BB.BtypeID = B.TypeId\r\n                                               WHERE b.TypeId IN (SELECT BtypeId FROM dbo.DlyNdx WHERE Vchcode=@BillNumberID)" + @"
                                                         and bb.BranchID=(SELECT BranchID FROM dbo.DlyNdx WHERE Vchcode=@BillNumberID)    ";
                        dt = dBHelper.Query(Exp, new SqlParameter[] { new SqlParameter("@BillNumberID", SqlDbType.VarChar) { Value = billNumberID ?? "" } }).Tables[0];
                    }
                    else if ((billTypeID == "PayBill") || (billTypeID == "Buy") || (billTypeID == "BuyBack"))
                    {
                        // For purchase-side types the sign is reversed, payable minus receivable,
                        // with prepayment as the second figure; the same 500/200 gives -300.
                        // Unlike the sales-side query, the difference is not wrapped in ISNULL.
                        Exp += "SELECT  ( BB.APTotal - BB.ARTotal ) BeforeApArTotal,ISNULL(BB.prepayment,0) BeforeYpYrTotal\r\n                                                            FROM    dbo.BranchBtype BB\r\n                                                                    LEFT JOIN dbo.Btype B ON BB.BtypeID = B.TypeId\r\n                                                            WHERE   b.TypeId IN ( SELECT    BtypeId FROM      dbo.DlyNdx  WHERE     Vchcode = @BillNumberID )" + @"
                                                                    and bb.BranchID=(SELECT BranchID FROM dbo.DlyNdx WHERE Vchcode=@BillNumberID)";
                        dt = dBHelper.Query(Exp, new SqlParameter[] { new SqlParameter("@BillNumberID", SqlDbType.VarChar) { Value = billNumberID ?? "" } }).Tables[0];
                    }

                    break;
                // Accepts the same eight bill types as the two DraftBill groups combined. The
                // deposit/prepayment column is always 0 here.
                case "AccountBill":
                    if (billTypeID == "Sale" || billTypeID == "SaleBack" || billTypeID == "SaleBackChange" || billTypeID == "Retail" || billTypeID == "CollectionBill" || billTypeID == "PayBill" || billTypeID == "Buy" || billTypeID == "BuyBack")
                    {
                        string accountExp = "SELECT YSYFTotal BeforeApArTotal,0 BeforeYpYrTotal FROM dbo.DlyNdx  where  Vchcode = @BillNumberID";
                        dt = dBHelper.Query(accountExp, new SqlParameter[] { new SqlParameter("@BillNumberID", SqlDbType.VarChar) { Value = billNumberID ?? "" } }).Tables[0];
                    }
                    break;

            }
            // Callers get the DataTable from whichever branch ran, or the empty one from the start
            // of the method.
            return dt;

        }

        /// <summary>
        /// 查询返回单位销售排行
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfSaleTopReportOfBtype(ReqJsonGetStatsBoardOfSaleTopReport json)
        {
            // Returns the top 5 customers by sales over the last month. All four sales-ranking
            // methods share the same date window, branch filter and rights logic, and differ only
            // in the entity joined and grouped.
            DbHelperSQL sqlDBHelper = SQLDBManger.getDbHelper(json.DbName);
            string beginDate, endDate;
            List<SqlParameter> parster;
            // The window ends now and starts one calendar month earlier, including the time of
            // day. When the previous month is shorter, AddMonths clamps to its last day, so the
            // 31st steps back to the 30th.
            beginDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd HH:mm:ss");
            endDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");


            parster = new List<SqlParameter>();
            parster.Add(new SqlParameter("@beginDate", SqlDbType.VarChar) { Value = beginDate });
            parster.Add(new SqlParameter("@endDate", SqlDbType.VarChar) { Value = endDate });
            string strSTypeToken, sqlText;
            strSTypeToken = "";
            // With no branch list, only the rights filter can restrict branches. With a list, the
            // rights filter is added to it, so only branches that are both listed and granted
            // remain.
            if (string.IsNullOrEmpty(json.STypeID))
            {
                //权限
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {

                    strSTypeToken = " and a.BranchId " + " in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    parster.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
                }
            }
            else
            {
                List<object> columnList;
                // ParameterSplit turns the STypeID list into two items. Item 0 is placeholder text
                // for the IN list; item 1 holds the matching SqlParameters, which must be added
                // alongside it.
                columnList = sqlDBHelper.ParameterSplit(json.STypeID);
                parster.AddRange(columnList[1] as List<SqlParameter>);
                strSTypeToken = " and a.BranchId " + " in(" + columnList[0] + ")";
                // SNum is read only after this call, so the rights check has to follow it in both
                // branches.
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    strSTypeToken += " and a.BranchId " + " in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    parster.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
                }
            }
            // Total is the negated tax total summed per customer; BillSQty counts detail rows, so
            // a bill with three lines adds 3. A LEFT JOIN keeps rows whose btypeId has no Btype
            // row, grouped under NULL columns.
            sqlText = string.Format(@"SELECT  TOP 5 SUM(-Tax_total) Total, count(a.Vchcode) BillSQty,bt.FullName,bt.UserCode,bt.TypeID 
                                                    FROM dlydata A
                                                            LEFT JOIN btype bt ON bt.TypeID = a.btypeId
                                                    WHERE  a.VchType IN ('11','45','12','224','100','24','222')   " + strSTypeToken + @"
                                                             AND Draft='2' AND Redold='F'   AND  Date>=@beginDate  AND Date<=@endDate
                                                   GROUP  BY bt.TypeId,bt.FullName,bt.UserCode  ORDER BY Total DESC  ");
            return sqlDBHelper.Query(sqlText, parster.ToArray()).Tables[0];
        }


        /// <summary>
        /// 查询返回业务员销售排行
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfSaleTopReportOfEtype(ReqJsonGetStatsBoardOfSaleTopReport json)
        {
            // Same window, filters and ranking as the customer version, grouped by salesperson
            // through Employee.EtypeId instead.
            DbHelperSQL sqlDBHelper = SQLDBManger.getDbHelper(json.DbName);
            string beginDate, endDate;
            List<SqlParameter> parster;
            beginDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd HH:mm:ss");
            endDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");


            parster = new List<SqlParameter>();
            parster.Add(new SqlParameter("@beginDate", SqlDbType.VarChar) { Value = beginDate });
            parster.Add(new SqlParameter("@endDate", SqlDbType.VarChar) { Value = endDate });
            string strSTypeToken, sqlText;
            strSTypeToken = "";
            if (string.IsNullOrEmpty(json.STypeID))
            {
                //权限
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {

                    strSTypeToken = " and a.BranchId " + " in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    parster.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
                }
            }
            else
            {
                List<object> columnList;
                columnList = sqlDBHelper.ParameterSplit(json.STypeID);
                parster.AddRange(columnList[1] as List<SqlParameter>);
                strSTypeToken = " and a.BranchId " + " in(" + columnList[0] + ")";
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    strSTypeToken += " and a.BranchId " + " in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    parster.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
                }
            }
            sqlText = string.Format(@"SELECT  TOP 5 SUM(-Tax_total) Total, count(a.Vchcode) BillSQty,e.FullName,e.UserCode,e.TypeID 
                                                    FROM dlydata A
                                                            LEFT JOIN Employee e ON e.TypeId=a.EtypeId
                                                    WHERE  a.VchType IN ('11','45','12','224','100','24','222')  " + strSTypeToken + @"
                                                             AND Draft='2' AND Redold='F'   AND  Date>=@beginDate  AND Date<=@endDate
                                                   GROUP  BY e.TypeId,e.FullName,e.UserCode  ORDER BY Total DESC  ");
            return sqlDBHelper.Query(sqlText, parster.ToArray()).Tables[0];
        }


        /// <summary>
        /// 查询返回商品销售排行
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfSaleTopReportOfPtype(ReqJsonGetStatsBoardOfSaleTopReport json)
        {
            // Same window and rights logic, ranking products. It also returns standard, type, base
            // unit and negated base quantity. The filters here reference the DlyData alias b
            // rather than a.
            DbHelperSQL sqlDBHelper = SQLDBManger.getDbHelper(json.DbName);
            string beginDate, endDate;
            List<SqlParameter> parster;
            beginDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd HH:mm:ss");
            endDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            parster = new List<SqlParameter>();
            parster.Add(new SqlParameter("@beginDate", SqlDbType.VarChar) { Value = beginDate });
            parster.Add(new SqlParameter("@endDate", SqlDbType.VarChar) { Value = endDate });
            string strSTypeToken, sqlText;

            strSTypeToken = "";
            if (string.IsNullOrEmpty(json.STypeID))
            {
                //权限
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

                if (SNum != "1")
                {
                    // Rights filter on b.BranchId, matching the b alias used in this query.
                    strSTypeToken = " and b.BranchId " + " in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    parster.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
                }
            }
            else
            {
                List<object> columnList;
                columnList = sqlDBHelper.ParameterSplit(json.STypeID);
                parster.AddRange(columnList[1] as List<SqlParameter>);
                strSTypeToken = " and b.BranchId " + " in(" + columnList[0] + ")";
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    strSTypeToken += " and b.BranchId " + " in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    parster.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
                }
            }

            // b.Vchcode=b.Vchcode holds for every row with a non-null Vchcode, so it only drops
            // rows where Vchcode is NULL. Grouping includes the descriptive product columns, so
            // each product yields one row.
            sqlText = string.Format(@"SELECT  TOP 5 SUM(-b.Tax_total) Total,COUNT(b.Vchcode) BillSQty,p.TypeID,p.UserCode,p.FullName,
                                                                        p.Standard,p.Type,p.Unit1 BaseUnit,SUM(-b.Qty) BaseQty
                                                                    FROM DlyData b  LEFT JOIN ptype p ON p.TypeID=b.PtypeId
                                                                WHERE 
                                                                    b.Vchcode=b.Vchcode AND b.VchType IN ('11','45','24','12','224','222','100') AND b.Draft='2' AND b.Redold='F'   " + strSTypeToken + @"
                                                                    AND  b.Date>=@beginDate AND b.Date<=@endDate
                                                                GROUP BY p.TypeId,p.FullName,p.UserCode,p.Standard,p.Type,p.Unit1 ORDER BY Total DESC  ");
            return sqlDBHelper.Query(sqlText, parster.ToArray()).Tables[0];
        }

        /// <summary>
        /// 查询返回商店销售排行
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetStatsBoardOfSaleTopReportOfStock(ReqJsonGetStatsBoardOfSaleTopReport json)
        {
            // Same window and rights logic, ranking stores by their sales; rows are joined to
            // Stock through KtypeId.
            DbHelperSQL sqlDBHelper = SQLDBManger.getDbHelper(json.DbName);
            string beginDate, endDate;
            List<SqlParameter> parster;
            beginDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd HH:mm:ss");
            endDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");


            parster = new List<SqlParameter>();
            parster.Add(new SqlParameter("@beginDate", SqlDbType.VarChar) { Value = beginDate });
            parster.Add(new SqlParameter("@endDate", SqlDbType.VarChar) { Value = endDate });
            string strSTypeToken, sqlText;
            strSTypeToken = "";
            if (string.IsNullOrEmpty(json.STypeID))
            {
                //权限
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {

                    strSTypeToken = " and a.BranchId " + " in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    parster.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
                }
            }
            else
            {
                List<object> columnList;
                columnList = sqlDBHelper.ParameterSplit(json.STypeID);
                parster.AddRange(columnList[1] as List<SqlParameter>);
                strSTypeToken = " and a.BranchId " + " in(" + columnList[0] + ")";
                GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
                if (SNum != "1")
                {
                    strSTypeToken += " and a.BranchId " + " in ( SELECT  RightID FROM  Belrator_SRight WHERE Etypeid=@LoginID )";
                    parster.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = json.LoginID ?? "" });
                }
            }
            // A LEFT JOIN keeps rows whose KtypeId has no Stock row; those group together under
            // NULL store columns and can still rank in the top 5.
            sqlText = string.Format(@"SELECT  TOP 5 SUM(-Tax_total) Total, count(a.Vchcode) BillSQty,s.FullName,s.UserCode,s.TypeID FROM dlydata A
                                                        LEFT JOIN Stock s ON s.TypeID=a.KtypeId
                                                    WHERE  a.VchType IN ('11','45','12','224','100','24','222') " + strSTypeToken + @"
                                                                    AND Draft='2' AND Redold='F'   AND  Date>=@beginDate AND Date<=@endDate 
                                                    GROUP  BY s.TypeID,s.UserCode,s.FullName  ORDER BY Total DESC  ");

            return sqlDBHelper.Query(sqlText, parster.ToArray()).Tables[0];
        }

    }
}
