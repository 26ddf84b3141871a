/*
 * Encodes and decodes stored passwords with a reversible character shift, creates member card
 * records, and builds report queries over sales orders and per-warehouse stock. Each report method
 * doubles single quotes in its text inputs with EscapeSqlText, reads the permission values PNum,
 * BNum, KNum and SNum after calling GetUserPower, and concatenates inputs and permission joins
 * into SQL text. That SQL runs on the DbHelperSQL that SQLDBManger.getDbHelper returns for the
 * named database. Main rows are the return value; totals, warehouse lists and per-warehouse rows
 * come back through ref parameters.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using DBUtility.DBManager;
using Model;
using Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        #region 加密工具
        /// <summary>
        /// An encodeType of -1 decodes; any other value encodes. Encoding adds to each character
        /// the code of the character at the matching position in the cycled sequence, subtracts 128
        /// when the sum passes 127, and wraps the result in '|' markers. Decoding strips the
        /// markers and subtracts, adding 128 when the result is negative. For example, 'A' (65)
        /// paired with a sequence character of code 67 sums to 132, so 4 is stored; decoding gives
        /// 4 - 67 = -63, plus 128 = 65, back to 'A'.
        /// </summary>
        public static string SysPassWord(string str, int encodeType)
        {
            string key = "ChewgForfouInfoMatiograsp";
            string start = "Soraoubed";
            string seq = key + start;
            int keyLen = seq.Length;
            string pass = "";
            // Null and empty input both give an empty string in either direction, so no '|'
            // markers are added for them.
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            if (encodeType == -1)
            {
                // Drops the first and last characters, which are the '|' markers added by
                // encoding. The input needs at least two characters, or Substring gets a negative
                // length and throws.
                string fs = str.Substring(1, str.Length - 2);
                for (int k = 0; k < fs.Length; k++)
                {
                    char fsc = fs[k];
                    char tmpc = seq[k % (keyLen + 1)];
                    int f = fsc - tmpc;
                    // Wraps a negative difference back into the 0..127 range, reversing the
                    // subtraction of 128 done during encoding.
                    if (f < 0)
                    {
                        pass += (char)(f + 128);
                    }
                    else
                    {
                        pass += (char)f;
                    }
                }
            }
            else
            {
                for (int k = 0; k < str.Length; k++)
                {
                    char fsc = str[k];
                    char tmpc = seq[k % (keyLen + 1)];
                    int f = fsc + tmpc;
                    // Keeps the shifted code inside 0..127 so the decoding branch can undo it
                    // exactly.
                    if (f > 127)
                    {
                        pass += (char)(f - 128);
                    }
                    else
                    {
                        pass += (char)f;
                    }
                }
                // These markers are what the decoding branch strips, so any stored encoded value
                // is two characters longer than its plain text.
                pass = "|" + pass + "|";
            }
            return pass;
        }

        /// <summary>
        /// Doubles each single quote so a value placed between quotes in SQL text does not end the
        /// literal early. Null passes through unchanged, so the caller's own null checks still
        /// apply afterwards.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region 做会员资料
        /// <summary>
        /// Fills a parameter dictionary for the routine FN_FZSetVipCard and returns the card id
        /// from its first result cell. If that call fails or returns no rows, it looks the id up by
        /// card number and holder name. It returns the text "卡号已存在！" when neither step yields an
        /// id, and "-1" when anything throws, so callers must tell these strings apart from a real
        /// id.
        /// </summary>
        public override string InsertVipCard(string DbName, InsertVip back)
        {
            try
            {
                // The keys are handed to sql_table_erp unchanged together with the routine name,
                // so renaming a key changes what the routine receives.
                Dictionary<string, object> dic = new Dictionary<string, object>(); ;
                DataTable Dt = new DataTable();
                dic["CardId"] = "0";
                dic["HolderName"] = back.Person;
                dic["HolderTel"] = back.Mobile;
                dic["Birthday"] = back.Birthday;
                dic["HolderID"] = back.IDCard;
                // A missing start date falls back to today's date in yyyy-MM-dd form, the same
                // format used for makeDate.
                dic["HandOutDate"] = string.IsNullOrEmpty(back.BeginDate) ? System.DateTime.Now.ToString("yyyy-MM-dd") : back.BeginDate;
                dic["Email"] = back.Email;
                dic["sex"] = back.SexType;
                dic["HolderAdd"] = back.Address;
                dic["Holderwork"] = back.Company;
                dic["Comment"] = back.Comment;
                dic["AllConsume"] = "0";
                dic["AllIntegral"] = "0";
                dic["LJXFJFJE"] = "0";
                dic["isover"] = "0";
                // The password is stored in encoded form, with '|' markers, by calling SysPassWord
                // in encode mode.
                dic["PassWord"] = SysPassWord(back.PWD, 1);
                dic["Custom1"] = "";
                dic["Custom2"] = "";
                dic["Custom3"] = "";
                dic["Custom4"] = "";
                dic["Custom5"] = "";
                dic["BranchID"] = back.STypeID;
                dic["CardNo"] = back.CardNO;
                dic["Typeid"] = back.CardTypeID;
                dic["makeDate"] = System.DateTime.Now.ToString("yyyy-MM-dd");
                dic["State"] = "1";
                // A missing end date becomes 2099-01-01, so such cards do not expire in practice.
                dic["validDate"] = string.IsNullOrEmpty(back.EndDate) ? "2099-01-01" : back.EndDate;
                // HolderPY holds GetChineseSpell.Convert applied to the holder's name.
                dic["HolderPY"] = GetChineseSpell.Convert(back.Person);

                dic["UndoIntegral"] = "0";
                dic["BirthType"] = "0";
                dic["VipRefID"] = "0";
                dic["ifstopvipref"] = "1";
                dic["etypeid"] = "";
                dic["shopid"] = "0";
                dic["Handoutdatetime"] = "";

                // Any failure of the routine call is swallowed, which leaves Dt as the empty table
                // created above so the lookup fallback below still runs.
                try
                {
                    Dt = SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", Dt, dic).Copy();
                }
                catch
                {
                }
                string sln = "";
                if (Dt.Rows.Count > 0)
                {
                    sln = Dt.Rows[0][0].ToString().Trim();
                }
                else
                {
                    // Fallback lookup that matches both card number and holder name, with quotes
                    // escaped, and takes the first CardID found.
                    string sql = "  select CardID from VipCards where CardNo='" + EscapeSqlText(back.CardNO) + "' and HolderName='" + EscapeSqlText(back.Person) + "' ";
                    DataTable pDt = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                    if (pDt.Rows.Count > 0)
                    {
                        sln = pDt.Rows[0][0].ToString();
                    }
                    else
                    {
                        sln = "";
                    }
                }
                // An empty id from both paths is reported as this message string instead of an id.
                if (sln.Trim() == "")
                {
                    return "卡号已存在！";
                }
                // Dt is disposed only on this success path; the early returns and the outer catch
                // skip it.
                Dt.Dispose();
                return sln;
            }
            catch { }
            // Reached only when an exception escapes the outer try.
            return "-1";
        }

        #endregion

        #region 销订货汇总

        /// <summary>
        /// 销订货汇总报表
        /// </summary>
        public override DataTable GetSaleOrderPTypeSumReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate,
           string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt)
        {
            // Every text input is quote-escaped here because all of them are concatenated into SQL
            // below.
            LoginID = EscapeSqlText(LoginID);
            BeginDate = EscapeSqlText(BeginDate);
            EndDate = EscapeSqlText(EndDate);
            JHBeginDate = EscapeSqlText(JHBeginDate);
            JHEndDate = EscapeSqlText(JHEndDate);
            STypeID_ = EscapeSqlText(STypeID_);
            KTypeID_ = EscapeSqlText(KTypeID_);
            BTypeID_ = EscapeSqlText(BTypeID_);
            ETypeID_ = EscapeSqlText(ETypeID_);
            PTypeID_ = EscapeSqlText(PTypeID_);

            DbHelperSQL dbHelp = SQLDBManger.getDbHelper(DbName);
            // Must run before GetLimitSqlStr reads PNum, KNum, BNum and SNum to add the user's
            // permission joins.
            GetUserPower(DbName, LoginID);

            string FilterString = "";

            // The ToDate bounds apply to the order header and are optional. The date bounds on
            // dx.Date are always applied further down.
            if (!string.IsNullOrEmpty(JHBeginDate))
                FilterString += " AND dx.ToDate >= '" + JHBeginDate + "' ";
            if (!string.IsNullOrEmpty(JHEndDate))
                FilterString += " AND dx.ToDate <= '" + JHEndDate + "' ";
            // Employee and customer ids are matched as prefixes, so a parent id also selects all
            // ids that start with it.
            if (!string.IsNullOrEmpty(ETypeID_))
                FilterString += " AND d.EtypeId LIKE '" + ETypeID_ + "%' ";
            if (!string.IsNullOrEmpty(BTypeID_))
                FilterString += " AND d.BtypeId LIKE '" + BTypeID_ + "%' ";
            if (!string.IsNullOrEmpty(STypeID_))
                FilterString += StrConverToWhereLikes("d.BranchId", STypeID_);
            if (KTypeID_ != "")
                FilterString += StrConverToWhereLikes("d.KtypeId", KTypeID_);

            // Returns rows for the direct children of PTypeID_ (or PTypeID_ itself when it is a
            // leaf) that are not deleted and whose StockType is not 3. Order and stock figures are
            // rolled up by cutting each product id to len(PTypeID_)+j characters so they match
            // those rows. With PTypeID_ '00001' and j 5, both '0000100002' and '000010000200003'
            // fold into '0000100002'. Orders are VchType 8 within the date range. NotToQty sums
            // each line's unshipped remainder, floored at zero. qty3 is ordered minus shipped when
            // positive, else 0. CompleteRate divides by NULL when nothing was ordered, giving NULL
            // instead of a division error.
            string sql = @"SELECT  p.typeid AS ptypeid,p.SonNum,d.qty1 OrderQty,d.qty2 OrderToQty,NotToQty,d.Total OrderTotal, 
                                            CASE WHEN ( ( d.qty2 - d.qty1 ) >= 0 ) THEN 0  ELSE d.qty1 - d.qty2 END AS qty3 ,G.qty AS Stockqty,CosTTotal StockTotal, 
                                            CAST(d.qty2/(case d.qty1 when 0 then null else d.qty1 end)*100 as dec(18,2)) CompleteRate,p.Unit1 Unit,p.FullName PFullName,p.UserCode PUserCode 
                                     FROM PType P
                                                  " + GetLimitSqlStr(PNum, "PNum", "P.typeId", LoginID) + @"
                                                  LEFT JOIN ( 
                                                                SELECT  SUBSTRING(Ptypeid,1,len('" + PTypeID_ + @"')+" + j + @") AS PtypeID,SUM(qty1) AS qty1, 
                                                                        SUM(qty2) AS qty2,SUM(total) AS total ,SUM(NotToQty) NotToQty
                                                                FROM  ( 
                                                                        SELECT d.ptypeid,SUM(dxDetail.Qty) AS [Qty1],SUM(CASE dx.isover WHEN 0 THEN dxDetail.Toqty  ELSE ( CASE WHEN dxDetail.qty < dxDetail.toqty THEN dxDetail.toqty ELSE 
                                                                                CASE WHEN 0 = 1 then dxDetail.qty ELSE dxDetail.toqty END  END )  END ) AS qty2, 
                                                                                SUM(dxDetail.bargaintotal) AS total,dx.vchtype, SUM(CASE WHEN dxDetail.Qty- dxDetail.ToQty<0 THEN 0 ELSE dxDetail.Qty-dxDetail.ToQty END) NotToQty
                                                                        FROM BakDlyOrder d 
                                                                                    INNER JOIN dlyndxorder dx ON d.Vchcode = dx.Vchcode  
                                                                                    INNER JOIN BakDlyOrderDetail dxDetail ON dxDetail.Vchcode = d.Vchcode AND d.dlyorder=dxDetail.DlyOrder 
                                                                                    " + GetLimitSqlStr(PNum, "PNum", "d.PtypeId", LoginID) + GetLimitSqlStr(KNum, "KNum", "d.KtypeId", LoginID) + GetLimitSqlStr(BNum, "BNum", "d.BtypeId", LoginID) + GetLimitSqlStr(SNum, "SNum", "d.BranchId", LoginID) + @"
                                                                        WHERE  dx.VchType=8 AND  dx.Date BETWEEN '" + BeginDate + @"' AND '" + EndDate + @"' 
                                                                                    " + FilterString + @"
                                                                        GROUP BY d.ptypeid,dx.VchType
                                                                ) T   GROUP BY SUBSTRING(Ptypeid,1,len('" + PTypeID_ + @"')+" + j + @")  
                                                 ) d ON d.ptypeid = p.typeid  
                                                 LEFT JOIN ( 
                                                        SELECT  SUBSTRING(ptypeid, 1, len('" + PTypeID_ + @"')+" + j + @") AS ptypeid, 
                                                                  SUM(Qty) qty,  SUM(Total) AS CostTotal  
                                                        FROM GoodsStocks g
                                                                    INNER JOIN Stock S ON  G.ktypeid = S.typeid  
                                                                    " + GetLimitSqlStr(PNum, "PNum", "g.PTypeID", LoginID) + GetLimitSqlStr(KNum, "KNum", "g.KtypeId", LoginID) + GetLimitSqlStr(SNum, "SNum", "s.BranchID", LoginID) + @"
                                                            WHERE EXISTS ( SELECT 1 FROM   dbo.Ptype FilterP  WHERE  g.PtypeId = FilterP.TypeId ) 
                                                                        " + StrConverToWhereLikes("s.BranchID", STypeID_) + StrConverToWhereLikes("s.typeId", KTypeID_) + @"
                                                            GROUP BY SUBSTRING(Ptypeid, 1, len('" + PTypeID_ + @"')+" + j + @")
                                                  ) G ON p.Typeid = G.Ptypeid  
                                    WHERE  P.Deleted='0' AND p.StockType != '3'  AND (P.ParID ='" + PTypeID_ + "' Or (P.TypeID='" + PTypeID_ + "' and P.sonnum='0'))   ";

            // Drops rows whose ordered quantity is zero. Rows with no orders at all, where qty1 is
            // NULL, are dropped as well, because NULL <> 0 is not true.
            if (NotZreo == 1) { sql += @"  AND  d.qty1<>0  "; }


            // Totals are taken over the same query used as a derived table, so they follow exactly
            // the filters and permission joins of the detail rows.
            string sunSql = string.Format("SELECT SUM(NotToQty) sumNotToQty,SUM(OrderQty) sumOrderQty,SUM(OrderToQty) sumOrderToQty, SUM(OrderTotal) sumOrderTotal, SUM(StockTotal) sumStockTotal, SUM(StockQty) SumStockQty   FROM( {0} ) M", sql);

            // SumDt is filled before the detail query runs. Both results use the same helper
            // instance.
            SumDt = dbHelp.QueryTable(sunSql);
            return dbHelp.QueryTable(sql);
        }

        /// <summary>
        /// 销订货汇总明细报表
        /// </summary>
        public override DataTable GetSaleOrderPTypeDetailReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate,
           string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt)
        {
            LoginID = EscapeSqlText(LoginID);
            BeginDate = EscapeSqlText(BeginDate);
            EndDate = EscapeSqlText(EndDate);
            JHBeginDate = EscapeSqlText(JHBeginDate);
            JHEndDate = EscapeSqlText(JHEndDate);
            STypeID_ = EscapeSqlText(STypeID_);
            KTypeID_ = EscapeSqlText(KTypeID_);
            BTypeID_ = EscapeSqlText(BTypeID_);
            PTypeID_ = EscapeSqlText(PTypeID_);

            // The ref overload writes the permission values straight into the fields read just
            // below. A value of "1" means no per-user restriction for that dimension.
            GetUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum,
                ref ENum);
            StringBuilder str = new StringBuilder();

            string spstr = "";
            string spp = "";
            string pstr = "";
            // spstr is the product source and spp is the join and WHERE prefix for the order
            // query. When PTypeID_ is '00000', neither adds permission tables. Otherwise, a PNum
            // other than "1" joins product rights for this login. spp then adds customer rights
            // unless BNum is "1", adds product rights as well when PNum is not "1", and adds
            // warehouse rights when KNum is also not "1". Every spp value ends in "where" or
            // "and", so the order conditions can be appended straight after it.
            if (PTypeID_ == "00000")
            {
                spstr = " PType Pa ";
                spp = " where ";
            }
            else
            {
                if (PNum == "1")
                {
                    spstr = " PType Pa ";
                }
                else
                {
                    spstr = " Belrator_PRight W left join PType Pa on W.RightID=Pa.typeId  ";
                    pstr = " and w.Etypeid='" + LoginID + "'";
                }
                if (BNum == "1")
                {
                    spp = " where ";
                }
                else if (PNum == "1")
                {
                    spp = " ,Belrator_BRight w where w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and ";
                }
                else if (KNum == "1")
                {
                    spp = " ,Belrator_PRight wp,Belrator_BRight w where wp.RightID=d.PTypeID and w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and wp.Etypeid='" + LoginID + "' and ";
                }
                else
                {
                    spp = " ,Belrator_PRight wp,Belrator_BRight w ,Belrator_KRight wK where wp.RightID=d.PTypeID   AND wK.RightID=dX.KtypeId and w.RightID=d.BTypeID and w.Etypeid='" + LoginID + "' and wK.Etypeid='" + LoginID + "' and wp.Etypeid='" + LoginID + "' and ";
                }
            }
            string AnotherStr = "";
            // Builds the same kind of prefix for the stock query. PNum "1" adds no rights.
            // Otherwise product rights are always joined, and warehouse rights are joined unless
            // KNum is "1". The text ends in WHERE or "and" so the join conditions on the following
            // lines attach directly.
            if (PNum == "1")
            {
                AnotherStr = " WHERE  ";
            }
            else
            {
                if (KNum != "1")
                {
                    AnotherStr = "   ,Belrator_PRight wp,Belrator_kRight w  where wp.RightID=g.PTypeID  and w.RightID=g.KtypeId and w.Etypeid='" + LoginID + "'    and wp.Etypeid='" + LoginID + "' and  ";
                }
                else
                {
                    AnotherStr = "   ,Belrator_PRight wp where wp.RightID=g.PTypeID    and wp.Etypeid='" + LoginID + "' and  ";
                }
            }

            string FilterString = "";
            if (!string.IsNullOrEmpty(JHBeginDate))
                FilterString += " AND dx.ToDate >= '" + JHBeginDate + "' ";
            if (!string.IsNullOrEmpty(JHEndDate))
                FilterString += " AND dx.ToDate <= '" + JHEndDate + "' ";
            // The outer set p pairs every non-deleted leaf product with each of its colors and
            // sizes, giving one row per product, color and size. Order totals and stock totals are
            // then joined onto those rows by product, size and color.
            str.Append(" SELECT  p.ptypeid AS ptypeid, ");
            str.Append("  ISNULL(qty1, 0) AS  OrderQty, ");
            str.Append("  ISNULL(qty2, 0) AS  OrderToQty, ");
            str.Append("  ISNULL(total, 0) AS  OrderTotal, ");
            str.Append(" ISNULL(d.qty1 - d.qty2, 0) AS qty3, NotToQty,");
            str.Append(" ISNULL(G.qty, 0) AS Stockqty, ");
            str.Append("  CosTTotal StockTotal,   G.qty,p.Unit,p.PFullName,p.PUserCode,   ");
            str.Append(" s.SizeId,s.Name SizeName,s.BarCode SizeCode,c.ColorID,c.Name ColorName,c.BarCode ColorCode, ");
            str.Append("  cast(d.qty2/(case d.qty1 when 0 then null else d.qty1 end)*100 as dec(18,2)) CompleteRate ");
            str.Append("  FROM    ( SELECT    typeid ptypeid,   ps.sizeid,pc.colorid,porder,pa.Unit1 Unit,pa.FullName PFullName,pa.UserCode PUserCode  ");
            str.Append("  FROM   " + spstr);
            str.Append(" LEFT JOIN PtypeColor pc ON pa.typeid = pc.ptypeid  ");
            str.Append("   LEFT JOIN PtypeSize ps ON pa.typeid = ps.ptypeid ");
            str.Append("    WHERE pa.Deleted=0 AND pa.SonNum=0  AND pa.typeid <> '00000' " + pstr);
            // Outside the '00000' case, products are chosen by prefix match on either ParID or
            // TypeID.
            if (PTypeID_ != "00000")
            {
                str.Append("   AND  (Pa.ParID  LIKE '" + PTypeID_ + "%' Or Pa.TypeID LIKE '" + PTypeID_ + "%' )   ");
            }
            str.Append("   ) p ");
            str.Append("  LEFT JOIN ( SELECT  Ptypeid, SUM(qty1) AS qty1, SUM(qty2) AS qty2, SUM(NotToQty) NotToQty,");
            str.Append("    SUM(total) AS total, sizeid, colorid ");
            str.Append("  FROM    ( SELECT  d.ptypeid, SUM(dd.Qty) AS Qty1, ");

            // Shipped quantity per line, with the same branch structure as in the summary report.
            str.Append(" 	SUM(CASE dx.isover WHEN 0 THEN dd.Toqty  ");
            str.Append(" 	ELSE  ");
            str.Append(" 	( CASE WHEN dd.qty < dd.toqty THEN dd.toqty ELSE  ");
            str.Append(" 	CASE WHEN 0 = 1 then dd.qty ELSE dd.toqty END  ");
            str.Append(" END )  END ) AS qty2,               ");
            // Line amounts count only when the summed ordered quantity is nonzero; otherwise the
            // total is 0.
            str.Append(" CASE SUM(dd.qty) WHEN 0 THEN 0 ELSE SUM(dd.bargaintotal) END AS total,  SUM(CASE WHEN dd.Qty- dd.ToQty<0 THEN 0 ELSE dd.Qty-dd.ToQty END) NotToQty, ");

            str.Append(" dd.sizeid, dd.colorid, dx.vchtype ");
            str.Append(" FROM    BakDlyOrder d JOIN ");
            str.Append(" 	bakdlyOrderDetail dd ON d.DlyOrder = dd.DlyOrder ");
            str.Append(" 	JOIN dlyndxorder dx ON d.Vchcode = dx.Vchcode " + spp);
            // The customer filter is a prefix LIKE, so an empty BTypeID_ matches every non-null
            // id. The date range always applies.
            str.Append("    dx.VchType=8 AND   dx.BtypeId LIKE '" + BTypeID_ + "%' AND dx.Date BETWEEN '" + BeginDate + "' AND '" + EndDate + "'  " + FilterString);
            if (STypeID_ != "")
            {
                str.Append(" AND dx.BranchID like '" + STypeID_ + "%'   ");
            }
            str.Append(" GROUP BY d.ptypeid,dx.vchtype,dd.sizeid,dd.colorid ) t ");
            str.Append("  GROUP BY ptypeid,  sizeid, colorid ");
            str.Append("  ) d ON d.ptypeid = p.ptypeid ");
            str.Append("   AND d.sizeid = p.sizeid  AND d.colorid = p.colorid ");
            str.Append("   LEFT JOIN ( SELECT  g.ptypeid, SUM(gd.Qty) qty, SUM(gd.Total) AS CostTotal, sizeid, colorid ");
            // Old-style comma joins. The join conditions on the next line follow AnotherStr, which
            // already ends in WHERE or "and".
            str.Append("   FROM    GoodsStocks g,  dbo.Goodsstockdetail gd, stock s " + AnotherStr);
            str.Append("       g.ktypeid = s.typeid AND gd.OrderId=g.OrderId  ");
            if (KTypeID_ != "")
            {
                str.Append("   AND (s.ParID like '" + KTypeID_ + "%' Or (s.TypeID like '" + KTypeID_ + "%' and s.sonnum='0'))       ");
            }
            if (STypeID_ != "")
            {
                str.Append(" AND s.BranchID like '" + STypeID_ + "%'   ");
            }
            str.Append("  GROUP BY g.ptypeid,  sizeid, colorid ");
            str.Append("   ) G ON p.ptypeid = g.ptypeid AND p.sizeid = g.sizeid  AND p.colorid = g.colorid  ");
            str.Append("  LEFT JOIN Color c ON c.ColorId = p.ColorId ");
            str.Append(" 	LEFT JOIN Size s ON s.SizeID = p.SizeID	 ");
            // LIKE '%' matches any non-null value, so these two lines drop products that have no
            // size or no color row from the left joins.
            str.Append(" WHERE   CAST(p.sizeid AS VARCHAR(4)) LIKE '%' ");
            str.Append("   AND CAST(p.colorid AS VARCHAR(4)) LIKE '%'  ");
            if (NotZreo == 1) { str.Append("    AND  qty1>0  "); }

            // Totals are built before ORDER BY is appended, because the query is wrapped as a
            // derived table and SQL Server rejects ORDER BY there without TOP.
            string sunSql = string.Format(@"SELECT Sum(NotToQty) sumNotToQty,SUM(OrderQty)sumOrderQty, SUM(OrderToQty) sumOrderToQty, SUM(OrderTotal) sumOrderTotal, SUM(StockTotal) sumStockTotal, SUM(StockQty) SumStockQty   FROM(
                                                                        {0} ) M", str.ToString());

            SumDt = SQLDBManger.getDbHelper(DbName).Query(sunSql.ToString()).Tables[0];
            str.Append(" ORDER BY p.ptypeid,p.colorid, p.sizeid ");

            return SQLDBManger.getDbHelper(DbName).Query(str.ToString()).Tables[0];
        }

        /// <summary>
        /// Fills dts with the warehouses that hold nonzero stock and kdt with quantity and amount
        /// per product node and warehouse. It returns per-node totals with name, code and SonNum.
        /// All three queries share the same product, warehouse and branch filters and the same
        /// permission joins. Product ids are cut to len(PTypeID_)+j characters for grouping.
        /// KTypeID_ and STypeID_ must not be null, since .ToString() is called on them after
        /// escaping.
        /// </summary>
        public override DataTable GetFZStockAreaReportList(string DbName, string LoginID,
            string STypeID_, string KTypeID_, string PTypeID_,
            int j, ref DataTable kdt, ref DataTable dts)
        {
            LoginID = EscapeSqlText(LoginID);
            STypeID_ = EscapeSqlText(STypeID_);
            KTypeID_ = EscapeSqlText(KTypeID_);
            PTypeID_ = EscapeSqlText(PTypeID_);

            GetUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum,
                ref ENum);

            StringBuilder str = new StringBuilder();
            string LeftJoin = "";

            string where = "";
            string stype = "";
            string ktype = "";

            //条件
            if (!string.IsNullOrEmpty(PTypeID_) && PTypeID_ != "00000")
            {
                where = " and  ( p.ParID  like '%" + PTypeID_ + "%'  OR ( p.TypeID = '" + PTypeID_ + "' AND p.SonNum = '0' ))";
            }

            // LeftJoin always joins non-deleted products. It adds product rights unless PNum is
            // "1" and warehouse rights unless KNum is "1", each limited to this login.
            if (PNum == "1")
            {
                LeftJoin = "INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 ";
            }
            else
            {
                LeftJoin = " INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 INNER JOIN   Belrator_PRight W on W.RightID=P.typeId and  w.Etypeid='" + LoginID + "'  ";
            }
            if (KNum == "1")
            {
                ktype = ktype + "  ";
            }
            else
            {
                LeftJoin = LeftJoin + " INNER JOIN   Belrator_kRight wk on wk.RightID=a.ktypeId  and  wk.Etypeid='" + LoginID + "'  ";
            }

            // An empty warehouse value becomes LIKE '%', matching any non-null id. A comma list
            // becomes one bracketed OR group: "01,02" gives and (A.KTypeID Like '01%' or A.KTypeID
            // like '02%' ).
            if (KTypeID_.ToString().Trim() == "")
            {
                ktype = "   And A.KTypeID like  '" + KTypeID_ + "%'  ";
            }
            else
            {
                string[] a = KTypeID_.Split(',');
                for (int i = 0; i < a.Length; i++)
                {
                    if (i == 0)
                    {
                        ktype = ktype + "  and (A.KTypeID Like  '" + a[i] + "%' ";
                    }
                    else if (i == a.Length - 1)
                    {
                        ktype = ktype + "  or A.KTypeID like '" + a[i] + "%' ) ";
                    }
                    else
                    {
                        ktype = ktype + "  or A.KTypeID like '" + a[i] + "%'  ";
                    }
                }
                // With a single value, the loop only takes the i == 0 branch, which opens the
                // bracket, so it is closed here: "01" gives and (A.KTypeID Like '01%' ).
                if (a.Length == 1)
                {
                    ktype += " ) ";
                }
            }
            // An empty or single branch id becomes one prefix LIKE; a comma list becomes an OR
            // group in the same shape as the warehouse filter.
            if (STypeID_.ToString().Trim() == "")
            {
                stype = "   and s.Branchid like  '" + STypeID_ + "%'  ";
            }
            else if (!STypeID_.Contains(","))
            {
                stype = "   and s.Branchid like  '" + STypeID_ + "%'  ";
            }
            else
            {
                string[] b = STypeID_.Split(',');
                for (int i = 0; i < b.Length; i++)
                {
                    if (i == 0)
                    {
                        stype = stype + "  And ( s.Branchid like '" + b[i] + "%'  ";
                    }
                    else if (i == b.Length - 1)
                    {
                        stype = stype + "  or s.Branchid like '" + b[i] + "%' ) ";
                    }
                    else
                    {
                        stype = stype + "  or s.Branchid like '" + b[i] + "%'  ";
                    }
                }
                if (b.Length == 1)
                {
                    stype += " ) ";
                }
            }


            // Distinct warehouses that have at least one nonzero stock detail line after all the
            // filters. The INNER JOIN on Goodsstockdetail drops warehouses with no stock rows,
            // despite the LEFT JOIN before it.
            str.Append(@"  SELECT distinct  s.typeid KTypeID_,s.FullName KTypeName ");
            str.Append("  FROM  stock s left JOIN GoodsStocks a  ON s.TypeID=a.KtypeId   INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId   " + LeftJoin);
            str.Append("  WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)  AND c.Qty<>'0'  ");
            str.Append("      " + where + ktype + stype);
            dts = SQLDBManger.getDbHelper(DbName).Query(str.ToString()).Tables[0];

            // Sums per truncated product id and warehouse. The outer query keeps only groups whose
            // summed quantity is nonzero.
            str = new StringBuilder();
            str.Append("   SELECT * FROM ( ");
            str.Append(@" SELECT    SUBSTRING(a.Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ") PTypeID_ , a.ktypeid KTypeID_,s.FullName KTypeName,SUM(ISNULL(c.Qty, 0)) AS Qty, SUM(ISNULL(c.total, 0)) total  ");
            str.Append(" 	FROM    GoodsStocks a  ");
            str.Append(" INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  ");
            str.Append(" INNER JOIN stock s ON s.TypeID=a.KtypeId  " + LeftJoin);
            str.Append(@" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)   " + where + ktype + stype);
            str.Append(@" 	GROUP BY 	 SUBSTRING(a.Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + @"), a.ktypeid,s.FullName  ) a WHERE a.Qty<>'0'  ");
            kdt = SQLDBManger.getDbHelper(DbName).Query(str.ToString()).Tables[0];


            // Sums per truncated product id across the permitted warehouses and joins back to
            // ptype for name, code and SonNum. Zero totals are dropped and rows are sorted by id.
            str = new StringBuilder();
            str.Append("   SELECT PTypeID_,p.SonNum,Qty,total,p.FullName PTypeName,p.UserCode PTypeCode FROM  ");
            str.Append(@" (SELECT SUBSTRING(a.Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ") PTypeID_, CAST(SUM(ISNULL(c.Qty, 0))  AS decimal(18,8)) Qty, CAST(SUM(ISNULL(c.total, 0)) as  decimal(18,8)) total  ");
            str.Append(" FROM    GoodsStocks a   ");
            str.Append(@" INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  ");
            str.Append(" INNER JOIN stock s ON s.TypeID=a.KtypeId  " + LeftJoin);
            str.Append(@" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)  " + where + ktype + stype);
            str.Append(@" GROUP by SUBSTRING(a.Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ")   ) p1 ");
            str.Append(" LEFT JOIN  ptype p ON p1.PTypeID_=p.TypeID AND p.Deleted=0  WHERE  qty<>'0'  order by PTypeID_ ");
            return SQLDBManger.getDbHelper(DbName).Query(str.ToString()).Tables[0];
        }


        /// <summary>
        /// 查询分仓库存明细报表(新)
        /// </summary>
        public override DataTable GetFZStockAreaDetailReportList(GetFZStockAreaDetailReportObject json, int len, ref DataTable kdt, ref DataTable dts)
        {
            // Fills dts with the warehouses, kdt with stock lines per product, warehouse, size and
            // color, and returns totals per product, size and color with color and size names. A
            // LoginID of "00001" skips GetUserPower and every permission join; any other login
            // gets product, warehouse and branch limits.
            DbHelperSQL dbHelp = SQLDBManger.getDbHelper(json.DbName);

            string sql = string.Empty;
            string ptypefilter = string.Empty;
            string filter = string.Empty;
            string ktypefilter = string.Empty;
            string ZeroStr = null;
            string PLimit = string.Empty;
            string STypeLimit = string.Empty;
            string KTypeLimit = string.Empty;
            if (json.LoginID != "00001")
            {
                GetUserPower(json.DbName, json.LoginID);
                PLimit = GetLimitSqlStr(PNum, "PNum", "P.typeId", EscapeSqlText(json.LoginID));
                KTypeLimit = GetLimitSqlStr(KNum, "KNum", "s.typeId", EscapeSqlText(json.LoginID)); ;
                STypeLimit = GetLimitSqlStr(SNum, "SNum", "s.Branchid", EscapeSqlText(json.LoginID));
            }

            // StrConverToWhereLikes builds the warehouse and branch conditions from the escaped
            // inputs. Color and size conditions are then added onto filter.
            ktypefilter = StrConverToWhereLikes("A.KTypeID", EscapeSqlText(json.KTypeID_));
            filter = StrConverToWhereLikes("s.Branchid", EscapeSqlText(json.STypeID_));

            // '00000' means no product filter. Any other id matches descendants through ParID or
            // leaf products through TypeID, both as prefixes.
            if (json.PTypeID_ != "00000")
                ptypefilter = " AND (p.ParID LIKE '" + EscapeSqlText(json.PTypeID_) + "%'\tOR (p.TypeID LIKE '" + EscapeSqlText(json.PTypeID_) + "%' AND p.SonNum=0)) ";

            if (!string.IsNullOrEmpty(json.ColorID))
            {
                filter = filter + " and ColorID in (' " + EscapeSqlText(json.ColorID).Replace(",", "','") + "')";
            }

            if (!string.IsNullOrEmpty(json.SizeID))
            {
                // Comma-separated ids become a quoted IN list: "1,2" gives and SizeID in
                // ('1','2').
                filter = filter + " and SizeID in ('" + EscapeSqlText(json.SizeID).Replace(",", "','") + "')";
            }

            // ZeroStr stays null unless NotZero is "1". Concatenating null in C# adds nothing, so
            // the queries need no separate check.
            if (json.NotZero == "1")
                ZeroStr = " and c.qty <> 0 ";

            // The warehouse list ignores ZeroStr, so it also lists warehouses whose matching lines
            // all have zero quantity.
            sql = @"SELECT distinct  s.typeid KTypeID_,s.FullName KTypeName 
                           FROM  Stock s 
                                        LEFT JOIN GoodsStocks a  ON s.TypeID=a.KtypeId   
                                        LEFT JOIN Goodsstockdetail g  ON a.OrderId = g.OrderId   
                                        INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0  
                                        " + PLimit + KTypeLimit + STypeLimit + @"
                           WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid) 
                            " + ptypefilter + ktypefilter + filter;

            dts = dbHelp.QueryTable(sql);

            // Grouping by every selected column with no aggregates collapses identical detail
            // lines into one, as DISTINCT would.
            sql = @" SELECT a.Ptypeid PTypeID_, a.ktypeid KTypeID_,s.FullName KTypeName,c.Qty AS Qty, c.total total , sizeid, colorid
           	                FROM GoodsStocks a  
                                   INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  
           	                       INNER JOIN stock s ON s.TypeID=a.KtypeId
                                   INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 
                                    " + PLimit + KTypeLimit + STypeLimit + @"
                            WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)
                                    " + ptypefilter + ktypefilter + filter + ZeroStr + @"
                            GROUP BY 	a.Ptypeid, a.ktypeid,s.FullName,c.Qty , c.total  , sizeid, colorid ORDER BY a.ptypeid, sizeid, colorid";

            kdt = dbHelp.QueryTable(sql);


            // Quantities and amounts are summed per product, size and color and cast to
            // decimal(28,8). The ptype join also requires SonNum=0, so rows for non-leaf ids get
            // NULL names and codes.
            sql = @" SELECT ptypeid PTypeID_ ,Qty,total,p.FullName PTypeName,p.UserCode PTypeCode,s.SizeId,
                                    s.Name SizeName,s.BarCode SizeCode,c.ColorID,c.Name ColorName,c.BarCode ColorCode
                             FROM  
                             (
                                    SELECT a.ptypeid, cast(SUM(c.Qty) AS decimal(28,8))  qty, cast ( SUM(c.Total) AS decimal(28,8))  AS Total , sizeid, colorid 
             	                            FROM    GoodsStocks a  
             	                            INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId 
                                            INNER JOIN stock s ON s.TypeID=a.KtypeId   
                                            INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0  
                                            " + PLimit + KTypeLimit + STypeLimit + @"
                                     WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid) " + ZeroStr + ptypefilter + ktypefilter + filter + @"
                                     GROUP BY a.ptypeid,  sizeid, colorid		
                             ) p1  
                            LEFT JOIN 	ptype p ON p1.ptypeid=p.TypeID AND p.Deleted=0 AND p.SonNum=0 
                            LEFT JOIN Color c ON c.ColorID=p1.colorid 
                            LEFT JOIN Size s ON s.SizeId =p1.sizeid
                            ORDER BY p1.ptypeid,p1.colorid, p1.sizeid		 ";

            return dbHelp.QueryTable(sql);

        }
        #endregion
    }

}
