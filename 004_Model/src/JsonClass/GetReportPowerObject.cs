namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetReportPower (the BelratorValue JSON).
    /// </summary>
    public class GetReportPowerObject
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string YZM { get; set; }
        public string UserLimitType { get; set; }
    }
}
