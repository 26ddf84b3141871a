namespace Model
{
    /// <summary>
    /// A device registered on the registration server.
    /// </summary>
    public class RegisterUserInfo
    {
        public string DeviceID { get; set; }
        public string State { get; set; }
        public string BeginDate { get; set; }
    }
}
