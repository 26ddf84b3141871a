namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBusinessBillReport (the BelratorValue JSON).
    /// </summary>
    public class GetBusinessBillReportRootObject
    {
        public string EditionName { get; set; }
        public string SortID { get; set; }
        public string IsBusiness { get; set; }
        public string BillTypeID { get; set; }
        public string BillNumberID { get; set; }
        public string DbName { get; set; }
    }
}
