namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GraspBillDlyAccount (the BelratorValue JSON).
    /// </summary>
    public class GraspBillDlyAccountObject
    {
        public string EditionName { get; set; }
        public string BillType { get; set; }
        public string DbName { get; set; }
        public string BillID { get; set; }
        public string UserID { get; set; }
    }
}
