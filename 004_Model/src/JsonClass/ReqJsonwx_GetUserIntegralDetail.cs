namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method Wx_GetUserIntegralDetail (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonwx_GetUserIntegralDetail
    {
        public string EditionName { get; set; }
        public string ChangeType { get; set; }
        public string VipCardID { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
