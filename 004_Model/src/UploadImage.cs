namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class UploadImage
    {
        public string BillID { get; set; }
        public string BillDate { get; set; }
        public string BranchID { get; set; }
        /// <summary>
        /// Named ETypeID, without the underscore of UpbillindexObject.ETypeID_, so the two do not
        /// map by name.
        /// </summary>
        public string ETypeID { get; set; }
        public string DeviceID { get; set; }
        public string GPS { get; set; }
        public string Comment { get; set; }
        public string Address { get; set; }
    }
}
