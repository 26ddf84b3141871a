namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPTypeStockQtyDetail (the BelratorValue JSON).
    /// </summary>
    public class GetPTypeStockQtyDetail
    {
        public string PTypeID_ { get; set; }
        public string KTypeID_ { get; set; }
        public string STypeID_ { get; set; }
        public string DbName { get; set; }
    }
}
