namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetSaleProfitRanking (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetSaleProfitRanking
    {
        public string LoginID { get; set; }
        public string SortParam { get; set; }
        public string InfoType { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
        public string BranchIDs { get; set; }
    }
}
