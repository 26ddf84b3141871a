namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method UserBaiduSign (the BelratorValue JSON).
    /// </summary>
    public class UserBaiduSignObject
    {
        public string LoginID { get; set; }
        public string State { get; set; }
        public string EditionName { get; set; }
        public string DbName { get; set; }
        /// <summary>
        /// Three separate keys rather than a list, so each image is read on its own.
        /// </summary>
        public string Image1 { get; set; }
        public string Image2 { get; set; }
        public string Image3 { get; set; }
        public string DeviceID { get; set; }
        public string BranchID { get; set; }
        /// <summary>
        /// Coordinates and accuracy stay text as sent.
        /// </summary>
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string Accuracy { get; set; }
        public string Address { get; set; }
        public string Comment { get; set; }
    }
}
