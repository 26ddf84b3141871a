namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method UpdateWltPicDatabase (the BelratorValue JSON).
    /// </summary>
    public class UpdateWltDatabaseRootObject
    {
        public string Version { get; set; }
        public string CodeWord { get; set; }
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string xiwamaxtime { get; set; }
    }
}
