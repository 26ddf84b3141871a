using System.Collections.Generic;

namespace Model.JsonClass
{
    /// <summary>
    /// Request JSON of BLL.Interface.InsertPtype.UpdatePtypeFZ (a product and its prices).
    /// </summary>
    public class UpdatePFZ
    {
        public string EditionName { get; set; }
        /// <summary>
        /// SizeIdList and ColorIdList are single strings, so several IDs must be packed into one
        /// text value for the reader to split.
        /// </summary>
        public string SizeIdList { get; set; }
        public string ColorIdList { get; set; }
        public string PTypeID_ { get; set; }
        public string Comment { get; set; }
        public string UserCode { get; set; }
        public string FullName { get; set; }
        public string Barcode { get; set; }
        public string BarPlan { get; set; }
        public string Issuedate { get; set; }
        public string BTypeID_ { get; set; }
        public string NamePy { get; set; }
        public string Type { get; set; }
        public string Standard { get; set; }
        public string Area { get; set; }
        public string Sizegroupid { get; set; }
        public string Img { get; set; }
        /// <summary>
        /// PriceList is not created here and stays null when the key is absent.
        /// </summary>
        public List<PriceList> PriceList { get; set; }
    }
}
