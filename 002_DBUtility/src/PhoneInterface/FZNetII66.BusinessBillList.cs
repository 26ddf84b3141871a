/*
 * Builds one SQL Server query from a bill's type and number, runs it against the database named by
 * DbName, and returns the bill's line rows as a DataTable. IsBusiness picks the table family
 * (BakDly with bakdlydetail, DlyData with DlyDataDetail, or BakDlyOrder with BakDlyOrderDetail),
 * and BillTypeID then picks a query shape within that family. Money bills (type 4) read account
 * rows instead of product rows. SortID becomes an optional ORDER BY that is added to most shapes.
 * Numeric columns come back as text with eight decimal places, and only the Woolorder shape
 * accepts a comma-separated list of bill numbers, which ToQuotedList turns into an IN list.
 */
using System.Linq;
using System.Text;
using System.Data;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66:BasePhoneInterface
    {
        /// <summary>
        /// Every branch selects the same core column names (DlyOrder, vchcode, PTypeId, PTypeCode,
        /// PTypeName, KTypeCode, KTypeName, Unit, unitID_, UnitQty, Price, Total, Discount,
        /// DiscountPrice, DiscountTotal, Retailprice, Remark, BarCode, ColorID, Color, SizeID,
        /// Size), so a caller can read any bill type through one row layout. Switching on a null
        /// IsBusiness matches no case and falls to default.
        /// </summary>
        public override DataTable GetBusinessBillListReport(string DbName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            // Collects the SQL text that the switch branches append to.
            StringBuilder sbSql = new StringBuilder();
            // Handed to the helper together with the SQL, and the table the helper returns is what
            // this method returns.
            DataTable dataTable = new DataTable();
            // Stays empty unless SortID is one of "1" to "6". In that case the statement gets no
            // ORDER BY, and rows come back in whatever order the server produces.
            string order_str = "";
            // A null SortID skips sorting. ToString on a string gives the same string back, and
            // Trim lets input such as " 3 " match.
            if (SortID != null)
            {
                // Odd ids sort descending and even ids sort ascending. Ids 1 and 2 sort by
                // quantity, 3 and 4 by line total, and 5 and 6 by unit price.
                if (SortID.ToString().Trim() == "1")
                {
                    // UnitQty, Total and Price are returned as varchar, so they are cast back to
                    // DECIMAL(20,8) here to sort by number. Sorted as text, '10.00000000' would
                    // come before '9.00000000'.
                    order_str = " order by cast(UnitQty as DECIMAL(20,8)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    order_str = " order by cast(UnitQty as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    // Sorts by the formatted Total column of the select, not by a raw table
                    // column.
                    order_str = " order by cast(Total as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    order_str = " order by cast(Total as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    order_str = " order by cast(Price as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    order_str = " order by cast(Price as DECIMAL(20,8)) asc  ";
                }
            }

            // Built from the raw value before the quote doubling below, because ToQuotedList
            // doubles quotes itself. Running it on already doubled text would turn ab'c into the
            // literal ab''c.
            string billNumberList = ToQuotedList(BillNumberID);
            // BillNumberID and BillTypeID are pasted inside '...' literals in every query, so each
            // single quote is doubled to keep the value inside its literal. A null value stays
            // null and concatenates as empty text.
            if (BillNumberID != null)
            {
                BillNumberID = BillNumberID.Replace("'", "''");
            }
            if (BillTypeID != null)
            {
                BillTypeID = BillTypeID.Replace("'", "''");
            }

            // IsBusiness chooses the source tables. The case labels are compared exactly and
            // case-sensitively, so 'woolorder' reaches the default branch.
            switch (IsBusiness)
            {

                // Woolaudit and Wooldraft share one set of queries over BakDly rows (alias a) and
                // their bakdlydetail rows (alias e), matched on DlyOrder.
                case "Woolaudit":
                case "Wooldraft":
                    {
                        if (BillTypeID == "218")
                        {
                            // Unit maps a.unit '0' to the product's Unit1 and '1' to Unit2. Any
                            // other value gives NULL. This shape also returns a.UsedType.
                            sbSql.Append("  select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal, abs(a.[Convert]) Preferential, a.UsedType, b.TypeID PTypeId, b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                            // Quantity and total come from the detail row e, so one row comes back
                            // for each colour and size of a line, while Price, Discount and
                            // BargainTotal repeat from line a. Both CASE branches cast to
                            // decimal(20,8) and then to text, so 5 becomes '5.00000000' and 2.5
                            // becomes '2.50000000'. abs drops the sign, so a quantity stored as -5
                            // also shows as 5.
                            sbSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                            // Price is the line's own unit price from a, the same for every colour
                            // and size row of that line.
                            sbSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                            sbSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                            // a.Discount is divided by 100, so a stored 85 comes back as
                            // '0.85000000'.
                            sbSql.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                            // DiscountPrice is Price times that rate. Price 200 with Discount 85
                            // gives 170.00000000.
                            sbSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                            // DiscountTotal multiplies the discounted price by the detail
                            // quantity, so 3 pieces at 170 give 510.00000000.
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                            // Retailprice is the product's retail price with the same formatting.
                            // BarCode is filled from the product's Type column, and Remark is the
                            // constant '0'.
                            sbSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(200))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                            sbSql.Append(" BakDly   ");
                            // Stock is left-joined, but the s.TypeID<>'99999' test in the WHERE
                            // clause below also rejects NULL, so in this shape lines with no
                            // matching Stock row are dropped.
                            sbSql.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                            // The remaining tables are comma joins filtered in the WHERE clause,
                            // so a detail row whose ColorID or SizeID has no color or size row is
                            // dropped.
                            sbSql.Append(" bakdlydetail e,size c,color d,  ");
                            sbSql.Append(" ptype b,Belrator_PTypeUnits wpu  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  ");
                            // Belrator_PTypeUnits is matched on UnitNum = SingleUnit + 1, so
                            // a.SingleUnit 0 picks UnitNum 1 and 1 picks UnitNum 2. A product with
                            // no matching unit row drops the line.
                            sbSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ");
                            // order_str goes last so that the ORDER BY follows the WHERE clause.
                            sbSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + order_str + "");
                        }
                        if (BillTypeID == "24")
                        {
                            // For type 24 the warehouse pair depends on UsedType. A value of '1'
                            // takes the Stock row joined on l.ktypeid (alias s), and any other
                            // value takes the one joined on l.KtypeId2 (table name stock).
                            sbSql.Append("  select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                            sbSql.Append("   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                            sbSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                            sbSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                            sbSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                            sbSql.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(abs(a.Price)*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(abs(a.Price)*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                            sbSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,    '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                            // BakDly and bakdlydetail are plain comma joins here; the warehouse
                            // columns come only through dlyndx l, not from a.ktypeid.
                            sbSql.Append(" bakdly a,  ");
                            sbSql.Append(" bakdlydetail e,size c,color d,  ");
                            // Both Stock joins hang off dlyndx l, which the WHERE clause ties to
                            // the line by vchcode further down.
                            sbSql.Append(" ptype b,Belrator_PTypeUnits wpu  ,dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                            sbSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ");
                            // a.Vchcode=l.Vchcode ties each line to the dlyndx rows of the same
                            // bill. If dlyndx held several rows for one vchcode, each line would
                            // repeat once for each of them.
                            sbSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  and a.Vchcode=l.Vchcode " + order_str + "");
                        }
                        else if (BillTypeID == "4")
                        {
                            // Type 4 reads account rows from MoneyBillA. The account id, code and
                            // name fill the PTypeId, PTypeCode and PTypeName columns, and the
                            // product-only columns are empty strings so the row layout matches the
                            // other shapes.
                            sbSql.Append("    select   a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,a.AtypeId  PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,     ");
                            sbSql.Append("  '' UnitQty,       ");
                            // Only Total is computed, from a.total, with the same abs and
                            // eight-decimal formatting as elsewhere.
                            sbSql.Append("  '' Price,     CASE WHEN Cast( abs(a.total)    ");
                            sbSql.Append("  as int)=  abs(a.total)  THEN Cast(Cast(  abs(a.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)    ");
                            sbSql.Append("  as decimal(20,8)) as varchar(2000)) END as Total,        ");
                            sbSql.Append("  ''  Discount,      ");
                            sbSql.Append("   '' DiscountPrice,        ");
                            sbSql.Append("  '' DiscountTotal,      ");
                            sbSql.Append("   '' Retailprice,  '0' AS Remark, a.comment,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      MoneyBillA    a left join   ");
                            sbSql.Append("     Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID    ");
                            // The GROUP BY lists every selected source column, so rows identical
                            // in all selected values fold into one. No order_str is appended, so
                            // SortID has no effect for type 4.
                            sbSql.Append("where a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   GROUP by a.DlyOrder,a.vchcode,a.UsedType,a.AtypeId,atype.UserCode,Atype.FullName,s.usercode,   s.fullname,a.Total,a.Comment     ");
                        }
                        else if (BillTypeID == "34" || BillTypeID == "6")
                        {
                            // Types 34 and 6 use the base BakDly shape, without the UsedType
                            // column and without the Stock filter used for type 218.
                            sbSql.Append(" select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                            sbSql.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                            sbSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                            sbSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                            sbSql.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                            sbSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                            // DiscountTotal takes abs of the price and of the quantity separately.
                            // Price -200, Discount 85 and Qty 3 give 510.00000000.
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                            sbSql.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,    '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                            sbSql.Append(" bakdly   ");
                            // Unlike the type 218 query, no Stock condition appears in the WHERE
                            // clause, so lines without a warehouse keep NULL KTypeCode and
                            // KTypeName.
                            sbSql.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                            sbSql.Append(" bakdlydetail e,size c,color d,  ");
                            sbSql.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                            sbSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ");
                            sbSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + order_str + "");
                        }
                        else if (BillTypeID == "11" || BillTypeID == "24")
                        {
                            // Type 11 returns the same column set as the 34 and 6 shape, from
                            // BakDly and bakdlydetail.
                            sbSql.Append(" select  a.DlyOrder DlyOrder,a.vchcode vchcode, abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                            sbSql.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                            sbSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                            sbSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                            sbSql.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs( a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                            sbSql.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                            sbSql.Append(" BakDly   ");
                            sbSql.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                            sbSql.Append(" bakdlydetail e,size c,color d,  ");
                            sbSql.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                            sbSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ");
                            sbSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + order_str + "");
                        }
                        else if (BillTypeID == "12")
                        {
                            // Type 12 returns the same column set again, from the same tables and
                            // joins.
                            sbSql.Append(" select   a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                            sbSql.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                            sbSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                            sbSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                            sbSql.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs( a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                            sbSql.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,    '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                            sbSql.Append(" BakDly   ");
                            sbSql.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                            sbSql.Append(" bakdlydetail e,size c,color d,  ");
                            sbSql.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                            sbSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ");
                            sbSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + order_str + "");
                        }
                        else
                        {
                            // Every other bill type in this family lands here, including types not
                            // listed above. It gets the base BakDly query with no filter beyond
                            // vchcode and vchtype.
                            sbSql.Append(" select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,");
                            sbSql.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                            sbSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                            sbSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                            sbSql.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                            sbSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                            sbSql.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                            sbSql.Append(" BakDly   ");
                            sbSql.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                            sbSql.Append(" bakdlydetail e,size c,color d,  ");
                            sbSql.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                            sbSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ");
                            sbSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + order_str + "");
                        }
                        // Leaves the switch with the statement built. Nothing is executed until
                        // after the switch.
                        break;
                    }
                // Woolprocess follows the Woolaudit shapes but reads DlyData and DlyDataDetail
                // instead of BakDly and bakdlydetail.
                case "Woolprocess":
                    {
                        if (BillTypeID == "218")
                        {
                            sbSql.Append(" select   a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,a.ColorId ColorID,d.Name Color,e.SizeID SizeID,c.Name Size,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,  wpu.unitid_ as unitID_, ");
                            // Quantity and total again come from the DlyDataDetail row, giving one
                            // row for each colour and size of a line.
                            sbSql.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                            sbSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                            sbSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                            sbSql.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                            sbSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty) as int)= abs(a.Price)*(a.Discount/100)*abs(e.Qty) THEN Cast(Cast(abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*abs(e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                            sbSql.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                            sbSql.Append(" DlyData  ");
                            sbSql.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                            sbSql.Append(" DlyDataDetail e,size c,color d,  ");
                            // As in the Woolaudit type 218 query, the s.TypeID<>'99999' test also
                            // drops lines that have no Stock match.
                            sbSql.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'     ");
                            sbSql.Append(" and  e.SizeID=c.SizeID and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ");
                            sbSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'   " + order_str + "");
                        }
                        else if (BillTypeID == "24")
                        {
                            // Type 24 here takes its warehouse columns through a second copy of
                            // DlyData (alias l), joined to the line on vchcode. UsedType '1'
                            // selects the s columns, and anything else selects the stock columns.
                            sbSql.Append("  select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                            sbSql.Append("   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                            sbSql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                            sbSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                            sbSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                            sbSql.Append("  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                            sbSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(abs(a.Price)*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                            sbSql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,      '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                            // The line table a has no Stock join of its own in this shape;
                            // warehouse data comes only through l.
                            sbSql.Append(" DlyData a,  ");
                            sbSql.Append(" DlyDataDetail e,size c,color d,  ");
                            // Joining a to every DlyData row l of the same bill repeats each
                            // detail row once for each line of the bill. A bill with 3 lines
                            // returns each colour and size row 3 times before grouping.
                            sbSql.Append(" ptype b,Belrator_PTypeUnits wpu  ,DlyData l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                            sbSql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ");
                            sbSql.Append("and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  and a.Vchcode=l.Vchcode ");
                            // The GROUP BY lists every selected source column plus a.comment,
                            // which folds those repeated copies back to one row each. Identical
                            // detail rows of one line fold together as well.
                            sbSql.Append("  group by a.DlyOrder,a.vchcode,a.BargainTotal,a.[Convert],a.UsedType,s.usercode, stock.usercode ,s.fullname,stock.fullname , b.TypeID  ,b.usercode  ,b.fullname , b.unit1, a.unit  , b.Unit2  ,wpu.unitid_  ,    ");
                            sbSql.Append(" e.Qty ,a.Price,    e.total, a.Discount,  ");
                            // order_str follows the GROUP BY, which is where SQL requires ORDER BY
                            // to go.
                            sbSql.Append("  b.retailprice,a.comment  ,b.Type , d.colorid ,d.name ,c.sizeid ,c.name  " + order_str + "");
                        }
                        else if (BillTypeID == "4")
                        {
                            // Type 4 reads DlyA the same way the Woolaudit type 4 query reads
                            // MoneyBillA, with account data in the product columns and empty
                            // strings elsewhere.
                            sbSql.Append("    select a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,    ");
                            sbSql.Append("   '' UnitQty,      ");
                            sbSql.Append("   '' Price,     CASE WHEN Cast( abs(a.total)      as int)=  abs(a.total)  ");
                            sbSql.Append("     THEN Cast(Cast(  abs(a.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)  ");
                            sbSql.Append("       as decimal(20,8)) as varchar(2000)) END as Total, ");
                            sbSql.Append("         ''    Discount,    ''       DiscountPrice,      ");
                            sbSql.Append("         '' DiscountTotal, ");
                            sbSql.Append("                  '' Retailprice,  '0'    AS Remark,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      DlyA    a ");
                            sbSql.Append("   left join        Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID  ");
                            // a.UsedType<>'' keeps only rows with a non-empty UsedType. Rows where
                            // UsedType is NULL also fail the test. As in the other type 4 query,
                            // no order_str is added.
                            sbSql.Append("   where a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "'  and a.UsedType<>''    GROUP by a.DlyOrder,a.vchcode,a.AtypeId,atype.UserCode,Atype.FullName,s.usercode,  ");
                            sbSql.Append("      s.fullname,a.Total,a.Comment  ");
                        }
                        else
                        {
                            // Extra WHERE text, empty for every type except 17.
                            string usedtype_str = "";
                            if (BillTypeID == "17")
                            {
                                // Type 17 keeps only lines whose Usedtype is the empty string.
                                // NULL Usedtype rows are excluded too, because NULL never equals
                                // ''.
                                usedtype_str = " and a.Usedtype='' ";
                            }
                            // This is the base DlyData shape for all remaining types, with the
                            // same columns as the base BakDly shape.
                            sbSql.Append(" select a.DlyOrder DlyOrder,a.vchcode vchcode,abs(a.BargainTotal) BargainTotal,abs(a.[Convert]) Preferential,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit, wpu.unitid_ as unitID_,  ");
                            sbSql.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                            sbSql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                            sbSql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                            sbSql.Append(" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                            sbSql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                            sbSql.Append(" CASE WHEN Cast(abs(a.Price)*(a.Discount/100)*e.Qty as int)= abs(a.Price)*(a.Discount/100)*e.Qty THEN Cast(Cast( abs(a.Price)*(a.Discount/100)*e.Qty  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price)*(a.Discount/100)*e.Qty  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                            sbSql.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                            sbSql.Append(" DlyData  ");
                            sbSql.Append(" a left join Stock  s on s.typeid =a.ktypeid,  ");
                            sbSql.Append(" DlyDataDetail e,size c,color d,  ");
                            sbSql.Append(" ptype b,Belrator_PTypeUnits wpu where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                            sbSql.Append(" and  e.SizeID=c.SizeID and a.DlyOrder=e.DlyOrder and wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ");
                            // usedtype_str is placed before order_str so the filter stays inside
                            // the WHERE clause.
                            sbSql.Append(" and a.vchcode='" + BillNumberID + "' and a.vchtype='" + BillTypeID + "' " + usedtype_str + "  " + order_str + "");
                        }
                        break;
                    }
                // Woolorder reads BakDlyOrder lines with their BakDlyOrderDetail rows. It is the
                // only branch that matches several bills at once, through billNumberList.
                case "Woolorder":
                    // PayMoneyAccount looks in BakDly for a row with the same vchcode and vchtype,
                    // usedtype '2' and an account other than one fixed id, and returns that
                    // account's name. It returns '' when there is none, and TOP 1 returns just one
                    // name when several match. distotal is the constant '0.00', and UnitRate is
                    // the constant '1'.
                    sbSql.Append("    select  abs(bdtil.BargainTotal) BargainTotal, abs(a.[Convert]) Preferential, a.ColorId ColorID,color.Name Color,bdtil.SizeID SizeID,size.Name Size, a.Vchcode,a.comment ,wu.UnitID_ unitID_, '1' UnitRate, a.DlyOrder OrderID ,a.DlyOrder,a.ptypeid AS PTypeId,'0.00' as distotal,isnull((select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + "' and ac.typeid=c.atypeid and c.usedtype='2' and c.atypeid!='000040000390000' ),'') as PayMoneyAccount,a.Vchcode AS OrderID, b.TypeId AS PTypeId,b.Standard AS PStandard,b.Type AS PType,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, b.unit1 AS Unit,  ");
                    // Quantity, total and BargainTotal come from the detail row bdtil, while Price
                    // and the discount fields come from the order line a.
                    sbSql.Append(" CASE WHEN Cast( abs(bdtil.Qty) as int)= abs(bdtil.Qty) THEN Cast(Cast(abs(bdtil.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,  ");
                    sbSql.Append("  CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price, ");
                    sbSql.Append("  CASE WHEN Cast( abs(bdtil.total)  as int)=  abs(bdtil.total)  THEN Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000)) END as Total, ");
                    // In this family DiscountPrice is read from the stored a.DiscountPrice rather
                    // than computed. Discount is returned as a decimal, not as text.
                    sbSql.Append("  cast( Discount/100 as decimal(20,8)) Discount,CASE WHEN Cast(abs(a.DiscountPrice)  as int)= abs(a.DiscountPrice) THEN Cast(Cast(abs(a.DiscountPrice)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.DiscountPrice)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,");
                    // DiscountTotal multiplies the stored discounted price by the detail quantity
                    // and stays decimal(18,8) instead of text.
                    sbSql.Append("   Cast( abs(a.DiscountPrice*bdtil.Qty)  as decimal(18,8)) DiscountTotal,  ");
                    sbSql.Append("  '' AS Retailprice, ");
                    // Remark holds a.toqty converted to the line's unit. When a.unit is 1 or more
                    // and UnitRate is positive, toqty is divided by UnitRate; otherwise it is used
                    // as is, and NULL becomes 0. With toqty 24, unit 1 and UnitRate 12, Remark is
                    // '2.00000000'. With unit 0 it is '24.00000000'.
                    sbSql.Append("  CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0  then a.toqty / a.UnitRate else a.toqty end),'0') )  ");
                    sbSql.Append("  THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(20,8)) as varchar(2000)) END AS Remark,  ");
                    // BarCode is ToQty minus that converted quantity, so the example above gives
                    // 24 − 2 = 22, and the result is 0 when no conversion applies. The subtraction
                    // makes this column numeric rather than text.
                    sbSql.Append(" (CASE WHEN Cast( abs(a.ToQty) as int)= abs(a.ToQty) THEN Cast(Cast(abs(a.ToQty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.ToQty) as decimal(18,2)) as decimal(18,2)) END )- (CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )   ");
                    sbSql.Append("  THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(18,2)) as decimal(18,2))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty /a.UnitRate else a.toqty end),'0') ) as decimal(20,8)) as varchar(2000)) END) AS BarCode,  ");
                    // PassQty repeats the BarCode expression word for word, so the two columns
                    // carry the same value.
                    sbSql.Append(" (CASE WHEN Cast( abs(a.ToQty) as int)= abs(a.ToQty) THEN Cast(Cast(abs(a.ToQty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.ToQty) as decimal(18,2)) as decimal(18,2)) END )- (CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )   ");
                    sbSql.Append(" THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(18,2)) as decimal(18,2))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty /a.UnitRate else a.toqty end),'0') ) as decimal(20,8)) as varchar(2000)) END) AS PassQty   ");
                    // Detail, Color, size and Stock are left joins, so an order line with no
                    // detail row still appears, with NULL detail values. Colour comes from the
                    // line (a.ColorId), and size comes from the detail row.
                    sbSql.Append(" from BakDlyOrder a  left join BakDlyOrderDetail  bdtil on bdtil.DlyOrder= a.DlyOrder   left join Color on color.ColorID=a.ColorId left join size on size.SizeId=bdtil.SizeID   left join Stock  s on s.typeid =a.ktypeid ,  ");
                    // Belrator_Units is matched by unit name against b.unit1, so unitID_ is NULL
                    // when no unit row carries that name.
                    sbSql.Append("  ptype b   left join Belrator_Units wu on wu.FullName=b.unit1  ");
                    sbSql.Append("  where a.ptypeid=b.typeId    ");
                    // billNumberList is already quoted, so input A1,B2 becomes 'A1','B2'.
                    // BillTypeID still goes in as a single escaped literal.
                    sbSql.Append("  and a.vchcode in (" + billNumberList + ") and a.vchtype='" + BillTypeID + "'  ");
                    // The GROUP BY covers the selected source columns plus bdtil.discounttotal, so
                    // rows identical in all of them fold into one.
                    sbSql.Append("    group by  bdtil.BargainTotal  ,  a.[Convert]  ,   ");
                    sbSql.Append("   a.ptypeid,bdtil.discounttotal,a.Vchcode,b.typeid,b.Standard,b.Type,b.usercode,b.fullname,s.usercode  ");
                    sbSql.Append(" ,s.fullname,bdtil.Qty,a.ToQty,a.Price,a.DiscountPrice, bdtil.total ");
                    // order_str comes after the GROUP BY, as in the grouped Woolprocess query.
                    sbSql.Append("  ,a.discount, a.toqty,wu.UnitID_ ,b.Unit1  ,a.DlyOrder,a.UnitRate,a.unit,a.comment  ,a.ColorId  ,color.Name  ,bdtil.SizeID  ,size.Name    " + order_str + "");
                    break;
                default:
                    // An unknown IsBusiness leaves the statement as a single space, which is still
                    // handed to the helper below.
                    sbSql.Append(" ");
                    break;
            }
            // getDbHelper picks the helper for DbName, and sql_table runs the text with dataTable.
            // This method has no error handling around the call, so any exception it throws
            // reaches the caller.
            dataTable = SQLDBManger.getDbHelper(DbName).sql_table(sbSql.ToString(), dataTable);
            return dataTable;
        }

        /// <summary>
        /// Turns a comma-separated list into SQL string literals joined by commas, for use inside
        /// IN (...). Each item is trimmed. An item already wrapped in single quotes has them
        /// removed and its doubled quotes undone, so quoted and unquoted input give the same
        /// result. Every remaining quote is then doubled, and the item is wrapped again.
        /// </summary>
        private static string ToQuotedList(string list)
        {
            if (list == null)
            {
                // A null list gives an empty string, so nothing is placed between the IN
                // parentheses.
                return "";
            }
            // Example: A1, 'B''2' ,C trims to A1, 'B''2' and C, and the middle item unwraps to
            // B'2. An empty input string splits into one empty item. A lone ' is shorter than two
            // characters, so it is kept as it is.
            var items = list.Split(',').Select(p => p.Trim()).Select(p =>
                (p.Length >= 2 && p.StartsWith("'") && p.EndsWith("'")) ? p.Substring(1, p.Length - 2).Replace("''", "'") : p);
            // The example becomes 'A1','B''2','C'. An empty item becomes '', and a lone quote
            // becomes ''''.
            return string.Join(",", items.Select(p => "'" + p.Replace("'", "''") + "'").ToArray());
        }
    }
}
