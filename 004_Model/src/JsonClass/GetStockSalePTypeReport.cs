namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetStockSalePTypeReport (the BelratorValue JSON).
    /// </summary>
    public class GetStockSalePTypeReport
    {
        public string EditionName { get; set; }
        public string STypeID_ { get; set; }
        public string KTypeID_ { get; set; }
        public string LoginID { get; set; }
        public string PTypeID_ { get; set; }
        /// <summary>
        /// NotZero is a string here, not the int NotZreo used by GetStockReportRootObject.
        /// </summary>
        public string NotZero { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string DbName { get; set; }
        public string SortID { get; set; }
        public string CountNub { get; set; }
    }
}
