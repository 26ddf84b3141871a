namespace Model.JSONModel
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class WxSmallProEditModel
    {
        public string Cfilldt { get; set; }
        public string LoginID { get; set; }
        public string Codenumber { get; set; }
        /// <summary>
        /// This class carries both OldPassWord and PassWord. That is its only difference from
        /// WxSmallProModel.
        /// </summary>
        public string OldPassWord { get; set; }
        public string PassWord { get; set; }
        public string Mobile { get; set; }
        public string Person { get; set; }
        public string State { get; set; }
        public string SysID { get; set; }
        public string Comment { get; set; }
        public string ZTName { get; set; }
        public string ZTDBName { get; set; }
    }
}
