namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetSignTotalData (the BelratorValue JSON).
    /// </summary>
    public class GetSignTotalDataObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string LoginID { get; set; }
        public string UserID { get; set; }
    }
}
