namespace Model.JsonClass
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class BillPayList
    {
        public string BillNumberID { get; set; }
        public string PayType { get; set; }
        public string PayID { get; set; }
        /// <summary>
        /// PayTotal is an amount held as text. Parse it before summing.
        /// </summary>
        public string PayTotal { get; set; }
        public string Comment { get; set; }
    }
}
