namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method ZtUnique (the BelratorValue JSON).
    /// </summary>
    public class ZtUniqueRootObject
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
    }
}
