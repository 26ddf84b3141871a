namespace Model.WebReqModels
{
    /// <summary>
    /// An image type as the admin site submits it (a row of Belrator_ImageType).
    /// </summary>
    public class ReqImaType
    {
        public string TypelId { get; set; }
        public string Typeusercode { get; set; }
        public string Typename { get; set; }
        public string Comment { get; set; }
        public string isstop { get; set; }
    }
}
