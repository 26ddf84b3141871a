namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class Belrator_PType
    {
        /// <summary>
        /// All members are strings. Leveal, Sonnum and Soncount hold counts as text and need
        /// parsing before any arithmetic.
        /// </summary>
        public string STypeID_ { get; set; }
        public string TypeID_ { get; set; }
        public string ParID { get; set; }
        public string Leveal { get; set; }
        public string Sonnum { get; set; }
        public string Soncount { get; set; }
        public string UserCode { get; set; }
        public string FullName { get; set; }
        public string BarCode { get; set; }
        public string Standard { get; set; }
        public string Type { get; set; }
        public string Area { get; set; }
        public string NamePy { get; set; }
        public string Unit1 { get; set; }
        public string ColorIdList { get; set; }
        public string SizeIdList { get; set; }
        public string UseLifeDay { get; set; }
        public string PerMitNo { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Members bind by name, so obligate, obligate1 and obligate2 keep this exact spelling.
        /// </summary>
        public string obligate { get; set; }
        public string obligate1 { get; set; }
        public string obligate2 { get; set; }
    }
}
