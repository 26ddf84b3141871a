using System.Collections.Generic;

namespace Model.JsonClass
{
    /// <summary>
    /// 模型类
    /// </summary>
    public class ReturnJSon
    {
        /// <summary>
        /// DataList is not created empty; it stays null until set.
        /// </summary>
        public List<object> DataList { get; set; }
    }
}
