namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method Pigeon (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonPigeon
    {
        public string DeviceToken { get; set; }
        public string LoginID { get; set; }
        public string DeviceID { get; set; }
        public string DbName { get; set; }
    }
}
