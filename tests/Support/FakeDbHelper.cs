using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace Tests.Support
{
    /// <summary>
    /// Test-only DbHelperSQL: put under a database name into SQLDBManger's cache, it records every
    /// SQL text and procedure call it is given and answers queries from tables the test builds.
    /// Only the four Run* primitives are replaced; paging, parameters and procedure calls above
    /// them run as written.
    /// </summary>
    public class FakeDbHelper : global::DBUtility.DbHelperSQL
    {
        /// <summary>Every SQL text, or "EXEC name @p1=value, ..." for a procedure, in order.</summary>
        public List<string> Sql { get; } = new List<string>();

        /// <summary>The parameters of each command in Sql, as "@name=value, ...".</summary>
        public List<string> Parameters { get; } = new List<string>();

        /// <summary>Picks the table that answers a SQL text (as recorded in Sql); null gives an empty table.</summary>
        public Func<string, DataTable> Answer { get; set; }

        /// <summary>Puts a new fake, answering with answer, into SQLDBManger's cache under dbName and returns it.</summary>
        public static FakeDbHelper Install(string dbName, Func<string, DataTable> answer = null)
        {
            FakeDbHelper fake = new FakeDbHelper { Answer = answer };
            FieldInfo field = typeof(global::DBUtility.DBManager.SQLDBManger).GetField("helpers", BindingFlags.NonPublic | BindingFlags.Static);
            IDictionary cache = (IDictionary)field.GetValue(null);
            lock (cache)
            {
                cache[dbName] = fake;
            }
            return fake;
        }

        /// <summary>Builds a table: columns comma-separated, typed by the first non-null value (else string).</summary>
        public static DataTable Table(string columns, params object[][] rows)
        {
            DataTable dt = new DataTable("Table");
            string[] names = columns.Split(',').Select(c => c.Trim()).ToArray();
            for (int i = 0; i < names.Length; i++)
            {
                object first = rows.Select(r => r[i]).FirstOrDefault(v => v != null && v != DBNull.Value);
                dt.Columns.Add(names[i], first == null ? typeof(string) : first.GetType());
            }
            foreach (object[] row in rows)
            {
                dt.Rows.Add(row.Select(v => v ?? DBNull.Value).ToArray());
            }
            dt.AcceptChanges();
            return dt;
        }

        protected override DataSet RunQuery(SqlCommand cmd)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(Pick(Record(cmd)));
            return ds;
        }

        protected override int RunNonQuery(SqlCommand cmd)
        {
            Record(cmd);
            return 1;
        }

        protected override object RunScalar(SqlCommand cmd)
        {
            DataTable dt = Pick(Record(cmd));
            return dt.Rows.Count > 0 && dt.Columns.Count > 0 ? dt.Rows[0][0] : null;
        }

        protected override int RunTran(List<SqlCommand> cmds)
        {
            foreach (SqlCommand cmd in cmds)
            {
                Record(cmd);
            }
            return cmds.Count;
        }

        private string Record(SqlCommand cmd)
        {
            string text = cmd.CommandText;
            string values = string.Join(", ", cmd.Parameters.Cast<SqlParameter>()
                .Select(p => p.ParameterName + "=" + (p.Value == null || p.Value == DBNull.Value ? "NULL" : Convert.ToString(p.Value))));
            if (cmd.CommandType == CommandType.StoredProcedure)
            {
                text = "EXEC " + cmd.CommandText + " " + values;
            }
            lock (Sql)
            {
                Sql.Add(text.TrimEnd());
                Parameters.Add(values);
            }
            return text.TrimEnd();
        }

        private DataTable Pick(string text)
        {
            DataTable dt = Answer == null ? null : Answer(text);
            dt = dt == null ? new DataTable("Table") : dt.Copy();
            dt.TableName = "Table";
            dt.AcceptChanges();
            return dt;
        }
    }
}
