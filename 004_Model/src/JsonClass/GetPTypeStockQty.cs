namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPTypeStockQty (the BelratorValue JSON).
    /// </summary>
    public class GetPTypeStockQty
    {
        public string KTypeID_ { get; set; }
        public string PTypeID_ { get; set; }
        public string STypeID_ { get; set; }
        public string DbName { get; set; }
    }
}
