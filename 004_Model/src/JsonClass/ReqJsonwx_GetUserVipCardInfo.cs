namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method Wx_GetUserVipCardInfo (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonwx_GetUserVipCardInfo
    {
        public string EditionName { get; set; }
        public string VipCardNo { get; set; }
        public string DbName { get; set; }
    }
}
