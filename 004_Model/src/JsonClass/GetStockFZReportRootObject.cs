namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetStockMXReport (the BelratorValue JSON).
    /// </summary>
    public class GetStockFZReportRootObject
    {
        public string PTypeID_ { get; set; }
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string KTypeID_ { get; set; }
        public string ColorID { get; set; }
        public string SizeID { get; set; }
        public string CountNub { get; set; }
        public string LoginID { get; set; }
        /// <summary>
        /// NotZreo is an int, so omitting it gives 0 while the string fields stay null.
        /// </summary>
        public int NotZreo { get; set; }
        public string STypeID_ { get; set; }
    }
}
