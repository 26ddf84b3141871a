namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillCodeFromGrasp (the BelratorValue JSON).
    /// </summary>
    public class GetBillCodeFromGraspObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string LoginID { get; set; }
        public string nWork { get; set; }
        public string BillType { get; set; }
        public string oldBillCode { get; set; }
        public string BillDate { get; set; }
    }
}
