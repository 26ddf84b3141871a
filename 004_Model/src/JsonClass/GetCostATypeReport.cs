namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetCostATypeReport (the BelratorValue JSON).
    /// </summary>
    public class GetCostATypeReport
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string STypeID_ { get; set; }
        public string ETypeID_ { get; set; }
    }
}
