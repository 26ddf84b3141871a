using DBUtility.PhoneInterface;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 经营历程（单据查询）
    /// </summary>
    public class GetBusinessInReport : ReportBLL
    {
        /// <summary>
        /// 经营历程列表，按 CountNub 分页
        /// </summary>
        public List<Dictionary<string, object>> GetList(string EditionName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_,
            string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate,
            string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string CountNub, string LoginID, string PTypeID_, string DbName)
        {
            // Every filter is passed to the edition unchanged. The edition returns all matching
            // rows, and ToPagedReport then cuts the CountNub page from them.
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable dt = objInterface.GetBusinessInReport(DbName, SortID, STypeID_, IsBusiness, BTypeID_, ETypeID_, ETypeID2_, KTypeID_, DTypeID_, BillCode,
                BillType, Comment, BeginDate, EndDate, JHBeginDate, JHEndDate, ZT, DJTQ, LoginID, PTypeID_);
            return ToPagedReport(dt, CountNub);
        }
    }
}
