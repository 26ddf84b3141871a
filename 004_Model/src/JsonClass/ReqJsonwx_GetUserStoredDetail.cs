namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method Wx_GetUserStoredDetail (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonwx_GetUserStoredDetail
    {
        public string EditionName { get; set; }
        public string ChangeType { get; set; }
        public string VipCardID { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
