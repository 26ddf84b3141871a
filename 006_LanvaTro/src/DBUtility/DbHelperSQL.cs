using System;
using System.Data;
using System.Data.SqlClient;

namespace Maticsoft.DBUtility
{
    /// <summary>
    /// 数据访问基础类(基于SQLServer)，服务器工具用的静态版本。
    /// 三个连接串由托盘工具按它的配置设置：
    /// connectionString 账套库，connectionStringtext master库，connectionStringtextSqlNew 系统库。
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
        /// 执行SQL出错时ExecuteSql返回的值
        /// </summary>
        public const int ErrorResult = -10;

        #region 账套数据库
        /// <summary>
        /// 执行SQL语句，返回影响的记录数；SQL出错返回-10
        /// </summary>
        public static int ExecuteSql(string SQLString, params SqlParameter[] cmdParms)
        {
            return ExecuteSqlOn(connectionString, SQLString, cmdParms);
        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString, params SqlParameter[] cmdParms)
        {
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
            int cmdresult = obj == null ? 0 : int.Parse(obj.ToString());
            return cmdresult != 0;
        }

        /// <summary>
        /// 执行存储过程，执行成功返回true，SQL出错返回false
        /// </summary>
        public static bool IsRunProcedure(string storedProcName, IDataParameter[] parameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, connection);
                command.CommandType = CommandType.StoredProcedure;
                command.CommandTimeout = 0;
                foreach (SqlParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                try
                {
                    connection.Open();
                    command.ExecuteNonQuery();
                    return true;
                }
                catch (SqlException)
                {
                    return false;
                }
                finally
                {
                    command.Parameters.Clear();
                }
            }
        }
        #endregion

        #region master数据库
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

        public static string sqltonametextNew(string SQLString, int i)
        {
            return CellOn(connectionStringtextSqlNew, SQLString, i);
        }
        #endregion

        #region 公用方法
        private static SqlCommand PrepareCommand(SqlConnection conn, string cmdText, SqlParameter[] cmdParms)
        {
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            cmd.CommandType = CommandType.Text;
            cmd.CommandTimeout = 0;
            if (cmdParms != null)
            {
                foreach (SqlParameter parameter in cmdParms)
                {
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

        private static int ExecuteSqlOn(string connString, string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connString))
            {
                using (SqlCommand cmd = PrepareCommand(connection, SQLString, cmdParms))
                {
                    try
                    {
                        connection.Open();
                        return cmd.ExecuteNonQuery();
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
        }

        private static DataSet QueryOn(string connString, string SQLString, string tableName, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connString))
            {
                using (SqlCommand cmd = PrepareCommand(connection, SQLString, cmdParms))
                {
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        DataSet ds = new DataSet();
                        try
                        {
                            da.Fill(ds, tableName);
                        }
                        finally
                        {
                            cmd.Parameters.Clear();
                        }
                        return ds;
                    }
                }
            }
        }

        private static DataTable FillOn(string connString, string SQLString, DataTable dt)
        {
            using (SqlConnection connection = new SqlConnection(connString))
            {
                using (SqlDataAdapter da = new SqlDataAdapter(SQLString, connection))
                {
                    da.SelectCommand.CommandTimeout = 0;
                    try
                    {
                        da.Fill(dt);
                    }
                    catch (SqlException)
                    {
                    }
                    return dt;
                }
            }
        }

        private static string CellOn(string connString, string SQLString, int i)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(connString))
                {
                    using (SqlCommand cmd = new SqlCommand(SQLString, connection))
                    {
                        cmd.CommandTimeout = 0;
                        connection.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                return reader[i].ToString();
                            }
                            return "";
                        }
                    }
                }
            }
            catch (Exception)
            {
                return "-1";
            }
        }

        private static object ScalarOn(string connString, string SQLString)
        {
            using (SqlConnection connection = new SqlConnection(connString))
            {
                using (SqlCommand cmd = new SqlCommand(SQLString, connection))
                {
                    cmd.CommandTimeout = 0;
                    connection.Open();
                    return cmd.ExecuteScalar();
                }
            }
        }
        #endregion
    }
}
