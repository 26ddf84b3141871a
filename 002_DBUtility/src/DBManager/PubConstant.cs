using System.Configuration;

namespace DBUtility
{
    /// <summary>
    /// 配置项(Web.config appSettings，由服务器工具写入)
    /// </summary>
    public class PubConstant
    {
        /// <summary>
        /// SQL Server 连接字符串(server=...;uid=...;pwd=...，不含 database)
        /// </summary>
        public static string ConnectionString
        {
            get { return ConfigurationManager.AppSettings["ConnectionString"]; }
        }

        /// <summary>
        /// 手机离线数据包(SQLite)所在目录："Data Source=目录\"，文件名接在后面
        /// </summary>
        public static string SqliteFileData
        {
            get { return ConfigurationManager.AppSettings["SqliteFileData"]; }
        }
    }
}
