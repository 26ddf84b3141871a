using System;
using System.Data;
using System.Data.SqlClient;

namespace Maticsoft.DBUtility
{
    /// <summary>
    /// 数据访问基础类(基于SQLServer)，服务器工具用的静态版本。
    /// 三个连接串由托盘工具按它的配置设置：
    /// connectionString 账套库，connectionStringtext master库，connectionStringtextSqlNew 系统库。
    /// 对服务器的每次调用都经由私有静态字段 runner 上的几个虚方法(SqlRunner)。
    /// </summary>
    public abstract class DbHelperSQL
    {
        /// <summary>
        /// 账套数据库的连接串
        /// </summary>
        public static string connectionString = "";
        /// <summary>
        /// master数据库的连接串
        /// </summary>
        public static string connectionStringtext = "";
        /// <summary>
        /// 系统数据库(RalmevelSystemData)的连接串
        /// </summary>
        public static string connectionStringtextSqlNew = "";

        /// <summary>
        /// 由服务器、数据库(空则不写)、用户和密码生成连接串，值中的引号和分号由SqlConnectionStringBuilder处理
        /// </summary>
        public static string BuildConnectionString(string server, string database, string user, string password)
        {
            // An empty database leaves Initial Catalog out, so the login's default database is
            // used.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder { DataSource = server, UserID = user, Password = password };
            if (!string.IsNullOrEmpty(database))
            {
                builder.InitialCatalog = database;
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// 执行SQL出错时ExecuteSql返回的值
        /// </summary>
        public const int ErrorResult = -10;

        /// <summary>
        /// 执行命令的对象(测试时可换成SqlRunner的子类)
        /// </summary>
        private static SqlRunner runner = new SqlRunner();

        #region 账套数据库
        /// <summary>
        /// 执行SQL语句，返回影响的记录数；SQL出错返回-10
        /// </summary>
        public static int ExecuteSql(string SQLString, params SqlParameter[] cmdParms)
        {
            // The static connection string is read on each call, so assigning connectionString
            // again takes effect from the next call.
            return ExecuteSqlOn(connectionString, SQLString, cmdParms);
        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString, params SqlParameter[] cmdParms)
        {
            // Results go into a table named "ds".
            return QueryOn(connectionString, SQLString, "ds", cmdParms);
        }

        /// <summary>
        /// 执行查询语句，返回DataSet，结果表名为tableName
        /// </summary>
        public static DataSet Query(string SQLString, string tableName)
        {
            return QueryOn(connectionString, SQLString, tableName);
        }

        /// <summary>
        /// 执行查询语句，结果填入dt并返回dt；SQL出错时dt保持原样
        /// </summary>
        public static DataTable sql_table(string SQLString, DataTable dt)
        {
            return FillOn(connectionString, SQLString, dt);
        }

        /// <summary>
        /// 返回第一行第i列的值；没有行返回""，出错返回"-1"
        /// </summary>
        public static string sqltoname(string SQLString, int i)
        {
            return CellOn(connectionString, SQLString, i);
        }

        /// <summary>
        /// 返回第一行第一列的值(object)
        /// </summary>
        public static object GetFirstCell(string SQLString)
        {
            return ScalarOn(connectionString, SQLString);
        }

        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果(object)；结果为空或DBNull返回null
        /// </summary>
        public static object GetSingle(string SQLString)
        {
            object obj = ScalarOn(connectionString, SQLString);
            // A missing row (null) and a NULL cell (DBNull) both come back as null.
            if (Object.Equals(obj, null) || Object.Equals(obj, System.DBNull.Value))
            {
                return null;
            }
            return obj;
        }

        /// <summary>
        /// 计数查询的结果不为0时返回true
        /// </summary>
        public static bool Exists(string strSql)
        {
            object obj = GetSingle(strSql);
            // No row or a NULL counts as 0. A value whose text is not an int, such as "2.5", makes
            // int.Parse throw.
            int cmdresult = obj == null ? 0 : int.Parse(obj.ToString());
            return cmdresult != 0;
        }

        /// <summary>
        /// 执行存储过程，执行成功返回true，SQL出错返回false
        /// </summary>
        public static bool IsRunProcedure(string storedProcName, IDataParameter[] parameters)
        {
            SqlCommand command = new SqlCommand(storedProcName);
            command.CommandType = CommandType.StoredProcedure;
            // A timeout of 0 lets the procedure run without a time limit.
            command.CommandTimeout = 0;
            // A null array throws here. Every element must be a SqlParameter, or the cast in the
            // loop throws.
            foreach (SqlParameter parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }
            try
            {
                runner.RunNonQuery(connectionString, command);
                return true;
            }
            catch (SqlException)
            {
                return false;
            }
            finally
            {
                // Clearing detaches the caller's parameters, because a SqlParameter can belong to
                // only one command's collection at a time.
                command.Parameters.Clear();
            }
        }
        #endregion

        #region master数据库
        /// <summary>
        /// The master-database methods keep the error rules of their account-database counterparts:
        /// ExecuteSqltest returns -10, Querytest throws, sqltonametext returns "-1", and
        /// sql_tabletext leaves dt as it was.
        /// </summary>
        public static int ExecuteSqltest(string SQLString)
        {
            return ExecuteSqlOn(connectionStringtext, SQLString);
        }

        public static DataSet Querytest(string SQLString)
        {
            return QueryOn(connectionStringtext, SQLString, "ds");
        }

        public static string sqltonametext(string SQLString, int i)
        {
            return CellOn(connectionStringtext, SQLString, i);
        }

        public static DataTable sql_tabletext(string SQLString, DataTable dt)
        {
            return FillOn(connectionStringtext, SQLString, dt);
        }
        #endregion

        #region 系统数据库
        public static int ExecuteSqltestNew(string SQLString)
        {
            return ExecuteSqlOn(connectionStringtextSqlNew, SQLString);
        }

        public static DataSet QuerytestNew(string SQLString)
        {
            return QueryOn(connectionStringtextSqlNew, SQLString, "ds");
        }

        public static string sqltonameNew(string SQLString, int i)
        {
            return CellOn(connectionStringtextSqlNew, SQLString, i);
        }

        /// <summary>
        /// Runs the same call as sqltonameNew.
        /// </summary>
        public static string sqltonametextNew(string SQLString, int i)
        {
            return CellOn(connectionStringtextSqlNew, SQLString, i);
        }
        #endregion

        #region 公用方法
        private static SqlCommand PrepareCommand(string cmdText, SqlParameter[] cmdParms)
        {
            SqlCommand cmd = new SqlCommand(cmdText);
            cmd.CommandType = CommandType.Text;
            cmd.CommandTimeout = 0;
            if (cmdParms != null)
            {
                foreach (SqlParameter parameter in cmdParms)
                {
                    // A null Value on an input parameter means the parameter is not sent at all,
                    // so it becomes DBNull to send SQL NULL. Output and return parameters keep
                    // their value.
                    if ((parameter.Direction == ParameterDirection.InputOutput || parameter.Direction == ParameterDirection.Input) &&
                        (parameter.Value == null))
                    {
                        parameter.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parameter);
                }
            }
            return cmd;
        }

        /// <summary>
        /// -10 cannot be mistaken for a real count. ExecuteNonQuery gives 0 or more rows, or -1
        /// when the statement reports no count, for example under SET NOCOUNT ON.
        /// </summary>
        private static int ExecuteSqlOn(string connString, string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlCommand cmd = PrepareCommand(SQLString, cmdParms))
            {
                try
                {
                    return runner.RunNonQuery(connString, cmd);
                }
                catch (SqlException)
                {
                    return ErrorResult;
                }
                finally
                {
                    cmd.Parameters.Clear();
                }
            }
        }

        /// <summary>
        /// Unlike ExecuteSqlOn, a SqlException here reaches the caller.
        /// </summary>
        private static DataSet QueryOn(string connString, string SQLString, string tableName, params SqlParameter[] cmdParms)
        {
            using (SqlCommand cmd = PrepareCommand(SQLString, cmdParms))
            {
                DataSet ds = new DataSet();
                try
                {
                    runner.RunQuery(connString, cmd, ds, tableName);
                }
                finally
                {
                    cmd.Parameters.Clear();
                }
                return ds;
            }
        }

        private static DataTable FillOn(string connString, string SQLString, DataTable dt)
        {
            using (SqlCommand cmd = PrepareCommand(SQLString, null))
            {
                try
                {
                    // Rows filled before an error stay in dt.
                    runner.RunFill(connString, cmd, dt);
                }
                catch (SqlException)
                {
                }
                return dt;
            }
        }

        private static string CellOn(string connString, string SQLString, int i)
        {
            // Every exception, including a column index past the last column, turns into "-1". A
            // cell whose text is "-1" therefore reads the same as a failure.
            try
            {
                using (SqlCommand cmd = PrepareCommand(SQLString, null))
                {
                    return runner.RunCell(connString, cmd, i);
                }
            }
            catch (Exception)
            {
                return "-1";
            }
        }

        /// <summary>
        /// There is no catch here, so GetFirstCell, GetSingle and Exists pass SQL errors to their
        /// callers.
        /// </summary>
        private static object ScalarOn(string connString, string SQLString)
        {
            using (SqlCommand cmd = PrepareCommand(SQLString, null))
            {
                return runner.RunScalar(connString, cmd);
            }
        }
        #endregion

        /// <summary>
        /// 在连接串指定的库上执行命令；DbHelperSQL的每次数据库调用都经由这里的虚方法
        /// </summary>
        public class SqlRunner
        {
            /// <summary>
            /// 查询，结果填入ds的srcTable表
            /// </summary>
            protected internal virtual void RunQuery(string connString, SqlCommand cmd, DataSet ds, string srcTable)
            {
                // The adapter opens and closes the connection around Fill, so no Open call is
                // needed.
                using (SqlConnection connection = new SqlConnection(connString))
                {
                    // Each call binds the command to a new connection, which is disposed at the
                    // end of the using block.
                    cmd.Connection = connection;
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        da.Fill(ds, srcTable);
                    }
                }
            }

            /// <summary>
            /// 查询，结果填入dt
            /// </summary>
            protected internal virtual void RunFill(string connString, SqlCommand cmd, DataTable dt)
            {
                using (SqlConnection connection = new SqlConnection(connString))
                {
                    cmd.Connection = connection;
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        da.Fill(dt);
                    }
                }
            }

            /// <summary>
            /// 执行命令，返回影响的记录数
            /// </summary>
            protected internal virtual int RunNonQuery(string connString, SqlCommand cmd)
            {
                using (SqlConnection connection = new SqlConnection(connString))
                {
                    cmd.Connection = connection;
                    // ExecuteNonQuery, ExecuteScalar and ExecuteReader need an open connection,
                    // unlike Fill.
                    connection.Open();
                    return cmd.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// 返回第一行第一列的值
            /// </summary>
            protected internal virtual object RunScalar(string connString, SqlCommand cmd)
            {
                using (SqlConnection connection = new SqlConnection(connString))
                {
                    cmd.Connection = connection;
                    connection.Open();
                    return cmd.ExecuteScalar();
                }
            }

            /// <summary>
            /// 返回第一行第i列的值；没有行返回""
            /// </summary>
            protected internal virtual string RunCell(string connString, SqlCommand cmd, int i)
            {
                using (SqlConnection connection = new SqlConnection(connString))
                {
                    cmd.Connection = connection;
                    connection.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // i is a zero-based column ordinal. A NULL cell gives "" through
                            // DBNull.ToString, the same as no row.
                            return reader[i].ToString();
                        }
                        return "";
                    }
                }
            }
        }
    }
}
