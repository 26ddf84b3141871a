namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetVipCardConsumption (the BelratorValue JSON).
    /// </summary>
    public class VipCardConsumptionObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string CardNO { get; set; }
        public string LoginId { get; set; }
        /// <summary>
        /// Dates and CountNub are strings here, so any format or number check happens where they
        /// are read.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string CardType { get; set; }
        public string VipCardName { get; set; }
        public string VipCardPhone { get; set; }
        public string CountNub { get; set; }
    }
}
