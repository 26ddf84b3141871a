namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillAuditHistory (the BelratorValue JSON).
    /// </summary>
    public class GetBillAuditHistory
    {
        public string EditionName { get; set; }
        public string BillType { get; set; }
        public string DbName { get; set; }
        public string BillNumberD { get; set; }
    }
}
