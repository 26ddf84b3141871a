namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetFZVipCardConsumptionDetail (the BelratorValue JSON).
    /// </summary>
    public class VipCardFZConsumptionObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string LoginID { get; set; }
        public string BillType { get; set; }
        public string BillID { get; set; }
        public int CountNub { get; set; }
    }
}
