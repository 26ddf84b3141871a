namespace Model.WeChatModel
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class GetUserData
    {
        public string Comment { get; set; }
        public string LoginID { get; set; }
        public string Mobile { get; set; }
        public string Person { get; set; }
        /// <summary>
        /// Every field is a string; State and SysID are not parsed here.
        /// </summary>
        public string State { get; set; }
        public string SysID { get; set; }
        public string WeChatID { get; set; }
    }
}
