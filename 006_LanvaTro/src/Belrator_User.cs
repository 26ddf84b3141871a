/*
 * Builds SQL text and runs it through DbHelperSQL against Belrator_User, Belrator_UserLimit,
 * Belrator_UserLimitType, Belrator_Sysdata and edition-specific login and employee tables,
 * returning DataTables or success flags. Most query methods switch on an edition string to pick
 * table names, join keys and column names that differ between editions, and unlisted editions fall
 * to a default branch. Every caller string placed inside a quoted SQL literal first passes through
 * SqlText. The type codes "4" and "5" choose whether a LIKE search targets a code column or a name
 * column. The class has no fields, so calls share no state and need no order.
 */
using System;
using System.Data;
using System.Text;
using Maticsoft.DBUtility;//Please add references
namespace LanvaTro
{
	public class Belrator_User
	{
        #region  BasicMethod===============
        /// <summary>
        /// SQL字符串常量转义
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal: O'Neil
            // becomes O''Neil. A null input returns null, and C# string concatenation turns that
            // null into an empty string, so a null argument ends up as '' in the built SQL.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 是否存在该记录，是返回true,否返回false
        /// </summary>
        public bool IFexist(string code)
        {
            StringBuilder strSql = new StringBuilder();
            // Only users that are neither stopped nor flagged deleted count. A null or empty code
            // matches rows whose loginid is empty.
            strSql.Append(" select * from Belrator_User  where loginid='" + SqlText(code) + "' and IsStop='0' and Deleted='0' ");
            DataSet ds = DbHelperSQL.Query(strSql.ToString());
            // Any positive row count gives true, so duplicate rows for the same loginid still give
            // true.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 帅选登录用户集合表
        /// </summary>
        public DataTable SqlStrLoginUserSet(string EditionType)
        {
            string strSql = "";
            DataTable dt = new DataTable();
            dt.Clear();
            // The four query shapes return the same column names, so callers can read any
            // edition's result the same way. They differ in the login table joined (LoginUser or
            // T_GBL_LoginUser), in whether Employee is matched on TypeID or ETypeID, and in which
            // table supplies TypeID_.
            switch (EditionType)
            {
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                case "FZNetII66":
                case "FZNetII64":
                case "FZNetII81":
                case "HH2005":
                case "HH2005J45":
                case "HH2008V31":
                case "HH2008V60":
                case "SPBV60":
                case "FZSJ20":
                case "FZSJ32":
                case "FZSII452":
                case "FZPJV10":
                case "FZSII51orTop51":
                case "ERPV341":
                case "ERPV3II60":
                case "ERPV3II63":
                case "ERPV3IITop82":
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop97":
                case "ERPV3IITop96":
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPV3IITop815":
                case "ERPA8Top82":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "FoodTop64":
                    // Left joins keep every Belrator_User row even without a login or employee
                    // match. TypeID_ comes from b.etypeid here, so an unmatched row shows a null
                    // TypeID_ and FullName even when A.TypeID_ is set. Rows with SysType '8' or
                    // deleted='1' are left out, and rows are ordered by Num.
                    strSql = "Select  A.Num,A.SysType,A.LoginID,A.LoginName,b.etypeid TypeID_,C.FullName,A.IsStop,A.WeiXinIsStop,a.loginset,A.PassWord,A.Comment From Belrator_User A  left join  LoginUser B on  A.TypeID_=B.ETypeID left join Employee C on  C.TypeID=B.ETypeID where SysType<>'8' and a.deleted!='1' order by A.Num";
                    break;
                case "HH366系列81":
                case "HH366系列92":
                case "HHPuJI916":
                case "HHII系列OrTop1001":
                case "HHIIOrTop101":
                case "HHIIOrTop105":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTop106":
                case "HHIIOrTopOnline103":
                case "HHIIOrTop107":
                case "HHIIOrTopOnline100":
                    // Same shape, but Employee is matched on ETypeID, and its EFullName column is
                    // aliased to FullName so callers still read FullName.
                    strSql = "Select A.Num,A.SysType,A.LoginID,A.LoginName,b.etypeid TypeID_,C.EFullName as FullName,A.IsStop,A.WeiXinIsStop,a.loginset,A.PassWord,A.Comment From Belrator_User A left join LoginUser B on A.TypeID_=B.ETypeID left join Employee C on C.ETypeID=B.ETypeID where SysType<>'8' and a.deleted!='1' order by A.Num ;";
                    break;
                case "CMBV88":
                case "CMBV111":
                case "CMBV111PLUSPLUS":
                case "CMBV111PLUS":
                case "CMBV13":
                case "CMBNETV135":
                case "GMBV13":
                case "GMBV148":
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV145J":
                case "CMNET148":
                    // Also drops users whose TypeID_ is '00000', a condition the other branches do
                    // not apply.
                    strSql = "Select A.Num,A.SysType,A.LoginID,A.LoginName,b.etypeid TypeID_,C.FullName,A.IsStop,A.WeiXinIsStop,a.loginset,A.PassWord,A.Comment From Belrator_User A left join T_GBL_LoginUser B on A.TypeID_=B.ETypeID left join Employee C on C.TypeID=B.ETypeID where SysType<>'8' and A.TypeID_<>'00000' and a.deleted!='1' order by A.Num ;";
                    break;
                case "FoodTopV81":
                case "FoodTopV82":
                case "FoodTopV85":
                case "SYLSV90":
                case "QFBJII74":
                case "QFBJII80":
                case "QFBJII72":
                    // Employee is joined first on A.TypeID_, and LoginUser is reached through
                    // Rec/ERec. TypeID_ and FullName therefore come from Employee, so a user with
                    // an employee match keeps them even when no login row exists.
                    strSql = "Select A.Num,A.SysType,A.LoginID,A.LoginName,C.typeid TypeID_,C.FullName,A.IsStop,A.WeiXinIsStop,a.loginset,A.PassWord,A.Comment From Belrator_User A left join Employee C on  C.TypeID=A.TypeID_ left join  LoginUser B on  C.Rec=B.ERec  where SysType<>'8' and a.deleted!='1' order by A.Num ";
                    break;
                default:
                    // An unknown edition returns the empty table without querying the database.
                    strSql = "";
                    return dt;
            }
            return DbHelperSQL.sql_table(strSql, dt);
        }

        #region 删除多余的用户
        /// <summary>
        /// 删除多余的用户
        /// </summary>
        public bool deluser(int count)
        {
            // Keeps the first count users by Num among active rows (isstop '0', deleted '0') that
            // are neither SysType '8' nor the '超级用户' login. It deletes every other non-'8',
            // non-'超级用户' row, stopped or deleted-flagged ones included. With count 3, active Nums
            // 1–5 and a stopped Num 6, rows 1–3 stay and 4, 5 and 6 go. A count of 0 makes the TOP
            // 0 subquery empty, so all such rows are deleted.
            int changehang = DbHelperSQL.ExecuteSql(" delete from belrator_user "
                                                  + " where systype!='8' and "
                                                  + " LoginName!='超级用户' "
                                                  + " and num not in( select top " + count + " num from Belrator_User where systype!='8' and "
                                                  + " LoginName!='超级用户' and isstop='0' and deleted='0' "
                                                  + " order by Num) ");
            // Deleting zero rows still returns true; only a negative result reports failure.
            if (changehang < 0)
            {
                return false;
            }
            return true;
        }
        #endregion 

        /// <summary>
        /// 执行传入的SQL语句
        /// </summary>
        public bool ExecSql(string sqlstr)
        {
            // Runs the given statement unchanged. Zero affected rows counts as success here,
            // unlike DeleteandUpdate, which needs at least one.
            int changehang = DbHelperSQL.ExecuteSql(sqlstr);
            if (changehang < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取搜索百度员工用户列表
        /// </summary>
        public DataTable GetBaiduEmpSelect()
        {
            DataTable dt = new DataTable();
            // The first SELECT yields one all-blank row per Belrator_User row, and UNION removes
            // duplicates, so a single blank entry is listed beside the active non-Admin users. If
            // Belrator_User is empty, even the blank row is absent. There is no ORDER BY, so the
            // server decides row order.
            return DbHelperSQL.sql_table("select '' Num,'' LoginID,'' LoginName ,'' Comment from Belrator_User "
                                       + "union "
                                       + " select Num,LoginID,LoginName ,Comment from Belrator_User where "
                                       + "TypeID_<>'Admin' and isstop!='1' and deleted!='1' ", dt);
        }

        /// <summary>
        /// 获取界面设计人员列表
        /// </summary>
        public DataTable GetUserList(string EditionType, string type, string typetext)
        {
            string sqlstr = "";
            string strlike = "";
            DataTable dt = new DataTable();
            dt.Clear();
            // type "4" searches the code column and "5" the name column with a %text% LIKE; any
            // other value adds no filter. type must not be null because it is trimmed. Only quotes
            // in typetext are escaped, so % and _ in it still act as LIKE wildcards.
            switch (EditionType)
            {
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                case "FZNetII66":
                case "FZNetII64":
                case "FZNetII81":
                case "HH2005":
                case "HH2005J45":
                case "HH2008V31":
                case "HH2008V60":
                case "SPBV60":
                case "FZSJ20":
                case "FZSJ32":
                case "FZSII452":
                case "FZPJV10":
                case "FZSII51orTop51":
                case "ERPV341":
                case "ERPV3II60":
                case "ERPV3II63":
                case "ERPV3IITop82":
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop97":
                case "ERPV3IITop96":
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPV3IITop815":
                case "ERPA8Top82":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "FoodTop64":
                    // Example: type " 5 " with typetext "Li" trims to "5" and appends " and
                    // C.FullName like '%Li%' ".
                    if (type.Trim() == "4")
                    {
                        strlike = " and  etypeid like '%" + SqlText(typetext) + "%' ";
                    }
                    else if (type.Trim() == "5")
                    {
                        strlike = " and  C.FullName like '%" + SqlText(typetext) + "%' ";
                    }
                    // Comment='' uses SQL Server's alias = expression form to produce an empty
                    // Comment column, and each row gets a constant sonnum of '0'.
                    sqlstr = "Select '0' sonnum,etypeid usercode,etypeid etypeid, etypeid etypeid,C.FullName,Comment='' From LoginUser B,Employee C "
                           + "  where C.TypeID=B.ETypeID " + strlike;
                    break;
                case "HH366系列81":
                case "HH366系列92":
                case "HHPuJI916":
                case "HHII系列OrTop1001":
                case "HHIIOrTop101":
                case "HHIIOrTop105":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTop106":
                case "HHIIOrTopOnline103":
                case "HHIIOrTop107":
                case "HHIIOrTopOnline100":
                    if (type.Trim() == "4")
                    {
                        strlike = " and  b.etypeid like '%" + SqlText(typetext) + "%' ";
                    }
                    else if (type.Trim() == "5")
                    {
                        strlike = " and C.EFullName like '%" + SqlText(typetext) + "%' ";
                    }
                    // This branch also requires C.deleted='0'. It qualifies etypeid with b because
                    // the join shows both tables carry an ETypeID column.
                    sqlstr = "Select  '0' sonnum,b.etypeid usercode,b.etypeid etypeid,C.EFullName as FullName,Comment='' From LoginUser B,Employee C "
                           + "  where C.ETypeID=B.ETypeID  and C.deleted='0' " + strlike;
                    break;
                case "CMBV88":
                case "CMBV111":
                case "CMBV111PLUSPLUS":
                case "CMBV111PLUS":
                case "CMBV13":
                case "CMBNETV135":
                case "GMBV13":
                case "GMBV148":
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV145J":
                case "CMNET148":
                    if (type.Trim() == "4")
                    {
                        strlike = " and  etypeid like '%" + SqlText(typetext) + "%' ";
                    }
                    else if (type.Trim() == "5")
                    {
                        strlike = " and C.FullName like '%" + SqlText(typetext) + "%' ";
                    }
                    // The login id '00000' is excluded from the list, matching the CMB branch of
                    // SqlStrLoginUserSet.
                    sqlstr = "Select '0' sonnum,etypeid usercode, etypeid etypeid,C.FullName,Comment='' From T_GBL_LoginUser B,Employee C "
                           + "where C.TypeID=B.ETypeID AND etypeid!='00000' " + strlike;
                    break;
                case "FYERP65":
                    if (type.Trim() == "4")
                    {
                        // FYERP65 exposes only the trimmed xtyhdm column, so both search types
                        // filter on it, and it fills usercode, etypeid and FullName alike.
                        strlike = " and  ltrim(rtrim(B.xtyhdm)) like '%" + SqlText(typetext) + "%' ";
                    }
                    else if (type.Trim() == "5")
                    {
                        strlike = " and ltrim(rtrim(B.xtyhdm)) like '%" + SqlText(typetext) + "%' ";
                    }
                    sqlstr = "Select '0' sonnum,ltrim(rtrim(B.xtyhdm)) usercode, ltrim(rtrim(B.xtyhdm)) etypeid,ltrim(rtrim(B.xtyhdm)) as FullName,Comment='' "
                           + "From xtm081 B where 1=1 " + strlike;
                    break;
                case "QFBJII72":
                    if (type.Trim() == "4")
                    {
                        strlike = " and  A.TypeID_ like '%" + SqlText(typetext) + "%' ";
                    }
                    else if (type.Trim() == "5")
                    {
                        strlike = " and C.FullName like '%" + SqlText(typetext) + "%' ";
                    }
                    // QFBJII72 reads Belrator_User itself, inner-joined to Employee and LoginUser,
                    // and lists only rows whose LoginID is empty. It returns extra columns (Num,
                    // SysType, IsStop, PassWord) that the other branches lack.
                    sqlstr = "Select '0' sonnum,A.TypeID_ usercode,A.Num,A.SysType,A.TypeID_ etypeid,C.FullName,A.IsStop,A.PassWord,A.Comment "
                           + "From Belrator_User A,LoginUser B,Employee C   where SysType<>'8' and A.TypeID_<>'00000' and A.TypeID_=C.TypeID and B.ERec=C.Rec and A.LoginID='' "
                           + strlike;
                    break;
                case "FoodTopV82":
                case "FoodTopV85":
                case "SYLSV90":
                case "FoodTopV81":
                case "QFBJII74":
                case "QFBJII80":
                    if (type.Trim() == "4")
                    {
                        strlike = " and  typeid like '%" + SqlText(typetext) + "%' ";
                    }
                    else if (type.Trim() == "5")
                    {
                        strlike = " and C.FullName like '%" + SqlText(typetext) + "%' ";
                    }
                    // These editions link LoginUser to Employee through ERec/Rec and take the code
                    // from typeid.
                    sqlstr = "Select '0' sonnum,typeid usercode,typeid etypeid,C.FullName,Comment='' "
                           + "From LoginUser B,Employee C   where C.Rec=B.ERec " + strlike;
                    break;
                default:
                    // An edition not listed leaves the statement empty when it reaches sql_table.
                    sqlstr = "";
                    break;
            }
            return DbHelperSQL.sql_table(sqlstr, dt);
        }

        /// <summary>
        /// 增删改用户
        /// </summary>
        public bool DeleteandUpdate(string strSql)
        {
            try
            {
                // Returns true only when at least one row is affected, so a statement matching
                // nothing returns false. The bare throw; rethrows with the original stack trace,
                // so the caller sees the exception unchanged.
                if (DbHelperSQL.ExecuteSql(strSql.ToString()) > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取当前用户信息
        /// </summary>
        public DataTable GetBelratorUser(string LOGINID)
        {
            DataTable dt = new DataTable();
            // LoginID is aliased to etypeid and usercode, and sonnum is fixed at '0', the same
            // names GetUserList returns. Because LoginID!='' is required, an empty or null id
            // returns an empty table.
            return DbHelperSQL.Query(" select '0' sonnum,LoginID etypeid,LoginID usercode,LoginName fullname,TypeID_,FullName,ETypeID_,EFullName,IsStop,Deleted from Belrator_User "
                                   + "where IsStop='0' and Deleted='0' AND LoginID='" + SqlText(LOGINID) + "' and LoginID!='' ").Tables[0];
        }

        /// <summary>
        /// 获取用户列表
        /// </summary>
        public DataTable GetBelratorUser()
        {
            DataTable dt = new DataTable();
            // Same columns as the single-user overload, for every active, non-deleted user with a
            // non-empty LoginID.
            return DbHelperSQL.Query(" select '0' sonnum,LoginID etypeid,LoginID usercode,LoginName fullname,TypeID_,FullName,ETypeID_,EFullName,IsStop,Deleted from Belrator_User "
                                   + "where IsStop='0' and Deleted='0'  and LoginID!=''  ").Tables[0];
        }

        /// <summary>
        /// 模糊查询获取用户列表
        /// </summary>
        public DataTable GetMohuBelratorUser(string type, string typetext)
        {
            DataTable dt = new DataTable();
            string strlike = "";
            // "4" searches LoginID and "5" LoginName. Any other type returns every active user
            // with a LoginID, the same rows as GetBelratorUser().
            if (type.Trim() == "4")
            {
                strlike = " and  LoginID like '%" + SqlText(typetext) + "%' ";
            }
            else if (type.Trim() == "5")
            {
                strlike = " and  LoginName like '%" + SqlText(typetext) + "%' ";
            }
            return DbHelperSQL.Query(" select '0' sonnum,LoginID etypeid,LoginID usercode,LoginName fullname,TypeID_,FullName,ETypeID_,EFullName,IsStop,Deleted from Belrator_User "
                                   + "where IsStop='0'  and LoginID!=''  and Deleted='0' " + strlike).Tables[0];
        }

        /// <summary>
        /// 获取员工档案包含数据状态选择员工表
        /// </summary>
        /// <param name="editionname"></param>
        /// <param name="parid"></param>
        /// <returns></returns>
        public DataTable GetAllEmployee(string editionname, string parid)
        {
            DataTable dtemployee = new DataTable();
            string strlike = "";
            string strwhere = "";
            string sqlwhere = "";
            switch (editionname)
            {
                case "ERPV3IITop82":
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop97":
                case "ERPV3IITop96":
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPV3IITop815":
                case "ERPA8Top82":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                    // parid is trimmed only for the emptiness test, and the filter compares the
                    // untrimmed value. A blank or whitespace parid lists every employee for the
                    // edition.
                    if (parid.Trim() != "")
                    {
                        strlike = " and parid='" + SqlText(parid) + "' ";
                    }
                    sqlwhere = " select usercode usercode,typeid etypeid,fullname fullname,sonnum sonnum ,Parid,comment comment from employee where 1=1  " + strlike + strwhere;
                    break;
                case "HHIIOrTop101":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTopOnline100":
                case "HHIIOrTopOnline103":
                case "HHIIOrTop107":
                case "HHPuJI916":
                    if (parid.Trim() != "")
                    {
                        strlike = " and parid='" + SqlText(parid) + "' ";
                    }
                    // These editions keep employee fields under e-prefixed names (eusercode,
                    // efullname, esonnum, ecomment), which are aliased back to the common names.
                    // Only rows with deleted='0' are returned.
                    sqlwhere = " select eusercode usercode,etypeid ,efullname fullname,esonnum sonnum ,Parid,ecomment comment from employee where 1=1  and deleted='0' " + strlike;
                    break;
                case "CMBV111":
                case "CMBV111PLUSPLUS":
                case "CMBV111PLUS":
                case "CMBV13":
                case "CMBNETV135":
                case "GMBV13":
                case "GMBV148":
                case "CMBV145":
                case "CMBV148":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV151":
                case "CMBV145J":
                case "CMNET148":
                case "FoodTopV81":
                case "FoodTopV82":
                case "FoodTopV85":
                case "SYLSV90":
                case "FoodTop64":
                case "QFBJII74":
                case "QFBJII80":
                case "QFBJII72":
                case "FZSIIV54":
                case "FZPJ55":
                case "FZNetII66":
                case "FZNetII64":
                case "FZNetII81":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                    if (parid.Trim() != "")
                    {
                        // Whenever a parid is given, rows whose parid is 'root' are returned too.
                        // With parid '0001', the result holds the rows under '0001' plus the
                        // 'root' rows.
                        strlike = " and (parid='" + SqlText(parid) + "'or parid='root') ";
                    }
                    sqlwhere = " select typeid etypeid,fullname fullname,sonnum sonnum ,Parid,comment comment,usercode usercode from employee where 1=1  " + strlike + strwhere;
                    break;
                default:
                    break;
            }
            // Editions not listed, such as HH2005 or FZSIIV30, reach this call with sqlwhere still
            // empty.
            return DbHelperSQL.Query(sqlwhere).Tables[0];
        }

        /// <summary>
        /// 模糊条件查询获取员工档案包含数据状态选择员工表
        /// </summary>
        public DataTable GetAllmohuEmployee(string editionname, string type, string typetext)
        {
            DataTable dtemployee = new DataTable();
            string strlike = "";
            string strwhere = "";
            string sqlwhere = "";
            switch (editionname)
            {
                case "ERPV3IITop82":
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop97":
                case "ERPV3IITop96":
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPV3IITop815":
                case "ERPA8Top82":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                    strlike = "";
                    // Each recognised search also adds sonnum='0', so a search returns only rows
                    // with sonnum '0'. An unrecognised type adds nothing and lists all rows,
                    // whatever their sonnum.
                    if (type.Trim() == "4")
                    {
                        strlike = " and  usercode like '%" + SqlText(typetext) + "%' and sonnum='0' ";
                    }
                    else if (type.Trim() == "5")
                    {
                        strlike = " and  fullname like '%" + SqlText(typetext) + "%'  and sonnum='0' ";
                    }
                    sqlwhere = " select usercode usercode,typeid etypeid,fullname fullname,sonnum sonnum ,Parid,comment comment from employee where 1=1  " + strlike + strwhere;
                    break;
                case "HHIIOrTop101":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTopOnline100":
                case "HHIIOrTopOnline103":
                case "HHIIOrTop107":
                case "HHPuJI916":
                    strlike = "";
                    if (type.Trim() == "4")
                    {
                        // esonnum stands in for sonnum in these editions, so the same sonnum '0'
                        // restriction applies.
                        strlike = " and  eusercode like '%" + SqlText(typetext) + "%'  and esonnum='0' ";
                    }
                    else if (type.Trim() == "5")
                    {
                        strlike = " and  efullname  like '%" + SqlText(typetext) + "%' and esonnum='0' ";
                    }
                    sqlwhere = " select eusercode usercode,etypeid ,efullname fullname,esonnum sonnum ,Parid,ecomment comment from employee where 1=1 " + strlike + strwhere;
                    break;
                case "CMBV111":
                case "CMBV111PLUSPLUS":
                case "CMBV111PLUS":
                case "CMBV13":
                case "CMBNETV135":
                case "GMBV13":
                case "GMBV148":
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV145J":
                case "CMNET148":
                case "FoodTopV81":
                case "FoodTopV82":
                case "FoodTopV85":
                case "SYLSV90":
                case "FoodTop64":
                case "QFBJII74":
                case "QFBJII80":
                case "QFBJII72":
                case "FZSIIV54":
                case "FZPJ55":
                case "FZNetII66":
                case "FZNetII64":
                case "FZNetII81":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                    strlike = "";
                    if (type.Trim() == "4")
                    {
                        strlike = " and  usercode like '%" + SqlText(typetext) + "%' and sonnum='0' ";
                    }
                    else if (type.Trim() == "5")
                    {
                        strlike = " and  fullname  like '%" + SqlText(typetext) + "%' and sonnum='0' ";
                    }
                    sqlwhere = " select typeid etypeid,fullname fullname,sonnum sonnum ,Parid,comment comment,usercode usercode from employee where 1=1  " + strlike + strwhere;
                    break;
                default:
                    break;
            }
            return DbHelperSQL.Query(sqlwhere).Tables[0];
        }

        /// <summary>
        /// 用户权限工具
        /// </summary>
        public DataTable Belrator_UserLimit(string SetUserTypeID)
        {
            // Returns every limit row stored for one TypeID_, sorted by Sort then SortName.
            string sqlstr = " Select TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment From Belrator_UserLimit "
                          + "  Where TypeID_='" + SqlText(SetUserTypeID) + "' Order by Sort,SortName asc";
            DataTable dt = new DataTable();
            dt.Clear();
            return DbHelperSQL.sql_table(sqlstr, dt);
        }
        /// <summary>
        /// 用户权限工具
        /// </summary>
        public DataTable Belrator_UserLimitBysort(string SetUserTypeID, string sort, string editonname)
        {
            string strfilter = "";
            string strwhere = "";
            // SetUserTypeID and sort are trimmed only to test emptiness, so neither may be null. A
            // blank value adds no condition, while a non-blank one is compared untrimmed.
            if (SetUserTypeID.Trim() != "")
            {
                strwhere = strwhere + " and TypeID_='" + SqlText(SetUserTypeID) + "'  ";

            }
            if (sort.Trim() != "")
            {
                strwhere = strwhere + " and Sort='" + SqlText(sort) + "' ";
            }

            // Each edition group adds a parenthesised list of LimitType values to leave out, ANDed
            // after the TypeID_ and Sort conditions. Editions not listed get no LimitType filter.
            switch (editonname)
            {
                case "ERPV3IITop82":
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop97":
                case "ERPV3IITop96":
                    // The ERPV3IITop group hides six types including InsertVip. The ERPA8Top group
                    // below hides the same set minus InsertVip. ERPV3IITop815 is in neither list,
                    // so it gets no filter here.
                    strfilter = " and ( LimitType!='InsertVip' and LimitType!='SamePick' and LimitType!='SamePickBack' and LimitType!='JoinPick'  and LimitType!='JoinPickBack' and LimitType!='Retail' )  ";
                    break;
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPA8Top82":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                    strfilter = " and (  LimitType!='SamePick' and LimitType!='SamePickBack' and LimitType!='JoinPick'  and LimitType!='JoinPickBack'  and LimitType!='Retail' )  ";
                    break;
                case "HHIIOrTop101":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTopOnline100":
                case "HHIIOrTopOnline103":
                case "HHIIOrTop107":
                case "HHPuJI916":
                    strfilter = " and ( LimitType!='InsertVip' and LimitType!='SamePick' and LimitType!='SamePickBack' and LimitType!='JoinPick'  and LimitType!='JoinPickBack' and LimitType!='Retail'  )  ";
                    break;
                case "CMBV111":
                case "CMBV111PLUSPLUS":
                case "CMBV111PLUS":
                case "CMBV13":
                case "CMBNETV135":
                case "GMBV13":
                case "GMBV148":
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV145J":
                case "CMNET148":
                    // The CMB group adds SaleBackChange and CashBill to the six types above,
                    // hiding eight in total.
                    strfilter = " and ( LimitType!='InsertVip' and LimitType!='SamePick' and LimitType!='SamePickBack' and LimitType!='JoinPick'  and LimitType!='JoinPickBack' and LimitType!='SaleBackChange' and LimitType!='CashBill'  and LimitType!='Retail'    )  ";
                    break;
                case "FoodTopV81":
                case "FoodTopV82":
                case "FoodTopV85":
                case "SYLSV90":
                case "FoodTop64":
                    // The FoodTop and QFBJII groups hide CostRport and seven other types but leave
                    // Retail visible.
                    strfilter = " and (LimitType!='CostRport' and  LimitType!='InsertVip' and LimitType!='SamePick' and LimitType!='SamePickBack' and LimitType!='JoinPick'  and LimitType!='JoinPickBack' and LimitType!='SaleBackChange' and LimitType!='CashBill'  )  ";
                    break;
                case "QFBJII74":
                case "QFBJII80":
                case "QFBJII72":
                    strfilter = " and (LimitType!='CostRport' and  LimitType!='InsertVip' and LimitType!='SamePick' and LimitType!='SamePickBack' and LimitType!='JoinPick'  and LimitType!='JoinPickBack'  and LimitType!='SaleBackChange' and LimitType!='CashBill'  )  ";
                    break;
                case "FZSIIV54":
                case "FZPJ55":
                case "FZNetII66":
                case "FZNetII64":
                case "FZNetII81":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                    // The FZ group hides fourteen types, mostly order, bill and customer entries,
                    // but keeps SamePick, JoinPick and their Back variants visible.
                    strfilter = " and (LimitType!='CostRport' and   LimitType!='SalePaiHang' and  LimitType!='VirtualStock'  and LimitType!='UpdateCustomer'  and LimitType!='InsertCustomer'  and LimitType!='InsertPtype'  and LimitType!='InsertVip'  and LimitType!='SaleBackChange'  and LimitType!='SaleOrder'  and LimitType!='BuyOrder'  and LimitType!='CollectionBill'  and LimitType!='PayBill' and LimitType!='MoneyBill' and LimitType!='CashBill' )  ";
                    break;
                default:
                    break;
            }

            string sqlstr = "";
            // A user id reads that user's stored limits. A blank id reads the
            // Belrator_UserLimitType templates instead. Example: id "", sort "A", edition "CMBV13"
            // selects from Belrator_UserLimitType with Deleted='0', Sort='A' and the eight CMB
            // types excluded, ordered by sort.
            if (SetUserTypeID.Trim() != "")
            {
                sqlstr = " Select num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment From Belrator_UserLimit   Where 1=1 " + strwhere + strfilter + " Order by Sort,SortName asc";
            }
            else
            {
                // num and TypeID_ come back blank, so both branches return the same eight columns.
                // Here strwhere can hold only the Sort condition, because the id was blank.
                sqlstr = " select '' num,'' TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment from Belrator_UserLimitType where Deleted='0' " + strwhere + strfilter + "  ORDER by sort ";
            }
            DataTable dt = new DataTable();
            dt.Clear();
            return DbHelperSQL.sql_table(sqlstr, dt);
        }
        /// <summary>
        /// 用户权限工具前台权限取得
        /// </summary>
        public DataTable Belrator_UserLimitTypeByQiantai()
        {
            // GROUP BY makes each Sort/SortName pair appear once for sorts A–F. A Sort stored with
            // two different SortNames still appears twice.
            string sqlstr = "  select Sort,SortName from Belrator_UserLimitType where Deleted='0' and( sort='A'  OR sort='B' OR sort='C' OR sort='D' OR sort='E' OR sort='F')   group by Sort,Sortname ORDER by sort";
            DataTable dt = new DataTable();
            dt.Clear();
            return DbHelperSQL.sql_table(sqlstr, dt);
        }
        /// <summary>
        /// 用户权限工具后台权限取得
        /// </summary>
        public DataTable Belrator_UserLimitTypeByhoutai()
        {
            // Same grouping for sorts G–K.
            string sqlstr = "  select Sort,SortName from Belrator_UserLimitType where Deleted='0' and( sort='G'  OR sort='H' OR sort='I' OR sort='J' OR sort='K')   group by Sort,Sortname ORDER by sort";
            DataTable dt = new DataTable();
            dt.Clear();
            return DbHelperSQL.sql_table(sqlstr, dt);
        }

        #region 存储过程版本查看
        /// <summary>
        /// 存储过程版本查看
        /// </summary>
        public DataTable GetSqlProcedure_SerEdition()
        {
            DataTable dt = new DataTable();
            dt.Clear();
            // Returns the rows named SqlProcedureVer and SqlProcedureEdition, ordered by SysID.
            return DbHelperSQL.sql_table(" Select TypeName,TypeValues From Belrator_Sysdata Where TypeName='SqlProcedureVer' or TypeName='SqlProcedureEdition' Order by SysID ASC ", dt);
        }
        #endregion

        #endregion  BasicMethod
	}
}
