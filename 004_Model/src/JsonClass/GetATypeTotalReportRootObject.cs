namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetATypeTotalReport (the BelratorValue JSON).
    /// </summary>
    public class GetATypeTotalReportRootObject
    {
        public string ATypeID_ { get; set; }
        public string EditionName { get; set; }
        public string SortID { get; set; }
        public string STypeID_ { get; set; }
        public string CountNub { get; set; }
        public string LoginID { get; set; }
        public string DbName { get; set; }
    }
}
