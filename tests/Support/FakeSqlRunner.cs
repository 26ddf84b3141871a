using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Maticsoft.DBUtility;

namespace Tests.Support
{
    /// <summary>
    /// Test-only runner for the tray tool's static Maticsoft.DBUtility.DbHelperSQL: put in place of the helper's
    /// private runner, it records every SQL text as "[database] text" (the database taken from the connection
    /// string; parameters appended as " @p=value, ...") and answers queries from tables the test builds.
    /// Everything above the runner (the helper's three connection strings, LanvaTro's SQL) runs as written.
    /// Dispose puts the real runner back.
    /// </summary>
    public class FakeSqlRunner : DbHelperSQL.SqlRunner, IDisposable
    {
        private static readonly FieldInfo RunnerField = typeof(DbHelperSQL).GetField("runner", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly object previous;

        /// <summary>Every SQL text, as "[database] text", in order.</summary>
        public List<string> Sql { get; } = new List<string>();

        /// <summary>Picks the table that answers a SQL text (as recorded in Sql); null gives an empty table.</summary>
        public Func<string, DataTable> Answer { get; set; }

        /// <summary>
        /// Picks the commands (as recorded in Sql) that the server refuses: the real runner sends them to a server that
        /// isn't there, so they end in SqlClient's own SqlException.
        /// </summary>
        public Func<string, bool> Refuse { get; set; }

        private FakeSqlRunner()
        {
            previous = RunnerField.GetValue(null);
        }

        /// <summary>Puts a new fake in place of DbHelperSQL's runner and returns it.</summary>
        public static FakeSqlRunner Install()
        {
            FakeSqlRunner fake = new FakeSqlRunner();
            RunnerField.SetValue(null, fake);
            return fake;
        }

        public void Dispose()
        {
            RunnerField.SetValue(null, previous);
        }

        protected override void RunQuery(string connString, SqlCommand cmd, DataSet ds, string srcTable)
        {
            DataTable dt = Pick(Record(connString, cmd));
            dt.TableName = srcTable;
            ds.Tables.Add(dt);
        }

        protected override void RunFill(string connString, SqlCommand cmd, DataTable dt)
        {
            dt.Merge(Pick(Record(connString, cmd)));
        }

        protected override int RunNonQuery(string connString, SqlCommand cmd)
        {
            string text = Record(connString, cmd);
            return Refuse != null && Refuse(text) ? base.RunNonQuery("server=127.0.0.1,1;Connect Timeout=1", cmd) : 1;
        }

        protected override object RunScalar(string connString, SqlCommand cmd)
        {
            DataTable dt = Pick(Record(connString, cmd));
            return dt.Rows.Count > 0 && dt.Columns.Count > 0 ? dt.Rows[0][0] : null;
        }

        protected override string RunCell(string connString, SqlCommand cmd, int i)
        {
            DataTable dt = Pick(Record(connString, cmd));
            return dt.Rows.Count > 0 ? dt.Rows[0][i].ToString() : "";
        }

        private string Record(string connString, SqlCommand cmd)
        {
            string text = "[" + new SqlConnectionStringBuilder(connString).InitialCatalog + "] " + cmd.CommandText.Trim();
            if (cmd.Parameters.Count > 0)
            {
                text += " " + string.Join(", ", cmd.Parameters.Cast<SqlParameter>().Select(p => p.ParameterName + "=" + Convert.ToString(p.Value)));
            }
            Sql.Add(text);
            return text;
        }

        private DataTable Pick(string text)
        {
            DataTable dt = Answer == null ? null : Answer(text);
            return dt == null ? new DataTable("Table") : dt.Copy();
        }
    }
}
