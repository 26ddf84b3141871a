namespace Model.WeChatModel
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class ReturnBillNameWhere
    {
        /// <summary>
        /// Lower-case names stay as written; they are the keys when serialized.
        /// </summary>
        public string billhead { get; set; }
        public string billname { get; set; }
        public string billtype { get; set; }
        public string billtypeid { get; set; }
        public string typename { get; set; }
    }
}
