using DBUtility.PhoneInterface;
using Model.JsonClass;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 服装库存分布
    /// The edition returns three tables: the product rows, the product-by-store rows and the
    /// stores that hold stock. Each product row carries its store rows as KTypeList; the stores
    /// go out as KTypeNameList (the column heads of the phone's table).
    /// </summary>
    public class GetFZStockReport : ReportBLL
    {
        /// <summary>
        /// 服装库存分布（Tag: 0 全部商品，5 指定商品的下一级），按 CountNub 分页
        /// </summary>
        public List<Dictionary<string, object>> GetFZStockAreaReportList(string EditionName, string DbName, string LoginID, string STypeID_, string KTypeID_,
            string PTypeID_, string CountNub, int Tag)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable kdt = new DataTable();
            DataTable dts = new DataTable();
            DataTable dt = objInterface.GetFZStockAreaReportList(DbName, LoginID, STypeID_, KTypeID_, PTypeID_, Tag, ref kdt, ref dts);
            List<Dictionary<string, object>> list = ToReport(dt, WithChildren(GetPage(dt, CountNub), kdt, "KTypeList", "PTypeID_"), null);
            list[0]["KTypeNameList"] = dts;
            return list;
        }

        /// <summary>
        /// 服装库存分布明细（颜色尺码），不分页
        /// </summary>
        public List<Dictionary<string, object>> GetFZStockAreaDetailReportList(GetFZStockAreaDetailReportObject json, int Tag)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName));
            DataTable kdt = new DataTable();
            DataTable dts = new DataTable();
            DataTable dt = objInterface.GetFZStockAreaDetailReportList(json, Tag, ref kdt, ref dts);
            List<Dictionary<string, object>> list = ToReport(dt, WithChildren(dt, kdt, "KTypeList", "PTypeID_", "ColorID", "SizeID"), null);
            list[0]["KTypeNameList"] = dts;
            return list;
        }
    }
}
