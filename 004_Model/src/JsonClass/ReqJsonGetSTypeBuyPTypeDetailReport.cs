namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetSTypeBuyPTypeDetailReport (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetSTypeBuyPTypeDetailReport
    {
        /// <summary>
        /// This has the same keys as ReqJsonGetSTypeBuyPTypeReport except LoginID, which this
        /// detail request does not carry.
        /// </summary>
        public string EditionName { get; set; }
        public string KTypeID { get; set; }
        public string ETypeID { get; set; }
        public string BTypeID { get; set; }
        public string STypeID { get; set; }
        public string PTypeID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
