namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetATypeDetailTotalReport (the BelratorValue JSON).
    /// </summary>
    public class GetATypeTotalDetailReportRootObject
    {
        public string ATypeID_ { get; set; }
        public string EditionName { get; set; }
        public string BeginDate { get; set; }
        public string CountNub { get; set; }
        public string EndDate { get; set; }
        public string STypeID_ { get; set; }
        public string LoginID { get; set; }
        public string DbName { get; set; }
    }
}
