namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method FZUploadBtypeAddress (the BelratorValue JSON).
    /// </summary>
    public class FZUploadBtypeDataRootObject
    {
        /// <summary>
        /// Every member is text. A JSON field that is missing leaves its member null, and the
        /// receiver must cope with that.
        /// </summary>
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string BTypeID_ { get; set; }
        public string LoginID { get; set; }
        public string Address { get; set; }
        public string Person { get; set; }
        public string Mobile { get; set; }
        public string BTypeName { get; set; }
        public string Phone { get; set; }
        public string Comment { get; set; }
        public string PriceTypeid { get; set; }
        public string UserCode { get; set; }
        public string NamePY { get; set; }
        public string STypeID { get; set; }
    }
}
