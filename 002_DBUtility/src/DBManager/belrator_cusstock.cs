using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 手机修改单据：清除被修改的原单据(订单或草稿)
    /// </summary>
    public class belrator_cusstock
    {
        /// <summary>
        /// 清除原单据：进货/销售订单删 DlyNdxOrder、BakDlyOrder，其他单据删草稿 DlyNdx(draft='1')、BakDly
        /// </summary>
        /// <param name="BillType">单据类型</param>
        /// <param name="OrderCode">原单据vchcode</param>
        /// <param name="BillNumberID">新单据编号</param>
        public void ClearBill(string DbName, string BillType, string OrderCode, string BillNumberID)
        {
            string sql;
            if (BillType == "BuyOrder" || BillType == "SaleOrder")
            {
                // Orders have no draft flag here, so both order tables are cleared without a
                // status check.
                sql = "delete from BakDlyOrder where vchcode=@Vchcode; delete from DlyNdxOrder where vchcode=@Vchcode;";
            }
            else
            {
                // Detail rows are deleted before the header because the exists check reads DlyNdx.
                // They go only while that header is still a draft (draft='1').
                sql = "delete from BakDly where vchcode=@Vchcode and exists(select 1 from DlyNdx where vchcode=@Vchcode and draft='1');"
                    + " delete from DlyNdx where vchcode=@Vchcode and draft='1';";
            }
            SQLDBManger.getDbHelper(DbName).ExecuteSql(sql, new SqlParameter("@Vchcode", SqlDbType.VarChar) { Value = (object)OrderCode ?? "" });
        }
    }
}
