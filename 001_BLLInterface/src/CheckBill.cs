/*
 * Serves stock-count bill downloads for a phone client: a bill list, the lines of one bill, and a
 * state call whose boolean result becomes a one-entry result list. Each goes to the data service
 * chosen by the request's EditionName. The list and detail methods first rewrite fields of the
 * incoming request object, quoting ID lists and converting the bill type, before passing it to the
 * service. They then copy every returned DataRow into string-only objects. Nothing here catches
 * exceptions, so service or column errors reach the caller.
 */
using System;
using System.Collections.Generic;
using DBUtility.PhoneInterface;
using Newtonsoft.Json;
using System.Data;
using Model.JsonClass;

namespace BLL.Interface
{
    public class CheckBill
    {
        #region 盘点单据下载
         
        #region 盘点单据列表下载
        /// <summary>
        /// One bill header. Every field is the text of the like-named column, except BillType,
        /// which is derived from BillTypeID.
        /// </summary>
        public class GetCheckBillListData
        {
            public string BillNumberID { get; set; }
            public string BillType { get; set; }
            public string BillTypeID { get; set; }
            public string BillCode { get; set; }
            public string BillDate { get; set; }
            public string ArriveDate { get; set; }
            public string STypeID { get; set; }
            public string STypeCode { get; set; }
            public string STypeName { get; set; }
            public string BTypeID { get; set; }
            public string BTypeCode { get; set; }
            public string BTypeName { get; set; }
            public string KTypeCode { get; set; }
            public string KTypeID { get; set; }
            public string KTypeName { get; set; }
            public string KTypeID2 { get; set; }
            public string KTypeCode2 { get; set; }
            public string KTypeName2 { get; set; }
            public string DTypeID { get; set; }
            public string DTypeCode { get; set; }
            public string DTypeName { get; set; }
            public string ETypeID { get; set; }
            public string ETypeCode { get; set; }
            public string ETypeName { get; set; }
            public string UserID { get; set; }
            public string UserCode { get; set; }
            public string UserName { get; set; }
            public string BillQty { get; set; }
            public string BillTotal { get; set; }
            public string Comment { get; set; }
            public string Explain { get; set; }
            public string BillState { get; set; }
        }

        /// <summary>
        /// The request object is changed in place before the query. A caller that reuses json
        /// afterwards sees the quoted ID lists and the converted BillType, and calling this twice
        /// with the same object quotes the lists twice.
        /// </summary>
        public List<GetCheckBillListData> GetCheckBillList(Model.JsonClass.GetCheckBillList json)
        {
            BasePhoneInterface service = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
            // Turns a comma-separated ID list into a quoted list literal. Embedded single quotes
            // are doubled first, then each comma becomes ',' and the whole is wrapped in quotes.
            // For example, A01,B'2 becomes 'A01','B''2'. Null or empty becomes an empty string.
            json.STypeID_ = string.IsNullOrEmpty(json.STypeID_) ? "" : "'" + json.STypeID_.Replace("'", "''").Replace(",", "','") + "'";
            // The same conversion is applied to both store ID filters.
            json.KTypeID_ = string.IsNullOrEmpty(json.KTypeID_) ? "" : "'" + json.KTypeID_.Replace("'", "''").Replace(",", "','") + "'";
            json.KTypeID2_ = string.IsNullOrEmpty(json.KTypeID2_) ? "" : "'" + json.KTypeID2_.Replace("'", "''").Replace(",", "','") + "'";
            // BillType is overwritten with the value ConverToGraspBillID gives for this DbName, so
            // the service receives the converted value in the same field.
            json.BillType = DBUtility.Billtype.ConverToGraspBillID(json.BillType, json.DbName);


            // The service returns a single DataTable. Each row must contain every column read
            // below, or the indexer throws out of this method.
            DataTable dt = service.GetCheckBillList(json);
            var ListDataJson = new List<GetCheckBillListData>();
            foreach (System.Data.DataRow row in dt.Rows)
            {
                // BillTypeID keeps the raw column value, while BillType holds its edition-specific
                // translation from Billtype.GetBillType.
                var childrenJson = new GetCheckBillListData()
                {
                    BillNumberID = row["BillNumberID"].ToString(),
                    BillType = DBUtility.Billtype.GetBillType(json.EditionName, row["BillTypeID"].ToString()),
                    BillTypeID = row["BillTypeID"].ToString(),
                    BillCode = row["BillCode"].ToString(),
                    BillDate = row["BillDate"].ToString(),
                    ArriveDate = row["ArriveDate"].ToString(),
                    STypeID = row["STypeID"].ToString(),
                    STypeCode = row["STypeCode"].ToString(),
                    STypeName = row["STypeName"].ToString(),
                    BTypeID = row["BTypeID"].ToString(),
                    BTypeCode = row["BTypeCode"].ToString(),
                    BTypeName = row["BTypeName"].ToString(),
                    KTypeCode = row["KTypeCode"].ToString(),
                    KTypeID = row["KTypeID"].ToString(),
                    KTypeName = row["KTypeName"].ToString(),
                    KTypeID2 = row["KTypeID2"].ToString(),
                    KTypeCode2 = row["KTypeCode2"].ToString(),
                    KTypeName2 = row["KTypeName2"].ToString(),
                    DTypeID = row["DTypeID"].ToString(),
                    DTypeCode = row["DTypeCode"].ToString(),
                    DTypeName = row["DTypeName"].ToString(),
                    ETypeID = row["ETypeID"].ToString(),
                    ETypeCode = row["ETypeCode"].ToString(),
                    ETypeName = row["ETypeName"].ToString(),
                    UserID = row["UserID"].ToString(),
                    UserCode = row["UserCode"].ToString(),
                    UserName = row["UserName"].ToString(),
                    BillQty = row["BillQty"].ToString(),
                    BillTotal = row["BillTotal"].ToString(),
                    Comment = row["Comment"].ToString(),
                    Explain = row["Explain"].ToString(),
                    BillState = row["BillState"].ToString()
                };
                ListDataJson.Add(childrenJson);
            }
            return ListDataJson;
        }
        #endregion

        #region 获取盘点单据明细
        /// <summary>
        /// One line of a stock-count bill. UnitID_, UnitNum, UnitRate, UnitName and UnitQty
        /// describe the unit used, and ColorID/ColorName and SizeID/SizeName the variant, all as
        /// column text.
        /// </summary>
        public class GetCheckBillDetailData
        {
            public string BillNumberID { get; set; }
            public string DetailType { get; set; }
            public string DlyOrder { get; set; }
            public string PTypeID { get; set; }
            public string KTypeID { get; set; }
            public string KTypeID2 { get; set; }
            public string UsedType { get; set; }
            public string UnitID_ { get; set; }
            public string UnitNum { get; set; }
            public string UnitRate { get; set; }
            public string UnitName { get; set; }
            public string UnitQty { get; set; }
            public string ColorID { get; set; }
            public string ColorName { get; set; }
            public string SizeID { get; set; }
            public string SizeName { get; set; }
            public string Comment { get; set; }
        }

        /// <summary>
        /// Unlike GetCheckBillList, the converted bill type is written to json.BillTypeID, and
        /// json.BillType is left as sent.
        /// </summary>
        public List<GetCheckBillDetailData> GetCheckBillDetail(Model.JsonClass.GetCheckBillDetail json)
        {
            BasePhoneInterface service = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
            json.BillTypeID = DBUtility.Billtype.ConverToGraspBillID(json.BillType, json.DbName);

            // Rows are returned in the order the service gives them, one GetCheckBillDetailData
            // per row.
            DataTable dt = service.GetCheckBillDetail(json);
            var ListDataJson = new List<GetCheckBillDetailData>();
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var childrenJson = new GetCheckBillDetailData()
                {
                    BillNumberID = row["BillNumberID"].ToString(),
                    DetailType = row["DetailType"].ToString(),
                    DlyOrder = row["DlyOrder"].ToString(),
                    PTypeID = row["PTypeID"].ToString(),
                    KTypeID = row["KTypeID"].ToString(),
                    KTypeID2 = row["KTypeID2"].ToString(),
                    UsedType = row["UsedType"].ToString(),
                    UnitID_ = row["UnitID_"].ToString(),
                    UnitNum = row["UnitNum"].ToString(),
                    UnitRate = row["UnitRate"].ToString(),
                    UnitName = row["UnitName"].ToString(),
                    UnitQty = row["UnitQty"].ToString(),
                    ColorID = row["ColorID"].ToString(),
                    ColorName = row["ColorName"].ToString(),
                    SizeID = row["SizeID"].ToString(),
                    SizeName = row["SizeName"].ToString(),
                    Comment = row["Comment"].ToString()
                };
                ListDataJson.Add(childrenJson);
            }
            return ListDataJson;
        }
        #endregion
        #endregion

        #region 反盘点确定已下载
        /// <summary>
        /// The service's boolean result is wrapped in a list with exactly one ReturnList. When
        /// true, Success is "1" and Detail and MsgType are empty. When false, Success is "0" and
        /// Detail holds the save-failure message.
        /// </summary>
        public List<ReturnList> GetCheckDownLoadState(GetCheckDownLoadState json)
        {
            BasePhoneInterface service = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            bool IsSuccess = service.GetCheckDownLoadState(json);
            var returnList = new List<ReturnList>();
            if (IsSuccess == true)
            {
                returnList.Add(new ReturnList
                {
                    Detail = "",
                    MsgType = "",
                    Success = "1"                    
                });
            }
            else
            {
                returnList.Add(new ReturnList
                {
                    Detail = "保存失败！",
                    MsgType = "",
                    Success = "0"                    
                });
            }
            return returnList;
        }
        #endregion
    }
}
