/*
 * Overrides FZNetII64 database operations, each run against a database picked by name through
 * SQLDBManger.getDbHelper: listing commodity types, looking up a user's shop type, creating or
 * updating users, copying permissions and listing price types. The shop-type lookups turn
 * Branch.BranchType into a tag string that also serves as a column name of
 * Belrator_UserLimitModel. NewOrUpdateUser and DeleteWLTRights then keep only the limits whose
 * column for that tag is 1. Text values spliced into SQL first go through EscapeSql.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 标准版本
    /// </summary>
    public class FZSIIV30 : DBUtility.WEBEditionName.FZNetII64
    {
        /// <summary>
        /// 获取商品类型数据
        /// </summary>
        /// <returns></returns>
        public override DataTable GetWLTCommoditiesTreeList(string DBName)
        {
            StringBuilder comm_sql = new StringBuilder();
            // Rows with leveal 0 or deleted set are left out; TypeID is aliased to TypeID_,
            // FullName to name and name to NamePy, and the constant blank columns fill fields that
            // PType does not supply.
            comm_sql.Append("select A.TypeID TypeID_,ParID,Leveal,sonnum,Soncount,UserCode,'' BarCode,FullName name, Standard,Type,Area,name NamePy,'0' as UseLifeDay,'' as PerMitNo,''as Unit1, '' as ColorIdList,'' as SizeIdList,Comment,'' rowindex from PType a where  a.leveal != 0 and    a.deleted=0 ");
            // Query returns a DataSet, and only its first table, the single result set of this
            // select, is returned.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query(comm_sql.ToString()).Tables[0];
        }
        ///获取登录用户是加盟还是直营--根据登录ID查询
        public override string GetUserGrapBranchType(string loginID, string dbName)
        {
            try
            {
                // Branch type 4 maps to JoinShopTag, 7 to SelfShopTag and 3 to ShoppeTag; any
                // other value, including the NULL from an employee with no matching branch under
                // the LEFT JOIN, maps to HeadquartersTag.
                string exeSql = string.Format(@"SELECT CASE WHEN br.BranchType = 4 THEN 'JoinShopTag'--加盟
	                                        WHEN br.BranchType = 7 THEN 'SelfShopTag'--自营
	                                        WHEN br.BranchType = 3 THEN 'ShoppeTag'--专柜
                                            ELSE 'HeadquartersTag' END UserType --总部
                                        FROM
                                            Belrator_User wu
                                            INNER JOIN Employee e ON e.TypeId = wu.TypeID_
                                            LEFT JOIN Branch br ON e.BranchId = br.BranchID
                                        Where  wu.LoginID='{0}'",                            EscapeSql(loginID));
                return SQLDBManger.getDbHelper(dbName).GetFirstCell(exeSql).ToString();
            }
            catch (System.Exception)
            {
                // Any exception while running the query or reading its first cell yields NotType,
                // the value NewOrUpdateUser checks for.
                return "NotType";
            }
        }
        /// 获取登录用户是加盟还是直营--根据客户ID查询
        public string GetUserGrapBranchTypeByGrapID(string typeID, string dbName)
        {
            try
            {
                // Same mapping as GetUserGrapBranchType, but it starts from the employee TypeId
                // directly, with no join through Belrator_User.
                string exeSql = string.Format(@"SELECT CASE WHEN br.BranchType = 4 THEN 'JoinShopTag'--加盟
                                            WHEN br.BranchType = 7 THEN 'SelfShopTag'--自营
                                            WHEN br.BranchType = 3 THEN 'ShoppeTag'--专柜
                                            ELSE 'HeadquartersTag' END UserType --总部
                                        FROM
                                             Employee e 
                                            LEFT JOIN Branch br ON e.BranchId = br.BranchID
                                            WHERE e.TypeId='{0}'", EscapeSql(typeID));
                return SQLDBManger.getDbHelper(dbName).GetFirstCell(exeSql).ToString();
            }
            catch (System.Exception)
            {
                return "NotType";
            }
        }

        /// <summary>
        /// empore must hold at least two comma-separated parts, the employee TypeID then the full
        /// name, e.g. "E001,Sales A"; with fewer parts e[1] throws IndexOutOfRangeException.
        /// </summary>
        public override int NewOrUpdateUser(string OperationType, string LoginCode, string LoginID, string LoginName, string PassWord, string empore, string loginset, string Comment, string DBName, string loginBetweenTime)
        {
            string _sql = string.Empty;
            string[] e = empore.Split(',');
            if (!string.IsNullOrEmpty(OperationType) && OperationType == "new")
            {
                // New users get a fresh 32-hex-digit GUID without hyphens as LoginID, so the
                // LoginID argument is not used on this path.
                string id = Guid.NewGuid().ToString("N");
                _sql = @" Insert Into Belrator_User(SysType,LoginCode,LoginID,LoginName,TypeID_,FullName,PassWord,loginset,Comment,LoginTimeControl)  
                               values(0,'" + EscapeSql(LoginCode) + "','" + id + "','" + EscapeSql(LoginName) + "','" + EscapeSql(e[0]) + "','" + EscapeSql(e[1]) + "','" + EscapeSql(PassWord) + "','" + EscapeSql(loginset) + "','" + EscapeSql(Comment) + "' ,'" + EscapeSql(loginBetweenTime) + "');";
                // Appends a second statement that puts a Belrator_UserRight row with LoginID
                // '00000' and the new id as RightID, stamped with the current time.
                _sql += string.Format(@"insert into Belrator_UserRight(LoginID,RightID,xiwamaxtime) values('00000','" + id + "','" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "') ;");
            }
            else if (!string.IsNullOrEmpty(OperationType) && OperationType == "update")//当为修改用户信息
            {
                // The update also sets Deleted back to '0'; placeholder {7} fills LoginCode and
                // {6} the LoginID in the WHERE clause.
                _sql = string.Format(@"Update Belrator_User Set LoginTimeControl ='{0}',Deleted='0',LoginName='{1}',TypeID_='{2}',
                                                        FullName='{3}',PassWord='{4}',Comment='{5}',LoginCode='{7}' Where loginid='{6}' ;",
                                     EscapeSql(loginBetweenTime), EscapeSql(LoginName), EscapeSql(e[0]), EscapeSql(e[1]), EscapeSql(PassWord), EscapeSql(Comment), EscapeSql(LoginID), EscapeSql(LoginCode));
                //此处主要是为了区分用户是直营还是加盟用户
                string userBranchType = this.GetUserGrapBranchTypeByGrapID(e[0], DBName);
                // For a known shop type, the limits that type does not allow are removed, so a
                // user moved to another employee keeps only permissions valid for that employee's
                // branch type.
                if (userBranchType != "NotType")
                {
                    _sql += String.Format(@"DELETE  Belrator_UserLimitMain
                                                        WHERE LoginID = '{0}'
                                                            AND LimitID NOT IN(SELECT  LimitID  FROM  dbo.Belrator_UserLimitModel  WHERE {1}= 1)", EscapeSql(LoginID), userBranchType);
                }
            }

            // One or two statements, separated by semicolons, go to ExcueNoQuery as a single
            // batch.
            return SQLDBManger.getDbHelper(DBName).ExcueNoQuery(_sql);
        }
        //删除权限
        public override int DeleteWLTRights(string loginID, string fromID, string DBName)
        {
            // The filter column comes from the target user's shop type, not from the source
            // user's.
            string UserTpye = GetUserGrapBranchType(loginID, DBName);
            // The delete has to come before the insert in the list, otherwise the rows just copied
            // from fromID would be removed again.
            List<string> newSql = new List<string>(){   "DELETE FROM Belrator_UserLimitMain WHERE LoginID='"+EscapeSql(loginID)+"';"
                    ,@"INSERT INTO dbo.Belrator_UserLimitMain
                            ( LoginID,LimitID, LimitName, BillTag, Main, BillEdit, BillAccount,
                              BillRedAccount, BillQuery, BillCall, BillShare, BillAudit, BillCheck,
                              BillPickCheck, XiWaMaxTime, Comment )
                    SELECT  '"+EscapeSql(loginID)+@"',LimitID, LimitName, BillTag, Main, BillEdit, BillAccount,
                              BillRedAccount, BillQuery, BillCall, BillShare, BillAudit, BillCheck,
                              BillPickCheck, XiWaMaxTime, Comment FROM Belrator_UserLimitMain 
                    WHERE LoginID='"+EscapeSql(fromID)+"' AND LimitID IN (SELECT LimitID FROM Belrator_UserLimitModel WHERE "+UserTpye+"=1)"};
            return SQLDBManger.getDbHelper(DBName).ExecuteSqlTran(newSql);
        }
        /// <summary>
        /// 获取客户价格类型数据集合 批发 和 门店价格类型
        /// </summary>
        /// <returns></returns>
        public override DataSet GetGrapPriceTypes(string dBName)
        {
            // Two result sets come back: Tables[0] holds type S (wholesale) and Tables[1] type D
            // (store) price types, each ordered by SortLevel.
            string sql = @"SELECT PriceTypeID,DisplayName AS PriceName FROM  PriceType WHERE Type IN ('S') ORDER BY SortLevel;
                                       SELECT PriceTypeID,DisplayName AS PriceName FROM  PriceType WHERE Type IN ('D') ORDER BY SortLevel;";
            return SQLDBManger.getDbHelper(dBName).Query(sql);
        }

        //SQL 字符串值中的单引号转义
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside its SQL literal, e.g. it's
            // becomes it''s; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
