/*
 * Builds the receivable, payable and sales report tables for the phone interface, each against the
 * database chosen by DbName through DBManager.SQLDBManger.getDbHelper. The receivable and payable
 * lists each make two stored-procedure calls in a fixed order: the first fills the caller's
 * dtTotal with a running total, and the second returns the detail rows between starttime and
 * endtime. The two sales reports build SQL text by concatenation, passing caller values through
 * EscapeSqlValue and narrowing rows by the rights values handled by GetUserPower.
 * GetSaleDetaillxReport groups sales by BType, PType, color and size, while GetKTypeSaleReport
 * rolls sales up onto the Stock rows one level under a given Stock id.
 */
using System;
using System.Collections.Generic;

using System.Data;

using System.Globalization;
using System.Text;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// The balance procedure's Enddate gets starttime rather than endtime, so dtTotal holds the
        /// total up to the start of the range while the second call covers starttime to endtime. A
        /// replacement table is assigned to the ref argument, so the caller's own table object is
        /// not the one returned.
        /// </summary>
        public override DataTable GetReceivableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {
            Dictionary<string, object> prameterlist = new Dictionary<string, object>();

            prameterlist.Add("szSelect", "Btype");
            prameterlist.Add("szAtypeid", "0000100005");
            prameterlist.Add("szPtypeid", "");
            prameterlist.Add("szBtypeid", BTypeID_);

            prameterlist.Add("szEtypeid", "");
            prameterlist.Add("szKtypeid", "");
            prameterlist.Add("Enddate", starttime);
            prameterlist.Add("dQty", "");

            prameterlist.Add("dTotal", "");
            prameterlist.Add("BranchId", STypeID_);
            prameterlist.Add("OperatorId", "00000");

            prameterlist.Add("IsStop", 0);
            prameterlist.Add("includeYS", 0);
            prameterlist.Add("includeYF", 0);
            prameterlist.Add("ViewAllStock", 0);

            // The caller's dtTotal is passed in as the fill target, and then a Copy of the
            // helper's result is stored back, so dtTotal does not share its rows with the table
            // the helper returned.
            dtTotal = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal, prameterlist).Copy();


            DataTable dt = new DataTable();

            Dictionary<string, object> prameterlist1 = new Dictionary<string, object>();

            // This second call uses string values even for flag-like keys, where the first call
            // passed integers, and its key spellings differ from the first set (szAtypeId,
            // Branchid).
            prameterlist1.Add("cMode", "BK");
            prameterlist1.Add("szAtypeId", "0000100005");
            prameterlist1.Add("szPtypeId", "");
            prameterlist1.Add("szBtypeId", BTypeID_);
            prameterlist1.Add("szEtypeId", "");
            prameterlist1.Add("szKtypeId", "");
            prameterlist1.Add("szPeriod", "");
            prameterlist1.Add("szBeginData", starttime);
            prameterlist1.Add("szEndData", endtime);
            prameterlist1.Add("ifjs", "0");
            prameterlist1.Add("ifstop", "");
            prameterlist1.Add("ifdraft", "");
            prameterlist1.Add("ifpost", "");
            prameterlist1.Add("SaleTraitname", "");
            prameterlist1.Add("deptid", "");
            prameterlist1.Add("CustType", "");
            prameterlist1.Add("Branchid", STypeID_);
            prameterlist1.Add("OperatorId", "00000");
            prameterlist1.Add("IncludeYSYF", "1");
            prameterlist1.Add("attrib", "-1");
            prameterlist1.Add("attribTypeid", "-1");
            prameterlist1.Add("showDetail", "0");
            prameterlist1.Add("IncludeOAP", "");
            prameterlist1.Add("AtypeIDRecList", "");
            prameterlist1.Add("ViewAllStock", "7276192");
            dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erpfz("FZMXZBGetAllList_CS", dt, prameterlist1);
            // A first cell of "B" in the first row replaces the result with a new table that has
            // no rows and no columns, so callers must not expect fixed columns. An empty result is
            // returned unchanged.
            if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "B")
            {
                dt = new DataTable();
            }
            return dt;
        }

        public override DataTable GetSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // 根据用户权限 重新修改权限编号的值
            GetUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            String wherewool;
            String wherewoolPrice;
            // PNum and BNum are read only after the GetUserPower call above, which receives them
            // by ref. The value "1" reads all of PType. Any other value joins the user's
            // Belrator_PRight rows and adds a condition tying DlyData B to those rights.
            if (PNum == "1")
            {
                wherewool = " PType p ";
                wherewoolPrice = " ";
            }
            else
            {
                wherewool = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + EscapeSqlValue(UserId) + "'";
                wherewoolPrice = "AND B.TypeID=w.rightid";
            }
            String wherewool2;
            String wherewool2Price;
            // wherewool2 begins with a comma because it is appended straight after wherewool in
            // the FROM list. The non-"1" branch limits BType to the user's Belrator_BRight rows
            // and ties the bill's BTypeID to them.
            if (BNum == "1")
            {
                wherewool2 = "  ,BType BT";
                wherewool2Price = "";
            }
            else
            {
                wherewool2 = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID and wb.Etypeid='" + EscapeSqlValue(UserId) + "' ";
                wherewool2Price = " and A.BTypeID=wb.RightID ";
            }
            sb.Append(" Select '' BillDate,BT.TypeId AS BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName, P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,    ");
            sb.Append("   '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size,    ");
            // Each sum is negated, and Qty, Price and Total are returned as varchar text built
            // from decimal(18,8). For example, a summed c.Qty of -3 comes back as "3.00000000".
            sb.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,8)) as varchar(20))    ");
            sb.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,8)) as varchar(20)) END  as Qty,     ");
            // Price is taken from the DlyData B sums, while Qty and Total come from the
            // DlyDataDetail C rows. A zero quantity sum returns '0' instead of dividing. For
            // example, a B.SaleMoney sum of -200 over a qty sum of -4 gives 200/4 = "50.00000000".
            sb.Append(" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,8)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,8)) as varchar(20)) end END as Price,  ");
            sb.Append(" CASE WHEN Cast(sum(-c.SaleMoney) as int)=sum(-c.SaleMoney)    ");
            sb.Append(" THEN Cast(Cast(sum(-c.SaleMoney)  as decimal(18,8)) as varchar(20))     ");
            sb.Append(" ELSE Cast(Cast(sum(-c.SaleMoney)  as decimal(18,8)) as varchar(20)) END as Total      ");
            // The FROM list uses comma joins. The join conditions are all in the WHERE clause
            // below, so dropping any of them would multiply rows.
            sb.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E," + wherewool + wherewool2 + "  ");
            // Only bills whose vchtype is one of the six listed codes, with RedWord 'F' and Draft
            // '2', are counted.
            sb.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            sb.Append(" and  B.PTypeID=P.TypeID " + wherewoolPrice + " AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            sb.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + wherewool2Price + "  ");
            // Both date bounds are inclusive and are compared as literal text.
            sb.Append(" and A.Date>= '" + EscapeSqlValue(BeginDate) + "' and A.Date<='" + EscapeSqlValue(EndDate) + "' ");
            // The ID filters are prefix LIKE matches, so an empty ID matches every non-null id. A
            // null ID escapes to null and concatenates as nothing, so it behaves the same as an
            // empty one.
            sb.Append(" and P.TypeID LIKE '" + EscapeSqlValue(PTypeID_) + "%'  and BT.TypeID  Like  '" + EscapeSqlValue(BTypeID_) + "%'   ");
            sb.Append("  And A.KTypeID like '" + EscapeSqlValue(KTypeID_) + "%' and A.ETypeID like  '" + EscapeSqlValue(ETypeID) + "%'    ");
            sb.Append(" GROUP BY  P.TypeID,P.UserCode,P.FullName, ");
            // Qty is built as varchar above, so the order uses the numeric sum here. Sorting on the
            // varchar would sort the rows as text.
            sb.Append(" P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name,  BT.TypeId,BT.UserCode,BT.FullName order by SUM(-c.Qty) desc ");
            dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
            return dt;
        }


        /// <summary>
        /// SortID selects one of six ORDER BY clauses. Any other value, including null, leaves the
        /// rows unordered.
        /// </summary>
        public override DataTable GetKTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum, string DTypeID_, string ENum, string KKNum, int NotZreo)
        {
            GetUserPower(DbName, UserId);

            string orderStr = "";
            switch (SortID)
            {
                case "1":
                    orderStr = " ORDER BY Qty DESC";
                    break;
                case "2":
                    orderStr = " ORDER BY Qty ASC";
                    break;
                case "3":
                    orderStr = " ORDER BY Total DESC";
                    break;
                case "4":
                    orderStr = " ORDER BY Total  ASC";
                    break;
                case "5":
                    // Price is cast so that it sorts as a number.
                    orderStr = " ORDER BY CAST(Price AS DECIMAL(18,8)) DESC";
                    break;
                case "6":
                    orderStr = " ORDER BY CAST(Price AS DECIMAL(18,8)) ASC";
                    break;
            }


            // The incoming j is always overwritten here. It sets how many characters the sales
            // grouping keeps beyond the length of KTypeID_. For example, with KTypeID_ "00001", j
            // is 5, so a sale on Stock "000010000300001" groups under the 10-character prefix
            // "0000100003". With "00000", j is 0 and the prefix is 5 characters long.
            if (KTypeID_ == "00000")
            {
                j = 0;
            }
            else
            {
                j = 5;
            }
            string strwhere = "";
            // Stock rows with no sales get a NULL kk.Qty from the LEFT JOIN. Comparing NULL with
            // '0' is not true in SQL, so these rows are dropped as well as rows whose quantity is
            // zero.
            if (NotZreo == 1)
            {
                strwhere = " and kk.Qty<>'0'  ";
            }
            // The outer query returns the Stock row for KTypeID_ itself when it has no children
            // (sonnum = 0), or else its direct children (parid), leaving out ids that start with
            // 99999. The sales rows kk are matched to these rows by the truncated Ktypeid prefix.
            // MlRate is (Total - CostTotal) / Total * 100, and NULLIF turns a zero Total into NULL
            // instead of an error. For example, a Total of 200 with a CostTotal of 150 gives an
            // MTotal of 50 and an MlRate of 25. Sales are filtered by GetLimitSqlStr joins on
            // Stock, branch, BType and PType rights and by StrConverToWhereLikes on BranchId.
            // Vchtype 222 and 224 rows count only when usedtype is '1'.
            String strSql = @"SELECT Stock.FullName kTypeName,STOCK.UserCode KTypeCode, stock.SonNum Sonnum,stock.ParID ParID, kk.KtypeID KTypeID_,kk.price Price,
                                                CAST(kk.Qty AS DECIMAL(18,8)) Qty,CAST(kk.Total  AS  DECIMAL(18,8) ) Total,
                                                CAST(kk.Total-kk.CostTotal AS DECIMAL(18,8) ) MTotal,cast((kk.Total-kk.CostTotal)/NULLIF(kk.Total,0)*100 as dec(18,8))   AS MlRate 
                                       FROM  Stock 
                                            " + GetLimitSqlStr(KNum, "KNum", "Stock.typeId", UserId) + @" 
                                            LEFT JOIN (
                                                    SELECT  SubString(S.Ktypeid,1,len('" + EscapeSqlValue(KTypeID_) + "')+" + j + @")   AS KtypeID,SUM(-S.[Qty]) AS [Qty],
                                                            CASE WHEN SUM(-S.[Qty])='0' THEN '0' ELSE CAST(SUM(-S.[Tax_Total])/SUM(-S.[Qty]) AS DECIMAL(18,8)) END price, 
                                                            SUM(-S.[Tax_Total]) AS [Total],SUM(-S.total) AS ZQTotal,SUM(-S.[Tax_Total]) AS [Tax_Total] ,
                                                            SUM(-S.[TaxTotal]) AS [TaxTotal] ,SUM(-S.[CostTotal]) AS [CostTotal] , SUM(-s.Total) AS [BeginDiscountTotal]  
                                                    FROM  DlyData S   
                                                                INNER JOIN dbo.Ptype FilterP ON s.PtypeId = FilterP.TypeId
                                                                INNER JOIN dbo.Btype FilterB ON s.BtypeId = FilterB.TypeId
                                                                INNER JOIN dbo.Employee FilterE ON s.EtypeId = FilterE.TypeId
                                                                INNER JOIN dbo.Stock FilterK ON s.ktypeId = Filterk.typeId
                                                                INNER JOIN dbo.VchType FilterV ON s.vchtype = FilterV.vchtype
                                                                LEFT JOIN dbo.Branch a ON a.BranchID=s.BranchID 
                                                                " + GetLimitSqlStr(KNum, "KNum", "S.ktypeId", UserId) + @"" + GetLimitSqlStr(SNum, "SNum", "S.BranchId", UserId) + @"" + GetLimitSqlStr(BNum, "BNum", "S.BtypeId", UserId) + @"" + GetLimitSqlStr(PNum, "PNum", "S.PtypeId", UserId) + @"
                                                    WHERE   s.[date] >='" + EscapeSqlValue(BeginDate) + @"' AND s.[date] <=   '" + EscapeSqlValue(EndDate) + @"'  
                                                                    AND s.Redold = 'F' AND s.vchtype IN (11,12,24,45,100,222,224) 
                                                                    AND (  s.Vchtype NOT IN (222, 224)  OR usedtype = '1' ) 
                                                                    AND s.BtypeId LIKE '" + EscapeSqlValue(BTypeID_) + @"%' 
                                                                    AND s.PtypeId LIKE '" + EscapeSqlValue(PTypeID_) + @"%' 
                                                                    AND s.EtypeId LIKE '" + EscapeSqlValue(ETypeID) + @"%' 
                                                                    " + this.StrConverToWhereLikes("S.BranchId", STypeID_) + @"
                                                    GROUP BY SubString(S.Ktypeid,1,len('" + EscapeSqlValue(KTypeID_) + "')+" + j + @")  
                                            )kk ON kk.KtypeID=stock.TypeID  
                            WHERE  ((stock.typeid = '" + EscapeSqlValue(KTypeID_) + "' AND   stock.sonnum = 0 ) OR stock.parid = '" + EscapeSqlValue(KTypeID_) + @"') 
                                    AND (stock.typeid  NOT LIKE '99999%') " + strwhere + orderStr;

            return DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(strSql);
        }
        /// <summary>
        /// The steps match GetReceivableListfz but use a different account id, and the sign of the
        /// opening total is flipped before the detail call.
        /// </summary>
        public override DataTable GetPayableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {
            Dictionary<string, object> prameterlist = new Dictionary<string, object>();
            prameterlist.Add("szSelect", "Btype");
            prameterlist.Add("szAtypeid", "0000200001");
            prameterlist.Add("szPtypeid", "");
            prameterlist.Add("szBtypeid", BTypeID_);
            prameterlist.Add("szEtypeid", "");
            prameterlist.Add("szKtypeid", "");
            prameterlist.Add("Enddate", starttime);
            prameterlist.Add("dQty", "");
            prameterlist.Add("dTotal", "");
            prameterlist.Add("BranchId", STypeID_);
            prameterlist.Add("OperatorId", "00000");
            prameterlist.Add("IsStop", 0);
            prameterlist.Add("includeYS", 0);
            prameterlist.Add("includeYF", 0);
            prameterlist.Add("ViewAllStock", 0);
            dtTotal = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal, prameterlist).Copy();
            // The first cell of the opening total has its sign flipped. It
            // is stored back as a string. It goes through a decimal, and a null cell is left as it is.
            if (dtTotal != null && dtTotal.Rows.Count > 0 && dtTotal.Rows[0][0] != DBNull.Value)
            {

                // Convert.ToDecimal accepts the cell as a number or as invariant-culture text. For
                // example, a cell of "1500.5" becomes -1500.5, stored back as "-1500.5". A cell
                // that cannot be converted throws before the detail query runs.
                decimal myTotal = (-Convert.ToDecimal(dtTotal.Rows[0][0], CultureInfo.InvariantCulture));
                dtTotal.Rows[0][0] = myTotal.ToString(CultureInfo.InvariantCulture);
            }


            Dictionary<string, object> prameterlist1 = new Dictionary<string, object>();

            prameterlist1.Add("cMode", "BK");
            prameterlist1.Add("szAtypeId", "0000200001");
            prameterlist1.Add("szPtypeId", "");
            prameterlist1.Add("szBtypeId", BTypeID_);
            prameterlist1.Add("szEtypeId", "");
            prameterlist1.Add("szKtypeId", "");
            prameterlist1.Add("szPeriod", "");
            prameterlist1.Add("szBeginData", starttime);
            prameterlist1.Add("szEndData", endtime);
            prameterlist1.Add("ifjs", "0");
            prameterlist1.Add("ifstop", "");
            prameterlist1.Add("ifdraft", "");
            prameterlist1.Add("ifpost", "");
            prameterlist1.Add("SaleTraitname", "");
            prameterlist1.Add("deptid", "");
            prameterlist1.Add("CustType", "");
            prameterlist1.Add("Branchid", STypeID_);
            prameterlist1.Add("OperatorId", "00000");
            prameterlist1.Add("IncludeYSYF", "1");
            prameterlist1.Add("attrib", "-1");
            prameterlist1.Add("attribTypeid", "-1");
            prameterlist1.Add("showDetail", "0");
            prameterlist1.Add("IncludeOAP", "");
            prameterlist1.Add("AtypeIDRecList", "");
            prameterlist1.Add("ViewAllStock", "7276192");
            DataTable dt = new DataTable();
            dt = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erpfz("FZMXZBGetAllList_CS", dt, prameterlist1);
            // The same "B" first-cell check as in the receivable list applies, giving a
            // column-less empty table.
            if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "B")
            {
                dt = new DataTable();
            }
            return dt;
        }

        /// <summary>
        /// Doubles every single quote so that the value stays inside the '...' literals it is
        /// concatenated into. For example, a'b becomes a''b. Null is returned as null, and string
        /// concatenation then adds nothing.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
