/*
 * Forwards lookups and changes to one LanvaTro.SetIntercalate instance and returns their results.
 * GetLoginUserSqlStr is the only method that does work of its own: it builds the same fixed
 * Belrator_User query as Install.GetLoginUserSqlStr, runs it through dal and returns a copy of the
 * table inside a PubReturnExTable. AddZTinfo performs no existence check here; UifZTinfo,
 * GetezistList and GetezistSql are separate calls. No state beyond the inner instance is kept.
 */
using System.Data;

namespace WlgjBLL
{
    /// <summary>
    /// SetIntercalate
    /// </summary>
    public partial class SetIntercalate
    {
        /// <summary>
        /// Readonly and created with the object, so all calls on one instance of this class share
        /// one inner object.
        /// </summary>
        private readonly LanvaTro.SetIntercalate dal = new LanvaTro.SetIntercalate();
        public SetIntercalate()
        { }
        /// <summary>
        /// 账套名是否存在
        /// </summary>
        /// <returns>bool</returns>
        public bool GetezistList(string name, string virtualname)
        {
            return dal.GetezistList(name, virtualname);
        }
        /// <summary>
        /// 创建账套时,账套是否已经存在
        /// </summary>
        public DataTable GetezistSql(string ztcode, string virtualname)
        {
            return dal.GetezistSql(ztcode, virtualname);
        }
        /// <summary>
        /// 获取账套信息
        /// </summary>
        public DataTable GetList(string virtualname)
        {
            return dal.GetList(virtualname);
        }
        /// <summary>
        /// 保存SQLServer服务器名
        /// </summary>
        /// <returns>bool</returns>
        public bool UpdateBelrator_Servers(string SqlDbs)
        {
            // Returns false exactly when the inner call does, so the result always equals
            // dal.UpdateBelrator_Servers(SqlDbs).
            if (!dal.UpdateBelrator_Servers(SqlDbs)) { return false; }
            return true;
        }
        /// <summary>
        /// 获取账套信息
        /// </summary>
        public DataTable GetListData(string strWhere)
        {
            // GetListData and GetTypeListData both forward strWhere as given; their results differ
            // only by which inner method runs.
            return dal.GetListData(strWhere);
        }

        /// <summary>
        /// 得到数据类型
        /// </summary>
        public DataTable GetTypeListData(string strWhere)
        {
            return dal.GetTypeListData(strWhere);
        }

        /// <summary>
        /// 获取本地SQLSERVER中所存在的账套
        /// </summary>
        /// <returns>数据库名称</returns>
        public DataTable sysdatabases(string DefaultDbs)
        {
            return dal.sysdatabases(DefaultDbs);
        }
        /// <summary>
        /// 账表初始化数据写到数据库中Belrator_Data账套表
        /// </summary>
        /// <returns>bool</returns>
        public bool AddZTinfo(string sqlserver, string SqlUser, string SqlPwd, string virtualname, string ZTCode, string ZTname, string EditionType, string EditionName, string ShowEditionName, string SqlDatatBase)
        {
            // Ten strings are forwarded in declaration order. Because they all share one type, a
            // misordered call compiles and reaches the inner AddZTinfo unchanged.
            return dal.AddZTinfo(sqlserver, SqlUser, SqlPwd, virtualname, ZTCode, ZTname, EditionType, EditionName, ShowEditionName, SqlDatatBase);
        }
        /// <summary>
        /// 是否包含相同名称
        /// </summary>
        /// <returns>bool</returns>
        public bool UifZTinfo(string ZTname, string virtualname)
        {
            return dal.UifZTinfo(ZTname, virtualname);
        }
        /// <summary>
        /// 修改账套
        /// </summary>
        /// <returns>bool</returns>
        public bool UpdateZTinfo(string virtualname, string ZTCode, string ZTname, string EditionType, string EditionName, string ShowEditionName, string SqlDatatBase)
        {
            // Takes the same fields as AddZTinfo except sqlserver, SqlUser and SqlPwd, and
            // forwards them in order.
            return dal.UpdateZTinfo(virtualname, ZTCode, ZTname, EditionType, EditionName, ShowEditionName, SqlDatatBase);
        }
        /// <summary>
        /// 删除账套
        /// </summary>
        /// <returns>bool</returns>
        public bool DELZTinfo(string virtualname, string ZTCode)
        {
            // virtualname and ZTCode are forwarded in that order, and the bool is the inner
            // result.
            return dal.DELZTinfo(virtualname, ZTCode);
        }

        /// <summary>
        /// 取得登陆用户的SQL语句 Belrator_User为用户表
        /// </summary>
        /// <returns></returns>
        public PubReturnExTable GetLoginUserSqlStr()
        {
            // Same body as Install.GetLoginUserSqlStr but with no parameter. Success is always
            // true, and the table is a Copy() of what dal returns for the fixed query below.
            PubReturnExTable etable = new PubReturnExTable();
            etable.Success = true;
            etable._InfoData = null;
            string m_SqlStr = null;
            m_SqlStr = "Select SysType,LoginID TypeID_,LoginName FullName,PassWord From Belrator_User Where isstop!='1' and deleted!='1' and LoginID!='' ";

            etable._InfoData = dal.GetLoginUserSqlStr(m_SqlStr).Copy();
            return etable;
        }
    }
}
