namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetUserKaoQinList (the BelratorValue JSON).
    /// </summary>
    public class GetUserKaoQinList
    {
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string OneSelf { get; set; }
        public string UseID { get; set; }
        public string State { get; set; }
        public string TeamID { get; set; }
        public int CountNub { get; set; }
    }
}
