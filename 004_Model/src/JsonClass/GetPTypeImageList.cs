namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPTypeImageList (the BelratorValue JSON).
    /// </summary>
    public class GetPTypeImageList
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string PTypeID_ { get; set; }
    }
}
