namespace Model.JsonClass
{
    /// <summary>
    /// The common response of the web service: Success "1" with the data in ResData, or a failure
    /// with the technical text in MsgType and the user-facing text in Detail. Fields not set stay
    /// null (many callers set Success and ResData by hand).
    /// </summary>
    public class ResponseJson
    {
        public string Success { get; set; }
        public string Detail { get; set; }
        public string MsgType { get; set; }
        public object ResData { get; set; }

        /// <summary>
        /// Success: the data goes to ResData.
        /// </summary>
        public void ToResJsonObj(object data)
        {
            Success = "1";
            ResData = data;
        }

        /// <summary>
        /// Failure with one message (an exception text or a short notice), put in MsgType.
        /// </summary>
        public void ToResJsonObj(string msg)
        {
            Success = "0";
            MsgType = msg;
        }

        /// <summary>
        /// Failure with the technical text in MsgType and the user-facing text in Detail.
        /// </summary>
        public void ToResJsonObj(string msgType, string detail)
        {
            Success = "0";
            MsgType = msgType;
            Detail = detail;
        }
    }
}
