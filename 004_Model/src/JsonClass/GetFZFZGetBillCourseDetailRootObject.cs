namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method FZSearchFZGetBillCourseDetail (the BelratorValue JSON).
    /// </summary>
    public class GetFZFZGetBillCourseDetailRootObject
    {
        public string EditionName { get; set; }
        public string Vchcode { get; set; }
        public string CountNub { get; set; }
        public string DbName { get; set; }
    }
}
