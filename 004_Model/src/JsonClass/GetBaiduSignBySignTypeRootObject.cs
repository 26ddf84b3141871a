namespace Model.JsonClass
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class GetBaiduSignBySignTypeRootObject
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public string SignType { get; set; }
        /// <summary>
        /// This request names the user field UserID, where GetBaiduSignRootObject uses LoginID.
        /// </summary>
        public string UserID { get; set; }
    }
}
