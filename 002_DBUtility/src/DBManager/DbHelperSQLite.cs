using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text.RegularExpressions;

namespace DBUtility
{
    /// <summary>
    /// 数据访问类(SQLite)：手机离线数据包的建库、建表与写入。连接字符串为 "Data Source=文件"。
    /// </summary>
    public class DbHelperSQLite
    {
        /// <summary>
        /// 删除并重新生成SQLite数据库文件
        /// </summary>
        public static bool CreateFile(string filePath)
        {
            try
            {
                // The old file is removed so each package starts empty instead of adding to old
                // tables.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                string dir = Path.GetDirectoryName(filePath);
                // A bare file name has no directory part, so no directory is created.
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // This creates an empty database file; tables are added by later statements.
                SQLiteConnection.CreateFile(filePath);
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a file still in use, gives false.
                return false;
            }
        }

        /// <summary>
        /// 执行SQL语句(可多条)，返回影响的行数；执行失败返回-1
        /// </summary>
        public static int ExecuteLSql(string SQLString, string connectionString)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, connection))
                {
                    try
                    {
                        connection.Open();
                        // The text may hold several statements. Any SQLiteException, including one
                        // from Open, gives -1.
                        return cmd.ExecuteNonQuery();
                    }
                    catch (SQLiteException)
                    {
                        return -1;
                    }
                }
            }
        }

        /// <summary>
        /// 把ds第一个表中的新增行写入SQLite，列取自 SelectSql(SELECT 列 FROM 表)
        /// </summary>
        public static void ExecuteSqlUpte(string SelectSql, DataSet ds, string connectionString)
        {
            ExecuteSqlUpte(SelectSql, ds.Tables[0], connectionString);
        }

        /// <summary>
        /// 把dt中的新增行写入SQLite：插入 SelectSql(SELECT 列 FROM 表)的表，列为其中dt也有的列，在一个事务中提交
        /// </summary>
        public static void ExecuteSqlUpte(string SelectSql, DataTable dt, string connectionString)
        {
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                using (SQLiteTransaction tx = connection.BeginTransaction())
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter())
                {
                    // Only rows in the Added state are inserted. Rows in another changed state
                    // need commands this adapter lacks, and Update throws on them.
                    adapter.InsertCommand = InsertCommand(SelectSql, dt, connection, tx);
                    // Update accepts the inserted rows, so calling again with the same table
                    // inserts nothing.
                    adapter.Update(dt);
                    // If anything throws before Commit, the transaction rolls back when it is
                    // disposed.
                    tx.Commit();
                }
            }
        }

        /// <summary>
        /// INSERT INTO 表(列...) VALUES(@p0...)，参数按列名取dt中的值
        /// </summary>
        private static SQLiteCommand InsertCommand(string SelectSql, DataTable dt, SQLiteConnection connection, SQLiteTransaction tx)
        {
            List<string> columns = new List<string>();
            // SchemaOnly reads the column names without fetching rows. Only columns that dt also
            // has are inserted.
            using (SQLiteCommand select = new SQLiteCommand(SelectSql, connection, tx))
            using (SQLiteDataReader reader = select.ExecuteReader(CommandBehavior.SchemaOnly))
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (dt.Columns.Contains(reader.GetName(i)))
                    {
                        columns.Add(reader.GetName(i));
                    }
                }
            }
            // The table is the first word after "from", brackets allowed: "select a,b from
            // [PType]" gives "[PType]".
            string table = Regex.Match(SelectSql, @"\bfrom\s+([\[\]\w]+)", RegexOptions.IgnoreCase).Groups[1].Value;
            SQLiteCommand insert = new SQLiteCommand(connection) { Transaction = tx };
            List<string> names = new List<string>();
            for (int i = 0; i < columns.Count; i++)
            {
                names.Add("@p" + i);
                // SourceColumn makes the adapter copy each row's value for that column into the
                // parameter.
                insert.Parameters.Add(new SQLiteParameter("@p" + i) { SourceColumn = columns[i] });
            }
            // Example: columns a and b give "INSERT INTO T ([a],[b]) VALUES (@p0,@p1)".
            insert.CommandText = "INSERT INTO " + table + " ([" + string.Join("],[", columns.ToArray()) + "]) VALUES (" + string.Join(",", names.ToArray()) + ")";
            return insert;
        }
    }
}
