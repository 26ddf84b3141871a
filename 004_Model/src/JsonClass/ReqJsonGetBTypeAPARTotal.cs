namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetBTypeBranchAPARTotal (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetBTypeAPARTotal
    {
        public string BillType { get; set; }
        public string DbName { get; set; }
        public string BTypeID { get; set; }
        public string STypeID { get; set; }
    }
}
