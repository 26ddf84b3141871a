namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetStatsBoardOfSaleTopReport (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetStatsBoardOfSaleTopReport
    {
        public string EditionName { get; set; }
        public string STypeID { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
    }
}
