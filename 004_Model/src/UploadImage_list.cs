namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class UploadImage_list
    {
        public string BillID { get; set; }
        /// <summary>
        /// ImgIn holds the picture as a string, as in UPbillListObject.
        /// </summary>
        public string ImgIn { get; set; }
        public string Detailrowid { get; set; }
        public string ImageTypeid { get; set; }
        public string Times { get; set; }
        public string Comment { get; set; }
    }
}
