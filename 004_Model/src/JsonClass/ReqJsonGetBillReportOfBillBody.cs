namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillReportOfBillBody (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetBillReportOfBillBody
    {
        public string EditionName { get; set; }
        public string BillType { get; set; }
        public string BillID { get; set; }
        public string AccountState { get; set; }
        public string Business { get; set; }
        public string DbName { get; set; }
    }
}
