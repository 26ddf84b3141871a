namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetProcurementDetailStat (the BelratorValue JSON).
    /// </summary>
    public class GetProcurementDetailObject
    {
        /// <summary>
        /// This request has no EditionName or LoginID field.
        /// </summary>
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string KTypeID_ { get; set; }
        public string BTypeID_ { get; set; }
        public string DTypeID_ { get; set; }
        public string ETypeID_ { get; set; }
        public string PTypeID_ { get; set; }
        public string STypeID_ { get; set; }
        /// <summary>
        /// ColorID_ and SizeID_ take a trailing underscore here, unlike ColorID and SizeID in the
        /// stock requests.
        /// </summary>
        public string ColorID_ { get; set; }
        public string SizeID_ { get; set; }
        public string SortID { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
