using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Maticsoft.DBUtility
{
    /// <summary>
    /// 数据访问基础类(基于SQLite)，服务器工具用的静态版本。
    /// connectionString 由托盘工具设置("Data Source=...\SystemConfig\AppDataModel.DB")，
    /// 带连接串参数的方法用调用者给的库(如 DB\IISDB.db)。
    /// </summary>
    public abstract class DbHelperSQLite
    {
        /// <summary>
        /// 默认SQLite数据库的连接串
        /// </summary>
        public static string connectionString = "";

        /// <summary>
        /// 执行查询语句(默认库)，返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString)
        {
            // Uses connectionString as it is at the time of the call.
            return Query(SQLString, connectionString);
        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString, string connString)
        {
            // LocalPath rewrites the whole connection string, so on non-Windows systems every
            // backslash in it changes, not only those in the path.
            using (SQLiteConnection connection = new SQLiteConnection(LocalPath(connString)))
            {
                DataSet ds = new DataSet();
                connection.Open();
                using (SQLiteDataAdapter command = new SQLiteDataAdapter(SQLString, connection))
                {
                    // The result table is named "ds". SQL errors reach the caller as exceptions.
                    command.Fill(ds, "ds");
                }
                return ds;
            }
        }

        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果(object)；结果为空或DBNull返回null
        /// </summary>
        public static object GetSingle(string SQLString, string connString)
        {
            using (SQLiteConnection connection = new SQLiteConnection(LocalPath(connString)))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, connection))
                {
                    connection.Open();
                    object obj = cmd.ExecuteScalar();
                    if (Object.Equals(obj, null) || Object.Equals(obj, System.DBNull.Value))
                    {
                        return null;
                    }
                    return obj;
                }
            }
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string SQLString, string connString)
        {
            using (SQLiteConnection connection = new SQLiteConnection(LocalPath(connString)))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, connection))
                {
                    connection.Open();
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public static int ExecuteSqlilte(string SQLString, string connString)
        {
            return ExecuteSql(SQLString, connString);
        }

        /// <summary>
        /// 把ds第一张表里状态为添加/修改/删除的行按selectSql对应的SQLite表写入(一个事务)
        /// </summary>
        public static void ExecuteSqlUpte(string selectSql, DataSet ds, string connString)
        {
            // If Update throws, Commit is skipped and disposing the transaction rolls back. The
            // table gets all changes or none.
            using (SQLiteConnection connection = new SQLiteConnection(LocalPath(connString)))
            {
                connection.Open();
                using (SQLiteTransaction trans = connection.BeginTransaction())
                {
                    using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(selectSql, connection))
                    {
                        // The builder derives the insert, update and delete commands from this
                        // select. The select must read one table that has a primary key or unique
                        // column.
                        adapter.SelectCommand.Transaction = trans;
                        using (SQLiteCommandBuilder builder = new SQLiteCommandBuilder(adapter))
                        {
                            // A DataSet with no tables throws here. Update accepts the rows it
                            // writes, so a second call with the same DataSet writes nothing.
                            adapter.Update(ds.Tables[0]);
                        }
                    }
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// 调用者按Windows写法拼出的文件路径("...\DB\IISDB.db")，在其他系统上换成本机的分隔符
        /// </summary>
        private static string LocalPath(string connString)
        {
            // For example, "Data Source=.\DB\IISDB.db" becomes "Data Source=./DB/IISDB.db" on
            // Linux. Null returns null.
            if (Path.DirectorySeparatorChar == '\\' || connString == null)
            {
                return connString;
            }
            return connString.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
