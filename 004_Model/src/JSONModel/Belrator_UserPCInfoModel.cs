namespace Model.JSONModel
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class Belrator_UserPCInfoModel
    {
        public string Codenumber { get; set; }
        public string SysID { get; set; }
        public string Compary { get; set; }
        public string Industry { get; set; }
        public string Area { get; set; }
        public string Person { get; set; }
        public string Mobile { get; set; }
        public string PCUrl { get; set; }
        /// <summary>
        /// PCPort is text and is held separately from PCUrl.
        /// </summary>
        public string PCPort { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// This is a per-record value, separate from the WXSerUrl appSetting read by SeviceHelperr.
        /// </summary>
        public string WXSerUrl { get; set; }
        public string Version { get; set; }
    }
}
