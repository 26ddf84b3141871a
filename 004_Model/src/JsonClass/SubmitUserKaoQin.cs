namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method SubmitUserKaoQin (the BelratorValue JSON).
    /// </summary>
    public class SubmitUserKaoQin
    {
        /// <summary>
        /// Image1 to Image3 are strings like the rest, so pictures travel encoded as text. Unused
        /// slots stay null.
        /// </summary>
        public string Image1 { get; set; }
        public string LoginID { get; set; }
        public string LoginName { get; set; }
        public string Image2 { get; set; }
        public string Image3 { get; set; }
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string SignType { get; set; }
        /// <summary>
        /// Longitude, Latitude and Distance are text and need parsing before any numeric use.
        /// </summary>
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string Address { get; set; }
        public string Distance { get; set; }
        public string Say { get; set; }
        public string PhoneNum { get; set; }
        public string TeamID { get; set; }
        public string TimeID { get; set; }
    }
}
