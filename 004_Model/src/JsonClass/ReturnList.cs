namespace Model.JsonClass
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class ReturnList
    {
        /// <summary>
        /// This carries the Success, MsgType and Detail keys of ResponseJson with no data field.
        /// </summary>
        public string Detail { get; set; }
        public string MsgType { get; set; }
        public string Success { get; set; }
    }
}
