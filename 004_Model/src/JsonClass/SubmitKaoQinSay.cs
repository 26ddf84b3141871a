namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method SubmitKaoQinSay (the BelratorValue JSON).
    /// </summary>
    public class SubmitKaoQinSay
    {
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string SignType { get; set; }
        public string SignID { get; set; }
        public string Say { get; set; }
        public string Date { get; set; }
        public string TimeID { get; set; }
        public string TeamID { get; set; }
    }
}
