namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillReportOfBillHead (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetBillReportOfBillHead
    {
        public string EditionName { get; set; }
        public string BillID { get; set; }
        public string Business { get; set; }
        public string BillType { get; set; }
        public string DbName { get; set; }
    }
}
