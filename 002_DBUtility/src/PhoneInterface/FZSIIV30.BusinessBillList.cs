/*
 * Builds and runs one T-SQL query that lists the detail lines of a document for a report, and
 * returns them as a DataTable. GetBusinessBillListReport first turns SortID into an optional ORDER
 * BY on UnitQty, Total or Price. IsBusiness then picks the table family: draft, processed or
 * order. Within that family, BillTypeID picks the column set and filters. The finished text goes
 * to the database helper chosen by DbName. Each branch except the default one filters on the
 * document number and type, and these reach the SQL only after EscapeLiteral or ToLiteralList have
 * quoted them. No state is kept between calls.
 */
using System.Text;
using System.Data;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 飞卓SII系列版本
    /// </summary>
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 销售明细统计
        /// </summary>
        public override DataTable GetBusinessBillListReport(string DbName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            // The query text is built in pieces. Exactly one branch of the switch below appends a
            // complete SELECT, and the finished string is run once at the end.
            StringBuilder Sql = new StringBuilder();
            // This empty table is passed to the database helper together with the query. The table
            // the helper returns replaces it and becomes the method's result.
            DataTable Dt = new DataTable();
            // OrderStr stays empty unless SortID is one of "1" through "6". A null SortID, or any
            // other value such as "7" or "", leaves the rows in whatever order the database
            // returns them.
            string OrderStr = "";
            // This null check guards the ToString and Trim calls below, so a null SortID simply
            // means no ordering.
            if (SortID != null)
            {
                // The comparison is made on the trimmed text, so " 1 " selects the same ordering
                // as "1".
                if (SortID.ToString().Trim() == "1")
                {
                    // UnitQty, Total and Price are produced as varchar text by the queries below,
                    // so they are cast back to DECIMAL(20,8) for sorting. Sorting the raw text
                    // would put "10" before "9".
                    OrderStr = " order by cast(UnitQty as DECIMAL(20,8)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    // "2" is the ascending counterpart of "1". The same odd/even pairing repeats
                    // for Total (3 and 4) and Price (5 and 6).
                    OrderStr = " order by cast(UnitQty as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    // Orders by line amount, largest first. "4" reverses it.
                    OrderStr = " order by cast(Total as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    OrderStr = " order by cast(Total as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    // Orders by unit price, highest first. "6" reverses it.
                    OrderStr = " order by cast(Price as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    OrderStr = " order by cast(Price as DECIMAL(20,8)) asc  ";
                }
            }

            // IsBusiness picks the source tables. "Wooldraft" reads BakDly with bakdlydetail,
            // "Woolprocess" reads DlyData with DlyDataDetail (and DlyA for account lines), and
            // "Woolorder" reads BakDlyOrder with BakDlyOrderDetail. The match is exact and
            // case-sensitive, and a null IsBusiness goes to default.
            switch (IsBusiness)
            {
                // Each query in this case reads the BakDly table family. BillTypeID chooses which
                // column set and filters are used.
                case "Wooldraft":
                    // Within each stage the checks are one if/else chain, so only one block appends
                    // its SQL text.
                    if (BillTypeID == "218")//指定合并中的要货单 
                    {
                        // Header row a is joined to detail rows e on DlyOrder, and to size c and
                        // color d through e. This produces one output row per size/colour cell of
                        // a document line. abs() drops the sign of stored quantities and amounts,
                        // so a line stored with Qty -3 is reported as 3.
                        Sql.Append("  select  abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId, b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        // Each numeric column is turned into text through decimal(20,8), so a
                        // quantity of 3 comes out as "3.00000000". Consumers of the table receive
                        // strings, not numbers.
                        Sql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        Sql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price) as  decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        Sql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        // Discount is divided by 100 and returned as a fraction. For a decimal
                        // Discount of 85, the column reads 0.85000000.
                        Sql.Append("  Cast(Cast( (a.Discount/100) as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        // DiscountPrice is Price times that fraction, and DiscountTotal multiplies
                        // again by the detail quantity. With Price 20, the 85 above and Qty 3,
                        // these give 17 and 51.
                        Sql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100) as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        Sql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        // In this shape Remark is the constant '0', BarCode is taken from the
                        // product's Type column, and colour and size ids and names come from the
                        // detail row.
                        Sql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        Sql.Append(" BakDly   ");
                        // The unit lookup matches UnitNum to SingleUnit + 1, so a line with
                        // SingleUnit 0 picks the product's unit row numbered 1. Because it is a
                        // left join, a missing unit row leaves unitID_ null instead of dropping
                        // the line. Unit is chosen by a.unit: '0' gives Unit1, '1' gives Unit2,
                        // and any other value gives null.
                        Sql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        Sql.Append(" bakdlydetail e,size c,color d,  ");
                        // The s.TypeID<>'99999' test sits in WHERE. It therefore drops lines whose
                        // stock is that id, and also lines with no matching Stock row, because a
                        // null s.TypeID does not satisfy the comparison.
                        Sql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  ");
                        Sql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        // Both caller values pass through EscapeLiteral before being placed inside
                        // quotes. OrderStr, when set, is appended last so it follows the whole
                        // WHERE clause.
                        Sql.Append("and a.vchcode='" + EscapeLiteral(BillNumberID) + "' and a.vchtype='" + EscapeLiteral(BillTypeID) + "'   " + OrderStr);
                    }
                    else if (BillTypeID == "24")//备用，没用到
                    {
                        // Unlike the other shapes, the warehouse code and name come through the
                        // document index dlyndx. UsedType '1' reads the Stock row named by
                        // l.ktypeid; any other UsedType reads the one named by l.KtypeId2.
                        Sql.Append("  select abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                        Sql.Append("   case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        Sql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        Sql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price) as  decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        Sql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        Sql.Append("  Cast(Cast( (a.Discount/100) as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        Sql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100) as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        Sql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty ) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        Sql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        Sql.Append(" BakDly a left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        Sql.Append(" bakdlydetail e,size c,color d,  ");
                        // The two Stock joins hang off l and are aliased s and stock. A missing
                        // stock row leaves the chosen code and name null rather than removing the
                        // line.
                        Sql.Append(" ptype b ,dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        Sql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder   ");
                        // dlyndx is tied to the document by the final a.Vchcode=l.Vchcode
                        // condition. Without it, every index row would pair with every line.
                        Sql.Append("and a.vchcode='" + EscapeLiteral(BillNumberID) + "' and a.vchtype='" + EscapeLiteral(BillTypeID) + "'  and a.Vchcode=l.Vchcode " + OrderStr);
                    }
                    else if (BillTypeID == "35" || BillTypeID == "36" || BillTypeID == "66")
                    {
                        //退调换，上红下紫，
                        Sql.Append(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,");
                        // This is an account-level shape: no product, colour or size tables are
                        // joined. The line's account from Atype fills PTypeCode and PTypeName, and
                        // blank strings keep the column names the detail shapes use. Only Total is
                        // computed, here with decimal(22,8).
                        Sql.Append("CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                        Sql.Append(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        // BillNumberID may hold several document numbers in this shape.
                        // ToLiteralList turns "A1,A2" into 'A1','A2' for the IN list. Only lines
                        // with usedtype '1' are read.
                        Sql.Append(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice,  '0' AS Remark,'' BarCode from BakDly a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + ToLiteralList(BillNumberID) + ") and a.vchtype='" + EscapeLiteral(BillTypeID) + "' ");
                        // The account is matched on both typeid and BranchId, so an account row
                        // from another branch does not join.
                        Sql.Append(" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID" + OrderStr);
                    }
                    else if (BillTypeID == "4" || BillTypeID == "66" || BillTypeID == "36")
                    {

                        //退调换，上红下紫，
                        Sql.Append("    select DISTINCT a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId  PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,     ");
                        Sql.Append("  '' UnitQty,      CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8))  ");
                        // Price is formatted like the detail shapes, but no quantity is involved.
                        // DiscountTotal below is simply the absolute discounted price.
                        Sql.Append("  as varchar(20))  ELSE Cast(Cast(abs(a.Price) as  decimal(20,8)) as varchar(2000)) END AS Price,     CASE WHEN Cast( abs(a.total)    ");
                        Sql.Append("  as int)=  abs(a.total)  THEN Cast(Cast(  abs(a.total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)    ");
                        Sql.Append(" as decimal(20,8)) as varchar(2000)) END as Total,      Cast(Cast( (a.Discount/100) as decimal(20,8)) as varchar(2000))  as   ");
                        Sql.Append("   Discount,     CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  ");
                        Sql.Append("  as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100) as decimal(20,8)) as varchar(2000)) END AS   ");
                        Sql.Append("    DiscountPrice,      CASE WHEN Cast(abs(a.Price*(a.Discount/100)) as int)= abs(a.Price*(a.Discount/100)) THEN   ");
                        Sql.Append("    Cast(Cast( abs(a.Price*(a.Discount/100)) as decimal(20,8)) as varchar(2000))     ");
                        Sql.Append("   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,      ");
                        Sql.Append("   '' Retailprice,   '0' AS Remark, a.comment  ,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      BakDly    a left join   ");
                        Sql.Append("     Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID    ");
                        // GROUP BY over all selected source columns, together with DISTINCT,
                        // collapses identical lines into one row. No OrderStr is appended here, so
                        // SortID has no effect on this shape.
                        Sql.Append(" where a.vchcode='" + EscapeLiteral(BillNumberID) + "' and a.vchtype='" + EscapeLiteral(BillTypeID) + "' GROUP by a.DlyOrder ,a.vchcode ,a.AtypeId  ,atype.UserCode ,Atype.FullName,s.usercode, s.fullname , a.Price,a.total,a.Discount,a.comment ");

                    }
                    else if (BillTypeID == "12")//退货
                    {

                        // This shape uses the same joins and columns as the general draft case,
                        // but no OrderStr is appended, so SortID is ignored.
                        Sql.Append("  select abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        Sql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        Sql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        Sql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000)) END as Total,    ");
                        Sql.Append("  Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        Sql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        Sql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        // UsedType is derived from the sign of the detail total instead of being
                        // read. A detail total of 30 gives 2, and -30 or 0 gives 1.
                        Sql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total>0 then 2 else 1 end as UsedType   from     ");
                        Sql.Append(" BakDly   ");
                        Sql.Append(" a left join Stock  s on s.typeid =a.ktypeid  left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ,  ");
                        Sql.Append(" bakdlydetail e,size c,color d,  ");
                        Sql.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        Sql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        Sql.Append("and a.vchcode='" + EscapeLiteral(BillNumberID) + "' and a.vchtype='" + EscapeLiteral(BillTypeID) + "'");
                    }
                    else
                    {
                        // This general draft shape is used for every BillTypeID not matched above,
                        // including an empty or null one. No usedtype or stock filter is applied,
                        // so all lines of the document are returned.
                        Sql.Append("  select abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,A.UsedType, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        Sql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        Sql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        Sql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as decimal(20,8)) as varchar(2000)) END as Total,    ");
                        Sql.Append("  Cast(Cast( (a.Discount/100) as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                        Sql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        Sql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        Sql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice) as  decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        Sql.Append(" BakDly   ");
                        // Same unit and warehouse joins as the 218 shape, but without the stock
                        // exclusion, so lines with no Stock row keep null warehouse columns.
                        Sql.Append(" a left join Stock  s on s.typeid =a.ktypeid  left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ,  ");
                        Sql.Append(" bakdlydetail e,size c,color d,  ");
                        Sql.Append(" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        Sql.Append(" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                        Sql.Append("and a.vchcode='" + EscapeLiteral(BillNumberID) + "' and a.vchtype='" + EscapeLiteral(BillTypeID) + "'   " + OrderStr);
                    }
                    break;

                // In this case, product lines come from DlyData with DlyDataDetail, and account
                // lines come from DlyA.
                case "Woolprocess":
                    if (BillTypeID == "218")//指定合并中的要货单 
                    {
                        // Same columns as the draft 218 shape, read from the processed tables.
                        Sql.Append(" select abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        Sql.Append(" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty)  as  decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        Sql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        Sql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000)) END as Total,    ");
                        Sql.Append(" Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,     ");
                        Sql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        Sql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        Sql.Append(" CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        Sql.Append(" DlyData  ");
                        Sql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ,  ");
                        Sql.Append(" DlyDataDetail e,size c,color d,  ");
                        // Besides the stock exclusion, only lines with usedtype '1' are kept here.
                        Sql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  and a.usedtype='1'    ");
                        Sql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder   ");
                        Sql.Append("and a.vchcode='" + EscapeLiteral(BillNumberID) + "' and a.vchtype='" + EscapeLiteral(BillTypeID) + "'   " + OrderStr);
                    }
                    else if (BillTypeID == "24")//备用，没用到
                    {
                        // The warehouse is again chosen through dlyndx by UsedType: l.ktypeid for
                        // '1', and l.KtypeId2 otherwise.
                        Sql.Append("select  abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        Sql.Append("CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        Sql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        Sql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000)) END as Total,    ");
                        Sql.Append("  Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,     ");
                        Sql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        Sql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        Sql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as  decimal(20,8)) as varchar(2000)) END AS Retailprice,    '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        Sql.Append(" DlyData a left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        Sql.Append(" DlyDataDetail e,size c,color d,  ");
                        Sql.Append(" ptype b, dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        Sql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        // dlyndx is tied to the document by vchcode, as in the draft version.
                        Sql.Append("and a.vchcode='" + EscapeLiteral(BillNumberID) + "' and a.vchtype='" + EscapeLiteral(BillTypeID) + "'   and a.Vchcode=l.Vchcode  " + OrderStr);
                    }
                    else if (BillTypeID == "35" || BillTypeID == "36" || BillTypeID == "66")
                    {
                        //退调换，上红下紫，
                        Sql.Append(" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,");
                        // Account lines here are read from DlyA. This version always sorts by
                        // dlyorder and ignores SortID.
                        Sql.Append("CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                        Sql.Append(" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                        // The IN list is built by ToLiteralList, so several comma-separated
                        // document numbers can be requested at once.
                        Sql.Append(" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice,  '0' AS Remark,'' BarCode from DlyA a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + ToLiteralList(BillNumberID) + ") and a.vchtype='" + EscapeLiteral(BillTypeID) + "' ");
                        Sql.Append(" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID order by a.dlyorder");
                    }
                    else if (BillTypeID == "4" || BillTypeID == "66" || BillTypeID == "36")
                    {

                        //退调换，上红下紫，
                        Sql.Append("    select DISTINCT a.DlyOrder DlyOrder,a.vchcode vchcode,a.AtypeId PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,    ");
                        // Only Total is filled in this processed account shape; price and discount
                        // columns are blank strings.
                        Sql.Append("   '' UnitQty,      ");
                        Sql.Append("   '' Price,     CASE WHEN Cast( abs(a.total)      as int)=  abs(a.total)  ");
                        Sql.Append("     THEN Cast(Cast(  abs(a.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)  ");
                        Sql.Append("      as   decimal(20,8)) as varchar(2000)) END as Total, ");
                        Sql.Append("         ''    Discount,    ''       DiscountPrice,      ");
                        Sql.Append("         '' DiscountTotal, ");
                        Sql.Append("                  '' Retailprice,   '0'  AS Remark,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      DlyA    a ");
                        Sql.Append("   left join        Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID  ");
                        // a.UsedType<>'' drops lines whose UsedType is empty. Null UsedType lines
                        // are dropped too, because a comparison with null is not true.
                        Sql.Append("   where a.vchcode='" + EscapeLiteral(BillNumberID) + "' and a.vchtype='" + EscapeLiteral(BillTypeID) + "'  and a.UsedType<>''    ");
                        Sql.Append("        GROUP by a.DlyOrder ,a.vchcode ,a.AtypeId  ,atype.UserCode ,Atype.FullName,s.usercode, s.fullname ,a.total,a.comment   ");
                    }
                    else if (BillTypeID == "12")//退货
                    {
                        // DISTINCT removes rows that repeat every selected column, which can occur
                        // when joins match more than once.
                        Sql.Append("  select DISTINCT abs(e.Tax_Total) Tax_Total,  a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        Sql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        Sql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        Sql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total) as   decimal(20,8)) as varchar(2000)) END as Total,    ");
                        Sql.Append("  Cast(Cast( (a.Discount/100) as   decimal(20,8)) as varchar(2000))  as  Discount,     ");
                        Sql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as  decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        Sql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        // Here UsedType comes from the sign of the header total, not the detail.
                        // a.total -30 gives 2, and 30 or 0 gives 1.
                        Sql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when a.total<0 then 2 else 1 end as UsedType  from     ");
                        Sql.Append("DlyData  ");
                        Sql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        Sql.Append(" DlyDataDetail e,size c,color d,  ");
                        Sql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        Sql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        Sql.Append("and a.vchcode='" + EscapeLiteral(BillNumberID) + "' and a.vchtype='" + EscapeLiteral(BillTypeID) + "'" + OrderStr);

                    }
                    else
                    {
                        // Holds extra WHERE text. It stays empty for every type except "17".
                        string SqlStr = "";
                        // For type "17", only lines with an empty UsedType are returned. Lines
                        // with any UsedType value, or null, are excluded.
                        if (BillTypeID == "17") { SqlStr = " and a.Usedtype='' "; }
                        Sql.Append("  select abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode vchcode,a.UsedType,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                        Sql.Append("   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                        Sql.Append(" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000)) END AS Price,    ");
                        Sql.Append(" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as  decimal(20,8)) as varchar(2000)) END as Total,    ");
                        Sql.Append("  Cast(Cast( (a.Discount/100)  as  decimal(20,8)) as varchar(2000))  as  Discount,     ");
                        Sql.Append(" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                        Sql.Append(" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as  decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as   decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                        Sql.Append("  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)  as   decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                        Sql.Append("DlyData  ");
                        Sql.Append(" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                        Sql.Append(" DlyDataDetail e,size c,color d,  ");
                        Sql.Append(" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                        Sql.Append(" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                        // SqlStr is placed before OrderStr so the extra condition stays inside the
                        // WHERE clause.
                        Sql.Append("and a.vchcode='" + EscapeLiteral(BillNumberID) + "' and a.vchtype='" + EscapeLiteral(BillTypeID) + "'" + SqlStr + "  " + OrderStr);
                    }
                    break;

                // This case reads BakDlyOrder with its detail. BillNumberID may list several
                // orders, and SortID is honoured.
                case "Woolorder":
                    // PayMoneyAccount is a scalar subquery that names the payment account from
                    // UsedType '2' draft lines of the same document. isnull turns "no such line"
                    // into ''. If it matches more than one row, the first row found is used.
                    Sql.Append("    select abs(bdtil.Tax_Total) Tax_Total,a.vchcode vchcode,a.DlyOrder OrderID, abs(bdtil.BargainTotal) BargainTotal, abs(bdtil.[Convert]) Preferential,a.ColorId ColorID,color.Name Color,bdtil.SizeID SizeID,size.Name Size,  a.Vchcode,a.comment ,wu.UnitID_ unitID_, '1' UnitRate, a.DlyOrder OrderID ,a.DlyOrder,a.ptypeid AS PTypeId,'0.00' as distotal,isnull((select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + EscapeLiteral(BillTypeID) + "' and ac.typeid=c.atypeid and c.usedtype='2' and c.atypeid!='000040000390000' ),'') as PayMoneyAccount,a.Vchcode AS OrderID, b.TypeId AS PTypeId,b.Standard AS PStandard,b.Type AS PType,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, b.unit1 AS Unit,  ");
                    // bdtil is a left join, so an order line without detail rows still appears,
                    // with null Qty and Total columns.
                    Sql.Append(" CASE WHEN Cast( abs(bdtil.Qty) as int)= abs(bdtil.Qty) THEN Cast(Cast(abs(bdtil.Qty) as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.Qty) as  decimal(20,8)) as varchar(2000)) END as UnitQty,  ");
                    Sql.Append("  CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)  as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price) as    decimal(20,8)) as varchar(2000)) END AS Price, ");
                    Sql.Append("  CASE WHEN Cast( abs(bdtil.total)  as int)=  abs(bdtil.total)  THEN Cast(Cast(  abs(bdtil.total)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(bdtil.total)  as  decimal(20,8)) as varchar(2000)) END as Total, ");
                    // Unlike the other shapes, DiscountPrice and DiscountTotal are read from
                    // stored columns, not computed from Discount. Discount itself stays a decimal
                    // here rather than text.
                    Sql.Append("    cast( Discount/100 as decimal(20,8)) Discount,CASE WHEN Cast(abs(a.DiscountPrice)  as int)= abs(a.DiscountPrice) THEN Cast(Cast(abs(a.DiscountPrice) as   decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.DiscountPrice) as   decimal(20,8)) as varchar(2000)) END AS DiscountPrice,");
                    Sql.Append("  CASE WHEN Cast( abs(bdtil.discounttotal)  as int)= abs(bdtil.discounttotal)  THEN Cast(Cast( abs(bdtil.discounttotal)  as  decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.discounttotal)  as  decimal(20,8)) as varchar(2000)) END AS DiscountTotal, ");
                    Sql.Append(" '' AS Retailprice, ");
                    // Remark holds the smaller of the detail quantity and its ToQty. Qty 10 with
                    // ToQty 4 gives 4; with ToQty 12 it gives 10.
                    Sql.Append("  CASE WHEN bdtil.qty - bdtil.ToQty < 0 THEN bdtil.qty  ELSE bdtil.ToQty END Remark,");
                    // BarCode is the absolute detail quantity minus the header's ToQty converted
                    // to the line's unit. ToQty is divided by UnitRate only when unit is 1 or more
                    // and UnitRate is positive, and a null becomes 0. With Qty 5, ToQty 24,
                    // UnitRate 12 and unit 1, 24 / 12 = 2, so BarCode is 3.
                    Sql.Append("  (ABS(bdtil.Qty)) - (CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / ");
                    Sql.Append("   a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )    ");
                    Sql.Append("  THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(18,2)) as decimal(18,2))  ");
                    Sql.Append("   ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty /a.UnitRate else a.toqty end),'0') ) as  decimal(20,8)) as varchar(2000)) END) AS BarCode,  ");
                    // PassQty is that converted ToQty on its own, which is 2 in the example above.
                    // Whole values are cast to decimal(18,2), while fractional ones become
                    // decimal(20,8) text.
                    Sql.Append(" (CASE WHEN Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )  as int)=abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') )   ");
                    Sql.Append(" THEN Cast(Cast( abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty / a.UnitRate else a.toqty end),'0') ) as decimal(18,2)) as decimal(18,2))  ELSE Cast(Cast(abs(isnull((case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 then a.toqty /a.UnitRate else a.toqty end),'0') ) as  decimal(20,8)) as varchar(2000)) END) AS PassQty   ");
                    // Colour comes from the header a and size from the detail bdtil, both through
                    // left joins, so a missing colour or size row leaves its name null.
                    Sql.Append(" from BakDlyOrder a  left join BakDlyOrderDetail  bdtil on bdtil.DlyOrder= a.DlyOrder   left join Color on color.ColorID=a.ColorId left join size on size.SizeId=bdtil.SizeID  left join Stock  s on s.typeid =a.ktypeid ,  ");
                    // The unit id is found by matching the unit's full name to the product's Unit1
                    // text. An unmatched name leaves unitID_ null.
                    Sql.Append("  ptype b   left join Belrator_Units wu on wu.FullName=b.unit1  ");
                    Sql.Append("  where a.ptypeid=b.typeId   ");
                    // The IN list from ToLiteralList lets one call return lines from several
                    // orders.
                    Sql.Append("  and a.vchcode in (" + ToLiteralList(BillNumberID) + ") and a.vchtype='" + EscapeLiteral(BillTypeID) + "'  ");
                    // GROUP BY lists the source columns used in the select, which collapses rows
                    // the joins repeat exactly. The sort, if any, is appended after it.
                    Sql.Append("    group by  bdtil.ToQty,bdtil.BargainTotal ,  bdtil.[Convert],bdtil.Tax_Total, ");
                    Sql.Append("   a.ptypeid,bdtil.discounttotal,a.Vchcode,b.typeid,b.Standard,b.Type,b.usercode,b.fullname,s.usercode  ");
                    Sql.Append(" ,s.fullname,bdtil.Qty,a.ToQty,a.Price,a.DiscountPrice, bdtil.total ");
                    Sql.Append("  ,a.discount, a.toqty,wu.UnitID_ ,b.Unit1  ,a.DlyOrder,a.UnitRate,a.unit,a.comment ,a.ColorId  ,color.Name  ,bdtil.SizeID  ,size.Name,a.Qty     " + OrderStr);
                    break;

                // Any other IsBusiness value, null included, leaves a single space as the query
                // text, and that is still passed to the database helper below.
                default:
                    Sql.Append(" ");
                    break;
            }

            // DbName selects which database helper runs the query. The table it returns is the
            // method's result as-is.
            Dt = SQLDBManger.getDbHelper(DbName).sql_table(Sql.ToString(), Dt);
            return Dt;
        }

        /// <summary>
        /// Makes a value usable inside a single-quoted SQL literal. A null becomes an empty string
        /// and each ' is doubled, so ab'c becomes ab''c. The caller supplies the surrounding
        /// quotes.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma-separated list into escaped, quoted SQL literals that sit inside the
        /// parentheses of an IN clause.
        /// </summary>
        private static string ToLiteralList(string values)
        {
            // A null or empty input yields one empty item, so the result is '' and the IN matches
            // only an empty vchcode. Consecutive commas likewise produce '' entries.
            string[] items = (values ?? "").Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Each item is trimmed of spaces, then of any leading or trailing quote marks,
                // before escaping and re-quoting. So " 'A1' " becomes 'A1', and a'b becomes
                // 'a''b'.
                items[i] = "'" + EscapeLiteral(items[i].Trim().Trim('\'')) + "'";
            }
            // Items are joined with commas and no spaces, so "A1, A2" gives 'A1','A2'.
            return string.Join(",", items);
        }
    }
}
