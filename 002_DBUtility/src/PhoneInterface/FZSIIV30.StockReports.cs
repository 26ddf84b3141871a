/*
 * Builds T-SQL text for sales, stock and member-card reports, runs it through
 * DBManager.SQLDBManger.getDbHelper(DbName) and returns the result as a DataTable. Most report
 * methods first call GetUserPower, then assemble optional filter fragments from their arguments
 * and splice them into one query string. Those fragments include date ranges, prefix LIKE filters,
 * IN lists and the permission joins from GetLimitSqlStr, and an ORDER BY may follow. Some PNum,
 * KNum and SNum values the queries read are class members rather than arguments, so GetUserPower
 * runs before they are read. Two reports roll product rows up one tree level by cutting descendant
 * ids to a prefix length, and SqlInList turns comma lists into quoted IN items.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// FZSIIV30
    /// </summary>
    partial class FZSIIV30 : BasePhoneInterface
    {
        #region 销售统计

        /// <summary>
        /// 商品销售统计
        /// </summary>
        public override DataTable GetPTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum, string DTypeID_, string ENum, string kknum,int NotZreo,string GroupID)
        {

            // SortID picks the outer ordering. "1" and "2" sort by net quantity descending and
            // ascending, and "3" and "4" do the same by sales total. Any other value, including
            // null or empty, falls back to product id, so SortID "3" yields ORDER BY CAST(Total
            // ...) DESC.
            string orderby = "";
            switch (SortID)
            {
                case "1":
                    orderby = " ORDER BY CAST(Qty AS DECIMAL(28,2)) DESC";
                    break;
                case "2":
                    orderby = " ORDER BY CAST(Qty AS DECIMAL(28,2)) ASC";
                    break;
                case "3":
                    orderby = " ORDER BY CAST(Total AS DECIMAL(28,2)) DESC";
                    break;
                case "4":
                    orderby = " ORDER BY CAST(Total AS DECIMAL(28,2)) ASC";
                    break;
                default:
                    orderby = "  ORDER BY PTypeID_";
                    break;
            }
            // Both permission calls come before the query text is built. The GetLimitSqlStr calls
            // below read PNum, SNum and KNum, which are class members in this method; BNum is this
            // method's own parameter.
            GetUserPower(DbName, UserId);
            GetTypeidByLid(DbName,UserId);
            string strWhere = "";
            // NotZreo == 1 keeps only products that had at least one matching sales detail row.
            // HasQty counts those rows and is 0 for products with no sales.
            if (NotZreo == 1)
            {
                strWhere = "  WHERE HasQty>0 ";
            }

            string strSonnum = "  ";
            string strSonnum1 = "  ";
            string strSonnum2 = "";
            string strSonnum3 = "";
            string colorRes = "";
            // GroupID splits each product row further: "1" by color, "2" by size and "3" by both.
            // Each choice adds matching columns to the inner SELECT (strSonnum), the GROUP BY
            // (strSonnum1), the Color/Size lookups (strSonnum2/strSonnum3) and the outer SELECT
            // (colorRes). All four must stay in step, since SQL Server rejects a selected column
            // missing from GROUP BY. Any other value leaves one row per product.
            if (!string.IsNullOrEmpty(GroupID))
            {
                if (GroupID == "1")
                {
                    strSonnum = " ,c.ColorID	,DC.Name ColorName";
                    strSonnum1 = "  ,c.ColorID	,DC.Name ";
                    strSonnum2 = "  LEFT  JOIN Color DC ON  c.Colorid=DC.Colorid ";
                    colorRes = ",b.Colorid,b.ColorName";
                }
                else if (GroupID == "2")
                {
                    strSonnum = " ,c.SizeID ,	DS.Name SizeName ";
                    strSonnum1 = " ,c.SizeID ,	DS.Name";
                    strSonnum3 = " LEFT  JOIN SIZE DS ON  DS.SizeID=c.SizeID ";
                    colorRes = "   ,b.SizeID,b.SizeName";
                }
                else if (GroupID == "3")
                {
                    strSonnum = " ,c.SizeID,c.ColorID	,DC.Name ColorName ,	DS.Name SizeName ";
                    strSonnum1 = " ,c.SizeID,c.ColorID	,DC.Name ,	DS.Name";
                    strSonnum2 = "  LEFT  JOIN Color DC ON  c.Colorid=DC.Colorid ";
                    strSonnum3 = " LEFT  JOIN SIZE DS ON  DS.SizeID=c.SizeID ";
                    colorRes = ",B.SizeId,B.SizeName,B.ColorName,B.ColorID ";
                }
            }
            // Sales detail product ids are cut to len(PTypeID_)+j characters so each descendant's
            // sales fold into the child node matched on p.typeid; PTypeID_ "00001" with j 5 keeps
            // 10 characters. The outer WHERE lists direct children of PTypeID_, or the node itself
            // when it is a leaf. Negative detail quantities count as sold, so net qty = Qty - TQty
            // - BQty + SupplyQty: a -5 sale plus a +2 row with BarTerType 0 gives 3. NULLIF makes
            // Price NULL at zero net qty instead of failing. RLrate is (total -
            // BargainTotal)/total as a percent string: 200 and 150 give "25.00%".
            string Sql_Where = @"SELECT * FROM (
                                            SELECT  ISNULL(b.HasQty,0) HasQty,p.TypeID AS PTypeID_,p.ParID as ParID,p.Sonnum as Sonnum, p.UserCode as PTypeCode,p.FullName as PTypeName,p.Unit1 as Unit,  
                                                    ISNULL(CAST(qty AS DECIMAL(28, 8) ),0) - ISNULL(CAST(Tqty AS DECIMAL(28, 8) ),0) - ISNULL(CAST(Bqty AS DECIMAL(28, 8) ),0) + ISNULL(CAST(SupplyQty AS DECIMAL(28, 8) ), 0) AS qty, 
                                                    ISNULL(CAST(SaleMoney AS decimal(28,8)),0) AS Total, 
                                                    ISNULL(CAST(CostTotal AS decimal(28,8)),0) AS CostTotal, 
                                                    ISNULL(CAST(SaleMoney AS decimal(28,8)),0) - ISNULL(CAST(CostTotal AS decimal(28,8)),0) AS MTotal, 
                                                    CAST(  ISNULL(CAST(SaleMoney AS decimal(28,8)),0)/NULLIF( ISNULL(CAST(qty AS DECIMAL(28, 8) ),0) - ISNULL(CAST(Tqty AS DECIMAL(28, 8) ),0)  
                                                    - ISNULL(CAST(Bqty AS DECIMAL(28, 8) ),0) + ISNULL(CAST(SupplyQty AS DECIMAL(28, 8) ), 0),0)  AS DECIMAL(28,8)) AS Price, 
                                                    CAST(CAST(( CASE WHEN ISNULL(Total,0) = 0.00 THEN 0.00 
                                                    ELSE (ISNULL(Total,0) - ISNULL(BargainTotal,0))/ ISNULL(Total,0) END * 100 ) AS NUMERIC(24, 2)) AS VARCHAR(30)) + '%' AS RLrate 
                                                    " + colorRes + @"
                                             FROM  Ptype P
                                                     " + GetLimitSqlStr(PNum, "PNum", "P.typeId", UserId) + @"
                                                     LEFT JOIN (
                                                            SELECT DISTINCT Count(*) as HasQty,SubString(B.PTypeID,1,len('" + SqlText(PTypeID_) + "')+" + j + ") AS ptypeid" + strSonnum + @",
                                                                    -SUM(CASE WHEN c.qty < 0 AND b.ifSupply = 0 then c.[qty] ELSE 0 end) AS Qty,
                                                                    SUM(CASE WHEN ( a.BarTerType = 0) AND c.Qty > 0 THEN c.qty ELSE 0 END) AS TQty, 
                                                                    SUM(CASE WHEN ( a.BarTerType = 1) AND c.Qty > 0 THEN c.qty ELSE 0 END) AS BQty,	
                                                                    -SUM(CASE WHEN c.qty < 0 AND b.ifSupply = 1 then c.[qty] ELSE 0 end) AS SupplyQty,-SUM(ISNULL(c.CostTotal, 0)) AS CostTotal, 
                                                                    -SUM(ISNULL(c.[BargainTotal], 0)) AS SaleMoney,-SUM(ISNULL(c.[total], 0)) AS total,-SUM(ISNULL(c.bargaintotal, 0)) AS BargainTotal	
                                                            FROM dbo.DlyNdx a   
                                                                    INNER JOIN dbo.DlyData b ON b.Vchcode = a.Vchcode   
                                                                    INNER JOIN dbo.dlydatadetail c ON b.dlyorder = c.dlyorder   
                                                                    " + GetLimitSqlStr(PNum, "PNum", "b.ptypeId", UserId) + GetLimitSqlStr(BNum, "BNum", "a.BTypeID", UserId) + GetLimitSqlStr(SNum, "SNum", "B.BranchId", UserId) + GetLimitSqlStr(KNum, "KNum", "B.KtypeId", UserId)
                                                                        + strSonnum2 + strSonnum3 + @"            
                                                            WHERE a.[date] BETWEEN '" + SqlText(BeginDate) + @"' AND '" + SqlText(EndDate) + @"' 
                                                                     AND b.BillType = 2 AND b.redold = 'F' 
                                                                     AND (b.usedtype = 1 OR b.vchtype NOT IN (222, 224)) 
                                                                    " + StrConverToWhereLikes("B.Dtypeid", DTypeID_) + StrConverToWhereLikes("B.BranchId", STypeID_) + StrConverToWhereLikes("B.KtypeId", KTypeID_) + StrConverToWhereLikes("B.EtypeId", ETypeID) + StrConverToWhereLikes("B.BtypeId", BTypeID_) + @"
                                                            GROUP BY SubString(B.PTypeID,1,len('" + SqlText(PTypeID_) + "')+" + j + ") " + strSonnum1 + @"
                                                      ) b ON p.typeid = b.PtypeID 
                                                 WHERE  p.Deleted=0  and (p.ParID ='" + SqlText(PTypeID_) + @"' Or (p.TypeID='" + SqlText(PTypeID_) + @"'  and p.Sonnum='0')) 
                                        ) z" + strWhere + orderby;

            // The full table comes back with no paging.
            return DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(Sql_Where);


        }






        /// <summary>
        /// 销售明细查询
        /// </summary>
        public override DataTable GetSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum, int NotZreo, string DTypeID)
        {
            // This call comes before the query is built. Of the limit values used below, KNum and
            // SNum are class members, while PNum and BNum are this method's parameters.
            GetUserPower(DbName, UserId);

            string strWhere = "";

            // With NotZreo == 1 the outer query drops rows whose summed quantity is zero.
            if (NotZreo == 1)
            {
                strWhere = " where  a.Qty<>'0' ";
            }

            // Rows group per day, customer, product, color and size. Price is computed from the
            // DlyData money and quantity columns, returned as text, and is '0' when quantity sums
            // to zero. MTotal spreads each line's DiscountTotal over its details by quantity share
            // and adds detail cost; a line of quantity 4 with DiscountTotal 100 gives a quantity-1
            // detail a share of 25. NULLIF turns zero-quantity lines into NULL, which SUM skips.
            // MlRate is MTotal over sales money times 100, and 0 when sales are zero. Empty
            // PTypeID_, BTypeID_ or ETypeID become LIKE '%', matching any non-null id.
            string strSql = @"SELECT * FROM (
                                                SELECT CONVERT(varchar(10),A.Date,121) AS BillDate,BT.TypeId AS BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName, P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,
                                                        '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size, Cast(SUM(-c.Qty) as decimal(18,8))  as Qty, 
                                                        case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,8)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,8)) as varchar(20)) end END as Price,
                                                        Cast(sum(-c.SaleMoney)  as decimal(18,8)) as Total,-Sum(B.DiscountTotal*CAST(c.Qty AS decimal(28,8))/NULLIF(B.Qty,0))+SUM(c.CostTotal) MTotal,CASE WHEN sum(-c.SaleMoney) =0 THEN 0 ELSE  cast((-Sum(B.DiscountTotal*CAST(c.Qty AS decimal(28,8))/NULLIF(B.Qty,0))+SUM(c.CostTotal))/(sum(-c.SaleMoney) )*100 as dec(18,8))  end AS  MlRate 
                                                FROM Dlyndx A
                                                            INNER JOIN DlyData B ON  A.vchcode=B.vchcode
                                                            INNER JOIN DlyDataDetail C ON B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder 
                                                            INNER JOIN Color D ON C.ColorID=D.ColorID 
                                                            INNER JOIN Size E ON C.SizeID =E.SizeId
                                                            INNER JOIN PType P ON B.PTypeID=P.TypeID  AND   P.Deleted='0' 
                                                            INNER JOIN BType BT ON  BT.TypeID=A.BTypeID
                                                            " + GetLimitSqlStr(PNum, "PNum", "P.typeId", UserId)
                                                            + GetLimitSqlStr(BNum, "BNum", "BT.typeId", UserId)
                                                            + GetLimitSqlStr(KNum, "KNum", "B.KtypeId", UserId)
                                                            + GetLimitSqlStr(SNum, "SNum", "B.BranchId", UserId) + @"
                                                WHERE A.vchtype IN ('11','12','45','24','222','224','100') and A.Redold='F' and A.Draft='2' 
                                                            AND A.Date>= '" + SqlText(BeginDate) + @"'  AND A.Date<='" + SqlText(EndDate) + @"' 
                                                            AND P.TypeID LIKE '" + SqlText(PTypeID_) + @"%'  
                                                            AND BT.TypeID  Like  '" + SqlText(BTypeID_) + @"%'  
                                                            AND A.ETypeID like  '" + SqlText(ETypeID) + @"%'  
                                                            " + StrConverToWhereLikes("B.KtypeId", KTypeID_) + StrConverToWhereLikes("A.Dtypeid", DTypeID) + StrConverToWhereLikes("B.BranchId", STypeID_) + @"
                                                GROUP BY  P.TypeID,P.UserCode,P.FullName, 
                                                P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name,a.Date,BT.TypeId,BT.UserCode,BT.FullName
                                    )a " + strWhere + " order by BillDate desc,PTypeID_,ColorID,SizeID ";


            // Color, Size, PType and BType are inner joins. Detail rows without a matching color,
            // size, undeleted product or customer therefore never reach this result.
            return DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(strSql);
        }



        #endregion

        #region 进销存统计

        /// <summary>
        /// 库存区位统计
        /// </summary>
        public override DataTable GetStockAreaReport(string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, string KNum, string LoginID, string CargoID, string ColorID, string SizeID)
        {
            // The ref arguments let GetUserPower reassign PNum, BNum, KNum, ANum, SNum and ENum,
            // including the KNum parameter. The KNum test below therefore sees the value after
            // this call, not necessarily the one passed in.
            GetUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            StringBuilder strSql = new StringBuilder();

            string StrWhere = "";

            // The product filter keeps children whose parent id starts with PTypeID_, and leaves
            // whose own id starts with it. ColorID and SizeID are comma lists turned into IN items
            // by SqlInList.
            if (!string.IsNullOrEmpty(PTypeID_))
            {
                StrWhere = StrWhere + " and (P.ParID like '" + SqlText(PTypeID_) + "%'  Or (P.TypeID like '" + SqlText(PTypeID_) + "%' and P.sonnum='0')) ";
            }
            if (!string.IsNullOrEmpty(ColorID))
            {
                StrWhere = StrWhere + " and pc.ColorID in(" + SqlInList(ColorID) + ")";
            }
            if (!string.IsNullOrEmpty(SizeID))
            {
                StrWhere = StrWhere + " and ps.SizeID in(" + SqlInList(SizeID) + ")";
            }

            string strWhere1 = "";
            string strWhere2 = "";
            string strWhere3 = "";
            string strWhere4 = "";

            // LoginID "00000" skips the warehouse-right join, and so does KNum "1". Any other user
            // gets a LEFT JOIN to Belrator_KRight plus a WHERE test on WK.Etypeid. Because that
            // WHERE rejects the NULL rows the left join would add, the pair keeps only warehouses
            // listed for that user.
            if (LoginID == "00000")
            {
                strWhere1 = "  ";
                strWhere2 = "   ";
            }
            else if (KNum == "1")
            {
                strWhere2 = "     ";
            }
            else
            {
                strWhere2 = "   left join   Belrator_KRight WK  on  Wk.RightID=gs.ktypeid  ";
                strWhere4 = "   and WK.Etypeid='" + SqlText(LoginID) + "'  ";
            }

            // An explicit STypeID_ list wins. Otherwise a user other than "00000" whose SNum is
            // not "1" is limited to branches listed for them in Belrator_SRight, and everyone else
            // gets no branch filter.
            if (!string.IsNullOrEmpty(STypeID_))
            {
                strWhere3 = " and stock.BranchID in (" + SqlInList(STypeID_) + ") ";
            }
            else if (LoginID != "00000" && SNum != "1")
            {
                strWhere3 = " and stock.BranchID IN (SELECT RightID FROM  Belrator_SRight WHERE Etypeid='" + SqlText(LoginID) + "') ";
            }

            // Produces one row per warehouse, product, color and size from the stock detail rows.
            strSql.Append("  Select    stock.TypeID  KTypeID_,stock.FullName KTypeName,Cast(sum(gss.total)  as decimal(18,8)) Total,   Cast(sum(gss.Qty)  as decimal(18,8))  Qty, P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.UserCode as BarCode,P.FullName as PTypeName,c.ColorID,c.Name AS ColorName,s.SizeId,s.Name as SizeName, P.Unit1 as  Unit,    ");

            // The zero test casts each quantity to int before summing, so fractional quantities
            // count as their truncated value. Rows of 0.5 and 0.4 sum to 0 there and Price becomes
            // '0'; otherwise Price is total over quantity.
            strSql.Append("  CASE WHEN sum(CAST(gss.Qty AS int))=0 THEN '0' ELSE  sum( CAST(gss.Total  as decimal(18,8)) ) /sum(Cast(gss.qty  as decimal(18,8)))end    as Price,   ");
            // Both CASE branches render the retail price as text with 8 decimals, and a NULL price
            // becomes 0.
            strSql.Append("  CASE WHEN Cast(IsNull(p.RetailPrice,'0') as int)=IsNull(p.RetailPrice,'0')  THEN Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,8)) as varchar(20))         ELSE Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,8)) as varchar(20)) END  as RetailPrice,   ");
            // AveTotal is summed quantity times retail price in the same text form: quantity 3 at
            // 25 gives 75.00000000.
            strSql.Append("  CASE WHEN Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as int)=IsNull(sum(gss.Qty)*p.RetailPrice ,'0')  THEN Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,8)) as varchar(20))  ELSE Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,8)) as varchar(20)) END as  AveTotal     ");
            // The comma-listed tables are linked only by the WHERE conditions on the next lines.
            // strWhere2 may insert the Belrator_KRight join right after GoodsStocks, where its ON
            // clause can refer to gs.
            strSql.Append("  From Color c,Size s,PtypeSize ps,  PtypeColor Pc , PType P  " + strWhere1 + " ,GoodsStocks gs  " + strWhere2 + ", Goodsstockdetail gss ,stock     ");
            // Warehouse ids match KTypeID_ as a prefix, so an empty KTypeID_ takes every
            // warehouse.
            strSql.Append("  Where  stock.TypeID=gs.KtypeId AND P.Deleted='0' and gss.orderid=gs.orderid and  ps.SizeID=gss.SizeID and pc.ColorID=gss.ColorID and gs.ptypeid=p.typeid and gs.KTypeID   like '" + SqlText(KTypeID_) + "%'   " + strWhere4 + strWhere3);
            // PtypeColor and PtypeSize tie each detail's color and size to ones registered for the
            // product, so details with unregistered colors or sizes are left out. Rows are sorted
            // by warehouse, then color.
            strSql.Append("  and pc.PtypeID=p.TypeID and ps.PtypeID=p.TypeID and pc.ColorID=c.ColorID and ps.SizeID=s.SizeId  " + StrWhere + "       group by  stock.TypeID   ,stock.FullName  , P.TypeID  ,P.ParID ,P.sonnum  ,p.UserCode  ,P.FullName  ,s.SizeId,c.ColorID,c.Name  ,s.Name  , P.Unit1  ,p.RetailPrice  order by  stock.TypeID ,c.ColorID ");
            // Returns the first table of the Query result.
            return DBManager.SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
        }





        #endregion

        #region 库存统计

        /// <summary>
        /// 库存明细统计
        /// </summary>
        public override DataTable GetStockMXReport(string DbName, string KTypeID_, string PTypeID_, string ColorID, string SizeID, int j, string LoginID, string PNum, string KNum, int NotZreo, string STypeID_)
        {

            // SNum, which the branch filter below tests, is a class member here rather than a
            // parameter, so this call comes first.
            GetUserPower(DbName, LoginID);
            string strWhere = "";

            // An empty PTypeID_ or "00000" skips the product filter. Otherwise children whose
            // parent id starts with PTypeID_, and leaves whose id starts with it, are kept.
            // ColorID and SizeID here are single ids compared by equality.
            if (!string.IsNullOrEmpty(PTypeID_) && PTypeID_ != "00000")
            {
                strWhere = strWhere + " and (P.ParID like '" + SqlText(PTypeID_) + "%'  Or (P.TypeID like '" + SqlText(PTypeID_) + "%' and P.sonnum='0')) ";
            }
            if (!string.IsNullOrEmpty(ColorID))
            {
                strWhere = strWhere + " and c.colorid='" + SqlText(ColorID) + "' ";
            }
            if (!string.IsNullOrEmpty(SizeID))
            {
                strWhere = strWhere + " and s.sizeid='" + SqlText(SizeID) + "' ";
            }

            string strWhere4 = "";
            // NotZreo == 1 drops color-size rows whose summed quantity is zero. That includes
            // combinations with no stock at all, since their Qty sums ISNULL(...,'0').
            if (NotZreo == 1)
            {
                strWhere4 = " WHERE a.Qty<>'0'  ";
            }
            string strWhere1 = "";

            // STypeID_ may be a comma list; after SqlText each comma becomes "','", so for a value
            // SqlText leaves as is, "A,B" turns into IN ('A','B'). Without it, SNum other than "1"
            // limits warehouses to branches listed for LoginID in Belrator_SRight. LoginID "00000"
            // gets no separate case here.
            if (!string.IsNullOrEmpty(STypeID_))
            {
                strWhere1 = " and Ktypeid in(SELECT TypeID FROM Stock WHERE BranchID  in ('" + SqlText(STypeID_).Replace(",", "','") + "'))";
            }
            else if (SNum != "1")
            {
                strWhere1 =
                "  and Ktypeid in(SELECT TypeID FROM Stock WHERE BranchID IN (SELECT RightID FROM  Belrator_SRight WHERE Etypeid='" + SqlText(LoginID) + "')) ";
            }


            // Each leaf product (sonnum 0) is paired with every color in coloridlist and every
            // size in sizeidlist, so combinations without stock still appear with zero Qty and
            // Total. Wrapping both sides in commas makes CHARINDEX match whole ids: list "3,12"
            // becomes ",3,12," and color 1 searches ",1,", which is not found, while color 12
            // matches. The branch filter sits inside the gs subquery, so it narrows only stock
            // rows. Price is '0' when int-cast quantities sum to zero.
            string strSql_Where = @"SELECT * FROM ( 
                                              SELECT   CAST(SUM(ISNULL(gss.total,'0'))  as decimal(18,8)) Total,   Cast(sum(ISNULL(gss.Qty,'0'))  as decimal(18,8))  Qty, P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.UserCode as BarCode,P.FullName as PTypeName,c.ColorID,c.Name AS ColorName,s.SizeId,s.Name as SizeName, P.Unit1 as  Unit, 
                                                      CASE WHEN SUM(CAST(gss.Qty AS int))=0 THEN '0' ELSE  sum( CAST(gss.Total  as decimal(18,8)) ) /sum(Cast(gss.qty  as decimal(18,8)))end    as Price,   
                                                      CASE WHEN CAST(ISNUll(p.RetailPrice,'0') as int)=IsNull(p.RetailPrice,'0')  THEN Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,8)) as varchar(20))         ELSE Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,8)) as varchar(20)) END  as RetailPrice,
                                                      CASE WHEN CAST(ISNUll(sum(gss.Qty)*p.RetailPrice ,'0') as int)=IsNull(sum(gss.Qty)*p.RetailPrice ,'0')  THEN Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,8)) as varchar(20))  ELSE Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,8)) as decimal(18,8)) END as  AveTotal 
                                              FROM  ptype P 
                                                            LEFT JOIN color c ON CHARINDEX(',' + CAST(c.colorid AS VARCHAR) + ',', ',' + p.coloridlist + ',') > 0 
                                                            LEFT JOIN size s ON CHARINDEX(',' + CAST(s.sizeid AS VARCHAR) + ',', ',' + p.sizeidlist + ',') > 0 
                                                            LEFT JOIN ( SELECT  * FROM    GoodsStocks WHERE  1=1 " + strWhere1 + @" ) gs ON gs.PtypeID = P.TypeId 
                                                            LEFT  JOIN goodsStockdetail gss ON gss.orderid = gs.orderid  AND gss.ColorID = c.ColorId  AND gss.SizeID = s.SizeID 
                                              WHERE  P.Deleted='0'   AND p.sonnum=0  
                                                    " + GetLimitSqlStr("gs.ktypeid", "KNum", LoginID) + GetLimitSqlStr("p.typeid", "PNum", LoginID) + StrConverToWhereLikes(" gs.KTypeID", KTypeID_) + strWhere + @"
                                              GROUP BY P.TypeID,P.ParID,P.sonnum,p.UserCode,P.FullName,s.SizeId,c.ColorID,c.Name,s.Name,P.Unit1,p.RetailPrice    
                                    ) A  " + strWhere4;


            // Returns the whole result table with no paging.
            return DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(strSql_Where);
        }

        /// <summary>
        /// 库存统计
        /// </summary>
        public override DataTable GetStockReport(Model.JsonClass.GetStockReportRootObject json, int len)
        {
            // strPtypeWhere holds the branch filter and strKtypeWhere the warehouse filter. Both
            // come from StrConverToWhereLikes and go into the inner stock query only.
            string strPtypeWhere = StrConverToWhereLikes("st.BranchID", json.STypeID_);
            string strKtypeWhere = StrConverToWhereLikes("a.KTypeID", json.KTypeID_);
            // Lists the direct children of PTypeID_, or PTypeID_ itself when it is a leaf.
            string strWhere = "   and (P.ParID = '" + SqlText(json.PTypeID_) + "'  Or (P.TypeID = '" + SqlText(json.PTypeID_) + "' and P.sonnum='0'))";

            // SortID "1" to "6" sorts by quantity, total or price, each descending then ascending.
            // Any other value leaves orderby empty, so rows come back in no set order.
            string orderby = string.Empty;
            switch (json.SortID)
            {
                case "1":
                    orderby = "order by cast(Qty as DECIMAL(10,2)) desc";
                    break;
                case "2":
                    orderby = "order by cast(Qty as DECIMAL(10,2)) asc";
                    break;
                case "3":
                    orderby = "order by cast(Total as DECIMAL(10,2)) desc";
                    break;
                case "4":
                    orderby = "order by cast(Total as DECIMAL(10,2)) asc";
                    break;
                case "5":
                    orderby = "order by cast(Price as DECIMAL(10,2)) desc";
                    break;
                case "6":
                    orderby = "order by cast(Price as DECIMAL(10,2)) asc";
                    break;

            }

            string strPTypeSql = string.Empty;
            string strKTypeSql = string.Empty;
            string strStypeSql = string.Empty;
            // LoginID "00000" skips GetUserPower and all three limit joins. Other users get
            // product, warehouse and branch limits built from the PNum, KNum and SNum members
            // after GetUserPower has run.
            if (json.LoginID != "00000")
            {
                GetUserPower(json.DbName, json.LoginID);
                strPTypeSql = GetLimitSqlStr(PNum, "PNum", "P.typeId", json.LoginID);
                strKTypeSql = GetLimitSqlStr(KNum, "KNum", "a.KtypeId", json.LoginID);
                strStypeSql = GetLimitSqlStr(SNum, "SNum", "st.BranchID", json.LoginID);
            }

            // Stock product ids are cut to len(PTypeID_) + len characters and matched to P.TypeID,
            // folding descendants into the listed child; PTypeID_ "00001" with len 5 keeps 10
            // characters. For "00000" len becomes 0, so ids are cut to 5 characters. len is a
            // value parameter, so the caller's value is unchanged.
            len = json.PTypeID_ == "00000" ? 0 : len;
            string strWhere4 = "";
            // With NotZreo == 1 this test also drops products with no stock rows, since a NULL
            // GS.Qty fails the <> test.
            if (json.NotZreo == 1)
            {
                strWhere4 = " and GS.Qty<>'0'  ";

            }

            // Qty1 converts Qty into the second unit by dividing by UnitRate1, and is 0 when the
            // rate is 0: Qty 24 at rate 12 gives 2. RetailPrice is RetailTotal over Qty, or
            // RetailTotal itself when Qty is '0'. strPTypeSql appears in both the outer and inner
            // FROM, so the product limit applies to listed products and to the stock rolled into
            // them. The outer GROUP BY covers every selected source column, so it only collapses
            // duplicate rows.
            string sqlstr = @"SELECT * FROM (   
                                        SELECT P.UserCode AS PTypeCode,P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.BarCode,P.FullName as PTypeName, P.Unit1 as  Unit, 
                                                Cast(IsNull(GS.Qty,'0') as decimal(18,8)) Qty,P.Unit2 as  Unit1,CASE WHEN p.UnitRate1 = 0 THEN 0 ELSE Cast(IsNull(GS.Qty*(1/p.UnitRate1),'0') as decimal(18,8)) END  Qty1,
                                                Cast(IsNull(GS.Price,'0') as decimal(18,8))  Price,Cast(IsNull(GS.Total,'0')  as decimal(18,8)) Total ,Cast(IsNull(GS.RetailTotal,'0')  as decimal(18,8))  AveTotal,
                                                case when GS.Qty='0' then  Cast(gs.Retailtotal as decimal(18,8)) else Cast(gs.Retailtotal/GS.Qty as decimal(18,8)) end  RetailPrice
                                       FROM PType P
                                           " + strPTypeSql + @" 
                                            Left Join   ( 
                                                        SELECT SubString(a.PTypeID,1,len('" + SqlText(json.PTypeID_) + @"')+" + len + @") as PTypeID,ISnull(Sum(GS.Qty),'0') as Qty,
                                                                    Case When Sum(GS.Qty)<>0 Then ISnull(Sum(GS.Total)/Sum(GS.Qty),'0') Else '0' End as Price,
                                                                    ISnull(Sum(GS.Total),'0') as Total, SUM(CONVERT(NUMERIC(24,10),p.retailprice) * CONVERT(NUMERIC(24,10),GS.Qty)) AS RetailTotal
                                                        FROM  
                                                                    Goodsstockdetail GS 
                                                                    INNER JOIN GoodsStocks a ON  a.OrderId = GS.OrderId 
                                                                    INNER JOIN stock st  ON a.ktypeid = st.typeid   
                                                                    INNER JOIN PType p ON p.TypeID = a.PtypeId 
                                                                    " + strKTypeSql + strStypeSql + strPTypeSql + @"
                                                          WHERE 1=1  " + strKtypeWhere + strPtypeWhere + @"
                                                         Group By SubString(a.PTypeID,1,len('" + SqlText(json.PTypeID_) + @"')+" + len + @")   
                                             )GS On SubString(GS.PTypeID,1,len('" + SqlText(json.PTypeID_) + @"')+" + len + @")=P.TypeID 
                                            Where  P.Deleted='0'    " + strWhere + strWhere4 + @" 
                                            group by    P.UserCode,P.TypeID,P.ParID,P.sonnum ,p.BarCode,P.FullName ,P.Unit1, p.Unit2,GS.Qty ,p.UnitRate1 , GS.Price , GS.Total, GS.RetailTotal      
                                    ) t "
                                        + orderby;
            // Returns the whole table with no paging.
            return DBManager.SQLDBManger.getDbHelper(json.DbName).QueryTable(sqlstr);
        }

        #endregion

        /// <summary>
        /// 会员卡信息（通过卡号）
        /// </summary>
        public override DataTable GetVipCardInfo(string vipCardNo,string DbName)
        {
            // Finds undeleted cards by exact CardNo. StateName maps CardState '0' to 停用
            // (disabled), '2' to 挂失 (reported lost), '3' to 作废 (voided) and anything else to 启用
            // (enabled). The card type's Type picks which output carries PriceTypeId: 0 fills
            // PriceType, 1 fills DiscountType and 2 fills Discount as a number. Type 2 with
            // PriceTypeId "85" gives Discount 85.0000 and an empty PriceType; other types get
            // Discount '100'. The left joins leave type and branch columns NULL when nothing
            // matches.
            string sqlstr = " SELECT  vs.ValidDate,vs.SaveMoney StoredTotal,VS.Deleted,CAST(CAST(vs.UndoIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS Integral,vs.CardTypeID,CAST(IsAllowAdd AS VARCHAR(10)) AllowStored,"
                          + "                                vs.HandOutDate MakeDate,VS.Birthday Birthday,VS.HolderTel HolderTel, Vs.HandOutDept STypeID_,Branch.FullName STypeName, vs.CardNo,vs.CardID,vt.Name CardTypeName,vs.HolderName HolderName ,"
                          + "                                CASE WHEN CardState = '0' THEN '停用' WHEN CardState = '2' THEN '挂失' WHEN CardState = '3' THEN '作废' ELSE '启用' END AS StateName,"
                          + "                                CAST(CAST(vs.AllIntegral AS DECIMAL(18, 8)) AS VARCHAR(20)) AS SumIntegral,vs.CardState State,"
                          + "                                CAST(ISNULL(vs.AllConsume,0) AS DECIMAL(18,8)) SumTotal ,"
                          + "                                ISNULL(VS.Comment, '') AS Comment,VT.Type AS CardType ,"
                          + "                                CASE WHEN Type = 0 THEN VT.PriceTypeId ELSE '' END AS PriceType ,"
                          + "                                CASE WHEN Type = 1 THEN VT.PriceTypeId ELSE '' END AS DiscountType ,"
                          + "                                CASE WHEN Type = 2 THEN CAST(VT.PriceTypeId AS NUMERIC(20, 4))  ELSE '100' END AS Discount ,"
                          + "                                VT.DisCountMode AS DiscountMode"
                          + "                 FROM  VipCards VS"
                          + "                                left join VipCardTypes VT on VT.OrderID=VS.CardTypeID"
                          + "                                left join Branch on Branch.BranchID=VS.HandOutDept "
                          + "                WHERE VS.Deleted='0'  and vs.CardNo='" + SqlText(vipCardNo) + "'";

            // Returns the first table of the Query result. It holds more than one row if several
            // undeleted cards share the CardNo.
            return DBManager.SQLDBManger.getDbHelper(DbName).Query(sqlstr).Tables[0];
        }

        /// <summary>
        /// 会员卡
        /// </summary>
        public override DataTable GetVipCard(Model.JsonClass.GetVipCardRootObject json)
        {
            StringBuilder strSql = new StringBuilder();

            string strform = string.Empty;
            // Each non-empty filter appends an AND clause. SearchValue matches card number or
            // phone, and the text filters use '%value%', so they match anywhere in the field.
            if (!string.IsNullOrEmpty(json.SearchValue))
            {
                strform += "AND ( ISNULL(VS.CardNo,'') like '%" + SqlText(json.SearchValue) + "%' or   Vs.HolderTel like '%" + SqlText(json.SearchValue) + "%' ) ";
            }
            if (!string.IsNullOrEmpty(json.HolderName))
            {
                strform = strform + "AND ISNULL(VS.HolderName,'') like '%" + SqlText(json.HolderName) + "%' ";
            }
            if (!string.IsNullOrEmpty(json.HolderTel))
            {
                strform = strform + "AND Vs.HolderTel like '%" + SqlText(json.HolderTel) + "%' ";
            }
            if (!string.IsNullOrEmpty(json.VipCardNo))
            {
                strform = strform + "AND ISNULL(VS.CardNo,'')  like '%" + SqlText(json.VipCardNo) + "%' ";
            }
            // BeginDate and EndDate bound HandOutDate inclusively. STypeID is a comma list of
            // issuing branches turned into IN items by SqlInList.
            if (!string.IsNullOrEmpty(json.BeginDate))
            {
                strform = strform + "AND vs.HandOutDate >= '" + SqlText(json.BeginDate) + "' ";
            }
            if (!string.IsNullOrEmpty(json.EndDate))
            {
                strform = strform + "AND vs.HandOutDate <= '" + SqlText(json.EndDate) + "' ";
            }
            if (!string.IsNullOrEmpty(json.State))
            {
                strform = strform + "AND vs.CardState= '" + SqlText(json.State) + "' ";
            }
            if (!string.IsNullOrEmpty(json.CardTypeID))
            {
                strform = strform + "AND  vs.CardTypeID= '" + SqlText(json.CardTypeID) + "' ";
            }
            if (!string.IsNullOrEmpty(json.STypeID))
            {
                strform = strform + "AND  VS.HandOutDept in  (" + SqlInList(json.STypeID) + ") ";
            }
            // Uses the same column list as GetVipCardInfo, so both return the same shape; only the
            // WHERE differs.
            strSql.Append(" SELECT  vs.ValidDate,vs.SaveMoney StoredTotal,VS.Deleted,CAST(CAST(vs.UndoIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS Integral,vs.CardTypeID,CAST(IsAllowAdd AS VARCHAR(10)) AllowStored,"
                  + "                                vs.HandOutDate MakeDate,VS.Birthday Birthday,VS.HolderTel HolderTel, Vs.HandOutDept STypeID_,Branch.FullName STypeName, vs.CardNo,vs.CardID,vt.Name CardTypeName,vs.HolderName HolderName ,"
                  + "                                CASE WHEN CardState = '0' THEN '停用' WHEN CardState = '2' THEN '挂失' WHEN CardState = '3' THEN '作废' ELSE '启用' END AS StateName,"
                  + "                                CAST(CAST(vs.AllIntegral AS DECIMAL(18, 8)) AS VARCHAR(20)) AS SumIntegral,vs.CardState State,"
                  + "                                CAST(ISNULL(vs.AllConsume,0) AS DECIMAL(18, 8)) SumTotal ,"
                  + "                                ISNULL(VS.Comment, '') AS Comment,VT.Type AS CardType ,"
                  + "                                CASE WHEN Type = 0 THEN VT.PriceTypeId ELSE '' END AS PriceType ,"
                  + "                                CASE WHEN Type = 1 THEN VT.PriceTypeId ELSE '' END AS DiscountType ,"
                  + "                                CASE WHEN Type = 2 THEN CAST(VT.PriceTypeId AS NUMERIC(20, 4))  ELSE '100' END AS Discount ,"
                  + "                                VT.DisCountMode AS DiscountMode"
                  + "                 FROM  VipCards VS"
                  + "                                left join VipCardTypes VT on VT.OrderID=VS.CardTypeID"
                  + "                                left join Branch on Branch.BranchID=VS.HandOutDept "
                  + "                WHERE VS.Deleted='0' " + strform);


            // int.Parse throws if CountNub is null or not a whole number, before any query runs.
            // The start index and a fixed page length of 50 are passed to Sql_table together with
            // the query text.
            Dictionary<string, object> paraMap = new Dictionary<string, object>();
            paraMap["isNeedPaging"] = true;
            paraMap["startIndex"] = int.Parse(json.CountNub);
            paraMap["pageLength"] = 50;

            DataTable dt = DBManager.SQLDBManger.getDbHelper(json.DbName).Sql_table(strSql.ToString(), paraMap);
            return dt;
        }

        /// <summary>
        /// 将逗号分隔的编号列表转换为SQL IN 子句中的字符串常量列表
        /// </summary>
        private static string SqlInList(string value)
        {
            // Splits on commas and trims each item, so "01, 02" gives two items; an empty input
            // yields one item, ''. Every call in this class checks IsNullOrEmpty first, since
            // Split on null would throw.
            string[] items = value.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // Removes one pair of surrounding single quotes before quoting again, so "'02'"
                // and "02" give the same item. A lone quote character is too short to strip.
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Each item goes through SqlText and is wrapped in quotes. For items SqlText
                // leaves as is, "01,'02'" returns "'01','02'".
                items[i] = "'" + SqlText(item) + "'";
            }
            return string.Join(",", items);
        }
    }
}
