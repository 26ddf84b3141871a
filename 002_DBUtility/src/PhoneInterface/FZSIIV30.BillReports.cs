/*
 * Builds SQL text for bill-report lookups and runs it against the database that json.DbName or
 * dbName selects, returning the first result table or a flag. The head and body queries each pick
 * an inner SELECT by json.Business. Except for the account-line body case, which returns early,
 * each inner SELECT is then wrapped in an outer SELECT that left-joins lookup tables to add names
 * and codes. For account and draft bills the body query first reads the bill's Draft value and
 * overwrites json.AccountState, which then decides whether the bak* tables or the posted tables
 * are read. The last two methods read one product's price history for a branch and compare the
 * enabled price-type list against a caller-supplied string.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Model.JsonClass;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 单据报表-单据头
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetBillReportOfBillHead(ReqJsonGetBillReportOfBillHead json)
        {
            // For these voucher types the two branch columns are swapped, so STypeID takes
            // BranchId2 and STypeIDIn takes BranchId; the store columns swap the same way.
            string vchtypelist = "211,221,223,226,222,225";
            string BillHeadSql = "";
            // billID is passed through SqlText before being concatenated into each WHERE clause of
            // this method.
            string billID = SqlText(json.BillID);
            // Business picks only the inner query; the outer wrapper further down is applied to
            // whichever text is chosen.
            switch (json.Business)
            {
                case "NoticeBill":
                    BillHeadSql = @" ";
                    break;
                case "CheckBill":
                case "AccountBill":
                case "DraftBill":
                    // CheckState: for VchType 230, Draft=2 gives 2 and anything else gives 1; for
                    // other types, Draft=4 gives 1 and anything else gives 2. AccountState is 1
                    // when Draft=2, or when VchType is 218/212 with Draft=4. Example: VchType 211
                    // with Draft 4 gives CheckState 1 and AccountState 0. Here the store swap also
                    // covers type 17, and ifAuditState is '' so the outer AuditState depends on
                    // AuditingBill.
                    BillHeadSql = @"SELECT '' ifAuditState,a.PHID PHType,0 OrderUsed,a.VipCardID,a.Vchcode BillID,'' SourceVchType,'' SourceBillID,a.VchType BillTypeID,Number BillCode,Date BillDate,'' ArriveDate,
                                                    CASE WHEN VchType IN (" + vchtypelist + @")  THEN a.BranchId2 ELSE a.BranchId END STypeID,
                                                    CASE WHEN VchType IN (" + vchtypelist + @")  THEN a.BranchId ELSE a.BranchId2 END STypeIDIn,		                                   
                                                    CASE WHEN VchType IN (" + vchtypelist + @",17)  THEN a.KtypeId2 ELSE KtypeID END KtypeID,
                                                    CASE WHEN VchType IN (" + vchtypelist + @",17)  THEN a.KtypeID ELSE KtypeId2 END KTypeIDIn,                                                
                                                    ISNULL(a.InputNO2,'') CheckUserID,ISNULL(em.FullName,'') CheckUserName,ISNULL(a.checkdate,'') CheckDate,InputNo GraspUserID,BtypeID,a.Preferential PreferentialTotal,
                                                    a.DtypeID,EtypeId,Qty BillQty,ISNULL(a.Total,0) BillTotal,CASE WHEN VchType=230 THEN CASE WHEN Draft=2 THEN 2 ELSE 1 END  ELSE CASE WHEN Draft=4 THEN 1 ELSE 2 END  END  CheckState,Summary Comment,a.Comment Explain,
                                                    CASE WHEN  Draft = 2 OR (Vchtype IN (218,212) AND Draft = 4) THEN 1 ELSE 0  END AccountState, 2  OrderState
	                                    FROM dbo.DlyNdx a 
                                                    LEFT JOIN dbo.Employee em ON a.InputNO2=em.TypeId
	                                    WHERE 1=1  AND a.Vchcode='" + billID + "'";
                    break;
                case "OrderBill":
                    // Order heads come from DlyNdxOrder, and BillTotal is summed per Vchcode from
                    // BakDlyOrder; a bill with no detail rows gets 0 through ISNULL. OrderState is
                    // 1 while IsOver=0, otherwise 2. The store swap here does not include type 17.
                    BillHeadSql = @"SELECT a.IfAudit ifAuditState,a.PHID PHType,a.VipCardID,a.Vchcode BillID,'' SourceVchType,''  SourceBillID,a.VchType BillTypeID,Number BillCode,Date BillDate,a.ToDate ArriveDate,
		                                    InputNo GraspUserID,BtypeID,
                                            CASE WHEN VchType IN (" + vchtypelist + @")  THEN a.BranchId2 ELSE a.BranchId END STypeID,
                                            CASE WHEN VchType IN (" + vchtypelist + @")  THEN a.BranchId ELSE a.BranchId2 END STypeIDIn,		                                   
                                            CASE WHEN VchType IN (" + vchtypelist + @")  THEN a.KtypeId2 ELSE KtypeID END KtypeID,
                                            CASE WHEN VchType IN (" + vchtypelist + @")  THEN a.KtypeID ELSE KtypeId2 END KTypeIDIn,
                                            0 PreferentialTotal, DtypeID,EtypeId,Qty BillQty,ISNULL(t.BillTotal,0) BillTotal,'' CheckState,
		                                    Summary Comment,Comment Explain,1 AccountState,case when a.IsOver=0 then 1 else 2 end OrderState,a.TransferNumber   OrderUsed
	                                    FROM dbo.DlyNdxOrder a 
	                                    LEFT JOIN (SELECT SUM(Total) BillTotal,SUM(Qty) Qty,Vchcode BillID FROM dbo.BakDlyOrder GROUP BY Vchcode )T ON t.BillID=a.Vchcode
	                                    Where 1=1 AND a.Vchcode='" + billID + "'";
                    break;
                default:
                    break;
            }
            // The inner result is aliased T and every lookup is a LEFT JOIN, so missing reference
            // rows yield '' instead of dropping the bill. AuditState is '2' when T.ifAuditState=2;
            // otherwise it is '0' with no AuditingBill row, '1' when IfAudit=0, and '2' for any
            // other IfAudit.
            BillHeadSql = @"SELECT t.*,
                            ISNULL(Swbg.BillType,'') SourceBillType, ISNULL(vip.CardNo,'') CardNo,
                            ISNULL(br.FullName,'') STypeName,ISNULL(br.UserCode,'') STypeCode,
                            ISNULL(brIn.FullName,'') STypeNameIn,ISNULL(brIn.UserCode,'') STypeCodeIn,
                            ISNULL(bt.FullName,'') BTypeName,ISNULL(bt.UserCode,'') BTypeCode,ISNULL(bt.Address,'') Address,ISNULL(bt.Tel1,'') Tel,ISNULL(bt.Person,'') Person,
                            ISNULL(st.FullName,'') KTypeName,ISNULL(st.UserCode,'') KTypeCode,
                            ISNULL(stIn.FullName,'') KTypeNameIn,ISNULL(stIn.UserCode,'') KTypeCodeIn,
                            ISNULL(dp.FullName,'') DTypeName,ISNULL(dp.UserCode,'') DTypeCode,
                            ISNULL(el.FullName,'') ETypeName,ISNULL(el.UserCode,'') ETypeCode,
                            ISNULL(el2.FullName,'') GraspUserName,ISNULL(wbg.BillName,'') BillName,ISNULL(wbg.BillType,'') BillType,
                            CASE WHEN T.ifAuditState=2 THEN '2' ELSE 
                                CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END
                            END AuditState
                        FROM (" + BillHeadSql + @")  T
                            LEFT JOIN VipCards vip ON vip.CardID=T.VipCardID
                            LEFT JOIN Branch br ON br.BranchID=t.STypeID
                            LEFT JOIN Branch brIn ON brIn.BranchID=t.STypeIDIn
                            LEFT JOIN Btype bt ON bt.TypeId=t.BtypeID
                            LEFT JOIN Stock st ON st.TypeId=t.KtypeID
                            LEFT JOIN Stock stIn ON stIn.TypeId=t.KTypeIDIn
                            LEFT JOIN Department dp ON dp.TypeId=t.DtypeID
                            LEFT JOIN Employee el ON el.TypeId=t.EtypeId
                            LEFT JOIN AuditingBill ab on ab.VchCode=T.BillID
                            LEFT JOIN VchType vc on vc.Vchtype=T.BillTypeID
                            LEFT JOIN Employee el2 ON el2.TypeId=t.GraspUserID
                            LEFT JOIN Belrator_BillNameGrasp wbg on wbg.BillTypeID=T.BillTypeID
                            LEFT JOIN Belrator_BillNameGrasp Swbg on Swbg.BillTypeID=T.SourceVchType";
            // Only the first result set of the query is returned.
            return SQLDBManger.getDbHelper(json.DbName).Query(BillHeadSql).Tables[0];
        }
        /// <summary>
        /// 单据报表-单据身
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetBillReportOfBillBody(ReqJsonGetBillReportOfBillBody json)
        {
            //新增门店往来单子类型
            List<string> newBillType = new List<string>() { "CollectionBill", "PayBill", "MoneyBill", "CashBill", "Voucher", "FixedAssetsBuy", "FixedAssetsSell" };
            // One helper serves both the Draft lookup and the final query, so both run against the
            // same database.
            DbHelperSQL DBH = SQLDBManger.getDbHelper(json.DbName);
            string contentsql = "";
            string billID = SqlText(json.BillID);
            string referencetable = "";
            string condition = "";
            string draft = "";
            switch (json.Business)
            {
                case "CheckBill":
                    //草稿判断
                    condition = string.Empty;
                    // For CheckBill the caller's AccountState still picks the tables. Draft only
                    // adds a filter: Draft 4 keeps rows with KtypeId '99999' or VchType '230',
                    // Draft 2 keeps Usedtype '2', and any other value adds no filter.
                    draft = DBH.GetFirstCell("SELECT  Draft  FROM dbo.DlyNdx WHERE Vchcode='" + billID + "'").ToString();
                    referencetable = json.AccountState == "0" ? " bakdly a INNER JOIN bakdlydetail bdtil "
                                                : " dlydata a INNER JOIN dlydatadetail bdtil ";
                    if (draft == "4")
                        condition = " and (KtypeId='99999' OR VchType='230')";
                    else if (draft == "2")
                        condition = " and a.Usedtype='2'";
                    // For VchType 230 the quantity keeps its sign, and DiscountPrice and
                    // DiscountTotal come from Price and a.total. Other types use absolute values.
                    // Discount is divided by 100, so a stored 85 becomes 0.85.
                    contentsql = @" SELECT   '' FirstATypeName,a.BranchId,a.Vchcode BillID,a.DlyOrder DetailID,'' SourceOrderBillID,'' SourceOrderDlyOrder,'' SourceNoticeBillID,'' SourceNoticeDlyOrder,
                                                    a.Usedtype, a.OpID,a.PTypeID,bdtil.ColorID,bdtil.SizeID,CASE WHEN a.vchtype IN (230) THEN bdtil.Qty ELSE  ABS(bdtil.Qty) END UnitQty,
		                                            0 PassQty,a.RetailPrice,ABS(a.Price) Price,ABS(a.Discount/100) Discount,
                                                    CASE WHEN vchtype='230' THEN ABS(a.Price) ELSE   ABS(a.DiscountPrice) END  DiscountPrice,
		                                            CASE WHEN vchtype='230' THEN ABS(a.total) ELSE   ABS(bdtil.DiscountTotal) END DiscountTotal,
		                                            ABS(bdtil.total) Total,0 PassTotal,a.VipDiscount,ABS(bdtil.[Convert]) PreferentialTotal,ABS(bdtil.BargainTotal) BargainTotal,a.Comment
	                                    FROM " + referencetable + @" ON bdtil.DlyOrder = a.DlyOrder
                                        Where   a.Vchcode='" + billID + "' " + condition;
                    break;
                case "AccountBill":
                case "DraftBill":
                    // Voucher types 218/212 with Draft 4 are read as Draft 2, matching the
                    // AccountState rule in the head query. The next line overwrites the request's
                    // AccountState: "1" when draft is "2", else "0".
                    draft = DBH.GetFirstCell("SELECT CASE WHEN (Vchtype IN (218,212) AND Draft = 4)  THEN 2 ELSE Draft END Draft FROM dbo.DlyNdx WHERE Vchcode='" + billID + "'").ToString();
                    json.AccountState = draft == "2" ? "1" : "0";
                    referencetable = json.AccountState == "0" ? " bakdly a INNER JOIN bakdlydetail bdtil "
                                                : " dlydata a INNER JOIN dlydatadetail bdtil ";
                    // This fragment completes the CASE WHEN a.Qty>0 below. When AccountState is
                    // "0", a positive quantity gives Usedtype 2, otherwise 1; when it is "1", the
                    // values reverse. Only vouchers 12 and 100 get this; for example, type 12 with
                    // Qty 5 and AccountState "0" gives 2.
                    string usedtype = json.AccountState == "0" ? " 2 ELSE 1 " : " 1 ELSE 2";
                    condition = "";
                    // Extra filters apply only to posted bills (AccountState "1"). SameMove keeps
                    // Usedtype '', and SamePick, DistinctPick and SendDifference keep Usedtype
                    // '2'.
                    if (json.BillType == "SameMove" && json.AccountState == "1")
                        condition = " and a.Usedtype=''";
                    if (json.AccountState == "1")
                    {
                        if (json.BillType == "SamePick" || json.BillType == "DistinctPick" || json.BillType == "SendDifference")
                            condition = " and a.Usedtype='2'";
                    }
                    contentsql = @" SELECT   '' FirstATypeName,a.BranchId,a.Vchcode BillID,a.DlyOrder DetailID,'' SourceOrderBillID,'' SourceOrderDlyOrder,'' SourceNoticeBillID,'' SourceNoticeDlyOrder,
                                                CASE WHEN a.Vchtype IN (12,100)  THEN  CASE WHEN a.Qty>0 THEN " + usedtype + @" END  ELSE  a.Usedtype END Usedtype,
		                                        a.OpID,a.PTypeID,bdtil.ColorID,bdtil.SizeID,
		                                        ABS(bdtil.Qty) UnitQty,0 PassQty,a.RetailPrice,ABS(a.Price) Price,ABS(a.Discount/100) Discount,ABS(a.DiscountPrice)  DiscountPrice,ABS(bdtil.DiscountTotal) DiscountTotal,
		                                        ABS(bdtil.total) Total,0 PassTotal,a.VipDiscount,ABS(bdtil.[Convert]) PreferentialTotal,ABS(bdtil.BargainTotal) BargainTotal,a.Comment
	                                    FROM " + referencetable + @" ON bdtil.DlyOrder = a.DlyOrder
                                        WHERE 1=1  AND  a.Vchcode='" + billID + "' " + condition;
                    // Bill types in newBillType replace the query with one over account lines,
                    // from bakdly or dlyA joined to Atype, keeping UsedType '1' only. The result
                    // is returned directly, skipping the product wrapper. Product columns are
                    // filled with '' or fixed values, and FirstATypeName is looked up from the
                    // first five characters of atypeid in the same branch.
                    if (newBillType.Contains(json.BillType))
                    {
                        referencetable = json.AccountState == "0" ? " bakdly a  " : " dlyA a ";
                        contentsql = @"SELECT a.Vchcode BillID,a.dlyorder DetailID,'' SourceOrderBillID,'' SourceOrderDlyOrder,'' SourceNoticeBillID,'' SourceNoticeDlyOrder,
	                                        0 DetailType,a.UsedType,'' OpID,'' OpName, ( SELECT fullname FROM  atype WHERE branchid = a.branchid AND typeid = LEFT(a.atypeid, 5)) AS FirstATypeName,
	                                        a.AtypeId PTypeID,at.UserCode PTypeCode,at.fullname + '-' + ISNULL(b.fullname, '') PTypeName,'' Standard,'' Type,'' Area,
	                                        '' ColorID,'' ColorName,'' SizeID,'' SizeName,'' BarCode,'' UnitID,'' UnitNum,'' UnitRate,'' UnitName,'' UnitQty,'' PassQty,'' RetailPrice,'' Price,
	                                        '' Discount,'' DiscountPrice,  ABS(a.total) AS Total,'' PassTotal, ABS(a.Total) DiscountTotal,100 VipDiscount,0 VipPreferentialTotal,0 PreferentialTotal,
	                                        ABS(a.Total) BargainTotal,a.Comment
                                        FROM
                                            " + referencetable + @" 
                                            JOIN Atype at ON a.atypeid = at.typeid AND a.BranchId = at.BranchID
                                            LEFT JOIN btype b ON b.typeid = a.BtypeId
                                        WHERE
                                            a.Vchcode='" + billID + "' and  a.UsedType='1'";
                        return DBH.Query(contentsql).Tables[0];
                    }
                    break;
                case "OrderBill":
                    // UnitQty is returned as text through DECIMAL(20,8). PassQty is ToQty capped
                    // at qty: qty 10 with ToQty 12 gives 10, and with ToQty 4 gives 4. PassTotal
                    // is computed as |Price × ToQty|.
                    contentsql = @" SELECT '' FirstATypeName,a.BranchId, a.Vchcode BillID,a.DlyOrder DetailID,'' SourceOrderBillID,'' SourceOrderDlyOrder,'' SourceNoticeBillID,'' SourceNoticeDlyOrder,
	                                            '' UsedType,a.OpID,a.PTypeID,bdtil.ColorID,bdtil.SizeID,
	                                            CAST(CAST(ABS(bdtil.Qty) AS DECIMAL(20, 8)) AS VARCHAR(2000)) UnitQty,
	                                            CASE WHEN bdtil.qty-bdtil.ToQty < 0 THEN bdtil.qty ELSE bdtil.ToQty END PassQty,
	                                            a.RetailPrice,ABS(a.Price) Price,ABS(a.Discount/100) Discount,ABS(a.DiscountPrice)  DiscountPrice,
	                                            ABS(bdtil.total) Total,ABS(a.Price*bdtil.ToQty) PassTotal,ABS(bdtil.DiscountTotal) DiscountTotal,
	                                            a.VipDiscount,ABS(bdtil.[Convert]) PreferentialTotal,ABS(bdtil.BargainTotal) BargainTotal,a.Comment
                                        FROM BakDlyOrder a INNER JOIN BakDlyOrderDetail bdtil ON bdtil.DlyOrder = a.DlyOrder
                                        Where a.Vchcode='" + billID + "'";
                    break;
                default:
                    break;
            }
            // The wrapper adds operator, barcode, product, unit, size and color names, and rows
            // are sorted by DetailID. Only the product's default unit (IsDefault='1') is joined,
            // so UnitNum and UnitRate fall back to 1 when none exists. DISTINCT removes rows that
            // come out fully identical after the joins.
            contentsql = @"SELECT DISTINCT  0 DetailType,ISNULL(Op.OperName,'') OpName,ISNULL(pb.FullBarCode,'') BarCode,
	                            ISNULL(pt.UserCode,'') PTypeCode,ISNULL(pt.FullName,'') PTypeName,ISNULL(pt.Standard,'') Standard,ISNULL(pt.Type,'') Type,ISNULL(pt.Area,'') Area,
	                           ISNULL(wp.UnitID_,'') UnitID,ISNULL(wp.UnitNum,1) UnitNum, ISNULL(wp.UnitName,'') UnitName,ISNULL(wp.UnitRate,1) UnitRate,ISNULL(si.Name,'') SizeName,ISNULL(co.Name,'') ColorName,
                            T.* FROM 
                            (" + contentsql + @") T
                            LEFT JOIN OperationInfo Op ON op.BranchID=t.BranchId AND op.OpID=t.OpID
                            LEFT JOIN Ptype pt ON pt.TypeID=t.PtypeId
                            LEFT JOIN Size si ON si.SizeId=t.SizeID
                            LEFT JOIN PtypeBar pb ON pb.PtypeID=t.PtypeId AND pb.ColorID=t.ColorID AND pb.SizeID=t.SizeID
                            LEFT JOIN Belrator_PTypeUnits wp ON wp.PTypeID_=t.PtypeId And wp.IsDefault='1'
                            LEFT JOIN Color co ON co.ColorID=t.ColorID
                            ORDER BY T.DetailID ";

            return DBH.Query(contentsql).Tables[0];
        }
        /// <summary>
        /// 门店配价追踪
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetBranchPriceTrack(ReqJsonGetBranchPriceTrack json)
        {
            // Returns the price-send history of one product in one branch, skipping rows whose
            // SendDate is ''. The default unit is attached, or '' when the product has none.
            string query_sql = @"SELECT SendDate,SendPrice,SendDiscount,ISNULL(t.UnitID_,'') UnitID FROM PriceTrace 
                                        LEFT JOIN (SELECT PTypeID_,UnitID_ FROM dbo.Belrator_PTypeUnits WHERE IsDefault='1') T ON T.PTypeID_=PriceTrace.Ptypeid
                                        WHERE BranchID='" + SqlText(json.BranchID) + @"' 
                                        AND Ptypeid='" + SqlText(json.PTypeID) + "' AND SendDate<>'' ";
            return SQLDBManger.getDbHelper(json.DbName).Query(query_sql).Tables[0];
        }

        public override bool CheckPriceSort(string dbName, string priceTypes)
        {
            string  qdSQL = @" DECLARE @str VARCHAR(8000);DECLARE @Linstr VARCHAR(10);
                                        SET @Linstr=',';SET @str='';
                                        SELECT @str=@str+@Linstr+CASE WHEN PriceTypeID = 'ZDSJ' THEN '88881'  WHEN PriceTypeID = 'LSSJ1' THEN 'RetailPrice'  ELSE PriceTypeID END
                                        FROM PriceType
                                        WHERE PriceTypeID IN ( 
	                                        SELECT PriceType  FROM Belrator_PriceTypeEnabled 
	                                        UNION ALL SELECT 'LSSJ1'  UNION ALL SELECT 'ZDSJ'  UNION ALL SELECT 'VipPrice');
                                        IF (@str='," + SqlText(priceTypes) + @"')
                                        BEGIN
	                                        SELECT 1
                                        END
                                        ELSE 
                                        BEGIN
	                                        SELECT -1
                                        END";
            // The script selects 1 on a match and -1 otherwise, so the method returns true only
            // for 1.
            return Convert.ToInt32(SQLDBManger.getDbHelper(dbName).GetFirstCell(qdSQL)) == 1;
        }
    }
}
