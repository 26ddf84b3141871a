namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetVipCardBirthday (the BelratorValue JSON).
    /// </summary>
    public class GetVipCardBirthdayObject
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string STypeID_ { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string CountNub { get; set; }
    }
}
