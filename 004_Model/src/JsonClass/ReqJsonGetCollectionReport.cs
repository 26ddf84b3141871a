namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetCollectionReport (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetCollectionReport
    {
        public string EditionName { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string LoginID { get; set; }
        public string ETypeID { get; set; }
        public string STypeID { get; set; }
        public string DbName { get; set; }
        public string CountNub { get; set; }
    }
}
