namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBillTypeList (the BelratorValue JSON).
    /// </summary>
    public class GetBillTypeObject
    {
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string EditionName { get; set; }
        public string Billtype { get; set; }
        public string Type { get; set; }
        public string Typename { get; set; }
    }
}
