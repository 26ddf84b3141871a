namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetJurisdictionalUserList (the BelratorValue JSON).
    /// </summary>
    public class ReqBaseJson
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
    }
}
