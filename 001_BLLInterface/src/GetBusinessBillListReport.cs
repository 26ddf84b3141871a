using DBUtility.PhoneInterface;
using Model.JsonClass;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 单据列表、采购统计
    /// </summary>
    public class GetBusinessBillListReport : ReportBLL
    {
        /// <summary>
        /// 单据明细列表，按 CountNub 分页
        /// </summary>
        public List<Dictionary<string, object>> GetList(string EditionName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID, string CountNub, string DbName)
        {
            // The edition class comes from EditionName, while DbName only picks the database
            // inside the edition call.
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // As in GetBusinessBillReport: the bill type is mapped to the ERP's own type code,
            // and kept as it is when there is no mapping.
            string IsGrasp = DBUtility.Billtype.ConverToGraspBillID(BillTypeID, DbName);//拉手那边的类型
            if (IsGrasp.ToString().Trim() == "")
            {
                IsGrasp = BillTypeID;
            }
            // The edition receives the mapped type code, not BillTypeID, whenever a mapping
            // exists.
            DataTable dt = objInterface.GetBusinessBillListReport(DbName, SortID, UsedType, IsBusiness, IsGrasp, BillNumberID);
            return ToPagedReport(dt, CountNub);
        }

        /// <summary>
        /// 采购统计-供应商，按 CountNub 分页
        /// </summary>
        public List<Dictionary<string, object>> GetProcurementSupplierStat(string EditionName, string DbName, string STypeID_, string BeginDate, string EndDate,
            string KTypeID_, string PTypeID_, string ETypeID_, string BTypeID_, string DTypeID_, int Tag, string CountNub, string LoginID)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable dt = objInterface.GetProcurementSupplierStat(DbName, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID_, BTypeID_, DTypeID_, Tag, LoginID);
            return ToPagedReport(dt, CountNub);
        }

        /// <summary>
        /// 采购统计-商品（版本类分页并给出合计）
        /// </summary>
        public List<Dictionary<string, object>> GetProcurementGoodsStat(GetProcurementGoodsStatObject json)
        {
            // JSON entry points look the edition up from DbName through EditionOf, not from a
            // passed edition name.
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName));
            // The totals start at "0". If the edition leaves the ref values untouched, the
            // response carries "0".
            string SumQty = "0", SumTotal = "0";
            DataTable dt = objInterface.GetProcurementGoodsStat(json, ref SumQty, ref SumTotal);
            return Sums(dt, SumQty, SumTotal);
        }

        /// <summary>
        /// 采购统计-明细（版本类分页并给出合计）
        /// </summary>
        public List<Dictionary<string, object>> GetProcurementDetailStat(GetProcurementDetailObject json)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName));
            string SumQty = "0", SumTotal = "0";
            DataTable dt = objInterface.GetProcurementDetailStat(json, ref SumQty, ref SumTotal);
            return Sums(dt, SumQty, SumTotal);
        }

        /// <summary>
        /// Totals go into the first dictionary only. list[0] is indexed without a check, so
        /// ToReport must always return at least one entry.
        /// </summary>
        private List<Dictionary<string, object>> Sums(DataTable dt, string SumQty, string SumTotal)
        {
            List<Dictionary<string, object>> list = ToReport(null, dt, null);
            list[0]["SumQty"] = SumQty;
            list[0]["SumTotal"] = SumTotal;
            return list;
        }
    }
}
