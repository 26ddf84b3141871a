using System.Collections.Generic;

namespace Model.WebModels
{
    /// <summary>
    /// A group of store-visit photos (one customer, employee, image type or date) for the printable
    /// photo list.
    /// </summary>
    public class Belrator_UpimageModel
    {
        public string Name { get; set; }
        public string viewName { get; set; }
        public List<Belrator_Upimage> Lupimage { get; set; }
    }

    /// <summary>
    /// One photo of a group: ImgIn is its path under the site.
    /// </summary>
    public class Belrator_Upimage
    {
        public string ImgIn { get; set; }
        public string loginname { get; set; }
        public string times { get; set; }
        public string typename { get; set; }
        public string address { get; set; }
    }
}
