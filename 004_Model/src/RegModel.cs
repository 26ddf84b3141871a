namespace Model
{
    /// <summary>
    /// The registration server's answer: ReCode ("ACCESS", "FAL", "Stop"), a message and a value.
    /// </summary>
    public class RegModel
    {
        public string ReCode { get; set; }
        public string ReMessage { get; set; }
        public string ReValue { get; set; }
    }
}
