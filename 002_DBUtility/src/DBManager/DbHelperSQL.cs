using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DBUtility
{
    /// <summary>
    /// 数据访问类(SQL Server)：一个实例对应一个数据库，由 SQLDBManger.getDbHelper(数据库名) 取得。
    /// Every call to the server goes through the four protected virtual Run* methods at the end of
    /// this class; everything above them (paging, parameters, procedure calls) is built here.
    /// </summary>
    public class DbHelperSQL
    {
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public string connectionString { get; set; }

        /// <summary>
        /// Without a connection string, every Run* call fails when it opens its connection.
        /// </summary>
        public DbHelperSQL()
        {
        }

        public DbHelperSQL(string connectionString)
        {
            this.connectionString = connectionString;
        }

        #region 查询

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        public DataSet Query(string SQLString)
        {
            return Query(SQLString, new SqlParameter[0]);
        }

        /// <summary>
        /// 执行带参数的查询语句，返回DataSet
        /// </summary>
        public DataSet Query(string SQLString, params SqlParameter[] cmdParms)
        {
            // Parameters are detached after the call (see Run), so the same SqlParameter objects
            // can be passed to a later query.
            return Run(BuildCommand(SQLString, CommandType.Text, cmdParms), RunQuery);
        }

        /// <summary>
        /// 执行查询语句，结果表以TableName命名
        /// </summary>
        public DataSet Query(string SQLString, string TableName)
        {
            DataSet ds = Query(SQLString);
            if (ds.Tables.Count > 0)
            {
                ds.Tables[0].TableName = TableName;
            }
            return ds;
        }

        /// <summary>
        /// 执行查询语句，Times为命令超时秒数(0 = 不限时)
        /// </summary>
        public DataSet Query(string SQLString, int Times)
        {
            SqlCommand cmd = BuildCommand(SQLString, CommandType.Text, null);
            // SqlCommand's default is 30 seconds, and 0 waits without limit.
            cmd.CommandTimeout = Times;
            return Run(cmd, RunQuery);
        }

        /// <summary>
        /// 执行查询语句，返回第一个结果表
        /// </summary>
        public DataTable QueryTable(string SQLString)
        {
            // Throws when the statement returns no result set.
            return Query(SQLString).Tables[0];
        }

        /// <summary>
        /// 执行查询语句，结果填入dt并返回dt
        /// </summary>
        public DataTable sql_table(string SQLString, DataTable dt)
        {
            // Rows are merged into dt, so rows already in dt stay. With a primary key, rows with
            // the same key are updated instead of added.
            return FillTable(dt, Query(SQLString));
        }

        /// <summary>
        /// 分页查询：Paging 的键 isNeedPaging(bool)、startIndex(第几页，从1起)、pageLength(每页行数)
        /// </summary>
        public DataTable Sql_table(string SQLString, Dictionary<string, object> Paging)
        {
            return sql_table(SQLString, Paging, null);
        }

        /// <summary>
        /// 带参数的分页查询，分页键同 Sql_table
        /// </summary>
        public DataTable sql_table(string SQLString, Dictionary<string, object> Paging, SqlParameter[] cmdParms)
        {
            // The full result is fetched and paged in memory, so every page request reads the
            // whole result.
            DataTable dt = Query(SQLString, cmdParms).Tables[0];
            object needPaging;
            // A missing Paging, a missing isNeedPaging key or a false value returns every row.
            if (Paging == null || !Paging.TryGetValue("isNeedPaging", out needPaging) || !Convert.ToBoolean(needPaging))
            {
                return dt;
            }
            // Both keys must be present once paging is on. Example: startIndex 3 with pageLength
            // 20 gives rows 40 to 59. startIndex 0 gives -20, which is raised to 0 below.
            int pageLength = Convert.ToInt32(Paging["pageLength"]);
            int start = (Convert.ToInt32(Paging["startIndex"]) - 1) * pageLength;
            if (start < 0)
            {
                start = 0;
            }
            // Clone copies only the columns, so the page holds just the imported rows.
            DataTable page = dt.Clone();
            // A start past the last row or a pageLength of 0 gives an empty page.
            for (int i = start; i < dt.Rows.Count && i < start + pageLength; i++)
            {
                page.ImportRow(dt.Rows[i]);
            }
            return page;
        }

        /// <summary>
        /// 执行 EXEC 存储过程的SQL文本，返回最后一个结果表（EXEC @r=... SELECT @r 的返回值）
        /// </summary>
        public DataTable Table_strProc(string SQLString)
        {
            DataSet ds = Query(SQLString);
            // For "EXEC @r=... SELECT @r" the SELECT is the last table. No result sets give an
            // empty table rather than an exception.
            return ds.Tables.Count > 0 ? ds.Tables[ds.Tables.Count - 1] : new DataTable();
        }

        /// <summary>
        /// 把逗号分隔的ID拆成参数：[0] "@p0,@p1,..."，[1] List&lt;SqlParameter&gt;，用于 IN (...)
        /// </summary>
        public List<object> ParameterSplit(string ids)
        {
            List<string> names = new List<string>();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Example: "'a', b,c" gives "@p0,@p1,@p2" with values a, b and c. Empty entries are
            // kept as "" values, and a null ids throws.
            foreach (string part in ids.Split(','))
            {
                string item = part.Trim();
                // Only a pair of outer single quotes is removed; a lone quote stays in the value.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                string name = "@p" + names.Count;
                names.Add(name);
                parameters.Add(new SqlParameter(name, SqlDbType.VarChar) { Value = item });
            }
            // Callers cast [0] to string and [1] to List<SqlParameter>, so the order must not
            // change.
            return new List<object> { string.Join(",", names.ToArray()), parameters };
        }

        /// <summary>
        /// 返回第一行第一列
        /// </summary>
        public object GetFirstCell(string SQLString)
        {
            return Run(BuildCommand(SQLString, CommandType.Text, null), RunScalar);
        }

        /// <summary>
        /// 返回第一行第一列，无值时为null
        /// </summary>
        public object GetSingle(string SQLString)
        {
            object obj = GetFirstCell(SQLString);
            // A NULL cell and no row both become null.
            if (obj == null || obj == DBNull.Value)
            {
                return null;
            }
            return obj;
        }

        /// <summary>
        /// 返回第一行第Index列的文本；无行或执行失败时返回"-1"
        /// </summary>
        public string sqltoname(string SQLString, int Index)
        {
            // Only SqlException becomes "-1"; an Index past the last column still throws. A cell
            // whose text is "-1" looks the same as a failure.
            try
            {
                DataTable dt = Query(SQLString).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0][Index].ToString();
                }
            }
            catch (SqlException)
            {
            }
            return "-1";
        }

        /// <summary>
        /// 计数查询大于0时为true
        /// </summary>
        public bool Exists(string SQLString)
        {
            object obj = GetSingle(SQLString);
            // The first cell must convert to a number; text that does not throws.
            return obj != null && Convert.ToInt64(obj) > 0;
        }

        /// <summary>
        /// 同 Exists
        /// </summary>
        public bool GetCounts(string SQLString)
        {
            return Exists(SQLString);
        }

        #endregion

        #region 执行

        /// <summary>
        /// 执行SQL语句，返回影响的行数；执行失败返回-1
        /// </summary>
        public int ExecuteSql(string SQLString)
        {
            return ExecuteSql(SQLString, new SqlParameter[0]);
        }

        /// <summary>
        /// 执行带参数的SQL语句，返回影响的行数；执行失败返回-1
        /// </summary>
        public int ExecuteSql(string SQLString, params SqlParameter[] cmdParms)
        {
            // Only SqlException gives -1. Other errors, such as a bad connection string,
            // propagate.
            try
            {
                return Run(BuildCommand(SQLString, CommandType.Text, cmdParms), RunNonQuery);
            }
            catch (SqlException)
            {
                return -1;
            }
        }

        /// <summary>
        /// 同 ExecuteSql
        /// </summary>
        public int ExcueNoQuery(string SQLString)
        {
            return ExecuteSql(SQLString);
        }

        /// <summary>
        /// 在一个事务中执行多条SQL语句(空语句跳过)，返回影响的总行数；失败时回滚并返回-1
        /// </summary>
        public int ExecuteSqlTran(List<string> SQLStringList)
        {
            List<SqlCommand> cmds = new List<SqlCommand>();
            foreach (string sql in SQLStringList)
            {
                // Blank statements are dropped, so an all-blank list commits an empty transaction
                // and returns 0.
                if (!string.IsNullOrWhiteSpace(sql))
                {
                    cmds.Add(BuildCommand(sql, CommandType.Text, null));
                }
            }
            try
            {
                return RunTran(cmds);
            }
            catch (SqlException)
            {
                return -1;
            }
        }

        /// <summary>
        /// 执行带图片参数 @image 的SQL语句
        /// </summary>
        public int Writre(string SQLString, byte[] fs)
        {
            // A null byte array is stored as NULL.
            return ExecuteSql(SQLString, new SqlParameter("@image", SqlDbType.Image) { Value = (object)fs ?? DBNull.Value });
        }

        #endregion

        #region 存储过程

        /// <summary>
        /// 执行存储过程，执行成功返回true
        /// </summary>
        public bool IsRunProcedure(string storedProcName, IDataParameter[] parameters)
        {
            try
            {
                // The rows-affected count is ignored. True means only that no SqlException was
                // thrown.
                Run(BuildCommand(storedProcName, CommandType.StoredProcedure, parameters), RunNonQuery);
                return true;
            }
            catch (SqlException)
            {
                return false;
            }
        }

        /// <summary>
        /// 同 IsRunProcedure
        /// </summary>
        public bool IsRunProcedureuu(string storedProcName, IDataParameter[] parameters)
        {
            return IsRunProcedure(storedProcName, parameters);
        }

        /// <summary>
        /// 执行存储过程 procName，参数为 名称(不带@) → 值，结果填入dt并返回dt
        /// </summary>
        public DataTable ExecProc(string procName, DataTable dt, Dictionary<string, object> parameters)
        {
            List<SqlParameter> list = new List<SqlParameter>();
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> p in parameters)
                {
                    // Keys get the "@" prefix here. The parameter type is inferred from the value,
                    // and null values become DBNull in BuildCommand.
                    list.Add(new SqlParameter("@" + p.Key, p.Value));
                }
            }
            return FillTable(dt, Run(BuildCommand(procName, CommandType.StoredProcedure, list.ToArray()), RunQuery));
        }

        /// <summary>
        /// 单据过账：存储过程参数 @Vchcode、@NewVchcode
        /// </summary>
        public DataTable sql_table_billposting(string procName, string vchcode, string newVchcode)
        {
            return ExecProc(procName, new DataTable(), new Dictionary<string, object> { { "Vchcode", vchcode }, { "NewVchcode", newVchcode } });
        }

        /// <summary>
        /// 新增往来单位：parid 作为 @Parid 一并传入
        /// </summary>
        public DataTable sql_table_fz(string procName, DataTable dt, Dictionary<string, object> parameters, string parid)
        {
            // This works on a copy, so the caller's dictionary is left unchanged. An existing
            // "Parid" key is overwritten, and a null parameters throws.
            Dictionary<string, object> all = new Dictionary<string, object>(parameters);
            all["Parid"] = parid;
            return ExecProc(procName, dt, all);
        }

        /// <summary>
        /// These wrappers all run ExecProc; the void ones discard the result table.
        /// </summary>
        public void sql_table_run(string procName) { ExecProc(procName, new DataTable(), null); }
        public void sql_table_runfz(string procName, Dictionary<string, object> parameters) { ExecProc(procName, new DataTable(), parameters); }
        public void sql_table_runfzz(string procName, Dictionary<string, object> parameters) { ExecProc(procName, new DataTable(), parameters); }
        public void sql_table_runfzzbar(string procName, Dictionary<string, object> parameters) { ExecProc(procName, new DataTable(), parameters); }
        public void sql_table_run80U(string procName, Dictionary<string, object> parameters) { ExecProc(procName, new DataTable(), parameters); }
        public DataTable sql_table_fzye(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }
        public DataTable sql_table_erp(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }
        public DataTable sql_table_erpfz(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }
        public DataTable sql_table_erpfzNET(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }
        public DataTable sql_table_erpfzyaohuo(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }
        public DataTable sql_table_updatebtype(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }
        public DataTable sql_table_cz(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }
        public DataTable sql_table_fzban(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }
        public DataTable sql_table_fznet93(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }
        public DataTable sql_table_fzpu(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }
        public DataTable sql_table_GetBillCode(string procName, DataTable dt, Dictionary<string, object> parameters) { return ExecProc(procName, dt, parameters); }

        #endregion

        #region 命令与执行

        /// <summary>
        /// 建命令；空参数跳过，null值按DBNull传
        /// </summary>
        private static SqlCommand BuildCommand(string text, CommandType type, IDataParameter[] parameters)
        {
            // No connection is set yet; each Run* method attaches its own.
            SqlCommand cmd = new SqlCommand(text) { CommandType = type };
            if (parameters != null)
            {
                foreach (IDataParameter p in parameters)
                {
                    // Null entries in the array are skipped.
                    if (p == null)
                    {
                        continue;
                    }
                    // SqlClient treats a parameter with a null Value as not supplied, so input
                    // values are sent as DBNull instead. Output parameters are left as they are.
                    if (p.Value == null && (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput))
                    {
                        p.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }

        /// <summary>
        /// 执行后放开参数，调用方可把同一组参数再用于下一条命令
        /// </summary>
        private static T Run<T>(SqlCommand cmd, Func<SqlCommand, T> run)
        {
            try
            {
                return run(cmd);
            }
            finally
            {
                // A SqlParameter can belong to only one command's collection at a time. Clearing
                // here, even on failure, lets callers pass the same objects to another command.
                cmd.Parameters.Clear();
            }
        }

        private static DataTable FillTable(DataTable dt, DataSet ds)
        {
            if (ds.Tables.Count > 0)
            {
                // Only the first result set is merged; later ones are dropped.
                dt.Merge(ds.Tables[0]);
            }
            return dt;
        }

        /// <summary>
        /// 执行查询，返回全部结果表
        /// </summary>
        protected virtual DataSet RunQuery(SqlCommand cmd)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                cmd.Connection = connection;
                DataSet ds = new DataSet();
                // Fill opens and closes the connection itself, so no Open call is needed here.
                new SqlDataAdapter(cmd).Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// 执行命令，返回影响的行数
        /// </summary>
        protected virtual int RunNonQuery(SqlCommand cmd)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // ExecuteNonQuery needs an already open connection, unlike Fill.
                connection.Open();
                cmd.Connection = connection;
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行命令，返回第一行第一列
        /// </summary>
        protected virtual object RunScalar(SqlCommand cmd)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                cmd.Connection = connection;
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// 在一个事务中依次执行命令，返回影响的总行数；出错时回滚并抛出
        /// </summary>
        protected virtual int RunTran(List<SqlCommand> cmds)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                using (SqlTransaction tx = connection.BeginTransaction())
                {
                    try
                    {
                        int count = 0;
                        foreach (SqlCommand cmd in cmds)
                        {
                            // Every command shares the connection and must carry the transaction,
                            // or SqlClient refuses to run it.
                            cmd.Connection = connection;
                            cmd.Transaction = tx;
                            count += cmd.ExecuteNonQuery();
                        }
                        tx.Commit();
                        return count;
                    }
                    catch
                    {
                        // Rollback then rethrow. ExecuteSqlTran turns only a SqlException into -1;
                        // other errors reach its caller.
                        tx.Rollback();
                        throw;
                    }
                }
            }
        }

        #endregion
    }
}
