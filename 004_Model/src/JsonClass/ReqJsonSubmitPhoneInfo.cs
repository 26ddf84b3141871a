namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method SubmitPhoneInfo (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonSubmitPhoneInfo
    {
        public string DeviceID { get; set; }
        public string LoginID { get; set; }
        public string LoginName { get; set; }
        public string PhoneType { get; set; }
        public string PhoneTel { get; set; }
        public string UsePeople { get; set; }
        public string DbName { get; set; }
    }
}
