namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetStatsBoardOfBuySaleTrendReport (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetStatsBoardOfBuySaleTrendReport
    {
        public string EditionName { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string LoginID { get; set; }
        public string STypeID { get; set; }
        public string ReportName { get; set; }
        public string DateType { get; set; }
        public string DbName { get; set; }
    }
}
