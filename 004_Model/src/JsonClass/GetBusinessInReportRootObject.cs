namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBusinessInReport (the BelratorValue JSON).
    /// </summary>
    public class GetBusinessInReportRootObject
    {
        /// <summary>
        /// Every field is a string, so numbers, flags and dates arrive as text and are not parsed
        /// or checked here. A key missing from the JSON leaves its property null.
        /// </summary>
        public string EditionName { get; set; }
        public string SortID { get; set; }
        public string STypeID_ { get; set; }
        public string IsBusiness { get; set; }
        public string BTypeID_ { get; set; }
        public string ETypeID_ { get; set; }
        public string ETypeID2_ { get; set; }
        public string KTypeID_ { get; set; }
        public string DTypeID_ { get; set; }
        public string BillCode { get; set; }
        public string BillType { get; set; }
        public string Comment { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string JHBeginDate { get; set; }
        public string JHEndDate { get; set; }
        public string ZT { get; set; }
        public string DJTQ { get; set; }
        public string CountNub { get; set; }
        public string LoginID { get; set; }
        public string PTypeID_ { get; set; }
        public string DbName { get; set; }
    }
}
