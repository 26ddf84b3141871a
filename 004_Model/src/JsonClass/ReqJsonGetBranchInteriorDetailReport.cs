namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBranchInteriorDetailReport (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetBranchInteriorDetailReport
    {
        public string EditionName { get; set; }
        public string STypeID { get; set; }
        public string DealingsSTypeID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
