using DBUtility.PhoneInterface;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL.Interface
{
    /// <summary>
    /// 费用报表
    /// The expense accounts are the AType branch 0000400003 (the one the editions copy to the
    /// phone as FeiYong). The edition's account detail list (GetATypeTotalDetailList) gives the
    /// postings of the period; this report adds them up per expense account, keeps only the
    /// given employees' bills when ETypeID_ is set, and pages the accounts by CountNub.
    /// </summary>
    public class GetCostReport : ReportBLL
    {
        /// <summary>
        /// 费用类科目
        /// </summary>
        public const string CostATypeID = "0000400003";

        /// <summary>
        /// 费用报表：每个费用科目一行（ATypeID_, ATypeName, Total），SumTotal 为全部合计
        /// </summary>
        public List<Dictionary<string, object>> GetList(string DbName, string EditionName, string STypeID_, string BeginDate, string EndDate,
            string ETypeID_, string ATypeID_, string CountNub, string LoginID)
        {
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            string ATypeID = string.IsNullOrEmpty(ATypeID_) ? CostATypeID : ATypeID_;
            DataTable dtstart = new DataTable();
            DataTable dt = objInterface.GetATypeTotalDetailList(DbName, BeginDate, EndDate, STypeID_, ATypeID, LoginID, ref dtstart);

            string[] ETypeIDs = string.IsNullOrEmpty(ETypeID_) ? new string[0] : ETypeID_.Split(',');
            DataTable sum = new DataTable();
            sum.Columns.Add("ATypeID_", typeof(string));
            sum.Columns.Add("ATypeName", typeof(string));
            sum.Columns.Add("Total", typeof(decimal));
            foreach (DataRow dr in dt.Rows)
            {
                if (ETypeIDs.Length > 0 && !ETypeIDs.Contains(dr["EtypeID"].ToString().Trim()))
                {
                    continue;
                }
                string id = dr["AtypeID"].ToString().Trim();
                DataRow row = sum.Rows.Cast<DataRow>().FirstOrDefault(r => (string)r["ATypeID_"] == id);
                if (row == null)
                {
                    row = sum.Rows.Add(id, dr["AfullName"].ToString().Trim(), 0m);
                }
                if (dr["Total"] != DBNull.Value)
                {
                    row["Total"] = (decimal)row["Total"] + Convert.ToDecimal(dr["Total"], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return ToReport(sum, GetPage(sum, CountNub), null);
        }
    }
}
