using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility
{
    /// <summary>
    /// 手机单据类型(Sale、Buy ...)与管家婆单据类型(vchtype)的对照
    /// </summary>
    public class Billtype
    {
        // 同服务器工具写入 Belrator_BillNameGrasp 的对照：分销版(FZNet)
        private static readonly Dictionary<string, string> fzNetTypes = new Dictionary<string, string>
        {
            { "34", "Buy" }, { "230", "SendDifference" }, { "223", "JoinBackOrder" }, { "234", "JoinPickBack" }, { "9", "LoseBill" },
            { "14", "OverFlowBill" }, { "6", "BuyBack" }, { "11", "Sale" }, { "45", "SaleBack" }, { "222", "JoinPick" },
            { "7", "BuyOrder" }, { "8", "SaleOrder" }, { "17", "SameMove" }, { "4", "CollectionBill" }, { "35", "CashBill" },
            { "24", "SaleBackChange" }, { "211", "SendOrder" }, { "12", "Retail" }, { "226", "SamePick" }, { "221", "JoinOrder" },
            { "36", "MoneyBill" }, { "100", "ShopRetail" }, { "66", "PayBill" }, { "225", "DistinctPick" }, { "235", "DistinctSendCheck" },
            { "236", "SameSendCheck" }, { "132", "BuyBackNotice" }, { "134", "SaleBackNotice" }, { "131", "BuyNotice" }, { "133", "SaleNotice" },
            { "125", "Voucher" }, { "84", "FixedAssetsBuy" }, { "85", "FixedAssetsSell" }
        };

        // 标准版
        private static readonly Dictionary<string, string> standardTypes = new Dictionary<string, string>
        {
            { "34", "Buy" }, { "230", "SendDifference" }, { "212", "DistinctPick" }, { "218", "SamePick" }, { "6", "BuyBack" },
            { "223", "JoinBackOrder" }, { "234", "JoinPickBack" }, { "9", "LoseBill" }, { "14", "OverFlowBill" }, { "11", "Sale" },
            { "45", "SaleBack" }, { "7", "BuyOrder" }, { "8", "SaleOrder" }, { "17", "SameMove" }, { "4", "CollectionBill" },
            { "35", "CashBill" }, { "24", "SaleBackChange" }, { "211", "SendOrder" }, { "12", "Retail" }, { "36", "MoneyBill" },
            { "100", "ShopRetail" }, { "66", "PayBill" }, { "221", "JoinOrder" }, { "222", "JoinPick" }, { "125", "Voucher" },
            { "84", "FixedAssetsBuy" }, { "85", "FixedAssetsSell" }
        };

        /// <summary>
        /// 手机单据类型转为该账套的管家婆单据类型(Belrator_BillNameGrasp)；没有对照时为""
        /// </summary>
        public static string ConverToGraspBillID(string billType, string DbName)
        {
            // Only the first matching row is used. A null billType is sent as an empty string.
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query("select BillTypeID from Belrator_BillNameGrasp where BillType=@BillType",
                new SqlParameter("@BillType", SqlDbType.VarChar) { Value = (object)billType ?? "" }).Tables[0];
            // No row gives "", the same result callers get for an unknown type.
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// 管家婆单据类型转为手机单据类型；没有对照时为""
        /// </summary>
        public static string GetBillType(string EditionName, string billTypeID)
        {
            // Any edition name containing "fznet", in any case, uses the FZNet table, and a null
            // EditionName throws. The two tables differ: DistinctPick is 225 in FZNet but 212 in
            // the standard table.
            Dictionary<string, string> types = EditionName.ToLower().Contains("fznet") ? fzNetTypes : standardTypes;
            string billType;
            // The code is trimmed first, so " 11 " maps to Sale. Null or unknown codes give "".
            return types.TryGetValue((billTypeID ?? "").Trim(), out billType) ? billType : "";
        }

        /// <summary>
        /// 原 BillTypeName(管家婆单据名称)移到 BillChineseTypeName，BillTypeName 改为由 BillTypeID 得到的手机单据类型
        /// </summary>
        public static DataTable GetBillTypeName(string EditionName, DataTable dt)
        {
            // Both columns are added if missing, so a table without BillTypeName ends up with
            // DBNull in BillChineseTypeName.
            if (!dt.Columns.Contains("BillChineseTypeName"))
            {
                dt.Columns.Add("BillChineseTypeName", typeof(string));
            }
            if (!dt.Columns.Contains("BillTypeName"))
            {
                dt.Columns.Add("BillTypeName", typeof(string));
            }
            // Columns filled from a query can be read-only, and the assignment below would then
            // throw.
            dt.Columns["BillTypeName"].ReadOnly = false;
            foreach (DataRow row in dt.Rows)
            {
                // The copy must come before the overwrite. Calling this twice moves the already
                // converted names into BillChineseTypeName. Every row needs a BillTypeID column.
                row["BillChineseTypeName"] = row["BillTypeName"];
                row["BillTypeName"] = GetBillType(EditionName, row["BillTypeID"].ToString());
            }
            // The same table is changed in place and returned.
            return dt;
        }
    }
}
