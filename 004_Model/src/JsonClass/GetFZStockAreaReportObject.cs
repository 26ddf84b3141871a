namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetFZStockAreaReport (the BelratorValue JSON).
    /// </summary>
    public class GetFZStockAreaReportObject
    {
        public string PTypeID_ { get; set; }
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string STypeID_ { get; set; }
        public string KTypeID_ { get; set; }
        public string CountNub { get; set; }
    }
}
