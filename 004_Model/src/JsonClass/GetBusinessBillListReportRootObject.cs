namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBusinessBillListReport (the BelratorValue JSON).
    /// </summary>
    public class GetBusinessBillListReportRootObject
    {
        public string EditionName { get; set; }
        public string SortID { get; set; }
        public string UsedType { get; set; }
        public string IsBusiness { get; set; }
        public string BillTypeID { get; set; }
        public string BillNumberID { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
