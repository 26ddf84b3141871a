namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetProcurementSupplierStat (the BelratorValue JSON).
    /// </summary>
    public class GetProcurementSupplierStatObject
    {
        public string BTypeID_ { get; set; }
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string STypeID_ { get; set; }
        /// <summary>
        /// beginDate starts lower-case, unlike EndDate and the BeginDate of other requests.
        /// Renaming it changes the key written when this object is serialized.
        /// </summary>
        public string beginDate { get; set; }
        public string EndDate { get; set; }
        public string KTypeID_ { get; set; }
        public string PTypeID_ { get; set; }
        public string ETypeID_ { get; set; }
        public string DTypeID_ { get; set; }
        public string CountNub { get; set; }
        public string LoginID { get; set; }
    }
}
