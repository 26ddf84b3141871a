namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetAuditBillQty (the BelratorValue JSON).
    /// </summary>
    public class GetAuditBillQty
    {
        public string EditionName { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string STypeID_ { get; set; }
        public string UserID_ { get; set; }
        public string IfAudit { get; set; }
        public string DbName { get; set; }
    }
}
