namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetSaleOrderPTypeSumReport (the BelratorValue JSON).
    /// </summary>
    public class GetSaleOrderPTypeReportObject
    {
        public string PTypeID_ { get; set; }
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        /// <summary>
        /// JHBeginDate and JHEndDate are a second pair of date strings beside BeginDate and
        /// EndDate.
        /// </summary>
        public string JHBeginDate { get; set; }
        public string JHEndDate { get; set; }
        public string STypeID_ { get; set; }
        public string KTypeID_ { get; set; }
        public string BTypeID_ { get; set; }
        public string ETypeID_ { get; set; }
        /// <summary>
        /// CountNub and NotZreo are ints here, so both default to 0 when the request omits them.
        /// </summary>
        public int CountNub { get; set; }
        public int NotZreo { get; set; }
    }
}
