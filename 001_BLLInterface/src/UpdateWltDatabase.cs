using Model.JsonClass;

namespace BLL.Interface
{
    /// <summary>
    /// 手机离线数据包(旧名 Wlt)：即 UpdateRalmevelDatabase，Wlt 名称的方法转到对应的 Ralmevel 方法
    /// </summary>
    public class UpdateWltDatabase : UpdateRalmevelDatabase
    {
        /// <summary>
        /// 下载更新数据库
        /// </summary>
        public string UpdateWltDatabases(string dbname, string EditionName)
        {
            return UpdateRalmevelDatabases(dbname, EditionName);
        }

        /// <summary>
        /// 下载更新图片数据库
        /// </summary>
        public string UpdateWltPicDatabases(string dbname, string EditionName, string xiwamaxtime)
        {
            return UpdateRalmevelPicDatabases(dbname, EditionName, xiwamaxtime);
        }

        /// <summary>
        /// 数据差异化下载
        /// </summary>
        public ResponseJson GetWltCYDatabase(UpdateWltCYDatabaseRootObject json)
        {
            return GetRalmevelCYDatabase(json);
        }
    }
}
