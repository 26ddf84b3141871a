namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetImages (the BelratorValue JSON).
    /// </summary>
    public class GetImagesRootObject
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string PtypeID_ { get; set; }
    }
}
