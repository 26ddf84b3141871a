/*
 * Forwards setup steps to one LanvaTro.Install instance and returns their results.
 * GetLoginUserSqlStr is the one method that builds its own query: it fixes a SELECT over
 * Belrator_User, runs it through dal and wraps a copy of the resulting table in a
 * PubReturnExTable. Several bool methods send the inner result through an if before returning a
 * literal, but the value is the same as the inner one. The class holds no state besides the inner
 * instance and does not sequence the steps, so callers decide which to run and in what order.
 */
using System.Data;
using System.Collections.Generic;

namespace WlgjBLL
{
    /// <summary>
    /// /*以下是安装程序处理程序*/
    /// </summary>
    public partial class Install
    {
        /// <summary>
        /// Readonly and created with the object, so every setup call on one instance of this class
        /// goes to the same inner object.
        /// </summary>
        private readonly LanvaTro.Install dal = new LanvaTro.Install();
        public Install()
        { }

        /// <summary>
        /// 以PC_Mac作为一个列表返回
        /// </summary>
        public List<string> GetPCMACaddressList()
        {
            // Returns the inner List<string> directly, so callers receive that same list.
            return dal.GetPCMACaddressList();
        }
        /// <summary>
        /// 创建虚拟账套
        /// </summary>
        public bool NewCreateDB(string virual)
        {
            // The parameter name virual is passed on as given; CreateDB further down is a separate
            // call with its own inner method.
            return dal.NewCreateDB(virual);
        }
        /// <summary>
        /// 生成INI文件信息
        /// </summary>
        /// <returns>bool</returns>
        public bool GetALl(string pathname)
        {
            return dal.GetALl(pathname);
        }
        /// <summary>
        /// 判断是否已存在
        /// </summary>
        /// <returns>bool</returns>
        public bool ifexistsregister()
        {
            return dal.ifexistsregister();
        }
        /// <summary>
        /// 获取虚拟数据库
        /// </summary>
        public void InsertRegister(string virtualname)
        {
            // This method returns nothing, so a failure can only reach callers as an exception
            // from the inner call.
            dal.InsertRegister(virtualname);
        }
        /// <summary>
        /// 获取PC及MAC地址
        /// </summary>
        public string GetPCMACaddress(string virtualname)
        {
            return dal.GetPCMACaddress(virtualname);
        }
        /// <summary>
        /// 返回指定的SQLServer,数据库连接参数是否可以联接上
        /// </summary>
        /// <returns>bool</returns>
        public bool IsOpen()
        {
            // Returns false exactly when dal.IsOpen() does and true otherwise, so the result
            // always matches the inner check.
            if (!dal.IsOpen()) { return false; }
            return true;
        }
        /// <summary>
        /// 获取本地数据库安装及账套情况
        /// </summary>
        public DataTable GetTable()
        {
            return dal.GetTable();
        }
        /// <summary>
        /// Nothing is returned and nothing is caught here, so callers learn of a failure only
        /// through an exception.
        /// </summary>
        public void DeletedB()
        {
            dal.DeletedB();
        }
        /// <summary>
        /// 获取本地SQL版本
        /// </summary>
        /// <returns></returns>
        public DataTable GetSqlProcedure_SerEdition()
        {
            return dal.GetSqlProcedure_SerEdition();
        }
        public bool IsNew()
        {
            if (!dal.IsNew()) { return false; }
            return true;
        }
        /// <summary>
        /// 取得登陆用户的SQL语句
        /// </summary>
        /// <returns></returns>
        public PubReturnExTable GetLoginUserSqlStr(string EditionType)
        {
            // Starts from the PubReturnExTable defaults. Success is set true here and never
            // changed below, and ErrorMess and StrValue keep their empty defaults.
            PubReturnExTable etable = new PubReturnExTable();
            etable.Success = true;
            // _InfoData is nulled and then overwritten a few lines later, so the empty table
            // created by the constructor never reaches the caller.
            etable._InfoData = null;
            string m_SqlStr = null;
            // The query renames LoginID to TypeID_ and LoginName to FullName. It keeps only rows
            // whose isstop and deleted are not '1' and whose LoginID is not empty. In SQL, a NULL
            // in isstop or deleted makes the != comparison unknown, so such rows are left out as
            // well.
            m_SqlStr = "Select SysType,LoginID TypeID_,LoginName FullName,PassWord From Belrator_User Where isstop!='1' and deleted!='1' and LoginID!='' ";

            // Copy() gives the caller a separate DataTable with the same schema and rows, so later
            // changes to the returned table do not affect the one dal produced.
            etable._InfoData = dal.GetLoginUserSqlStr(m_SqlStr).Copy();
            return etable;
        }
        /// <summary>
        /// 安装管理帐套
        /// </summary>
        public bool GetTableInstall()
        {
            if (!dal.GetTableInstall()) { return false; }
            return true;
        }
        /// <summary>
        /// 创建表
        /// </summary>
        /// <returns></returns>
        public bool SQLInstallTable(string virtualname)
        {
            if (!dal.SQLInstallTable(virtualname)) { return false; }
            return true;
        }

        /// <summary>
        /// 安装表示数据
        /// </summary>
        public bool SQLTableInstallData(string SqlDbs, string SerVer, string SerEdition, string EditionName, string name)
        {
            // Five strings, SqlDbs, SerVer, SerEdition, EditionName and name, are forwarded by
            // position.
            return dal.SQLTableInstallData(SqlDbs, SerVer, SerEdition, EditionName, name);
        }

        /// <summary>
        /// 用户权限初始化
        /// </summary>
        public bool Initial_Belrator_UserLimit(string EditionName)
        {
            return dal.Initial_Belrator_UserLimit(EditionName);
        }

        /// <summary>
        /// 程序数据表更新
        /// </summary>
        public bool InstallProcedureUpdateSysData(string SerVer, string SerEdition, string EditionName)
        {
            return dal.InstallProcedureUpdateSysData(SerVer, SerEdition, EditionName);
        }

        /// <summary>
        /// 账套数据更新处理
        /// </summary>
        public bool UpdateDataEdition(string EditionName)
        {
            return dal.UpdateDataEdition(EditionName);
        }
        /// <summary>
        /// 系统管理信息数据处理
        /// </summary>
        public bool BelratorSysdataWork(string SqlDbs, string EditionName, string SerVer, string SerEdition, bool CopyRightShow)
        {
            return dal.BelratorSysdataWork(SqlDbs, EditionName, SerVer, SerEdition, CopyRightShow);
        }
        /// <summary>
        /// 获取创建平台
        /// </summary>
        public bool CreateDB(string virtualname)
        {
            // Like IsOpen, the if only restates the inner bool; a true result means dal.CreateDB
            // returned true.
            if (!dal.CreateDB(virtualname)) { return false; }
            return true;
        }
        /// <summary>
        /// 获取测试数据
        /// </summary>
        public bool CeshiData()
        {
            if (!dal.CeshiData()) { return false; }
            return true;
        }
        /// <summary>
        /// 创建账套
        /// </summary>
        public bool CreateZt()
        {
            if (!dal.CreateZt()) { return false; }
            return true;
        }

        /// <summary>
        /// 插入PtypeImg表
        /// </summary>
        /// <returns></returns>
        public bool InsertPtypeImg(string Editionname)
        {
            if (!dal.InsertPtypeImg(Editionname)) { return false; }
            return true;
        }
        /// <summary>
        /// 新建账套为商品插入（销售，采购两个档案）价格体系
        /// </summary>
        /// <param name="EditionName"></param>
        /// <returns></returns>
        public bool Belrator_PriceType(string EditionName)
        {
            if (!dal.Belrator_PriceType(EditionName)) { return false; }
            return true;
        }

        /// <summary>
        /// 获取往来单位账套表
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
        public DataTable GetBtypeZT(string ptypeid)
        {
            // This method starts a set of paired lookups for four kinds of records, one pair each
            // for Btype, Ptype, Ktype and Atype. Each pair has a ...ZT lookup taking one id and a
            // GetIfWlt... lookup taking etypeid plus that id, and every call is forwarded
            // unchanged. Here the id parameter is named ptypeid.
            return dal.GetBtypeZT(ptypeid);
        }
        /// <summary>
        /// 查询往来单位账套
        /// </summary>
        /// <param name="etypeid"></param>
        /// <param name="Btypeid"></param>
        /// <returns></returns>
        public DataTable GetIfWltBtype(string etypeid, string Btypeid)
        {
            return dal.GetIfWltBtype(etypeid, Btypeid);
        }
        /// <summary>
        /// 获取商品档案账套表
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
        public DataTable GetPtypeZT(string ptypeid)
        {
            return dal.GetPtypeZT(ptypeid);
        }
        /// <summary>
        /// 查询商品档案账套
        /// </summary>
        /// <param name="etypeid"></param>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
        public DataTable GetIfWltPtype(string etypeid, string ptypeid)
        {
            return dal.GetIfWltPtype(etypeid, ptypeid);
        }

        /// <summary>
        /// 获取仓库档案账套表
        /// </summary>
        /// <param name="Ktypeid"></param>
        /// <returns></returns>
        public DataTable GetKtypeZT(string Ktypeid)
        {
            return dal.GetKtypeZT(Ktypeid);
        }
        /// <summary>
        /// 查询仓库档案账套
        /// </summary>
        /// <param name="etypeid"></param>
        /// <param name="Ktypeid"></param>
        /// <returns></returns>
        public DataTable GetIfWltKtype(string etypeid, string Ktypeid)
        {
            return dal.GetIfWltKtype(etypeid, Ktypeid);
        }
        /// <summary>
        /// 获取资金档案账套表
        /// </summary>
        /// <param name="Ktypeid"></param>
        /// <returns></returns>
        public DataTable GetAtypeZT(string Ktypeid)
        {
            // The Atype pair takes parameters named Ktypeid; they are forwarded as given to the
            // Atype methods of the inner object.
            return dal.GetAtypeZT(Ktypeid);
        }
        /// <summary>
        /// 查询资金档案账套
        /// </summary>
        /// <param name="etypeid"></param>
        /// <param name="Ktypeid"></param>
        /// <returns></returns>
        public DataTable GetIfWltAtype(string etypeid, string Ktypeid)
        {
            return dal.GetIfWltAtype(etypeid, Ktypeid);
        }
    }
}
