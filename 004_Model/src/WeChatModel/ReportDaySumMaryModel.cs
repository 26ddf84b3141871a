namespace Model.WeChatModel
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class ReportDaySumMaryModel
    {
        public string CollectionBillTotal { get; set; }
        /// <summary>
        /// Quantities and totals are strings, so summing them needs parsing first.
        /// </summary>
        public string backsaleqty { get; set; }
        public string backsaletotal { get; set; }
        public string saleqty { get; set; }
        public string saletotal { get; set; }
        public string loginid { get; set; }
        public string loginname { get; set; }
    }
}
