using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Interface
{
    /// <summary>
    /// 服装盘点准备
    /// Writes the stock-take date of a warehouse into StockPdState, the row that
    /// DBUtility.PhoneInterface.SubmitBill.FzGetDaata reads: a warehouse with a non-empty PdDate
    /// is being counted. An empty Time clears the state.
    /// </summary>
    public class GetStockPDState
    {
        /// <summary>
        /// 设置仓库的盘点准备时间；Success "1" 成功，"0" 失败
        /// </summary>
        public List<ReturnList> StockPDState(string DbName, string EditionName, string KTypeID_, string Time)
        {
            string ReslutSuccess = "0";
            List<ReturnList> rlist = new List<ReturnList>();
            try
            {
                string strSql = @" if exists(select 1 from StockPdState where KtypeId=@KtypeId)
                                        update StockPdState set PdDate=@PdDate where KtypeId=@KtypeId
                                   else
                                        insert into StockPdState(KtypeId,PdDate) values(@KtypeId,@PdDate) ";
                SqlParameter[] parameter = {
                    new SqlParameter("@KtypeId", SqlDbType.VarChar) { Value = KTypeID_ ?? "" },
                    new SqlParameter("@PdDate", SqlDbType.VarChar) { Value = Time ?? "" }
                };
                ReslutSuccess = (DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql, parameter) > 0) ? "1" : "0";
                rlist.Add(new ReturnList() { Success = ReslutSuccess, MsgType = "", Detail = "" });
            }
            catch (Exception ex)
            {
                rlist.Add(new ReturnList() { Success = ReslutSuccess, MsgType = ex.Message, Detail = ex.Message });
            }
            return rlist;
        }
    }
}
