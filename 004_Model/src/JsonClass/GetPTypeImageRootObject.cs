namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPTypeImage (the BelratorValue JSON).
    /// </summary>
    public class GetPTypeImageRootObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string PtypeID_ { get; set; }
        public string NubCount { get; set; }
    }
}
