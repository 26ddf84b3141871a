namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetUserKaoQinState (the BelratorValue JSON).
    /// </summary>
    public class GetUserKaoQinState
    {
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string TeamID { get; set; }
    }
}
