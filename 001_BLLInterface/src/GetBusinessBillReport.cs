/*
 * Builds a list of business bill report items from a version-specific query. It then adds each
 * bill's attached image as Base64 and, when the card lookup returns a row, the VIP card holder's
 * details. GetList picks the interface for the edition and resolves the bill type ID. It runs the
 * query and ensures every optional column exists. It then maps each row into a nested
 * BusinessBillReport object, doing one card lookup per row. Values are carried as trimmed strings,
 * so callers get text rather than typed numbers or dates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL.Interface
{
    public class GetBusinessBillReport
    {

        /// <summary>
        /// Returns one BusinessBillReport per row of the query result, in row order; an empty
        /// result gives an empty list. EditionName selects both the phone interface implementation
        /// and the bill type name mapping, and DbName is passed to every lookup.
        /// </summary>
        public List<BusinessBillReport> GetList(string EditionName, string sortid, string IsBusiness, string BillTypeID, string BillNumberID, string DbName)
        {
            // The same interface object serves both the bill query and the per-row VIP card lookup
            // further down.
            DBUtility.PhoneInterface.BasePhoneInterface objPhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            List<BusinessBillReport> List = new List<BusinessBillReport>();
            DataTable dt = new DataTable();
            dt = null;
            // A blank or whitespace-only conversion result falls back to the caller's BillTypeID
            // unchanged, so the query always receives a non-empty type ID when one was passed in.
            string IsGrasp = DBUtility.Billtype.ConverToGraspBillID(BillTypeID, DbName);//拉手那边的类型
            if (IsGrasp.ToString().Trim() == "")
            {
                IsGrasp = BillTypeID;
            }
            // The query result is copied before GetBillTypeName receives it. The loop reads
            // BTypeName, ETypeName, DTypeName, KTypeName, Commnet, BillCode, BillDate, SumQty,
            // SumTotal, FreeTotal, BillTotal, ReTotal and BillTypeName, and none of these are
            // added below. The table returned here must already hold them, or the DataRow indexer
            // throws ArgumentException.
            dt = DBUtility.Billtype.GetBillTypeName(EditionName, objPhoneInterface.GetBusinessBillReport(DbName, sortid, IsBusiness, (IsGrasp), BillNumberID).Copy());

            // Each optional column is added as an empty string column only when absent, so the row
            // reads below never fail on a missing column. Cells in added columns are DBNull, whose
            // ToString() is "", so the matching properties come out as empty strings.
            if (!dt.Columns.Contains("VipCardID")) dt.Columns.Add("VipCardID", typeof(string));
            if (!dt.Columns.Contains("CardNo")) dt.Columns.Add("CardNo", typeof(string));
            if (!dt.Columns.Contains("isUsed")) dt.Columns.Add("isUsed", typeof(string));//是否作废
            if (!dt.Columns.Contains("CheckName")) dt.Columns.Add("CheckName", typeof(string));
            if (!dt.Columns.Contains("CheckID")) dt.Columns.Add("CheckID", typeof(string));

            if (!dt.Columns.Contains("ToDate")) dt.Columns.Add("ToDate", typeof(string));
            if (!dt.Columns.Contains("STypeName")) dt.Columns.Add("STypeName", typeof(string));
            if (!dt.Columns.Contains("ToDate")) dt.Columns.Add("ToDate", typeof(string));
            if (!dt.Columns.Contains("BillType")) dt.Columns.Add("BillType", typeof(string));
            if (!dt.Columns.Contains("BillID")) dt.Columns.Add("BillID", typeof(string));
            if (!dt.Columns.Contains("STypeID")) dt.Columns.Add("STypeID", typeof(string));
            if (!dt.Columns.Contains("kTypeID2_")) dt.Columns.Add("kTypeID2_", typeof(string));
            if (!dt.Columns.Contains("KTypeName2")) dt.Columns.Add("KTypeName2", typeof(string));
            if (!dt.Columns.Contains("Preferential")) dt.Columns.Add("Preferential", typeof(string));
            if (!dt.Columns.Contains("atyeptotal")) dt.Columns.Add("atyeptotal", typeof(string));
            if (!dt.Columns.Contains("FullName")) dt.Columns.Add("FullName", typeof(string));
            if (!dt.Columns.Contains("UserCode")) dt.Columns.Add("UserCode", typeof(string));//操作员编号 
            if (!dt.Columns.Contains("AtypeID")) dt.Columns.Add("AtypeID", typeof(string));//结算账户编号
            if (!dt.Columns.Contains("bTypeID_")) dt.Columns.Add("bTypeID_", typeof(string));
            if (!dt.Columns.Contains("eTypeID_")) dt.Columns.Add("eTypeID_", typeof(string));
            if (!dt.Columns.Contains("kTypeID_")) dt.Columns.Add("kTypeID_", typeof(string));
            if (!dt.Columns.Contains("dTypeID_")) dt.Columns.Add("dTypeID_", typeof(string));
            if (!dt.Columns.Contains("distotal")) dt.Columns.Add("distotal", typeof(string));
            if (!dt.Columns.Contains("PayMoneyAccount")) dt.Columns.Add("PayMoneyAccount", typeof(string));
            if (!dt.Columns.Contains("PStandard")) dt.Columns.Add("PStandard", typeof(string));

            if (!dt.Columns.Contains("PType")) dt.Columns.Add("PType", typeof(string));
            if (!dt.Columns.Contains("eTypeID_")) dt.Columns.Add("eTypeID_", typeof(string));//职员编号

            if (!dt.Columns.Contains("PayATypeID")) dt.Columns.Add("PayATypeID", typeof(string));

            // FileName is expected to hold image bytes, and FileNamee receives their Base64 text.
            // When FileName is absent it is created here as a string column, so no image is
            // produced.
            if (!dt.Columns.Contains("FileName")) dt.Columns.Add("FileName", typeof(string));
            if (!dt.Columns.Contains("FileNamee")) dt.Columns.Add("FileNamee", typeof(string));

            if (!dt.Columns.Contains("STypeID2")) dt.Columns.Add("STypeID2", typeof(string));
            if (!dt.Columns.Contains("STypeName2")) dt.Columns.Add("STypeName2", typeof(string));
            if (!dt.Columns.Contains("Explain")) dt.Columns.Add("Explain", typeof(string));//备注
            if (!dt.Columns.Contains("AuditState")) dt.Columns.Add("AuditState", typeof(string));//审核状态
            if (!dt.Columns.Contains("SourceBillType")) dt.Columns.Add("SourceBillType", typeof(string));//来源单据类型
            if (!dt.Columns.Contains("SourceBillID")) dt.Columns.Add("SourceBillID", typeof(string));//来源单据ID
            if (!dt.Columns.Contains("CheckState")) dt.Columns.Add("CheckState", typeof(string));//复核状态

            if (!dt.Columns.Contains("PHType")) dt.Columns.Add("PHType", typeof(string));//用药单类型
            // The row count is captured once in i before the loop starts.
            for (int i = dt.Rows.Count, j = 0; j < i; j++)
            {
                try
                {
                    // For example, a cell holding the bytes 1, 2, 3 becomes "AQID" in FileNamee. A
                    // non-byte[] value makes the as-cast yield null, Convert.ToBase64String then
                    // throws, and the catch leaves FileNamee at its previous value. The row is
                    // still mapped and added either way.
                    if (!string.IsNullOrEmpty(dt.Rows[j]["FileName"].ToString().Trim()))
                    {
                        string s = Convert.ToBase64String(dt.Rows[j]["FileName"] as byte[]);
                        dt.Rows[j]["FileNamee"] = s;
                        // AcceptChanges commits pending changes on the whole table, marking every
                        // row Unchanged after each image is written.
                        dt.AcceptChanges();
                    }
                }
                catch
                {
                }
                // Most values are trimmed. AuditState, SourceBillID and PHType are taken
                // untrimmed. Commnet is filled from the Explain column and Explain from the
                // Commnet column. The Preferential column feeds both Preferential and
                // PreferenceMoney, and BillType comes from BillTypeName rather than the BillType
                // column. A blank AuditState becomes "0", and SourceBillType is passed through
                // GetBillType with the edition name.
                BusinessBillReport BbR = new BusinessBillReport
                {
                    isUsed = dt.Rows[j]["isUsed"].ToString().Trim(),
                    BTypeName = dt.Rows[j]["BTypeName"].ToString().Trim(),
                    ETypeName = dt.Rows[j]["ETypeName"].ToString().Trim(),
                    DTypeName = dt.Rows[j]["DTypeName"].ToString().Trim(),
                    KTypeName = dt.Rows[j]["KTypeName"].ToString().Trim(),
                    Commnet = dt.Rows[j]["Explain"].ToString().Trim(),
                    BillImage = dt.Rows[j]["FileNamee"].ToString().Trim(),
                    PayATypeID_ = dt.Rows[j]["PayATypeID"].ToString().Trim(),
                    PayMoneyAccount = dt.Rows[j]["PayMoneyAccount"].ToString().Trim(),
                    Explain = dt.Rows[j]["Commnet"].ToString().Trim(),
                    BillCode = dt.Rows[j]["BillCode"].ToString().Trim(),
                    BillDate = dt.Rows[j]["BillDate"].ToString().Trim(),
                    SumQty = dt.Rows[j]["SumQty"].ToString().Trim(),
                    SumTotal = dt.Rows[j]["SumTotal"].ToString().Trim(),
                    ToDate = dt.Rows[j]["ToDate"].ToString().Trim(),
                    FreeTotal = dt.Rows[j]["FreeTotal"].ToString().Trim(),
                    BillTotal = dt.Rows[j]["BillTotal"].ToString().Trim(),
                    ReTotal = dt.Rows[j]["ReTotal"].ToString().Trim(),
                    BTypeID_ = dt.Rows[j]["bTypeID_"].ToString().Trim(),
                    ETypeID_ = dt.Rows[j]["eTypeID_"].ToString().Trim(),
                    KTypeID_ = dt.Rows[j]["kTypeID_"].ToString().Trim(),
                    DTypeID_ = dt.Rows[j]["dTypeID_"].ToString().Trim(),
                    AtypeUserCode = dt.Rows[j]["UserCode"].ToString().Trim(),

                    AtypeName = dt.Rows[j]["FullName"].ToString().Trim(),
                    AtypeTotal = dt.Rows[j]["atyeptotal"].ToString().Trim(),

                    Preferential = dt.Rows[j]["Preferential"].ToString().Trim(),
                    PreferenceMoney = dt.Rows[j]["Preferential"].ToString().Trim(),

                    KTypeID2_ = dt.Rows[j]["kTypeID2_"].ToString().Trim(),
                    KTypeName2 = dt.Rows[j]["KTypeName2"].ToString().Trim(),
                    CheckName = dt.Rows[j]["CheckName"].ToString().Trim(),
                    CheckID = dt.Rows[j]["CheckID"].ToString().Trim(),
                    BillType = dt.Rows[j]["BillTypeName"].ToString().Trim(),//单据类型
                    BillID = dt.Rows[j]["BillID"].ToString().Trim(),
                    STypeID = dt.Rows[j]["STypeID"].ToString().Trim(),
                    STypeName = dt.Rows[j]["STypeName"].ToString().Trim(),
                    STypeID2 = dt.Rows[j]["STypeID2"].ToString().Trim(),
                    STypeName2 = dt.Rows[j]["STypeName2"].ToString().Trim(),
                    VipCardID = dt.Rows[j]["VipCardID"].ToString().Trim(),
                    VipCardNo = dt.Rows[j]["CardNo"].ToString().Trim(),
                    CheckState = dt.Rows[j]["CheckState"].ToString().Trim(),
                    AuditState = string.IsNullOrEmpty(dt.Rows[j]["AuditState"].ToString()) ? "0"
        : dt.Rows[j]["AuditState"].ToString(),
                    SourceBillID = dt.Rows[j]["SourceBillID"].ToString(),
                    SourceBillType = DBUtility.Billtype.GetBillType(EditionName, dt.Rows[j]["SourceBillType"].ToString()),
                    PHType = dt.Rows[j]["PHType"].ToString()
                };

                // One lookup runs per row, keyed by CardNo. When that column was added above, the
                // key is the empty string.
                DataTable getVipCardInfo = objPhoneInterface.GetVipCardInfo(dt.Rows[j]["CardNo"].ToString(), DbName);

                // Only the first returned row is used. A null or empty result leaves the nine VIP
                // card properties at their "" defaults, and the item is still added.
                if (getVipCardInfo != null && getVipCardInfo.Rows.Count > 0)
                {
                    BbR.HolderName = getVipCardInfo.Rows[0]["HolderName"].ToString();
                    BbR.HolderTel = getVipCardInfo.Rows[0]["HolderTel"].ToString();
                    BbR.Integral = getVipCardInfo.Rows[0]["Integral"].ToString();
                    BbR.StoredTotal = getVipCardInfo.Rows[0]["StoredTotal"].ToString();
                    BbR.CardType = getVipCardInfo.Rows[0]["CardType"].ToString();
                    BbR.PriceType = getVipCardInfo.Rows[0]["PriceType"].ToString();
                    BbR.DiscountType = getVipCardInfo.Rows[0]["DiscountType"].ToString();
                    // The card's Discount column lands in VipDiscount, not in any discount-type
                    // property.
                    BbR.VipDiscount = getVipCardInfo.Rows[0]["Discount"].ToString();
                    BbR.DiscountMode = getVipCardInfo.Rows[0]["DiscountMode"].ToString();
                }
                List.Add(BbR);
            }


            return List;
        }

        /// <summary>
        /// Flat string-only record for one bill, populated by GetList and returned to its callers.
        /// PStandard, PType, AtypeID and BeforeTotal are not assigned by GetList, so they stay null
        /// in its results.
        /// </summary>
        public class BusinessBillReport
        {

            /// <summary>
            /// These backing fields start as "", so the VIP card properties read as empty strings
            /// when the card lookup finds nothing. Auto-properties that GetList never sets default
            /// to null instead.
            /// </summary>
            string _VipCardID = "";
            string _VipCardNo = "";
            string _HolderName = "";
            string _HolderTel = "";
            string _Integral = "";
            string _StoredTotal = "";
            string _CardType = "";
            string _PriceType = "";
            string _DiscountType = "";
            string _VipDiscount = "";
            string _discountMode = "";
            public string BTypeName { get; set; }
            public string ETypeName { get; set; }
            public string DTypeName { get; set; }
            public string KTypeName { get; set; }
            /// <summary>
            /// Holds the value of the Explain column in GetList's mapping.
            /// </summary>
            public string Commnet { get; set; }
            public string PStandard { get; set; }
            public string PType { get; set; }
            /// <summary>
            /// Holds the value of the Commnet column in GetList's mapping.
            /// </summary>
            public string Explain { get; set; }
            public string BillCode { get; set; }
            public string BillDate { get; set; }
            public string SumQty { get; set; }
            public string SumTotal { get; set; }
            public string PayMoneyAccount { get; set; }
            public string FreeTotal { get; set; }
            public string BillTotal { get; set; }
            public string ReTotal { get; set; }
            public string BTypeID_ { get; set; }
            public string ETypeID_ { get; set; }
            public string KTypeID_ { get; set; }
            public string DTypeID_ { get; set; }
            public string AtypeID { get; set; }
            public string AtypeUserCode { get; set; }
            public string AtypeName { get; set; }
            public string AtypeTotal { get; set; }
            /// <summary>
            /// Carries the same Preferential column value as PreferenceMoney.
            /// </summary>
            public string Preferential { get; set; }
            public string KTypeID2_ { get; set; }
            public string KTypeName2 { get; set; }
            public string CheckName { get; set; }
            public string CheckID { get; set; }
            /// <summary>
            /// Holds the name from the BillTypeName column produced for the edition, not the raw
            /// BillType column.
            /// </summary>
            public string BillType { get; set; }
            public string BillID { get; set; }
            public string STypeID { get; set; }
            public string STypeName { get; set; }
            public string STypeID2 { get; set; }
            public string STypeName2 { get; set; }
            public string ToDate { get; set; }
            /// <summary>
            /// Base64 text of the FileName bytes, or empty when the row has no image or the
            /// conversion failed.
            /// </summary>
            public string BillImage { get; set; }
            public string PayATypeID_ { get; set; }
            /// <summary>
            /// Copied from the isUsed column, which GetList adds as an empty string column when the
            /// query does not return one.
            /// </summary>
            public string isUsed { get; set; }
            /// <summary>
            /// Duplicate of Preferential, taken from the same column.
            /// </summary>
            public string PreferenceMoney { get; set; }
            /// <summary>
            /// Never empty after GetList: a blank source value is replaced by "0".
            /// </summary>
            public string AuditState { get; set; }
            public string BeforeTotal { get; set; }

            public string VipCardID
            {
                get
                {
                    return _VipCardID;
                }

                set
                {
                    _VipCardID = value;
                }
            }

            /// <summary>
            /// Set from the CardNo column, the same value used as the card lookup key.
            /// </summary>
            public string VipCardNo
            {
                get
                {
                    return _VipCardNo;
                }
                set
                {
                    _VipCardNo = value;
                }
            }

            /// <summary>
            /// Stays "" unless the card lookup returned at least one row.
            /// </summary>
            public string HolderName
            {
                get
                {
                    return _HolderName;
                }
                set
                {
                    _HolderName = value;
                }
            }

            public string HolderTel
            {
                get
                {
                    return _HolderTel;
                }
                set
                {
                    _HolderTel = value;
                }
            }

            public string Integral
            {
                get
                {
                    return _Integral;
                }
                set
                {
                    _Integral = value;
                }
            }

            public string StoredTotal
            {
                get
                {
                    return _StoredTotal;
                }
                set
                {
                    _StoredTotal = value;
                }
            }

            public string CardType
            {
                get
                {
                    return _CardType;
                }
                set
                {
                    _CardType = value;
                }
            }

            public string PriceType
            {
                get
                {
                    return _PriceType;
                }
                set
                {
                    _PriceType = value;
                }
            }

            public string DiscountType
            {
                get
                {
                    return _DiscountType;
                }
                set
                {
                    _DiscountType = value;
                }
            }

            /// <summary>
            /// Receives the lookup's Discount column.
            /// </summary>
            public string VipDiscount
            {
                get
                {
                    return _VipDiscount;
                }
                set
                {
                    _VipDiscount = value;
                }
            }

            public string DiscountMode
            {
                get
                {
                    return _discountMode;
                }

                set
                {
                    _discountMode = value;
                }
            }
            /// <summary>
            /// 来源单据类型
            /// </summary>
            public string SourceBillType { get; set; }
            /// <summary>
            /// 来源单据ID
            /// </summary>
            public string SourceBillID { get; set; }
            /// <summary>
            /// 复核状态
            /// </summary>
            public string CheckState { get; set; }

            /// <summary>
            /// Untrimmed copy of the PHType column, empty when that column was added by GetList.
            /// </summary>
            public string PHType { get; set; }
        }
    }
}
