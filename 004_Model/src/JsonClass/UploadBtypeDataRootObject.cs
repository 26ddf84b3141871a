namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method UploadBtypeAddress (the BelratorValue JSON).
    /// </summary>
    public class UploadBtypeDataRootObject
    {
        /// <summary>
        /// Image1 to Image3 are text, as in SubmitUserKaoQin, so images travel encoded as strings.
        /// </summary>
        public string Image1 { get; set; }
        public string LoginID { get; set; }
        public string BTypeName { get; set; }
        public string Image2 { get; set; }
        public string Image3 { get; set; }
        public string DbName { get; set; }
        public string BTypeID_ { get; set; }
        /// <summary>
        /// OldAddress and NewAddress, like oldPriceType and priceType below, send the previous and
        /// the new value side by side.
        /// </summary>
        public string OldAddress { get; set; }
        public string NewAddress { get; set; }
        public string UpdateReason { get; set; }
        public string Person { get; set; }
        public string Mobile { get; set; }
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string Distance { get; set; }
        public string LineID { get; set; }
        public string Phone { get; set; }
        public string priceType { get; set; }
        public string oldPriceType { get; set; }
    }
}
