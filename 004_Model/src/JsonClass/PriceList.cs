namespace Model.JsonClass
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class PriceList
    {
        /// <summary>
        /// PriceValue is a string and is not parsed as a number here. InsertP.PriceList holds a
        /// list of these.
        /// </summary>
        public string PriceValue { get; set; }
        public string PriceType { get; set; }
    }
}
