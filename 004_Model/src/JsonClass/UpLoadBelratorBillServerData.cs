namespace Model.JsonClass
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class UpLoadBelratorBillServerData
    {
        /// <summary>
        /// These are the same Success, MsgType and Detail keys as ResponseJson, with ReValue in
        /// place of ResData.
        /// </summary>
        public string Detail { get; set; }
        public string MsgType { get; set; }
        public string ReValue { get; set; }
        public string Success { get; set; }
    }
}
