using System.Collections.Generic;

namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method UpMoreImage (the BelratorValue JSON): the photo bill and its images.
    /// </summary>
    public class UploadImageRootObject
    {
        public string EditionName { get; set; }
        public string DbName { get; set; }
        public UpbillindexObject Upbillindex { get; set; }
        public List<UPbillListObject> UPbillList { get; set; }

        public class UpbillindexObject
        {
            public string BillID { get; set; }
            public string BranchID { get; set; }
            public string ETypeID_ { get; set; }
            public string DeviceID { get; set; }
            public string GPS { get; set; }
            public string Comment { get; set; }
            public string Address { get; set; }
            public string BranchName { get; set; }
        }

        /// <summary>
        /// One image (ImgIn is the picture as base64), read through a DataTable built by reflection.
        /// </summary>
        public class UPbillListObject
        {
            public string ImgIn { get; set; }
            public string ImageTypeid { get; set; }
            public string Times { get; set; }
            public string Detailrowid { get; set; }
            public string Comment { get; set; }
        }
    }
}
