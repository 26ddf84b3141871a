namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPtypeImages (the BelratorValue JSON).
    /// </summary>
    public class GetPtypeImagesRootObject
    {
        public string DbName { get; set; }
        public string CountNub { get; set; }
        public string PTypeID_ { get; set; }
    }
}
