namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetOnePTypeColorSizeSaleRanking (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetOnePTypeColorSizeSaleRanking
    {
        public string PTypeID { get; set; }
        public string SortParam { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
    }
}
