namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class Belrator_UserLimit
    {
        public string Num { get; set; }
        public string TypeID_ { get; set; }
        public string Sort { get; set; }
        public string SortName { get; set; }
        public string LimitType { get; set; }
        public string LimitName { get; set; }
        /// <summary>
        /// LimitValue is a string whatever the LimitType, and the reader decides how to interpret
        /// it.
        /// </summary>
        public string LimitValue { get; set; }
        public string Comment { get; set; }
    }
}
