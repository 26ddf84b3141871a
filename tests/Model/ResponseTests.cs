using System.Data;
using Model.JsonClass;
using Model.WebModels;
using Xunit;

namespace Tests.Model
{
    public class ResponseTests
    {
        [Fact]
        public void ResponseJson_StringIsAFailureMessage_DataIsASuccess()
        {
            var failed = new ResponseJson();
            failed.ToResJsonObj("验收失败");
            Assert.Equal("0", failed.Success);
            Assert.Equal("验收失败", failed.MsgType);
            Assert.Null(failed.ResData);

            var table = new DataTable();
            var ok = new ResponseJson();
            ok.ToResJsonObj(table);
            Assert.Equal("1", ok.Success);
            Assert.Same(table, ok.ResData);
        }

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
