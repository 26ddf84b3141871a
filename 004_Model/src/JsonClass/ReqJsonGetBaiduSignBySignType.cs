namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBaiduSignBySignType (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetBaiduSignBySignType
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string UserID { get; set; }
        public string SignType { get; set; }
    }
}
