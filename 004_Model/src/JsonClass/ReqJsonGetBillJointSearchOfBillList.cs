namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillJointSearchOfBillList (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetBillJointSearchOfBillList
    {
        public string EditionName { get; set; }
        public string BillType { get; set; }
        /// <summary>
        /// QueryType is a string, with no value set enforced here.
        /// </summary>
        public string QueryType { get; set; }
        public string DbName { get; set; }
        /// <summary>
        /// SourceBillType and SourceBillID sit beside BillType and BillID. This class links none of
        /// them.
        /// </summary>
        public string SourceBillType { get; set; }
        public string SourceBillID { get; set; }
        public string BillID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string CountNub { get; set; }
    }
}
