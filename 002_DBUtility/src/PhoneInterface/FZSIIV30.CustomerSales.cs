/*
 * Builds and runs a sales summary for the trading partners one level below a given partner ID,
 * over a date range, with optional filters for department, warehouse, product, employee and
 * distribution type. The method first calls GetUserPower, then doubles single quotes in several
 * string inputs, picks a sort clause, and sets how many characters of each sale's partner ID are
 * kept. It then puts all of these into one SQL statement, runs it against the database named by
 * DbName, and returns the resulting table.
 */
using System.Data;


namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 往来商销售明细查询
        /// </summary>
        /// <param name="SortID">排序字段</param>
        /// <param name="STypeID_">部门</param>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="KTypeID_">仓库</param>
        /// <param name="PTypeID_">商品</param>
        /// <param name="ETypeID">员工</param>
        /// <param name="BTypeID_">往来商</param>
        /// <param name="UserId">操作员</param>
        /// <param name="DTypeID_">统购分销</param>
        /// <param name="NotZreo">数量不为零</param>
        public override DataTable GetBTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate,
           string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string PNum, string BDNum, string DTypeID_, string ENum, int NotZreo)
       
        {
            #region 权限处理
            // Runs before any SQL text is built, using the same DbName and UserId that the
            // GetLimitSqlStr calls later receive.
            GetUserPower(DbName,UserId);
            #endregion
            // These values are placed inside quoted SQL literals, so each single quote is doubled
            // to keep the literal closed, e.g. O'Neil becomes O''Neil; null values are left as
            // null.
            if (BeginDate != null) BeginDate = BeginDate.Replace("'", "''");
            if (EndDate != null) EndDate = EndDate.Replace("'", "''");
            if (ETypeID != null) ETypeID = ETypeID.Replace("'", "''");
            if (BTypeID_ != null) BTypeID_ = BTypeID_.Replace("'", "''");
            if (DTypeID_ != null) DTypeID_ = DTypeID_.Replace("'", "''");
            string orderBy = "";
            // Only the strings "1" to "6" pick a sort on Qty, Total or Price, with odd numbers
            // descending and even numbers ascending; any other value, including null, leaves
            // orderBy empty and adds no ORDER BY clause.
            switch (SortID)
            {
                case "1": orderBy = " ORDER BY CAST(Qty AS DECIMAL(10,2)) DESC "; break;
                case "2": orderBy = " ORDER BY CAST(Qty AS DECIMAL(10,2)) ASC  "; break;
                case "3": orderBy = " ORDER BY CAST(Total AS DECIMAL(10,2)) DESC  "; break;
                case "4": orderBy = " ORDER BY CAST(Total AS DECIMAL(10,2)) ASC  "; break;
                case "5": orderBy = " ORDER BY CAST(Price AS DECIMAL(10,2)) DESC  "; break;
                case "6": orderBy = " ORDER BY CAST(Price AS DECIMAL(10,2)) ASC  "; break;
            }
                 #region 取上一级往来商
           
            // The incoming j is always overwritten here. Each sale's bTypeID is cut to
            // len(BTypeID_)+j characters so that it groups under a child ID. For "00000", j is 0
            // and IDs are cut to 5 characters; for a 5-character parent such as "00012", IDs are
            // cut to 10. The outer query keeps BType rows whose ParID equals the parent, or the
            // parent itself when its Sonnum is '0', and excludes usertype 0, 1 and 7.
            if (BTypeID_ == "00000")              
            {
                j = 0;
            }
            else
            {
                j = 5;
            }
            #endregion
            string where = "";
            // When NotZreo is 1, rows whose net quantity is zero are dropped after grouping; any
            // other value keeps all rows.
            if (NotZreo == 1)
            {
                where = " where  A.Qty<>'0'  ";
            }
            string DTypeID = "";
            // An empty value or "00000" adds no distribution filter; any other value limits the
            // detail rows to that Dtypeid.
            if (!string.IsNullOrEmpty(DTypeID_) && DTypeID_ != "00000")
            {
                DTypeID = "AND D.Dtypeid='" + DTypeID_ + "' ";
            }
            
            // The inner query negates negative detail quantities and amounts to get sale figures,
            // and subtracts positive BarTerType 0 and 1 quantities as Tqty and BQty. Net Qty is
            // sales minus Tqty minus BQty plus SupplyQty. Because of the LEFT JOIN, partners with
            // no matching sales still appear. Margin rate is (SaleMoney-CostTotal)/SaleMoney*100,
            // e.g. 200 sales and 150 cost give MTotal 50 and MlRate 25. Price is Total/Qty, e.g.
            // 200/8 gives 25, and both ratios are 0 when their divisor is 0.
            string strSql = @"SELECT A.*,CASE WHEN a.Qty=0 THEN 0 ELSE CAST(( a.Total / a.Qty ) AS DECIMAL(18, 8)) END  AS price 
                                      FROM (  
                                                SELECT BT.TypeID AS BTypeID_,BT.ParID as ParID,BT.Sonnum as Sonnum,    BT.UserCode as BTypeCode,BT.FullName as BTypeName,'' as Unit,      
                                                        SUM(qty) - SUM(Tqty) - SUM(Bqty) + SUM(SupplyQty) as Qty ,SUM(SaleMoney) as Total, SUM(SaleMoney) - SUM(CostTotal) AS  MTotal ,
                                                        CASE WHEN SUM(SaleMoney)=0 THEN 0 ELSE CAST((SUM(SaleMoney) - SUM(CostTotal)) / SUM(SaleMoney) * 100 AS dec(18, 8)) END  AS MlRate 
                                                FROM   BType BT
                                                        " + this.GetLimitSqlStr(BNum, "BNum", "BT.typeId", UserId) + @"    
                                                        LEFT JOIN (   
                                                                SELECT SUBSTRING(d.bTypeID,1,len('" + BTypeID_ + @"')+" + j + @")  Btypeid ,         
                                                                        -SUM(CASE WHEN ifSupply = 0 AND ds.qty < 0 THEN ds.[qty] ELSE 0 END) AS [Qty] ,       
                                                                        SUM(CASE WHEN (d.BarTerType = 0) AND ds.qty > 0 THEN ds.[qty] ELSE 0 END) AS Tqty, 
                                                                        SUM(CASE WHEN (d.BarTerType = 1) AND ds.qty > 0 THEN ds.[qty] ELSE 0 END) AS BQty,
                                                                        Cast(SUM(CASE WHEN (d.BarTerType = 1) AND ds.qty > 0 THEN ds.[bargaintotal] ELSE 0 END) AS decimal(18,8))  AS BTotal,
                                                                        -SUM(CASE WHEN ifSupply = 1 AND ds.qty < 0 THEN ds.[qty] ELSE 0 END) AS SupplyQty , 
                                                                        -Cast(SUM(ds.CostTotal) AS decimal(18,8)) AS CostTotal ,
                                                                        -Cast(SUM(ds.[bargaintotal]) AS decimal(18,8)) AS SaleMoney
                                                                FROM  DlyNdx d
                                                                        INNER  JOIN Btype AS FilterB ON d.BtypeId = FilterB.TypeId
                                                                        INNER  JOIN Employee AS FilterE ON d.EtypeId = FilterE.TypeId   
                                                                        INNER  JOIN VchType AS FilterV ON d.vchtype = FilterV.vchtype
                                                                        INNER JOIN DlyData S ON s.Vchcode = d.Vchcode 
                                                                        INNER  JOIN Stock AS Filterk ON d.ktypeId = Filterk.typeId   
                                                                        INNER JOIN Ptype a ON s.ptypeid = a.typeid  	
                                                                        INNER JOIN dlydatadetail ds ON s.dlyorder = ds.dlyorder    
                                                                        " + this.GetLimitSqlStr(PNum, "PNum", "a.typeId", UserId) + this.GetLimitSqlStr(BNum, "BNum", "d.bTypeID", UserId) + this.GetLimitSqlStr(SNum, "SNum", "d.BranchId", UserId) +
                                                                @"
                                                                WHERE   d.[date] >= '" + BeginDate + @"'  AND d.[date] <= '" + EndDate + @"'
                                                                        AND d.BillType = 2  AND d.Redold = 'F' AND s.[date] >= '" + BeginDate + @"'  AND s.[date] <= '" + EndDate + @"' 
                                                                        AND (s.usedtype = 1 OR d.vchtype NOT IN (222, 224))  
                                                                        AND D.ETypeID like  '" + ETypeID + @"%' 
                                                                         " + DTypeID + this.StrConverToWhereLikes("a.TypeID", PTypeID_) + this.StrConverToWhereLikes("d.KTypeID", KTypeID_) + this.StrConverToWhereLikes("d.BranchId", STypeID_) + @"
                                                                GROUP BY SUBSTRING(d.bTypeID,1,len('" + BTypeID_ + @"')+" + j + @") 
                                                        ) B On BT.TypeID=SUBSTRING(B.BTypeID,1,len('" + BTypeID_ + @"')+" + j + @")   
                                                WHERE  (BT.ParID ='" + BTypeID_ + "' OR (BT.TypeID='" + BTypeID_ + @"'  AND BT.Sonnum='0')) AND bt.usertype!='1' and 
                                                                bt.usertype!='0' AND bt.usertype!='7' 
                                                GROUP BY bt.typeid,usertype,BT.ParID,BT.Sonnum,BT.UserCode,BT.FullName
                                          ) A   " + where + orderBy;
            // The helper is chosen by DbName, and the table it returns is passed back unchanged.
            DataTable ds = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(strSql);
            return ds;
        }
    }
}
