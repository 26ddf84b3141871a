namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillAndits (the BelratorValue JSON).
    /// </summary>
    public class GetBillAndits
    {
        public string EditionName { get; set; }
        public string BillType { get; set; }
        public string BillNumberID { get; set; }
        public string UserID_ { get; set; }
        public string DbName { get; set; }
    }
}
