namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetStatsBoardOfInstantSumReports (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetStatsBoardOfInstantSumReports
    {
        public string EditionName { get; set; }
        public string LoginID { get; set; }
        public string STypeID { get; set; }
        public string DbName { get; set; }
    }
}
