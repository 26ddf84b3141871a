namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method Login (the BelratorValue JSON).
    /// </summary>
    public class LoginRootObject
    {
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string PassWord { get; set; }
    }
}
