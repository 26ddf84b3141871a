namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetStockAreaReport (the BelratorValue JSON).
    /// </summary>
    public class GetStockAreaReportRootObject
    {
        public string EditionName { get; set; }
        public string SortID { get; set; }
        public string KTypeID_ { get; set; }
        public string PTypeID_ { get; set; }
        public string STypeID_ { get; set; }
        public string CountNub { get; set; }
        public string LoginID { get; set; }
        public string DbName { get; set; }
        /// <summary>
        /// CargoID, ColorID and SizeID have no trailing underscore, unlike KTypeID_, PTypeID_ and
        /// STypeID_ above.
        /// </summary>
        public string CargoID { get; set; }
        public string ColorID { get; set; }
        public string SizeID { get; set; }
    }
}
