namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method Wx_GetUserDepositPTypeDetail (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonwx_GetUserDepositPTypeDetail
    {
        public string EditionName { get; set; }
        public string VipCardID { get; set; }
        public string PTypeID { get; set; }
        public string BranchID { get; set; }
        public string StoreID { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
