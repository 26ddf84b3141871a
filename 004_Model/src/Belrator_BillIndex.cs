namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class Belrator_BillIndex
    {
        /// <summary>
        /// Every member is a string, numbers and dates included. A value keeps exactly the text it
        /// was given, and parsing is left to the reader.
        /// </summary>
        public string BillNumberID { get; set; }
        public string BillType { get; set; }
        public string KTypeID_ { get; set; }
        public string KTypeID2_ { get; set; }
        /// <summary>
        /// SumQty, SumTotal, PreferenceMoney and PayMoney hold numbers as text. An empty or null
        /// value must be handled before parsing.
        /// </summary>
        public string SumQty { get; set; }
        public string SumTotal { get; set; }
        public string PreferenceMoney { get; set; }
        public string PayATypeID_ { get; set; }
        public string PayATypeName { get; set; }
        public string PayMoney { get; set; }
        public string State { get; set; }
        public string Stypeid2 { get; set; }
        public string Explain { get; set; }
        public string PHID { get; set; }
        public string EditBillID { get; set; }
        public string SourceBillType { get; set; }
        public string OrderLink { get; set; }
        public string BillImage { get; set; }
        public string LoginId { get; set; }
        public string CargoID { get; set; }
        public string CargoID2 { get; set; }
        public string CargoName { get; set; }
        public string CargoName2 { get; set; }
        public string PosID { get; set; }
        public string LoginName { get; set; }
        public string IfEditBill { get; set; }
        public string UserTypeID { get; set; }
        public string UserFullName { get; set; }
        /// <summary>
        /// LoginDate and BillDate are free text, and no format is enforced here.
        /// </summary>
        public string LoginDate { get; set; }
        public string BillDate { get; set; }
        public string BillCode { get; set; }
        public string BTypeID_ { get; set; }
        public string ETypeID_ { get; set; }
        public string DTypeID_ { get; set; }
        public string PriceTrack { get; set; }
        public string Comment { get; set; }
        public string Stypeid { get; set; }
        public string VipCardID { get; set; }
        public string OrderCode { get; set; }
        public string BillCheckCode { get; set; }
        public string BarterType { get; set; }
        public string BillCheckID { get; set; }
    }
}
