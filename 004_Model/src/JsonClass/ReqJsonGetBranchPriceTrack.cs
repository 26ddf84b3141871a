namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBranchPriceTrack (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetBranchPriceTrack
    {
        public string BranchID { get; set; }
        public string PTypeID { get; set; }
        public string DbName { get; set; }
    }
}
