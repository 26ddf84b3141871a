namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetCheckBillList (the BelratorValue JSON).
    /// </summary>
    public class GetCheckBillList
    {
        /// <summary>
        /// Property names, trailing underscores included, are the JSON key names. Renaming one
        /// changes the key written when this object is serialized.
        /// </summary>
        public string EditionName { get; set; }
        public string STypeID_ { get; set; }
        public string KTypeID_ { get; set; }
        public string KTypeID2_ { get; set; }
        public string BillType { get; set; }
        public string BTypeID_ { get; set; }
        /// <summary>
        /// BeginDate, EndDate and the Arrive pair are plain strings. No date format is enforced
        /// here.
        /// </summary>
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string ETypeID_ { get; set; }
        public string BillCode { get; set; }
        public string Comment { get; set; }
        public string Explain { get; set; }
        public string BillState { get; set; }
        public string BillItem { get; set; }
        public string ArriveBeginDate { get; set; }
        public string ArriveEndDate { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
