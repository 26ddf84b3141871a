namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetCheckDownLoadState (the BelratorValue JSON).
    /// </summary>
    public class GetCheckDownLoadState
    {
        public string EditionName { get; set; }
    }
}
