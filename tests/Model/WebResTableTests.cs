using System.Data;
using Model.WebModels;
using Xunit;

namespace Tests.Model
{
    public class WebResTableTests
    {
        [Fact]
        public void WebResTable_CutsTheAskedPageAndCountsAllRows()
        {
            var dt = new DataTable();
            dt.Columns.Add("n", typeof(int));
            for (int i = 1; i <= 5; i++) dt.Rows.Add(i);

            var page = new WebResTable(dt, 2, 3);
            Assert.Equal(5, page.Count);
            Assert.Equal(1, page.Data.Rows.Count);
            Assert.Equal(5, page.Data.Rows[0]["n"]);
        }
    }
}
