namespace Model.WeChatModel
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class ReturnWhere
    {
        public string ParID { get; set; }
        public string FullName { get; set; }
        /// <summary>
        /// Sonnum and Leveal are strings here, as in the Belrator_PType model.
        /// </summary>
        public string Sonnum { get; set; }
        public string UserCode { get; set; }
        public string TypeID { get; set; }
        public string BarCode { get; set; }
        public string Leveal { get; set; }
        /// <summary>
        /// StypeID has no trailing underscore, unlike STypeID_ in the other classes.
        /// </summary>
        public string StypeID { get; set; }
        public string StypeName { get; set; }
        public string Tel { get; set; }
        public string Address { get; set; }
    }
}
