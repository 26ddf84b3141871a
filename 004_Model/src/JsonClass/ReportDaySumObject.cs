namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetReportDaySumMary (the BelratorValue JSON).
    /// </summary>
    public class ReportDaySumObject
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
    }
}
