/*
 * Declares the abstract base that implements IPhoneInterface by leaving all three operations
 * abstract, so partial classes such as FZNetII66 supply the actual SQL for one offline-data fill
 * and two sales-detail reports.
 */
using System.Data;
namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 数据库基类0
    /// </summary>
    public abstract partial class BasePhoneInterface : IPhoneInterface
    {
        /// <summary>
        /// Implementations return false when a step fails and true when the whole fill completes.
        /// </summary>
        public abstract bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName);

        public abstract DataTable GetFZSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId,string PNum, string BNum, string ENum);

        public abstract DataTable GetFZSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId,string PNum, string BNum, string ENum);
    }
}
