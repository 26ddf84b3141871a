namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillAuditRepeat (the BelratorValue JSON).
    /// </summary>
    public class GetBillAuditRepeat
    {
        public string EditionName { get; set; }
        public string BillType { get; set; }
        public string DbName { get; set; }
        public string BillNumberID { get; set; }
    }
}
