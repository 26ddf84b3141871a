using System;
using System.Collections.Generic;

namespace DBUtility.DBManager
{
    /// <summary>
    /// 按数据库名取数据访问对象：连接字符串为配置项 ConnectionString 加上 database=数据库名，
    /// 每个数据库名只建一个 DbHelperSQL。
    /// </summary>
    public class SQLDBManger
    {
        /// <summary>
        /// Lookup is case-insensitive, so "Db" and "DB" share one helper.
        /// </summary>
        private static readonly Dictionary<string, DbHelperSQL> helpers = new Dictionary<string, DbHelperSQL>(StringComparer.OrdinalIgnoreCase);

        public static DbHelperSQL getDbHelper(string databaseName)
        {
            // Requests may call this concurrently, and the dictionary is written here.
            lock (helpers)
            {
                DbHelperSQL helper;
                if (!helpers.TryGetValue(databaseName, out helper))
                {
                    // The setting is read once per name, so later changes to ConnectionString are
                    // not seen.
                    helper = new DbHelperSQL(PubConstant.ConnectionString + ";database=" + databaseName);
                    helpers[databaseName] = helper;
                }
                return helper;
            }
        }
    }
}
