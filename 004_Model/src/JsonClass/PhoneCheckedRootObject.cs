namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method PhoneChecked (the BelratorValue JSON).
    /// </summary>
    public class PhoneCheckedRootObject
    {
        public string CodeWord { get; set; }
        public string DbName { get; set; }
        public string DeviceID { get; set; }
        public string LoginID { get; set; }
        public string LoginName { get; set; }
    }
}
