using System.Collections.Generic;

namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method UpLoadBillAcceptanceServer (the BelratorValue JSON): the bill head and its rows.
    /// </summary>
    public class YanhuoRootObject
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        /// <summary>
        /// This BillNumberID and the one inside Billndex are separate keys and may carry different
        /// values.
        /// </summary>
        public string BillNumberID { get; set; }
        /// <summary>
        /// The spelling Billndex is the JSON key; renaming the property leaves the head null.
        /// </summary>
        public BillndexObject Billndex { get; set; }
        public List<BillListObject> BillList { get; set; }

        /// <summary>
        /// The bill head.
        /// </summary>
        public class BillndexObject
        {
            /// <summary>
            /// Every head field is a string, null when the client leaves its key out.
            /// </summary>
            public string OrderCode { get; set; }
            public string ETypeID_ { get; set; }
            public string UserTypeID { get; set; }
            public string BillNumberID { get; set; }
            public string BillType { get; set; }
            public string STypeID_ { get; set; }
            public string LoginId { get; set; }
            public string LoginName { get; set; }
            public string BarterType { get; set; }
            public string BillCode { get; set; }
            public string UserFullName { get; set; }
            public string Logindate { get; set; }
            public string BillDate { get; set; }
            public string BTypeID_ { get; set; }
            /// <summary>
            /// sumQty and sumTotal arrive as sent; nothing here checks them against the rows.
            /// </summary>
            public string sumQty { get; set; }
            public string sumTotal { get; set; }
            public string STypeID2_ { get; set; }
            public string KTypeID_ { get; set; }
            public string KTypeID2_ { get; set; }
            public string DTypeID_ { get; set; }
            public string Comment { get; set; }
            public string PriceTrack { get; set; }
            public string PreferenceMoney { get; set; }
            public string VipCardID { get; set; }
            public string PayATypeID_ { get; set; }
            public string PayATypeName { get; set; }
            public string PayMoney { get; set; }
        }

        /// <summary>
        /// A bill row. The web service reads the rows through a DataTable built by reflection
        /// (column name = property name), so the names are the ones it looks up.
        /// </summary>
        public class BillListObject
        {
            /// <summary>
            /// Casing and spelling, uintName and uintRate included, are the column names looked up,
            /// so keep them exactly.
            /// </summary>
            public string detailRowID { get; set; }
            public string pTypeID_ { get; set; }
            public string pTypeName { get; set; }
            public string kTypeID_ { get; set; }
            public string kTypeID2_ { get; set; }
            public string sTypeID_ { get; set; }
            public string unitID_ { get; set; }
            public string unitNum { get; set; }
            /// <summary>
            /// uintName and uintRate are separate columns from unitID_ and unitNum; each is looked
            /// up by its own name.
            /// </summary>
            public string uintName { get; set; }
            public string uintRate { get; set; }
            public string SourceQty { get; set; }
            /// <summary>
            /// Quantities, prices and discounts are text like every other column of the row.
            /// </summary>
            public string pDAQty { get; set; }
            public string pDAPrice { get; set; }
            public string pDADiscount { get; set; }
            public string pDADiscountPrice { get; set; }
            public string comment { get; set; }
            public string detailType { get; set; }
            public string usedType { get; set; }
            public string colorID { get; set; }
            public string colorName { get; set; }
            public string sizeID { get; set; }
            public string sizeName { get; set; }
            public string Stockuniqueid { get; set; }
            public string serial { get; set; }
            public string orderID { get; set; }
            public string goodsorder { get; set; }
            public string goodsnumber { get; set; }
            public string producedate { get; set; }
            public string validdate { get; set; }
            public string ParBarcode { get; set; }
            public string PackQty { get; set; }
            public string PreferenTotal { get; set; }
        }
    }
}
