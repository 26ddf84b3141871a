namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetSaleTopDataList (the BelratorValue JSON).
    /// </summary>
    public class GetSaleTopDataListRootObject
    {
        public string SortID { get; set; }
        public string Cmode { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string STypeID_ { get; set; }
        public string DbName { get; set; }
    }
}
