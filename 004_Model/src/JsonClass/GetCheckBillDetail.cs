namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetCheckBillDetail (the BelratorValue JSON).
    /// </summary>
    public class GetCheckBillDetail
    {
        public string EditionName { get; set; }
        public string BillTypeID { get; set; }
        public string BillType { get; set; }
        public string BillNumberID { get; set; }
        public string DbName { get; set; }
    }
}
