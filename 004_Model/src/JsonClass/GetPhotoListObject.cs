namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPhotoList (the BelratorValue JSON).
    /// </summary>
    public class GetPhotoListObject
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string UserID { get; set; }
        public string LoginID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string ImageTypeID { get; set; }
        public string BranchID { get; set; }
        public string CountNub { get; set; }
    }
}
