/*
 * Builds and runs SQL lookups for a phone client against the database named by DBName or DbName.
 * It returns paged lists of products, stocks, customers, employees, departments and branches, plus
 * VIP card consumption detail, sales and profit rankings, and an opening receivable or payable
 * balance. Most list methods follow one pattern: three permission queries set the string flags
 * show, yes and shows; a WHERE fragment is built from a parent id or search text; the flags choose
 * between an unrestricted query and one joined to a per-user right table; and the SQL goes to
 * Sql_table with a paging dictionary of 50 rows starting at CountNub. Argument strings spliced
 * directly into SQL text are wrapped in EscapeSqlLiteral, while branch and limit filters come from
 * StrConverToWhereLikes and GetLimitSqlStr. GetBeforeTotal instead calls a stored procedure
 * through sql_table_fzye with named parameters.
 */
using DBUtility.DBManager;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// 获取商品列表
        /// </summary>
        public override DataTable GetPtypeList(string DBName, string loginid, string Parid, string UserCode, string FullName, string PY, string Stand, string Type, string CountNub)
        {

            // The three flags stay "" when their lookup finds no rows. Later tests only check for
            // an exact "1", so "" behaves like "0" and never triggers the restricted query.
            string show = "";
            string yes = "";
            string shows = "";

            #region 权限

            // show becomes "1" only when the first UserPower row in belrator_sysdata has
            // typevalues equal to "是". With no such row, show stays "" and the unrestricted query
            // is used.
            string sql = "select * from belrator_sysdata where typename='UserPower'";
            DataTable dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    show = "1";
                }
                else
                {
                    show = "0";
                }
            }

            // yes is "1" when this login has a Belrator_PRight row with rightid '00000' and RState
            // '2'. That row lifts the per-product right join below.
            sql = "select * from Belrator_PRight where Etypeid='" + EscapeSqlLiteral(loginid) + "'  and rightid='00000' and RState='2';";
            dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                yes = "1";
            }
            else
            {
                yes = "0";
            }

            // shows is "1" when belrator_user marks this login with systype "1". Such a user
            // always gets the unrestricted query, whatever show and yes hold.
            sql = "select * from belrator_user where loginid='" + EscapeSqlLiteral(loginid) + "';";
            dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["systype"].ToString() == "1")
                {
                    shows = "1";
                }
                else
                {
                    shows = "0";
                }
            }
            #endregion

            StringBuilder sb = new StringBuilder();
            // serchstr starts as the always-true " 1=1 " so every added condition can begin with
            // "and".
            string serchstr = " 1=1 ";
            if (!string.IsNullOrEmpty(Parid))
            {
                // This lists the direct children of Parid, plus Parid itself when it is a leaf
                // (sonnum '0'). For example, Parid 'A01' matches rows whose ParID is 'A01', and
                // the row 'A01' itself if it has no children.
                serchstr += " and (a.ParID ='" + EscapeSqlLiteral(Parid) + "' Or (a.typeid='" + EscapeSqlLiteral(Parid) + "' and a.sonnum='0')) ";
                // Parid "110" throws away the tree condition, so every non-deleted, non-stopped
                // product qualifies.
                if (Parid == "110")
                {
                    serchstr = " 1=1 ";
                }
            }
            // A non-blank UserCode replaces any parent filter with a leaf-only text search.
            // UserCode.Trim() throws when UserCode is null. The LIKE patterns use the untrimmed
            // UserCode and the separate FullName, Stand and Type values. If one of those is empty,
            // its pattern becomes '%%', which matches any non-null column value.
            if (!string.IsNullOrEmpty(UserCode.Trim()))
            {
                serchstr = " 1=1 ";
                serchstr += " and a.sonnum='0' and (a.Namepy like'%" + EscapeSqlLiteral(UserCode) + "%'  or a.usercode like'%" + EscapeSqlLiteral(UserCode) + "%' or a.fullname like '%" + EscapeSqlLiteral(FullName) + "%' or a.standard like '%" + EscapeSqlLiteral(Stand) + "%' or a.type like '%" + EscapeSqlLiteral(Type) + "%' ) ";
            }

            // The right join applies only when show is "1", shows is not "1" and yes is not "1".
            // For example, show "1", shows "0", yes "0" keeps only products listed for this login
            // with RState '1' or '2'. Every other combination returns the unrestricted list.
            if (show == "1" && shows != "1")
            {
                if (yes == "1")
                {
                    sb.Append("select BarCode,typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode" +
                                              " from ptype a " +
                                              " where deleted=0 and stop='0'  and " + serchstr + ";");
                }
                else
                {
                    // The inner join on typeid = RightID drops products that have no right row for
                    // this login. A product with several matching right rows can appear more than
                    // once.
                    sb.Append("select BarCode,typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode" +
                                               " from ptype a join Belrator_PRight b on a.typeid=b.RightID" +
                                               " where deleted=0 and stop='0'  and " + serchstr + " and b.Etypeid='" + EscapeSqlLiteral(loginid) + "' and (b.RState='2' or b.RState='1');");
                }
            }
            else
            {
                sb.Append("select BarCode,typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode" +
                                            " from ptype a " +
                                            " where deleted=0  and stop='0'   and " + serchstr + ";");
            }

            #region 分页

            // These paging settings are passed to Sql_table: startIndex comes from CountNub and
            // each page holds 50 rows. Convert.ToInt32 returns 0 for a null CountNub and throws
            // FormatException for non-numeric text.
            Dictionary<string, object> nvlPageSelector = new Dictionary<string, object>();
            nvlPageSelector.Add("isNeedPaging", true);
            //先讲格式转换一下然后传输
            nvlPageSelector.Add("startIndex", Convert.ToInt32(CountNub));
            nvlPageSelector.Add("pageLength", 50);

            #endregion

            return SQLDBManger.getDbHelper(DBName).Sql_table(sb.ToString(), nvlPageSelector);
        }
        /// <summary>
        /// 获取仓库列表
        /// </summary>
        public override DataTable GetStockList(string DBName, string loginid, string parid, string Searchstr, string CountNub, string StypeID)
        {
            string show = "";
            string yes = "";
            string shows = "";

            #region 权限

            string sql = "select * from belrator_sysdata where typename='UserPower'";
            DataTable dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    show = "1";
                }
                else
                {
                    show = "0";
                }

                // Unlike the other lists, the stock right lookup and the user lookup run only
                // inside the UserPower check. Without that row, all three flags stay "" and the
                // unrestricted query is built.
                sql = "select * from Belrator_KRight where Etypeid='" + EscapeSqlLiteral(loginid) + "' and rightid='00000' and RState='2';";
                dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    yes = "1";
                }
                else
                {
                    yes = "0";
                }

                sql = "select * from belrator_user where loginid='" + EscapeSqlLiteral(loginid) + "';";
                dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (dt.Rows[0]["systype"].ToString() == "1")
                    {
                        shows = "1";
                    }
                    else
                    {
                        shows = "0";
                    }
                }
            }

            #endregion
            string serchstr = " 1=1 ";
            string sqlstr = "";

            // The tree condition is added unconditionally here, not only when parid has a value as
            // in GetPtypeList. The deleted check lives inside serchstr because the stock queries
            // below do not add their own.
            serchstr += "  and  (a.ParID ='" + EscapeSqlLiteral(parid) + "' Or (a.typeid='" + EscapeSqlLiteral(parid) + "' and a.sonnum='0'))  and a.deleted='0' ";
            // Parid "110" keeps only the deleted check, so every non-deleted stock qualifies.
            if (parid == "110")
            {
                serchstr = " 1=1  and a.deleted='0' ";
            }

            if (!string.IsNullOrEmpty(Searchstr))
            {
                // Search text replaces the whole fragment, including " 1=1 " and the tree
                // condition. It matches pinyin, user code or full name of leaf stocks.
                serchstr = " a.deleted=0     and a.sonnum='0' and (a.Namepy  like '%" + EscapeSqlLiteral(Searchstr) + "%'  or  a.UserCode  like '%" + EscapeSqlLiteral(Searchstr) + "%'  or  a.FullName  like '%" + EscapeSqlLiteral(Searchstr) + "%'  )";
            }
            // The branch filter is appended after whichever fragment was built, so it narrows
            // tree, "110" and text searches alike. For example, StypeID 'S1' adds a.BranchID =
            // 'S1'.
            if (!string.IsNullOrEmpty(StypeID))//门店
            {
                serchstr += " and a.BranchID = '" + EscapeSqlLiteral(StypeID) + "'";
            }

            // This is the same three-flag decision as in the other lists, written as nested ifs.
            // Only show "1" with shows not "1" and yes not "1" joins Belrator_KRight. The three
            // other branches build the same unrestricted query.
            if (show == "1")
            {
                if (shows != "1")
                {
                    if (yes == "1")
                    {
                        // The LEFT JOIN to Branch keeps stocks that have no matching branch; for
                        // those, StypeName and StypeID come back null.
                        sqlstr = "select b.FullName StypeName,b.BranchID StypeID,a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName from Stock a LEFT JOIN Branch b ON b.BranchID=a.BranchID where " + serchstr + "";

                    }
                    else
                    {
                        // Branch is aliased c here because b is the right table. serchstr only
                        // references alias a, so it fits both query shapes.
                        sqlstr = "select c.FullName StypeName,c.BranchID StypeID,a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName " +
                                                    " from Stock a " +
                                                    " join Belrator_KRight b on a.typeid=b.RightID LEFT JOIN Branch c ON c.BranchID=a.BranchID where " + serchstr + " and b.etypeid='" + EscapeSqlLiteral(loginid) + "' and (b.RState='2' or b.RState='1');";
                    }
                }
                else
                {
                    sqlstr = "select b.FullName StypeName,b.BranchID StypeID,a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName " +
                                                   " from Stock a LEFT JOIN Branch b ON b.BranchID=a.BranchID where " + serchstr + "";
                }

            }
            else
            {
                sqlstr = "select b.FullName StypeName,b.BranchID StypeID,a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName " +
                                                " from Stock a LEFT JOIN Branch b ON b.BranchID=a.BranchID where " + serchstr + "";
            }
            #region 分页

            Dictionary<string, object> nvlPageSelector = new Dictionary<string, object>();
            nvlPageSelector.Add("isNeedPaging", true);
            //先讲格式转换一下然后传输
            nvlPageSelector.Add("startIndex", Convert.ToInt32(CountNub));
            nvlPageSelector.Add("pageLength", 50);

            #endregion

            return SQLDBManger.getDbHelper(DBName).Sql_table(sqlstr.ToString(), nvlPageSelector);
        }
        /// <summary>
        /// 客户信息查询
        /// </summary>
        public override DataTable GetCustomerList(string DBName, string loginid, string parid, string usercode, string fullname, string tel, string py, string CountNub)
        {
            string show = "";
            string yes = "";
            string shows = "";

            #region 显示权限
            //管理员是否有查看权限
            string sql = "select * from belrator_sysdata where typename='UserPower'";
            // show follows the same UserPower rule as the product list: "是" gives "1", any other
            // value "0", and no row leaves it "".
            DataTable dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    show = "1";
                }
                else
                {
                    show = "0";
                }
            }
            //是否有所有客户权限
            sql = "select * from Belrator_BRight where Etypeid='" + EscapeSqlLiteral(loginid) + "' and rightid='00000' and RState='2';";
            dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                yes = "1";
            }
            else
            {
                yes = "0";
            }

            // shows is "1" for a login whose belrator_user row has systype "1", which bypasses the
            // customer right join.
            sql = "select * from belrator_user where loginid='" + EscapeSqlLiteral(loginid) + "';";
            dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["systype"].ToString() == "1")
                {
                    shows = "1";
                }
                else
                {
                    shows = "0";
                }
            }
            #endregion
            string sqlstr = "";
            string serchstr = " 1=1 ";
            if (!string.IsNullOrEmpty(parid))//单位客户分类
            {
                // Besides the tree condition, this limits rows to typeid prefixes '00001' and
                // '00002' and non-deleted rows. With parid "110" the whole fragment, prefix test
                // included, is dropped. Only the query's own a.deleted='0' then remains.
                serchstr += " and ( a.TypeId LIKE '00001%' OR a.TypeId LIKE '00002%' )  and (a.ParID ='" + EscapeSqlLiteral(parid) + "' Or (a.typeid='" + EscapeSqlLiteral(parid) + "' and a.sonnum='0'))  and a.Deleted='0'";
                if (parid == "110")
                {
                    serchstr = " 1=1 ";
                }
            }

            // A non-blank usercode replaces the parent filter. Every search value is trimmed here,
            // so fullname and py must also be non-null or Trim throws. An empty trimmed fullname
            // or py gives a '%%' pattern.
            if (!string.IsNullOrEmpty(usercode.Trim()))
            {
                serchstr = " 1=1 ";
                serchstr += " and ( a.TypeId LIKE '00001%' OR a.TypeId LIKE '00002%')  and a.sonnum='0' and a.Deleted='0' and ( a.usercode like '%" + EscapeSqlLiteral(usercode.Trim()) + "%' or a.fullname like '%" + EscapeSqlLiteral(fullname.Trim()) + "%' or a.namepy like '%" + EscapeSqlLiteral(py.Trim()) + "%')";
            }

            // This is the same three-flag decision as GetPtypeList. All three query forms end with
            // order by a.typeid asc, which gives the paged rows a fixed order.
            if (show == "1" && shows != "1")
            {
                if (yes == "1")
                {
                    // typeid is returned as TypeID_ and tel1 as MoPhone. Any code reading this
                    // table has to use those column names.
                    sqlstr = " select tel1 AS MoPhone,Address,typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a " +
                            " where  a.deleted='0' and " + serchstr + " order by a.typeid asc;";
                }
                else
                {
                    // Only customers with a Belrator_BRight row for this login in RState '1' or
                    // '2' survive the join.
                    sqlstr = " select tel1 AS MoPhone,Address,typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a " +
                            " join Belrator_BRight b on a.typeid=b.RightID " +
                            " where  a.deleted='0' and " + serchstr + " and b.Etypeid='" + EscapeSqlLiteral(loginid) + "' and (b.RState='2' or b.RState='1') order by a.typeid asc;";
                }
            }
            else
            {
                sqlstr = " select tel1 AS MoPhone,Address,typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a " +
                         " where  a.deleted='0' and " + serchstr + " order by a.typeid asc;";
            }

            #region 分页

            Dictionary<string, object> nvlPageSelector = new Dictionary<string, object>();
            nvlPageSelector.Add("isNeedPaging", true);
            //先讲格式转换一下然后传输
            nvlPageSelector.Add("startIndex", Convert.ToInt32(CountNub));
            nvlPageSelector.Add("pageLength", 50);

            #endregion

            return SQLDBManger.getDbHelper(DBName).Sql_table(sqlstr, nvlPageSelector);
        }
        /// <summary>
        /// 经手人列表
        /// </summary>
        public override DataTable GetEmployeeList(string DBName, string loginid, string parid, string SearchStr, string CountNub)
        {
            string show = "";
            string yes = "";
            string shows = "";

            #region 显示权限
            //管理员是否有查看权限
            string sql = "select * from belrator_sysdata where typename='UserPower'";
            // show follows the same UserPower rule as the other lists.
            DataTable dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    show = "1";
                }
                else
                {
                    show = "0";
                }
            }
            //是否有所有经手人权限
            sql = "select * from Belrator_ERight where Etypeid='" + EscapeSqlLiteral(loginid) + "'  and rightid='00000' and RState='2';";
            dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            // When the table is null, yes stays "". Like "0", that does not grant the all-employee
            // right.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    yes = "1";
                }
                else
                {
                    yes = "0";
                }

            }
            sql = "select * from belrator_user where loginid='" + EscapeSqlLiteral(loginid) + "';";
            dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["systype"].ToString() == "1")
                {
                    shows = "1";
                }
                else
                {
                    shows = "0";
                }
            }
            #endregion



            string search = " 1=1 ";
            string sqlstr = "";

            // The tree condition is always added, then overridden by the "110" or search cases
            // below. It uses unqualified column names, unlike the search form.
            search += " and deleted='0' and (ParID ='" + EscapeSqlLiteral(parid) + "' Or (typeid='" + EscapeSqlLiteral(parid) + "' and sonnum='0')) ";
            if (parid == "110")
            {
                // Parid "110" keeps only the deleted check, so all non-deleted employees qualify
                // before the stop filter.
                search = " 1=1 and deleted='0' ";
            }
            if (!string.IsNullOrEmpty(SearchStr))
            {
                // Search text drops the tree condition but keeps deleted='0' and the leaf-only
                // check. It references alias a, which both employee queries declare.
                search = "  deleted='0'  and a.sonnum='0' and (a.Namepy like '%" + EscapeSqlLiteral(SearchStr) + "%' or a.UserCode like '%" + EscapeSqlLiteral(SearchStr) + "%' or a.FullName like '%" + EscapeSqlLiteral(SearchStr) + "%')";
            }
            #region 获取员工信息

            // The flags are combined in one condition here. The right join applies only when show
            // is "1", shows is not "1" and yes is not "1". Otherwise, every non-stopped employee
            // matching the search is eligible.
            if (show == "1" && shows != "1" && yes != "1")
            {
                sqlstr = "Select TypeID as TypeID,Parid,UserCode,FullName,Sonnum,Leveal From Employee a join Belrator_ERight b on a.typeid=b.RightID where   a.stop='0'   and  " + search + " and b.Etypeid='" + EscapeSqlLiteral(loginid) + "' and (b.RState='2' or b.RState='1')";
            }
            else
            {
                sqlstr = "Select TypeID as TypeID,Parid,UserCode,FullName,Sonnum,Leveal From Employee a where   stop='0'   and  " + search + "";
            }

            #endregion

            #region 分页

            Dictionary<string, object> nvlPageSelector = new Dictionary<string, object>();
            nvlPageSelector.Add("isNeedPaging", true);
            //先讲格式转换一下然后传输
            nvlPageSelector.Add("startIndex", Convert.ToInt32(CountNub));
            nvlPageSelector.Add("pageLength", 50);
            #endregion

            return SQLDBManger.getDbHelper(DBName).Sql_table(sqlstr, nvlPageSelector);
        }
        /// <summary>
        /// 部门列表
        /// </summary>
        public override DataTable GetDepartmentList(string DBName, string loginid, string Parid)
        {
            // There are no permission checks and no paging here, and loginid is not used. One
            // query returns all non-deleted children of Parid, plus Parid itself when it is a
            // leaf.
            string sql = " Select TypeID,UserCode,FullName,Sonnum,Leveal,ParId From Department where (ParID ='" + EscapeSqlLiteral(Parid) + "' Or (typeid='" + EscapeSqlLiteral(Parid) + "' and sonnum='0')) and deleted='0'";
            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }
        /// <summary>
        /// 门店列表
        /// </summary>
        public override DataTable GetSTypeList(string DBName, string loginid, string parid, string SearchStr, string CountNub)
        {
            string show = "";
            string yes = "";
            string shows = "";
            #region 权限

            string sql = "select * from belrator_sysdata where typename='UserPower'";
            // show follows the same UserPower rule as the other lists.
            DataTable dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["typevalues"].ToString() == "是")
                {
                    show = "1";
                }
                else
                {
                    show = "0";
                }
            }

            // yes is "1" when the login has the rightid '00000' row with RState '2' in
            // Belrator_SRight.
            sql = "select * from Belrator_SRight where Etypeid='" + EscapeSqlLiteral(loginid) + "' and rightid='00000' and RState='2';";
            dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                yes = "1";
            }
            else
            {
                yes = "0";
            }

            sql = "select * from belrator_user where loginid='" + EscapeSqlLiteral(loginid) + "';";
            dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["systype"].ToString() == "1")
                {
                    shows = "1";
                }
                else
                {
                    shows = "0";
                }
            }
            #endregion




            string search = " 1=1 ";
            string sqlstr = "";

            // Branches are keyed by BranchID rather than typeid, so the leaf test compares
            // BranchID with parid.
            search += " and (ParID ='" + EscapeSqlLiteral(parid) + "' Or (BranchID='" + EscapeSqlLiteral(parid) + "' and sonnum='0'))  and deleted='0'  ";
            if (parid == "110")
            {
                search = " 1=1 and deleted='0' ";
            }
            if (!string.IsNullOrEmpty(SearchStr))
            {
                // Search text replaces the tree filter with a leaf-only match on user code, full
                // name or pinyin.
                search = "  deleted='0' and sonnum='0' and  (UserCode  like '%" + EscapeSqlLiteral(SearchStr) + "%'  or  FullName  like '%" + EscapeSqlLiteral(SearchStr) + "%'  or  Namepy  like '%" + EscapeSqlLiteral(SearchStr) + "%')";
            }


            if (show == "1" && shows != "1")
            {
                if (yes == "1")
                {
                    // BranchID is returned as TypeID, so these rows use the same column name as
                    // the other tree lists.
                    sqlstr = "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a where " + search;

                }
                else
                {
                    // The join on BranchID = RightID keeps branches this login holds with RState
                    // '1' or '2'.
                    sqlstr = "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a" +
                                              " join Belrator_SRight b on a.BranchID=b.RightID where " + search + " and b.Etypeid='" + EscapeSqlLiteral(loginid) + "' and (b.RState='2' or b.RState='1');";
                }
            }
            else
            {
                sqlstr = "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a where " + search;
            }

            #region 分页

            Dictionary<string, object> nvlPageSelector = new Dictionary<string, object>();
            nvlPageSelector.Add("isNeedPaging", true);
            //先讲格式转换一下然后传输
            nvlPageSelector.Add("startIndex", Convert.ToInt32(CountNub));
            nvlPageSelector.Add("pageLength", 50);

            #endregion

            return SQLDBManger.getDbHelper(DBName).Sql_table(sqlstr, nvlPageSelector);
        }
        /// <summary>
        /// Returns line-level detail of VIP card bills, optionally narrowed by bill type (vchtype)
        /// and bill id (vchcode). With neither filter, lines of every bill with vipCardID above 0
        /// come back. LoginID is not used. Quantity, total and price are returned as absolute
        /// values, so the sign of the stored amounts is dropped.
        /// </summary>
        public override System.Data.DataTable GetFZVipCardConsumptionDetail(string DBName, string LoginID, string BillType, string BillID)
        {
            // psql starts as " 1=1 " so the optional vchtype and vchcode conditions can each begin
            // with "and".
            string psql = @" 1=1 ";
            if (!string.IsNullOrEmpty(BillType))
                psql += " and b.vchtype='" + EscapeSqlLiteral(BillType) + "'";
            if (!string.IsNullOrEmpty(BillID))
                psql += " and b.vchcode='" + EscapeSqlLiteral(BillID) + "' ";
            // The text has no placeholders, so string.Format leaves it unchanged. The LEFT JOINs
            // keep bills whose card or card type row is missing. The inner joins drop lines
            // lacking a product, detail, color or size row. CONVERT with style 121 cut to 10
            // characters yields the date as yyyy-mm-dd.
            string sql = string.Format(@"select p.typeid,p.FullName,p.UserCode, d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,b.vipCardID as CardID,
                     bn.name as BillName,b.vchcode,b.number as billcode,CAST(abs(deta.Qty) as numeric(12,0)) Qty,CAST(abs(deta.discounttotal) as numeric(16,2)) Total,CAST(abs(f.DiscountPrice) as numeric(16,2)) Price,f.Unit,b.comment,
                     deta.ColorID,deta.SizeID,cl.Name ColorName,si.Name as SizeName
                     from Dlyndx b 
                     left join VipCards d on b.vipcardid=d.cardid 
                     join DlyData f on f.Vchcode=b.Vchcode
                     join PType p on f.PtypeId=p.TypeID
                     join vchtype bn on b.vchtype=bn.vchtype left join VipCardTypes bb on d.CardTypeID=bb.OrderID 
                     join DlyDataDetail deta on f.Vchcode=deta.Vchcode and f.PHRows=deta.PHRows
                     join Color cl on deta.ColorID=cl.ColorID
                     join Size si on deta.SizeID=si.SizeId
                     where  " + psql + @" and  b.vipCardID>0  order by   p.typeid,deta.ColorID,deta.SizeID ");
            DataTable dt = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }
        /// <summary>
        /// 销售总排行
        /// </summary>
        public override System.Data.DataTable SalesRanking(GetSaleTopDataListRootObject json)
        {
            //根据接收的参数给排序
            string sortStr = "";
            // SortID "1" ranks by quantity. Any other value, including null, ranks by amount.
            string sortParam = json.SortID;
            if (sortParam == "1")
            {
                sortStr = " ORDER BY Qty DESC";
            }
            else
            {
                sortStr = " ORDER BY Total DESC";
            }
            string psql = "";
            //商品排行
            if (json.Cmode == "p")
            {
                // Each mode returns at most 50 groups. Qty and Total are sums of negated values,
                // so a group whose stored quantities add up to -30 shows Qty 30. Placeholder {0}
                // is the ORDER BY and {1} and {2} bound the date range inclusively. {3} is the
                // branch filter from StrConverToWhereLikes, which sits between other conditions
                // and so must be empty or begin with a connective.
                psql = string.Format(@"SELECT  TOP 50 SUM(-b.Qty) Qty,SUM(-b.Tax_total) Total,p.TypeID,p.UserCode,p.FullName
                                                        FROM DlyData b  LEFT JOIN ptype p ON p.TypeID=b.PtypeId
                                                    WHERE 
                                                        b.Vchcode=b.Vchcode AND b.VchType IN ('11','45','24','12','224','222','100') AND b.Draft='2' AND b.Redold='F'  {3}
                                                        AND  b.Date>='{1}' AND b.Date<='{2}'
                                                    GROUP BY p.TypeId,p.FullName,p.UserCode {0}", sortStr, EscapeSqlLiteral(json.BeginDate), EscapeSqlLiteral(json.EndDate), StrConverToWhereLikes("b.BranchId", json.STypeID_));

            }
            //仓库排行
            else if (json.Cmode == "k")
            {
                // The LEFT JOIN keeps rows whose stock id has no Stock row; they group together
                // under null name, code and id.
                psql = string.Format(@"SELECT  TOP 50 SUM(-qty) Qty ,SUM(-Tax_total) Total,s.FullName,s.UserCode,s.TypeID FROM dlydata A
                                                        LEFT JOIN Stock s ON s.TypeID=a.KtypeId
                                                    WHERE  a.VchType IN ('11','45','12','224','100','24','222')  {3}
                                                                    AND Draft='2' AND Redold='F'
                                                         AND  Date>='{1}' AND Date<='{2}' 
                                                    GROUP  BY s.TypeID,s.UserCode,s.FullName  {0} ", sortStr, EscapeSqlLiteral(json.BeginDate), EscapeSqlLiteral(json.EndDate), StrConverToWhereLikes("a.BranchId", json.STypeID_));
            }
            //经手人排行
            else
            {
                // Rows are grouped by handling employee (EtypeId), with the same bill types,
                // status checks and date range as the stock ranking.
                psql = string.Format(@"SELECT  TOP 50 SUM(-qty) Qty ,SUM(-Tax_total) Total,e.FullName,e.UserCode,e.TypeID 
                                                    FROM dlydata A
                                                            LEFT JOIN Employee e ON e.TypeId=a.EtypeId
                                                    WHERE  a.VchType IN ('11','45','12','224','100','24','222') {3}
                                                                    AND Draft='2' AND Redold='F'
                                                            AND  Date>='{1}' AND Date<='{2}'
                                                   GROUP  BY e.TypeId,e.FullName,e.UserCode  {0}", sortStr, EscapeSqlLiteral(json.BeginDate), EscapeSqlLiteral(json.EndDate), StrConverToWhereLikes("a.BranchId", json.STypeID_));
            }
            // This runs through Query on json.DbName without paging, since TOP 50 already caps the
            // result.
            return SQLDBManger.getDbHelper(json.DbName).Query(psql).Tables[0];
        }
        /// <summary>
        /// 销售利润排行(商品 客户)
        /// </summary>
        public override System.Data.DataTable GetSaleProfitRanking(ReqJsonGetSaleProfitRanking json)
        {
            // GetUserPower is called for this login before the limit filters are built; its result
            // is not kept.
            GetUserPower(json.DbName, json.LoginID);
            string orderbySql = string.Empty;
            string strTableJoin = string.Empty;
            string strSql = string.Empty;
            // Snum and the two GetLimitSqlStr results are appended after the Draft condition. Each
            // must therefore be empty or start with its own connective.
            string Snum = StrConverToWhereLikes("B.BranchID", json.BranchIDs);
            // SortParam is upper-cased, so 'mltotal' also works. Any other value leaves orderbySql
            // empty and rows come back unsorted. A null SortParam or InfoType makes ToUpper throw.
            switch (json.SortParam.ToUpper())
            {
                case "MLTOTAL":
                    orderbySql = "ORDER BY MlTotal DESC";
                    break;
                case "MLRATIO":
                    orderbySql = "ORDER BY MlRatio DESC";
                    break;

            }
            // InfoType must be PTYPE or BTYPE. Otherwise no join defines the alias item that the
            // SELECT and GROUP BY use.
            switch (json.InfoType.ToUpper())
            {
                case "PTYPE":
                    strTableJoin = "INNER JOIN PType item ON  B.PTypeID = item.TypeID";
                    break;
                case "BTYPE":
                    strTableJoin = "INNER JOIN Btype item ON  B.BtypeId = item.TypeID ";
                    break;
               
            }
            // MlTotal is SUM(CostTotal - SaleMoney), which equals (-SaleMoney) - (-CostTotal).
            // MlRatio divides that by the negated sales, multiplies by 100 and casts to
            // DECIMAL(18,2), returning 0 when sales sum to zero. Example: SaleMoney -200 and
            // CostTotal -150 give SaleTotal 200, CostTotal 150, MlTotal 50 and MlRatio 25.00. The
            // date range is inclusive and is tested on Dlyndx.
            strSql = @"SELECT item.TypeID AS ItemID,item.UserCode AS ItemCode,item.FullName AS ItemName,
	                            SUM(-c.Qty) Qty,SUM(-c.SaleMoney) SaleTotal,SUM(-c.CostTotal) CostTotal,
	                            SUM(c.CostTotal-c.SaleMoney) MlTotal,--((-c.SaleMoney)-(-c.CostTotal))
	                            CASE WHEN SUM(-c.SaleMoney)=0 THEN 0 ELSE
	                            CAST(SUM(-c.SaleMoney + c.CostTotal)/SUM(-c.SaleMoney)*100 AS DECIMAL(18,2))  END MlRatio
                           From Dlyndx A
		                            LEFT JOIN DlyData B ON A.vchcode = B.vchcode 
		                            LEFT JOIN DlyDataDetail C ON  B.Vchcode = C.Vchcode AND B.DlyOrder = C.DlyOrder 
		                            " + strTableJoin + @" 
                           WHERE  A.Date>= '" + EscapeSqlLiteral(json.BeginDate) + "' and A.Date<='" + EscapeSqlLiteral(json.EndDate) + @"'  And 
                                    A.vchtype IN (100,11,45,24,12,222,224,172)  AND A.Redold='F' and A.Draft='2'   
                                    " + Snum + GetLimitSqlStr("B.BranchID", "SNum", json.LoginID) + GetLimitSqlStr("B.BtypeId", "BNum", json.LoginID) + @"  
                           GROUP BY item.TypeID,item.UserCode,item.FullName " + orderbySql;

            // Paging matches the list methods, but int.Parse throws on a null or non-numeric
            // CountNub instead of returning 0.
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("isNeedPaging", true);
            //先讲格式转换一下然后传输
            parameters.Add("startIndex", int.Parse(json.CountNub));
            parameters.Add("pageLength", 50);

            return SQLDBManger.getDbHelper(json.DbName).Sql_table(strSql, parameters);
        }
        /// <summary>
        /// 获取单品颜色尺码销售排行
        /// </summary>
        public override System.Data.DataTable GetOnePTypeColorSizeSaleRanking(ReqJsonGetOnePTypeColorSizeSaleRanking json)
        {
            GetUserPower(json.DbName, json.LoginID);

            // The inner query sums negated detail quantities per size and color for one product.
            // There is no date range, so all rows with Redold 'F' and Draft '2' count. The
            // GetLimitSqlStr calls here take four arguments, including the SNum and KNum members.
            // Their output is placed among the joins, before WHERE.
            string strSql = @"SELECT sz.Name SizeName,cl.Name ColorName, SUM(-c.Qty) Qty
                                        From Dlyndx A
                                                    INNER JOIN DlyData B ON A.vchcode = B.vchcode 
                                                    INNER JOIN DlyDataDetail C ON  B.Vchcode = C.Vchcode AND B.DlyOrder = C.DlyOrder 
                                                    INNER JOIN Color cl ON cl.ColorID = c.ColorID
                                                    INNER JOIN Size sz ON sz.SizeId = c.SizeID
                                                    " + GetLimitSqlStr(SNum, "SNum", "B.BranchID", json.LoginID) + GetLimitSqlStr(KNum, "KNum", "B.KtypeId", json.LoginID) + @"
                                        WHERE A.vchtype IN (100,11,45,24,12,222,224)
	                                        AND A.Redold='F' and A.Draft='2' AND b.PtypeId='" + EscapeSqlLiteral(json.PTypeID) + @"' 
                                        GROUP BY sz.Name,cl.Name";
            // COLOR or SIZE re-aggregates the inner rows by one dimension. Any other SortParam
            // lists each pair as "Color/Size" with its own quantity; for example, Red and M become
            // "Red/M". Results are ordered largest first.
            switch (json.SortParam.ToUpper())
            {
                case "COLOR":
                    strSql = @"SELECT ColorName ItemName,SUM(Qty) SaleQty FROM (" + strSql + ") T1 GROUP BY ColorName ORDER BY SaleQty DESC ";
                    break;
                case "SIZE":
                    strSql = @"SELECT SizeName ItemName,SUM(Qty) SaleQty FROM (" + strSql + ") T1 GROUP BY SizeName ORDER BY SaleQty DESC ";

                    break;
                default:
                    strSql = @"SELECT ColorName+'/'+SizeName ItemName,Qty SaleQty FROM ( " + strSql + ") T1 ORDER BY T1.Qty DESC ";

                    break;


            }
            // Pages hold 50 rows from CountNub, parsed with int.Parse, which throws on null or
            // non-numeric text.
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("isNeedPaging", true);
            //先讲格式转换一下然后传输
            parameters.Add("startIndex", int.Parse(json.CountNub));
            parameters.Add("pageLength", 50);

            return SQLDBManger.getDbHelper(json.DbName).Sql_table(strSql, parameters);
        }

        /// <summary>
        /// 应收款期初
        /// </summary>
        /// <param name="type">类型 AR 应收 AP 应付</param>
        /// <param name="BTypeID_">客户编码</param>
        /// <param name="starttime">截止日期</param>
        /// <param name="STypeID_">门店编码 00000全部门店</param>
        /// <returns>金额</returns>
        public override string GetBeforeTotal(string type, string BTypeID_, string starttime, string STypeID_, string DbName)
        {
            // These named parameters are passed to the FZGetCurrentTotal_btype procedure. Empty
            // strings go for the product, employee and stock ids, and 0 for the stop and inclusion
            // flags.
            Dictionary<string, object> nvlPageSelector = new Dictionary<string, object>();

            nvlPageSelector.Add("szSelect", "Btype");
            // type "AR" sends an empty szAtypeid. Any other value, not only "AP", sends the fixed
            // account id '0000200001'.
            if (type == "AR")
            {
                nvlPageSelector.Add("szAtypeid", "");
            }
            else
            {
                nvlPageSelector.Add("szAtypeid", "0000200001");
            }
            nvlPageSelector.Add("szPtypeid", "");
            nvlPageSelector.Add("szBtypeid", BTypeID_);
            nvlPageSelector.Add("szEtypeid", "");
            nvlPageSelector.Add("szKtypeid", "");
            // The starttime argument fills the procedure's Enddate parameter.
            nvlPageSelector.Add("Enddate", starttime);
            nvlPageSelector.Add("dQty", "");
            nvlPageSelector.Add("dTotal", "");
            // STypeID_ goes straight through as BranchId; the method applies no filtering of its
            // own.
            nvlPageSelector.Add("BranchId", STypeID_);
            nvlPageSelector.Add("OperatorId", "00000");
            nvlPageSelector.Add("IsStop", 0);
            nvlPageSelector.Add("includeYS", 0);
            nvlPageSelector.Add("includeYF", 0);
            nvlPageSelector.Add("containsWayQty", 0);

            System.Data.DataTable tab = new System.Data.DataTable();
            // Copy returns a new DataTable with the same schema and rows as the one sql_table_fzye
            // produced.
            tab = SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal_btype", tab, nvlPageSelector).Copy();
            // Returns the first column of the first row as text; for example, a balance of 1250.5
            // comes back as "1250.5". A DBNull cell gives an empty string, and a result with no
            // rows gives "0".
            if (tab.Rows.Count > 0 && tab != null)
            {
                return tab.Rows[0][0].ToString();
            }
            else
            {
                return "0";
            }
        }

    }
}
