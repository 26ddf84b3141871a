namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPTypeSaleReport (the BelratorValue JSON).
    /// </summary>
    public class GetPTypeSaleReportRootObject
    {
        public string PTypeID_ { get; set; }
        public string EditionName { get; set; }
        public string SortID { get; set; }
        public string STypeID_ { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string KTypeID_ { get; set; }
        public string ETypeID_ { get; set; }
        public string BTypeID_ { get; set; }
        public string CountNub { get; set; }
        public string LoginID { get; set; }
        public string DTypeID_ { get; set; }
        public string DbName { get; set; }
        public string GroupID { get; set; }
        /// <summary>
        /// NotZreo is an int, so a request that omits it leaves 0. The string fields stay null
        /// instead.
        /// </summary>
        public int NotZreo { get; set; }
    }
}
