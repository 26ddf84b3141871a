using System.Collections.Generic;

namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method SubmitSendBillCheck (the BelratorValue JSON): the check bill and its rows.
    /// </summary>
    public class ReqJsonSubmitSendBillCheck
    {
        public string DbName { get; set; }
        public string EditionName { get; set; }
        public string UserID { get; set; }
        public string LoginID { get; set; }
        public BillIndexObject BillIndex { get; set; }
        /// <summary>
        /// BillBody is not initialised, so it stays null when the key is missing. Check it before
        /// iterating.
        /// </summary>
        public List<BillBodyObject> BillBody { get; set; }

        public class BillIndexObject
        {
            /// <summary>
            /// The head holds both this bill's ID and type and those of its source bill, under
            /// separate keys.
            /// </summary>
            public string SourceBillID { get; set; }
            public string BillType { get; set; }
            public string CheckUserID { get; set; }
            public string BillID { get; set; }
            public string SourceBillType { get; set; }
            public string BillDate { get; set; }
            public string CheckMode { get; set; }
            public string Comment { get; set; }
        }

        public class BillBodyObject
        {
            public string SourceDlyOrder { get; set; }
            public string PTypeID { get; set; }
            public string UnitID { get; set; }
            public string UnitNum { get; set; }
            /// <summary>
            /// SourceQty and CheckQty are both text. Parse them before comparing or adding.
            /// </summary>
            public string SourceQty { get; set; }
            public string CheckQty { get; set; }
            public string Comment { get; set; }
            public string ColorID { get; set; }
            public string SizeID { get; set; }
        }
    }
}
