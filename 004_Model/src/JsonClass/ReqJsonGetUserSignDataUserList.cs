namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetUserSignDataUserList (the BelratorValue JSON).
    /// </summary>
    public class ReqJsonGetUserSignDataUserList
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string SignDate { get; set; }
        public string LoginID { get; set; }
        public string SignType { get; set; }
    }
}
