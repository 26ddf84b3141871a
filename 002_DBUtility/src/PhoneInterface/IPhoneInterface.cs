/*
 * Declares the three operations callers use: a bool-returning offline-data fill into SQLite and
 * two DataTable sales-detail reports that share one parameter list of ids, a date range, a user
 * and permission flags.
 */
using System.Data;

namespace DBUtility.PhoneInterface
{
    public interface IPhoneInterface
    {
        /// <summary>
        /// Returns true only when every step of the fill succeeds.
        /// </summary>
        bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName);
        ///fz 销售明细 单品查询
        DataTable GetFZSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_,string UserId,string PNum,string BNum,string ENum);
        ///fz 销售明细 单品查询
        DataTable GetFZSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_,string UserId,string PNum,string BNum,string ENum);
    }
}
