namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBTypeDetailInfo (the BelratorValue JSON).
    /// </summary>
    public class GetBTypeDetailInfoObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string BTypeID { get; set; }
        public string LoginID { get; set; }
    }
}
