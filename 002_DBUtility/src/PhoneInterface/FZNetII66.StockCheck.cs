/*
 * Applies the counted quantities from a stock check to a purchase, sale, transfer or exchange
 * bill, and reads product stock totals. AuditCheckData picks its table family from BillType, and
 * any value it does not recognise falls through to the SendBill tables. It first runs a few reads.
 * It then queues its writes in a fixed order: stock procedure with sign -1, detail deletes, detail
 * updates, bill-data cleanup and recompute, header totals, then the stock procedure with sign 1
 * and ReSetSNPhrows. It runs them together through ExecuteSqlTran. GetGJPTabName maps a bill type
 * ID to a table name, and the two stock queries each build a single grouped SELECT.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;


namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 客户定制化接口
    /// </summary>
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// 将数量格式化为SQL数值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlQty(string value)
        {
            // NumberStyles.Float accepts surrounding whitespace, a leading sign, a decimal point
            // and an exponent. Invariant culture means only '.' is read as the decimal separator,
            // so " 3 " gives "3" and "2.50" stays "2.50". A null, non-numeric or out-of-range
            // value throws here, before any write is queued.
            return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 单据审核
        /// </summary>
        /// <returns></returns>
        public override bool AuditCheckData(Model.JsonClass.SubmitBillAudit json, string BillType)
        {
            // One helper for the database named in the request serves both the immediate reads and
            // the final transaction.
            DbHelperSQL helper = DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName);
            string sql = "";
            string resetSNPhrowsSql = "";
            DataTable table = null;
            // The writes are gathered here and run in one transaction at the end, so a failed
            // statement or an unreadable check quantity leaves bill and stock as they were.
            List<string> statements = new List<string>();
            //盘点处理原始单据扣减仓库进销存数量
            if (BillType == "Buy" || BillType == "BuyBack")
            {
                // The same procedure runs again with @sign=1 as the last stock step, after the
                // detail and bill edits. This first call, with -1, works on the bill as it stood
                // before the check.
                sql = string.Format("exec InOutCheckUpdateGoodsVirtualQty @vchcode ='{0}',@STableName =N'BuyBillData',@TTableName =N'BuyBillDataDetail',@sign =-1", SqlText(json.BillNumberID));
            } 
            else if (BillType == "Sale" || BillType == "SaleBack")
            {
                sql = string.Format("exec InOutCheckUpdateGoodsVirtualQty @vchcode ='{0}',@STableName =N'SaleBillData',@TTableName =N'SaleBillDataDetail',@sign =-1", SqlText(json.BillNumberID));
            }
            else if (BillType == "DistinctMove")
            {
                sql = string.Format("exec InOutCheckUpdateGoodsVirtualQty @vchcode ='{0}',@STableName =N'StockBillData',@TTableName =N'StockBillDataDetail',@sign =-1", SqlText(json.BillNumberID));
            }
            else
            {
                sql = string.Format("exec InOutCheckUpdateGoodsVirtualQty @vchcode ='{0}',@STableName =N'SendBillData',@TTableName =N'SendBillDataDetail',@sign =-1", SqlText(json.BillNumberID));
            }
            // This statement is first in the list, so it runs inside the transaction before any
            // detail row changes.
            statements.Add(sql);
            #region 2.删除单据盘点数量为0的明细
            // A detail line is removed when no check row matches it, because the LEFT JOIN yields
            // NULL and ISNULL turns that into 0. It is also removed when its matching check
            // quantity is 0 or below.
            if (BillType == "Buy" || BillType == "BuyBack")
            {
                // Check rows are matched through the product on the parent BuyBillData row plus
                // size, colour, bill ID and voucher type. DetailID is not part of the match in
                // this branch.
                sql = string.Format(@" SELECT deta.DlyOrder,checkbill.CheckQty,deta.ColorID,deta.SizeID FROM BuyBillDataDetail deta 
                                         LEFT JOIN  BuyBillData bill ON deta.DlyOrder=bill.DlyOrder 
                                         LEFT JOIN Belrator_AuditCheckData checkbill ON checkbill.PTypeID=bill.PtypeId   AND AuditCheckBillID='{1}'
                                        AND deta.SizeID=checkbill.SizeID AND deta.ColorID=checkbill.ColorID 
                                        AND checkbill.BillID=deta.Vchcode AND deta.vchtype=checkbill.BillType
                                        WHERE deta.Vchcode='{0}' and  ISNULL(checkbill.CheckQty,0)<=0 ", SqlText(json.BillNumberID), SqlText(json.AuditCheckBillID));
                // This SELECT runs immediately against the current data, before any queued
                // statement (including the -1 stock call) has executed.
                table = helper.Query(sql).Tables[0];
                if (table.Rows.Count > 0)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        string dlyorder = table.Rows[i]["DlyOrder"].ToString();
                        // The delete key is DlyOrder plus size and colour. If the SELECT returns
                        // the same combination twice, the second delete simply matches nothing.
                        sql = string.Format("delete from BuyBillDataDetail  where DlyOrder='{0}'" +
                            " AND SizeID='{1}' AND ColorID='{2}';", SqlText(dlyorder), SqlText(table.Rows[i]["SizeID"].ToString()), SqlText(table.Rows[i]["ColorID"].ToString()));
                        statements.Add(sql);

                    }
                }
            }
            else if (BillType == "Sale" || BillType == "SaleBack")
            {
                // Same matching rule as the purchase branch, but on the sale tables.
                sql = string.Format(@"SELECT deta.DlyOrder,checkbill.CheckQty,deta.ColorID,deta.SizeID FROM SaleBillDataDetail deta 
                                                        LEFT JOIN  SaleBillData bill ON deta.DlyOrder=bill.DlyOrder 
                                                        LEFT JOIN Belrator_AuditCheckData checkbill ON checkbill.PTypeID=bill.PtypeId  AND AuditCheckBillID='{1}'
                                                        AND deta.SizeID=checkbill.SizeID AND deta.ColorID=checkbill.ColorID 
                                                        AND checkbill.BillID=deta.Vchcode AND deta.vchtype=checkbill.BillType
                                                        WHERE deta.Vchcode='{0}' and  ISNULL(checkbill.CheckQty,0)<=0 ", SqlText(json.BillNumberID), SqlText(json.AuditCheckBillID));
                table = helper.Query(sql).Tables[0];
                if (table.Rows.Count > 0)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        string dlyorder = table.Rows[i]["DlyOrder"].ToString();
                        sql = string.Format("delete from SaleBillDataDetail  where DlyOrder='{0}'" +
                            " AND SizeID='{1}' AND ColorID='{2}';", SqlText(dlyorder), SqlText(table.Rows[i]["SizeID"].ToString()), SqlText(table.Rows[i]["ColorID"].ToString()));
                        statements.Add(sql);

                    }
                }
            }
            else if (BillType == "DistinctMove")
            {
                // For transfers only detail rows with usedtype '1' are examined, and the join also
                // requires deta.DlyOrder to equal the check row's DetailID. PHRows is selected
                // because the delete below keys on it.
                sql = string.Format(@"SELECT deta.DlyOrder,deta.PHRows,checkbill.CheckQty,deta.ColorID,deta.SizeID 
                                                        FROM dbo.StockBillDataDetail deta 
                                                            LEFT JOIN dbo.StockBillData bill ON deta.DlyOrder=bill.DlyOrder 
                                                            LEFT JOIN Belrator_AuditCheckData checkbill ON checkbill.PTypeID=bill.PtypeId  AND AuditCheckBillID='{1}'
                                                            AND deta.SizeID=checkbill.SizeID AND deta.ColorID=checkbill.ColorID AND deta.DlyOrder=checkbill.DetailID
                                                            AND checkbill.BillID=deta.Vchcode AND deta.vchtype=checkbill.BillType
                                                       WHERE deta.usedtype='1' AND deta.Vchcode='{0}' and  ISNULL(checkbill.CheckQty,0)<=0", SqlText(json.BillNumberID), SqlText(json.AuditCheckBillID));
                table = helper.Query(sql).Tables[0];
                foreach (DataRow row in table.Rows)
                {
                    // Deleting by PHRows, size and colour removes every detail row sharing those
                    // values, whatever its usedtype or DlyOrder. It is not limited to the usedtype
                    // '1' row the SELECT found.
                    sql = @"DELETE FROM StockBillDataDetail  
                                   WHERE PHRows='" + SqlText(row["PHRows"].ToString()) + "' AND SizeID='" + SqlText(row["SizeID"].ToString()) + "' AND ColorID='" + SqlText(row["ColorID"].ToString()) + "'";
                    statements.Add(sql);
                }
            }
            else
            {
                // Every BillType not handled above lands here and works on the SendBill tables.
                sql = string.Format(@"SELECT deta.DlyOrder,checkbill.CheckQty,deta.ColorID,deta.SizeID FROM SendBillDataDetail deta 
                                        LEFT JOIN  SendBillData bill ON deta.DlyOrder=bill.DlyOrder 
                                        LEFT JOIN Belrator_AuditCheckData checkbill ON checkbill.PTypeID=bill.PtypeId  AND AuditCheckBillID='{1}'
                                        AND deta.SizeID=checkbill.SizeID AND deta.ColorID=checkbill.ColorID 
                                        AND checkbill.BillID=deta.Vchcode AND deta.vchtype=checkbill.BillType
                                        WHERE deta.Vchcode='{0}' and  ISNULL(checkbill.CheckQty,0)<=0", SqlText(json.BillNumberID), SqlText(json.AuditCheckBillID));
                table = helper.Query(sql).Tables[0];
                if (table.Rows.Count > 0)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        string dlyorder = table.Rows[i]["DlyOrder"].ToString();
                        sql = string.Format("delete from SendBillDataDetail  where DlyOrder='{0}'" +
                            " AND SizeID='{1}' AND ColorID='{2}';", SqlText(dlyorder), SqlText(table.Rows[i]["SizeID"].ToString()), SqlText(table.Rows[i]["ColorID"].ToString()));
                        statements.Add(sql);

                    }
                }

            }
            #endregion

            //2.更新明细为盘点表里的数量

            for (int i = 0; i < json.AuditCheckData.Count; i++)
            {

                // Each check entry targets exactly one detail row, identified by bill number,
                // colour, size, product and its DetailID as DlyOrder. An entry whose row was
                // deleted above, or never existed, updates nothing.
                string PTypeID = json.AuditCheckData[i].PTypeID;//商品编号
                string SizeID = json.AuditCheckData[i].SizeID;//尺码编号
                string ColorID = json.AuditCheckData[i].ColorID;//颜色编号
                // The parsed value is reused in every branch; only the sign prefix differs by bill
                // type.
                string CheckQty = SqlQty(json.AuditCheckData[i].CheckQty);//盘点数量

                // Sign rules: Buy keeps the count positive and BuyBack negates it, while Sale
                // negates and SaleBack keeps it positive. For example, a count of 5 on a "BuyBack"
                // bill becomes qty -5 and Total -5*Price.
                if (BillType == "Buy" || BillType == "BuyBack")//采购
                {
                    if (BillType == "BuyBack")//采购退回
                    {
                        CheckQty = "-" + CheckQty;
                    }
                    // qty is written as a quoted literal, while the amount columns use the same
                    // text unquoted as a numeric factor. Each amount is the signed count times the
                    // matching price column on the parent BuyBillData row.
                    sql = string.Format(@"UPDATE  deta 
                                                        SET deta.qty='{0}',
                                                                deta.Total={0}*bill.Price,
                                                                deta.BargainTotal={0}*bill.DiscountPrice,
                                                                deta.Tax_total={0}*bill.Tax_price,
                                                                deta.DiscountTotal={0}*bill.DiscountPrice,
                                                                deta.SaleMoney={0}*bill.DiscountPrice
                                                        FROM BuyBillDataDetail deta 
                                                        JOIN  BuyBillData bill ON deta.DlyOrder=bill.DlyOrder 
                                                        WHERE deta.Vchcode='{1}' AND deta.ColorID='{2}' AND deta.SizeID='{3}' AND bill.PtypeId='{4}' 
                                                        AND deta.DlyOrder='{5}'
                                                ", SqlText(CheckQty), SqlText(json.BillNumberID), SqlText(ColorID), SqlText(SizeID), SqlText(PTypeID), SqlText(json.AuditCheckData[i].DetailID));
                    statements.Add(sql);
                    
                }
                else if (BillType == "Sale" || BillType == "SaleBack")//销售
                {
                    if (BillType == "Sale")//销售
                    {
                        CheckQty = "-" + CheckQty;
                    }
                    // Same as the purchase update, with the sign already applied for Sale: a count
                    // of 4 gives qty -4 and SaleMoney -4*DiscountPrice.
                    sql = string.Format(@"UPDATE  deta 
                                                        SET deta.qty='{0}',
                                                                deta.Total={0}*bill.Price,
                                                                deta.BargainTotal={0}*bill.DiscountPrice,
                                                                deta.Tax_total={0}*bill.Tax_price,
                                                                deta.DiscountTotal={0}*bill.DiscountPrice,
                                                                deta.SaleMoney={0}*bill.DiscountPrice
                                                        FROM SaleBillDataDetail deta 
                                                        JOIN  SaleBillData bill ON deta.DlyOrder=bill.DlyOrder 
                                                        WHERE deta.Vchcode='{1}' AND deta.ColorID='{2}' AND deta.SizeID='{3}' AND bill.PtypeId='{4}' 
                                                        AND deta.DlyOrder='{5}'
                                                ", SqlText(CheckQty), SqlText(json.BillNumberID), SqlText(ColorID), SqlText(SizeID), SqlText(PTypeID), SqlText(json.AuditCheckData[i].DetailID));
                    statements.Add(sql);
                }
                else if (BillType == "DistinctMove")//调拨盘点
                {
                    // Here the sign is chosen per row in SQL rather than in C#: rows with usedtype
                    // '1' get the negated count and all others get it as is. The count is inserted
                    // unquoted, which works because SqlQty has already reduced it to a plain
                    // invariant-culture number.
                    sql = string.Format(@"UPDATE  deta 
                                                            SET deta.qty=CASE WHEN deta.usedtype='1' THEN -{0} ELSE {0} END,
                                                                    deta.Total=(CASE WHEN deta.usedtype='1' THEN -{0} ELSE {0} END)*bill.Price,
                                                                    deta.BargainTotal=(CASE WHEN deta.usedtype='1' THEN -{0} ELSE {0} END)*bill.DiscountPrice,
                                                                    deta.Tax_total=(CASE WHEN deta.usedtype='1' THEN -{0} ELSE {0} END)*bill.Tax_price,
                                                                    deta.DiscountTotal=(CASE WHEN deta.usedtype='1' THEN -{0} ELSE {0} END)*bill.DiscountPrice,
                                                                    deta.SaleMoney=(CASE WHEN deta.usedtype='1' THEN -{0} ELSE {0} END)*bill.DiscountPrice
                                                            FROM StockBillDataDetail deta 
                                                                    JOIN  StockBillData bill ON deta.DlyOrder=bill.DlyOrder 
                                                            WHERE deta.Vchcode='{1}' AND deta.ColorID='{2}' AND deta.SizeID='{3}' AND bill.PtypeId='{4}'
                                                                    AND deta.DlyOrder='{5}' ", 
                        CheckQty, SqlText(json.BillNumberID), SqlText(ColorID), SqlText(SizeID), SqlText(PTypeID), SqlText(json.AuditCheckData[i].DetailID));
                    statements.Add(sql);
                }

                else//调换货
                {
                    // Every BillType that reaches this branch is negated except "SameSendCheck"
                    // and "DistinctSendCheck", which keep the count positive.
                    if (BillType != "SameSendCheck" && BillType != "DistinctSendCheck")
                    {
                        CheckQty = "-" + CheckQty;
                    }
                    // Exchange bills price discounted amounts as Price*Discount/100 instead of a
                    // DiscountPrice column. For example, a qty of -2, Price 200 and Discount 80
                    // gives SaleMoney -320.
                    sql = string.Format(@"UPDATE  deta 
                                                        SET deta.qty='{0}',
                                                                deta.Total={0}*bill.Price,
                                                                deta.BargainTotal={0}*bill.Price*bill.Discount/100,
                                                                deta.Tax_total={0}*bill.Tax_price,
                                                                deta.DiscountTotal={0}*bill.Price*bill.Discount/100,
                                                                deta.SaleMoney={0}*bill.Price*bill.Discount/100
                                                        FROM SendBillDataDetail deta 
                                                        JOIN  SendBillData bill ON deta.DlyOrder=bill.DlyOrder 
                                                        WHERE deta.Vchcode='{1}' AND deta.ColorID='{2}' AND deta.SizeID='{3}' AND bill.PtypeId='{4}' 
                                                        AND deta.DlyOrder='{5}'
                                                ", SqlText(CheckQty), SqlText(json.BillNumberID), SqlText(ColorID), SqlText(SizeID), SqlText(PTypeID), SqlText(json.AuditCheckData[i].DetailID));
                    statements.Add(sql);
                }
            }

            #region 7.删除单据头：不存在明细再删除（小票强制删除）
            if (BillType == "Buy" || BillType == "BuyBack")//采购
            {
                // BuyBillData rows of this bill left with no detail rows after the deletes are
                // removed. This runs before the recompute so that no orphaned row stays in the
                // bill.
                sql = string.Format(@"DELETE FROM BuyBillData WHERE Vchcode ='{0}' 
                                        AND NOT EXISTS(SELECT 1 FROM BuyBillDataDetail 
                                        WHERE BuyBillDataDetail.DlyOrder = BuyBillData.DlyOrder) 
                                        ", SqlText(json.BillNumberID));
                // The next statement resets each remaining BuyBillData row to the sum of its
                // detail quantities. Details of -2 and -3 under one DlyOrder give qty -5 and Total
                // -5*Price.
                statements.Add(sql);
                //更新进货单据金额
                sql = string.Format(@"UPDATE  bill 
                                        SET bill.qty=deta.Qty,bill.Total=deta.Qty*bill.Price,
                                                bill.BargainTotal=deta.Qty*bill.DiscountPrice,
                                                bill.Tax_total=deta.Qty*bill.Tax_price,
                                                bill.CostTotal=deta.Qty*bill.DiscountPrice,
                                                bill.DiscountTotal=deta.Qty*bill.DiscountPrice,
                                                bill.SaleMoney=deta.Qty*bill.DiscountPrice
                                        FROM  BuyBillData bill
                                        JOIN 
                                        (SELECT SUM(Qty)Qty,DlyOrder FROM  BuyBillDataDetail GROUP BY DlyOrder,Vchcode )deta    
                                        ON deta.DlyOrder=bill.DlyOrder 
                                        WHERE bill.Vchcode='{0}'", SqlText(json.BillNumberID));
                statements.Add(sql);
            }
            else if (BillType == "Sale" || BillType == "SaleBack")//销售
            {
                // Same cleanup and recompute as the purchase branch, applied to SaleBillData and
                // its details.
                sql = string.Format(@"DELETE FROM SaleBillData WHERE Vchcode ='{0}' 
                                        AND NOT EXISTS(SELECT 1 FROM SaleBillDataDetail 
                                        WHERE SaleBillDataDetail.DlyOrder = SaleBillData.DlyOrder) 
                                        ", SqlText(json.BillNumberID));
                statements.Add(sql);
                //更新销售单据金额
                sql = string.Format(@"UPDATE  bill 
                                        SET bill.qty=deta.Qty,bill.Total=deta.Qty*bill.Price,
                                                bill.BargainTotal=deta.Qty*bill.DiscountPrice,
                                                bill.Tax_total=deta.Qty*bill.Tax_price,
                                                bill.CostTotal=deta.Qty*bill.DiscountPrice,
                                                bill.DiscountTotal=deta.Qty*bill.DiscountPrice,
                                                bill.SaleMoney=deta.Qty*bill.DiscountPrice
                                        FROM  SaleBillData bill
                                        JOIN 
                                        (SELECT SUM(Qty)Qty,DlyOrder FROM  SaleBillDataDetail GROUP BY DlyOrder,Vchcode )deta    
                                        ON deta.DlyOrder=bill.DlyOrder 
                                        WHERE bill.Vchcode='{0}'", SqlText(json.BillNumberID));
                statements.Add(sql);
            }
            else if (BillType == "DistinctMove")//调拨
            {
                // Transfer data rows are cleaned up and recomputed from the summed detail
                // quantities, so both usedtype sides count toward each row's qty.
                sql = string.Format(@"DELETE FROM StockBillData WHERE Vchcode ='{0}' 
                                        AND NOT EXISTS(SELECT 1 FROM StockBillDataDetail 
                                        WHERE StockBillDataDetail.DlyOrder = StockBillData.DlyOrder) 
                                        ", SqlText(json.BillNumberID));
                statements.Add(sql);
                //更新调拨单据金额
                sql = string.Format(@"UPDATE  bill 
                                        SET bill.qty=deta.Qty,bill.Total=deta.Qty*bill.Price,
                                                bill.BargainTotal=deta.Qty*bill.DiscountPrice,
                                                bill.Tax_total=deta.Qty*bill.Tax_price,
                                                bill.CostTotal=deta.Qty*bill.DiscountPrice,
                                                bill.DiscountTotal=deta.Qty*bill.DiscountPrice,
                                                bill.SaleMoney=deta.Qty*bill.DiscountPrice
                                        FROM  StockBillData bill
                                        JOIN 
                                        (SELECT SUM(Qty)Qty,DlyOrder FROM  StockBillDataDetail GROUP BY DlyOrder,Vchcode )deta    
                                        ON deta.DlyOrder=bill.DlyOrder 
                                        WHERE bill.Vchcode='{0}'", SqlText(json.BillNumberID));
                statements.Add(sql);
            }

            else//调换货
            {
                sql = string.Format(@"DELETE FROM SendBillData WHERE Vchcode ='{0}' 
                                        AND NOT EXISTS(SELECT 1 FROM SendBillDataDetail 
                                        WHERE SendBillDataDetail.DlyOrder = SendBillData.DlyOrder) 
                                        ", SqlText(json.BillNumberID));
                // The exchange recompute that follows uses Price*Discount/100 for the discounted
                // columns, consistent with the exchange detail update.
                statements.Add(sql);
                //更新调换货单据金额
                sql = string.Format(@"UPDATE  bill 
                                        SET bill.qty=deta.Qty,bill.Total=deta.Qty*bill.Price,
                                                bill.BargainTotal=deta.Qty*bill.Price*bill.Discount/100,
                                                bill.Tax_total=deta.Qty*bill.Tax_price,
                                                bill.CostTotal=deta.Qty*bill.Price*bill.Discount/100,
                                                bill.DiscountTotal=deta.Qty*bill.Price*bill.Discount/100,
                                                bill.SaleMoney=deta.Qty*bill.Price*bill.Discount/100
                                        FROM  SendBillData bill
                                        JOIN 
                                        (SELECT SUM(Qty)Qty,DlyOrder FROM  SendBillDataDetail GROUP BY DlyOrder,Vchcode )deta    
                                        ON deta.DlyOrder=bill.DlyOrder 
                                        WHERE bill.Vchcode='{0}'", SqlText(json.BillNumberID));
                statements.Add(sql);
            }
            #endregion

            #region 7.表头:明细相加小于等于0按绝对值处理（小票强制按绝对值更改）

            // The header takes the absolute value of the summed data rows. Data rows totalling qty
            // -5 and DiscountTotal -750 give header qty 5 and total 750. If every data row was
            // deleted, the sums are NULL and so are the header values.
            if (BillType == "Buy" || BillType == "BuyBack")//采购
            {
                sql = string.Format(@"UPDATE bill SET bill.total=ABS(deta.Total),bill.qty=ABS(deta.qty)
                                            FROM  BuyBill bill,(SELECT SUM(Qty) Qty,Sum(DiscountTotal) Total FROM  BuyBillData WHERE Vchcode='{0}' ) deta    
                                            WHERE bill.Vchcode='{0}'", SqlText(json.BillNumberID));
                statements.Add(sql);

            }
            else if (BillType == "Sale" || BillType == "SaleBack")//销售
            {

                sql = string.Format(@"UPDATE bill SET bill.total=ABS(deta.Total),bill.qty=ABS(deta.qty)
                                            FROM  SaleBill bill,(SELECT SUM(Qty) Qty,Sum(DiscountTotal) Total FROM  SaleBillData WHERE Vchcode='{0}' ) deta    
                                            WHERE bill.Vchcode='{0}'", SqlText(json.BillNumberID));
                statements.Add(sql);
            }
            else if (BillType == "DistinctMove")//调拨
            {
                // For transfers only UsedType '1' data rows feed the header sums, so the two sides
                // are not netted against each other.
                sql = string.Format(@"UPDATE bill SET bill.total=ABS(deta.Total),bill.qty=ABS(deta.qty)
                                            FROM  StockBill bill,(SELECT SUM(Qty) Qty,Sum(DiscountTotal) Total FROM  StockBillData WHERE Vchcode='{0}' AND UsedType='1' ) deta    
                                            WHERE bill.Vchcode='{0}'", SqlText(json.BillNumberID));
                statements.Add(sql);
            }
            else
            {
                sql = string.Format(@"UPDATE bill SET bill.total=ABS(deta.Total),bill.qty=ABS(deta.qty)
                                            FROM  SendBill bill,(SELECT SUM(Qty) Qty,Sum(DiscountTotal) Total FROM  SendBillData WHERE Vchcode='{0}' ) deta    
                                            WHERE bill.Vchcode='{0}'", SqlText(json.BillNumberID));
                statements.Add(sql);
            }
            #endregion

            #region 8.进销存账（盘点后）：更新仓库进销存数量

            // This step runs after all edits, so the stock procedure with @sign=1 sees the checked
            // quantities. ReSetSNPhrows is queued right after it.
            if (BillType == "Buy" || BillType == "BuyBack")//采购
            {
                sql = string.Format(@"exec InOutCheckUpdateGoodsVirtualQty @vchcode ='{0}',@STableName =N'BuyBillData',@TTableName =N'BuyBillDataDetail',@sign =1", SqlText(json.BillNumberID));
                resetSNPhrowsSql = string.Format(@"exec ReSetSNPhrows @Vchcode = '{0}', @FtableName = N'BuyBill',@StableName = N'BuyBillData',@TtableName = N'BuyBillDataDetail'", SqlText(json.BillNumberID));
            }
            else if (BillType == "Sale" || BillType == "SaleBack")//销售
            {
                sql = string.Format(@"exec InOutCheckUpdateGoodsVirtualQty @vchcode ='{0}',@STableName =N'SaleBillData',@TTableName =N'SaleBillDataDetail',@sign =1", SqlText(json.BillNumberID));
                resetSNPhrowsSql = string.Format(@"exec ReSetSNPhrows @Vchcode = '{0}', @FtableName = N'SaleBill',@StableName = N'SaleBillData',@TtableName = N'SaleBillDataDetail'", SqlText(json.BillNumberID));
            }
            else if (BillType == "DistinctMove")//调拨
            {
                sql = string.Format(@"exec InOutCheckUpdateGoodsVirtualQty @vchcode ='{0}',@STableName =N'StockBillData',@TTableName =N'StockBillDataDetail',@sign =1", SqlText(json.BillNumberID));
                resetSNPhrowsSql = string.Format(@"exec ReSetSNPhrows @Vchcode = '{0}', @FtableName = N'StockBill',@StableName = N'StockBillData',@TtableName = N'StockBillDataDetail'", SqlText(json.BillNumberID));
            }
            else//调换货
            {
                sql = string.Format(@"exec InOutCheckUpdateGoodsVirtualQty @vchcode ='{0}',@STableName =N'SendBillData',@TTableName =N'SendBillDataDetail',@sign =1", SqlText(json.BillNumberID));
                resetSNPhrowsSql = string.Format(@"exec ReSetSNPhrows @Vchcode = '{0}', @FtableName = N'SendBill',@StableName = N'SendBillData',@TtableName = N'SendBillDataDetail'", SqlText(json.BillNumberID));
            }
            // The stock call goes before ReSetSNPhrows; both are the last statements in the
            // transaction.
            statements.Add(sql);
            statements.Add(resetSNPhrowsSql);

            #endregion
            // Nothing written above is applied until this call. The method reports success for any
            // result other than -1 from ExecuteSqlTran.
            return helper.ExecuteSqlTran(statements) != -1;

        }

        /// <summary>
        /// BillTypeID 对应哪张单据表，搜索的时候要用到
        /// </summary>
        /// <param name="billTypeID"></param>
        /// <returns></returns>
        public   string GetGJPTabName(string billTypeID)
        {
            // Several IDs map to the same table. Callers must compare against the exact string,
            // because the IDs are matched as text, not as numbers.
            switch (billTypeID)
            {
                case "8":
                case "7":
                case "211":
                    return "DlyNdxOrder";
                case "34":
                case "6":
                    return "BuyBill";
                case "11":
                case "45":
                case "24":
                    return "SaleBill";
                case "100":
                case "12":
                    return "RetailBill";
                case "17":
                    return "StockBill";
                case "222":
                case "225":
                case "226":
                    return "SendBill";
                case "4":
                case "66":
                case "36":
                    return "MoneyBill";
                // Any unlisted ID, including null, yields an empty string rather than an
                // exception.
                default:
                    return "";
            }
        }

        /// <summary>
        /// 获取商品库存
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetPTypeStockQty(Model.JsonClass.GetPTypeStockQty json)
        {
            #region sql
            // PTypeID_ is placed inside IN (...) as given, so it must already be a formatted list.
            // STypeID_ is appended directly after "S.BranchID" and must supply the whole
            // comparison. KTypeID_ is matched as a prefix of the warehouse ID. The result has one
            // row per product, and products with no matching GoodsStocks row do not appear at all.
            string sql = string.Format(@"SELECT  P.TypeID AS PTypeID,CAST(ISNULL(SUM(GS.Qty), '0') AS FLOAT) AS StockQty
                                                            FROM  GoodsStocks GS,PType P,Stock S
                                                        WHERE
                                                                GS.PTypeID = P.TypeID
                                                                AND GS.KTypeID = s.TypeID
                                                                AND P.Deleted = '0'
                                                                AND GS.PTypeID in ({0})
                                                                AND GS.KTypeID LIKE '{1}%'
                                                                AND S.BranchID {2}
                                                        GROUP BY P.TypeID", json.PTypeID_, SqlText(json.KTypeID_), json.STypeID_);
            #endregion

            // Only the first result table is returned; StockQty is a FLOAT, with a NULL sum
            // reported as 0.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName).Query(sql).Tables[0];
        }
        /// <summary>
        /// 获取商品尺码颜色库存
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable GetPTypeStockQtyDetail(Model.JsonClass.GetPTypeStockQtyDetail json)
        {
            #region sql
            // Rows with Qty 0 are dropped before summing, but a group can still total 0 when stock
            // rows cancel out. For example, 3 in one warehouse and -3 in another for the same size
            // and colour give a row with StockQty 0.
            string sql = string.Format(@"SELECT  Size.Name SizeName,Color.Name ColorName,P.TypeID AS PTypeID,GS.SizeId,GS.ColorId,SUM(GS.Qty) StockQty
                                                                FROM  Goodsstockdetail GS,PType P,Stock S,Color,Size
                                                        WHERE   GS.PTypeID = P.TypeID
                                                                        AND Color.ColorID=gs.ColorId
                                                                        AND Size.SizeId=gs.SizeId
                                                                        AND GS.KTypeID = s.TypeID
                                                                        AND P.Deleted = '0'
                                                                        AND GS.PTypeID ='{0}'
                                                                        AND gs.Qty<>0
                                                                        AND GS.KTypeID LIKE '{1}%'
                                                                        AND S.BranchID {2}
                                                        GROUP BY P.TypeID,GS.SizeId,GS.ColorId,Size.Name,Color.Name", SqlText(json.PTypeID_), SqlText(json.KTypeID_), json.STypeID_);
            #endregion

            // The result has one row per size and colour combination of the single product, with
            // the size and colour names joined in for display.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName).Query(sql).Tables[0];
        }
    }
}
