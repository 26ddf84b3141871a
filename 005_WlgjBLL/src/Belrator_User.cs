/*
 * Business-layer wrapper for user records and their permission rows. Nearly every method passes
 * its arguments to one shared LanvaTro.Belrator_User data-access object and returns that object's
 * DataTable or bool unchanged. The exceptions are the three DeleteandUpdate methods. Each builds
 * its own SQL batch that clears a target id's rows and refills them as a copy of a source id's
 * rows, then sends the text through dal.DeleteandUpdate. No state is kept besides the data-access
 * object, so the calls need no particular order.
 */
using System;
using System.Data;
using LanvaTro;
namespace WlgjBLL
{
	/// <summary>
	/// Belrator_User
	/// </summary>
	public class Belrator_User
	{
		/// <summary>
		/// Each business object creates its own data-access instance, and every method in the class
		/// goes through it.
		/// </summary>
		private readonly LanvaTro.Belrator_User dal = new LanvaTro.Belrator_User();
        public bool IFexist(string code)
        {
            return dal.IFexist(code);
        }

        public bool deluser(int count)
        {
            return dal.deluser(count);
        }

        #region 验证百度权限信息
        /// <summary>
        /// 验证百度权限信息
        /// </summary>
        public DataTable GetBaiduEmpSelect()
        {
            return dal.GetBaiduEmpSelect();
        }
        #endregion
        #region 员工登录
        /// <summary>
        /// 根据版本类型查询所有登录员工（权限维护界面用）
        /// </summary>
        public DataTable SqlStrLoginUserSet(string EditionType)
        {
            return dal.SqlStrLoginUserSet(EditionType);
        }
        #endregion

        #region 根据版本的类型查询所有员工
        /// <summary>
        ///根据版本的类型查询所有员工
        /// </summary>
        /// <param name="editionname">版本类型</param>
        /// <param name="type">模糊查询类型</param>
        /// <param name="typetext">模糊查询内容</param>
        public DataTable GetAllmohuEmployee(string editionname, string type, string typetext)
        {

            return dal.GetAllmohuEmployee(editionname, type, typetext);

        }
        #endregion

        #region 根据版本的类型查询Belrator_User
        /// <summary>
        ///查询Belrator_User
        /// </summary>
        /// <param name="EditionType">版本类型</param>
        /// <param name="type">模糊查询类型</param>
        /// <param name="typetext">模糊查询内容</param>
        public DataTable GetUserList(string EditionType, string type, string typetext)
        {
            return dal.GetUserList(EditionType, type, typetext);
        }
        #endregion

        #region 查询员工信息
        /// <summary>
        /// 根据员工登录名查询出员工信息
        /// </summary>
        /// <param name="LOGINID">员工登录名</param>
        public DataTable GetBelratorUser(string LOGINID)
        {
            return dal.GetBelratorUser(LOGINID);
        }
        /// <summary>
        /// 查询员工信息
        /// </summary>
        public DataTable GetBelratorUser()
        {
            return dal.GetBelratorUser();
        }
        #endregion

        #region  传送数据进行增删改，SQL统一执行
        /// <summary>
        /// 传送数据，SQL统一执行
        /// </summary>
        /// <param name="sqlstr">传送SQL语句</param>
        public bool ExecSql(string sqlstr)
        {
            // The SQL text goes on exactly as given, with no quoting added, so callers must pass a
            // complete statement.
            return dal.ExecSql(sqlstr);
        }
        #endregion
        #region 多语句执行
        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal, so O'Neil
        /// becomes O''Neil. Null stays null, and concatenating null in C# adds nothing, so the
        /// literal becomes ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 多语句执行
        /// </summary>
        public bool DeleteandUpdate(string _LoginID, string FromID)
        {
            // Both ids are passed through EscapeSql first because each one is placed between
            // single quotes in the batch below.
            _LoginID = EscapeSql(_LoginID);
            FromID = EscapeSql(FromID);
            // The delete runs before the insert, so the target ends up with exactly the source's
            // rows instead of its old rows plus the copies. If both ids are equal and the
            // statements run in the order written, the delete removes the very rows the insert
            // would copy, and none are left.
            string sql = "delete from Belrator_UserLimit where TypeID_ ='" + _LoginID + "';";
            // Every column except TypeID_ is copied from the source rows, and the target id is
            // written as a literal in the select list to take TypeID_'s place.
            sql += "insert into Belrator_UserLimit(TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Deleted,Comment,Feld1,Feld2,Feld3,Feld4,Feld5)  select '" + _LoginID + "',Sort,SortName,LimitType,LimitName,LimitValue,Deleted,Comment,Feld1,Feld2,Feld3,Feld4,Feld5 from Belrator_UserLimit WHERE TypeID_='" + FromID + "'";
            return dal.DeleteandUpdate(sql);
        }

        public bool DeleteandUpdateInfo(string _LoginID, string FromID)
        {
            _LoginID = EscapeSql(_LoginID);
            FromID = EscapeSql(FromID);
            // Clears the target's rows in all five right tables (s, k, a, b, p) before any insert,
            // the same delete-then-copy order as in DeleteandUpdate.
            string sql = " delete from belrator_sright where etypeid ='" + _LoginID + "'; delete from belrator_kright where etypeid ='" + _LoginID + "'; ";
            sql += "delete from belrator_aright where etypeid ='" + _LoginID + "'; delete from belrator_bright where etypeid ='" + _LoginID + "'; ";
            sql += "delete from belrator_pright where etypeid ='" + _LoginID + "'; ";


            // Each insert copies rightid and rstate for one table from the source etypeid. The
            // five tables are handled separately, so a table with no source rows is simply left
            // empty for the target.
            sql += "insert into belrator_sright (etypeid,rightid,rstate) select '" + _LoginID + "',rightid,rstate from belrator_sright where etypeid='" + FromID + "'; ";

            sql += "insert into belrator_kright (etypeid,rightid,rstate) select '" + _LoginID + "',rightid,rstate from belrator_kright where etypeid='" + FromID + "'; ";

            sql += "insert into belrator_aright (etypeid,rightid,rstate) select '" + _LoginID + "',rightid,rstate from belrator_aright where etypeid='" + FromID + "'; ";

            sql += "insert into belrator_bright (etypeid,rightid,rstate) select '" + _LoginID + "',rightid,rstate from belrator_bright where etypeid='" + FromID + "'; ";

            sql += "insert into belrator_pright (etypeid,rightid,rstate) select '" + _LoginID + "',rightid,rstate from belrator_pright where etypeid='" + FromID + "';";
            return dal.DeleteandUpdate(sql);
        }
        public bool DeleteandUpdatePrice(string _LoginID, string FromID)
        {
            _LoginID = EscapeSql(_LoginID);
            FromID = EscapeSql(FromID);
            // Uses the same delete-then-copy pattern for price limits keyed on loginid, copying
            // pricetype and fullname to the target.
            string sql = " delete from Belrator_UserPriceLimit where loginid='" + _LoginID + "'; insert into Belrator_UserPriceLimit (loginid,pricetype,fullname) select '" + _LoginID + "',pricetype,fullname from Belrator_UserPriceLimit where loginid='" + FromID + "';";
            return dal.DeleteandUpdate(sql);
        }
        #endregion

        #region 查询员工信息(模糊查询)
        /// <summary>
        /// 查询员工信息(模糊查询)
        /// </summary>
        public DataTable GetMohuBelratorUser(string type, string typetext)
        {
            return dal.GetMohuBelratorUser(type, typetext);
        }
        #endregion
        #region 根据版本查所有的员工
        /// <summary>
        /// 根据版本查所有的员工
        /// </summary>
        ///<param name="editionname">版本名称</param>
        ///<param name="parid">当前员工ID</param>
        public DataTable GetAllEmployee(string editionname, string parid)
        {
            return dal.GetAllEmployee(editionname,parid);
        }
        #endregion

        #region 查询员工前台权限
        /// <summary>
        /// 查询员工前台权限
        /// </summary>
        public DataTable Belrator_UserLimitTypeByQiantai()
        {

            return dal.Belrator_UserLimitTypeByQiantai();
        }
        #endregion
        #region 查询员工后台权限
        /// <summary>
        /// 查询员工后台权限
        /// </summary>
        public DataTable Belrator_UserLimitTypeByhoutai()
        {

            return dal.Belrator_UserLimitTypeByhoutai();
        }
        #endregion
        #region 查询员工带菜单权限
        /// <summary>
        /// 查询员工带菜单权限
        /// </summary>
        public DataTable Belrator_UserLimitBysort(string SetUserTypeID, string sort,string editionname)
        {

            return dal.Belrator_UserLimitBysort(SetUserTypeID, sort, editionname);
        }
        #endregion
        #region 查询权限
        /// <summary>
        /// 查询权限
        /// </summary>
        public DataTable Belrator_UserLimit(string SetUserTypeID)
        {
            return dal.Belrator_UserLimit(SetUserTypeID);
        }
        #endregion
        #region 查询版本专有模块
        /// <summary>
        /// 查询专有模块
        /// </summary>
        public DataTable GetSqlProcedure_SerEdition()
        {
            return dal.GetSqlProcedure_SerEdition();
        }
        #endregion
	}
}
