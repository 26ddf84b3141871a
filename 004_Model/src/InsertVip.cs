namespace Model
{
    /// <summary>
    /// Request of the web method InsertVipCard (the BelratorValue JSON).
    /// </summary>
    public class InsertVip
    {
        public string Email { get; set; }
        public string Comment { get; set; }
        public string Company { get; set; }
        /// <summary>
        /// PWD is carried exactly as given in the request JSON.
        /// </summary>
        public string PWD { get; set; }
        public string STypeID { get; set; }
        public string Person { get; set; }
        /// <summary>
        /// BeginDate, EndDate and Birthday are text, in whatever format the JSON sender wrote.
        /// </summary>
        public string BeginDate { get; set; }
        public string CardNO { get; set; }
        public string EndDate { get; set; }
        public string Graph { get; set; }
        public string Mobile { get; set; }
        public string Birthday { get; set; }
        public string IDCard { get; set; }
        public string SexType { get; set; }
        public string Address { get; set; }
        public string CardTypeID { get; set; }
    }
}
