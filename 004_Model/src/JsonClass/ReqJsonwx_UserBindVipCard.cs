namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method Wx_UserBindVipCard (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonwx_UserBindVipCard
    {
        public string EditionName { get; set; }
        public string PassWord { get; set; }
        public string VipCardNo { get; set; }
        public string DbName { get; set; }
    }
}
