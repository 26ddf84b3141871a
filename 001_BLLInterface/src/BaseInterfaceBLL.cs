/*
 * Copies a half-open range of rows from a table into a new table with the same columns.
 */
using System.Data;

using Model.JsonClass;

namespace BLL.Interface
{
    public class BaseInterfaceBLL
    {
        public DataTable getTable(DataTable dt, int begin, int end)
        {
            DataTable emptyDataTable = dt.Copy();
            emptyDataTable.Rows.Clear();
            // With begin 0 and end 5, rows 0 to 4 are copied. An end beyond Rows.Count throws.
            for (int i = begin; i < end; i++)
            {
                emptyDataTable.ImportRow(dt.Rows[i]);
            }
            return emptyDataTable;
        }


    }
}
