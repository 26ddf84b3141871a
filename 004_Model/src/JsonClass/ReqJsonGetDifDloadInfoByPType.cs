namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetDifDloadInfoByPType (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetDifDloadInfoByPType
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string PriceTypes { get; set; }
        /// <summary>
        /// Each prefix (Color, Size, SizeGroup, PType, Units) has its own _XiwaMaxNumber or
        /// _XiwaMaxTime key, so one request carries a separate value for each.
        /// </summary>
        public string Color_XiwaMaxNumber { get; set; }
        public string LoginID { get; set; }
        public string Size_XiwaMaxNumber { get; set; }
        public string SizeGroup_XiwaMaxNumber { get; set; }
        public string PType_XiwaMaxNumber { get; set; }
        public string Units_XiwaMaxTime { get; set; }
    }
}
