using DBUtility.PhoneInterface;
using Model.JsonClass;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 销售明细、要货进度、商品历史销售报表
    /// </summary>
    public class GetSaleDetailReport : ReportBLL
    {
        /// <summary>
        /// 销售明细报表
        /// </summary>
        public List<Dictionary<string, object>> GetList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_,
            string PTypeID_, string ETypeID, string BTypeID_, string CountNub, string UserId, string PNum, string BNum, string ENum, string DbName, int NotZreo, string DTypeID_)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Only this variant passes NotZreo and DTypeID_. Paging happens after the edition
            // returns the full table.
            DataTable dt = objInterface.GetSaleDetailReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID, BTypeID_, UserId, PNum, BNum, ENum, NotZreo, DTypeID_);
            return ToPagedReport(dt, CountNub);
        }

        /// <summary>
        /// 销售明细线性报表
        /// </summary>
        public List<Dictionary<string, object>> GetlxList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_,
            string PTypeID_, string ETypeID, string BTypeID_, string CountNub, string UserId, string PNum, string BNum, string DbName)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // The linear variant passes a fixed "1" as its last argument and no ENum. It has no
            // NotZreo either.
            DataTable dt = objInterface.GetSaleDetaillxReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID, BTypeID_, UserId, PNum, BNum, "1");
            return ToPagedReport(dt, CountNub);
        }

        /// <summary>
        /// 服装销售明细报表
        /// </summary>
        public List<Dictionary<string, object>> GetFZSaleDetailReport(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_,
            string PTypeID_, string ETypeID, string BTypeID_, string CountNub, string UserId, string PNum, string BNum, string ENum, string DbName)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // The clothing variants pass ENum but neither NotZreo nor DTypeID_.
            DataTable dt = objInterface.GetFZSaleDetailReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID, BTypeID_, UserId, PNum, BNum, ENum);
            return ToPagedReport(dt, CountNub);
        }

        /// <summary>
        /// 服装销售明细线性报表
        /// </summary>
        public List<Dictionary<string, object>> GetFZlxList(string EditionName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_,
            string PTypeID_, string ETypeID, string BTypeID_, string CountNub, string UserId, string PNum, string BNum, string ENum, string DbName)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable dt = objInterface.GetFZSaleDetaillxReport(DbName, SortID, STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID, BTypeID_, UserId, PNum, BNum, ENum);
            return ToPagedReport(dt, CountNub);
        }

        /// <summary>
        /// 服装要货进度查询
        /// </summary>
        public List<Dictionary<string, object>> GetFZFZGetBillCourse(string EditionName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode,
            string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string CountNub, string LoginID, string StypeID_, string DbName)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // CountNub is not passed to the edition, so the whole result is fetched and paged
            // here.
            DataTable dt = objInterface.GetFZFZGetBillCourse(DbName, BeginDate, EndDate, State, EtypeID_, BillCode, KtypeID_, KtypeID2_, PtypeID_, SaveBeginDate, SaveEnddate, LoginID, StypeID_);
            return ToPagedReport(dt, CountNub);
        }

        /// <summary>
        /// 服装要货进度明细
        /// </summary>
        public List<Dictionary<string, object>> GetFZFZGetBillCourseDetail(string EditionName, string Vchcode, string CountNub, string DbName)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // The detail is selected by Vchcode alone. Other filters from the list query are not
            // applied.
            DataTable dt = objInterface.GetFZFZGetBillCourseDetail(DbName, Vchcode);
            return ToPagedReport(dt, CountNub);
        }

        /// <summary>
        /// 商品历史销售（版本类按 CountNub 每页 50 行分页，合计另查）
        /// </summary>
        public List<Dictionary<string, object>> GetPTypeHistorySaleReport(GetPTypeHistorySaleReport json)
        {
            // The edition comes from json.DbName through EditionOf.
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName));
            // The FZNet editions write STypeID_ after "A.BranchID" as it is; the others take the
            // plain ID list.
            if (objInterface.GetType().Name.StartsWith("FZNet"))
            {
                // json is changed in place, so the caller's object holds the converted condition
                // after this call.
                json.STypeID_ = BranchCondition(json.STypeID_);
            }
            // The edition fills sumdt with the totals through ref.
            DataTable sumdt = new DataTable();
            DataTable dt = objInterface.PTypeHistorySaleReportData(json, ref sumdt);
            // dt is passed to ToReport without GetPage here, because paging by CountNub is left to
            // the edition.
            return ToReport(null, dt, sumdt);
        }
    }
}
