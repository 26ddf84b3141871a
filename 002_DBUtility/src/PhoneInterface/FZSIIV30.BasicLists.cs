/*
 * Builds and runs SQL Server queries for the phone interface: a category stock report by
 * warehouse, its colour-and-size detail version, paged lookup lists for products, warehouses,
 * customers, employees and stores, an unpaged department list, VIP-card consumption details, and a
 * character-shift cipher for text. Every query is assembled as text by concatenating caller values
 * into SQL, and it runs through the helper that SQLDBManger.getDbHelper returns for the given
 * database name. The paged list methods share one permission pattern. First they read the
 * UserPower switch from belrator_sysdata. Then they check whether the user holds the root right
 * '00000' with RState '2' in the matching Belrator_*Right table, and whether belrator_user marks
 * them systype '1'; only a user under an active switch who is neither of these is restricted by a
 * join to the rights table. Each paged list passes a zero-based startIndex parsed from CountNub
 * and a page length of 50 to Sql_table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;


using DBUtility.DBManager;
using Model.JsonClass;


namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 通用数据提供器
    /// 生成日期:2017-08-26 17:23:28
    /// </summary>
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubles every single quote so a value placed between quotes in the SQL text stays
            // one literal, e.g. O'Neil becomes O''Neil. A null passes through as null, so callers
            // that later call Trim or ToString on the result still need a non-null input.
            return value == null ? null : value.Replace("'", "''");
        }

        #region 分类销售汇总表

        /// <summary>
        /// Returns per-category stock totals and fills two more tables through the ref parameters:
        /// dts gets the distinct warehouses with matching stock, and kdt gets the same totals split
        /// by warehouse. Categories are grouped by a prefix of the product id of length
        /// len(PTypeID_)+j. With PTypeID_ '00001' and j 5, each row sums every product whose id
        /// shares the same first 10 characters.
        /// </summary>
        public override DataTable GetFZStockAreaReportList(string DbName, string LoginID, string STypeID_, string KTypeID_,
            string PTypeID_, int j, ref DataTable kdt, ref DataTable dts)
        {
            // GetUserPower runs before the inputs are escaped, so it receives the login as given.
            // The PNum, KNum and SNum values it writes through the ref parameters decide which
            // permission joins and filters are added below.
            GetUserPower(DbName, LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            LoginID = SqlEscape(LoginID);
            STypeID_ = SqlEscape(STypeID_);
            KTypeID_ = SqlEscape(KTypeID_);
            PTypeID_ = SqlEscape(PTypeID_);
            DataTable dt = new DataTable();

            StringBuilder strSql = new StringBuilder();
            // strP collects the joins that bring in Ptype and any rights tables. The three filter
            // strings are appended after each WHERE and each begins with AND, so one left empty
            // adds nothing to the query.
            string strP = "";
            string strLike = "";
            string STypeIDSql = "";
            string KTypeIDSql = "";
            // PNum '1' means no product restriction. Otherwise the product join also requires a
            // Belrator_PRight row for this login, which drops products the user has no right to.
            if (PNum == "1")
            {
                strP = "INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 ";
            }
            else
            {
                strP =
                    " INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0 INNER JOIN   Belrator_PRight W on W.RightID=P.typeId and  w.Etypeid='" +
                    LoginID + "'  ";
            }
            // Warehouse rights work the same way: unless KNum is '1', only rows whose warehouse
            // appears in Belrator_kRight for the login survive the inner join.
            if (KNum != "1")
            {
                strP += " INNER JOIN  Belrator_kRight Wk on Wk.RightID=a.KtypeId and Wk.Etypeid='" + LoginID + "'  ";
            }

            // '00000' selects every category. Any other id keeps products whose parent id starts
            // with it, or leaf products (SonNum 0) whose own id starts with it.
            if (PTypeID_ != "00000")
            {
                strLike =
               " AND (p.ParID LIKE '" + PTypeID_ + "%'\tOR (p.TypeID LIKE '" + PTypeID_ + "%' AND p.SonNum=0)) ";
            }

            // KTypeID_ must be non-null here because ToString is called on it. An empty value
            // yields LIKE '%', which matches any non-null warehouse id. A comma list becomes OR-ed
            // prefix tests inside one bracket: '001,002' gives and (A.KTypeID Like '001%' or
            // A.KTypeID like '002%' ).
            if (KTypeID_.ToString().Trim() == "")
            {
                KTypeIDSql = "   And A.KTypeID like  '" + KTypeID_ + "%'  ";
            }
            else
            {
                string[] KTypeIDs = KTypeID_.Split(',');
                for (int i = 0; i < KTypeIDs.Length; i++)
                {
                    if (i == 0)
                    {
                        KTypeIDSql += "  and (A.KTypeID Like  '" + KTypeIDs[i] + "%' ";
                    }
                    else if (i == (KTypeIDs.Length - 1))
                    {
                        KTypeIDSql += "  or A.KTypeID like '" + KTypeIDs[i] + "%' ) ";
                    }
                    else
                    {
                        KTypeIDSql += "  or A.KTypeID like '" + KTypeIDs[i] + "%'  ";
                    }
                }

                // With a single id, only the opening branch of the loop ran, so the closing
                // bracket is added here. For two or more ids, the last iteration has already
                // closed it.
                if (KTypeIDs.Length == 1)
                {
                    KTypeIDSql += " ) ";
                }

            }
            // An explicit store list such as 'a,b' becomes in('a','b'). With none given, users
            // without the all-stores right (SNum not '1') are limited to the stores listed for
            // them in Belrator_SRight.
            if (!string.IsNullOrEmpty(STypeID_))
            {
                STypeIDSql = "   and s.Branchid in('" + STypeID_.Replace(",", "','") + "')";
            }
            else
            {
                if (SNum != "1")
                {
                    STypeIDSql =
                        "   and s.Branchid in( SELECT RightID FROM  Belrator_SRight WHERE Etypeid='" + LoginID + "' )";
                }
            }

            // First query, written to dts: distinct warehouses that have stock rows passing all
            // filters. strLike refers to alias p and STypeIDSql to alias s, so both the stock
            // table and the Ptype join from strP must be present in every query that uses them.
            strSql.Append("  SELECT distinct  s.typeid KTypeID_,s.FullName KTypeName ");
            strSql.Append("  FROM  stock s left JOIN GoodsStocks a  ON s.TypeID=a.KtypeId    " + strP);
            // The EXISTS keeps only stock rows whose warehouse exists in stock and whose product
            // exists in ptype. Every report query in this region repeats the same test.
            strSql.Append("  WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)   ");
            strSql.Append(strLike + KTypeIDSql + STypeIDSql);
            dts = SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];

            // Second query, written to kdt: quantity and amount per category prefix and warehouse.
            // ISNULL turns missing detail values into 0 before summing, and the prefix expression
            // is repeated in GROUP BY and ORDER BY so the grouping key and sort order match.
            strSql = new StringBuilder();
            strSql.Append(" SELECT    SUBSTRING(Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ") PTypeID_ , a.ktypeid KTypeID_,s.FullName KTypeName,SUM(ISNULL(c.Qty, 0)) AS Qty, SUM(ISNULL(c.total, 0)) total  ");
            strSql.Append(" \tFROM    GoodsStocks a  ");
            strSql.Append(" INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  ");
            strSql.Append(" INNER JOIN stock s ON s.TypeID=a.KtypeId  " + strP);
            strSql.Append(" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)   " + strLike  + KTypeIDSql + STypeIDSql);
            strSql.Append(" \tGROUP BY \t SUBSTRING(Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + "), a.ktypeid,s.FullName  order by SUBSTRING(Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ")  ");
            kdt = SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];

            // Third query, the return value: totals per prefix, cast to decimal(18,8), then
            // left-joined to live ptype rows on the prefix. Name, code and SonNum come from the
            // category whose id equals the prefix, and a prefix with no such category keeps its
            // totals with null names.
            strSql = new StringBuilder();
            strSql.Append("   SELECT PTypeID_,p.SonNum,Qty,total,p.FullName PTypeName,p.UserCode PTypeCode FROM  ");
            strSql.Append(" (SELECT SUBSTRING(Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ") PTypeID_, CAST(SUM(ISNULL(c.Qty, 0)) AS decimal(18,8)) Qty, CAST( SUM(ISNULL(c.total, 0)) AS decimal(18,8)) total  ");
            strSql.Append(" FROM    GoodsStocks a   ");
            strSql.Append(" INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  ");
            strSql.Append(" INNER JOIN stock s ON s.TypeID=a.KtypeId  " + strP);
            strSql.Append(" WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid)  ");
            strSql.Append(strLike + KTypeIDSql + STypeIDSql);
            strSql.Append(" GROUP by SUBSTRING(Ptypeid,1 ,len('" + PTypeID_ + "')+" + j + ")   ) p1 ");
            strSql.Append( " \t\tLEFT JOIN  ptype p ON p1.PTypeID_=p.TypeID AND p.Deleted=0 order by PTypeID_ ");

            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 分类销售详细汇总表
        /// </summary>
        /// <param name="json">查询条件（NotZero 0：全部 1：只显示库存不为零的）</param>
        /// <param name="len"></param>
        /// <param name="kdt"></param>
        /// <param name="dts"></param>
        /// <returns></returns>
        public override DataTable GetFZStockAreaDetailReportList(GetFZStockAreaDetailReportObject json,
            int len, ref DataTable kdt, ref DataTable dts)
        {
            // Unlike the report above, totals here are per product id and are also split by size
            // and colour. User rights come from GetLimitSqlStr fragments instead of joins written
            // in place.
            DbHelperSQL db = SQLDBManger.getDbHelper(json.DbName);
            string sql = string.Empty;
            string condition = string.Empty; //商品类别筛选条件
            string condition_switch = string.Empty; //其他筛选条件
            string privilege_P = string.Empty;//商品权限
            string privilege_K = string.Empty;//仓库权限
            string privilege_S = string.Empty;//门店权限
            string condition_ak = string.Empty;//数量不为0

            // Login '00001' skips every permission fragment, so it sees all products, warehouses
            // and stores. For any other login, GetUserPower runs first so that the PNum, KNum and
            // SNum values passed to GetLimitSqlStr reflect this user.
            if (json.LoginID != "00001")
            {
                GetUserPower(json.DbName, json.LoginID);

                privilege_P = GetLimitSqlStr(PNum, "PNum", "P.typeId", json.LoginID);
                privilege_K = GetLimitSqlStr(KNum, "KNum", "A.KtypeId", json.LoginID);
                privilege_S = GetLimitSqlStr(SNum, "SNum", "S.Branchid", json.LoginID);
            }

            // The warehouse and store filters come from StrConverToWhereLikes and are both
            // appended to condition_switch, which all three queries below reuse.
            condition_switch = StrConverToWhereLikes("A.KTypeID", json.KTypeID_); //仓库
            condition_switch += StrConverToWhereLikes("S.Branchid", json.STypeID_);//门店

            if (json.PTypeID_ != "00000")
            {
                // Same category rule as the summary report: parent id with the prefix, or leaf
                // products whose own id has the prefix.
                condition = " AND (p.ParID LIKE '"
                + SqlEscape(json.PTypeID_) + "%'\tOR (p.TypeID LIKE '" + SqlEscape(json.PTypeID_)
                + "%' AND p.SonNum=0)) ";
            }

            // Comma lists of colour or size ids become IN lists, e.g. 'R,B' gives ColorID in
            // ('R','B').
            if (!string.IsNullOrEmpty(json.ColorID))
            {
                condition_switch += " and ColorID in ('" + SqlEscape(json.ColorID).Replace(",", "','") + "')";
            }

            if (!string.IsNullOrEmpty(json.SizeID))
            {
                condition_switch += " and SizeID in ('" + SqlEscape(json.SizeID).Replace(",", "','") + "')";
            }

            // NotZero '1' drops detail rows with zero quantity. It is applied to the two total
            // queries but not to the warehouse list, so a warehouse whose rows are all zero can
            // still appear in dts.
            if (json.NotZero == "1")
            {
                condition_ak = " and c.qty <> 0 ";
            }

            //仓库
            sql = "SELECT distinct  s.typeid KTypeID_,s.FullName KTypeName " +
                         "\r\n                          FROM  Stock s " +
                         "\r\n                                        LEFT JOIN GoodsStocks a  ON s.TypeID=a.KtypeId    " +
                         "\r\n                                        LEFT JOIN Goodsstockdetail g  ON a.OrderId = g.OrderId  " +
                         "\r\n                                        INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0" +
                         "\r\n                                        " + privilege_P + privilege_K + privilege_S + "" +
                         "\r\n                           WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid) " + condition + condition_switch;

            // dts lists warehouses with at least one live product under the filters; the inner
            // join on Ptype that follows the left joins removes warehouses without matching stock.
            // The next query fills kdt with sums per product, warehouse, size and colour without
            // ISNULL, so a group whose quantities are all null sums to null.
            dts = db.QueryTable(sql);

            //total_Qty
            sql = "SELECT Ptypeid PTypeID_, a.ktypeid KTypeID_,s.FullName KTypeName,SUM(c.Qty) AS Qty, SUM(c.total) total , sizeid, colorid " +
                           "\r\n                           FROM  GoodsStocks a  " +
                           "\r\n                                    INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId  " +
                           "\r\n                                    INNER JOIN stock s ON s.TypeID=a.KtypeId  " +
                           "\r\n                                    INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0" +
                           "\r\n                                    " + privilege_P + privilege_K + privilege_S + "" +
                           "\r\n                           WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid) " +
                           "\r\n                                        " + condition + condition_switch + condition_ak +
                           "\r\n                           GROUP BY \tPtypeid, a.ktypeid,s.FullName , sizeid, colorid " +
                           "\r\n                           ORDER BY ptypeid, sizeid, colorid\t ";
            // 添加颜色与尺码维度
            kdt = db.QueryTable(sql);

            //商品
            sql = "SELECT ptypeid PTypeID_ ,Qty,total,p.FullName PTypeName,p.UserCode PTypeCode,s.SizeId,s.Name SizeName,s.BarCode SizeCode,c.ColorID,c.Name ColorName,c.BarCode ColorCode" +
                            "\r\n                            FROM (" +
                            "\r\n                                        SELECT ptypeid, CAST(SUM(c.Qty) AS decimal(18,8))  qty,CAST( SUM(c.Total) AS decimal(18,8))  Total , sizeid, colorid " +
                            "\r\n                                        FROM  GoodsStocks a  " +
                            "\r\n                                                    INNER JOIN Goodsstockdetail c ON a.OrderId = c.OrderId " +
                            "\r\n                                                    INNER JOIN stock s ON s.TypeID=a.KtypeId" +
                            "\r\n                                                    INNER JOIN Ptype p ON p.TypeID=a.PtypeId AND p.Deleted=0" +
                            "\r\n                                                    " + privilege_P + privilege_K + privilege_S + "" +
                            "\r\n                                        WHERE   EXISTS (SELECT 1 from stock b,ptype p WHERE a.KtypeId = b.typeId AND a.ptypeid = p.typeid) " +
                            "\r\n                                        " + condition_ak + condition + condition_switch +
                            "\r\n                                        GROUP BY ptypeid,sizeid,colorid\t" +
                            "\r\n                             ) p1  " +
                            "\r\n                            LEFT JOIN \tptype p ON p1.ptypeid=p.TypeID AND p.Deleted=0 AND p.SonNum=0 " +
                            "\r\n                            LEFT JOIN Color c ON c.ColorID=p1.colorid " +
                            "\r\n                            LEFT JOIN Size s ON s.SizeId =p1.sizeid " +
                            "\r\n                            ORDER BY p1.ptypeid,p1.colorid, p1.sizeid\t";
            // The returned table sums quantity and amount per product, size and colour as
            // decimal(18,8). It left-joins ptype with SonNum=0, so only leaf products get names
            // and codes, while Color and Size supply names and barcodes. Rows are ordered by
            // product, colour and size, whereas kdt is ordered by product, size and colour.
            return db.QueryTable(sql);
        }
        #endregion 分类销售汇总表
        /// <summary>
        /// 商品列表
        /// </summary>
        /// <returns></returns>
        public override DataTable GetPtypeList(string DBName, string loginid, string Parid, string UserCode, string FullName,
            string PY, string Stand, string Type, string CountNub)
        {
            // Returns one page of up to 50 products with deleted 0 and stop '0': either the
            // children of Parid or a keyword match. The three lookups below decide whether the
            // user's product rights narrow the result.
            loginid = SqlEscape(loginid);
            Parid = SqlEscape(Parid);
            UserCode = SqlEscape(UserCode);
            FullName = SqlEscape(FullName);
            Stand = SqlEscape(Stand);
            Type = SqlEscape(Type);
            string UserJurisP = "";
            string Pnum = "";
            string sql = "";
            string Adminuser = "";
            //查询参数设置，是否开启资料权限！
            sql = "select * from belrator_sysdata where typename='UserPower'";
            // The switch counts as on only when typevalues equals 是. With no row, UserJurisP stays
            // empty, and the check further down treats that as off.
            DataTable dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                if (dtnei.Rows[0]["typevalues"].ToString() == "是")
                {
                    UserJurisP = "1";
                }
                else
                {
                    UserJurisP = "0";
                }
            }
            //获取当前用户商品权限的和根节点的权限
            sql = "select * from Belrator_PRight where Etypeid='" + loginid + "'  and rightid='00000' and RState='2';";
            // A Belrator_PRight row for the root id '00000' with RState '2' marks a user who may
            // see every product (Pnum '1').
            dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                Pnum = "1";
            }
            else
            {
                Pnum = "0";
            }
            sql = "select * from belrator_user where loginid='" + loginid + "';";
            // systype '1' marks the login as Adminuser, which bypasses product rights entirely. An
            // unknown login leaves Adminuser empty and is handled as a normal user.
            dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                if (dtnei.Rows[0]["systype"].ToString() == "1")
                {
                    Adminuser = "1";
                }
                else
                {
                    Adminuser = "0";
                }
            }

            string Wheresql = "";
            string SearchStr = " 1=1 ";
            // ParID = Parid OR (typeid = Parid AND sonnum '0') returns the node's children, or the
            // node itself when it is a leaf. Parid '110' discards that filter and lists every
            // product.
            if (!string.IsNullOrEmpty(Parid))
            {
                SearchStr = SearchStr + " and (a.ParID ='" + Parid + "' Or (a.typeid='" + Parid + "' and a.sonnum='0')) ";
                if (Parid == "110")
                {
                    SearchStr = " 1=1 ";
                }
            }
            // UserCode must be non-null because Trim is called on it. A non-blank UserCode
            // replaces the tree filter with a leaf-only search that ORs matches of UserCode
            // against pinyin and code, and of FullName, Stand and Type against their own columns.
            if (!string.IsNullOrEmpty(UserCode.Trim()))
            {
                SearchStr = " 1=1  and a.sonnum='0' and (a.Namepy like'%" + UserCode + "%'  or  a.usercode like'%" + UserCode + "%' or a.fullname like '%" + FullName + "%' or a.standard like '%" + Stand + "%' " +
                  "or a.type like '%" + Type + "%' ) ";  
            }
            // Rights apply only when the switch is on and the user is not an admin. Even then, a
            // root-right holder gets the unrestricted query, while other users join
            // Belrator_PRight and keep products with RState '1' or '2'.
            if (UserJurisP == "1" && Adminuser != "1")
            {
                if (Pnum == "1")
                {
                    Wheresql = "select BarCode,typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode  from ptype a  where deleted=0 and stop='0'  and " + SearchStr + ";";
                }
                else
                {
                    Wheresql = "select BarCode,typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode  from ptype a join Belrator_PRight b on a.typeid=b.RightID where deleted=0 and stop='0'  and " + SearchStr + " and b.Etypeid='" + loginid + "' and (b.RState='2' or b.RState='1');";
                }
            }
            else
            {
                Wheresql = "select BarCode,typeid,parid as parid,sonnum as sonnum,fullname as fullname,usercode as usercode  from ptype a  where deleted=0 and stop='0'  and " + SearchStr + ";";
            }
            // Sql_table pages the statement. CountNub must parse as an integer, or Convert.ToInt32
            // throws; a null CountNub gives start index 0. Each page holds at most 50 rows.
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter["isNeedPaging"] = true;
            parameter["startIndex"] = Convert.ToInt32(CountNub);//查询起始索引(0开始)
            parameter["pageLength"] = 50;//返回记录数
            return SQLDBManger.getDbHelper(DBName).Sql_table(Wheresql.ToString(), parameter);
        }


        /// <summary>
        /// Pages warehouses from Stock and returns blank StypeID and StypeName columns. Unlike the
        /// product list, the rights and admin lookups run only when the UserPower row exists;
        /// without that row, Snum and Adminuser stay empty and the unrestricted query is used.
        /// </summary>
        public override DataTable GetStockList(string DBName, string loginid, string parid, string Searchstr, string CountNub, string StypeID)
        {
            loginid = SqlEscape(loginid);
            parid = SqlEscape(parid);
            Searchstr = SqlEscape(Searchstr);
            string UserJurisP = "";
            string Snum = "";
            string sql = "";

            string Adminuser = "";//是否是管理员
            //查询参数设置，是否开启资料权限！
            sql = "select * from belrator_sysdata where typename='UserPower'";
            DataTable dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                if (dtnei.Rows[0]["typevalues"].ToString() == "是")
                {
                    UserJurisP = "1";
                }
                else
                {
                    UserJurisP = "0";
                }

                //获取当前用户仓库权限的和根节点的权限
                sql = "select * from Belrator_KRight where Etypeid='" + loginid + "' and rightid='00000' and RState='2';";
                // Warehouse rights come from Belrator_KRight, and the root right found there is
                // stored in Snum.
                dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
                if (dtnei != null && dtnei.Rows.Count != 0)
                {
                    Snum = "1";
                }
                else
                {
                    Snum = "0";
                }

                sql = "select * from belrator_user where loginid='" + loginid + "';";
                dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
                if (dtnei != null && dtnei.Rows.Count != 0)
                {
                    if (dtnei.Rows[0]["systype"].ToString() == "1")
                    {
                        Adminuser = "1";
                    }
                    else
                    {
                        Adminuser = "0";
                    }
                }
            }

            string strWhere = " 1=1 ";
            string getSql = "";
            // The tree filter is the same as in the product list, plus deleted '0'. Parid '110'
            // lists every live warehouse, and a non-empty Searchstr replaces both with a leaf-only
            // match on pinyin, code or name.
            strWhere = strWhere + " and  (a.ParID ='" + parid + "' Or (a.typeid='" + parid + "' and a.sonnum='0'))  and a.deleted='0' ";
            if (parid == "110")
            {
                strWhere = " 1=1 and a.deleted='0' ";
            }
            if (!string.IsNullOrEmpty(Searchstr))
            {
                strWhere = " a.deleted=0 and a.sonnum='0' and (a.Namepy  like '%"
                    + Searchstr + "%'  or  a.UserCode  like '%"
                    + Searchstr + "%'  or  a.FullName  like '%" + Searchstr + "%'  )";
            }

            // Only a non-admin user without the root warehouse right, under an active switch, gets
            // the join to Belrator_KRight, which keeps RState '1' or '2'.
            if (UserJurisP == "1")
            {
                if (Adminuser != "1")
                {
                    if (Snum == "1")
                    {
                        getSql = "select  ''  StypeID,'' StypeName,TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName from Stock a where " + strWhere;
                    }
                    else
                    {
                        getSql = "select  ''  StypeID,'' StypeName,TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName from Stock a  join Belrator_KRight b on a.typeid=b.RightID where "
                            + strWhere + " and b.etypeid='" + loginid + "' and (b.RState='2' or b.RState='1');";
                    }
                }
                else
                {
                    getSql = "select ''  StypeID,'' StypeName,TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName from Stock a where " + strWhere;
                }
            }
            else
            {
                getSql = "select ''  StypeID,'' StypeName,TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName from Stock a where " + strWhere;
            }
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter["isNeedPaging"] = true;
            parameter["startIndex"] = Convert.ToInt32(CountNub);//查询起始索引(0开始)
            parameter["pageLength"] = 50;//返回记录数
            return SQLDBManger.getDbHelper(DBName).Sql_table(getSql.ToString(), parameter);
        }
        /// <summary>
        /// Pages live btype rows ordered by typeid, returning tel1 as MoPhone and typeid as
        /// TypeID_. Rights come from Belrator_BRight, using the same switch, root-right and admin
        /// checks as the product list.
        /// </summary>
        public override DataTable GetCustomerList(string DBName, string loginid, string parid, string usercode,
            string fullname, string tel, string py, string CountNub)
        {
            loginid = SqlEscape(loginid);
            parid = SqlEscape(parid);
            usercode = SqlEscape(usercode);
            fullname = SqlEscape(fullname);
            py = SqlEscape(py);
            string UserJurisP = "";
            string Bnum = "";
            string Adminuser = "";
            string sql = "";
            //查询参数设置，是否开启资料权限！
            sql = "select * from belrator_sysdata where typename='UserPower'";
            DataTable dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                if (dtnei.Rows[0]["typevalues"].ToString() == "是")
                {
                    UserJurisP = "1";
                }
                else
                {
                    UserJurisP = "0";
                }
            }
            //获取当前用户客户权限的和根节点的权限
            sql = "select * from Belrator_BRight where Etypeid='" + loginid + "' and rightid='00000' and RState='2';";
            dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                Bnum = "1";
            }
            else
            {
                Bnum = "0";
            }
            sql = "select * from belrator_user where loginid='" + loginid + "';";
            dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                if (dtnei.Rows[0]["systype"].ToString() == "1")
                {
                    Adminuser = "1";
                }
                else
                {
                    Adminuser = "0";
                }
            }

            string Wheresql = "";
            string SearchStr = " 1=1 ";
            if (!string.IsNullOrEmpty(parid))
            {
                // A tree request also limits ids to those starting with '00001' or '00002'. Parid
                // '110' drops every filter here, and the outer statement still applies a.deleted
                // '0'.
                SearchStr = SearchStr + "  and (  a.TypeId LIKE '00001%' OR a.TypeId LIKE '00002%')  and (a.ParID ='" + parid + "' Or (a.typeid='" + parid + "' and a.sonnum='0')) and a.Deleted='0'  ";
                if (parid == "110")
                {
                    SearchStr = " 1=1 ";
                }
            }

            // usercode, fullname and py must all be non-null because each is trimmed. A non-blank
            // usercode switches to a leaf-only search within the same two id prefixes, ORing
            // matches on code, name and pinyin.
            if (!string.IsNullOrEmpty(usercode.Trim()))
            {
                SearchStr = " 1=1 ";
                SearchStr = SearchStr + " and (  a.TypeId LIKE '00001%' OR a.TypeId LIKE '00002%')  and a.sonnum='0' and a.Deleted='0'  and ( a.usercode like '%" + usercode.Trim() + "%' or a.fullname like '%" + fullname.Trim() + "%' " +
                 "or a.namepy like '%" +
                   py.Trim() + "%')";
            }
            if (UserJurisP == "1" && Adminuser != "1")
            {
                if (Bnum == "1")
                {
                    Wheresql = " select tel1 AS MoPhone,address,typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a  where  a.deleted='0' and " + SearchStr + " order by a.typeid asc;";
                }
                else
                {
                    Wheresql = " select tel1 AS MoPhone,address,typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a  join Belrator_BRight b on a.typeid=b.RightID  where  a.deleted='0' and " + SearchStr + " and b.Etypeid='"
                    + loginid + "' and (b.RState='2' or b.RState='1') order by a.typeid asc;";
                }
            }
            else
            {
                Wheresql = " select tel1 AS MoPhone,address,typeid TypeID_,fullname fullname,sonnum,parid,usercode from btype a  where  a.deleted='0' and " + SearchStr + " order by a.typeid asc;";
            }
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter["isNeedPaging"] = true;
            parameter["startIndex"] = Convert.ToInt32(CountNub);//查询起始索引(0开始)
            parameter["pageLength"] = 50;//返回记录数
            return SQLDBManger.getDbHelper(DBName).Sql_table(Wheresql, parameter);
        }
        /// <summary>
        /// Pages employees with stop '0' from Employee. The tree filter, the '110' override and the
        /// keyword search follow the other lists, with rights taken from Belrator_ERight.
        /// </summary>
        public override DataTable GetEmployeeList(string DBName, string loginid, string parid, string SearchStr,
            string CountNub)
        {
            loginid = SqlEscape(loginid);
            parid = SqlEscape(parid);
            SearchStr = SqlEscape(SearchStr);
            string UserJurisP = "";
            string Enum = "";
            string Adminuser = "";
            string sql = "select * from belrator_sysdata where typename='UserPower'";
            DataTable dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                if (dtnei.Rows[0]["typevalues"].ToString() == "是")
                {
                    UserJurisP = "1";
                }
                else
                {
                    UserJurisP = "0";
                }
            }

            sql = "select * from Belrator_ERight where Etypeid='" + loginid + "'  and rightid='00000' and RState='2';";
            dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            // Enum is set only when the query returned a table. No matching row gives '0' and no
            // table leaves it empty; both count as not having the root right.
            if (dtnei != null)
            {
                if (dtnei.Rows.Count != 0)
                {
                    Enum = "1";
                }
                else
                {
                    Enum = "0";
                }
            }

            sql = "select * from belrator_user where loginid='" + loginid + "';";
            dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                if (dtnei.Rows[0]["systype"].ToString() == "1")
                {
                    Adminuser = "1";
                }
                else
                {
                    Adminuser = "0";
                }
            }



            string strWhere = " 1=1 ";
            string getSql = "";

            strWhere = strWhere + " and deleted='0' and (ParID ='" + parid + "' Or (typeid='" + parid + "' and sonnum='0')) ";
            if (parid == "110")
            {
                strWhere = " 1=1 and deleted='0' ";
            }
            if (!string.IsNullOrEmpty(SearchStr))
            {
                strWhere =
                    "  deleted='0'  and a.sonnum='0' and (a.Namepy like '%" + SearchStr
                    + "%' or a.UserCode like '%" + SearchStr + "%' or a.FullName like '%" + SearchStr + "%')";
            }

            // The switch, admin and root-right checks are combined into one condition; when all
            // three point to restriction, the query joins Belrator_ERight and keeps RState '1' or
            // '2'.
            if (UserJurisP == "1" && Adminuser != "1" && Enum != "1")
            {
                getSql = "Select TypeID as TypeID,Parid,UserCode,FullName,Sonnum,Leveal From Employee a join Belrator_ERight b on a.typeid=b.RightID where  a.stop='0'  and  " + strWhere
                    + " and b.Etypeid='" + loginid + "' and (b.RState='2' or b.RState='1')";
            }
            else
            {
                getSql = "Select TypeID as TypeID,Parid,UserCode,FullName,Sonnum,Leveal From Employee a where  stop='0'  and  " + strWhere;
            }

            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter["isNeedPaging"] = true;
            parameter["startIndex"] = Convert.ToInt32(CountNub);//查询起始索引(0开始)
            parameter["pageLength"] = 50;//返回记录数
            return SQLDBManger.getDbHelper(DBName).Sql_table(getSql, parameter);
        }
        /// <summary>
        /// Returns, without paging or user rights, the live children of Parid from Department, or
        /// the node itself when it is a leaf.
        /// </summary>
        public override DataTable GetDepartmentList(string DBName, string loginid, string Parid)
        {
            Parid = SqlEscape(Parid);
            string sql = " Select TypeID,UserCode,FullName,Sonnum,Leveal,ParId From Department where (ParID ='" +
                                            Parid + "' Or (typeid='" + Parid +
                                            "' and sonnum='0')) and deleted='0'";
            return SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
        }
        /// <summary>
        /// Pages Branch rows and returns BranchID as TypeID. Rights come from Belrator_SRight,
        /// using the same switch, root-right and admin checks as the product list.
        /// </summary>
        public override DataTable GetSTypeList(string DBName, string loginid, string parid, string SearchStr, string CountNub)
        {
            loginid = SqlEscape(loginid);
            parid = SqlEscape(parid);
            SearchStr = SqlEscape(SearchStr);
            string UserJurisP = "";
            string Snum = "";
            string Adminuser = "";

            string sql = "select * from belrator_sysdata where typename='UserPower'";//查询参数设置，是否开启资料权限！
            DataTable dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                if (dtnei.Rows[0]["typevalues"].ToString() == "是")//开启资料权限
                {
                    UserJurisP = "1";
                }
                else
                {
                    UserJurisP = "0";
                }
            }
            sql = "select * from Belrator_SRight where Etypeid='" + loginid + "' and rightid='00000' and RState='2';";
            dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                Snum = "1";
            }
            else
            {
                Snum = "0";
            }
            sql = "select * from belrator_user where loginid='" + loginid + "';";
            dtnei = SQLDBManger.getDbHelper(DBName).Query(sql).Tables[0];
            if (dtnei != null && dtnei.Rows.Count != 0)
            {
                if (dtnei.Rows[0]["systype"].ToString() == "1")
                {
                    Adminuser = "1";
                }
                else
                {
                    Adminuser = "0";
                }
            }

            string strWhere = " 1=1 ";
            string getSql = "";

            // Branch ids live in BranchID, so the leaf test compares BranchID instead of typeid.
            // Parid '110' or a search string replaces this filter, as in the other lists.
            strWhere = strWhere + " and (ParID ='" + parid + "' Or (BranchID='" + parid +
                                        "' and sonnum='0'))  and deleted='0'  ";
            if (parid == "110")
            {
                strWhere = " 1=1 and deleted='0' ";
            }
            if (!string.IsNullOrEmpty(SearchStr))
            {
                strWhere =
                    " 1=1  and deleted='0'  and sonnum='0' and  (UserCode  like '%" + SearchStr
                    + "%'  or  FullName  like '%" +
                   SearchStr + "%'  or  Namepy  like '%" + SearchStr + "%')";

            }


            if (UserJurisP == "1" && Adminuser != "1")
            {
                if (Snum == "1")
                {
                    getSql =
                        "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a where " +
                        strWhere;
                }
                else
                {
                    getSql =
                        "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a join Belrator_SRight b on a.BranchID=b.RightID where " +
                        strWhere + " and b.Etypeid='" + loginid + "' and (b.RState='2' or b.RState='1');";

                }
            }
            else
            {
                getSql = "select BranchID as TypeID,UserCode,FullName,Sonnum,Leveal,ParID from Branch a where " + strWhere;
            }

            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter["isNeedPaging"] = true;
            parameter["startIndex"] = Convert.ToInt32(CountNub);//查询起始索引(0开始)
            parameter["pageLength"] = 50;//返回记录数
            return SQLDBManger.getDbHelper(DBName).Sql_table(getSql, parameter);
        }
        #region 会员卡消费明细

        /// <summary>
        /// Returns the lines of VIP-card bills with product, colour, size and card data. A
        /// non-blank BillType reads ordinary bills from Dlyndx, DlyData and DlyDataDetail;
        /// otherwise POS receipts from PosRetailBill are read and labelled with a fixed bill name.
        /// </summary>
        public override DataTable GetFZVipCardConsumptionDetail(string DBName, string LoginID, string BillType, string BillID)
        {
            DbHelperSQL db = SQLDBManger.getDbHelper(DBName);
            BillType = SqlEscape(BillType);
            BillID = SqlEscape(BillID);

            // Both filters are optional, so with neither given every card bill from the chosen
            // source is returned. In either branch, only bills with vipCardID above 0 are
            // included.
            string condition = " 1=1 ";

            if (!string.IsNullOrEmpty(BillType))
            {
                condition += " and b.vchtype='" + BillType + "'";
            }
            if (!string.IsNullOrEmpty(BillID))
            {
                condition += " and b.vchcode='" + BillID + "' ";
            }

            if (!string.IsNullOrWhiteSpace(BillType))
            {
                // Quantity, amount and price pass through abs, so return lines show positive
                // values. Inner joins on Color and Size drop lines whose colour or size id has no
                // matching row, while VipCards and VipCardTypes are left-joined, so missing card
                // data yields nulls.
                string sql = string.Format(@"select p.typeid,p.FullName,p.UserCode, d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName,d.cardno as cardno,d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.Date,121) as BillDate,b.vipCardID as CardID,
                     bn.name as BillName,b.vchcode,b.number as billcode,CAST(abs(deta.Qty) as numeric(12,0)) Qty,CAST(abs(deta.Tax_Total) as numeric(16,2)) Total,CAST(abs(f.TaxPrice) as numeric(16,2)) Price,f.Unit,b.comment,
                     deta.ColorID,deta.SizeID,cl.Name ColorName,si.Name as SizeName
                     from Dlyndx b 
                     left join VipCards d on b.vipcardid=d.cardid 
                     join DlyData f on f.Vchcode=b.Vchcode
                     join PType p on f.PtypeId=p.TypeID
                     join vchtype bn on b.vchtype=bn.vchtype left join VipCardTypes bb on d.CardTypeID=bb.OrderID 
                     join DlyDataDetail deta on f.Vchcode=deta.Vchcode and f.PHRows=deta.PHRows
                     join Color cl on deta.ColorID=cl.ColorID
                     join Size si on deta.SizeID=si.SizeId
                     where  " + condition + " and  b.vipCardID>0  order by   p.typeid,deta.ColorID,deta.SizeID ", "");
                return db.Query(sql).Tables[0];
            }
            else
            {
                // The POS variant takes its date from BillDate, its number from VchNumber and its
                // price and total from the retail columns. It returns an empty comment so both
                // branches produce the same column set.
                string sql = @"select p.typeid,p.FullName,p.UserCode, d.SaveMoney CZTotal,d.AllConsume SumTotal, d.HolderName VipCardName,d.cardno as cardno,
                d.CardTypeID as CardType,bb.name CardTypename,CONVERT(varchar(10),b.BillDate,121) as BillDate,b.vipCardID as CardID,
                 'Pos小票销售单' BillName,b.vchcode,b.VchNumber as billcode,CAST(abs(deta.Qty) as numeric(12,0)) Qty,
                 CAST(abs(deta.RetailTotal) as numeric(16,2)) Total,CAST(abs(deta.RetailPrice) as numeric(16,2)) Price,deta.Unit,'' comment,
                 deta.ColorID,deta.SizeID,cl.Name ColorName,si.Name as SizeName
                 from PosRetailBill b 
                 join PosRetailBillDetail deta on B.Vchcode=deta.Vchcode 
                 left join VipCards d on b.vipcardid=d.cardid 
                 join PType p on deta.PtypeId=p.TypeID
                 left join VipCardTypes bb on d.CardTypeID=bb.OrderID 
                 join Color cl on deta.ColorID=cl.ColorID
                 join Size si on deta.SizeID=si.SizeId
                 where  " + condition + " and  b.vipCardID>0  order by   p.typeid,deta.ColorID,deta.SizeID";
                return db.Query(sql).Tables[0];
            }
        }
        #endregion
        /// <summary>
        /// 对XML加密过程
        /// </summary>
        /// <param name="str"></param>
        /// <param name="encodeType">
        /// -1为解密
        /// 1为加密</param>
        /// <returns></returns>
        public static string SysPassWord(string str, int encodeType)
        {
            // The key is the two parts joined together. Each text character is shifted by the key
            // character at the same position modulo the key length, with results wrapped at 128.
            string pwd1 = @"XML_KEY_PART_1_PLACEHOLDER";
            string pwd2 = @"XML_KEY_PART_2_PLACEHOLDER";
            string pwd = pwd1 + pwd2;
            int pwdlen = pwd.Length;
            string RV = "";
            // Decoding expects the bars that encoding adds and removes the first and last
            // characters without checking them, so the input needs at least two characters. Each
            // character is shifted down by its key character, and 128 is added when the result is
            // negative.
            if (encodeType == -1)
            {
                string realStr = str.Substring(1, str.Length - 2);
                for (int i = 0; i < realStr.Length; i++)
                {
                    char num = realStr[i];
                    char passchar = pwd[i % pwdlen];
                    int numInt = (int)num - (int)passchar;
                    if (numInt < 0)
                    {
                        RV += ((char)(numInt + 128)).ToString();
                    }
                    else
                    {
                        RV += ((char)(numInt)).ToString();
                    }
                }
            }
            else
            {
                // Encoding shifts each character up and subtracts 128 when the sum exceeds 127.
                // With a key character of code 70, 'A' (65) gives 135, stored as 7; decoding
                // computes 7 - 70 = -63 and adds 128 to recover 65. The round trip holds for text
                // and key characters below 128.
                for (int i = 0; i < str.Length; i++)
                {
                    char num = str[i];
                    char passchar = pwd[i % pwdlen];
                    int numInt = (int)num + (int)passchar;
                    if (numInt > 127)
                    {
                        RV += ((char)(numInt - 128)).ToString();
                    }
                    else
                    {
                        RV += ((char)(numInt)).ToString();
                    }
                }
                // The bars frame the encoded text, and decoding strips them by position.
                RV = "|" + RV + "|";
            }
            return RV;
        }
    }
}
