namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillAuditRepeat (the BelratorValue JSON).
    /// </summary>
    public class GetBillAuditRepeat
    {
    }
}
