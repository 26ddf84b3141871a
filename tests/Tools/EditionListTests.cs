using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace Tests.Tools
{
    // C4: the account-set form reads the edition kinds from SystemConfig\AppDataModel.DB (SQLite)
    public class EditionListTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "tools-" + Guid.NewGuid().ToString("N"));

        public EditionListTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "SystemConfig"));
            using (var conn = new SQLiteConnection("Data Source=" + Path.Combine(dir, "SystemConfig", "AppDataModel.DB")))
            {
                conn.Open();
                new SQLiteCommand("create table EditionType(Num int,Sort text,UserCode text,FullName text,Deleted int,Say text,COMMENT text);"
                    + "insert into EditionType values(2,'FZ','02','服装NET',0,'','');"
                    + "insert into EditionType values(1,'FZ','01','服装S',0,'','');"
                    + "insert into EditionType values(3,'FZ','03','停用',1,'','');", conn).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ListsUndeletedEditionKindsInOrder()
        {
            // the path as the tray tool writes it (Sevice.cs, Frm_AddZT.cs)
            Maticsoft.DBUtility.DbHelperSQLite.connectionString = "Data Source=" + dir + "\\SystemConfig\\AppDataModel.DB";

            var dt = new WlgjBLL.SetIntercalate().GetListData(" Deleted=0 order by Num  ");

            Assert.Equal(new[] { "服装S", "服装NET" }, new[] { dt.Rows[0]["FullName"], dt.Rows[1]["FullName"] });
            Assert.Equal(2, dt.Rows.Count);
        }
    }
}
