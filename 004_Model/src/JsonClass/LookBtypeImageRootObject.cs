namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method LookBtypeImage (the BelratorValue JSON).
    /// </summary>
    public class LookBtypeImageRootObject
    {
        public string DbName { get; set; }
        public string BTypeID_ { get; set; }
    }
}
