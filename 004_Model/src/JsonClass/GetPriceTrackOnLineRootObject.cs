namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPriceTrackOnLine (the BelratorValue JSON).
    /// </summary>
    public class GetPriceTrackOnLineRootObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string PTypeID_ { get; set; }
        public string BTypeID_ { get; set; }
        public string STypeID_ { get; set; }
        public string CountNub { get; set; }
    }
}
