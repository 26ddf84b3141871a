namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetDifDloadInfoByBType (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetDifDloadInfoByBType
    {
        public string EditionName { get; set; }
        public string BType_XiwaMaxNumber { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string BRight_XiwaMaxTime { get; set; }
    }
}
