namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method AddNewBtype (the BelratorValue JSON).
    /// </summary>
    public class AddNewBtypeRootObject
    {
        /// <summary>
        /// Image1 to Image3 are separate members, so one request carries at most three images.
        /// </summary>
        public string Image1 { get; set; }
        public string LoginID { get; set; }
        public string FullName { get; set; }
        public string Image2 { get; set; }
        public string Image3 { get; set; }
        /// <summary>
        /// DbName and EditionName travel inside the JSON body, not in the session.
        /// </summary>
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string Parid { get; set; }
        public string UserCode { get; set; }
        public string TelAndAddress { get; set; }
        public string LinkMan1 { get; set; }
        public string LinkMobile1 { get; set; }
        public string LinkTel1 { get; set; }
        public string LinkComment1 { get; set; }
        public string PriceType { get; set; }
        public string ETypeID { get; set; }
        public string UpdateReason { get; set; }
        /// <summary>
        /// Longitude, Latitude and Distance arrive as text and need parsing before any arithmetic.
        /// </summary>
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string Distance { get; set; }
        public string LineID { get; set; }
        public string GatherBTypeID { get; set; }
        public string NamePY { get; set; }
        public string STypeID { get; set; }
    }
}
