/*
 * Builds and runs SQL text against a database chosen by name through SQLDBManger.getDbHelper. The
 * tables are a bill header table (Belrator_BillIndex), its detail lines, its payment rows and
 * audit check rows. Values are spliced into the SQL as quoted literals after passing through
 * SqlValue, which doubles single quotes; only Delete and SubmitBillSKD bind parameters. Header and
 * detail inserts are built column by column: each set model field appends a column name to one
 * builder and its quoted value to a second, and each builder's trailing comma is trimmed before
 * they are joined. Insert_BillIndex hands a flag-as-deleted update plus the header, line and
 * payment inserts to ExecuteSqlTran as one list, and SubmitBillSKD posts a stored bill through two
 * stored procedures.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using DBUtility.DBManager;
using System.Data;
using System.Collections.Generic;
using Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Has no fields. Every method receives the database name and looks up its helper through
    /// SQLDBManger.getDbHelper on each call, so no connection or result is kept between calls.
    /// </summary>
    public class Belrator_BillIndex
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlValue(object value)
        {
            // Returns an empty string for null, otherwise the value's ToString with each '
            // doubled, so a'b becomes a''b and stays inside the quotes the callers put around it.
            // It adds no quotes itself, so a null passed here ends up as '' in the SQL, not NULL.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 检查是否草稿状态 True 为草稿状态
        /// </summary>
        /// <returns></returns>
        public bool IfDraft(string DbName,string vchcode)
        {
            // Only the draft column of the first matching dlyndx row is read, and the bill counts
            // as a draft only when it reads exactly "2". No row, a NULL or any other value leaves
            // the result false.
            bool flag = false;
            string sql = "SELECT draft FROM dlyndx WHERE vchcode = '" + SqlValue(vchcode) + "' ";
            DataTable dt = SQLDBManger.getDbHelper(DbName).QueryTable(sql);
            if (dt.Rows.Count>0 )
            {
                if (dt.Rows[0][0].ToString() == "2")
                {
                    flag = true;
                }
            }
            return flag;
        }


        /// <summary>
        /// 获取往来档案现有库存
        /// </summary>
        /// <returns></returns>
        public DataTable GetBtypecard(string DbName,string btypeid)
        {
            // Selects every Belrator_BtypeCardBillindex_list row whose Billnumberid appears on a
            // Belrator_BtypeCardBillindex header for the given Btypeid, adding the unit's
            // FullName. The left join keeps lines with no matching Belrator_Units row, with
            // FullName NULL. Only the first table of the returned DataSet is used.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select Belrator_BtypeCardBillindex_list.*,Belrator_Units.FullName  from   Belrator_BtypeCardBillindex_list left join Belrator_Units on Belrator_Units.UnitID_=Belrator_BtypeCardBillindex_list.unitid" );
            strSql.Append(" where Billnumberid in (select Billnumberid from Belrator_BtypeCardBillindex where Btypeid='" + SqlValue(btypeid) + "') ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// Returns the State of the first Belrator_BillIndex row with this BillNumberID as text, or
        /// an empty string when no row exists. A missing bill and one whose State is NULL therefore
        /// give the same result.
        /// </summary>
        public string GETsTATE(string DbName,string BillNumberID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT state  from Belrator_BillIndex ");
            strSql.Append(" where BillNumberID='" + SqlValue(BillNumberID) + "'  ");

           DataTable dt= SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
           string state = "";
           if (dt.Rows.Count>0)
           {
               state = dt.Rows[0][0].ToString();
           }
           return state;
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string DbName,string BillNumberID)
        {
            // Builds a count(1) query filtered on BillNumberID. How that count becomes true or
            // false is decided by the helper's Exists.
            StringBuilder strSql=new StringBuilder();
            strSql.Append("select count(1) from Belrator_BillIndex");
            strSql.Append(" where BillNumberID='" + SqlValue(BillNumberID) + "' ");
            return SQLDBManger.getDbHelper(DbName).Exists(strSql.ToString());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(string DbName,Model.Belrator_BillIndex model,string EditionName)
        {

            // Writes one header row and returns its identity. Columns are listed only for fields
            // that are set, so every unset field is simply left out of the insert.
            StringBuilder strSql = new StringBuilder();

            // strSql1 collects "Column," names and strSql2 the matching "'value'," literals,
            // appended in pairs so the nth name lines up with the nth value. For example,
            // BillNumberID X and LoginId 5 give "BillNumberID,LoginId," and "'X','5',".
            StringBuilder strSql1 = new StringBuilder();
            StringBuilder strSql2 = new StringBuilder();
            if (model.BillNumberID != null)
            {
                strSql1.Append("BillNumberID,");
                strSql2.Append("'" + SqlValue(model.BillNumberID) + "',");
            }
            if (model.LoginId != null)
            {
                strSql1.Append("LoginId,");
                strSql2.Append("'" + SqlValue(model.LoginId) + "',");
            }
            // When EditionName contains "FZ", the four cargo columns are left out and Explain and
            // PHID are written instead further down. EditionName must not be null, since Contains
            // is called on it here and again below.
            if (model.CargoID != null && !EditionName.Contains("FZ"))
            {
                strSql1.Append("CargoID,");
                strSql2.Append("'" + SqlValue(model.CargoID) + "',");
            }
            if (model.CargoID2 != null && !EditionName.Contains("FZ"))
            {
                strSql1.Append("CargoID2,");
                strSql2.Append("'" + SqlValue(model.CargoID2) + "',");
            }
            if (model.CargoName != null && !EditionName.Contains("FZ"))
            {
                strSql1.Append("CargoName,");
                strSql2.Append("'" + SqlValue(model.CargoName) + "',");
            }
            if (model.CargoName2 != null && !EditionName.Contains("FZ"))
            {
                strSql1.Append("CargoName2,");
                strSql2.Append("'" + SqlValue(model.CargoName2) + "',");
            }
            if (model.PosID != null)
            {
                strSql1.Append("PosID,");
                strSql2.Append("'" + SqlValue(model.PosID) + "',");
            }
            if (model.LoginName != null)
            {
                strSql1.Append("LoginName,");
                strSql2.Append("'" + SqlValue(model.LoginName) + "',");
            }
            if (model.IfEditBill != null)
            {
                strSql1.Append("IfEditBill,");
                strSql2.Append("'" + SqlValue(model.IfEditBill) + "',");
            }
            if (model.UserTypeID != null)
            {
                strSql1.Append("UserTypeID,");
                strSql2.Append("'" + SqlValue(model.UserTypeID) + "',");
            }
            if (model.UserFullName != null)
            {
                strSql1.Append("UserFullName,");
                strSql2.Append("'" + SqlValue(model.UserFullName) + "',");
            }
            // LoginDate and BillDate are written as the string form of the model values, quoted
            // like text, so the database has to accept that form for those columns.
            if (model.LoginDate != null)
            {
                strSql1.Append("LoginDate,");
                strSql2.Append("'" + SqlValue(model.LoginDate) + "',");
            }
            if (model.BillDate != null)
            {
                strSql1.Append("BillDate,");
                strSql2.Append("'" + SqlValue(model.BillDate) + "',");
            }
            if (model.BillType != null)
            {
                strSql1.Append("BillType,");
                strSql2.Append("'" + SqlValue(model.BillType) + "',");
            }
            if (model.BillCode != null)
            {
                strSql1.Append("BillCode,");
                strSql2.Append("'" + SqlValue(model.BillCode) + "',");
            }
            if (model.BTypeID_ != null)
            {
                strSql1.Append("BTypeID_,");
                strSql2.Append("'" + SqlValue(model.BTypeID_) + "',");
            }
            if (model.KTypeID_ != null)
            {
                strSql1.Append("KTypeID_,");
                strSql2.Append("'" + SqlValue(model.KTypeID_) + "',");
            }
            if (model.KTypeID2_ != null)
            {
                strSql1.Append("KTypeID2_,");
                strSql2.Append("'" + SqlValue(model.KTypeID2_) + "',");
            }
            if (model.ETypeID_ != null)
            {
                strSql1.Append("ETypeID_,");
                strSql2.Append("'" + SqlValue(model.ETypeID_) + "',");
            }
            if (model.DTypeID_ != null)
            {
                strSql1.Append("DTypeID_,");
                strSql2.Append("'" + SqlValue(model.DTypeID_) + "',");
            }
            // SumQty and SumTotal map to the DlySumQty and DlySumTotal columns. Here only null is
            // skipped, so an empty string is written as ''.
            if (model.SumQty != null)
            {
                strSql1.Append("DlySumQty,");
                strSql2.Append("'" + SqlValue(model.SumQty) + "',");
            }
            if (model.SumTotal != null)
            {
                strSql1.Append("DlySumTotal,");
                strSql2.Append("'" + SqlValue(model.SumTotal) + "',");
            }
            // These four payment fields are also skipped when their ToString().Trim() is empty.
            // For example, a PreferenceMoney of " " produces no PreferenceMoney column.
            if (model.PreferenceMoney != null && model.PreferenceMoney.ToString().Trim().Length != 0)
            {
                strSql1.Append("PreferenceMoney,");
                strSql2.Append("'" + SqlValue(model.PreferenceMoney) + "',");
            }
            if (model.PayATypeID_ != null && model.PayATypeID_.ToString().Trim().Length != 0)
            {
                strSql1.Append("PayATypeID_,");
                strSql2.Append("'" + SqlValue(model.PayATypeID_) + "',");
            }

            if (model.PayATypeName != null && model.PayATypeName.ToString().Trim().Length != 0)
            {
                strSql1.Append("PayATypeName,");
                strSql2.Append("'" + SqlValue(model.PayATypeName) + "',");
            }
            if (model.PayMoney != null && model.PayMoney.ToString().Trim().Length != 0)
            {
                strSql1.Append("PayMoney,");
                strSql2.Append("'" + SqlValue(model.PayMoney) + "',");
            }
            if (model.PriceTrack != null)
            {
                strSql1.Append("PriceTrack,");
                strSql2.Append("'" + SqlValue(model.PriceTrack) + "',");
            }
            if (model.Comment != null)
            {
                strSql1.Append("Comment,");
                strSql2.Append("'" + SqlValue(model.Comment) + "',");
            }
            // State acts only as a presence flag: any non-null value writes the literal '1',
            // whatever State holds.
            if (model.State != null)
            {
                strSql1.Append("State,");
                strSql2.Append("'1',");
            }
            if (model.Stypeid != null)
            {
                strSql1.Append("STypeID_,");
                strSql2.Append("'" + SqlValue(model.Stypeid) + "',");
            }
            if (model.Stypeid2 != null)
            {
                strSql1.Append("STypeID2_,");
                strSql2.Append("'" + SqlValue(model.Stypeid2) + "',");
            }
            if (model.VipCardID != null)
            {
                strSql1.Append("VipCardID,");
                strSql2.Append("'" + SqlValue(model.VipCardID) + "',");
            }
            if (model.OrderCode != null)
            {
                strSql1.Append(" OrderCode,");
                strSql2.Append("'" + SqlValue(model.OrderCode) + "',");
            }
           
            // For the FZ edition only, Explain and PHID are added here, in place of the cargo
            // fields that were excluded above.
            if (EditionName.Contains("FZ"))
            {
                 
                //保存批发单据的时候保存备注字段 
                if (model.Explain != null)
                {
                    strSql1.Append(" Explain,");
                    strSql2.Append("'" + SqlValue(model.Explain) + "',");
                }
                //新增单号保存配货单据
                if (model.PHID != null)
                {
                    strSql1.Append(" PHID,");
                    strSql2.Append("'" + SqlValue(model.PHID) + "',");
                }
            }
      
            strSql.Append("insert into Belrator_BillIndex(");
            // Remove(Length - 1) drops the trailing comma. It needs at least one column: on an
            // empty builder, Remove(-1) throws ArgumentOutOfRangeException.
            strSql.Append(strSql1.ToString().Remove(strSql1.Length - 1));
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append(strSql2.ToString().Remove(strSql2.Length - 1));
            strSql.Append(")");
            // select @@IDENTITY in the same batch returns the last identity value generated in the
            // session, which GetSingle reads back.
            strSql.Append(";select @@IDENTITY");
            object obj = SQLDBManger.getDbHelper(DbName).GetSingle(strSql.ToString());
            // A null result from GetSingle is reported as 0; any other value is converted to int.
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(obj);
            }
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string DbName,string BillNumberID)
        {
            // Unlike the other methods, the key is bound as a VarChar parameter rather than
            // spliced into the text. Returns true when ExecuteSql reports at least one affected
            // row, and false when nothing matched.
            StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from Belrator_BillIndex ");
            strSql.Append(" where BillNumberID=@BillNumberID ");
            SqlParameter[] parameters = {
					new SqlParameter("@BillNumberID", SqlDbType.VarChar)			};
            parameters[0].Value = BillNumberID;
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString(), parameters) > 0)
            {
                return true;
            }
            return false;
        }


        #region 单据录入
        /// <summary>
        /// 提交整张单据
        /// </summary>
        public int Insert_BillIndex(string DbName, Model.Belrator_BillIndex model, List<Model.Belrator_BillIndex_List> modelList, string EditionName,List<Model.JsonClass.BillPayList> billPayList)
        {
            // Statements go to ExecuteSqlTran in this list order. The update comes first because
            // its LIKE 'id%' pattern matches every existing row whose BillNumberID starts with the
            // given ID; run after the insert, it would also flag the new header. Example: ID B01
            // flags both B01 and B012.
            List<string> sqlList = new List<string>();
            sqlList.Add("UPDATE Belrator_Billindex SET Deleted='1' WHERE BillNumberID like '" + SqlValue(model.BillNumberID) + "%';");
            sqlList.Add(BillindexSql(model));
            // modelList must not be null, since BillindexListSql reads its Count. An empty list
            // yields an empty string here. BillPayListSql yields an empty string for a null or
            // empty payment list, so these entries can be empty.
            sqlList.Add(BillindexListSql(modelList));
            sqlList.Add(BillPayListSql(billPayList));
            // The int returned is the helper's ExecuteSqlTran result, passed through unchanged.
            return SQLDBManger.getDbHelper(DbName).ExecuteSqlTran(sqlList);
        }

        private string BillPayListSql(List<BillPayList> billPayList)
        {
            // Concatenates one insert per payment into a single string. A null list returns an
            // empty string, and so does an empty list.
            string sql = "";
            if (billPayList == null)
            {
                return sql;
            }
            foreach (var item in billPayList)
            {
                // Each insert ends with a semicolon, so two payments give two statements in one
                // string. PayName is always written as an empty string, and PayTotal is quoted
                // like the text fields.
                sql += @"insert into Belrator_BillPay (BillNumberID,PayType,PayID,PayTotal,Comment,PayName) values (
                            '" + SqlValue(item.BillNumberID) + @"','" + SqlValue(item.PayType) + @"','" + SqlValue(item.PayID) + @"','" + SqlValue(item.PayTotal) + @"','" + SqlValue(item.Comment) + @"','');";
            }
            return sql;
        }

        /// <summary>
        /// Uses the same name/value pairing as Add but without the FZ edition switch. Explain and
        /// PHID are written whenever they are set, the cargo fields are never written, and
        /// EditBillID, SourceBillType, OrderLink and BillCheckCode are added.
        /// </summary>
        private string BillindexSql(Model.Belrator_BillIndex model)
        {
            StringBuilder strSql = new StringBuilder();
            StringBuilder strSql1 = new StringBuilder();
            StringBuilder strSql2 = new StringBuilder();
         
            //修改情况编号信息
            if (!string.IsNullOrEmpty(model.EditBillID))
            {
                strSql1.Append("EditBillID,");
                strSql2.Append("'" + SqlValue(model.EditBillID) + "',");
            }
            if (!string.IsNullOrEmpty(model.SourceBillType))
            {
                strSql1.Append("SourceBillType,");
                strSql2.Append("'" + SqlValue(model.SourceBillType) + "',");
            }
            
            if(!string.IsNullOrEmpty(model.OrderLink))
            {  
                strSql1.Append("OrderLink,");
                strSql2.Append("'" + SqlValue(model.OrderLink) + "',");
            }
            // Nothing here checks that the detail and payment rows built alongside carry the same
            // BillNumberID as this header.
            if (model.BillNumberID != null)
            {
                strSql1.Append("BillNumberID,");
                strSql2.Append("'" + SqlValue(model.BillNumberID) + "',");
            }
            if (model.BillCheckCode != null)
            {
                strSql1.Append("BillCheckCode,");
                strSql2.Append("'" + SqlValue(model.BillCheckCode) + "',");
            }
            if (model.LoginId != null)
            {
                strSql1.Append("LoginId,");
                strSql2.Append("'" + SqlValue(model.LoginId) + "',");
            }
            if(model.PosID!=null)
            {
                strSql1.Append("PosID,");
                strSql2.Append("'" + SqlValue(model.PosID) + "',");
            }
            if (model.LoginName != null)
            {
                strSql1.Append("LoginName,");
                strSql2.Append("'" + SqlValue(model.LoginName) + "',");
            }
            if(model.IfEditBill!=null)
            {
                strSql1.Append("IfEditBill,");
                strSql2.Append("'" + SqlValue(model.IfEditBill) + "',");
            }
            if (model.UserTypeID != null)
            {
                strSql1.Append("UserTypeID,");
                strSql2.Append("'" + SqlValue(model.UserTypeID) + "',");
            }
            if (model.UserFullName != null)
            {
                strSql1.Append("UserFullName,");
                strSql2.Append("'" + SqlValue(model.UserFullName) + "',");
            }
            if (model.LoginDate != null)
            {
                strSql1.Append("LoginDate,");
                strSql2.Append("'" + SqlValue(model.LoginDate) + "',");
            }
            if (model.BillDate != null)
            {
                strSql1.Append("BillDate,");
                strSql2.Append("'" + SqlValue(model.BillDate) + "',");
            }
            if (model.BillType != null)
            {
                strSql1.Append("BillType,");
                strSql2.Append("'" + SqlValue(model.BillType) + "',");
                // A bill type longer than six characters whose last five characters, upper-cased,
                // are "CHECK" is also copied into BillTypeCheck. Example: "SaleCheck" has length 9
                // and ends in "Check", so both BillType and BillTypeCheck get 'SaleCheck'.
                // "ACheck" has length 6, so it fills only BillType.
                if (model.BillType.Length > 6 && model.BillType.ToUpper().Substring(model.BillType.Length - 5, 5) == "CHECK")
                {
                    strSql1.Append("BillTypeCheck,");
                    strSql2.Append("'" + SqlValue(model.BillType) + "',");
                }
                

            }
            if (model.BillCode != null)
            {
                strSql1.Append("BillCode,");
                strSql2.Append("'" + SqlValue(model.BillCode) + "',");
            }
            if (model.BTypeID_ != null)
            {
                strSql1.Append("BTypeID_,");
                strSql2.Append("'" + SqlValue(model.BTypeID_) + "',");
            }
            if (model.KTypeID_ != null)
            {
                strSql1.Append("KTypeID_,");
                strSql2.Append("'" + SqlValue(model.KTypeID_) + "',");
            }
            if (model.KTypeID2_ != null)
            {
                strSql1.Append("KTypeID2_,");
                strSql2.Append("'" + SqlValue(model.KTypeID2_) + "',");
            }
            if (model.ETypeID_ != null)
            {
                strSql1.Append("ETypeID_,");
                strSql2.Append("'" + SqlValue(model.ETypeID_) + "',");
            }
            if (model.DTypeID_ != null)
            {
                strSql1.Append("DTypeID_,");
                strSql2.Append("'" + SqlValue(model.DTypeID_) + "',");
            }
            // Unlike Add, empty strings are skipped here too, so '' never reaches DlySumQty or
            // DlySumTotal.
            if (!string.IsNullOrEmpty(model.SumQty))
            {
                strSql1.Append("DlySumQty,");
                strSql2.Append("'" + SqlValue(model.SumQty) + "',");
            }
            if (!string.IsNullOrEmpty(model.SumTotal))
            {
                strSql1.Append("DlySumTotal,");
                strSql2.Append("'" + SqlValue(model.SumTotal) + "',");
            }
           if (model.PreferenceMoney != null && model.PreferenceMoney.ToString().Trim().Length != 0)
            {
                strSql1.Append("PreferenceMoney,");
                strSql2.Append("'" + SqlValue(model.PreferenceMoney) + "',");
            }
            if (model.PayATypeID_ != null && model.PayATypeID_.ToString().Trim().Length != 0)
            {
                strSql1.Append("PayATypeID_,");
                strSql2.Append("'" + SqlValue(model.PayATypeID_) + "',");
            }

            if (model.PayATypeName != null && model.PayATypeName.ToString().Trim().Length != 0)
            {
                strSql1.Append("PayATypeName,");
                strSql2.Append("'" + SqlValue(model.PayATypeName) + "',");
            }
            // A non-null PayMoney is always written, and a blank value becomes '0' instead of
            // being dropped. For example, " " writes PayMoney '0'. Only a null PayMoney omits the
            // column.
            if (model.PayMoney != null)
            {
                if (model.PayMoney.ToString().Trim().Length != 0)
                {
                    strSql1.Append("PayMoney,");
                    strSql2.Append("'" + SqlValue(model.PayMoney) + "',");
                }
                else
                {
                    strSql1.Append("PayMoney,");
                    strSql2.Append("'0',");
                }
            }
            if (model.PriceTrack != null)
            {
                strSql1.Append("PriceTrack,");
                strSql2.Append("'" + SqlValue(model.PriceTrack) + "',");
            }
            if (model.Comment!= null)
            {
                strSql1.Append("Comment,");
                strSql2.Append("'" + SqlValue(model.Comment) + "',");
            }
            // As in Add, any non-null State writes '1' regardless of its value.
            if (model.State != null)
            {
                strSql1.Append("State,");
                strSql2.Append("'1',");
            }
            if (model.Stypeid != null)
            {
                strSql1.Append("STypeID_,");
                strSql2.Append("'" + SqlValue(model.Stypeid) + "',");
            }
            if (model.Stypeid2 != null)
            {
                strSql1.Append("STypeID2_,");
                strSql2.Append("'" + SqlValue(model.Stypeid2) + "',");
            }
            if (model.VipCardID != null)
            {
                strSql1.Append("VipCardID,");
                strSql2.Append("'" + SqlValue(model.VipCardID) + "',");
            }
            if (model.OrderCode != null)
            {
                strSql1.Append(" OrderCode,");
                strSql2.Append("'" + SqlValue(model.OrderCode) + "',");
            }
            if (model.Explain != null)
            {
                strSql1.Append(" Explain,");
                strSql2.Append("'" + SqlValue(model.Explain) + "',");
            }
            if (model.PHID != null)
            {
                strSql1.Append(" PHID,");
                strSql2.Append("'" + SqlValue(model.PHID) + "',");
            }
            strSql.Append("insert into Belrator_BillIndex(");
            // As in Add, at least one field must be set, or Remove(-1) throws
            // ArgumentOutOfRangeException.
            strSql.Append(strSql1.ToString().Remove(strSql1.Length - 1));
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append(strSql2.ToString().Remove(strSql2.Length - 1));
            strSql.Append(");select @@IDENTITY;");
            return strSql.ToString();
        }
        /// <summary>
        /// Builds one insert per detail line and concatenates them into a single string; an empty
        /// list returns an empty string.
        /// </summary>
        private string BillindexListSql(List<Model.Belrator_BillIndex_List> model)
        {
            StringBuilder strSql = new StringBuilder();
            StringBuilder strSql1 = new StringBuilder();
            StringBuilder strSql2 = new StringBuilder();
            // Fresh builders are made for each line, so the column list can differ from row to row
            // depending on which fields that line has set.
            for (int i = 0; i < model.Count; i++)
            {
                strSql1 = new StringBuilder();
                strSql2 = new StringBuilder();
                if (!string.IsNullOrEmpty(model[i].SourceOrderBillID))
                {
                    strSql1.Append("SourceOrderBillID,");
                    strSql2.Append("'" + SqlValue(model[i].SourceOrderBillID) + "',");
                }
                if (!string.IsNullOrEmpty(model[i].SourceOrderDlyOrder))
                {
                    strSql1.Append("SourceOrderDlyOrder,");
                    strSql2.Append("'" + SqlValue(model[i].SourceOrderDlyOrder) + "',");
                }
                if (!string.IsNullOrEmpty(model[i].SourceNoticeBillID))
                {
                    strSql1.Append("SourceNoticeBillID,");
                    strSql2.Append("'" + SqlValue(model[i].SourceNoticeBillID) + "',");
                }
                if (!string.IsNullOrEmpty(model[i].SourceNoticeDlyOrder))
                {
                    strSql1.Append("SourceNoticeDlyOrder,");
                    strSql2.Append("'" + SqlValue(model[i].SourceNoticeDlyOrder) + "',");
                }
                //零售修改 单据编号子类表加入 《优惠，实际应收》
                if (!string.IsNullOrEmpty(model[i].VipDiscount))
                {
                    strSql1.Append("VipDiscount,");
                    strSql2.Append("'" + SqlValue(model[i].VipDiscount) + "',");
                }

                if (model[i].BillNumberID != null)
                {
                    strSql1.Append("BillNumberID,");
                    strSql2.Append("'" + SqlValue(model[i].BillNumberID) + "',");
                }

                // StockQty is always present: a null or empty value writes '0'. Because of this,
                // each row's builders are never empty, and the Remove calls below cannot fail.
                if (!string.IsNullOrEmpty(model[i].StockQty))
                {
                    strSql1.Append("StockQty,");
                    strSql2.Append("'" + SqlValue(model[i].StockQty) + "',");
                }
                else
                {
                    strSql1.Append("StockQty,");
                    strSql2.Append("'0',");
                }
                // The model's Stockuniqueid is written to the lower-case stockuniqueid column.
                if (model[i].Stockuniqueid != null)
                {
                    strSql1.Append("stockuniqueid,");
                    strSql2.Append("'" + SqlValue(model[i].Stockuniqueid) + "',");
                }
                if (model[i].DetailRowID != null)
                {
                    strSql1.Append("DetailRowID,");
                    strSql2.Append("'" + SqlValue(model[i].DetailRowID) + "',");
                }
                if (model[i].DistTotal != null)
                {
                    strSql1.Append("DistTotal,");
                    strSql2.Append("'" + SqlValue(model[i].DistTotal) + "',");
                }
                if (model[i].PreferenTotal != null)
                {
                    strSql1.Append("PreferenTotal,");
                    strSql2.Append("'" + SqlValue(model[i].PreferenTotal) + "',");
                }
                if (model[i].UsedType != null)
                {
                    strSql1.Append("UsedType,");
                    strSql2.Append("'" + SqlValue(model[i].UsedType) + "',");
                }
                // The model's DetailType_ is written to the DetailType column, without the
                // trailing underscore.
                if (model[i].DetailType_ != null)
                {
                    strSql1.Append("DetailType,");
                    strSql2.Append("'" + SqlValue(model[i].DetailType_) + "',");
                }
                if (model[i].PTypeID_ != null)
                {
                    strSql1.Append("PTypeID_,");
                    strSql2.Append("'" + SqlValue(model[i].PTypeID_) + "',");
                }
                if (model[i].PTypeName != null)
                {
                    strSql1.Append("PTypeName,");
                    strSql2.Append("'" + SqlValue(model[i].PTypeName) + "',");
                }
                if (model[i].KTypeID_ != null)
                {
                    strSql1.Append("KTypeID_,");
                    strSql2.Append("'" + SqlValue(model[i].KTypeID_) + "',");
                }
                if (model[i].KTypeID2_ != null)
                {
                    strSql1.Append("KTypeID2_,");
                    strSql2.Append("'" + SqlValue(model[i].KTypeID2_) + "',");
                }
                if (model[i].UnitID_ != null)
                {
                    strSql1.Append("UnitID_,");
                    strSql2.Append("'" + SqlValue(model[i].UnitID_) + "',");
                }
                if (model[i].UintNum != null)
                {
                    strSql1.Append("UintNum,");
                    strSql2.Append("'" + SqlValue(model[i].UintNum) + "',");
                }
                if (model[i].UintName != null)
                {
                    strSql1.Append("UintName,");
                    strSql2.Append("'" + SqlValue(model[i].UintName) + "',");
                }
                if (model[i].UintRate != null)
                {
                    strSql1.Append("UintRate,");
                    strSql2.Append("'" + SqlValue(model[i].UintRate) + "',");
                }
                if (model[i].PDAQty != null)
                {
                    strSql1.Append("PDAQty,");
                    strSql2.Append("'" + SqlValue(model[i].PDAQty) + "',");
                }
                // A null or blank PDAPrice is skipped, leaving the column at its database default.
                if (model[i].PDAPrice != null && model[i].PDAPrice.Trim().Length != 0)
                {
                    strSql1.Append("PDAPrice,");
                    strSql2.Append("'" + SqlValue(model[i].PDAPrice) + "',");
                }
                if (model[i].PDADiscount != null)
                {
                    strSql1.Append("PDADiscount,");
                    strSql2.Append("'" + SqlValue(model[i].PDADiscount) + "',");
                }
                if (model[i].PDADistPrice != null)
                {
                    strSql1.Append("PDADistPrice,");
                    strSql2.Append("'" + SqlValue(model[i].PDADistPrice) + "',");
                }
                if (model[i].GoodSorder != null)
                {
                    strSql1.Append("GoodSorder,");
                    strSql2.Append("'" + SqlValue(model[i].GoodSorder) + "',");
                }
                if (model[i].GoodsNumber != null)
                {
                    strSql1.Append("GoodsNumber,");
                    strSql2.Append("'" + SqlValue(model[i].GoodsNumber) + "',");
                }
                if (model[i].ProduceDate != null)
                {
                    strSql1.Append("ProduceDate,");
                    strSql2.Append("'" + SqlValue(model[i].ProduceDate) + "',");
                }
                if (model[i].ValidDate != null)
                {
                    strSql1.Append("ValidDate,");
                    strSql2.Append("'" + SqlValue(model[i].ValidDate) + "',");
                }
                if (model[i].Serial != null)
                {
                    strSql1.Append("Serial,");
                    strSql2.Append("'" + SqlValue(model[i].Serial) + "',");
                }
                if (model[i].ColorID != null)
                {
                    strSql1.Append("ColorID,");
                    strSql2.Append("'" + SqlValue(model[i].ColorID) + "',");
                }
                if (model[i].ColorName != null)
                {
                    strSql1.Append("ColorName,");
                    strSql2.Append("'" + SqlValue(model[i].ColorName) + "',");
                }
                if (model[i].SizeID != null)
                {
                    strSql1.Append("SizeID,");
                    strSql2.Append("'" + SqlValue(model[i].SizeID) + "',");
                }
                if (model[i].SizeName != null)
                {
                    strSql1.Append("SizeName,");
                    strSql2.Append("'" + SqlValue(model[i].SizeName) + "',");
                }
                if (model[i].OrderID != null)
                {
                    strSql1.Append("OrderID,");
                    strSql2.Append("'" + SqlValue(model[i].OrderID) + "',");
                }
                if (model[i].Comment != null)
                {
                    strSql1.Append("Comment,");
                    strSql2.Append("'" + SqlValue(model[i].Comment) + "',");
                }
                

                // Trailing commas are trimmed as in the header insert. Each statement ends with ")
                // ;", so the rows run as separate statements within one string.
                strSql.Append("insert into Belrator_BillIndex_List(");
                strSql.Append(strSql1.ToString().Remove(strSql1.Length - 1));
                strSql.Append(")");
                strSql.Append(" values (");
                strSql.Append(strSql2.ToString().Remove(strSql2.Length - 1));
                strSql.Append(") ;");
            }
            return strSql.ToString();
        }
        #endregion


        /// <summary>
        /// 提交单据
        /// </summary>
        /// <param name="BillNumberID">单据编号</param>
        /// <param name="DbName">数据库名</param>
        /// <returns></returns>
        public bool SubmitBillSKD(string BillNumberID, string DbName)
        {
            // Only the bill number is passed to PR_BelratorBillIndex, run through IsRunProcedure.
            IDataParameter[] parameters ={
					new SqlParameter("@BillNumberID", BillNumberID)			};
            // Posting only goes ahead when PR_BelratorBillIndex reports success.
            if (SQLDBManger.getDbHelper(DbName).IsRunProcedure("PR_BelratorBillIndex", parameters) == true)
            {
                string Vchcode = string.Empty;
                // After that procedure succeeds, the vchcode is read only from a row in state 3,
                // and the first such row is used. With no such row, Vchcode stays empty and is
                // still passed to PR_BelratorDlyAccount.
                string sqlVchcode = @"select vchcode from Belrator_BillIndex where billnumberid='" + SqlValue(BillNumberID) + "' and (state=3  )";
                DataTable dtVchcode = SQLDBManger.getDbHelper(DbName).Query(sqlVchcode, 0).Tables[0];
                if (dtVchcode.Rows.Count > 0)
                {
                    Vchcode = dtVchcode.Rows[0]["vchcode"].ToString();
                }
                dtVchcode = new DataTable();
                // sql_table_billposting runs PR_BelratorDlyAccount with the vchcode and "0". Its
                // result table replaces the lookup table and decides the return value below.
                dtVchcode = SQLDBManger.getDbHelper(DbName).sql_table_billposting("PR_BelratorDlyAccount", Vchcode, "0");
                // Success means PR_BelratorDlyAccount returned at least one row. An empty result
                // counts as a failed submit.
                if (dtVchcode.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 提交审核检查资料表
        /// </summary>
        /// <param name="json">参数Json</param>
        /// <returns></returns>
        public int SubmitAuditCheckData(SubmitBillAudit json,string billtype)
        {
            // The incoming bill type is converted with Billtype.ConverToGraspBillID before it is
            // stored. json.AuditCheckData must be non-null. When it has no entries, nothing is
            // deleted and an empty list goes to ExecuteSqlTran.
            billtype = Billtype.ConverToGraspBillID(billtype, json.DbName);
            List<string> sqlList = new List<string>();
            if (json.AuditCheckData.Count > 0)
            {
                // Existing rows for this AuditCheckBillID are deleted first, so resubmitting
                // replaces the whole set instead of adding to it. The delete must stay ahead of
                // the inserts in the list, or it would remove them.
                sqlList.Add(string.Format("DELETE FROM Belrator_AuditCheckData where AuditCheckBillID='{0}';",
                    SqlValue(json.AuditCheckBillID)));
                for (int i = 0; i < json.AuditCheckData.Count; i++)
                {
                    // Each row gets DateTime.Now formatted as yyyy-MM-dd HH:mm:ss local time, read
                    // separately for every row. CheckQty is placed without quotes or SqlValue, so
                    // its ToString form becomes the SQL literal; for example, 3 writes 3.
                    string sql =string.Format(
                        @"INSERT INTO dbo.Belrator_AuditCheckData( AuditCheckBillID ,LoginID ,BillType ,BillID ,CreateTime ,PTypeID ,ColorID ,SizeID ,CheckQty ,Comment,DetailID)
                                            VALUES  ( '{0}','{1}','{2}','{3}','{4}','{5}','{6}' ,'{7}' ,{8} ,'{9}','{10}' );"
                        ,SqlValue(json.AuditCheckBillID),SqlValue(json.LoginID),SqlValue(billtype),SqlValue(json.BillNumberID),DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),SqlValue(json.AuditCheckData[i].PTypeID),SqlValue(json.AuditCheckData[i].ColorID),SqlValue(json.AuditCheckData[i].SizeID),json.AuditCheckData[i].CheckQty,SqlValue(json.AuditCheckData[i].Comment),SqlValue(json.AuditCheckData[i].DetailID));
                    sqlList.Add(sql);
                }
            }
            // Returns the helper's ExecuteSqlTran result unchanged.
            return SQLDBManger.getDbHelper(json.DbName).ExecuteSqlTran(sqlList);
        }
    }
}
