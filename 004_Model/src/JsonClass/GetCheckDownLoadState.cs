namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetCheckDownLoadState (the BelratorValue JSON).
    /// </summary>
    public class GetCheckDownLoadState
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string BillType { get; set; }
        public string BillNumberID { get; set; }
        public string BillItem { get; set; }
    }
}
