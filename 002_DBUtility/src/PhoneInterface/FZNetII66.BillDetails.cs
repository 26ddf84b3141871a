/*
 * Builds SQL text for bill detail lines, linked-bill lists, branch price history and a price-type
 * order check, and runs each one on the database helper that SQLDBManger.getDbHelper returns for
 * the request's DbName. GetBillReportOfBillBody picks an inner detail query by Business. It then
 * wraps that query in an outer query that adds operator, product, barcode, unit, size, color and
 * gift-flag columns, except for money-type bills, which return early. GetBillJointSearchOfBillList
 * unions notice, order and other bill headers that are linked up or down from one bill, then
 * filters them by date and fetches one page of the result. Request values reach the SQL text only
 * after passing through SqlText. The methods share no state and need no call order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DBUtility.DBManager;
using Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66:BasePhoneInterface
    {
/// <summary>
/// 根据标识查询单据细表 
/// </summary>
        public override DataTable GetBillReportOfBillBody(ReqJsonGetBillReportOfBillBody json)
        {
            // BillType values whose details come from MoneyBillA account rows instead of goods
            // detail tables. Only the AccountBill/DraftBill branch checks this list.
            List<string> List = new List<string>
                 {
                     "CollectionBill", "PayBill", "MoneyBill", "CashBill", "Voucher", "FixedAssetsBuy",
                     "FixedAssetsSell"
                   };//资金类类型

            // The helper is obtained before the switch so that the money-type early return and the
            // wrapped query both run on the same database.
            DbHelperSQL help = SQLDBManger.getDbHelper(json.DbName);

            string sqlstr = "";

            switch (json.Business)
            {
                case "NoticeBill"://发货通知单
                    // Notice lines list themselves as the source notice. PassQty is Qty when
                    // Qty-ToQty is negative and ToQty otherwise: Qty 5 and ToQty 7 give -2, so 5.
                    // Qty 10 and ToQty 4 give 4. PassTotal is |Price*ToQty|.
                    sqlstr =
                       @"SELECT  '' FirstATypeName,a.BranchId, a.Vchcode BillID,a.DlyOrder DetailID,
                                            a.OrdVchcode SourceOrderBillID,a.OrdDlyorder SourceOrderDlyOrder,a.Vchcode SourceNoticeBillID,a.DlyOrder SourceNoticeDlyOrder,
                                            '' UsedType,a.OpID,a.PTypeID,bdtil.ColorID,bdtil.SizeID,
                                            ABS(bdtil.Qty)  UnitQty, CASE WHEN bdtil.qty-bdtil.ToQty < 0 THEN bdtil.qty ELSE bdtil.ToQty END PassQty,
                                            a.RetailPrice,ABS(a.Price) Price,ABS(a.Discount/100) Discount,ABS(a.DiscountPrice)  DiscountPrice,bdtil.BargainTotal DiscountTotal,
                                            ABS(bdtil.total) Total,ABS(a.Price*bdtil.ToQty) PassTotal,a.VipDiscount,bdtil.[Convert] PreferentialTotal,bdtil.BargainTotal,a.Comment
                                        FROM DlyNtf a INNER JOIN dbo.DlyNtfDetail bdtil ON bdtil.DlyOrder = a.DlyOrder 
                                        Where a.Vchcode='"+SqlText(json.BillID)+"'";
                    break;

                case "CheckBill"://验退单,商业零售变价验证单
                    // For vchtype 230, Qty and total keep their sign, and every other type uses
                    // absolute values. DiscountPrice is recomputed when Discount is not 100 but
                    // the stored discount price equals Price, for example Price 50 and Discount 80
                    // give 50*80/100 = 40. Derived table N holds the lines of the bill named by
                    // SendBill.OgnVchCode, matched on phrows, color and size. None of its columns
                    // are selected, so it only changes which rows the join yields.
                    sqlstr =
                        @"SELECT  '' FirstATypeName,a.BranchId, a.Vchcode BillID,a.DlyOrder DetailID,
                                            a.OrdVchcode SourceOrderBillID,a.OrdDlyorder SourceOrderDlyOrder,a.NtfVchcode SourceNoticeBillID,a.NtfDlyOrder SourceNoticeDlyOrder,
                                            '' UsedType,a.OpID,a.PTypeID,bdtil.ColorID,bdtil.SizeID,CASE WHEN a.vchtype IN (230) THEN bdtil.Qty ELSE  ABS(bdtil.Qty) END UnitQty,0 PassQty,
                                            CASE WHEN a.Discount<>100 AND ABS(a.DiscountPrice)=ABS(a.Price) THEN ABS(a.Price)*ABS(a.Discount/100)  ELSE ABS(a.DiscountPrice)  END DiscountPrice,--管家婆变价验收单二级表 折扣价 写的有问题
                                            a.RetailPrice,ABS(a.Price) Price,ABS(a.Discount/100) Discount,bdtil.DiscountTotal,
                                            CASE WHEN a.vchtype IN (230) THEN bdtil.total ELSE ABS(bdtil.total) END Total,0 PassTotal,a.VipDiscount,bdtil.[Convert] PreferentialTotal,bdtil.BargainTotal,a.Comment
                                        FROM dbo.SendBillData a INNER JOIN dbo.SendBillDataDetail bdtil ON bdtil.DlyOrder = a.DlyOrder AND a.Vchcode = bdtil.Vchcode
                                            LEFT JOIN ( SELECT b1.dlyorder,b1.phrows,l1.colorid, l1.sizeid,l1.qty
                                                        FROM  SendBillData b1 , SendBillDataDetail l1
                                                        WHERE
                                                            b1.vchcode = l1.vchcode   AND b1.dlyorder = l1.dlyorder
                                                            AND b1.Vchcode=(SELECT OgnVchCode FROM dbo.SendBill WHERE Vchcode='" + SqlText(json.BillID) + @"')
                                                        ) N ON N.phrows = a.phrows
                                                                AND N.colorid =bdtil.colorid
                                                                AND N.sizeid = bdtil.sizeid
	                                    Where  a.Vchcode='" + SqlText(json.BillID) + "'";
                    break;

                case "AccountBill"://红冲单
                case "DraftBill"://变价单
                    // Extra filter text appended to the shared AccountBill/DraftBill query. It
                    // stays empty unless BillType is SameMove, which limits rows to an empty
                    // Usedtype.
                    string a = "";
                    if (json.BillType == "SameMove")
                    {
                        a = " and a.Usedtype=''";
                    }
                    // DlyOrder values above 99999999 lose their first two characters: 1234567890
                    // becomes '34567890' and then 34567890. The trimmed value is also the DetailID
                    // that the outer gift-flag join and the ORDER BY use. For vchtype 12 or 100,
                    // Usedtype comes from the sign of Qty (positive gives 1, otherwise 2) instead
                    // of the stored column.
                    sqlstr =
                         @" SELECT   '' FirstATypeName,a.BranchId,a.Vchcode BillID,CASE WHEN a.DlyOrder>99999999 THEN CAST(SUBSTRING(CAST(a.DlyOrder AS VARCHAR(20)),3,LEN(a.DlyOrder))AS INT) ELSE a.DlyOrder END DetailID,
                                                a.OrdVchcode SourceOrderBillID,a.OrdDlyorder SourceOrderDlyOrder,
		                                        a.NtfVchcode SourceNoticeBillID,a.NtfDlyOrder SourceNoticeDlyOrder,
                                                CASE WHEN a.Vchtype IN (12,100)  THEN  CASE WHEN a.Qty>0 THEN 1 ELSE 2 END  ELSE  a.Usedtype END Usedtype,
		                                        a.OpID,a.PTypeID,bdtil.ColorID,bdtil.SizeID,
		                                        ABS(bdtil.Qty) UnitQty,0 PassQty,a.RetailPrice,ABS(a.Price) Price,ABS(a.Discount/100) Discount,ABS(a.DiscountPrice)  DiscountPrice, ABS(bdtil.DiscountTotal) DiscountTotal,
		                                        ABS(bdtil.total) Total,0 PassTotal,a.VipDiscount,ABS(bdtil.[Convert]) PreferentialTotal,ABS(bdtil.BargainTotal) BargainTotal,a.Comment
	                                    FROM  Allbilldata a INNER JOIN AllBillDatadetail bdtil ON bdtil.DlyOrder = a.DlyOrder AND a.Vchcode=bdtil.Vchcode
                                        Where 1=1  AND  a.Vchcode='" + SqlText(json.BillID) + "' "+a;
                    // Money-type bills replace the goods query completely. Their columns already
                    // include names, units and the other fields that the outer query would add,
                    // mostly as empty strings.
                    if (List.Contains(json.BillType))
                    {
                        // FirstATypeName looks up the account whose typeid is the first five
                        // characters of atypeid in the same branch. PTypeName joins the account
                        // name with the btype name, or with '' when no btype matches. Only
                        // UsedType=1 rows are returned.
                        sqlstr = @"SELECT a.Vchcode BillID,a.dlyorder DetailID,'' SourceOrderBillID,'' SourceOrderDlyOrder,'' SourceNoticeBillID,'' SourceNoticeDlyOrder,
	                                        0 DetailType,a.UsedType,'' OpID,'' OpName, ( SELECT fullname FROM  atype WHERE branchid = a.branchid AND typeid = LEFT(a.atypeid, 5)) AS FirstATypeName,
	                                        a.AtypeId PTypeID,at.UserCode PTypeCode,at.fullname + '-' + ISNULL(b.fullname, '') PTypeName,'' Standard,'' Type,'' Area,
	                                        '' ColorID,'' ColorName,'' SizeID,'' SizeName,'' BarCode,'' UnitID,'' UnitNum,'' UnitRate,'' UnitName,'' UnitQty,'' PassQty,'' RetailPrice,'' Price,
	                                        '' Discount,'' DiscountPrice, ABS(a.total) AS Total,'' PassTotal, ABS(a.Total) DiscountTotal,100 VipDiscount,0 VipPreferentialTotal,0 PreferentialTotal,
	                                         ABS(a.Total) BargainTotal,a.Comment
                                        FROM
                                            MoneyBillA a
                                            JOIN Atype at ON a.atypeid = at.typeid AND a.BranchId = at.BranchID
                                            LEFT JOIN btype b ON b.typeid = a.BtypeId
                                        WHERE
                                            a.Vchcode='" + SqlText(json.BillID) + "' AND a.UsedType=1";
                        // Returns here so that the MoneyBillA result is not wrapped by the outer
                        // query, whose joins expect goods columns such as OpID and ColorID.
                        return help.Query(sqlstr).Tables[0];
                    }
                    break;

                case "OrderBill"://订货单

                    // Order lines have no upstream bill, so all source IDs are empty. UnitQty is
                    // cast to DECIMAL(20,8) and then to text, so 3 is returned as the string
                    // '3.00000000' rather than a number.
                    sqlstr =
                         @" SELECT    
	                                        '' FirstATypeName,a.BranchId, a.Vchcode BillID,a.DlyOrder DetailID,'' SourceOrderBillID,'' SourceOrderDlyOrder,'' SourceNoticeBillID,'' SourceNoticeDlyOrder,
	                                        '' UsedType,a.OpID,a.PTypeID,bdtil.ColorID,bdtil.SizeID,
	                                        CAST(CAST(ABS(bdtil.Qty) AS DECIMAL(20, 8)) AS VARCHAR(2000)) UnitQty,
	                                        CASE WHEN bdtil.qty-bdtil.ToQty < 0 THEN bdtil.qty ELSE bdtil.ToQty END PassQty,
	                                        a.RetailPrice,ABS(a.Price) Price,ABS(a.Discount/100) Discount,ABS(a.DiscountPrice)  DiscountPrice,ABS(bdtil.DiscountTotal) DiscountTotal,
	                                        ABS(bdtil.total) Total,ABS(a.Price*bdtil.ToQty) PassTotal,
	                                        a.VipDiscount,ABS(bdtil.[Convert]) PreferentialTotal,ABS(bdtil.BargainTotal) BargainTotal,a.Comment
                                        FROM BakDlyOrder a INNER JOIN BakDlyOrderDetail bdtil ON bdtil.DlyOrder = a.DlyOrder AND a.Vchcode=bdtil.Vchcode
                                        Where a.Vchcode='" + SqlText(json.BillID) + "'";
                    break;
            }

            // Wraps whichever inner query the switch built as derived table T and fills lookup
            // columns with ISNULL defaults ('' for names, 1 for UnitNum and UnitRate). The unit
            // join takes only the row marked IsDefault='1'. DetailType comes from Ptypestate in
            // whichever of the three bill-data tables has a row with the same Vchcode and
            // DlyOrder, and it is 0 when none matches. DISTINCT collapses identical rows that the
            // joins can repeat, and rows are sorted by DetailID.
            sqlstr =
                $@"SELECT DISTINCT ISNULL(T1.Ptypestate,0) DetailType,ISNULL(Op.OperName,'') OpName,ISNULL(pb.FullBarCode,'') BarCode,
	                            ISNULL(pt.UserCode,'') PTypeCode,ISNULL(pt.FullName,'') PTypeName,ISNULL(pt.Standard,'') Standard,ISNULL(pt.Type,'') Type,ISNULL(pt.Area,'') Area,
	                            ISNULL(wp.UnitID_,'') UnitID,ISNULL(wp.UnitNum,1) UnitNum, ISNULL(wp.UnitName,'') UnitName,ISNULL(wp.UnitRate,1) UnitRate,ISNULL(si.Name,'') SizeName,ISNULL(co.Name,'') ColorName,
                            T.* FROM 
                            ({sqlstr}) T
                            LEFT JOIN OperationInfo Op ON op.BranchID=t.BranchId AND op.OpID=t.OpID
                            LEFT JOIN Ptype pt ON pt.TypeID=t.PtypeId
                            LEFT JOIN Size si ON si.SizeId=t.SizeID
                            LEFT JOIN PtypeBar pb ON pb.PtypeID=t.PtypeId AND pb.ColorID=t.ColorID AND pb.SizeID=t.SizeID
                            LEFT JOIN Belrator_PTypeUnits wp ON wp.PTypeID_=t.PtypeId And wp.IsDefault='1'
                            LEFT JOIN Color co ON co.ColorID=t.ColorID
                            LEFT JOIN ( SELECT Vchcode,DlyOrder,Ptypestate FROM dbo.RetailBillData --赠品标识查询
	                                                UNION ALL
	                                              SELECT Vchcode,DlyOrder,Ptypestate FROM dbo.SaleBillData
                                                    UNION ALL
						                                          SELECT Vchcode,DlyOrder,Ptypestate FROM dbo.SendBillData
                                            ) T1  ON T1.Vchcode='{SqlText(json.BillID)}' AND T.BillID=T1.Vchcode AND T1.DlyOrder=t.DetailID
                        ORDER BY T.DetailID";

            // Returns the first table of the result set. Column names come from the aliases in the
            // inner and outer queries.
            return help.Query(sqlstr).Tables[0];
        }

        /// <summary>
        /// 单据联查 通知单
        /// </summary>
        public override DataTable GetBillJointSearchOfBillList(ReqJsonGetBillJointSearchOfBillList json)
        {
            // Filter text reused in all three union branches. "Up" finds the source bill itself by
            // its own Vchcode and VchType. Any other QueryType finds bills whose OgnVchCode and
            // SourceVchType point back to the current bill.
            string sourceBill = string.Empty;
            string sqlStr11 = "";
            if (json.QueryType == "Up")
            {
                sourceBill = "  and Vchcode='" + SqlText(json.SourceBillID) + "'  and  VchType='" + SqlText(json.SourceBillType) + "'";
            }
            else
            {
                sourceBill = "  and OgnVchCode='" + SqlText(json.BillID) + "'  and  SourceVchType='" + SqlText(json.BillType) + "'";
                // For BillType 236 or 235 looking downward, the DlyNdx branch uses this wider
                // condition instead of sourceBill. It matches the direct children, and also any
                // row whose origin resolves to BillID. For vchtype 230 that origin is the vchcode
                // of the sendbill row whose dlyvchcode equals the DlyNdx row's vchcode, and for
                // other types it is ognvchcode.
                if (json.BillType == "236" || json.BillType == "235")
                {//获取验退单上游发货通知单
                    // This text names DlyNdx.vchcode, so it is placed only in the branch that
                    // selects FROM DlyNdx; the notice and order branches keep using sourceBill.
                    sqlStr11 = @" and ((OgnVchCode='" + SqlText(json.BillID) + "'  and  SourceVchType='" + SqlText(json.BillType) + @"') OR 
                                     case vchtype when 230 then(select top 1 cast(vchcode as varchar(50)) from sendbill m where m.dlyvchcode = DlyNdx.vchcode)
                                        else ognvchcode END = '" + SqlText(json.BillID) + "') ";
                }
                
            }

            // Notice OrderState is 2 when any DlyNdx row with Redold='F' names the notice in
            // OgnVchCode (cast to BIGINT), and 1 otherwise. Order OrderState is 1 while IsOver=0.
            // Other bills always report 2. CheckState for vchtype 230 is 2 when Draft=2 and 1
            // otherwise. For other types it is 1 when Draft=4 and 2 otherwise. AccountState is 1
            // only when Draft=2. AuditState is '0' with no AuditingBill row, '1' when IfAudit=0,
            // and '2' otherwise. The date range applies after the union and includes both ends.
            string sqlStr = $@"
                            SELECT t.*,
                                  ISNULL(br.FullName,'') STypeName,ISNULL(br.UserCode,'') STypeCode,
                                  ISNULL(bt.FullName,'') BTypeName,ISNULL(bt.UserCode,'') BTypeCode,
                                  ISNULL(st.FullName,'') KTypeName,ISNULL(st.UserCode,'') KTypeCode,
                                  ISNULL(dp.FullName,'') DTypeName,ISNULL(dp.UserCode,'') DTypeCode,
                                  ISNULL(el.FullName,'') ETypeName,ISNULL(el.UserCode,'') ETypeCode,
                                  ISNULL(el2.FullName,'') GraspUserName,
                                  wbg.BillName BillName,wbg.BillType BillType,
                                  CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END  AuditState
                            FROM (
	                                    --通知单
	                                        SELECT NtfHead.Vchcode BillID,VchType BillTypeID,Number BillCode,Date BillDate,ToDate ArriveDate,
	                                            InputNo GraspUserID,BranchId STypeID,BtypeID,KtypeID,DtypeID,EtypeId,Qty BillQty,ISNULL(BillTotal,0) BillTotal,'' CheckState,
                                                Summary Explain,Comment,1 AccountState,CASE WHEN dly.SOURCEBILLID IS NOT NULL THEN 2 ELSE 1 END OrderState
	                                        FROM dbo.DlyNdxNtf NtfHead
	                                        LEFT JOIN (SELECT SUM(Tax_Total) BillTotal,Vchcode BillID FROM DlyNtf GROUP BY Vchcode )T ON t.BillID=NtfHead.Vchcode
                                            LEFT JOIN (SELECT DISTINCT CAST(OgnVchCode AS BIGINT) SourceBillID From DlyNdx WHERE Redold='F') dly on dly.SourceBillID = NtfHead.VchCode
                                            WHERE 1=1 {sourceBill}
	                                    UNION ALL --订单
	                                        SELECT OrderHead.Vchcode BillID,VchType BillTypeID,Number BillCode,Date BillDate,ToDate ArriveDate,
	                                            InputNo GraspUserID,BranchId STypeID,BtypeID,KtypeID,DtypeID,EtypeId,Qty BillQty,ISNULL(BillTotal,0) BillTotal,'' CheckState,
                                                Summary Explain,Comment,1 AccountState,case when IsOver=0 then 1 else 2 end OrderState
	                                        FROM  DlyNdxOrder OrderHead
	                                        LEFT JOIN (SELECT SUM(Tax_Total) BillTotal,Vchcode BillID FROM dbo.BakDlyOrder GROUP BY Vchcode )T ON t.BillID=OrderHead.Vchcode
                                            WHERE 1=1 {sourceBill}
	                                    UNION ALL --其他
	                                        SELECT Vchcode BillID,VchType BillTypeID,Number BillCode,Date BillDate,'' ArriveDate,
	                                            InputNo GraspUserID,BranchId STypeID,BtypeID,KtypeID,DtypeID,EtypeId,Qty BillQty,Total BillTotal,CASE WHEN VchType=230 THEN CASE WHEN Draft=2 THEN 2 ELSE 1 END  ELSE CASE WHEN Draft=4 THEN 1 ELSE 2 END  END   CheckState,Summary Explain,Comment,
                                                CASE WHEN Draft=2 THEN 1 ELSE 0 END AccountState,2 OrderState
	                                        FROM  DlyNdx
                                            WHERE  Redold = 'F' {(((json.BillType == "236" || json.BillType == "235") && json.QueryType != "Up")  ? sqlStr11 : sourceBill) }
                                 ) T
                                LEFT JOIN Branch br ON br.BranchID=t.STypeID
                                LEFT JOIN Btype bt ON bt.TypeId=t.BtypeID
                                LEFT JOIN Stock st ON st.TypeId=t.KtypeID
                                LEFT JOIN Department dp ON dp.TypeId=t.DtypeID
                                LEFT JOIN Employee el ON el.TypeId=t.EtypeId
                                LEFT JOIN Employee el2 ON el2.TypeId=t.GraspUserID
                                LEFT JOIN Belrator_BillNameGrasp wbg on wbg.BillTypeID=T.BillTypeID
                                LEFT JOIN AuditingBill ab on ab.VchCode=T.BillID 
                            WHERE T.BillDate>='{ SqlText(json.BeginDate)}'  and T.BillDate<='{ SqlText(json.EndDate)}'";
            // Sql_table reads these keys to page the query instead of returning every row.
            var parameters = new Dictionary<string, object>();
            parameters["isNeedPaging"] = true; //表示走分页
            // CountNub is converted with Convert.ToInt32, so it must hold a value that converts to
            // an integer.
            parameters["startIndex"] = Convert.ToInt32(json.CountNub); //表示取第几页的数据
            // The page size is fixed at 50 rows and the request cannot change it.
            parameters["pageLength"] = 50; //表示每页的数据行数

            return SQLDBManger.getDbHelper(json.DbName).Sql_table(sqlStr, parameters);
        }

        /// <summary>
        /// Returns the send date, price and discount history for one product in one branch,
        /// skipping rows with an empty SendDate. UnitID is the product's default unit, or '' when
        /// the product has none.
        /// </summary>
        public override DataTable GetBranchPriceTrack(ReqJsonGetBranchPriceTrack json)
        {
            string sqlStr =
                @"SELECT SendDate,SendPrice,SendDiscount,ISNULL(t.UnitID_,'') UnitID FROM PriceTrace 
                                       LEFT JOIN (SELECT PTypeID_,UnitID_ FROM dbo.Belrator_PTypeUnits WHERE IsDefault='1') T ON T.PTypeID_=PriceTrace.Ptypeid
                                        WHERE BranchID='" + SqlText(json.BranchID) + @"' 
                                        AND Ptypeid='" + SqlText(json.PTypeID) + "' AND SendDate<>'' ";
            return SQLDBManger.getDbHelper(json.DbName).Query(sqlStr).Tables[0];
        }

        /// <summary>
        /// Checks whether priceTypes lists exactly the enabled price types, in the same order as
        /// the query below produces them.
        /// </summary>
        public override bool CheckPriceSort(string dbName,string priceTypes)
        {
            // Concatenates each kept price type with a leading comma. PriceTypeID 'LSSJ1' is
            // renamed RetailPrice and the literal '88881' is appended, and a type is kept only if
            // it is in Belrator_PriceTypeEnabled or is one of the two fixed values. The comparison
            // is exact text: if the query yields RetailPrice then X, only priceTypes
            // "RetailPrice,X" produces 1, while "X,RetailPrice" or a missing entry produces -1.
            string sqlStr = @" DECLARE @str VARCHAR(8000);
                                        DECLARE @Linstr VARCHAR(10);
                                        SET @Linstr=',';SET @str='';
                                        SELECT @str=@str+@Linstr+PriceType
                                            FROM (
	                                            Select CASE WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice' ELSE PriceTypeID  END  PriceType  From PriceType 
	                                            UNION ALL  
	                                            SELECT '88881'
                                            ) A where  PriceType IN (
	                                            SELECT PriceType FROM Belrator_PriceTypeEnabled 
	                                            UNION ALL SELECT '88881' 
	                                            UNION ALL SELECT 'RetailPrice')  
                                        IF (@str='," + SqlText(priceTypes)+@"')
                                        BEGIN
	                                        SELECT 1
                                        END
                                        ELSE 
                                        BEGIN
	                                        SELECT -1
                                        END ";//拼接字符转为varchar

            // The script selects 1 on a match and -1 otherwise, so only 1 gives true.
            return Convert.ToInt32(SQLDBManger.getDbHelper(dbName).GetFirstCell(sqlStr)) == 1;
        }
    }
}
