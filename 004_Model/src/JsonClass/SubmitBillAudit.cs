using System.Collections.Generic;

namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method SubmitBillAudit (the BelratorValue JSON).
    /// </summary>
    public class SubmitBillAudit
    {
        public string EditionName { get; set; }
        public string AuditType { get; set; }
        public string BillIType { get; set; }
        public string AuditCheckBillID { get; set; }
        public string BillNumberID { get; set; }
        public string UserID_ { get; set; }
        public string AuditState { get; set; }
        public string AuditExplain { get; set; }
        public string DbName { get; set; }
        public string LoginID { get; set; }
        /// <summary>
        /// AuditCheckData is not created here, so it is null when the key is absent.
        /// </summary>
        public List<AuditCheckDataObject> AuditCheckData { get; set; }

        /// <summary>
        /// A checked quantity sent with the audit.
        /// </summary>
        public class AuditCheckDataObject
        {
            /// <summary>
            /// Each entry names an item by PTypeID, ColorID, SizeID and DetailID. CheckQty is text
            /// to be parsed.
            /// </summary>
            public string PTypeID { get; set; }
            public string ColorID { get; set; }
            public string SizeID { get; set; }
            public string CheckQty { get; set; }
            public string Comment { get; set; }
            public string DetailID { get; set; }
        }
    }
}
