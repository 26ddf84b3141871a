namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class Belrator_BillIndex_List
    {
        /// <summary>
        /// All members except Num are strings, so quantities, prices, rates and dates stay as the
        /// text they were given and must be parsed by the reader.
        /// </summary>
        public string BillNumberID { get; set; }
        public string DetailRowID { get; set; }
        public string PTypeID_ { get; set; }
        public string PTypeName { get; set; }
        public string KTypeID_ { get; set; }
        public string KTypeID2_ { get; set; }
        public string UnitID_ { get; set; }
        /// <summary>
        /// Serializers bind by property name, so renaming UintNum, UintName or UintRate changes the
        /// field names that are read and written.
        /// </summary>
        public string UintNum { get; set; }
        public string UintName { get; set; }
        public string UintRate { get; set; }
        public string PDAQty { get; set; }
        public string PDAPrice { get; set; }
        public string PDADiscount { get; set; }
        public string PDADistPrice { get; set; }
        public string Comment { get; set; }
        public string SourceOrderBillID { get; set; }
        public string SourceOrderDlyOrder { get; set; }
        public string SourceNoticeBillID { get; set; }
        public string SourceNoticeDlyOrder { get; set; }
        public string VipDiscount { get; set; }
        public string StockQty { get; set; }
        public string Stockuniqueid { get; set; }
        public string DistTotal { get; set; }
        public string PreferenTotal { get; set; }
        public string UsedType { get; set; }
        public string DetailType_ { get; set; }
        public string GoodSorder { get; set; }
        public string GoodsNumber { get; set; }
        public string ProduceDate { get; set; }
        public string ValidDate { get; set; }
        public string Serial { get; set; }
        public string ColorID { get; set; }
        public string ColorName { get; set; }
        public string SizeID { get; set; }
        public string SizeName { get; set; }
        public string OrderID { get; set; }
        public string ParBarcode { get; set; }
        public string PackQty { get; set; }
        public string STypeID_ { get; set; }
        public string SourceQty { get; set; }
        /// <summary>
        /// Num is the only int member. It is 0 when it is not set or is missing from the incoming
        /// data.
        /// </summary>
        public int Num { get; set; }
    }
}
