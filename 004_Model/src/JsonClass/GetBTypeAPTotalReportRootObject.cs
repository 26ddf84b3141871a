namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBTypeAPTotalReport (the BelratorValue JSON).
    /// </summary>
    public class GetBTypeAPTotalReportRootObject
    {
        public string BTypeID_ { get; set; }
        public string EditionName { get; set; }
        public string STypeID_ { get; set; }
        public string CountNub { get; set; }
        public string LoginID { get; set; }
        public string DbName { get; set; }
        public string isShowAPZero { get; set; }
        public string isShowARZero { get; set; }
    }
}
