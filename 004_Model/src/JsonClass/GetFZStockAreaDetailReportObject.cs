namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetFZStockAreaDetailReport (the BelratorValue JSON).
    /// </summary>
    public class GetFZStockAreaDetailReportObject
    {
        public string LoginID { get; set; }
        public string KTypeID_ { get; set; }
        public string STypeID_ { get; set; }
        public string PTypeID_ { get; set; }
        public string ColorID { get; set; }
        public string SizeID { get; set; }
        public string NotZero { get; set; }
        public string DbName { get; set; }
    }
}
