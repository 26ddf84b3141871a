/*
 * Builds and runs the SQL for the purchase-analysis reports and a document-list query. Each method
 * concatenates request filters into one SQL string and runs it through the helper returned by
 * SQLDBManger.getDbHelper for the named database. Text inputs pass through EscapeSql before they
 * are placed inside quoted literals. The supplier and goods statistics roll transaction lines up
 * to the direct children (by ParID) of a chosen type by grouping on a prefix of the type ID. The
 * detail and goods statistics also return grand totals through ref parameters and request a 50-row
 * page.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using DBUtility.DBManager;
namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 版本，服装3.0
    /// </summary>
    partial class FZSIIV30 : BasePhoneInterface
    {
   #region 报表-进销存汇总表-报表-采购分析

        /// <summary>
        /// 报表-进销存汇总表-报表-采购分析【供应商分析统计 】
        /// </summary>
        /// <param name="DbName">数据库名称</param>
        /// <param name="STypeID_">分支机构TypeID</param>
        /// <param name="BeginDate">开始时间</param>
        /// <param name="EndDate">结束时间</param>
        /// <param name="KTypeID_">仓库TypeID</param>
        /// <param name="PTypeID_">商品TypeID</param>
        /// <param name="ETypeID">职员TypeID</param>
        /// <param name="BTypeID_">供应商TypeID</param>
        /// <param name="DTypeID_">部门TypeID</param>
        /// <param name="j">截取长度增量</param>
        /// <param name="UserId">用户ID</param>
        /// <returns></returns>
        public override DataTable GetProcurementSupplierStat(string DbName, string STypeID_, string BeginDate, string EndDate, string KTypeID_, 
                                                             string PTypeID_, string ETypeID, string BTypeID_, string DTypeID_,int j,string UserId)
        {
            // Runs before the permission fields BNum, PNum, SNum and KNum are read by the
            // GetLimitSqlStr calls below, so it has to stay ahead of the query text.
            GetUserPower(DbName, UserId);
            // j is the number of characters added to the length of BTypeID_ to form the grouping
            // prefix. When BTypeID_ is "00000", j is forced to 0, so the prefix stays five
            // characters long. Example: BTypeID_ "00001" with j 5 gives len 5 + 5 = 10, so every
            // line is grouped under the first ten characters of its bTypeID.
            j = BTypeID_ == "00000" ? 0 : j;
            // Each value that is later placed inside a quoted SQL literal is escaped here,
            // doubling its single quotes, before any concatenation happens.
            BeginDate = EscapeSql(BeginDate);
            EndDate = EscapeSql(EndDate);
            PTypeID_ = EscapeSql(PTypeID_);
            ETypeID = EscapeSql(ETypeID);
            BTypeID_ = EscapeSql(BTypeID_);
            // Lists the BType rows whose ParID is BTypeID_, or the node itself when its Sonnum is
            // '0', excluding usertype 0, 1, 6 and 7. These rows are left-joined to purchase
            // totals. The inner query sums Dlydata lines of voucher types 6, 7 and 34 with RedOld
            // 'F' and Draft '2', inside the date range and matching the product and employee
            // prefixes. It groups them by the bTypeID prefix, so each line lands on the child
            // whose TypeID equals that prefix. Price is 0 when quantity sums to 0, avoiding
            // division by zero. Children without lines get 0 through ISNULL.
            string sqlstr = @"SELECT BT.TypeID AS BTypeID_,BT.ParID as ParID,BT.Sonnum as Sonnum, 
                                            BT.UserCode as BTypeCode,BT.FullName as BTypeName,'' as Unit, 
                                            CASE WHEN Cast(ISNULL(B.Qty,0) as int)=ISNULL(B.Qty,0) THEN Cast(Cast(ISNULL(B.Qty,0) as decimal(18,8)) as varchar(20)) ELSE Cast(Cast(ISNULL(B.Qty,0) as decimal(18,8)) as varchar(20)) END as Qty , 
                                            CASE WHEN Cast(ISNULL(B.Price,0) as int)=ISNULL(B.Price,0) THEN Cast(Cast(ISNULL(B.Price,0) as decimal(18,8)) as varchar(20)) ELSE Cast(Cast(ISNULL(B.Price,0) as decimal(18,8)) as varchar(20)) END as Price ,
                                            CASE WHEN Cast(ISNULL(B.Total,0) as int)=ISNULL(B.Total,0) THEN Cast(Cast(ISNULL(B.Total,0) as decimal(18,8)) as varchar(20)) ELSE Cast(Cast(ISNULL(B.Total,0) as decimal(18,8)) as varchar(20)) END as Total 
                                    FROM BType BT
                                            " + GetLimitSqlStr(BNum, "BNum", "BT.typeId", UserId) + @" 
                                            LEFT JOIN ( 
                                                                SELECT SubString(B.bTypeID,1,len('" + BTypeID_ + @"')+" + j + @") as BTypeID,'' as Unit1,Sum(B.Qty) as Qty,  
                                                                        CASE WHEN SUM(B.QTY)<>0 THEN ISNULL(SUM(B.DiscountTotal)/Sum(B.Qty),'0') Else '0' End as Price, 
                                                                        -SUM(B.DiscountTotal) as Total  
                                                                FROM Dlyndx A
                                                                           INNER JOIN Dlydata B ON  A.Vchcode=B.Vchcode 
                                                                           INNER JOIN PType P ON B.PTypeID=P.TypeID AND P.Deleted='0' 
                                                                            " + GetLimitSqlStr(BNum, "BNum", "b.bTypeID", UserId) + GetLimitSqlStr(PNum, "PNum", "P.typeId", UserId) + GetLimitSqlStr(SNum, "SNum", "B.BranchId", UserId) + GetLimitSqlStr(KNum, "KNum", "B.KTypeID", UserId) + @"
                                                                WHERE A.vchtype IN ('6','7','34')  AND A.RedOld='F' AND A.Draft='2' 
                                                                        AND A.Date>='" + BeginDate + @"' 
                                                                        AND A.Date<='" + EndDate + @"'  
                                                                        AND P.TypeID LIKE  '" + PTypeID_ + @"%'   
                                                                        AND A.ETypeID like  '" + ETypeID + @"%'   
                                                                        " + StrConverToWhereLikes("B.KTypeID", KTypeID_) + StrConverToWhereLikes("B.BranchId", STypeID_) + @"
                                                                GROUP BY SubString(B.bTypeID,1,len('" + BTypeID_ + @"')+" + j + @")   
                                                ) B On BT.TypeID=SubString(B.BTypeID,1,len('" + BTypeID_ + @"')+" + j + @") 
                                    WHERE  (BT.ParID ='" + BTypeID_ + "' Or (BT.TypeID='" + BTypeID_ + @"'  AND BT.Sonnum='0')) 
                                        AND bt.usertype!='1' AND bt.usertype!='0' AND bt.usertype!='6' AND bt.usertype!='7'  ";
            // Runs the assembled text against the database named by DbName and returns the
            // resulting table as is.
            return SQLDBManger.getDbHelper(DbName).QueryTable(sqlstr);
        }

        /// <summary>
        /// 报表-进销存汇总表-报表-采购分析【 货号分析统计】
        /// </summary>
        /// <param name="json"></param>
        /// <param name="SumQty"></param>
        /// <param name="SumTotal"></param>
        /// <returns></returns>
        public override DataTable GetProcurementDetailStat(Model.JsonClass.GetProcurementDetailObject json, ref string SumQty, ref string SumTotal)
        {
            // The date range is always applied. Each filter below is added only when its field is
            // non-empty, so an empty request field leaves that column unrestricted.
            string Where = @" and a.Date>='" + EscapeSql(json.BeginDate) + "' and a.date<='" + EscapeSql(json.EndDate) + "'";
            if (!string.IsNullOrEmpty(json.KTypeID_))
            {
                // Single-value filters compare for exact equality, unlike the prefix LIKE matches
                // used by the supplier statistic.
                Where += " and a.Ktypeid='" + EscapeSql(json.KTypeID_) + "'";
            }
            if (!string.IsNullOrEmpty(json.BTypeID_))
            {
                Where += " and a.BTypeID='" + EscapeSql(json.BTypeID_) + "'";
            }
            if (!string.IsNullOrEmpty(json.DTypeID_))
            {
                Where += " and a.Dtypeid='" + EscapeSql(json.DTypeID_) + "'";
            }
            if (!string.IsNullOrEmpty(json.ETypeID_))
            {
                Where += " and a.ETypeID='" + EscapeSql(json.ETypeID_) + "'";
            }
            if (!string.IsNullOrEmpty(json.PTypeID_))
            {
                Where += " and a.PTypeID='" + EscapeSql(json.PTypeID_) + "'";
            }
            if (!string.IsNullOrEmpty(json.STypeID_))
            {
                // Comma lists become SQL IN lists: "01,02" turns into '01','02', so each item is
                // compared as its own quoted string. Escaping runs before the replace, so quotes
                // inside an item stay doubled.
                string sttype = "'" + EscapeSql(json.STypeID_).Replace(",", "','") + @"'";
                Where += " and a.BranchId IN(" + sttype + ")";
            }
            if (!string.IsNullOrEmpty(json.ColorID_))
            {
                string sttype = "'" + EscapeSql(json.ColorID_).Replace(",", "','") + @"'";
                Where += " and b.ColorID IN(" + sttype + ")";
            }
            if (!string.IsNullOrEmpty(json.SizeID_))
            {
                string sttype = "'" + EscapeSql(json.SizeID_).Replace(",", "','") + @"'";
                Where += " and b.SizeID IN(" + sttype + ")";
            }

            // An empty sort adds no ORDER BY. SortID 1 to 4 sort by quantity or total, 5 and 6 by
            // price ascending, and any other value leaves the page in database order.
            string Sort = @"";
            if (!string.IsNullOrEmpty(json.SortID))
            {
                if (json.SortID.ToString().Trim() == "1")
                {
                    Sort = " order by Qty desc ";
                }
                else if (json.SortID.ToString().Trim() == "2")
                {
                    Sort = " order by Qty  asc  ";
                }
                else if (json.SortID.ToString().Trim() == "3")
                {
                    Sort = " order by Total desc  ";
                }
                else if (json.SortID.ToString().Trim() == "4")
                {
                    Sort = " order by Total  asc  ";
                }
                else if (json.SortID.ToString().Trim() == "5")
                {
                    Sort = " order by price  asc  ";
                }
                else if (json.SortID.ToString().Trim() == "6")
                {
                    Sort = " order by price  asc  ";
                }
            }

            // Returns one row per DlyDataDetail line (colour and size level) of DlyData rows with
            // billtype 1 and voucher type 34 or 6. Colour, size, Ptype and Btype names come from
            // left joins, so a missing lookup leaves the name null instead of dropping the row.
            // Qty and Total come from the detail line, while Price is the header's TaxPrice. Where
            // is substituted at {0}.
            string sqlstr = string.Format(@"SELECT b.ColorID ColorID,cr.Name ColorName,b.SizeID SizeID,sz.Name SizeName,
                                                            a.Date BillDate,bp.TypeId BTypeID_,bp.UserCode BuserCode,bp.FullName BTypeName,a.PtypeId PTypeID_,p.FullName PTypeName,p.UserCode PuserCode,
                                                            b.Qty,b.Tax_Total Total,a.TaxPrice Price 
                                                        FROM DlyData  a
                                                            INNER JOIN DlyDataDetail b ON b.Vchcode=a.Vchcode AND b.DlyOrder=a.DlyOrder
                                                            LEFT JOIN Color cr ON cr.ColorID=b.ColorID
                                                            LEFT JOIN Size sz ON sz.SizeId=b.SizeID
                                                            LEFT JOIN Ptype p ON p.TypeID=a.PtypeId
                                                            LEFT JOIN Btype bp ON bp.TypeId=a.BtypeId
                                                        WHERE  a.billtype=1 AND a.Vchtype in('34','6') {0}", Where);
            DataTable dt = new DataTable();
            //加上合计列
            dt = SQLDBManger.getDbHelper(json.DbName).Query("SELECT ISNULL(SUM(qty) ,0) sumqty,ISNULL(SUM(Total),0) sumtotal FROM (" + sqlstr + ") z").Tables[0];
            // The totals go back to the caller as the text form of the database numbers, through
            // the ref parameters.
            SumQty = dt.Rows[0]["sumqty"].ToString();
            SumTotal = dt.Rows[0]["sumtotal"].ToString();
            // int.Parse throws if CountNub is null or not an integer, so a bad value fails before
            // any page is read. The page length is fixed at 50.
            Dictionary<string, object> dic = new Dictionary<string, object>()
            {
                { "isNeedPaging",true},
                { "startIndex",int.Parse(json.CountNub)},
                 { "pageLength",50}        
            };
            // The sort clause is applied to the wrapped query t2, so ORDER BY can use the output
            // aliases Qty, Total and Price.
            return SQLDBManger.getDbHelper(json.DbName).Sql_table("select * from (" + sqlstr + ") t2 " + Sort, dic);
        }

        /// <summary>
        /// 报表-进销存汇总表-报表-采购分析【 商品分析统计木 】
        /// </summary>
        /// <param name="json"></param>
        /// <param name="SumQty"></param>
        /// <param name="SumTotal"></param>
        /// <returns></returns>
        public override DataTable GetProcurementGoodsStat(Model.JsonClass.GetProcurementGoodsStatObject json, ref string SumQty, ref string SumTotal)
        {
            // Runs before PNum, SNum and KNum are read by the GetLimitSqlStr calls in the query
            // text below.
            GetUserPower(json.DbName, json.LoginID);
            string sort = "";
            // A null or unmatched SortID leaves sort empty, and the page comes back without an
            // ORDER BY.
            switch (json.SortID)
            {
                case "1":
                    sort = "ORDER BY Qty DESC";
                    break;
                case "2":
                    sort = "ORDER BY Qty  ASC";
                    break;
                case "3":
                    sort = "ORDER BY Total DESC";
                    break;
                case "4":
                    sort = "ORDER BY Total  ASC";
                    break;
                case "5":
                    sort = "ORDER BY price  ASC";
                    break;
                case "6":
                    sort = "ORDER BY price  ASC";
                    break;
            }
            // The date bounds and the filters appended below all go into the innermost DlyData
            // query, so they apply before grouping.
            string Where = " AND Date>='" + EscapeSql(json.BeginDate) + "' AND date<='" + EscapeSql(json.EndDate) + "'";
            // HWhere is used only on the outer paged query, not on the totals query. NotZero "1"
            // therefore hides zero-quantity rows from the page, while SumQty and SumTotal still
            // cover every listed product.
            string HWhere = "WHERE 1=1";
            if (json.NotZero == "1")
            {
                HWhere += " AND qty<>0 ";
            }
            if (!string.IsNullOrEmpty(json.DTypeID_))
            {
                Where += " AND Dtypeid='" + EscapeSql(json.DTypeID_) + "'";
            }
            // Each call adds a condition built by StrConverToWhereLikes for its column from the
            // matching request field.
            Where+= StrConverToWhereLikes("ETypeID", json.ETypeID_);
            Where += StrConverToWhereLikes("BTypeID", json.BTypeID_);
            Where += StrConverToWhereLikes("Ktypeid", json.KTypeID_);
            Where += StrConverToWhereLikes("BranchId", json.STypeID_);

            // j is how many leading characters of PtypeId are kept when grouping: five more than
            // the selected product ID. An empty PTypeID_ is replaced with "00000", which also
            // gives j 5. The replacement is written back to json, so the final WHERE uses it too.
            // Example: PTypeID_ "00001" gives j 10, so a line with PtypeId "000010000200003" is
            // totalled under "0000100002" and joins to the Ptype row with that TypeID.
            int j = 0;
            if (json.PTypeID_ == "00000" || string.IsNullOrEmpty(json.PTypeID_))
            {
                j = 5;
                json.PTypeID_ = "00000";
            }
            else
            {
                 j = json.PTypeID_.Length + 5;
            }
            // Lists Ptype rows with DELETED '0' whose parid is the selected ID, or the selected
            // product itself when its sonnum is 0. Each row is left-joined to the totals grouped
            // by its j-character prefix, and rows with no matching lines get 0 through ISNULL.
            // Price is total over quantity, and 0 when quantity sums to 0. All three figures are
            // cast to decimal(18,8).
            string sqlstr = @"SELECT CAST( ISNULL(sumqty,0)  AS DECIMAL(18,8)) Qty,CAST(ISNULL(sumtotal,0)  AS DECIMAL(18,8)) Total,CAST(ISNULL(price,0)  AS DECIMAL(18,8)) price,
                                                       Ptype.TypeID,ParID,Ptype.FullName,Ptype.SonNum,Ptype.UserCode 
                                                FROM Ptype
                                                        "+GetLimitSqlStr(PNum, "PNum", "Ptype.typeid", json.LoginID) + @"
                                                        LEFT  JOIN (
	                                                            SELECT SUBSTRING(PtypeId,1,"+j+@") PtypeId,SUM(Qty) sumqty,SUM(Tax_total) sumtotal,
	                                                                CASE WHEN SUM(Qty)<>0 THEN SUM(Tax_total)/SUM(Qty) ELSE 0 END price  
                                                                FROM (
		                                                                    SELECT Qty,Tax_total,PtypeId 
                                                                            FROM DlyData 
                                                                                    " + GetLimitSqlStr(SNum, "SNum", "BranchId", json.LoginID) + GetLimitSqlStr(KNum, "KNum", "Ktypeid", json.LoginID) + @"
                                                                            WHERE  billtype=1 AND Vchtype in('34','6')  " + Where + @"
	                                                            ) t  GROUP BY SUBSTRING(PtypeId,1,"+j+@")
                                                        ) t ON  t.PtypeId=dbo.Ptype.TypeID
                                                WHERE Ptype.DELETED='0' and (Ptype.parid='" + EscapeSql(json.PTypeID_) + "' OR (Ptype.TypeID='" + EscapeSql(json.PTypeID_) + @"' AND Ptype.sonnum=0)) ";
            DataTable dt = new DataTable();
            //加上合计列
            dt = SQLDBManger.getDbHelper(json.DbName).Query("SELECT ISNULL(SUM(qty) ,0) sumqty,ISNULL(SUM(Total),0) sumtotal FROM (" + sqlstr + ") z").Tables[0];
            SumQty = dt.Rows[0]["sumqty"].ToString();
            SumTotal = dt.Rows[0]["sumtotal"].ToString();
            // Same paging request as the detail statistic: CountNub must parse as an integer, and
            // pages hold 50 rows.
            Dictionary<string, object> dic = new Dictionary<string, object>()
            {
                { "isNeedPaging",true},
                { "startIndex",int.Parse(json.CountNub)},
                 { "pageLength",50}
            };
            // HWhere and sort follow the t2 alias, so they filter and order by the output columns
            // qty, Total and price.
            return SQLDBManger.getDbHelper(json.DbName).Sql_table("select * from (" + sqlstr + ") t2 " + HWhere+sort, dic);
        }


        /// <summary>
        /// 查询进销存单据列表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="SortID"></param>
        /// <param name="STypeID_"></param>
        /// <param name="IsBusiness"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="ETypeID_"></param>
        /// <param name="KTypeID_"></param>
        /// <param name="DTypeID_"></param>
        /// <param name="BillCode"></param>
        /// <param name="BillType"></param>
        /// <param name="Comment"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="JHBeginDate"></param>
        /// <param name="JHEndDate"></param>
        /// <param name="ZT"></param>
        /// <param name="DJTQ"></param>
        /// <param name="UserID"></param>
        /// <param name="PTypeID_"></param>
        /// <returns></returns>
        public override System.Data.DataTable GetBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_)
        {
            // This overload fills PNum, BNum, KNum, ANum, SNum and ENum through ref. Those values
            // decide which right-table joins are built below.
            GetUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            // Every text filter is escaped before concatenation, including UserID, which goes into
            // the right-table joins. SortID, IsBusiness and DJTQ are only compared in C# and never
            // placed in the SQL.
            STypeID_ = EscapeSql(STypeID_);
            BTypeID_ = EscapeSql(BTypeID_);
            ETypeID_ = EscapeSql(ETypeID_);
            ETypeID2_ = EscapeSql(ETypeID2_);
            KTypeID_ = EscapeSql(KTypeID_);
            DTypeID_ = EscapeSql(DTypeID_);
            BillCode = EscapeSql(BillCode);
            BillType = EscapeSql(BillType);
            Comment = EscapeSql(Comment);
            BeginDate = EscapeSql(BeginDate);
            EndDate = EscapeSql(EndDate);
            JHBeginDate = EscapeSql(JHBeginDate);
            JHEndDate = EscapeSql(JHEndDate);
            ZT = EscapeSql(ZT);
            UserID = EscapeSql(UserID);
            PTypeID_ = EscapeSql(PTypeID_);
            StringBuilder strSQL = new StringBuilder();
            //排序条件
            string strOrder = "order by date   desc";
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "3")
                {
                    // Total is produced as varchar text by both queries below, so it is cast back
                    // to a decimal here to sort by amount. As text, "100.0" would sort before
                    // "9.0".
                    strOrder = " order by cast(Total as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    strOrder = " order by cast(Total as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    strOrder = " order by date   desc  ";
                }
            }
            string Aflag = "";
            string Nflag = "";
            ENum = "1";//关闭实体权限
            string sRights = "";
            // An explicit branch matches either BranchId or BranchId2. Without one, a user whose
            // SNum is not "1" is limited to the branches listed for UserID in Belrator_SRight.
            if (!string.IsNullOrEmpty(STypeID_))
            {
                sRights = " and (  a.BranchId='" + STypeID_ + "' OR  a.BranchId2='" + STypeID_ + @"'  )";
            }
            else if (SNum != "1")
            {
                sRights = " and  a.BranchId IN( SELECT RightID FROM  Belrator_SRight WHERE Etypeid='" + UserID + @"')";
            }
            // Woolorder reads order documents from DlyNdxOrder and BakDlyOrder. Every other
            // IsBusiness value goes to the DlyNdx-based branch further down.
            if (IsBusiness == "Woolorder")//订单
            {
                //是否完结
                string sZT = "";
                // ZT "0" or empty means no IsOver filter; any other value must match IsOver
                // exactly.
                if (!string.IsNullOrEmpty(ZT) && ZT != "0")
                {
                    sZT = " and a.IsOver='" + ZT + "' ";
                }

                //交货时间
                if (JHBeginDate != "" && JHEndDate != "")
                {
                    sZT = sZT + " and a.todate>='" + JHBeginDate + "' and a.todate<='" + JHEndDate + "'";
                }

                //单据提取
                string sDJTQ = "";
                string sVchType = "";
                if (BillType != "")
                {
                    sVchType = " and a.vchtype = '" + BillType + "'";
                }
                // DJTQ "0" limits the list to documents whose InputNo is ETypeID2_; any other
                // value adds no such condition.
                if (DJTQ == "0")
                {
                    sDJTQ = " and a.InputNo='" + ETypeID2_ + "' ";
                }


                //权限控制
                string outPower = "";
                string sBNUM = "";
                // Two steps work together here: a left join to the user's Belrator_BRight rows,
                // and the check that wb.RightID is not null. Together they keep only documents
                // whose btypeid the user holds a right for. BNum "1" skips both steps. The same
                // pattern follows for KNum with Belrator_KRight on ktypeid.
                if (BNum == "1")
                {
                    outPower = "  ";
                }
                else
                {
                    outPower = outPower + "   left join Belrator_BRight wb on a.btypeid=wb.RightID  and wb.Etypeid='" + UserID + "' ";
                    sBNUM = " and wb.RightID is not null ";
                }

                if (KNum == "1")
                {
                    outPower = outPower + @" ";
                }
                else
                {
                    outPower = outPower + "  left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + UserID + @"' ";
                    sBNUM += " and k.RightID is not null ";
                }

                string inPower = "";
                string sPNUM = "";
                string outp = "";
                string inp = "";
                // The product-right check is joined on b.PtypeId inside the inp subquery, because
                // the PtypeId compared there comes from BakDlyOrder lines, not from the header.
                if (PNum == "1")
                {
                    sPNUM = "  ";
                }
                else
                {
                    sPNUM = " left join Belrator_pRight kk on b.PtypeId=kk.RightID    and kk.Etypeid='" + UserID + @"' ";
                    outp = " and kk.RightID is not null ";
                }

                // With a product filter, user "00000" gets no product-right join and no check.
                // Other users also get the btype and stock right joins inside the subquery,
                // rebuilt from BNum and KNum.
                if (!string.IsNullOrEmpty(PTypeID_))
                {
                    if (UserID == "00000")
                    {
                        inPower = "  ";
                        sPNUM = "   ";
                        outp = "";
                    }
                    else
                    {
                        if (BNum == "1")
                        {
                            inPower = "  ";
                        }
                        else
                        {
                            inPower = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + "' ";
                            if (!(KNum == "1"))
                            {
                                inPower = "  left join Belrator_BRight wb on a.btypeid=wb.RightID  and wb.Etypeid='" + UserID + @"'    left join Belrator_KRight k on a.ktypeid=k.RightID    and k.Etypeid='" + UserID + @"'  ";
                            }
                        }
                        if (PNum == "1")
                        {
                            sPNUM = "  ";
                        }
                        else
                        {
                            sPNUM = @" left join Belrator_pRight kk on b.PtypeId=kk.RightID    and kk.Etypeid='" + UserID + @"' ";
                        }
                    }
                }
                // inp keeps only documents that have at least one BakDlyOrder line whose PtypeId
                // starts with PTypeID_. The header must also match voucher types 8, 7, 211, 221 or
                // 212 and the text and date filters. Grouping by Vchcode returns each code once.
                // inp is built even when PTypeID_ is empty; the pattern '%' then matches any line
                // with a non-null PtypeId.
                inp = @" and  a.vchcode in (   select a.Vchcode from BakDlyOrder b " + sPNUM + @",DlyNdxOrder a   " + Aflag + inPower + @" where a.Vchcode=b.Vchcode and b.PtypeId like '" + PTypeID_ + @"%'   and  a.etypeid like '" + ETypeID_ + "%'  and  a.Dtypeid like '" + DTypeID_ + "%'  and  (a.VchType='8'  or  a.VchType='7'  or  a.VchType='211'  or  a.VchType='221' or  a.VchType='212'  )  and a.Number like '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like '" + KTypeID_ + "%'     and  (a.comment like  '%" + Comment + "%'  or a.Summary like '%" + Comment + "%')  and a.Date>='" + BeginDate + "' " + sVchType + Nflag + "  and a.Date<='" + EndDate + "' " + outp + "   group by a.Vchcode) ";


                // In the main order query, b is a per-Vchcode sum of discounttotal. Vchtype e and
                // employee g (on InputNo) are joined through the WHERE clause, so a document
                // without a matching voucher type or input employee is left out. The btype,
                // employee, department and stock names come from left joins and may be null.
                strSQL.Append(@"    select a.todate,  a.IsOver,a.vchcode BillNumberID,a.Number BillCode,a.vchtype BillTypeID,e.name BillType,  CONVERT(varchar(10),a.date,121) billdate ");
                strSQL.Append(@"  ,c.typeid btypeid,   isnull(c.usercode,'')as BTypeCode,isnull(c.fullname,'')as BTypeName,  ");
                strSQL.Append(@"   isnull(f.usercode,'') as ETypeCode,isnull(f.fullname,'') as ETypeName,isnull(d.usercode,'') as KTypeCode,   ");
                strSQL.Append(@"   isnull(d.fullname,'')as KTypeName,DE.usercode DTypeCode,DE.fullname DTypeName,g.fullname UserName,a.summary Comment, ");
                strSQL.Append(@"   a.comment as Summary,  ");
                // Total is returned as text formatted from decimal(20,8); the sort options above
                // cast it back.
                strSQL.Append(@"  CASE WHEN Cast( b.Total as int)= b.Total THEN Cast(Cast( b.Total as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( b.Total ");
                strSQL.Append(@"  as decimal(20,8)) as varchar(2000)) END as Total  ");
                strSQL.Append(@"  from (select b.Vchcode,SUM(b.discounttotal)as Total FROM DlyNdxOrder a     ,BakDlyOrder b where a.Vchcode=b.Vchcode  ");
                strSQL.Append(@" group by b.Vchcode ) b,Vchtype e ,employee g,DlyNdxOrder a  " + Aflag + @" left join  btype c on  a.btypeid=c.typeId     " + outPower + @" left join employee f on  f.typeid=a.etypeid left join Department DE   ");
                strSQL.Append(@"    on a.Dtypeid=DE.TypeId  left join Stock d on a.ktypeid=d.typeId ");
                strSQL.Append(@"   where a.vchcode=b.vchcode and a.vchtype=e.vchtype  and g. typeid=a.InputNo   and a.btypeid  ");
                // The outer header filters repeat the ones inside inp. The permission conditions
                // sBNUM and sRights and the DJTQ filter apply only at this outer level.
                strSQL.Append(@"  like '" + BTypeID_ + "%'   " + sVchType + Nflag + sBNUM + inp + sDJTQ + sRights);
                strSQL.Append(@" and a.Date>='" + BeginDate + "' and a.Date<='" + EndDate + @"'  and a.ktypeid like '" + KTypeID_ + @"%'  and a.etypeid like '" + ETypeID_ + @"%'  AND a.Dtypeid like '" + DTypeID_ + @"%'   ");
                strSQL.Append(@"  and a.Number like '%" + BillCode + @"%'   and (a.comment like  '%" + Comment + @"%'  or a.Summary like '%" + Comment + @"%') " + sZT + strOrder);
            }
            else
            {
                string sDraft = "asaa";

                string sVchType = "";
                if (BillType != "")
                {
                    sVchType = " and a.vchtype = '" + BillType + @"'";
                }
                // sDraft gets a first value here. The Woolprocess and Wooldraft branches at the
                // end overwrite it with the condition text that opens the WHERE clause.
                if (IsBusiness.Trim() == "Woolprocess")
                {
                    sDraft = "2";
                }
                else
                    if (IsBusiness.Trim() == "Wooldraft")
                    {
                        sDraft = "1";
                    }
                    else
                    {
                        sDraft = "xxwwqqttyy";
                    }
                string sDJTQ = "";
                if (DJTQ == "0")
                {
                    sDJTQ = " and a.InputNo='" + ETypeID2_ + "' ";
                }


                string outPower = "";
                string sBNUM = "";
                // This uses the same right-table pattern as the order branch: a left join to the
                // user's right rows plus an is-not-null check collected in sBNUM.
                if (BNum == "1")
                {
                    outPower = "  ";
                }
                else
                {
                    outPower = outPower + "   left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + @"' ";
                    sBNUM = " and wb.RightID is not null ";
                }

                if (KNum == "1")
                {
                    // Stock d is joined in both KNum cases because the select reads d.usercode and
                    // d.fullname for KTypeCode and KTypeName.
                    outPower = outPower + " left join Stock d on a.ktypeid=d.typeId ";
                }
                else
                {
                    outPower = outPower + "  left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + UserID + @"'  left join Stock d on a.ktypeid=d.typeId  ";
                    sBNUM += " and k.RightID is not null ";
                }

                string inPower = "";
                string sPNUM = "";
                string outp = "";
                string sERights = "";
                // Here the product-right check, sERights, is placed inside the line subqueries
                // built at the end, next to the line's PtypeId.
                if (PNum == "1")
                {
                    sPNUM = "  ";
                }
                else
                {
                    sPNUM = " left join Belrator_pRight kk on b.PtypeId=kk.RightID   and kk.Etypeid='" + UserID + "' ";
                    sERights = " and kk.RightID is not null ";
                }

                // For user "00000" the product-right join and its check are dropped. Other users
                // also get the btype and stock right joins inside the line subquery.
                if (PTypeID_.ToString() != "")
                {
                    if (UserID == "00000")
                    {
                        inPower = "  ";
                        sPNUM = "   ";
                        sERights = "";
                    }
                    else
                    {
                        if (BNum == "1")
                        {
                            inPower = "  ";
                        }
                        else
                        {
                            inPower = "  left join Belrator_BRight wb on a.btypeid=wb.RightID   and wb.Etypeid='" + UserID + @"'  ";
                            if (!(KNum == "1"))
                            {
                                inPower = "  left join Belrator_BRight wb on a.btypeid=wb.RightID  and wb.Etypeid='" + UserID + @"'   left join Belrator_KRight k on a.ktypeid=k.RightID   and k.Etypeid='" + UserID + @"'  ";
                            }
                        }
                        if (PNum == "1")
                        {
                            sPNUM = "  ";
                        }
                        else
                        {
                            sPNUM = @" left join Belrator_pRight kk on b.PtypeId=kk.RightID   and kk.Etypeid='" + UserID + @"' ";
                        }
                    }
                }

                if (IsBusiness.Trim() == "Woolprocess")
                {
                    sDraft = "draft='2'";
                    // Woolprocess accepts documents with draft '2' that have a dlydata line
                    // matching the product prefix, the listed voucher types and the same filters.
                    // The product-right check applies, and grouping by Vchcode returns each code
                    // once.
                    outp = @"and ( a.vchcode in (   select a.Vchcode from dlydata b   " + sPNUM + @" ,DlyNdx a " + Aflag + inPower + @"  where a.vchcode=b.vchcode and  a.draft='2' and b.PtypeId like '" + PTypeID_ + @"%' and  a.etypeid like  '" + ETypeID_ + @"%'  and  a.Dtypeid like '" + DTypeID_ + @"%' and  ( a.VchType='11'  or a.VchType='34' or a.VchType='45' or a.VchType='6' or a.VchType='17'or a.VchType='12' or a.VchType='222' or a.VchType='223' or a.VchType='218' or a.VchType='212' or a.VchType='234' or a.VchType='24' or  a.VchType='100' or a.VchType='36' or a.VchType='35'  or a.VchType='66' ) and a.Number like  '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like  '" + KTypeID_ + "%'    and (a.comment like  '%" + Comment + "%'  or a.Summary like '%" + Comment + "%')  " + sVchType + sERights + Nflag + "and a.Date>='" + BeginDate + @"' and a.Date<='" + EndDate + "'  group by a.Vchcode   ) ";
                    // When no product is selected, documents from dlya with voucher types 4, 66,
                    // 36 or 35 are also accepted. This subquery has no PtypeId or product-right
                    // condition.
                    if (string.IsNullOrEmpty(PTypeID_))
                        outp +=@"OR a.vchcode in (   select a.Vchcode from dlya b   ,DlyNdx a " + Aflag + inPower + @"  where a.vchcode=b.vchcode and  a.draft='2' and  a.etypeid like  '" + ETypeID_ + @"%'  and  a.Dtypeid like '" + DTypeID_ + @"%'  and  ( a.VchType='4' or a.VchType='66' or a.vchtype = '36' or a.VchType='35' ) and a.Number like  '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like  '" + KTypeID_ + "%'    and (a.comment like  '%" + Comment + "%'  or a.Summary like '%" + Comment + "%') " + sVchType + Nflag + "and a.Date>='" + BeginDate + @"' and a.Date<='" + EndDate + "'  group by a.Vchcode   ) ";
                    // Closes the parenthesis opened by "and (", so the OR between the two
                    // subqueries stays grouped inside the AND chain of the outer WHERE.
                    outp += " ) ";
                }
                else if (IsBusiness.Trim() == "Wooldraft")
                {
                    // Wooldraft accepts draft '1' or '10' and matches lines in BakDly instead of
                    // dlydata. It has no product-free alternative, so the product prefix always
                    // applies, as '%' when empty.
                    sDraft = "(draft='1' or draft='10')";
                    outp = " and  a.vchcode in (   select a.Vchcode from BakDly b " + sPNUM + @",DlyNdx a " + Aflag + inPower + @" where a.vchcode=b.vchcode and  (a.draft='1' or  a.draft='10')   and b.PtypeId like '" + PTypeID_ + @"%'   and  a.etypeid like '" + ETypeID_ + "%'  and  a.Dtypeid like '" + DTypeID_ + @"%'  and  (  a.VchType='11'  or a.VchType='212'   or a.VchType='34' or a.VchType='4' or a.VchType='45' or a.VchType='6' or a.VchType='17'or a.VchType='12' or a.VchType='222'or a.VchType='223'  or a.VchType='36' or a.VchType='35'  or a.VchType='218' or a.VchType='234' or a.VchType='24' or  a.VchType='100'  or a.VchType='66' )  and a.Number like '%" + BillCode + "%' and a.btypeid like '" + BTypeID_ + "%' and a.ktypeid like '" + KTypeID_ + @"%'    " + sVchType + sERights + Nflag + " and (a.comment like  '%" + Comment + "%'  or a.Summary like '%" + Comment + "%') and a.Date>='" + BeginDate + @"' and a.Date<='" + EndDate + @"'  group by a.Vchcode   ) ";
                }

                // The main document query adds branch names from Branch bb. kk is a left-joined
                // list of BakDly rows with UsedType '3' plus their Atype code and name. A document
                // with several distinct such rows appears once per row, and one with none gets
                // null in those columns.
                strSQL.Append(@" select  kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal, a.vchcode BillNumberID,a.number BillCode,a.VchType BillTypeID,v.Name  BillType, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                strSQL.Append(@" c.usercode BTypeCode,c.fullname BTypeName,f.usercode ETypeCode,f.fullname ETypeName,d.usercode KTypeCode, DE.usercode DTypeCode,DE.fullname DTypeName,  ");
                strSQL.Append(@" d.fullname KTypeName,b.fullname UserName, a.comment as Summary ,a.summary Comment,  ");
                strSQL.Append(@" CASE WHEN Cast( a.total as int)= a.total THEN Cast(Cast( a.total as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( a.total as decimal(20,8)) as varchar(2000)) END as Total,bb.FullName STypeName,bb.usercode STypeCode    ");
                strSQL.Append(@"  from Dlyndx a  LEFT JOIN  Branch bb ON a.BranchId=bb.BranchId " + outPower + @" left join employee f on f.typeid=a.EtypeId  ");
                strSQL.Append(@" left join  ");
                strSQL.Append(@" employee b on a.InputNo=b.typeId " + Aflag + "   LEFT join VchType v on a.VchType=v.Vchtype     ");
                strSQL.Append(@" left join  btype c on  a.btypeid=c.typeId left join Department DE on a.Dtypeid=DE.typeId  left join (select vchcode,AtypeId,UserCode,FullName,gg.total atyeptotal from (select vchcode,AtypeId,total from  BakDly where  UsedType='3')gg left join Atype   ");
                strSQL.Append(@" on  Atype.TypeID=AtypeId  ");
                strSQL.Append(@"  and UserCode is not null group by vchcode,AtypeId,UserCode,FullName,gg.total)kk  ");
                strSQL.Append(@"  on kk.Vchcode=a.Vchcode    ");
                // sDraft opens the WHERE clause, and only rows with RedOld 'F' and RedWord 'F' are
                // listed. sBNUM and sRights add the permission and branch limits.
                strSQL.Append(@" where  " + sDraft + @"  and a.btypeid like '" + BTypeID_ + @"%'  and a.RedOld ='F' and a.RedWord  ='F'  " + Nflag + sBNUM + sRights);
                strSQL.Append(@" and a.etypeid like '" + ETypeID_ + @"%' " + sDJTQ + @" and a.ktypeid like '" + KTypeID_ + @"%'   " + outp);
                strSQL.Append(@" and a.number like '%" + BillCode + @"%' " + sVchType + @" and  (a.comment like  '%" + Comment + @"%'  or a.Summary like '%" + Comment + @"%') ");
                strSQL.Append(@" and a.Date>='" + BeginDate + @"' and a.Date<='" + EndDate + @"' and redword='F' " + strOrder);
            }
            DataTable dt = new DataTable();
            // Returns only the first table of the result set.
            return SQLDBManger.getDbHelper(DbName).Query(strSQL.ToString()).Tables[0];
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // A null value passes through as null. Otherwise each single quote is doubled, so a'b
            // becomes a''b and stays within one SQL string literal.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
