namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBTypeARAPTotalDetailList (the BelratorValue JSON).
    /// </summary>
    public class BTypeARAPTotalDetailList
    {
        public string IncludeRedBill { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string BTypeID_ { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
