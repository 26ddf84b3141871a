namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetETypeBusinessReportByFZNet (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetETypeBusinessReportByFZNet
    {
        public string EditionName { get; set; }
        public string STypeID { get; set; }
        public string ETypeID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string LoginID { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
