using DBUtility.PhoneInterface;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 库存状况明细报表（颜色尺码）
    /// </summary>
    public class GetStockMXReport : ReportBLL
    {
        /// <summary>
        /// 库存状况明细报表；Tag 0 全部商品，5 指定商品的下一级
        /// </summary>
        public List<Dictionary<string, object>> GetList(string EditionName, string DbName, string KTypeID_, string PTypeID_, string ColorID, string SizeID,
            int Tag, string CountNub, string LoginID, string PNum, string KNum, int NotZreo, string STypeID_)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable dt = objInterface.GetStockMXReport(DbName, KTypeID_, PTypeID_, ColorID, SizeID, Tag, LoginID, PNum, KNum, NotZreo, STypeID_);
            // CountNub must be a page number. int.Parse in GetPage throws on any other text, and
            // that exception reaches the caller.
            return ToPagedReport(dt, CountNub);
        }
    }
}
