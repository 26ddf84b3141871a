/*
 * Builds and runs SQL Server report queries for the phone interface and returns the rows as
 * DataTables: an account ledger with its opening balance, and two customer or supplier roll-ups,
 * one of receivable and payable balances and one of sales totals. Each method first loads the
 * caller's permission flags through GetUserPower and then turns them into extra joins or WHERE
 * fragments, so the flags must be loaded before any SQL text is assembled. Caller values are
 * passed through EscapeSqlLiteral before being spliced into the query text. The finished string
 * goes to the helper returned by SQLDBManger.getDbHelper for the given database name.
 */
namespace DBUtility.PhoneInterface
{
    using System.Data;
    using System.Text;

    /// <summary>
    /// 通讯类库；继承自BasePhoneInterface抽象类的派生类;
    /// </summary>
    internal partial class FZNetII66 : BasePhoneInterface
    {
        #region [ Methods ]

        /// <summary>
        /// Runs two queries. The first fills the caller's dtTotal with one opening balance: the sum
        /// of DlyA.total dated before BeginDate, plus the ttl00 of the matching Atype rows. The
        /// second returns the ledger lines from BeginDate through EndDate, inclusive, ordered by
        /// date and then by AccountTime. Both queries use the same table expression and the same
        /// rights filter, so the opening figure and the lines describe the same set of rows.
        /// </summary>
        public override DataTable GetATypeTotalDetailList(string DbName, string BeginDate, string EndDate, string STypeID_, string ATypeID_, string UserID, ref DataTable dtTotal)
        {
            // This call must come first, because ANum and SNum are read below to pick the table
            // expression and the branch filter.
            GetUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            var sql = new StringBuilder();
            var tableName = "";
            var isInit = "";
            var rightFilter = "";
            // The value is escaped before its commas are replaced, so the quotes added here stay
            // as list separators. For example, "01,02" becomes " AND BranchID IN ('01','02') ". An
            // empty STypeID_ adds no branch filter.
            var openBranch = string.IsNullOrEmpty(STypeID_) ? "" : @" AND BranchID IN ('" + EscapeSqlLiteral(STypeID_).Replace(",", "','") + @"') ";
            if (UserID == "00000")
            {
                tableName = "  DlyA  ";
            }

            // When ANum is "1" the plain DlyA table is used. Otherwise DlyA is left-joined to the
            // user's rows in Belrator_ARight, and rightFilter keeps only the rows whose account
            // has such a right.
            if (ANum == "1")
            {
                tableName = "  DlyA  ";
            }
            else
            {
                tableName = @"  DlyA 
                                    left join (SELECT RightID,RState FROM dbo.Belrator_ARight where  Etypeid='" + EscapeSqlLiteral(UserID) + @"'   GROUP BY Etypeid,RightID,RState) wa on DlyA.atypeid=wa.RightID  ";
                rightFilter = " AND wa.RightID IS NOT NULL ";
            }

            // The scalar subquery adds Atype.ttl00 for the exact TypeID, limited to the branches
            // returned by FN_GetPowerRangeBCList. ISNULL turns an empty sum into 0, so the result
            // is always a number.
            sql.Append(@" SELECT ISNULL(SUM(total), 0) + 
                                                           ( SELECT ISNULL(SUM(A.ttl00),0) FROM Atype A 
                                                                    WHERE TypeID='" + EscapeSqlLiteral(ATypeID_) + @"' AND BranchID IN (SELECT BranchID FROM  FN_GetPowerRangeBCList('" + EscapeSqlLiteral(UserID) + @"','00001')) " + openBranch + @" )
                                                            total  ");
            sql.Append(@" FROM   " + tableName);
            // EXISTS keeps only DlyA rows whose branch is in the user's range from
            // FN_GetPowerRangeBCList.
            sql.Append(@"   WHERE   EXISTS ( SELECT 1     ");
            sql.Append(@"                       FROM   FN_GetPowerRangeBCList('" + EscapeSqlLiteral(UserID) + @"', '00001')   ");
            sql.Append(@"                       WHERE  BranchID = dlya.branchid ) ");
            sql.Append(@"     AND [date] < '" + EscapeSqlLiteral(BeginDate) + @"' " + isInit + openBranch + rightFilter);
            // This is a prefix match on the account code. With ATypeID_ "00002", a row for
            // "0000200001" is counted along with every other descendant code.
            sql.Append(@" AND LEFT(atypeid,  LEN('" + EscapeSqlLiteral(ATypeID_) + @"')) = '" + EscapeSqlLiteral(ATypeID_) + @"' ");
            // sql_table fills the DataTable passed in by the caller. That is how the opening
            // balance reaches the caller through the ref parameter.
            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), dtTotal);
            var brachid = "";
            // An explicit branch list takes priority. If there is none and SNum is not "1", the
            // lines are limited to the branches listed for the user in Belrator_SRight.
            if (!string.IsNullOrEmpty(STypeID_))
            {
                brachid = @"  and a.BranchID in ('" + EscapeSqlLiteral(STypeID_).Replace(",", "','") + @"') ";
            }
            else if (SNum != "1")
            {
                brachid = @"  and  a.BranchID in (SELECT RightID FROM  Belrator_SRight WHERE Etypeid='" + EscapeSqlLiteral(UserID) + @"')  ";
            }

            sql = new StringBuilder();
            sql.Append(
 @"
              SELECT 

                    dn.BtypeId BtypeID,dbo.Btype.FullName BfullName , ISNULL(dn.[summary], '') AS comment , dn.Number Number, dn.EtypeId EtypeID,Employee.FullName EfullName, 
                    da.AtypeId AtypeID, a.[fullname] AfullName, da.[vchcode] Vchcode, da.[vchtype]  ");

            // The sign of total decides the column. A total of 120 gives Increase 120 and Reduce
            // 0. A total of -50 gives Increase 0 and Reduce 50. Total keeps its signed value
            // either way.
            sql.Append(@" BillTypeID,VchType.Name BillTypeName,cast( ISNULL(da.total, 0) AS decimal(18,8)) AS Total, CASE WHEN da.total > 0 THEN cast( ISNULL(da.total, 0) AS decimal(18,8)) ");
            sql.Append(@"       ELSE 0 END AS Increase,CASE WHEN da.total < 0 THEN ABS(cast( ISNULL(da.total, 0) AS decimal(18,8)))  ");
            sql.Append(@"  ELSE 0  END AS Reduce, da.[date], ");
            sql.Append(@"     ISNULL(dn.[number], '') AS number, dn.redold, da.redword,convert(varchar(10),dn.AccountTime,120)  Date ");
            // Only accounts not marked deleted are joined. Both the DlyA rows and the DlyNdx rows
            // are cut to the same date range before they are joined on vchcode.
            sql.Append(@"  FROM    ( SELECT * FROM      atype  WHERE     [deleted] <> 1 ) a, ");
            sql.Append(@"          ( SELECT * FROM      " + tableName + @"  WHERE     Date <= '" + EscapeSqlLiteral(EndDate) + @"' AND Date >= '" + EscapeSqlLiteral(BeginDate) + @"'" + rightFilter);
            sql.Append(@"                     AND (atypeid='0000299999'  OR  atypeid<>'0000299999') ) da LEFT JOIN dbo.VchType ON da.VchType=VchType.VchType, ");
            sql.Append(@"         ( SELECT    *  FROM      DlyNdx WHERE     Date <= '" + EscapeSqlLiteral(EndDate) + @"' AND Date >= '" + EscapeSqlLiteral(BeginDate) + @"') dn LEFT JOIN  dbo.Employee ON  ");
            sql.Append(@"         dn.EtypeId=dbo.Employee.TypeId LEFT JOIN btype ON dbo.Btype.TypeId=dn.BtypeId ");
            sql.Append(@"  WHERE   LEFT(da.[atypeId], LEN('" + EscapeSqlLiteral(ATypeID_) + @"')) LIKE '" + EscapeSqlLiteral(ATypeID_) + @"' ");
            sql.Append(@"  AND da.[vchcode] = dn.[vchcode] ");
            sql.Append(@" AND a.[typeid] = da.[atypeid] ");
            // The account is matched on both typeid and BranchID, so a line appears only under the
            // branch copy of its account. Rows with an empty UsedType are dropped.
            sql.Append(@" AND a.BranchID = da.BranchId  AND da.UsedType!='' ");
            sql.Append(@" AND a.BranchID IN (SELECT Branchid FROM dbo.Branch) " + brachid);
            sql.Append(@" ORDER BY da.date,dn.AccountTime ");
            DataTable dt = new DataTable();
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), dt);
        }

        /// <summary>
        /// Returns one row for each child of btypeID, holding receivable and payable totals rolled
        /// up from BranchBtype. If btypeID is a leaf, the single row is for btypeID itself. The
        /// user "00000" skips the branch-rights fragment.
        /// </summary>
        public override DataTable GetBTypeAPTotalReport(string dbName, string stypeID, string btypeID, int j, string CountNub, string loginID, string BNum, string isShowAPZero, string isShowARZero)
        {
            string sql = string.Empty, rightSql = string.Empty;
            if (loginID != "00000")
            {
                //检查该用户是否允许看分析数据
                GetUserPower(dbName, loginID);
                rightSql = GetLimitSqlStr(SNum, "SNum", "BR.BranchId", loginID);
            }
            // StrConverToWhereLikes turns the stypeID value into a WHERE fragment on BR.BranchId.
            // Its result is appended after "WHERE 1=1".
            string branchSql = StrConverToWhereLikes("BR.BranchId", stypeID);
            string isContain0 = string.Empty;
            // A flag value of "0" hides the rows whose APTotal or ARTotal is zero. Any other value
            // keeps them. The filter runs on the outer query, so it tests the summed totals.
            if (isShowAPZero == "0")
            {
                isContain0 += " and APTotal !=0";
            }
            if (isShowARZero == "0")
            {
                isContain0 += " And ARTotal!=0";
            }

            // BranchBtype rows are grouped by the first LEN(btypeID)+j characters of their code,
            // which folds each descendant into its ancestor at that depth. For example, with
            // btypeID "00001" and j=5 the key is 10 characters long, so "000010000100003" counts
            // toward "0000100001". ARTotal has deposit taken off and APTotal has prepayment taken
            // off. The deposit and prepayment sums are returned on their own as YRTotal and
            // YPTotal.
            sql =
@"SELECT * FROM   
                                          (     SELECT DISTINCT
                                                        B.TypeID AS BTypeID_,B.ParID,B.Sonnum AS Sonnum,B.FullName AS BTypeName,
                                                        CAST(ISNULL(BB.ArTotal,0) AS DECIMAL(18,8)) ArTotal,CAST(ISNULL(bb.APTotal,0) AS DECIMAL(18,8)) APTotal,
                                                        CAST(ISNULL(YPTotal,0) AS DECIMAL(18,8)) YPTotal,CAST(ISNULL(YRTotal,0) AS DECIMAL(18,8)) YRTotal
                                                  FROM  BType B 
                                                        INNER JOIN 
                                                        (
                                                            SELECT SUBSTRING(BR.BtypeID,1,Len('" + EscapeSqlLiteral(btypeID) + @"')+" + j + @") as TypeID,  
                                                                SUM(ARTotal - deposit) AS ARTotal,SUM(APTotal - prepayment) AS APTotal,SUM(ISNULL(prepayment,0)) AS YPTotal,SUM(ISNULL(deposit,0)) AS YRTotal
                                                            From BranchBtype BR " +
                                                                rightSql + @"  
                                                                WHERE 1=1  " + branchSql + GetLimitSqlStr("BR.BTypeID", "BNum", loginID) + @"
                                                            GROUP BY SUBSTRING(BR.BtypeID,1,Len('" + EscapeSqlLiteral(btypeID) + @"')+" + j + @") 
                                                        ) BB  ON  BB.TypeID=B.TypeID  
                                                   WHERE  B.Deleted='0' and (B.ParID='" + EscapeSqlLiteral(btypeID) + @"'  Or (B.TypeID='" + EscapeSqlLiteral(btypeID) + @"'  and B.sonnum='0'))
                                                        " + GetLimitSqlStr("B.TypeId", "BNum", loginID) + @"
                                        ) m   WHERE 1=1 " + isContain0;

            return DBUtility.DBManager.SQLDBManger.getDbHelper(dbName).QueryTable(sql);
        }

        /// <summary>
        /// Sums sales for each customer code from three sources, SaleBill, RetailBill and SendBill.
        /// Each source's totals are rolled up to the children of BTypeID_, and the method returns
        /// quantity, price, amount, margin and a count of matching lines.
        /// </summary>
        public override DataTable GetBTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string PNum, string BNum, string DTypeID_, string ENum, int NotZreo)
        {
            string sortSql = string.Empty;
            // SortID values "1" to "6" sort by Qty, Total or Price, descending and then ascending.
            // Any other value leaves the result unsorted.
            switch (SortID)
            {
                case "1": sortSql = " order by cast(Qty as DECIMAL(10,2)) desc "; break;
                case "2": sortSql = " order by cast(Qty as DECIMAL(10,2)) asc  "; break;
                case "3": sortSql = " order by cast(Total as DECIMAL(10,2)) desc  "; break;
                case "4": sortSql = " order by cast(Total as DECIMAL(10,2)) asc  "; break;
                case "5": sortSql = " order by cast(Price as DECIMAL(10,2)) desc  "; break;
                case "6": sortSql = " order by cast(Price as DECIMAL(10,2)) asc  "; break;
            }
            // This call must run before the fragments below are built, because SNum is read from
            // the instance. PNum and BNum come from the parameters.
            GetUserPower(DbName, UserId);
            //缀加权限控制sql
            string typeCondSql = GetLimitSqlStr(BNum, "BNum", "BT.typeId", UserId);
            string otherCondSql = GetLimitSqlStr(PNum, "PNum", "P.typeId", UserId) + GetLimitSqlStr(BNum, "BNum", "s.BtypeId", UserId) + GetLimitSqlStr(SNum, "SNum", "s.BranchId", UserId);

            string ktypeSql = string.Empty, stypeSql = string.Empty, btypeSql = string.Empty, dtypeSql = string.Empty;
            ktypeSql = StrConverToWhereLikes("s.KTypeID", KTypeID_);
            stypeSql = StrConverToWhereLikes("s.BranchId", STypeID_);
            // The code "00000" for DTypeID_ or BTypeID_ adds no filter on that column.
            if (DTypeID_ != "00000")
            {
                dtypeSql = StrConverToWhereLikes("ST.Dtypeid", DTypeID_);
            }
            if (BTypeID_ != "00000")
            {
                btypeSql = StrConverToWhereLikes("s.BtypeId", BTypeID_);
            }
            string isZero = "";
            // HasQty counts the matched detail lines. NotZreo == 1 therefore keeps only customers
            // that had at least one line in the period.
            if (NotZreo == 1)
            {
                isZero = " and B.HasQty>0  ";
            }
            int l = 0;
            // An empty or "00000" BTypeID_ is treated as the root, with l=0. The grouping key is
            // then 5 characters and the outer filter picks rows whose ParID is "00000". Any other
            // code uses l=5, so the key is the code plus 5 characters, which is one level down.
            if (string.IsNullOrEmpty(BTypeID_) || BTypeID_ == "00000")
            {
                BTypeID_ = "00000"; l = 0;
            }
            else
            {
                l = 5;
            }
            // Price is bargaintotal/Qty. It is '0' when bargaintotal is 0 and also when Qty is 0,
            // because nullif makes that case NULL and IsNull replaces it. MTotal is bargaintotal +
            // CostTotal. MlRate is that margin as a percentage of bargaintotal. For example,
            // bargaintotal 200, Qty 4 and CostTotal -150 give Price 50, MTotal 50 and MlRate 25.
            string sql =
              @"SELECT BT.TypeID AS BTypeID_,BT.ParID as ParID,BT.Sonnum as Sonnum,    BT.UserCode as BTypeCode,BT.FullName as BTypeName,'' as Unit,    
                        Cast(CASE WHEN Cast(ISNULL(B.Qty,0) as DECIMAL(18, 8))=ISNULL(B.Qty,0) THEN Cast(Cast(ISNULL(B.Qty,0) as decimal(18,8)) as varchar(20)) 
                        ELSE Cast(Cast(ISNULL(B.Qty,0) as decimal(18,8)) as varchar(20)) END as decimal(18,8)) Qty ,
                        Case When B.bargaintotal<>0 Then IsNull(B.bargaintotal/nullif(B.Qty,0),'0') Else '0' End as Price, 
                        ISNULL(B.bargaintotal,0) Total,ISNULL((bargaintotal + CostTotal),0) AS MTotal,cast((bargaintotal + CostTotal)/nullif(B.bargaintotal,0)*100 as dec(18,8))   AS MlRate,
                        ISNULL(HasQty,0) HasQty
              FROM  BType BT
                      " + typeCondSql + @"
                  LEFT JOIN  (  
                                  SELECT Substring( bTypeID, 1, LEN('" + EscapeSqlLiteral(BTypeID_) + @"')+" + l + @")  bTypeID,
                                               SUM(qty) Qty,SUM(bargaintotal) bargaintotal,SUM(taxtotal) taxtotal,SUM(tax_total) tax_total,SUM(total) total,SUM(CostTotal) CostTotal ,sum(HasQty) HasQty
                                  FROM ( 
                                                SELECT  S.bTypeID,SUM(-ds.qty) Qty,SUM(-ds.bargaintotal) bargaintotal,SUM(ds.taxtotal) taxtotal,SUM(ds.tax_total) tax_total,
                                                            SUM(-ds.total) total,SUM(ds.CostTotal) CostTotal,Count(*) as HasQty
                                                FROM   SaleBill  ST 
                                                             INNER JOIN SaleBillData S   ON ST.Vchcode=s.Vchcode  
                                                             INNER JOIN Salebilldatadetail ds  ON s.dlyorder = ds.dlyorder AND s.vchcode = ds.vchcode  
                                                             INNER JOIN PType P ON  p.TypeID=s.PtypeId
                                                            " + otherCondSql + @"
                                                WHERE  S.[date] between '" + EscapeSqlLiteral(BeginDate) + "' and '" + EscapeSqlLiteral(EndDate) + @"'  
                                                            AND S.redold = 'F'  AND S.Draft=2    " + btypeSql + " and  s.ETypeID like  '" + EscapeSqlLiteral(ETypeID) + @"%'   and s.pTypeID LIKE  '" + EscapeSqlLiteral(PTypeID_) + @"%' 
                                                            AND S.Dtypeid LIKE '%' " + ktypeSql + dtypeSql + stypeSql + @"
                                                GROUP BY  S.bTypeID 
                                        UNION ALL 
                                                SELECT S.bTypeID,SUM(-ds.qty) Qty,SUM(-ds.bargaintotal) bargaintotal,SUM(ds.taxtotal) taxtotal,
                                                            SUM(ds.tax_total) tax_total,SUM(-ds.total) total,SUM(ds.CostTotal) CostTotal ,Count(*) as HasQty
                                                FROM RetailBill  ST  
                                                            INNER JOIN  RetailBillData S  ON ST.Vchcode=s.Vchcode  
                                                            INNER JOIN  Retailbilldatadetail ds    ON s.dlyorder = ds.dlyorder AND s.vchcode = ds.vchcode
                                                            INNER JOIN PType P ON  p.TypeID=s.PtypeId
                                                            " + otherCondSql + @"
                                                WHERE  S.[date] between '" + EscapeSqlLiteral(BeginDate) + "' and '" + EscapeSqlLiteral(EndDate) + @"'  
                                                            AND s.redold = 'F'  AND s.Draft=2    " + btypeSql + " and  s.ETypeID like  '" + EscapeSqlLiteral(ETypeID) + @"%'   and s.pTypeID LIKE  '" + EscapeSqlLiteral(PTypeID_) + @"%'
                                                            AND s.Dtypeid LIKE  '%' " + ktypeSql + dtypeSql + stypeSql + @"
                                                GROUP BY  s.bTypeID 
                                        UNION ALL 
                                                SELECT S.bTypeID,SUM(-ds.qty) Qty,SUM(-ds.bargaintotal) bargaintotal,SUM(ds.taxtotal) taxtotal,SUM(ds.tax_total) tax_total,
                                                            SUM(-ds.total) total,SUM(ds.CostTotal) CostTotal,Count(*) as HasQty
                                                FROM SendBill ST 
                                                            INNER JOIN SendBillData S   ON ST.Vchcode=s.Vchcode   
                                                            INNER JOIN Sendbilldatadetail ds  ON s.dlyorder = ds.dlyorder AND s.vchcode = ds.vchcode 
                                                            INNER JOIN PType P ON  p.TypeID=s.PtypeId
                                                            " + otherCondSql + @"
                                                WHERE  S.[date] between '" + EscapeSqlLiteral(BeginDate) + "' and '" + EscapeSqlLiteral(EndDate) + @"'  
                                                            AND s.redold = 'F'  AND s.Draft=2    " + btypeSql + " and  s.ETypeID like  '" + EscapeSqlLiteral(ETypeID) + @"%'     and s.pTypeID LIKE  '" + EscapeSqlLiteral(PTypeID_) + @"%'  
                                                            AND s.vchtype IN(222,224)   AND s.Dtypeid LIKE  '%' " + ktypeSql + dtypeSql + stypeSql + @"
                                                GROUP BY  s.bTypeID 
                              ) t GROUP BY substring( t.BtypeId, 1, LEN('" + EscapeSqlLiteral(BTypeID_) + @"')+" + l + @") 
               ) B On BT.TypeID=B.BTypeID 
       WHERE bt.deleted='0' and  bt.usertype!='1' and bt.usertype!='0' and bt.usertype!='7' " + isZero + @"
       AND (BT.ParID ='" + EscapeSqlLiteral(BTypeID_) + @"' Or (BT.TypeID='" + EscapeSqlLiteral(BTypeID_) + @"'  and BT.Sonnum='0')) " + sortSql;
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(sql);
        }

        #endregion [ Methods ]
    }
}
