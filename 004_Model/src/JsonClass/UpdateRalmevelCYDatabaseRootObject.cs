namespace Model.JsonClass
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class UpdateRalmevelCYDatabaseRootObject
    {
        /// <summary>
        /// UpdateWltCYDatabaseRootObject derives from this class, so any property added here also
        /// joins that request.
        /// </summary>
        public string EditionName { get; set; }
        public string Table { get; set; }
        public string DbName { get; set; }
        public string PriceTypes { get; set; }
        public string XiwamaxTime { get; set; }
        public string XiwamaxNumber { get; set; }
        public string LoginID { get; set; }
    }
}
