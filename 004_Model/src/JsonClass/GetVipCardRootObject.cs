namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetVipCard (the BelratorValue JSON).
    /// </summary>
    public class GetVipCardRootObject
    {
        public string EditionName { get; set; }
        /// <summary>
        /// SearchValue sits beside the specific holder and card fields. This class treats none of
        /// them as exclusive.
        /// </summary>
        public string SearchValue { get; set; }
        public string HolderName { get; set; }
        public string HolderTel { get; set; }
        public string VipCardNo { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string State { get; set; }
        public string CardTypeID { get; set; }
        /// <summary>
        /// STypeID has no trailing underscore here, unlike the STypeID_ of most requests.
        /// </summary>
        public string STypeID { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
