namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetReceivableListReportfz (the BelratorValue JSON).
    /// </summary>
    public class GetReceivableListReportRootObject
    {
        public string EditionName { get; set; }
        public string STypeID_ { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string BTypeID_ { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
