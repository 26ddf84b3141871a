using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Maticsoft.DBUtility;//Please add references
namespace LanvaTro
{
    /// <summary>
    /// 数据访问类:Belrator_PType (商品)，及下传时一并导入的仓库(Belrator_Stock)和资金账户(Belrator_Atype)
    /// </summary>
    public partial class Belrator_PType
    {
        public Belrator_PType()
        { }

        /// <summary>
        /// 表的字段(除自增列)
        /// </summary>
        private const string Columns = "STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,BarCode,Standard,Type,Area,NamePy,Unit1,ColorIdList,SizeIdList,UseLifeDay,PerMitNo,Comment,obligate,obligate1,obligate2";

        #region  ExtensionMethod
        /// <summary>
        /// 查询Belrator_PType
        /// </summary>
        public DataTable GetAllTable()
        {
            return DbHelperSQL.Query(" select " + Columns + " from Belrator_PType ").Tables[0];
        }

        /// <summary>
        /// 是否存在该编号的商品
        /// </summary>
        public bool Exists(string usercode)
        {
            // A null code is searched as an empty string, as in every query of this class that
            // applies ?? "".
            return DbHelperSQL.Query("select count(1) from Belrator_PType where UserCode=@UserCode", new SqlParameter("@UserCode", usercode ?? "")).Tables[0].Rows[0][0].ToString() != "0";
        }
        #endregion

        public bool UpdateParentSoncount(string Typeid, string Soncount)
        {
            return DbHelperSQL.ExecuteSql("update Belrator_PType set Soncount=@Soncount where TypeID_=@TypeID_", new SqlParameter("@Soncount", Soncount ?? ""), new SqlParameter("@TypeID_", Typeid ?? "")) > 0;
        }
        public bool UpdateParentSonnum(string Typeid, string Sonnum)
        {
            return DbHelperSQL.ExecuteSql("update Belrator_PType set Sonnum=@Sonnum where TypeID_=@TypeID_", new SqlParameter("@Sonnum", Sonnum ?? ""), new SqlParameter("@TypeID_", Typeid ?? "")) > 0;
        }

        /// <summary>
        /// 获取父节点parid下、以SomeID开头的TypeID的一级级次号(末5位)的最大值，没有为0
        /// </summary>
        public int GetMax(string parid, string SomeID)
        {
            // The last five characters of each child id are cast to int, so they must be digits.
            // Parent 00001 with children 0000100001 and 0000100003 gives 3; no children gives 0.
            DataTable dt = DbHelperSQL.Query("select isnull(max(cast(right(TypeID_,5) as int)),0) from Belrator_PType where ParID=@ParID and TypeID_ like @SomeID+'%'",
                new SqlParameter("@ParID", parid ?? ""), new SqlParameter("@SomeID", SomeID ?? "")).Tables[0];
            return int.Parse(dt.Rows[0][0].ToString());
        }
        /// <summary>
        /// 按名称获取父节点parid的左边a位；没有该名称返回""
        /// </summary>
        public string GetNameToParid(string nfullname, int a)
        {
            // With several rows of that name, any one of them may supply the prefix, as there is
            // no ORDER BY.
            DataTable dt = DbHelperSQL.Query("select top 1 left(ParID,@a) from Belrator_PType where FullName=@FullName",
                new SqlParameter("@a", a), new SqlParameter("@FullName", nfullname ?? "")).Tables[0];
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
        }
        /// <summary>
        /// 检查某父节点下是否存在该TypeID_，返回个数
        /// </summary>
        public int GetMaxId(string parid, string SomeID)
        {
            // Returns a count, 0 when that id is not directly under that parent.
            DataTable dt = DbHelperSQL.Query("select count(1) from Belrator_PType where ParID=@ParID and TypeID_=@TypeID_",
                new SqlParameter("@ParID", parid ?? ""), new SqlParameter("@TypeID_", SomeID ?? "")).Tables[0];
            return int.Parse(dt.Rows[0][0].ToString());
        }
        /// <summary>
        /// 查找次级数量
        /// </summary>
        public DataTable GetTableSonum(string editionname, string typeid)
        {
            return DbHelperSQL.Query("select Sonnum,Soncount from Belrator_PType where TypeID_=@TypeID_", new SqlParameter("@TypeID_", typeid ?? "")).Tables[0];
        }
        /// <summary>
        /// 某父节点下的商品
        /// </summary>
        public DataTable GetTable(string parid)
        {
            return DbHelperSQL.Query("select " + Columns + " from Belrator_PType where ParID=@ParID", new SqlParameter("@ParID", parid ?? "")).Tables[0];
        }
        /// <summary>
        /// 某父节点及其所有子节点下的商品
        /// </summary>
        public DataTable GetTableALL(string parid)
        {
            // Ids are their parent's id plus five digits (see InsertRows), so the prefix match
            // returns every descendant; the node itself is excluded.
            return DbHelperSQL.Query("select " + Columns + " from Belrator_PType where TypeID_ like @ParID+'%' and TypeID_<>@ParID", new SqlParameter("@ParID", parid ?? "")).Tables[0];
        }

        public DataTable GetTableStr(string sqlstr)
        {
            return DbHelperSQL.Query(sqlstr).Tables[0];
        }

        public bool Delete(string TypeID_)
        {
            // Only the Belrator_PType row goes; rights rows and children are not touched by this
            // statement.
            return DbHelperSQL.ExecuteSql("delete from Belrator_PType where TypeID_=@TypeID_", new SqlParameter("@TypeID_", TypeID_ ?? "")) > 0;
        }
        public Model.Belrator_PType GetModel(string TypeID_)
        {
            return DataRowToModel(DbHelperSQL.Query("select top 1 " + Columns + " from Belrator_PType where TypeID_=@TypeID_", new SqlParameter("@TypeID_", TypeID_ ?? "")).Tables[0]);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string TypeID_, string ParID)
        {
            return DbHelperSQL.Query("select count(1) from Belrator_PType where TypeID_=@TypeID_ and ParID=@ParID",
                new SqlParameter("@TypeID_", TypeID_ ?? ""), new SqlParameter("@ParID", ParID ?? "")).Tables[0].Rows[0][0].ToString() != "0";
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(Model.Belrator_PType model)
        {
            // Turns Columns into @STypeID_,@TypeID_,... so the placeholders line up with
            // ModelParameters, which splits the same list.
            string sql = "insert into Belrator_PType(" + Columns + ") values (@" + Columns.Replace(",", ",@") + ")";
            return DbHelperSQL.ExecuteSql(sql, ModelParameters(model)) > 0;
        }
        /// <summary>
        /// 更新一条数据(按TypeID_)
        /// </summary>
        public bool Update(Model.Belrator_PType model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Belrator_PType set ");
            foreach (string col in Columns.Split(','))
            {
                // TypeID_ is the key: kept out of SET, used in WHERE, still supplied by
                // ModelParameters.
                if (col != "TypeID_")
                {
                    strSql.Append(col + "=@" + col + ",");
                }
            }
            strSql.Length = strSql.Length - 1;
            strSql.Append(" where TypeID_=@TypeID_");
            return DbHelperSQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string TypeID_, string ParID)
        {
            return DbHelperSQL.ExecuteSql("delete from Belrator_PType where TypeID_=@TypeID_ and ParID=@ParID",
                new SqlParameter("@TypeID_", TypeID_ ?? ""), new SqlParameter("@ParID", ParID ?? "")) > 0;
        }

        public Model.Belrator_PType GetModel(string TypeID_, string ParID)
        {
            return DataRowToModel(DbHelperSQL.Query("select top 1 " + Columns + " from Belrator_PType where TypeID_=@TypeID_ and ParID=@ParID",
                new SqlParameter("@TypeID_", TypeID_ ?? ""), new SqlParameter("@ParID", ParID ?? "")).Tables[0]);
        }

        /// <summary>
        /// 获取下传指定导入的默认商品类别(ERP里还没有导入Belrator_PType的商品)
        /// </summary>
        public DataTable GetInsertData(string editionname)
        {
            StringBuilder strTemp = new StringBuilder();
            // Only the listed editions build a query; for any other edition the SQL text stays
            // empty.
            if (IsApparel(editionname))
            {
                // Aliases rename the ERP columns to the Belrator_PType names InsertRows looks up;
                // columns not selected, such as obligate, are inserted as empty strings.
                strTemp.Append(" Select '' STypeID_,TypeID TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)) BarCode,FullName,Standard,Type,Area,NamePy,Unit1,ColorIdList,SizeIdList,'0' as UseLifeDay,'' as PerMitNo,Comment From PType a ");
                // Leaves out ids already imported, the 00000 row, stopped and deleted goods, so
                // running it again adds only new ones.
                strTemp.Append(" where not exists (select TypeID_ from Belrator_PType b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted!='1' ");
            }
            return DbHelperSQL.Query(strTemp.ToString()).Tables[0];
        }
        /// <summary>
        /// 获取下传指定导入的默认商品库存(ERP里还没有导入Belrator_Stock的仓库)
        /// </summary>
        public DataTable GetInsertStockData(string editionname)
        {
            StringBuilder strTemp = new StringBuilder();
            if (IsApparel(editionname))
            {
                // Name becomes NamePy and RowIndex a blank column, to fit the list
                // InsertStockStrsql inserts.
                strTemp.Append(" Select '' STypeID_, A.typeId TypeID_,ParID,Leveal,a.sonnum,Soncount,a.UserCode,a.FullName,a.Name NamePy,a.Comment,a.deleted,'' RowIndex From Stock A ");
                // Only rows with deleted='0' and not yet in Belrator_Stock are taken.
                strTemp.Append(" where not exists (select TypeID_ from Belrator_Stock b where a.typeId=b.TypeID_) and A.typeId<>'00000' and A.deleted='0' ");
            }
            return DbHelperSQL.Query(strTemp.ToString()).Tables[0];
        }

        /// <summary>
        /// 录入仓库，并把父节点的仓库权限传给新仓库
        /// </summary>
        public string InsertStockStrsql(string editionname, System.Data.DataTable dt)
        {
            // This column list must match the aliases of GetInsertStockData; a column absent from
            // dt is inserted as an empty string.
            return InsertRows(dt, "Stock", "Belrator_Stock", "STypeID_,TypeID_,ParID,leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,deleted,rowindex", "Belrator_KRight");
        }

        /// <summary>
        /// 查询ERP资金档案里还没有导入Belrator_Atype的账户
        /// </summary>
        public DataTable GetInsertAtypeData(string editionname)
        {
            StringBuilder strTemp = new StringBuilder();
            if (IsApparel(editionname))
            {
                strTemp.Append(" Select '' STypeID_,A.typeId TypeID_,ParID,leveal,Sonnum,Soncount,UserCode,FullName,A.Name NamePy,Comment,total,total00,deleted,'' rowindex From Atype A ");
                // Unlike goods and stock, the 00000 row is not excluded here.
                strTemp.Append(" where not exists (select TypeID_ from Belrator_Atype b where a.typeId=b.TypeID_) and A.deleted='0' ");
            }
            return DbHelperSQL.Query(strTemp.ToString()).Tables[0];
        }

        /// <summary>
        /// 录入资金账户，并把父节点的账户权限传给新账户
        /// </summary>
        public string InsertAtypeStrsql(string editionname, System.Data.DataTable dt)
        {
            return InsertRows(dt, "Atype", "Belrator_Atype", "STypeID_,TypeID_,ParID,leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,total,total00,deleted,rowindex", "Belrator_ARight");
        }
        /// <summary>
        /// 获取资金账户的权限
        /// </summary>
        public DataTable GetAtypeZT(string atypeid)
        {
            return new Install().GetAtypeZT(atypeid);
        }
        /// <summary>
        /// 查询职员的资金账户权限
        /// </summary>
        public DataTable GetIfWltAtype(string etypeid, string atypeid)
        {
            return new Install().GetIfWltAtype(etypeid, atypeid);
        }
        /// <summary>
        /// 获得数据列表(strWhere为调用者给的条件)
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " FROM Belrator_PType ");
            // strWhere must not be null, since Trim is called on it; empty or blank means no
            // WHERE.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQL.Query(strSql.ToString());
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ");
            // Top 0 or below adds no TOP clause; filedOrder must be non-empty because ORDER BY is
            // always appended.
            if (Top > 0)
            {
                strSql.Append(" top " + Top.ToString());
            }
            strSql.Append(" " + Columns + " FROM Belrator_PType ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + filedOrder);
            return DbHelperSQL.Query(strSql.ToString());
        }

        #region 分页功能
        /// <summary>
        /// 得到记录总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) FROM Belrator_PType ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            object obj = DbHelperSQL.GetSingle(strSql.ToString());
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
        /// <summary>
        /// 分页获取数据列表(第startIndex到endIndex行，含两端)
        /// </summary>
        public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * FROM ( ");
            strSql.Append(" SELECT ROW_NUMBER() OVER (");
            // orderby must not be null; it is prefixed with T., so "TypeID_ desc" becomes "order
            // by T.TypeID_ desc".
            if (!string.IsNullOrEmpty(orderby.Trim()))
            {
                strSql.Append("order by T." + orderby);
            }
            else
            {
                strSql.Append("order by T.TypeID_ desc");
            }
            strSql.Append(")AS Row, T.*  from Belrator_PType T ");
            if (!string.IsNullOrEmpty(strWhere.Trim()))
            {
                strSql.Append(" WHERE " + strWhere);
            }
            strSql.Append(" ) TT");
            // Row is 1-based and both ends count: the second page of 20 is rows 21 to 40.
            strSql.AppendFormat(" WHERE TT.Row between {0} and {1}", startIndex, endIndex);
            return DbHelperSQL.Query(strSql.ToString());
        }
        #endregion

        /// <summary>
        /// 录入商品(dt为GetInsertData的结果)，并把父节点的商品权限传给新商品
        /// </summary>
        public string InsertStrsql(string type, System.Data.DataTable dt)
        {
            // Columns has no RowIndex; any Columns entry missing from dt is inserted as an empty
            // string.
            return InsertRows(dt, "PType", "Belrator_PType", Columns, "Belrator_PRight");
        }
        /// <summary>
        /// 把ERP里的一个商品导入Belrator_PType(已导入的不重复导入)
        /// </summary>
        public bool InsertStock(string editionname, string ptypeid)
        {
            // Reads the whole not-yet-imported list and picks one id from it, so an id already
            // imported or absent from ERP returns false.
            DataTable dt = GetInsertData(editionname);
            // Quotes are doubled so the id stays a string literal inside the DataTable filter
            // expression.
            DataRow[] rows = dt.Select("TypeID_='" + (ptypeid ?? "").Replace("'", "''") + "'");
            if (rows.Length == 0)
            {
                return false;
            }
            // Clone copies only the schema, so the insert sees just this one row.
            DataTable one = dt.Clone();
            one.ImportRow(rows[0]);
            // The returned string is always empty; true means the row was found, not that any
            // statement changed rows.
            InsertStrsql(editionname, one);
            return true;
        }

        /// <summary>
        /// 执行调用者给的SQL
        /// </summary>
        public bool updateFieldValue(string strSql)
        {
            return DbHelperSQL.ExecuteSql(strSql) > 0;
        }

        /// <summary>
        /// 服装版本
        /// </summary>
        private static bool IsApparel(string editionname)
        {
            // Exact, case-sensitive match; any other name makes the GetInsert queries empty.
            switch (editionname)
            {
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZSIIV80":
                case "FZSIIV87":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                case "FZNetII66":
                case "FZNetII96":
                case "FZNetII64":
                case "FZNetII81":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 逐行录入：父节点在ERP表erpTable里时父节点的Sonnum加一；插入行；
        /// 父节点(TypeID_去掉末5位)在权限表rightTable里RState为2的职员，新行也给RState 2(已有的不重复)。
        /// 每步都已执行，返回剩下未执行的SQL(总是"")
        /// </summary>
        private string InsertRows(DataTable dt, string erpTable, string table, string columns, string rightTable)
        {
            // Rows run in table order; a parent inserted later in the same table gets no Sonnum
            // bump from this row.
            string[] cols = columns.Split(',');
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string typeId = dt.Rows[i]["TypeID_"].ToString();
                string parId = dt.Rows[i]["ParID"].ToString();
                // The bump needs the parent in the ERP table, not 00000 and not deleted.
                if (DbHelperSQL.Query(" select TypeID from " + erpTable + " where TypeID=@ParID and TypeID<>'00000' and deleted!='1' ", new SqlParameter("@ParID", parId)).Tables[0].Rows.Count > 0)
                {
                    // Sonnum '4' becomes 5; a non-numeric Sonnum fails the cast.
                    DbHelperSQL.ExecuteSql(" UPDATE " + table + " SET Sonnum =cast( Sonnum as int)+1 WHERE TypeID_=@ParID ", new SqlParameter("@ParID", parId));
                }

                SqlParameter[] parameters = new SqlParameter[cols.Length];
                for (int c = 0; c < cols.Length; c++)
                {
                    // DBNull and columns dt lacks are both sent as empty strings; other values as
                    // their text.
                    object value = dt.Columns.Contains(cols[c]) ? dt.Rows[i][cols[c]] : DBNull.Value;
                    parameters[c] = new SqlParameter("@" + cols[c], value == DBNull.Value ? (object)"" : value.ToString());
                }
                DbHelperSQL.ExecuteSql(" Insert Into " + table + "(" + columns + ") values(@" + columns.Replace(",", ",@") + ")", parameters);

                // Ids of five characters or fewer have no parent to inherit from. The parent is
                // the id minus its last five: 0000100003 gives 00001.
                if (typeId.Length > 5)
                {
                    DataTable dtpar = DbHelperSQL.Query(" select Etypeid,RightID,RState from " + rightTable + " where RightID=@RightID ", new SqlParameter("@RightID", typeId.Substring(0, typeId.Length - 5))).Tables[0];
                    for (int p = 0; p < dtpar.Rows.Count; p++)
                    {
                        // Only RState 2 is passed down; other states are not copied.
                        if (dtpar.Rows[p]["RState"].ToString() == "2")
                        {
                            // The not-exists check keeps a rerun from adding a second right for
                            // the same employee and id.
                            DbHelperSQL.ExecuteSql(" if not exists(select 1 from " + rightTable + " where Etypeid=@Etypeid and RightID=@RightID) insert into " + rightTable + "(Etypeid,RightID,RState) VALUES(@Etypeid,@RightID,'2')",
                                new SqlParameter("@Etypeid", dtpar.Rows[p]["Etypeid"].ToString()), new SqlParameter("@RightID", typeId));
                        }
                    }
                }
            }
            return "";
        }

        private static SqlParameter[] ModelParameters(Model.Belrator_PType model)
        {
            // Order must follow Columns exactly, since parameters are paired with column names by
            // position.
            string[] values = { model.STypeID_, model.TypeID_, model.ParID, model.Leveal, model.Sonnum, model.Soncount, model.UserCode, model.FullName, model.BarCode, model.Standard, model.Type, model.Area, model.NamePy, model.Unit1, model.ColorIdList, model.SizeIdList, model.UseLifeDay, model.PerMitNo, model.Comment, model.obligate, model.obligate1, model.obligate2 };
            string[] cols = Columns.Split(',');
            SqlParameter[] parameters = new SqlParameter[cols.Length];
            for (int i = 0; i < cols.Length; i++)
            {
                // A null property is sent as DBNull, whereas InsertRows sends empty strings.
                parameters[i] = new SqlParameter("@" + cols[i], (object)values[i] ?? DBNull.Value);
            }
            return parameters;
        }

        /// <summary>
        /// 第一行转成实体；没有行返回null
        /// </summary>
        private static Model.Belrator_PType DataRowToModel(DataTable dt)
        {
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            Model.Belrator_PType model = new Model.Belrator_PType();
            foreach (System.Reflection.PropertyInfo property in typeof(Model.Belrator_PType).GetProperties())
            {
                // Only properties with a same-named, non-null column are set; the rest keep their
                // defaults.
                if (dt.Columns.Contains(property.Name) && row[property.Name] != DBNull.Value)
                {
                    // Values are set as text, so every property matched here must be a string.
                    property.SetValue(model, row[property.Name].ToString(), null);
                }
            }
            return model;
        }
    }
}
