using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.IO;
using global::DBUtility;
using global::DBUtility.DBManager;
using global::DBUtility.PhoneInterface;
using Tests.Support;
using Xunit;

namespace Tests.DataAccess
{
    public class SqliteDataPackageTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "dbu_" + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            File.Delete(file);
        }

        [Fact]
        public void Data_package_is_built_and_filled_from_the_server_rows()
        {
            FakeDbHelper erp = FakeDbHelper.Install("SqliteErp");
            erp.Answer = sql => FakeDbHelper.Table("UnitID_,UserCode,FullName,Comment,xiwamaxtime",
                new object[] { "u1", "01", "箱", "", "2024-01-01" }, new object[] { "u2", "02", "个", "", "2024-01-02" });

            Assert.True(DbTable.CreateSqliteDb(file));
            Assert.True(SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper("SqliteErp"), " Select UnitID_,UserCode,FullName,Comment,xiwamaxtime From Belrator_Units;", "Belrator_Units", "Data Source=" + file, "FZNetII66"));

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                Assert.Equal("箱,个", new SQLiteCommand("select group_concat(FullName) from (select FullName from Units order by UnitID_)", conn).ExecuteScalar());
            }
        }

        [Fact]
        public void Failed_statement_gives_minus_one_and_create_file_replaces_the_old_file()
        {
            File.WriteAllText(file, "not a database");
            Assert.True(DbHelperSQLite.CreateFile(file));
            Assert.Equal(0, DbHelperSQLite.ExecuteLSql("CREATE TABLE t (a int)", "Data Source=" + file));
            Assert.Equal(-1, DbHelperSQLite.ExecuteLSql("CREATE TABLE t (a int)", "Data Source=" + file));
        }
    }

    public class DbHelperSQLTests
    {
        private static Dictionary<string, object> Page(object startIndex)
        {
            return new Dictionary<string, object> { { "isNeedPaging", true }, { "startIndex", startIndex }, { "pageLength", 2 } };
        }

        [Fact]
        public void Paging_takes_the_page_by_its_number_from_one()
        {
            FakeDbHelper db = FakeDbHelper.Install("PagingDb");
            db.Answer = sql => FakeDbHelper.Table("n", new object[] { 1 }, new object[] { 2 }, new object[] { 3 }, new object[] { 4 }, new object[] { 5 });

            Assert.Equal(new object[] { 3, 4 }, Column(db.Sql_table("select n from t", Page(2))));
            Assert.Equal(new object[] { 5 }, Column(db.Sql_table("select n from t", Page("3"))));
            Assert.Empty(Column(db.Sql_table("select n from t", Page(4))));
            Assert.Equal(5, db.Sql_table("select n from t", new Dictionary<string, object> { { "isNeedPaging", false } }).Rows.Count);
        }

        [Fact]
        public void Procedure_gets_each_dictionary_entry_as_an_at_parameter_and_fills_the_given_table()
        {
            FakeDbHelper db = FakeDbHelper.Install("ProcDb");
            db.Answer = sql => FakeDbHelper.Table("Total", new object[] { 12.5m });
            DataTable dt = new DataTable();

            DataTable result = db.sql_table_fzye("FZGetCurrentTotal", dt, new Dictionary<string, object> { { "szKtypeid", "00001" }, { "IsStop", 0 }, { "dTotal", null } });
            db.sql_table_fz("FzInsertB", new DataTable(), new Dictionary<string, object> { { "UserCode", "C1" } }, "00003");

            Assert.Same(dt, result);
            Assert.Equal(12.5m, dt.Rows[0]["Total"]);
            Assert.Equal(new[] { "EXEC FZGetCurrentTotal @szKtypeid=00001, @IsStop=0, @dTotal=NULL", "EXEC FzInsertB @UserCode=C1, @Parid=00003" }, db.Sql);
        }

        [Fact]
        public void Posting_by_distribution_skips_the_empty_parameter_slot()
        {
            FakeDbHelper db = FakeDbHelper.Install("PostingDb");

            Assert.True(new SubmitBill().FZPosting("PostingDb", "00001", "77", "E1", "K1", "FZSIIV30", "B1"));
            Assert.Equal("EXEC PR_BelratorDistributionYS @Branchid=00001, @VchCode=77, @ConditionStr=, @Oprid=E1, @ErrorStr=, @etypeid=K1", db.Sql[0]);
        }

        [Fact]
        public void Parameters_can_be_given_to_a_second_command()
        {
            FakeDbHelper db = FakeDbHelper.Install("ParamDb");
            SqlParameter[] p = { new SqlParameter("@LoginID", "00001") };

            db.Query("select 1 where @LoginID=''", p);
            db.sql_table("select 2 where @LoginID=''", new Dictionary<string, object> { { "isNeedPaging", false } }, p);

            Assert.Equal(2, db.Sql.Count);
        }

        [Fact]
        public void Id_list_becomes_one_parameter_per_id()
        {
            List<object> split = new DbHelperSQL().ParameterSplit("'001', 002");
            List<SqlParameter> parameters = (List<SqlParameter>)split[1];

            Assert.Equal("@p0,@p1", split[0]);
            Assert.Equal(new object[] { "001", "002" }, parameters.ConvertAll(x => x.Value).ToArray());
        }

        [Fact]
        public void Transaction_leaves_out_empty_scripts_and_failed_execution_is_minus_one()
        {
            FakeDbHelper db = FakeDbHelper.Install("TranDb");
            Assert.Equal(2, db.ExecuteSqlTran(new List<string> { "update a set b=1;", "", "insert b values(1);" }));

            DbHelperSQL unreachable = new DbHelperSQL("server=127.0.0.1,1;uid=sa;pwd=x;Connect Timeout=1;database=none");
            Assert.Equal(-1, unreachable.ExecuteSql("delete from t"));
            Assert.Equal("-1", unreachable.sqltoname("select 1", 0));
        }

        private static object[] Column(DataTable dt)
        {
            List<object> values = new List<object>();
            foreach (DataRow row in dt.Rows)
            {
                values.Add(row[0]);
            }
            return values.ToArray();
        }
    }

    public class LookupTests
    {
        [Fact]
        public void Pinyin_initials_of_a_name()
        {
            Assert.Equal("ZSLS1A", GetChineseSpell.Convert("张三李四1a"));
        }

    }
}
