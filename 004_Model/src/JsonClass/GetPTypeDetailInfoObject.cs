namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPtypeStock (the BelratorValue JSON).
    /// </summary>
    public class GetPTypeDetailInfoObject
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string PTypeID { get; set; }
        public string LoginID { get; set; }
        public string CountNub { get; set; }
    }
}
