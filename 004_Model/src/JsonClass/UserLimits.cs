namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetUserLimits (the BelratorValue JSON).
    /// </summary>
    public class UserLimits
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string Limits { get; set; }
    }
}
