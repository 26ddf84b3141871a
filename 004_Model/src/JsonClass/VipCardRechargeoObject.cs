namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method VipCardRecharge (the BelratorValue JSON).
    /// </summary>
    public class VipCardRechargeoObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string CardNO { get; set; }
        /// <summary>
        /// The trailing underscores are part of the key names.
        /// </summary>
        public string ETypeID_ { get; set; }
        public string STypeID_ { get; set; }
        public string PayAtypeID_ { get; set; }
        /// <summary>
        /// PayMoney and Preferential are text, so their number format is whatever the client sends.
        /// </summary>
        public string PayMoney { get; set; }
        public string Preferential { get; set; }
        public string Comment { get; set; }
        public string LoginID { get; set; }
        public string BillCode { get; set; }
    }
}
