namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetApprovedBillList (the BelratorValue JSON).
    /// </summary>
    public class GetApprovedBillList
    {
        public string EditionName { get; set; }
        public string BillType { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string STypeID_ { get; set; }
        public string BillCode { get; set; }
        public string Comment { get; set; }
        public string UserID_ { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
        /// <summary>
        /// IfAudit is text, not a bool, and the receiver decides which text means true.
        /// </summary>
        public string IfAudit { get; set; }
    }
}
