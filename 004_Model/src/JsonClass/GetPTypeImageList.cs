namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetPTypeImageList (the BelratorValue JSON).
    /// </summary>
    public class GetPTypeImageList
    {
        public string EditionName { get; set; }
    }
}
