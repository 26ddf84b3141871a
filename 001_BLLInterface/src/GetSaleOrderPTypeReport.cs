using DBUtility.PhoneInterface;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 销售订单商品统计（汇总、明细）；合计取版本类给出的合计表
    /// </summary>
    public class GetSaleOrderPTypeReport : ReportBLL
    {
        /// <summary>
        /// 销售订单商品汇总，按 CountNub 分页
        /// </summary>
        public List<Dictionary<string, object>> GetSaleOrderPTypeSumReportList(string EditionName, string DbName, string LoginID, string BeginDate, string EndDate,
            string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int Tag)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable SumDt = new DataTable();
            // CountNub is an int here. It goes to the edition and is also used for the page cut
            // below.
            DataTable dt = objInterface.GetSaleOrderPTypeSumReport(DbName, LoginID, BeginDate, EndDate, JHBeginDate, JHEndDate, STypeID_, KTypeID_, BTypeID_,
                ETypeID_, PTypeID_, CountNub, NotZreo, Tag, ref SumDt);
            // Totals come from SumDt filled by the edition, not from the rows on this page.
            return ToReport(dt, GetPage(dt, CountNub.ToString()), SumDt);
        }

        /// <summary>
        /// 销售订单商品明细，按 CountNub 分页
        /// </summary>
        public List<Dictionary<string, object>> GetSaleOrderPTypeDetailReportList(string EditionName, string DbName, string LoginID, string BeginDate, string EndDate,
            string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int Tag)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable SumDt = new DataTable();
            DataTable dt = objInterface.GetSaleOrderPTypeDetailReport(DbName, LoginID, BeginDate, EndDate, JHBeginDate, JHEndDate, STypeID_, KTypeID_, BTypeID_,
                ETypeID_, PTypeID_, CountNub, NotZreo, Tag, ref SumDt);
            // As in the summary, the page is cut from the returned rows, and SumDt supplies the
            // totals.
            return ToReport(dt, GetPage(dt, CountNub.ToString()), SumDt);
        }
    }
}
