namespace Model.JSONModel
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class UserPCZTModel
    {
        public string Comment { get; set; }
        public string PCID { get; set; }
        /// <summary>
        /// StartDate and LastDate are text. Compare them only after parsing.
        /// </summary>
        public string StartDate { get; set; }
        public string State { get; set; }
        public string SysID { get; set; }
        public string ZTDBName { get; set; }
        public string ZTName { get; set; }
        public string LastDate { get; set; }
    }
}
