namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method UploadUserPortrayal (the BelratorValue JSON).
    /// </summary>
    public class UploadUserPortrayal
    {
        public string Type { get; set; }
        public string DbName { get; set; }
        public string ModuleID { get; set; }
    }
}
