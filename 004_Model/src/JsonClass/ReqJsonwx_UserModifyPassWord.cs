namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method Wx_UserModifyPassWord (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonwx_UserModifyPassWord
    {
        public string EditionName { get; set; }
        public string OldPassWord { get; set; }
        public string NewPassWord { get; set; }
        public string DbName { get; set; }
        public string VipCardNo { get; set; }
    }
}
