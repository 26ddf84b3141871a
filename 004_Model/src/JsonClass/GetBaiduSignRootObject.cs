namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBaiduSign (the BelratorValue JSON).
    /// </summary>
    public class GetBaiduSignRootObject
    {
        public string LoginID { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string EditionName { get; set; }
        public string DbName { get; set; }
    }
}
