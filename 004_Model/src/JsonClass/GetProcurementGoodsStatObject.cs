namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetProcurementGoodsStat (the BelratorValue JSON).
    /// </summary>
    public class GetProcurementGoodsStatObject
    {
        /// <summary>
        /// Both dates are plain text and are not checked.
        /// </summary>
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        /// <summary>
        /// NotZero is a string here, whereas several sale and stock requests declare NotZreo as
        /// int.
        /// </summary>
        public string NotZero { get; set; }
        public string DTypeID_ { get; set; }
        public string PTypeID_ { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string SortID { get; set; }
        public string ETypeID_ { get; set; }
        public string BTypeID_ { get; set; }
        public string KTypeID_ { get; set; }
        public string STypeID_ { get; set; }
    }
}
