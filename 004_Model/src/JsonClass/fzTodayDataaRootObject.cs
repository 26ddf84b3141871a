namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method TodayDataaFZ (the BelratorValue JSON).
    /// </summary>
    public class fzTodayDataaRootObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string STypeID_ { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string Type { get; set; }
        public string LoginID { get; set; }
    }
}
