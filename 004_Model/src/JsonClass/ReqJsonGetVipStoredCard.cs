namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetVipStoredCard (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetVipStoredCard
    {
        public string EditionName { get; set; }
        public string PassWord { get; set; }
        public string STypeID { get; set; }
        public string CardNo { get; set; }
        public string DbName { get; set; }
    }
}
