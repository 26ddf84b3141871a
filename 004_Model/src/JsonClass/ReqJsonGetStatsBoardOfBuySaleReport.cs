namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetStatsBoardOfBuyReport (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetStatsBoardOfBuySaleReport
    {
        public string EditionName { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string LoginID { get; set; }
        public string STypeID { get; set; }
        public string DbName { get; set; }
    }
}
