using DBUtility.PhoneInterface;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 销售排行
    /// </summary>
    public class GetSaleInfo : ReportBLL
    {
        /// <summary>
        /// 销售排行榜（全部行，带合计）
        /// </summary>
        public List<Dictionary<string, object>> GetSaleTopDataLists(GetSaleTopDataListRootObject json)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName));
            DataTable dt = objInterface.SalesRanking(json);
            // dt serves as both source and page, so every row comes back in one response.
            return ToReport(dt, dt, null);
        }

        /// <summary>
        /// 销售毛利排行（版本类分页）
        /// </summary>
        public ResponseJson GetSaleProfitRanking(ReqJsonGetSaleProfitRanking json)
        {
            // Respond wraps the edition call, and any paging is left to the edition.
            return Respond(() => PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName)).GetSaleProfitRanking(json));
        }

        /// <summary>
        /// 单品颜色尺码销售排行（版本类分页）
        /// </summary>
        public ResponseJson GetOnePTypeColorSizeSaleRanking(ReqJsonGetOnePTypeColorSizeSaleRanking json)
        {
            // As with profit ranking, the edition is found from json.DbName and Respond wraps its
            // answer.
            return Respond(() => PhoneInterfaceManger.getPhoneInterfaceVersion(EditionOf(json.DbName)).GetOnePTypeColorSizeSaleRanking(json));
        }
    }
}
