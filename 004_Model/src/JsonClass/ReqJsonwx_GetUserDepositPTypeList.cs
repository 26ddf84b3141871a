namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method Wx_GetUserDepositPTypeList (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonwx_GetUserDepositPTypeList
    {
        public string EditionName { get; set; }
        public string VipCardID { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
