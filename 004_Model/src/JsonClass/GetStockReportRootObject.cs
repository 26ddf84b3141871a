namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetStockReport (the BelratorValue JSON).
    /// </summary>
    public class GetStockReportRootObject
    {
        public string PTypeID_ { get; set; }
        public string LoginID { get; set; }
        public int NotZreo { get; set; }
        public string STypeID_ { get; set; }
        public string KTypeID_ { get; set; }
        public string SortID { get; set; }
        public string DbName { get; set; }
    }
}
