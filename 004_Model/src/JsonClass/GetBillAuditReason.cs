namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillAuditReason (the BelratorValue JSON).
    /// </summary>
    public class GetBillAuditReason
    {
        public string EditionName { get; set; }
        public string BillType { get; set; }
        public string BillID { get; set; }
        public string GraspUserID { get; set; }
        public string DbName { get; set; }
    }
}
