namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillReportOfBillList (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetBillReportOfBillList
    {
        /// <summary>
        /// Every field is a string, so dates, IDs and counts arrive as text for the reader to
        /// parse. A key left out of the JSON leaves its property null.
        /// </summary>
        public string EditionName { get; set; }
        public string LoginID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string BillType { get; set; }
        public string ArriveBeginDate { get; set; }
        public string ArriveEndDate { get; set; }
        public string KTypeID { get; set; }
        public string ETypeID { get; set; }
        public string DTypeID { get; set; }
        public string BillCode { get; set; }
        public string Comment { get; set; }
        public string BTypeID { get; set; }
        public string Business { get; set; }
        public string STypeID { get; set; }
        public string OrderState { get; set; }
        public string PTypeID { get; set; }
        public string CheckState { get; set; }
        /// <summary>
        /// STypeIDIn and KTypeIDIn are their own keys, apart from STypeID and KTypeID.
        /// </summary>
        public string STypeIDIn { get; set; }
        public string CheckDate { get; set; }
        public string CheckEndDate { get; set; }
        public string KTypeIDIn { get; set; }
        public string DbName { get; set; }
        public string CountNub { get; set; }
    }
}
