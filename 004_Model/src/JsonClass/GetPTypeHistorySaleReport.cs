namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPTypeHistorySaleReport (the BelratorValue JSON).
    /// </summary>
    public class GetPTypeHistorySaleReport
    {
        public string LoginID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string BTypeID_ { get; set; }
        public string SumType { get; set; }
        public string DbName { get; set; }
        public string STypeID_ { get; set; }
        public string CountNub { get; set; }
    }
}
