namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method BaiduSign (the BelratorValue JSON).
    /// </summary>
    public class BaiduSignRootObject
    {
        public string EditionName { get; set; }
        public string CodeWord { get; set; }
        public string OnLinetype { get; set; }
        public string State { get; set; }
        public string LoginID { get; set; }
        public string LoginName { get; set; }
        public string DepartmentID { get; set; }
        public string DepartmentName { get; set; }
        /// <summary>
        /// Datetime holds text, not a DateTime.
        /// </summary>
        public string Datetime { get; set; }
        /// <summary>
        /// Longitude, Latitude and Accuracy are text. Parse them with the invariant culture before
        /// use.
        /// </summary>
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string Address { get; set; }
        public string Accuracy { get; set; }
        public string IMEI { get; set; }
        public string Phonenub { get; set; }
        public string QianType { get; set; }
        public string Obligate { get; set; }
        public string Obligate1 { get; set; }
        public string Comment { get; set; }
        public string BTypeID_ { get; set; }
        public string LodeID { get; set; }
        public string DbName { get; set; }
    }
}
