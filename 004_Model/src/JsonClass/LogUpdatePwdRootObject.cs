namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method LogUpdatePwd (the BelratorValue JSON).
    /// </summary>
    public class LogUpdatePwdRootObject
    {
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string OldPassWord { get; set; }
        public string NewPassWord { get; set; }
    }
}
