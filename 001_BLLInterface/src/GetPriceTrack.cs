using DBUtility.PhoneInterface;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 价格跟踪
    /// </summary>
    public class GetPriceTrack : ReportBLL
    {
        /// <summary>
        /// 在线价格跟踪（商品对往来单位的历史价格），按 CountNub 分页
        /// </summary>
        public List<Dictionary<string, object>> GetPriceTrackOnLine(string DbName, string EditionName, string PTypeID_, string BTypeID_, string STypeID_, string CountNub)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable dt = objInterface.GetPriceTrackOnLine(DbName, PTypeID_, BTypeID_, STypeID_);
            // The edition returns every row, and the CountNub page is cut here.
            return ToReport(null, GetPage(dt, CountNub), null);
        }

        /// <summary>
        /// 门店价格跟踪
        /// </summary>
        public ResponseJson GetBranchPriceTrack(ReqJsonGetBranchPriceTrack json)
        {
            // Respond wraps the edition call, and the edition is found from json.DbName.
            return Respond(() => PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName)).GetBranchPriceTrack(json));
        }
    }
}
