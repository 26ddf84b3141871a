/*
 * Builds and runs SQL for two purchase reports: goods totals under one product-type tree node, and
 * supplier totals under one business-unit tree node. Each method calls GetUserPower first, then
 * concatenates filter text into a query. In that query, summed purchase lines are left-joined onto
 * the node's direct children, so children with no purchases still appear with zero values. Quoted
 * literals pass through EscapeSql, and GetLimitSqlStr text is inserted after the tables it names.
 * The goods report also returns grand totals through its ref parameters and returns one page of
 * rows.
 */
using System.Collections.Generic;
using System.Data;
using DBUtility.DBManager;
using Model.JsonClass;
namespace DBUtility.PhoneInterface
{
   internal partial class FZNetII66:BasePhoneInterface
    {
       /// <summary>
       ///采购统计 Procurement goods statistics
       /// </summary>
       /// <param name="json">查询条件</param>
       /// <param name="SumQty">数量合计</param>
       /// <param name="SumTotal">金额合计</param>
       /// <returns>查询数据</returns>
       public override DataTable GetProcurementGoodsStat(GetProcurementGoodsStatObject json,ref string SumQty, ref string SumTotal)
        {
            // Runs before any SQL is built, since GetLimitSqlStr is called with PNum, SNum and
            // KNum further down.
            GetUserPower(json.DbName, json.LoginID);
          
            string OrderBy = "";
            // Values "1" to "6" sort descending or ascending by Qty, Total or price. Any other
            // value leaves OrderBy empty, so no ORDER BY clause is added to the paged query.
            switch (json.SortID)
            {
                case "1":
                    OrderBy = " ORDER BY Qty DESC";
                    break;
                case "2":
                    OrderBy = " ORDER BY Qty  ASC";
                    break;
                case "3":
                    OrderBy = " ORDER BY Total DESC";
                    break;
                case "4":
                    OrderBy = " ORDER BY Total  ASC";
                    break;
                case "5":
                    OrderBy = " ORDER BY price DESC";
                    break;
                case "6":
                    OrderBy = " ORDER BY price  ASC";
                    break;
            }
            // Where_json filters the raw BuyBillData lines before grouping. Where filters the
            // grouped result afterwards, so NotZero drops child types whose summed qty is zero,
            // including types with no purchases, because ISNULL turns those into 0.
            var Where_json = " and Date>='" + EscapeSql(json.BeginDate) + "' and date<='" + EscapeSql(json.EndDate) + "'";
            var Where = "where 1=1";
           if(json.NotZero=="1")
            {
                Where += " And qty<>0 ";
            }

            if (!string.IsNullOrEmpty(json.DTypeID_))
            {
                Where_json += " and Dtypeid='" + EscapeSql(json.DTypeID_) + "'";
            }
            Where_json += StrConverToWhereLikes("ETypeID", json.ETypeID_);
            Where_json += StrConverToWhereLikes("BTypeID", json.BTypeID_);
            Where_json += StrConverToWhereLikes("Ktypeid", json.KTypeID_);
            Where_json += StrConverToWhereLikes("BranchId", json.STypeID_);
            var j = 0;
            // j is the length of the child-level ID, assuming each tree level adds 5 characters.
            // For example, PTypeID_ "0000100002" (10 characters) gives j = 15, so every purchase
            // line's PtypeId is cut to 15 characters and deeper descendants roll up into their
            // child node. An empty ID is rewritten to "00000" so the parid filter below targets
            // the top level.
            if (json.PTypeID_ == "00000" || string.IsNullOrEmpty(json.PTypeID_))
            {
                j = 5;
                json.PTypeID_ = "00000";
            }
            else
            {
                j = json.PTypeID_.Length + 5;
            }
            // Only rows with Draft '2' and Vchtype 34 or 6 are summed. Price is total divided by
            // qty, or 0 when qty sums to zero, which avoids division by zero. The outer WHERE
            // keeps the node's children, or the node itself when SonNum is 0, and excludes
            // StockType '3' and deleted types.
            var tmpSql = @"SELECT  CAST( ISNULL(sumqty,0)  AS DECIMAL(18,8)) Qty,CAST(ISNULL(sumtotal,0)  AS DECIMAL(18,8)) Total,
                                                        CAST(ISNULL(price,0)  AS DECIMAL(18,8)) price,Ptype.TypeID,ParID,Ptype.FullName,Ptype.SonNum,Ptype.UserCode 
                                                FROM Ptype
                                                    " + GetLimitSqlStr(PNum, "PNum", "Ptype.typeid", json.LoginID) + @"
                                                    LEFT  JOIN (
	                                                        SELECT SUBSTRING(PtypeId,1,"+ j +@") PtypeId,SUM(Qty) sumqty,SUM(Tax_total) sumtotal,
	                                                                CASE WHEN SUM(Qty)<>0 THEN SUM(Tax_total)/SUM(Qty) ELSE 0 END price  
                                                            FROM (
		                                                                SELECT Qty,Tax_price,Tax_total,PtypeId 
                                                                        FROM BuyBillData
                                                                         " + GetLimitSqlStr(SNum, "SNum", "BranchId", json.LoginID) + GetLimitSqlStr(KNum, "KNum", "Ktypeid", json.LoginID) + @"
                                                                        WHERE  Draft='2' AND Vchtype in('34','6') 
                                                                            "+
	                                                                            Where_json +@"
	                                                        ) t  GROUP BY SUBSTRING(PtypeId,1,"+j+@")
                                                    ) t ON  t.PtypeId=dbo.Ptype.TypeID
                                                WHERE  Ptype.StockType != '3'  and   Ptype.DELETED='0' and 
                                                        (Ptype.parid='" + EscapeSql(json.PTypeID_) + "' OR (Ptype.TypeID='" + EscapeSql(json.PTypeID_) + "' AND Ptype.sonnum=0)) ";

            // The empty table is replaced by the totals query result on the next statement.
            DataTable table = new DataTable();
            //计算合计
            table = SQLDBManger.getDbHelper(json.DbName).QueryTable("SELECT ISNULL(SUM(qty) ,0) sumqty,ISNULL(SUM(Total),0) sumtotal FROM (" + tmpSql + ") z");
            //返回给客户端当前查询的总合计
            SumQty = table.Rows[0]["sumqty"].ToString();
            // Rows[0] exists because an aggregate with no GROUP BY returns exactly one row. The
            // totals query wraps tmpSql without Where, so the NotZero filter does not change them.
            SumTotal = table.Rows[0]["sumtotal"].ToString();
            // Paging options for Sql_table: the start index is parsed from CountNub, and int.Parse
            // throws on null or non-numeric text. The page length is fixed at 50.
            var dic = new Dictionary<string, object>
                {
                    {"isNeedPaging",true},
                    {"startIndex",int.Parse(json.CountNub)},
                    {"pageLength",50}
                };
            // Where and OrderBy apply to the wrapped query, which is why the inner query can
            // reference the columns Qty, Total and price.
            return SQLDBManger.getDbHelper(json.DbName).Sql_table("select * from (" + tmpSql + ") t2 " + Where + OrderBy, dic);
        }

       /// <summary>
       /// 采购统计供应商统计  Procurement suppliers statistics 
       /// </summary>
       /// <param name="DbName"></param>
       /// <param name="STypeID_"></param>
       /// <param name="BeginDate"></param>
       /// <param name="EndDate"></param>
       /// <param name="KTypeID_"></param>
       /// <param name="PTypeID_"></param>
       /// <param name="ETypeID"></param>
       /// <param name="BTypeID_"></param>
       /// <param name="DTypeID_">部门</param>
       /// <returns>返回数据表</returns>
       public override DataTable GetProcurementSupplierStat(string DbName, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_,
          string ETypeID, string BTypeID_, string DTypeID_, int j, string UserId)
       {
           // Runs before the SQL is built, which calls GetLimitSqlStr with BNum, PNum, SNum and
           // KNum.
           GetUserPower(DbName, UserId);
           //当单位类型为00000时不截取
           j = BTypeID_ == "00000" ? 0 : j;
           // Supplier IDs are cut to len(BTypeID_) + j characters and grouped. For example,
           // BTypeID_ "00003" with j = 5 keeps 10 characters. Lines count only for vchtype 6, 7 or
           // 34 with RedOld 'F' and Draft '2' inside the date range. PTypeID_ and ETypeID are
           // prefix LIKE matches, so empty values match every row, and the department filter is
           // added only when DTypeID_ is given. NULLIF guards the price division. The outer WHERE
           // keeps the node's children, or the node itself when it has no children, and excludes
           // usertype 0, 1, 6 and 7.
           string strSql = @"SELECT BT.TypeID AS BTypeID_,BT.ParID as ParID,BT.Sonnum as Sonnum,
                                             BT.UserCode as BTypeCode,BT.FullName as BTypeName,'' as Unit,
                                             ISNULL(B.Qty,0) Qty,ISNULL(B.Price,0)  Price,ISNULL(B.Total,0)  Total 
                                       FROM BType BT
                                                " + GetLimitSqlStr(BNum, "BNum", "BT.typeId", UserId) + @" 
                                                LEFT JOIN ( 
                                                     SELECT SubString(B.bTypeID,1,len('" + EscapeSql(BTypeID_) + "')+"+j+@") as BTypeID,'' as Unit1,Sum(B.Qty) as Qty,
                                                            CASE WHEN SUM(B.QTY)<>0 Then IsNull(Sum(B.Total)/nullif(Sum(B.Qty),0),'0') Else '0' End as Price,Sum(B.Total) as Total
                                                     FROM Dlyndx A  
                                                                INNER JOIN dlydata B ON  A.Vchcode=B.Vchcode
                                                                INNER JOIN PType P  ON B.PTypeID=P.TypeID AND P.Deleted='0' 
                                                                " + GetLimitSqlStr(BNum, "BNum", "b.bTypeID", UserId) + GetLimitSqlStr(PNum, "PNum", "P.typeId", UserId)
                                                                  + GetLimitSqlStr(SNum, "SNum", "B.BranchId", UserId) + GetLimitSqlStr(KNum, "KNum", "B.KTypeID", UserId) + @"
                                                  WHERE   A.vchtype IN ('6','7','34')  AND A.RedOld='F' AND A.Draft='2' 
                                                        AND A.Date>='" + EscapeSql(BeginDate) + @"'
                                                        AND A.Date<='" + EscapeSql(EndDate) + @"'  
                                                        AND P.TypeID LIKE  '" + EscapeSql(PTypeID_) + @"%'  
                                                        AND A.ETypeID LIKE '" + EscapeSql(ETypeID) + @"%'
                                                        " + StrConverToWhereLikes("B.BranchID", STypeID_) + StrConverToWhereLikes("B.KTypeID", KTypeID_)
                                                          + (string.IsNullOrEmpty(DTypeID_) ? "" : " AND A.DTypeID LIKE '" + EscapeSql(DTypeID_) + "%'") + @"
                                                Group By SubString(B.bTypeID,1,len('" + EscapeSql(BTypeID_) + "')+"+j+@")   
                                       ) B On BT.TypeID=SubString(B.BTypeID,1,len('" + EscapeSql(BTypeID_) + "')+" + j + @") 
                                    WHERE  (BT.ParID ='" + EscapeSql(BTypeID_) + "' Or (BT.TypeID='" + EscapeSql(BTypeID_) + @"'  and BT.Sonnum='0')) and bt.usertype!='1' 
                                        AND bt.usertype!='0' and bt.usertype!='6' and bt.usertype!='7' ";

           // Returns every matching row, with no paging and no grand totals, unlike the goods
           // report.
           return SQLDBManger.getDbHelper(DbName).QueryTable(strSql);
       }

       /// <summary>
       /// Doubles single quotes so a value stays inside its '...' literal. Null returns null, which
       /// C# string concatenation treats as empty text, so a null date becomes ''.
       /// </summary>
       private static string EscapeSql(string value)
       {
           return value == null ? null : value.Replace("'", "''");
       }

    }
}
