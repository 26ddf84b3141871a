namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetStatsBoardOfInventoryTopReport (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetStatsBoardOfInventoryTopReport
    {
        public string EditionName { get; set; }
        public string LoginID { get; set; }
        public string STypeID { get; set; }
        public string DbName { get; set; }
    }
}
