namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method FZSearchFZGetBillCourse (the BelratorValue JSON).
    /// </summary>
    public class FZSearchFZGetBillCourseRootObject
    {
        public string EditionName { get; set; }
        /// <summary>
        /// There are two date ranges, BeginDate/EndDate and SaveBeginDate/SaveEnddate. Both are
        /// text and unchecked here.
        /// </summary>
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string State { get; set; }
        public string EtypeID_ { get; set; }
        public string BillCode { get; set; }
        public string KtypeID_ { get; set; }
        public string KtypeID2_ { get; set; }
        public string PtypeID_ { get; set; }
        public string SaveBeginDate { get; set; }
        public string SaveEnddate { get; set; }
        /// <summary>
        /// CountNub is a number held as text.
        /// </summary>
        public string CountNub { get; set; }
        public string LoginID { get; set; }
        public string StypeID_ { get; set; }
        public string DbName { get; set; }
    }
}
