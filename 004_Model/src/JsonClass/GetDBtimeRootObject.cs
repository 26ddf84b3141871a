namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetDBtime (the BelratorValue JSON).
    /// </summary>
    public class GetDBtimeRootObject
    {
        public string Version { get; set; }
        public string CodeWord { get; set; }
        public string DbName { get; set; }
    }
}
