/*
 * Builds SQL text for stock reports, product purchase-sale-stock reports and VIP card queries by
 * joining filter fragments, runs it against the database that DbName selects through
 * SQLDBManger.getDbHelper, and returns the resulting table; VipCardRecharge instead gets a voucher
 * number and then calls a stored procedure to record a card top-up. The stock report methods call
 * GetUserPower for the login first. They then turn the permission state into extra join or filter
 * text, either directly or through GetLimitSqlStr. Caller text is passed through EscapeSqlValue
 * before it is placed inside quotes, and comma-separated ID lists become quoted IN lists through
 * ToSqlInList. GetVipCard and GetVipCardRecharge ask Sql_table for 50-row pages that start at an
 * index the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        #region 库存查询

        /// <summary>
        /// Stock per warehouse, product, color and size, built from detail rows through comma-style
        /// inner joins. Only combinations that have detail rows and valid product-color and
        /// product-size links appear. STypeID_ and CargoID are not read by the query.
        /// </summary>
        public override DataTable GetStockAreaReport(string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, string KNum, string LoginID, string CargoID, string ColorID, string SizeID)
        {
            // The ref arguments receive the permission flags for this login. KNum here is the
            // method's own parameter, so whatever GetUserPower writes replaces the caller's value
            // before the KNum == "1" test below reads it.
            GetUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            StringBuilder Sb = new StringBuilder();

            string wheresql = "";
            if (!string.IsNullOrEmpty(PTypeID_))
            {
                // Matches direct children of the chosen category by ParID prefix, plus leaf
                // products (sonnum '0') whose own TypeID starts with the value.
                wheresql = wheresql + " and (P.ParID like '" + EscapeSqlValue(PTypeID_) + "%'  Or (P.TypeID like '" + EscapeSqlValue(PTypeID_) + "%' and P.sonnum='0')) ";
            }
            if (!string.IsNullOrEmpty(ColorID))
            {
                wheresql = wheresql + " and c.colorid in (" + ToSqlInList(ColorID) + ") ";
            }
            if (!string.IsNullOrEmpty(SizeID))
            {
                wheresql = wheresql + " and s.sizeid in (" + ToSqlInList(SizeID) + ") ";
            }

            string Left_Wp = "";
            string Left_Wk = "";
            string Where_Wk = "";
            string Where_Wp = "";
            if (LoginID == "00000")     //如果是管理员账户就不用加权限条件了
            {
                Left_Wp = "  ";
                Left_Wk = "   ";                
                
            }
            else
            {
                if (PNum == "1")
                {
                    Left_Wp = "  ";
                }
                else
                {
                    // The left join is placed right after "GoodsStocks gs" in the comma-separated
                    // FROM list, so it binds to gs. Where_Wp then requires Wp.Etypeid to equal the
                    // login, and a product with no right row gets NULL there and drops out. The
                    // effect is an inner filter by product rights.
                    Left_Wp = "   left join   Belrator_PRight Wp  on  Wp.RightID=gs.ptypeid   ";
                    Where_Wp = " and Wp.Etypeid='" + EscapeSqlValue(LoginID) + "'  ";
                }
                if (KNum == "1")
                {
                    Left_Wk = "     ";
                }
                else
                {
                    // Same pattern as the product rights above, applied to the warehouse
                    // (gs.ktypeid). Where_Wk removes every warehouse the login has no
                    // Belrator_KRight row for.
                    Left_Wk = "   left join   Belrator_KRight WK  on  Wk.RightID=gs.ktypeid  ";
                    Where_Wk = "   and WK.Etypeid='" + EscapeSqlValue(LoginID) + "'  ";
                }
            }


            string KTypeid = "";
            // A blank warehouse argument becomes a LIKE '%' that matches every non-null KTypeID.
            // Otherwise the comma list becomes an IN list. A null KTypeID_ would throw here,
            // because Trim is called before any null check.
            if (KTypeID_.Trim() == "")
            {
                KTypeid = "  and gs.KTypeID   like '%'    ";
            }
            else
            {
                KTypeid = "  and gs.KTypeID   in (" + ToSqlInList(KTypeID_) + ")   ";
            }
            Sb.Append(@"  Select stock.TypeID  KTypeID_,stock.FullName KTypeName, P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.UserCode as BarCode,P.FullName as PTypeName,c.ColorID,c.Name AS ColorName,s.SizeId,s.Name as SizeName, P.Unit1 as  Unit,    ");
            // Quantities are summed per group, with a null sum read as '0', and returned as
            // varchar(20) text of a decimal(18,8) value. Clients therefore receive strings, not
            // numbers.
            Sb.Append(@"  CASE WHEN Cast(IsNull(sum(gss.Qty),'0') as int)=IsNull(sum(gss.Qty),'0') THEN Cast(Cast(IsNull(sum(gss.Qty),'0') as decimal(18,8)) as varchar(20))  ELSE Cast(Cast(IsNull(sum(gss.Qty),'0') as decimal(18,8)) as varchar(20)) END as Qty,    ");
            
            // Average cost is Total divided by Qty. The zero test casts each quantity to int
            // before summing, so a group whose quantities are all below 1 (for example 0.5 and
            // 0.3) takes the '0' branch.
            Sb.Append(@"  CASE WHEN sum(CAST( gss.Qty  AS int))=0 THEN '0' ELSE  sum( CAST(gss.Total  as decimal(18,8)) ) /sum(Cast(gss.qty  as decimal(18,8)))end    as Price,       ");
            
            Sb.Append(@"  CASE WHEN Cast(IsNull(sum(gss.Total),'0')  as int)=IsNull(sum(gss.Total),'0')   THEN Cast(Cast(IsNull(sum(gss.Total),'0')  as decimal(18,8)) as varchar(20))   ELSE Cast(Cast(IsNull(sum(gss.Total),'0')  as decimal(18,8)) as varchar(20)) END as Total ,      ");
            Sb.Append(@"  CASE WHEN Cast(IsNull(p.RetailPrice,'0') as int)=IsNull(p.RetailPrice,'0')  THEN Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,8)) as varchar(20))         ELSE Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,8)) as varchar(20)) END  as RetailPrice,   ");
            // Retail value is the summed quantity times the product's retail price. It is null
            // when RetailPrice is null, and then ISNULL turns it into '0'.
            Sb.Append(@"  CASE WHEN Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as int)=IsNull(sum(gss.Qty)*p.RetailPrice ,'0')  THEN Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,8)) as varchar(20))  ELSE Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,8)) as varchar(20)) END as  AveTotal     ");

            Sb.Append(@"  From Color c,Size s,PtypeSize ps,  PtypeColor Pc , PType P ,stock  ,GoodsStocks gs " + Left_Wp + Left_Wk + ", Goodsstockdetail gss  ");
            // KTypeid, Where_Wk and Where_Wp each begin with "and", so they append directly to
            // this WHERE chain. An empty permission string adds nothing.
            Sb.Append(@"  Where  P.Deleted='0' and gss.orderid=gs.orderid AND gs.KtypeId=stock.TypeID   and  ps.SizeID=gss.SizeID and pc.ColorID=gss.ColorID and gs.ptypeid=p.typeid  " + KTypeid + Where_Wk + Where_Wp);
            // The GROUP BY lists every selected non-aggregate column, including RetailPrice. Rows
            // are ordered by warehouse, then by color.
            Sb.Append(@"  and pc.PtypeID=p.TypeID and ps.PtypeID=p.TypeID and pc.ColorID=c.ColorID and ps.SizeID=s.SizeId " + wheresql + "   group by stock.TypeID ,stock.FullName, P.TypeID  ,P.ParID ,P.sonnum  ,p.UserCode  ,P.FullName  ,s.SizeId,c.ColorID,c.Name  ,s.Name  , P.Unit1   , p.RetailPrice  order by  stock.TypeID ,c.ColorID  ");

            // Query returns a DataSet, and only its first table is returned.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(Sb.ToString()).Tables[0];
        }

        /// <summary>
        /// Stock detail per product, color and size, starting from the product table so that items
        /// with no stock still appear. The ref-less GetUserPower overload is used. The PNum and
        /// KNum parameters are not read; the limits come from GetLimitSqlStr using the flag names
        /// "KNum" and "PNum" and the login. j is not read.
        /// </summary>
        public override DataTable GetStockMXReport(string DbName, string KTypeID_, string PTypeID_, string ColorID, string SizeID, int j, string LoginID, string PNum, string KNum, int NotZreo, string STypeID_)
        {
            GetUserPower(DbName, LoginID);
            string wheresql = "";
            // "00000" is treated like an empty category, so no product filter is added for it.
            if (!string.IsNullOrEmpty(PTypeID_) && PTypeID_ != "00000")
            {
                wheresql = wheresql + " and (P.ParID like '" + EscapeSqlValue(PTypeID_) + "%'  Or (P.TypeID like '" + EscapeSqlValue(PTypeID_) + "%' and P.sonnum='0')) ";
            }
            if (!string.IsNullOrEmpty(ColorID))
            {
                // Unlike the area report, color and size here take a single value compared with
                // '=', not a comma list.
                wheresql = wheresql + " and c.colorid='" + EscapeSqlValue(ColorID) + "' ";
            }
            if (!string.IsNullOrEmpty(SizeID))
            {
                wheresql = wheresql + " and s.sizeid='" + EscapeSqlValue(SizeID) + "' ";
            }

            string qwhere = "";
            if (NotZreo == 1)
            {
                // The filter is applied to the outer query over the aggregated rows, so it drops
                // rows whose summed quantity is zero. It does not drop individual detail rows.
                qwhere = " where a.Qty<>'0'  ";
            }

            // Colors and sizes come from each product's comma-separated coloridlist and
            // sizeidlist. Both sides are wrapped in commas so an ID only matches a whole entry.
            // For example, ',3,11,' contains ',11,' but not ',1,'. Detail rows join on order,
            // color and size together, and stock-less combinations get Qty and Total of 0 through
            // ISNULL. The outer Price is then 0 instead of a division by zero.
            string SqlStr = @" SELECT CAST (CASE WHEN Qty=0 THEN 0 ELSE  Total/Qty END AS DECIMAL(18,10)) AS Price,* 
                                        FROM ( 
                                                      SELECT  Cast(sum(ISNULL(gss.total,'0'))  as decimal(18,8)) Total,   Cast(sum(ISNULL(gss.Qty,'0'))  as decimal(18,8))  Qty, P.TypeID as PTypeID_,P.ParID as ParID_,P.sonnum as Sonnum,p.UserCode as BarCode,P.FullName as PTypeName,c.ColorID,c.Name AS ColorName,s.SizeId,s.Name as SizeName, P.Unit1 as  Unit,    
                                                      CASE WHEN Cast(IsNull(p.RetailPrice,'0') as int)=IsNull(p.RetailPrice,'0')  THEN Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,8)) as varchar(20))         ELSE Cast(Cast(IsNull(p.RetailPrice,'0') as decimal(18,8)) as varchar(20)) END  as RetailPrice,   
                                                      CASE WHEN Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as int)=IsNull(sum(gss.Qty)*p.RetailPrice ,'0')  THEN Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,8)) as varchar(20))  ELSE Cast(Cast(IsNull(sum(gss.Qty)*p.RetailPrice ,'0') as decimal(18,8)) as decimal(18,8)) END as  AveTotal     
                                                      FROM  ptype P 
                                                                    LEFT JOIN color c ON CHARINDEX(',' + CAST(c.colorid AS VARCHAR) + ',', ',' + p.coloridlist + ',') > 0 
                                                                    LEFT JOIN size s ON CHARINDEX(',' + CAST(s.sizeid AS VARCHAR) + ',', ',' + p.sizeidlist + ',') > 0 
                                                                    LEFT JOIN GoodsStocks gs ON gs.PtypeID = P.TypeId LEFT JOIN stock ON stock.TypeID=gs.ktypeid  
                                                                    LEFT  JOIN goodsStockdetail gss ON gss.orderid = gs.orderid  AND gss.ColorID = c.ColorId  AND gss.SizeID = s.SizeID
                                                     WHERE  P.Deleted='0'   
                                                                " + GetLimitSqlStr("GS.KTypeID", "KNum", LoginID) + GetLimitSqlStr("p.typeid", "PNum", LoginID) + StrConverToWhereLikes("GS.KTypeID", KTypeID_) + StrConverToWhereLikes("stock.BranchID", STypeID_) + wheresql + @"
                                                     GROUP BY P.TypeID ,P.ParID ,P.sonnum,p.UserCode,P.FullName,s.SizeId,c.ColorID,c.Name  ,s.Name,P.Unit1,p.RetailPrice   
                                        )a  " + qwhere;

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(SqlStr);
        }

        #endregion

        #region 商品进销存报表

        /// <summary>
        /// Purchase-sale-stock summary for the children of one category. Each child row carries the
        /// totals of every product whose ID starts with that child's ID. len is the number of extra
        /// ID characters that identify one level below the chosen category, and it is forced to 0
        /// when the root "00000" is chosen.
        /// </summary>
        public override DataTable GetStockReport(GetStockReportRootObject json, int len)
        {
            #region 条件

            string STypeWhere = StrConverToWhereLikes("st.BranchID", json.STypeID_);

            string KTypeWhere = StrConverToWhereLikes("GS.KTypeID", json.KTypeID_);

            // Keeps direct children of the category (ParID equal to it) and the category itself if
            // it is a leaf. This is an exact match, unlike the prefix LIKE used by the other
            // reports.
            string PTypeWhere = @"   and (P.ParID = '" + EscapeSqlValue(json.PTypeID_) + "'  Or (P.TypeID = '" + EscapeSqlValue(json.PTypeID_) + "' and P.sonnum='0'))";

            string OrderBy = string.Empty;

            string Wheresql2 = string.Empty;

            string Wheresql3 = string.Empty;

            string Wheresql4 = string.Empty;

            // An unrecognised or missing SortID leaves OrderBy empty, so the rows come back
            // unsorted. Values are cast to DECIMAL(10,2) so that sorting is numeric.
            switch (json.SortID)
            {
                case "1":
                    OrderBy = "order by cast(Qty as DECIMAL(10,2)) desc";
                    break;
                case "2":
                    OrderBy = "order by cast(Qty as DECIMAL(10,2)) asc";
                    break;
                case "3":
                    OrderBy = "order by cast(Total as DECIMAL(10,2)) desc";
                    break;
                case "4":
                    OrderBy = "order by cast(Total as DECIMAL(10,2)) asc";
                    break;
                case "5":
                    OrderBy = "order by cast(Price as DECIMAL(10,2)) desc";
                    break;
                case "6":
                    OrderBy = "order by cast(Price as DECIMAL(10,2)) asc";
                    break;
            }
            
            // Permission fragments are built only for non-"00000" logins. GetUserPower runs first
            // because GetLimitSqlStr is given the SNum, PNum and KNum values it leaves behind.
            if (json.LoginID != "00000")
            {
                GetUserPower(json.DbName, json.LoginID);
                Wheresql2 = GetLimitSqlStr(SNum, "SNum", "st.BranchID", json.LoginID);
                Wheresql3 = GetLimitSqlStr(PNum, "PNum", "P.typeId", json.LoginID);
                Wheresql4 = GetLimitSqlStr(KNum, "KNum", "gs.ktypeId", json.LoginID);
            }

            // With the root category, len 0 makes the grouping prefix LEN('00000') = 5 characters
            // long. Otherwise it is the category length plus len.
            len = json.PTypeID_ == "00000" ? 0 : len;

            string qwhere = "";
            if (json.NotZreo == 1)
            {
                // The same text is appended both inside the subquery, where GS is Goodsstockdetail
                // and each detail row is tested, and in the outer WHERE, where GS is the
                // aggregated subquery and each product total is tested.
                qwhere = " and GS.Qty<>'0'  ";
            }


            #endregion

            // Wheresql3 is spliced right after "From PType P" and before "Left Join", and
            // Wheresql4/3/2 go before the inner WHERE. So whatever GetLimitSqlStr returns must be
            // usable as join clauses. The subquery truncates each detail's PTypeID to the prefix
            // length and groups by it. For example, with category "00001" and len 5, IDs
            // "0000100001001" and "0000100001002" both roll up to "0000100001". That value is then
            // joined back to the product row with the same TypeID. Qty1 converts to the second
            // unit by dividing by UnitRate1, and RetailPrice is the product's own price for leaves
            // or a quantity-weighted average for parent rows.
            string SqlStr = @"SELECT * FROM (
                                        SELECT P.UserCode AS PTypeCode,P.TypeID AS PTypeID_,P.ParID AS ParID_,P.sonnum AS Sonnum,p.UserCode AS BarCode,P.FullName AS PTypeName,
	                                        P.Unit1 AS Unit,GS.Qty,P.Unit2 AS Unit1,CASE WHEN p.UnitRate1 = 0 THEN '0' ELSE ISNULL(GS.Qty * (1 / p.UnitRate1),'0') END AS Qty1,ISNULL(GS.Price,'0') Price,
	                                        ISNULL(GS.Total,'0') Total,CAST(ISNULL(GS.RetailTotal,'0') AS DECIMAL(18,8)) AveTotal,
	                                        CASE WHEN p.SonNum=0 THEN p.RetailPrice ELSE CASE WHEN GS.Qty='0' then  Cast(gs.Retailtotal as decimal(18,8))  ELSE CAST(gs.Retailtotal/GS.Qty as decimal(18,8))  END END  RetailPrice 
                                        From  PType P " + Wheresql3 + @" 
                                        Left Join  
                                        ( 
                                            SELECT SUBSTRING(GS.PTypeID,1,LEN('" + EscapeSqlValue(json.PTypeID_) + "') + " + len + @") AS PTypeID,ISNULL(SUM((GS.Qty)),'0') AS Qty,
                                                CASE WHEN SUM(GS.Qty) <> 0 THEN ISNULL(SUM(GS.Total) / SUM(GS.Qty),'0') ELSE '0' END AS Price,ISNULL(SUM(GS.Total),'0') AS Total,CONVERT(NUMERIC(24,10),SUM(CONVERT(NUMERIC(24,10),
	                                            p.retailprice) * CONVERT(NUMERIC(24,10),GS.Qty))) AS RetailTotal
                                            From Goodsstockdetail GS
                                                    INNER JOIN GoodsStocks a ON a.OrderId = GS.OrderId
                                                    INNER JOIN Stock st ON a.ktypeid = st.typeid 
                                                    INNER JOIN PType  p on p.TypeID=gs.PtypeId 
                                                    " + Wheresql4 + Wheresql3 + Wheresql2 + @"
                                            WHERE   1=1 " + KTypeWhere + STypeWhere + qwhere + @"
                                            Group By SubString(GS.PTypeID,1,len('" + EscapeSqlValue(json.PTypeID_) + "')+" + len + @")   
                                        )GS On SubString(GS.PTypeID,1,len('" + EscapeSqlValue(json.PTypeID_) + "')+" + len + @")=P.TypeID  
                                        Where  P.Deleted='0'  AND p.TypeID<>'00000' and p.StockType != '3' " + PTypeWhere + qwhere + @" 
                                ) t  " + OrderBy;

            // QueryTable returns the table directly, without the DataSet step used by Query.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName).QueryTable(SqlStr);
        }

        #endregion

        #region 会员卡资料

        /// <summary>
        /// Looks up one card by exact card number, together with its card type. Deleted cards are
        /// not excluded. The CASE maps CardState to a display label, with any value other than '0',
        /// '2' or '3' shown as active. The Discount, PriceType and DiscountType columns are filled
        /// from VT.PriceTypeId depending on the card type's Type.
        /// </summary>
        public override DataTable GetVipCardInfo(string vipCardNo, string DbName)
        {
            string Sqlstr = @"
                                        SELECT  vs.ValidDate,vs.SaveMoney StoredTotal,VS.Deleted,CAST(CAST(vs.UndoIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS Integral,vs.CardTypeID,CAST(IsAllowAdd AS VARCHAR(10)) AllowStored,
                                                vs.HandOutDate MakeDate,VS.Birthday Birthday,VS.HolderTel HolderTel, Vs.HandOutDept STypeID_, vs.CardNo,vs.CardID,vt.Name CardTypeName,vs.HolderName HolderName ,
                                                CASE WHEN CardState = '0' THEN '停用' WHEN CardState = '2' THEN '挂失' WHEN CardState = '3' THEN '作废' ELSE '启用' END AS StateName ,
                                                CAST(CAST(vs.AllIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS SumIntegral,vs.CardState State,
                                                CAST(ISNULL(vs.AllConsume,0) AS DECIMAL(18,8)) SumTotal ,
                                                ISNULL(VS.Comment, '') AS Comment,VT.Type AS CardType ,
                                                CASE WHEN Type = 0 THEN VT.PriceTypeId ELSE '' END AS PriceType ,
                                                CASE WHEN Type = 1 THEN VT.PriceTypeId ELSE '' END AS DiscountType ,
                                                CASE WHEN Type = 2 THEN CAST(VT.PriceTypeId AS NUMERIC(20, 4))  ELSE '100' END AS Discount ,
                                                VT.DisCountMode AS DiscountMode
                                        FROM  VipCards VS
                                                left join VipCardTypes VT on VT.OrderID=VS.CardTypeID
                                        where vs.CardNo='" + EscapeSqlValue(vipCardNo) + "'";

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(Sqlstr).Tables[0];
        }

        /// <summary>
        /// Paged search of non-deleted cards. Every filter is optional and only added when its
        /// field is non-empty, and all filters are combined with AND.
        /// </summary>
        public override DataTable GetVipCard(GetVipCardRootObject json)
        {
            StringBuilder MyStringBuilder = new StringBuilder();
            string wherestr = string.Empty;

            #region  查询条件

            //如果有会员卡账号ID
            if (!string.IsNullOrEmpty(json.SearchValue))
            {
                // SearchValue is a substring match against either the card number or the phone.
                // ISNULL lets cards with a null number still be tested against the phone.
                wherestr = wherestr + "AND ( ISNULL(VS.CardNo,'') like '%" + EscapeSqlValue(json.SearchValue) + "%' or   Vs.HolderTel like '%" + EscapeSqlValue(json.SearchValue) + "%' ) ";
            }

            if (!string.IsNullOrEmpty(json.HolderName))
            {
                wherestr = wherestr + "AND ISNULL(VS.HolderName,'') like '%" + EscapeSqlValue(json.HolderName) + "%' ";
            }
            if (!string.IsNullOrEmpty(json.HolderTel))
            {
                wherestr = wherestr + "AND Vs.HolderTel like '%" + EscapeSqlValue(json.HolderTel) + "%' ";
            }
            if (!string.IsNullOrEmpty(json.VipCardNo))
            {
                wherestr = wherestr + "AND  ISNULL(VS.CardNo,'')  like '%" + EscapeSqlValue(json.VipCardNo) + "%' ";
            }
            //如果有开始时间
            if (!string.IsNullOrEmpty(json.BeginDate))
            {
                // HandOutDate is compared with the caller's text as given. An EndDate with no time
                // part is therefore compared as that date's start.
                wherestr = wherestr + "AND vs.HandOutDate >= '" + EscapeSqlValue(json.BeginDate) + "' ";
            }

            //如果有结束时间
            if (!string.IsNullOrEmpty(json.EndDate))
            {
                wherestr = wherestr + "AND vs.HandOutDate <= '" + EscapeSqlValue(json.EndDate) + "' ";
            }
            //如果有会员卡状态
            if (!string.IsNullOrEmpty(json.State))
            {
                wherestr = wherestr + "AND vs.CardState= '" + EscapeSqlValue(json.State) + "' ";
            }
            //如果有会员卡类型ID
            if (!string.IsNullOrEmpty(json.CardTypeID))
            {
                wherestr = wherestr + "AND  vs.CardTypeID= '" + EscapeSqlValue(json.CardTypeID) + "' ";

            }

            if (!string.IsNullOrEmpty(json.STypeID))
            {
                // STypeID may list several issuing branches separated by commas.
                wherestr = wherestr + "AND  VS.HandOutDept in  (" + ToSqlInList(json.STypeID) + ") ";
            }

            #endregion

            MyStringBuilder.Append(@" SELECT  vs.ValidDate,vs.SaveMoney StoredTotal,VS.Deleted,CAST(CAST(vs.UndoIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS Integral,vs.CardTypeID,CAST(IsAllowAdd AS VARCHAR(10)) AllowStored,
                                                                vs.HandOutDate MakeDate,VS.Birthday Birthday,VS.HolderTel HolderTel, Vs.HandOutDept STypeID_,Branch.FullName STypeName, vs.CardNo,vs.CardID,vt.Name CardTypeName,vs.HolderName HolderName ,
                                                                CASE WHEN CardState = '0' THEN '停用' WHEN CardState = '2' THEN '挂失' WHEN CardState = '3' THEN '作废' ELSE '启用' END AS StateName ,
                                                                CAST(CAST(vs.AllIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS SumIntegral,vs.CardState State,
                                                                CAST(ISNULL(vs.AllConsume,0) AS DECIMAL(18,8)) SumTotal ,
                                                                ISNULL(VS.Comment, '') AS Comment,VT.Type AS CardType ,
                                                                CASE WHEN Type = 0 THEN VT.PriceTypeId ELSE '' END AS PriceType ,
                                                                CASE WHEN Type = 1 THEN VT.PriceTypeId ELSE '' END AS DiscountType ,
                                                                CASE WHEN Type = 2 THEN CAST(VT.PriceTypeId AS NUMERIC(20, 4))  ELSE '100' END AS Discount ,
                                                                VT.DisCountMode AS DiscountMode
                                                 FROM  VipCards VS
                                                                left join VipCardTypes VT on VT.OrderID=VS.CardTypeID
                                                                left join Branch on Branch.BranchID=VS.HandOutDept 
                                                WHERE VS.Deleted='0' " + wherestr);

            // int.Parse throws a FormatException when CountNub is empty or not numeric, and an
            // ArgumentNullException when it is null. The page length is fixed at 50 rows.
            Dictionary<string, object> config = new Dictionary<string, object>
            {
                { "isNeedPaging", true },
                { "startIndex", int.Parse(json.CountNub) },
                { "pageLength", 50 }
            };
            return DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName).Sql_table(MyStringBuilder.ToString(), config);
        }

        #endregion

        #region 会员卡生日提醒查询

        /// <summary>
        /// Lists cards whose birthday falls in a range. Empty bounds are skipped, and a null
        /// argument throws at Trim. Only cards with a non-empty birthMD are returned.
        /// </summary>
        public override DataTable GetVipCardBirthday(string DbName, string STypeID_, string BeginDate, string EndDate)
        {
            DataTable dt = new DataTable();
            string where = "";

            string TableStr = string.Empty;
            if (BeginDate.Trim().Length != 0)
            {
                where = where + "    and substring(Birthday,6,11)>='" + EscapeSqlValue(BeginDate) + "' ";
            }
            if (EndDate.Trim().Length != 0)
            {
                where = where + "    and substring(Birthday,6,11)<='" + EscapeSqlValue(EndDate) + "' ";
             }
            if (STypeID_.Trim().Length != 0)
            {
                where = where + "  and VipCards.HandOutDept in ( " + ToSqlInList(STypeID_) + ") ";
            }

            TableStr = " select CardNo VipCardCode,HandOutDate CardActivateDate,HolderName VipCardName,HolderTel VipCardPhone,  CardTypeID CardType,CardState CardState,HolderAdd CardholderAddress,HolderID CardholderID,Birthday Birthday, Holderwork CardholderOrganization   from VipCards  left join  VipCardTypes on vipcards.CardTypeID =VipCardTypes.OrderID     where 1=1 and  VipCards.birthMD<>''  " + where;
             dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(TableStr.ToString(), dt);
            return dt;
        }

        #endregion

        #region 会员卡消费查询

        /// <summary>
        /// Lists VIP bills of two voucher types as a UNION ALL of two SELECTs that differ only in
        /// vchtype. wheresql is appended to both halves, so every filter applies to both. Only
        /// bills with a positive vipCardID are included. LoginId is not read.
        /// </summary>
        public override DataTable GetVipCardConsumption(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CardType, string VipCardName, string VipCardPhone)
        {
            DataTable dt = new DataTable();
            string sql = "";

            string wheresql = "";
            if (!string.IsNullOrEmpty(VipCardCode))
            {
                wheresql = wheresql + " and d.cardno like '%" + EscapeSqlValue(VipCardCode) + "%' ";
            }

            if (!string.IsNullOrEmpty(VipCardName))
            {
                wheresql = wheresql + " and d.HolderName like '%" + EscapeSqlValue(VipCardName) + "%'  ";
            }

            if (!string.IsNullOrEmpty(VipCardPhone))
            {
                wheresql = wheresql + " and d.HolderTel like '%" + EscapeSqlValue(VipCardPhone) + "%'  ";
            }

            if (!string.IsNullOrEmpty(CardType))
            {
                wheresql = wheresql + " and d.CardTypeID='" + EscapeSqlValue(CardType) + "'  ";
            }
            // The date range is applied only when both ends are given; one bound alone is ignored.
            // Style 20 cut to 10 characters gives 'yyyy-mm-dd', so the bounds are compared as text
            // in that form.
            if (!string.IsNullOrEmpty(StratDate) && !string.IsNullOrEmpty(EndDate))
            {
                wheresql = wheresql + " and CONVERT(varchar(10), b.Date, 20)  between '" + EscapeSqlValue(StratDate.ToString()) + "' and '" + EscapeSqlValue(EndDate.ToString()) + "' ";
            }

            // Subquery f sums quantity and tax-inclusive total per voucher. abs turns them
            // positive whatever the sign stored on the detail lines.
            sql = @"  select  b.Vchcode BillID,b.VchType BillTypeID ,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName, b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid left join VipCardTypes bb on d.CardTypeID=bb.OrderID  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype  where  b.vchtype='11' and  b.vipCardID>0 " + wheresql + "  UNION ALL   select " +
                   @"b.Vchcode BillID,b.VchType BillTypeID ,d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName,  b.vipCardID as CardID,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,  bn.name as BillName,b.number as billcode,CAST(abs(f.Qty) as numeric(12,0)) Qty,CAST(abs(f.total) as numeric(16,2)) Total,b.comment  from Dlyndx b  left join VipCards d on b.vipcardid=d.cardid " +
                   @" left join VipCardTypes bb on d.CardTypeID=bb.OrderID  join (select sum(qty)as qty,sum(Tax_total) as total,vchcode from dlydata group by vchcode) f on b.vchcode=f.vchcode  join vchtype bn on b.vchtype=bn.vchtype  where  b.vchtype='12' and  b.vipCardID>0 " + wheresql + "";

            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), dt);

            return dt;
        }

        #endregion

        #region  会员卡充值查询

        /// <summary>
        /// Paged top-up history of one card within a date range. Both dates are always placed into
        /// the BETWEEN, so empty dates would compare against empty text.
        /// </summary>
        public override DataTable GetVipCardRecharge(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CountNub)
        {
            // The running balance after each top-up is the card's current SaveMoney minus every
            // later top-up (higher OrderId) on the same card. For example, with SaveMoney 300 and
            // fills of 100 (OrderId 1) then 200 (OrderId 2), row 1 shows 100 and row 2 shows 300.
            // This assumes no other movements changed the balance.
            string Sql = string.Format(@"
                                            SELECT  v.CardNo ,
                                                    t.Name TYpeName ,
                                                    CONVERT(VARCHAR(10), a.FillTime, 121) Data ,
                                                    A.FillMoney ,
                                                    v.SaveMoney - ( SELECT  ISNULL(SUM(A1.FillMoney), 0)
                                                                    FROM    CardFillList A1
                                                                    WHERE   A1.OrderId > A.OrderId
                                                                            AND a.CardId = a1.CardId
                                                                  ) AS total,
                                                    a.Comment
                                            FROM    dbo.CardFillList A
                                                    INNER JOIN VipCards v ON a.CardId = v.CardID
                                                    LEFT JOIN VipCardTypes t ON t.OrderID = v.CardTypeID
                                            WHERE  v.CardNo='{0}'-- AND a.FillType = '1'
                                                    --AND v.cardstate != 0
                                                    AND CONVERT(varchar(10), a.FILLTIME, 20)  between '{1}' and '{2}' ", EscapeSqlValue(VipCardCode), EscapeSqlValue(StratDate), EscapeSqlValue(EndDate));

            // Unlike GetVipCard, startIndex is passed as the raw string.
            Dictionary<string, object> config = new Dictionary<string, object>() { { "isNeedPaging", true }, { "startIndex", CountNub }, { "pageLength", 50 } };
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Sql_table(Sql, config);
        }
        #endregion

        #region 会员卡充值

        /// <summary>
        /// Records a card top-up in two database calls: first get a voucher number, then pass every
        /// field to the procedure FZCardsFillMoneyPro.
        /// </summary>
        public override string VipCardRecharge(string DbName, string CardNO, string ETypeID_, string STypeID_, string PayAtypeID_, string PayMoney, string Preferential, string Comment, string LoginID, string BillCode)
        {
            // Calls FN_VchNumber_Get for voucher type 125 dated today and selects the output
            // parameter, so the first cell of the result holds the new number.
            string sql = "declare @p6 nvarchar(4000)  set @p6 = N''  exec FN_VchNumber_Get @VchType = 125,@Date = N'" + DateTime.Now.ToString("yyyy-MM-dd") + "',@BranchId = N'',@PCName = N'',@IsMustNoSame = 1,@Number = @p6 output select @p6";

            DataTable dr = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];

            // An empty or null discount is sent as "0".
            Preferential = string.IsNullOrEmpty(Preferential) ? "0" : Preferential;

            var dic = new Dictionary<string, Object>();
            DataTable dt = new DataTable();
            dic["DateTime"] = DateTime.Now.ToString("yyyy-MM-dd");
            dic["CardId"] = CardNO;
            dic["Etypeid"] = ETypeID_;
            dic["Atypeid"] = PayAtypeID_;
            dic["BranchId"] = STypeID_;
            dic["FillMoney"] = PayMoney;
            // (UTC ticks minus 621355968000000000) divided by 10,000,000 gives whole seconds since
            // 1970-01-01 UTC. JMVchcode below repeats the calculation with a new DateTime.Now, so
            // the two values can differ by one if a second boundary passes between them.
            dic["TVchcode"] = Convert.ToInt64((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000);
            dic["Comment"] = Comment;
            dic["IfTrans"] = "0";
            dic["OperatorId"] = ETypeID_;
            // Throws when the numbering call returned no rows.
            dic["strNumber"] = dr.Rows[0][0].ToString();
            dic["YHTotal"] = Preferential;
            dic["cash"] = "1";
            dic["shopid"] = "";
            dic["deskid"] = 0;
            dic["JMVchcode"] = Convert.ToInt64((DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000);


            string datasql = "FZCardsFillMoneyPro";



            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_cz(datasql, dt, dic).Copy();

            return "true";
        }

        #endregion

        #region 商品进销存报表

        /// <summary>
        /// Flat per-product stock list with no category roll-up. Stock is summed straight from
        /// GoodsStocks per PTypeID, and zero-quantity rows are excluded inside the subquery. The
        /// permission fragments come in the same order as in GetStockReport, with Wheresql6 also
        /// limiting GS.PtypeId.
        /// </summary>
        public override DataTable GetLinearList(GetStockReportRootObject json)
        {
            string Wheresql2 = string.Empty;
            string Wheresql3 = string.Empty;
            string Wheresql4 = string.Empty;
            string Wheresql6 = string.Empty;


            string STypeWhere = StrConverToWhereLikes("st.BranchID", json.STypeID_);
            string KTypeWhere = StrConverToWhereLikes("GS.KTypeID", json.KTypeID_);
            if (json.LoginID != "00000")
            {
                GetUserPower(json.DbName, json.LoginID);
                Wheresql2 = GetLimitSqlStr(SNum, "SNum", "st.BranchID", json.LoginID);
                Wheresql3 = GetLimitSqlStr(PNum, "PNum", "P.typeId", json.LoginID);
                Wheresql4 = GetLimitSqlStr(KNum, "KNum", "GS.KtypeId", json.LoginID);
                Wheresql6 = GetLimitSqlStr(PNum, "PNum", "GS.PtypeId", json.LoginID);
            }

            string qwhere = "";
            if (json.NotZreo == 1)
            {
                qwhere = " and GS.Qty<>'0'  ";
            }

            string SqlStr = @"SELECT P.UserCode AS PTypeCode,P.TypeID AS PTypeID_,P.ParID AS ParID_,P.sonnum AS Sonnum,p.UserCode AS BarCode,'' PStandard,
	                                        P.FullName AS PTypeName,P.Unit1 AS Unit,ISNULL(GS.Qty,'0') Qty,P.Unit2 AS Unit1,
	                                        CASE WHEN CAST(p.UnitRate1 AS INT) = 0 THEN '0' ELSE ISNULL(GS.Qty * (1 / p.UnitRate1),'0') END AS Qty1,
	                                        ISNULL(GS.Price,'0') Price,ISNULL(GS.Total,'0') Total,ISNULL(p.RetailPrice,'0') RetailPrice,
	                                        CAST(ISNULL(p.RetailPrice,0) * ISNULL(GS.Qty,0) AS DECIMAL(18,8)) AveTotal
                                        FROM  PType P " + Wheresql3 + @"  
                                        LEFT JOIN  (
                                                    SELECT GS.PTypeID AS PTypeID,ISNULL(SUM((GS.Qty)),'0') AS Qty,ISNULL(SUM(Total),'0') AS Total,
							                            CASE WHEN SUM(GS.Qty) <> 0 THEN ISNULL(SUM(Total) / SUM(GS.Qty),'0') ELSE '0' END AS Price
                                                        From Stock st
                                                                INNER JOIN GoodsStocks GS ON GS.ktypeid = st.typeid 
                                                                " + Wheresql6 + Wheresql4 + Wheresql2 + @" 
                                                        WHERE GS.Qty<>0  " + KTypeWhere + STypeWhere + @"
                                                    Group By  GS.PTypeID  
                                        )GS On  GS.PTypeID =P.TypeID  
                                        WHERE  P.Deleted='0' AND p.TypeID<>'00000' " + qwhere;

            // The category filter is appended after the outer WHERE (and after qwhere), so it ANDs
            // onto it. It keeps only leaf products whose TypeID starts with the category; "00000"
            // lists every product.
            SqlStr = json.PTypeID_ == "00000" ? SqlStr : SqlStr + " and (P.TypeID like '" + EscapeSqlValue(json.PTypeID_) + "%' and P.sonnum='0' )";


            return DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName).QueryTable(SqlStr);
        }
        #endregion

        //将逗号分隔的列表转换为SQL IN 列表
        private static string ToSqlInList(string list)
        {
            // Each comma-separated part is trimmed. If a part is wrapped in single quotes, one
            // pair is removed and doubled quotes inside are reduced to one before EscapeSqlValue
            // runs, so the value is not escaped twice. For example, "01, '02'" produces the items
            // 01 and 02, each escaped and wrapped in quotes, joined with commas. A null list
            // throws at Split.
            List<string> items = new List<string>();
            foreach (string part in list.Split(','))
            {
                string item = part.Trim();
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                items.Add("'" + EscapeSqlValue(item) + "'");
            }
            return string.Join(",", items.ToArray());
        }
    }
}
