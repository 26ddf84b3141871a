using DBUtility.PhoneInterface;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 库存状况、库存分布、应收应付报表
    /// Each method picks the edition class by EditionName (by the account set's EditionType where
    /// the request class has no EditionName, see ReportBLL.EditionOf), runs its report and pages
    /// it by CountNub unless the edition pages the rows itself.
    /// </summary>
    public class GetStockReport : ReportBLL
    {
        #region 库存状况报表
        /// <summary>
        /// 库存状况报表（Tag: 0 全部商品，5 指定商品的下一级）；请求不带页码，返回这一级的全部商品
        /// </summary>
        public List<Dictionary<string, object>> GetList(GetStockReportRootObject json, int Tag)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName));
            DataTable dt = objInterface.GetStockReport(json, Tag);
            // This report is not paged. The same table is the body and the source of the Sum
            // totals, so the totals cover every row returned.
            return ToReport(dt, dt, null);
        }

        /// <summary>
        /// 库存状况线性报表（不分页）
        /// </summary>
        public List<Dictionary<string, object>> GetLinearList(GetStockReportRootObject json)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName));
            DataTable dt = objInterface.GetLinearList(json);
            return ToReport(dt, dt, null);
        }
        #endregion

        #region 库存分布表
        /// <summary>
        /// 库存分布表
        /// </summary>
        public List<Dictionary<string, object>> GetStockAreaReport(string EditionName, string SortID, string KTypeID_, string PTypeID_, string STypeID_,
            string CountNub, string LoginID, string DbName, string CargoID, string ColorID, string SizeID)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable dt = objInterface.GetStockAreaReport(DbName, SortID, KTypeID_, PTypeID_, STypeID_, "1", LoginID, CargoID, ColorID, SizeID);
            return ToPagedReport(dt, CountNub);
        }
        #endregion

        #region 应收应付报表
        /// <summary>
        /// 应收应付报表（sType 作为往来单位权限标志传给版本类）
        /// </summary>
        public List<Dictionary<string, object>> GetBTypeAPTotalReport(string EditionName, string STypeID_, string BTypeID_, int Tag, string CountNub,
            string LoginID, string sType, string DbName, string isShowAPZero, string isShowARZero)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // CountNub is passed to the edition class and is also used here to page the rows it
            // returns.
            DataTable dt = objInterface.GetBTypeAPTotalReport(DbName, STypeID_, BTypeID_, Tag, CountNub, LoginID, sType, isShowAPZero, isShowARZero);
            return ToPagedReport(dt, CountNub);
        }

        /// <summary>
        /// 应收应付线性表
        /// </summary>
        public List<Dictionary<string, object>> GetBTypeAPTotalLinerReport(string EditionName, string STypeID_, string BTypeID_, int Tag, string CountNub,
            string LoginID, string DbName, string isShowAPZero, string isShowARZero)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable dt = objInterface.GetBTypeAPTotalLinerReport(DbName, STypeID_, BTypeID_, Tag, LoginID, "1", isShowAPZero, isShowARZero);
            return ToPagedReport(dt, CountNub);
        }

        /// <summary>
        /// 应收明细报表；StartList 为期初余额
        /// </summary>
        public List<Dictionary<string, object>> GetReceivableListfz(string EditionName, string STypeID_, string BeginDate, string EndDate, string BTypeID_, string CountNub, string DbName)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable dtTotal = new DataTable();
            // The edition fills or replaces dtTotal through ref. The opening-balance rows travel
            // next to the page, not inside BodyList.
            DataTable dt = objInterface.GetReceivableListfz(DbName, STypeID_, BeginDate, EndDate, BTypeID_, ref dtTotal);
            List<Dictionary<string, object>> list = ToPagedReport(dt, CountNub);
            // ToReport always returns a one-element list, so list[0] always exists.
            list[0]["StartList"] = dtTotal;
            return list;
        }

        /// <summary>
        /// 服装应付明细报表；StartList 为期初余额
        /// </summary>
        public List<Dictionary<string, object>> GetPayableListfz(string EditionName, string STypeID_, string BeginDate, string EndDate, string BTypeID_, string CountNub, string DbName)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable dtTotal = new DataTable();
            DataTable dt = objInterface.GetPayableListfz(DbName, STypeID_, BeginDate, EndDate, BTypeID_, ref dtTotal);
            // As in GetReceivableListfz, list[0] always exists and StartList holds the
            // opening-balance table.
            List<Dictionary<string, object>> list = ToPagedReport(dt, CountNub);
            list[0]["StartList"] = dtTotal;
            return list;
        }

        /// <summary>
        /// 往来单位应收应付明细（版本类按 CountNub 每页 50 行分页）
        /// </summary>
        public List<Dictionary<string, object>> GetBTypeARAPTotalDetailList(BTypeARAPTotalDetailList json)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName));
            DataTable dt = objInterface.GetBTypeARAPTotalDetailList(json);
            // No all table is passed, so the reply has no Sum keys and only BodyList with the
            // edition's own page.
            return ToReport(null, dt, null);
        }

        /// <summary>
        /// 门店往来应收应付汇总
        /// </summary>
        public ResponseJson GetBTypeAPARTotal(ReqJsonGetBTypeAPARTotal json)
        {
            // Failures, including the EditionOf lookup, come back as the message in the
            // ResponseJson instead of as an exception.
            return Respond(() => PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName)).GetBTypeAPARTotal(json));
        }
        #endregion

        #region 商品库存数量
        /// <summary>
        /// 商品库存数量（PTypeID_ 为逗号分隔的商品ID）
        /// </summary>
        public List<Dictionary<string, object>> GetPTypeStockQty(GetPTypeStockQty json)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName));
            // The edition writes PTypeID_ into "in (...)" and STypeID_ after "S.BranchID" as they are.
            json.PTypeID_ = "'" + (json.PTypeID_ ?? "").Replace("'", "''").Replace(",", "','") + "'";
            // "S1,S2" becomes " IN('S1','S2') ".
            json.STypeID_ = BranchCondition(json.STypeID_);
            DataTable dt = objInterface.GetPTypeStockQty(json);
            return ToReport(dt, dt, null);
        }

        /// <summary>
        /// 商品尺码颜色库存
        /// </summary>
        public List<Dictionary<string, object>> GetPTypeStockQtyDetail(GetPTypeStockQtyDetail json)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName));
            // This is the same branch condition as in GetPTypeStockQty. The product ID is passed
            // on unchanged.
            json.STypeID_ = BranchCondition(json.STypeID_);
            DataTable dt = objInterface.GetPTypeStockQtyDetail(json);
            return ToReport(dt, dt, null);
        }
        #endregion
    }
}
