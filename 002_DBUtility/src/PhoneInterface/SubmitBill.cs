/*
 * Runs bill-related database work for the phone interface against the database named by DbName:
 * reading stock and bill-index state, calling stored procedures to post, distribute and audit
 * bills, and inserting send-check bills. The class has no fields, so each method resolves its own
 * helper through SQLDBManger.getDbHelper and the calls can come in any order. Text values are
 * embedded in SQL strings through SqlText and quantities through SqlNumber, while procedure calls
 * pass SqlParameter arrays. Boolean results come straight from IsRunProcedure, from row counts or
 * from the ExecuteSqlTran count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace DBUtility.PhoneInterface
{
    public class SubmitBill
    {
        /// <summary>
        /// Doubles single quotes for values placed inside '...' literals, so a'b becomes a''b and
        /// the apostrophe stays part of the value; a null object becomes an empty string through
        /// Convert.ToString.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Renders a number for unquoted use in SQL with the invariant culture, so the string "3.5"
        /// parses as 3.5 and prints with a dot whatever the thread culture; null gives 0 and
        /// non-numeric text throws FormatException.
        /// </summary>
        private static string SqlNumber(object value)
        {
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 判断是否产生分段配送数据
        /// </summary>
        /// <param name="DbName">连接字符窜</param>
        /// <param name="stockid">产生分段配送数据的仓库</param>
        /// <returns></returns>
        public bool FzGetDaata(string DbName, string stockid)
        {
            string s = " select PdDate from StockPdState where KtypeId='" + SqlText(stockid) + "';";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(s).Tables[0];
            bool stauts = false;
            // Only the first row is examined; no row, or a PdDate that is NULL (DBNull prints as
            // an empty string), leaves the result false.
            if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() != "")
            {
                stauts = true;
            }
            return stauts;
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="vchcode"></param>
        /// <param name="newvchcode"></param>
        /// <returns></returns>
        public DataTable Posting(string DbName, string vchcode, string newvchcode)
        {
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_billposting("PR_BelratorDlyAccount", vchcode, newvchcode);
        }

        /// <summary>
        /// 分段配送过账
        /// </summary>
        /// <param name="stypeid">调出机构</param>
        /// <param name="oldvchcode">单据类型索引</param>
        /// <param name="yanshouid">操作人ID</param>
        /// <param name="etypeid">仓库</param>
        /// <param name="EditionName"></param>
        /// <param name="BillNumberID"></param>
        /// <returns></returns>
        public bool FZPosting(string DbName, string stypeid, string oldvchcode, string yanshouid, string etypeid, string EditionName, string BillNumberID)
        {

            // Editions whose name contains FZNet (ordinal, case-sensitive match) call the same
            // procedure with only the bill id; every other edition takes the branch below with
            // branch, voucher, operator and warehouse parameters. A null EditionName throws here
            // before any database call.
            if (EditionName.Contains("FZNet"))
            {
                IDataParameter[] pars2 = new IDataParameter[]{                    
                    new SqlParameter("@BillNumberID ",BillNumberID ),                                                            
                    };
                if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("PR_BelratorDistributionYS", pars2))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            IDataParameter[] pars = new IDataParameter[]{        
                    new SqlParameter("@Branchid",stypeid), 
                    new SqlParameter("@VchCode",oldvchcode), 
                    new SqlParameter("@ConditionStr",""), 
                    new SqlParameter("@Oprid",yanshouid),                     
                    new SqlParameter("@ErrorStr",""),
                    new SqlParameter("@etypeid",etypeid),
                    null,
                    };
            if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("PR_BelratorDistributionYS", pars))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 单据审核
        /// </summary>
        /// <param name="EditionName">版本信息</param>
        /// <param name="BillNumberID">单据ID</param>
        /// <param name="Billtype">单据类型</param>
        /// <returns></returns>
        public bool IsSubmitBill(string DbName, string BillNumberID, string Billtype, string EditionName)
        {
            // Built once and reused by each branch below, except the check types, which swap in
            // @BillID.
            IDataParameter[] pars = new IDataParameter[]{
                    new SqlParameter("@BillNumberID",BillNumberID)
                    };
            // Billtype is matched by exact, case-sensitive string comparison; StockCheck,
            // InstantStockCheck and CargoCheck all end up in PR_BelratorStockCheck.
            if (Billtype == "StockCheck")
            {
                if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("PR_BelratorStockCheck", pars))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (Billtype == "CusStockQty")
            {
                if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("PR_BelratorBillIndexCus", pars))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (Billtype == "PickBill" || Billtype == "CompletionBill")
            {
                // Pick and completion bills report success without touching the database.
                return true;
            }
            else if (Billtype == "SaleOrderCheck" || Billtype == "BuyOrderCheck" || Billtype == "SaleCheck" || Billtype == "SaleBackCheck" || Billtype == "BuyCheck" || Billtype == "BuyBackCheck" || Billtype == "SameMoveCheck" || Billtype == "DistinctMoveCheck" || Billtype == "JoinPickCheck" || Billtype == "JoinOrderCheck" || Billtype == "SendOrderCheck" || Billtype == "SamePickCheck" || Billtype == "RetailCheck")
            {
                // PR_belratorBillCheck takes the id as @BillID, not @BillNumberID.
                pars[0] = new SqlParameter("@BillID", BillNumberID);
                if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("PR_belratorBillCheck", pars))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (Billtype == "InstantStockCheck" || Billtype == "CargoCheck")
            {
                if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("PR_BelratorStockCheck", pars))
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
                // Any Billtype not matched above, including null or unknown names, goes through
                // PR_BelratorBillIndex.
                if (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("PR_BelratorBillIndex", pars))
                {
                    try
                    {
                        // After the bill index procedure succeeds, purchase, sale and retail types
                        // also run PR_Belrator_GoodsVirtual; any exception from that step is
                        // swallowed, so Billtype Sale with a failing virtual-goods run still
                        // returns true.
                        if (Billtype == "Buy" || Billtype == "BuyBuyOrder" || Billtype == "SaleOrder" || Billtype == "BuyBack"
                            || Billtype == "Sale" || Billtype == "SaleBack" || Billtype == "SaleBackChange" || Billtype == "Retail")
                        {
                            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_run("PR_Belrator_GoodsVirtual");
                        }
                    }
                    catch
                    {
                    }
                    return true;
                }
                // Reached when PR_BelratorBillIndex reports failure; the virtual-goods step is
                // then skipped.
                return false;
            }

        }
        /// <summary>
        /// 获取单据vchcode
        /// </summary>
        /// <param name="billnumberid"></param>
        /// <returns></returns>
        public string GerVchcodeById(string DbName, string billnumberid)
        {
            string vchcode = string.Empty;
            // Only rows with state 3 qualify; if several match, the first row returned supplies
            // the code, and no match yields string.Empty.
            string sql = @"select vchcode from Belrator_BillIndex where billnumberid='" + SqlText(billnumberid) + @"' and (state=3  )";
            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql, 0).Tables[0];
            if (dt.Rows.Count > 0)
            {
                vchcode = dt.Rows[0]["vchcode"].ToString();
            }
            return vchcode;
        }


        public bool InsertSendCheckBill(Model.JsonClass.ReqJsonSubmitSendBillCheck json)
        {
            // CheckDate is always today's local date as yyyy-MM-dd, independent of
            // json.BillIndex.BillDate.
            string myDate = DateTime.Now.ToString("yyyy-MM-dd");
            List<string> sqlList = new List<string>();
            sqlList.Add(@"INSERT INTO dbo.Belrator_SendCheckBillIndex (BillID,BillType,SourceBillType,SourceBillID,BillDate,CheckMode,CheckUserID,CheckDate,Comment)
                    VALUES ('" + SqlText(json.BillIndex.BillID) + @"','" + SqlText(json.BillIndex.BillType) + @"','" + SqlText(json.BillIndex.SourceBillType) + @"','" + SqlText(json.BillIndex.SourceBillID) + @"','" + SqlText(json.BillIndex.BillDate) + @"',
                                        '" + SqlText(json.BillIndex.CheckMode) + @"','" + SqlText(json.BillIndex.CheckUserID) + @"','" + myDate + @"','" + SqlText(json.BillIndex.Comment) + @"')");
            // Each body row repeats the header BillID; an empty BillBody leaves only the header
            // insert in the list.
            foreach (var item in json.BillBody)
            {
                // Quantities go in unquoted via SqlNumber, so SourceQty "2.50" becomes 2.50, while
                // ids, units, sizes and comments stay quoted text.
                sqlList.Add(@"INSERT INTO dbo.Belrator_SendCheckBillBody (BillID,SourceDlyOrder,PTypeID,UnitID,UnitNum,SourceQty,CheckQty,Comment,ColorID,SizeID)
                                        VALUES  ('" + SqlText(json.BillIndex.BillID) + @"','" + SqlText(item.SourceDlyOrder) + @"','" + SqlText(item.PTypeID) + @"','" + SqlText(item.UnitID) + @"','" + SqlText(item.UnitNum) + @"',
                                            " + SqlNumber(item.SourceQty) + @"," + SqlNumber(item.CheckQty) + @",'" + SqlText(item.Comment) + @"','" + SqlText(item.ColorID) + @"','" + SqlText(item.SizeID) + @"')");
            }
            // The whole list goes to ExecuteSqlTran in one call on the helper for json.DbName; any
            // count above zero counts as success.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName).ExecuteSqlTran(sqlList) > 0;
        }
    }
}
