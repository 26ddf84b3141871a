namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method GetDepartmentList (the BelratorValue JSON).
    /// </summary>
    public class PBSGetObject
    {
        public string DbName { get; set; }
        public string LoginID { get; set; }
        public string EditionName { get; set; }
        public string Parid { get; set; }
        /// <summary>
        /// CountNub is text here, with no numeric range enforced.
        /// </summary>
        public string CountNub { get; set; }
        public string UserCode { get; set; }
        public string FullName { get; set; }
        public string PY { get; set; }
        public string Stand { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// StypeID uses a lower-case t and no underscore, unlike STypeID_ elsewhere.
        /// </summary>
        public string StypeID { get; set; }
        public string Tel { get; set; }
    }
}
