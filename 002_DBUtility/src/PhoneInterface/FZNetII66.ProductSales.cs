/*
 * Builds two sales reports as SQL text, runs each against the database named by DbName, and
 * returns the result as a DataTable. Both methods call GetUserPower for the user first. They then
 * pass their text arguments through QuoteSafe and splice them into single-quoted literals, along
 * with clauses from GetLimitSqlStr and StrConverToWhereLikes. GetPTypeSaleReport nets sale, supply
 * and return quantities from four bill tables and rolls them up to one level of the product id
 * tree, optionally split by color and size. GetSaleDetailReport lists quantity, money and margin
 * per bill date, BType, product, color and size.
 */
using System.Data;

namespace DBUtility.PhoneInterface
{
    internal partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal without
        /// closing it early, e.g. O'Neil becomes O''Neil. Null comes back as null, and C# string
        /// concatenation later turns it into an empty literal, so a null prefix filter such as LIKE
        /// '%' matches any non-null id.
        /// </summary>
        private static string QuoteSafe(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 27.条码商品销量
        /// </summary>
        /// <returns></returns>
        public override DataTable GetPTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum, string DTypeID_, string ENum, string KNum, int NotZreo, string GroupID)
        {
            string BranchNumLimit = "";
            string BtypeIdLimit = "";
            // The permission lookup runs before any GetLimitSqlStr call below, and those calls
            // build their clauses for the same UserId.
            GetUserPower(DbName, UserId);//获取权限
            // Only the values that end up inside quoted literals are escaped here. The int j is
            // spliced in as a number, and SortID and GroupID are only compared against fixed
            // values in C#, never copied into the text.
            BeginDate = QuoteSafe(BeginDate);
            EndDate = QuoteSafe(EndDate);
            PTypeID_ = QuoteSafe(PTypeID_);
            ETypeID = QuoteSafe(ETypeID);
            BTypeID_ = QuoteSafe(BTypeID_);
            DTypeID_ = QuoteSafe(DTypeID_);
            STypeID_ = QuoteSafe(STypeID_);
            KTypeID_ = QuoteSafe(KTypeID_);
            // Restricts products on B.typeId using the PNum value. The returned text goes straight
            // after FROM PType B, so it sits in join position in the outermost query rather than
            // in a WHERE clause.
            BranchNumLimit = base.GetLimitSqlStr(PNum, "PNum", "B.typeId", UserId);
            // Restricts on T.BTypeID. This text is inserted after each of the three ') T' derived
            // tables and before their WHERE, so the same restriction is repeated in the sale,
            // supply and return branches.
            BtypeIdLimit = base.GetLimitSqlStr(BNum, "BNum", "T.BTypeID", UserId);
            // The T.BranchID and T.KTypeID filters are each a StrConverToWhereLikes clause
            // followed by a three-argument GetLimitSqlStr clause. They are appended after the LIKE
            // conditions and SqlDtype in all three branches, so any non-empty piece has to begin
            // with its own connector, as SqlDtype does with and.
            string WhereSTypeID_ = StrConverToWhereLikes("T.BranchID", STypeID_) + base.GetLimitSqlStr("T.BranchID", "SNum", UserId);
            string WhereKTypeID_ = StrConverToWhereLikes("T.KTypeID", KTypeID_) + base.GetLimitSqlStr("T.KTypeID", "KNum", UserId);
            // SortID picks the final ORDER BY: 1 or 2 sorts by net qty descending or ascending, 3
            // or 4 by Total descending or ascending, and anything else, null included, by product
            // id. The DECIMAL(10,2) casts are used only for ordering; the returned columns keep
            // their DECIMAL(18,8) values.
            string strSort = "";
            switch (SortID)
            {
                case "1": strSort = "ORDER BY cast(Qty as DECIMAL(10,2)) desc "; break;
                case "2": strSort = "ORDER BY cast(Qty as DECIMAL(10,2)) asc"; break;
                // Total is the rolled-up SaleMoney of the p rows. The same outer row carries
                // MTotal = Total - CostTotal and RLrate = (SUM(Total) - SUM(BargainTotal)) /
                // SUM(Total) * 100, returned as text with a % sign. For example, 200 and 150 give
                // 25.00%, and a SUM(Total) of 0 gives 0.00% instead of dividing.
                case "3": strSort = "ORDER BY cast(Total as DECIMAL(10,2)) desc "; break;
                case "4": strSort = "ORDER BY cast(Total as DECIMAL(10,2)) asc"; break;
                default: strSort = "ORDER BY   PTypeID_"; break;
            }

            // With NotZreo == 1, products without movement are dropped. HasQty counts the grouped
            // C rows behind each product, and a product with no matching bills gets NULL from the
            // LEFT JOIN, which ISNULL turns into 0, so it fails HasQty>0. Any other value keeps
            // every product under the parent.
            string SqlOne = "";
            if (NotZreo == 1)
            { SqlOne = " WHERE HasQty>0"; }

            // Empty, null or 00000 means no Dtypeid filter. Any other value is matched exactly,
            // not as a prefix, and the leading and lets the clause follow the LIKE conditions
            // directly.
            string SqlDtype = "";
            if (!string.IsNullOrEmpty(DTypeID_) && DTypeID_ != "00000")
            { SqlDtype = "   and T.Dtypeid ='" + DTypeID_ + "' "; }

            #region sql分组条件
            // strSqlResultOne always adds both Colorid and SizeID to the innermost bill selects,
            // whatever GroupID is, so all four unioned bill queries keep the same column set. The
            // group-dependent columns are picked up later by strSqlResult and strSqlResult1.
            string strSqlResultOne = " ,b.Colorid,b.SizeID";
            string strSqlResult = "";
            string strSqlResult1 = "";
            // Each bill header S is joined to its own detail table on DlyOrder through these
            // fragments. Every source is kept to BillType 2, draft 2, redold 'F' and a date
            // BETWEEN BeginDate and EndDate, both ends inclusive. Commission stock bills are
            // further limited to Vchtype 172, and send bills to vchtype 222, 224, 232 and 234, in
            // all three branches.
            string strJIOIN = " LEFT JOIN SaleBillDataDetail B ON s.DlyOrder=b.DlyOrder ";
            // In the commission stock source, costtotal is not read from the detail row. It is
            // recomputed as the CostPrice of the originating CommStockBillData row (cc), or of
            // IniCommStockBillData (ee) when cc has none, multiplied by the line qty at
            // NUMERIC(24,10).
            string strJOIN = " LEFT JOIN CommStockBillDataDetail B ON s.DlyOrder=b.DlyOrder ";
            string strJOIN1 = " LEFT JOIN SendbilldataDetail B ON s.DlyOrder=b.DlyOrder ";
            string strJOIN2 = " LEFT JOIN RetailBillDataDetail  B ON s.DlyOrder=b.DlyOrder ";
            // strJOIN3 and strJOIN4 stay empty unless the report is grouped by color or size. When
            // set, they add the Color and SIZE name lookups after the p subquery in the outermost
            // FROM.
            string strJOIN3 = "";
            string strJOIN4 = "";
            // strGroupResult adds id and name columns to the outer SELECT, and strGroupResult1
            // lists the same columns without aliases for the outer GROUP BY. The two must cover
            // the same columns, or SQL Server rejects the non-grouped select items.
            string strGroupResult = "";
            string strGroupResult1 = "";
            // A null or empty GroupID, or any value other than 1, 2 or 3, leaves every group
            // string empty, so the report has one row per product id.
            if (!string.IsNullOrEmpty(GroupID))
            {
                //分组 1:颜色 2:尺码 3：颜色、尺码
                strJIOIN = " LEFT JOIN SaleBillDataDetail B ON s.DlyOrder=b.DlyOrder ";
                strJOIN = " LEFT JOIN CommStockBillDataDetail B ON s.DlyOrder=b.DlyOrder ";
                strJOIN1 = " LEFT JOIN SendbilldataDetail B ON s.DlyOrder=b.DlyOrder ";
                strJOIN2 = " LEFT JOIN RetailBillDataDetail  B ON s.DlyOrder=b.DlyOrder ";
                // Color only: strSqlResult puts a.Colorid into the T selects, and strSqlResult1
                // carries Colorid through every GROUP BY and select above them. The outer query
                // joins Color to show its Name as ColorName, giving one row per product and color.
                if (GroupID == "1")
                {
                    strSqlResult = " ,a.Colorid ";
                    strSqlResult1 = " ,Colorid ";
                    strJOIN3 = "  LEFT  JOIN Color C ON  c.Colorid=p.Colorid ";
                    strGroupResult = ",p.Colorid,C.Name ColorName";
                    strGroupResult1 = ",p.Colorid,C.Name";
                }
                else if (GroupID == "2")
                {
                    // Size only: same pattern with SizeID, joining SIZE under alias S. That S
                    // exists only in the outermost query and does not clash with the S header
                    // alias inside the bill subqueries.
                    strSqlResult = " ,a.SizeID";
                    strSqlResult1 = " ,SizeID";
                    strJOIN4 = " LEFT  JOIN SIZE S ON  s.SizeID=p.SizeID ";
                    strGroupResult = ",p.SizeID,S.Name SizeName";
                    strGroupResult1 = ",p.SizeID,S.Name";
                }
                else if (GroupID == "3")
                {
                    // Both: rows are split per color and size pair, with both name lookups joined
                    // and both ids in every GROUP BY.
                    strSqlResult = " ,a.Colorid,a.SizeID";
                    strSqlResult1 = " ,Colorid,SizeID";
                    strJOIN3 = "  LEFT  JOIN Color C ON  c.Colorid=p.Colorid ";
                    strJOIN4 = " LEFT  JOIN SIZE S ON  s.SizeID=p.SizeID ";
                    strGroupResult = ",P.SizeId,S.Name SizeName,C.Name ColorName,P.ColorID ";
                    strGroupResult1 = ",p.Colorid,p.SizeID,S.Name,C.Name";
                }
            }
            #endregion

            // Built from the inside out. The four bill sources are unioned as a and left-joined to
            // ptypeprice rows with PriceTypeId CKCB; a branchid starting with 00001 matches the
            // price row whose branchid is empty. Three filters over that set fill T: qty < 0 with
            // ifSupply 0 fills Qty, qty < 0 with ifSupply 1 fills SupplyQty, and qty > 0 fills
            // TQty. C unions them and groups on the first len(PTypeID_)+j characters of ptypeid.
            // For example, parent 00001 with j = 5 rolls ids up to 10 characters.
            string sql = @"SELECT * FROM  (
                                          SELECT b.TypeID AS PTypeID_,b.ParID AS ParID,b.Sonnum AS Sonnum,b.UserCode AS PTypeCode,b.FullName AS PTypeName,b.Unit1 AS Unit,
                                                    SUM(CAST(qty AS DECIMAL(18, 8))) - SUM(CAST(Tqty AS DECIMAL(18, 8))) - SUM(CAST(Bqty AS DECIMAL(18, 8))) + SUM(ISNULL(CAST(SupplyQty AS DECIMAL(18, 8)), 0)) AS qty, SUM(CAST(SaleMoney AS DECIMAL(18, 8))) AS Total,
                                                    SUM(CAST(CostTotal AS DECIMAL(18, 8))) AS CostTotal,SUM(ISNULL(HasQty,0)) HasQty,
                                                    CAST(SUM(CAST(SaleMoney AS DECIMAL(18, 8))) / NULLIF(SUM(CAST(qty AS DECIMAL(18, 8))) - SUM(CAST(Tqty AS DECIMAL(18, 8))) - SUM(CAST(Bqty AS DECIMAL(18, 8))) + SUM(ISNULL(CAST(SupplyQty AS DECIMAL(18, 8)), 0)), 0) AS DECIMAL(18, 8)) AS price,
                                                    CAST(CAST((CASE WHEN SUM(Total) = 0.00 THEN 0.00 ELSE(SUM(Total) - SUM(BargainTotal)) / SUM(Total)  END * 100) AS NUMERIC(24, 2)) AS VARCHAR(30)) + '%' AS RLrate,
                                                    CAST(SUM(CAST(SaleMoney AS DECIMAL(18,8))) -SUM(CAST(CostTotal AS DECIMAL(18,8)))  AS DECIMAL(18,8)) MTotal  " + strGroupResult + @"
                                          FROM    PType B 
                                                        " + BranchNumLimit + @" 
                                                        LEFT JOIN  ( 
                                                                SELECT HasQty,Salebill.ptypeid typeid,ISNULL([Qty],0) AS [Qty],ISNULL([SaleMoney],0) AS [SaleMoney],ISNULL(Total,0) AS Total,
                                                                        ISNULL([taxtotal],0) AS Taxtotal,ISNULL(BargainTotal,0) AS BargainTotal,ISNULL(Tqty,0) AS Tqty,
                                                                        ISNULL(TTotal,0) AS TTotal,ISNULL(STotal,0) AS STotal,ISNULL(CostTotal,0) AS CostTotal,ISNULL(BQty,0) AS BQty,
                                                                        ISNULL(BTotal,0) AS BTotal,ISNULL(SupplyQty,0) AS SupplyQty" + strSqlResult1 + @"
                                                                FROM  ( 
                                                                            SELECT  SUBSTRING(ptypeid, 1, len('" + PTypeID_ + "')+" + j + @") ptypeid,Count(*) as HasQty,SUM(ISNULL(-qty, 0)) qty, SUM(ISNULL(-STotal, 0)) STotal, SUM(ISNULL(tqty, 0)) tqty, SUM(ISNULL(TTotal, 0)) TTotal, SUM(ISNULL(-salemoney, 0)) salemoney, SUM(ISNULL(-taxtotal, 0)) taxtotal,   SUM(ISNULL(-Total, 0)) Total, SUM(ISNULL(-BargainTotal, 0)) BargainTotal, SUM(ISNULL(-CostTotal, 0)) AS CostTotal, SUM(ISNULL(BQty, 0)) AS BQty, SUM(ISNULL(BTotal, 0)) AS BTotal, SUM(ISNULL(-SupplyQty, 0)) AS SupplyQty  " + strSqlResult1 + @"
                                                                            FROM   ( 
                                                                                        SELECT  Ptypeid, --销售数量(不包括补货) 
                                                                                                SUM(ISNULL([Qty], 0)) AS [Qty],SUM(ISNULL(STotal, 0)) AS STotal, 0 AS [TQty], 0 AS TTotal, 0 AS BQty, 0 AS BTotal, 0 AS SupplyQty,   SUM(ISNULL(CostTotal, 0)) AS CostTotal, SUM(ISNULL(SaleMoney, 0)) AS SaleMoney, SUM(ISNULL(Taxtotal, 0)) AS Taxtotal,   SUM(ISNULL(total, 0)) AS total, SUM(ISNULL(BargainTotal, 0)) AS BargainTotal " + strSqlResult1 + @"
                                                                                        FROM   (
                                                                                                    SELECT    a.BtypeId" + strSqlResult + @",a.EtypeId,a.KtypeId,a.Dtypeid,a.BranchId,a.Ptypeid,  (a.[qty]) AS [Qty], 
                                                                                                            a.[BargainTotal] AS STotal,  (a.[qty]) AS [TQty],  (a.[BargainTotal]) AS TTotal,  0 AS BQty,  0 AS BTotal,  (a.[qty]) AS SupplyQty,  
                                                                                                            CASE WHEN ''='CKCB' THEN a.qty*b.price ELSE (a.CostTotal) END AS CostTotal,  (a.[BargainTotal]) AS SaleMoney,  (a.[taxtotal]) AS Taxtotal,   
                                                                                                            (a.[total]) AS total,  (a.bargaintotal) AS BargainTotal,  IfSupply,  a.vchtype  
                                                                                                    FROM  ( 
                                                                                                                        SELECT  S.Vchcode, s.BtypeId " + strSqlResultOne + @",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,
                                                                                                                                B.qty,B.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice  
                                                                                                                        FROM salebilldata S  
                                                                                                                                    " + strJIOIN + @"
                                                                                                                        WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F'   
                                                                                                               UNION ALL  
                                                                                                                         SELECT   S.Vchcode, S.BtypeId" + strSqlResultOne + @",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,
                                                                                                                                CAST(CASE WHEN cc.CostPrice IS NULL THEN ee.CostPrice ELSE cc.costprice END  AS NUMERIC(24,10))*CAST(b.Qty AS NUMERIC(24,10)) AS costtotal,b.taxtotal, b.total,s.retailprice  
                                                                                                                         FROM CommStockBillData S   
                                                                                                                                    LEFT JOIN CommStockBillData cc ON s.OrdDlyorder=cc.DlyOrder and s.OrdVchcode=cc.vchcode  
                                                                                                                                    LEFT JOIN dbo.IniCommStockBillData ee ON s.OrdDlyorder=ee.DlyOrder and s.OrdVchcode=ee.vchcode 
                                                                                                                                    " + strJOIN + @"
                                                                                                                         WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2 
                                                                                                                                    AND s.draft=2 AND s.redold = 'F' AND s.Vchtype = 172 
                                                                                                               UNION ALL  
                                                                                                                        SELECT S.Vchcode, s.BtypeId" + strSqlResultOne + @",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,
                                                                                                                                B.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice  
                                                                                                                        FROM Sendbilldata S   
                                                                                                                                    " + strJOIN1 + @"
                                                                                                                        WHERE  S.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND 
                                                                                                                                S.BillType = 2 AND s.draft=2 AND s.vchtype IN(222, 224,232,234)  AND s.redold = 'F'   
                                                                                                                UNION ALL  
                                                                                                                         SELECT S.Vchcode,S.BtypeId" + strSqlResultOne + @",s.EtypeId,s.KtypeId,Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply,
                                                                                                                                B.qty,B.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice  
                                                                                                                         FROM Retailbilldata S
                                                                                                                                    " + strJOIN2 + @"
                                                                                                                        WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2 
                                                                                                                                AND s.draft=2 AND s.redold = 'F'   
                                                                                                    ) a   
                                                                                                    LEFT JOIN  ( SELECT ptypeid,price,branchid FROM ptypeprice WHERE PriceTypeId='CKCB'    ) b ON a.ptypeid=b.ptypeid AND b.branchid=(CASE WHEN LEFT(a.branchid,5)='00001' THEN '' ELSE a.branchid END) 
                                                                                        ) T 
                                                                                        " + BtypeIdLimit + @"
                                                                                        WHERE  qty < 0 AND ifSupply = 0   AND  t.BTypeID LIKE '" + BTypeID_ + "%' AND t.EtypeId LIKE '" + ETypeID + "%' " + SqlDtype + WhereSTypeID_ + WhereKTypeID_ + @"
                                                                                        GROUP BY  ptypeid, vchtype " + strSqlResult1 + @"
                                                                                 UNION ALL 
                                                                                        SELECT  Ptypeid, --     补货数量 
                                                                                                    0 AS [Qty], 0 AS STotal, 0 AS [TQty], 0 AS TTotal, 0 AS BQty, 0 AS BTotal, SUM(ISNULL(SupplyQty, 0)) AS SupplyQty, SUM(ISNULL(CostTotal, 0)) AS CostTotal, SUM(ISNULL(SaleMoney, 0)) AS SaleMoney, SUM(ISNULL(Taxtotal, 0)) AS Taxtotal, SUM(ISNULL(total, 0)) AS total, SUM(ISNULL(BargainTotal, 0)) AS BargainTotal " + strSqlResult1 + @"
                                                                                        FROM  (
                                                                                                    SELECT A.BtypeId" + strSqlResult + @",a.EtypeId,a.KtypeId,a.Dtypeid,a.BranchId, a.Ptypeid,  (a.[qty]) AS [Qty],  a.[BargainTotal] AS STotal,  (a.[qty]) AS [TQty],  (a.[BargainTotal]) AS TTotal,  0 AS BQty,  0 AS BTotal,  (a.[qty]) AS SupplyQty,  
                                                                                                                CASE WHEN ''='CKCB' THEN a.qty*b.price ELSE (a.CostTotal) END AS CostTotal,  (a.[BargainTotal]) AS SaleMoney,
                                                                                                                (A.[taxtotal]) AS Taxtotal, (a.[total]) AS total,  (a.bargaintotal) AS BargainTotal,  IfSupply,  a.vchtype  
                                                                                                   FROM  ( 
                                                                                                                    SELECT S.Vchcode,S.BtypeId " + strSqlResultOne + @",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,
                                                                                                                                  S.ifsupply,b.qty,b.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice   
                                                                                                                    FROM salebilldata S  
                                                                                                                                " + strJIOIN + @"
                                                                                                                    WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2   AND s.draft=2 AND s.redold = 'F'    
                                                                                                          UNION ALL  
                                                                                                                    SELECT S.Vchcode, s.BtypeId" + strSqlResultOne + @",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,b.qty,b.bargaintotal,
                                                                                                                                 CAST(CASE WHEN cc.CostPrice IS NULL THEN ee.CostPrice ELSE cc.costprice END  AS NUMERIC(24,10))*CAST(b.Qty AS NUMERIC(24,10)) AS costtotal,b.taxtotal, b.total,s.retailprice  
                                                                                                                    FROM dbo.CommStockBillData S    
                                                                                                                                LEFT JOIN CommStockBillData cc ON s.OrdDlyorder=cc.DlyOrder and s.OrdVchcode=cc.vchcode  
                                                                                                                                LEFT JOIN IniCommStockBillData ee ON s.OrdDlyorder=ee.DlyOrder and s.OrdVchcode=ee.vchcode  
                                                                                                                                " + strJOIN + @"
                                                                                                                    WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F' AND s.Vchtype = 172 
                                                                                                           UNION ALL  
                                                                                                                    SELECT S.Vchcode, s.BtypeId" + strSqlResultOne + @",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply,
                                                                                                                                 B.qty,B.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice   
                                                                                                                    FROM Sendbilldata S   
                                                                                                                                " + strJOIN1 + @"
                                                                                                                    WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2 AND s.draft=2 AND s.vchtype IN(222, 224,232,234)  AND s.redold = 'F'  
                                                                                                            UNION ALL  
                                                                                                                    SELECT S.Vchcode,S.BtypeId" + strSqlResultOne + @",S.EtypeId,S.KtypeId,Dtypeid,S.branchid,S.ptypeid,S.vchtype,S.ifsupply,b.qty,b.bargaintotal,
                                                                                                                            B.costtotal,B.taxtotal,B.total,S.retailprice   
                                                                                                                    FROM Retailbilldata S   
                                                                                                                                " + strJOIN2 + @"
                                                                                                                    WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F' 
                                                                                                    ) a 
                                                                                                    LEFT JOIN  ( SELECT ptypeid,price,branchid FROM ptypeprice WHERE PriceTypeId='CKCB'    ) b ON a.ptypeid=b.ptypeid  
                                                                                                                        AND b.branchid=(CASE WHEN LEFT(a.branchid,5)='00001' THEN '' ELSE a.branchid END)  
                                                                                         ) T 
                                                                                        " + BtypeIdLimit + @"
                                                                                        WHERE  QTY< 0 AND ifSupply = 1    AND  t.BTypeID LIKE '" + BTypeID_ + "%' AND t.EtypeId LIKE '" + ETypeID + "%' " + SqlDtype + WhereSTypeID_ + WhereKTypeID_ + @"
                                                                                        GROUP BY  ptypeid, vchtype " + strSqlResult1 + @"
                                                                              UNION ALL 
                                                                                        SELECT  Ptypeid,  --退货数量 
                                                                                                0 AS [Qty], 0 AS STOtal, SUM(ISNULL([TQty], 0)) AS [TQty],  SUM(ISNULL(TTotal, 0)) AS TTotal,0 AS BQty, 0 AS BTotal, 0 AS SupplyQty, SUM(ISNULL(CostTotal, 0)) AS CostTotal, SUM(ISNULL(SaleMoney, 0)) AS SaleMoney, SUM(ISNULL(Taxtotal, 0)) AS Taxtotal, SUM(ISNULL(total, 0)) AS total, SUM(ISNULL(BargainTotal, 0)) AS BargainTotal " + strSqlResult1 + @"
                                                                                        FROM   (
                                                                                                   SELECT    a.BtypeId" + strSqlResult + @",a.EtypeId,a.KtypeId,a.Dtypeid,a.BranchId,a.Ptypeid,  (a.[qty]) AS [Qty],  a.[BargainTotal] AS STotal,   
                                                                                                                (a.[qty]) AS [TQty],  (a.[BargainTotal]) AS TTotal,  0 AS BQty,  0 AS BTotal,  (a.[qty]) AS SupplyQty,  
                                                                                                                CASE WHEN ''='CKCB' THEN a.qty*b.price ELSE (a.CostTotal) END AS CostTotal,  (a.[BargainTotal]) AS SaleMoney,  (a.[taxtotal]) AS Taxtotal,   
                                                                                                                (a.[total]) AS total,  (a.bargaintotal) AS BargainTotal,  IfSupply,  a.vchtype  
                                                                                                    FROM  ( 
                                                                                                                        SELECT   S.Vchcode, s.BtypeId " + strSqlResultOne + @",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply,
                                                                                                                                    B.qty,b.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice   
                                                                                                                        FROM Salebilldata S  
                                                                                                                        " + strJIOIN + @"
                                                                                                                        WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F'
                                                                                                            UNION ALL 
                                                                                                                        SELECT  S.Vchcode,S.BtypeId" + strSqlResultOne + @",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,
                                                                                                                                    S.ifsupply ,b.qty,b.bargaintotal,CAST(CASE WHEN cc.CostPrice IS NULL THEN ee.CostPrice ELSE cc.costprice END  
                                                                                                                                    AS NUMERIC(24,10))*CAST(b.Qty AS NUMERIC(24,10)) AS costtotal,b.taxtotal, b.total,s.retailprice  FROM dbo.CommStockBillData S    
                                                                                                                        LEFT JOIN CommStockBillData cc ON s.OrdDlyorder=cc.DlyOrder and s.OrdVchcode=cc.vchcode  
                                                                                                                        LEFT JOIN dbo.IniCommStockBillData ee ON s.OrdDlyorder=ee.DlyOrder and s.OrdVchcode=ee.vchcode  
                                                                                                                        " + strJOIN + @"
                                                                                                                        WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F' AND s.Vchtype = 172 
                                                                                                            UNION ALL  
                                                                                                                        SELECT S.Vchcode, s.BtypeId" + strSqlResultOne + @",s.EtypeId,s.KtypeId,s.Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply,
                                                                                                                                B.qty,B.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice  
                                                                                                                        FROM Sendbilldata S   
                                                                                                                                    " + strJOIN1 + @"
                                                                                                                        WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2 AND 
                                                                                                                            S.draft=2 AND s.vchtype IN(222, 224,232,234)  AND s.redold = 'F'   
                                                                                                            UNION ALL 
                                                                                                                        SELECT  S.Vchcode, s.BtypeId" + strSqlResultOne + @",s.EtypeId,s.KtypeId,Dtypeid,s.branchid,s.ptypeid,s.vchtype,s.ifsupply ,
                                                                                                                                B.qty,B.bargaintotal,b.costtotal,b.taxtotal, b.total,s.retailprice   
                                                                                                                        FROM Retailbilldata S   
                                                                                                                                    " + strJOIN2 + @"
                                                                                                                        WHERE  s.[DATE] between '" + BeginDate + "' and '" + EndDate + @"' AND s.BillType = 2 AND s.draft=2 AND s.redold = 'F'   
                                                                                                    ) a 
                                                                                                    left JOIN  ( SELECT ptypeid,price,branchid FROM ptypeprice WHERE PriceTypeId='CKCB'    ) b ON a.ptypeid=b.ptypeid  
                                                                                                                        AND b.branchid=(CASE WHEN LEFT(a.branchid,5)='00001' THEN '' ELSE a.branchid END)  
                                                                                        ) T 
                                                                                        " + BtypeIdLimit + @"
                                                                                        WHERE     qty > 0    AND  t.BTypeID LIKE '" + BTypeID_ + "%' AND t.EtypeId LIKE '" + ETypeID + "%' " + SqlDtype + WhereSTypeID_ + WhereKTypeID_ + @" 
                                                                                        GROUP BY  ptypeid, vchtype " + strSqlResult1 + @"
                                                                             ) C 
                                                                             GROUP BY SUBSTRING(ptypeid, 1,len('" + PTypeID_ + "')+" + j + @")   " + strSqlResult1 + @"
                                                                )  Salebill  
                                                    ) p ON p.typeid=b.typeid  " + strJOIN3 + strJOIN4 + @"
                                                    WHERE (b.ParID ='" + PTypeID_ + @"' Or (b.TypeID='" + PTypeID_ + @"'  and b.Sonnum='0')) and b.Deleted=0 and b.StockType != '3' --母婴版 and p.StockType != '3' 
                                                    GROUP BY b.TypeID,b.ParID ,b.Sonnum , b.UserCode ,b.FullName,b.Unit1 " + strGroupResult1 + @"
                                             ) z " + SqlOne + strSort;

            // The outer query joins the rolled-up p rows to PType on typeid and keeps rows whose
            // ParID equals PTypeID_, or whose TypeID equals it with Sonnum '0', that have Deleted
            // 0 and a StockType other than '3'. It sets qty to Qty - TQty - BQty + SupplyQty after
            // C has flipped the signs of Qty and SupplyQty; BQty is 0 in every branch. For
            // example, a sale of -3, a return of +1 and a supply of -2 give 3 - 1 - 0 + 2 = 4.
            // price is Total divided by that qty, or NULL when qty is 0.
            return DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(sql);
        }

        /// <summary>
        /// 商品销售明细
        /// </summary>
        /// <param name="SortID"></param>
        /// <param name="STypeID_"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="KTypeID_"></param>
        /// <param name="PTypeID_"></param>
        /// <param name="ETypeID"></param>
        /// <param name="BTypeID_"></param>
        /// <returns></returns>
        public override DataTable GetSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum, int NotZreo, string DTypeID)
        {
            // GetUserPower runs before the GetLimitSqlStr calls inside the query text. Those calls
            // restrict P.typeId, BT.typeId, B.KtypeId and B.BranchId using the PNum and BNum
            // arguments and the KNum and SNum values.
            GetUserPower(DbName, UserId);//获取权限
            // Dates are compared with >= and <=, so both ends are inclusive. Only bills with
            // vchtype 11, 12, 45, 24, 222, 224 or 100, Redold 'F' and Draft '2' are read.
            BeginDate = QuoteSafe(BeginDate);
            EndDate = QuoteSafe(EndDate);
            PTypeID_ = QuoteSafe(PTypeID_);
            ETypeID = QuoteSafe(ETypeID);
            BTypeID_ = QuoteSafe(BTypeID_);
            STypeID_ = QuoteSafe(STypeID_);
            KTypeID_ = QuoteSafe(KTypeID_);
            DTypeID = QuoteSafe(DTypeID);
            // With NotZreo == 1, rows whose summed Qty is zero are dropped. The comparison is
            // against the string '0', which SQL Server converts to Qty's decimal type before
            // comparing.
            string SqlOne = "";
            if (NotZreo == 1)
            { SqlOne = " WHERE  a.Qty<>'0' "; }

            // Inner joins mean only detail lines with a matching Color, Size, undeleted PType and
            // BType row are counted. Rows are grouped on A.Date, shown as yyyy-mm-dd through style
            // 121, and on BType, product, color and size. Qty and Total flip the sign of the
            // DlyDataDetail sums, MTotal is Total plus SUM(c.CostTotal), and MlRate is MTotal over
            // Total times 100, or NULL when Total is 0. For example, SaleMoney -500 and CostTotal
            // -300 give Total 500, MTotal 200 and MlRate 40.
            string strSql = @"SELECT * FROM (
                                                SELECT CONVERT(varchar(10),A.Date,121) AS BillDate,BT.TypeId AS BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName, 
                                                        '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size, CAST(SUM(-c.Qty) as decimal(18,8))  as Qty, 
                                                        CASE WHEN SUM(-b.qty) = 0 THEN '0' ELSE CAST(SUM(-B.SaleMoney) / NULLIF(SUM(-B.qty),0) AS DECIMAL(18,8)) END AS Price,
                                                        CAST(SUM(-c.SaleMoney) AS DECIMAL(18,8)) AS Total,-SUM(c.SaleMoney) + SUM(c.CostTotal) MTotal,
                                                CAST((-SUM(c.SaleMoney) + SUM(c.CostTotal)) / (NULLIF(SUM(-c.SaleMoney),0)) * 100 AS dec(18,8)) AS MlRate
                                                FROM Dlyndx A 
                                                            INNER JOIN DlyData B ON A.vchcode=B.vchcode
                                                            INNER JOIN DlyDataDetail C ON B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    
                                                            INNER JOIN Color D ON C.ColorID=D.ColorID 
                                                            INNER JOIN Size E ON C.SizeID =E.SizeId 
                                                            INNER JOIN PType P ON B.PTypeID=P.TypeID  AND   P.Deleted='0' 
                                                            INNER JOIN BType BT ON  BT.TypeID=A.BTypeID
                                                            " + GetLimitSqlStr(PNum, "PNum", "P.typeId", UserId) + GetLimitSqlStr(BNum, "BNum", "BT.typeId", UserId) + GetLimitSqlStr(KNum, "KNum", "B.KtypeId", UserId) + GetLimitSqlStr(SNum, "SNum", "B.BranchId", UserId) + @"
                                                WHERE  A.vchtype IN ('11' ,'12','45','24','222','224','100') and A.Redold='F' and A.Draft='2'   
                                                        AND A.Date>= '" + BeginDate + "' AND A.Date<='" + EndDate + @"' 
                                                        AND A.ETypeID like  '" + ETypeID + @"%' 
                                                        AND P.TypeID LIKE '" + PTypeID_ + @"%'  
                                                        AND BT.TypeID  Like  '" + BTypeID_ + @"%' 
                                                        " + StrConverToWhereLikes("B.KtypeId", KTypeID_) + StrConverToWhereLikes("A.Dtypeid", DTypeID) + StrConverToWhereLikes("B.BranchId", STypeID_) + @"
                                                GROUP BY  A.Date,BT.TypeId ,BT.UserCode ,BT.FullName ,P.TypeID,P.UserCode,P.FullName, 
                                                        P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name
                                            ) a " + SqlOne + " ORDER BY BillDate DESC,PTypeID_,ColorID,SizeID ";
            
            // Price is taken from the DlyData (B) sums rather than the detail rows: summed
            // SaleMoney over summed qty, or the text '0' when that qty is zero. Rows come back
            // newest bill date first, then by product id, color id and size id.
            return DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(strSql);
        }
    }
}
