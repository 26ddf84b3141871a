namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetUserInfoList (the BelratorValue JSON).
    /// </summary>
    public class Belrator_UserObject
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string WechatID { get; set; }
    }
}
