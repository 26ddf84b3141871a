namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPhotoReplyList (the BelratorValue JSON).
    /// </summary>
    public class PhotoReplyList
    {
        public string DbName { get; set; }
        public string BillID { get; set; }
        public string LoginID { get; set; }
        public string ImageTypeID { get; set; }
    }
}
