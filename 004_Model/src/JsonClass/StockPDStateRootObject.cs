namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method StockPDState (the BelratorValue JSON).
    /// </summary>
    public class StockPDStateRootObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string KTypeID_ { get; set; }
        public string Time { get; set; }
    }
}
