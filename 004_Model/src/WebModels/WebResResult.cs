namespace Model.WebModels
{
    /// <summary>
    /// The result of an admin-site action that only succeeds or fails.
    /// </summary>
    public class WebResResult
    {
        public bool Result { get; set; }

        public WebResResult()
        {
        }

        public WebResResult(bool result)
        {
            ToResJsonObj(result);
        }

        public void ToResJsonObj(bool result)
        {
            Result = result;
        }
    }
}
