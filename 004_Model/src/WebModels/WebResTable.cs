using System.Data;

namespace Model.WebModels
{
    /// <summary>
    /// A page of a table for the admin site's grids: Data holds the rows of the page, Count the
    /// number of rows in all pages.
    /// </summary>
    public class WebResTable
    {
        public DataTable Data { get; set; }
        public int Count { get; set; }

        public WebResTable()
        {
        }

        /// <summary>
        /// Cuts page countNub (1 = the first) of pageSize rows out of the whole table.
        /// </summary>
        public WebResTable(DataTable data, int pageSize, int countNub)
        {
            if (data == null)
            {
                return;
            }
            Count = data.Rows.Count;
            Data = data.Clone();
            int begin = (countNub - 1) * pageSize;
            for (int i = begin < 0 ? 0 : begin; i < begin + pageSize && i < data.Rows.Count; i++)
            {
                Data.ImportRow(data.Rows[i]);
            }
        }
    }
}
