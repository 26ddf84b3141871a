namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method SubmitPhotoReply (the BelratorValue JSON).
    /// </summary>
    public class PhotoReply
    {
        public string DbName { get; set; }
        public string BillID { get; set; }
        public string LoginID { get; set; }
        public string LoginName { get; set; }
        public string Content { get; set; }
        public string Comment { get; set; }
        public string ImageTypeID { get; set; }
    }
}
