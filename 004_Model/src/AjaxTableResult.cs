using System.Data;

namespace Model
{
    /// <summary>
    /// A table for the admin site's Ajax grids with its row count.
    /// </summary>
    public class AjaxTableResult<T>
    {
        public DataTable dTable { get; set; }
        public bool Result { get; set; }
        public int Total { get; set; }
    }
}
