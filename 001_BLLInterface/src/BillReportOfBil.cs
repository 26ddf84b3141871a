/*
 * Builds the mobile bill-report responses: a joint bill search list, a raw report list, a single
 * bill's header and a bill's detail lines. Each method picks a version-specific BasePhoneInterface
 * from the request's EditionName and runs the matching query. It reshapes the returned DataTable
 * into string-valued objects and wraps them in a ResponseJson. Any exception is caught and its
 * message goes into the same ResponseJson, so callers always get a response object back. The
 * header and body methods first normalise the request's Business value through
 * ConverAuditToIsBusiness. The joint search first converts its bill types through Billtype.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using DBUtility;
using DBUtility.PhoneInterface; 
using Model.JsonClass;


namespace BLL.Interface
{
    /// <summary>
    /// Holds no fields, so its methods share no state and can be called in any order or
    /// concurrently, as far as the backend objects allow.
    /// </summary>
    public class BillReportOfBil
    {
        /// <summary>
        /// Returns one flat object per matching bill, with a fixed set of 31 string fields taken
        /// from the result columns in table order. An empty table yields an empty list. If the
        /// backend result lacks any listed column, the DataRow indexer throws and the caller
        /// receives only the exception message.
        /// </summary>
        public ResponseJson GetBillJointSearchOfBillList(ReqJsonGetBillJointSearchOfBillList json)
        {
            ResponseJson rJson = new ResponseJson();
            try
            { 
                // The backend implementation is chosen per request, so the same request can be
                // answered differently depending on EditionName.
                BasePhoneInterface bpi = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // Both bill types are converted in place on the request object before the query
                // runs, so the query sees the converted IDs. The caller's request object is left
                // holding the converted values afterwards.
                json.BillType = Billtype.ConverToGraspBillID(json.BillType,json.DbName);
                json.SourceBillType=Billtype.ConverToGraspBillID(json.SourceBillType,json.DbName);
                System.Data.DataTable dt = bpi.GetBillJointSearchOfBillList(json);

                List<object> obj = new List<object>();
                // Rows are projected in the order the backend returned them; no sorting or
                // filtering happens here.
                foreach (System.Data.DataRow row in dt.Rows)
                {
                    // Every value goes through ToString, so database nulls (DBNull) become empty
                    // strings and numbers and dates arrive as culture-formatted text rather than
                    // typed values.
                    obj.Add(new
                    {
                        BillID = row["BillID"].ToString(),
                        BillType = row["BillType"].ToString(),
                        BillName = row["BillName"].ToString(),
                        BillCode = row["BillCode"].ToString(),
                        BillDate = row["BillDate"].ToString(),
                        ArriveDate = row["ArriveDate"].ToString(),
                        GraspUserID = row["GraspUserID"].ToString(),
                        GraspUserName = row["GraspUserName"].ToString(),
                        STypeID = row["STypeID"].ToString(),
                        STypeCode = row["STypeCode"].ToString(),
                        STypeName = row["STypeName"].ToString(),
                        BTypeID = row["BTypeID"].ToString(),
                        BTypeCode = row["BTypeCode"].ToString(),
                        BTypeName = row["BTypeName"].ToString(),
                        KTypeID = row["KTypeID"].ToString(),
                        KTypeCode = row["KTypeCode"].ToString(),
                        KTypeName = row["KTypeName"].ToString(),
                        DTypeID = row["DTypeID"].ToString(),
                        DTypeCode = row["DTypeCode"].ToString(),
                        DTypeName = row["DTypeName"].ToString(),
                        ETypeID = row["ETypeID"].ToString(),
                        ETypeCode = row["ETypeCode"].ToString(),
                        ETypeName = row["ETypeName"].ToString(),
                        BillQty = row["BillQty"].ToString(),
                        BillTotal = row["BillTotal"].ToString(),
                        OrderState = row["OrderState"].ToString(),
                        AuditState = row["AuditState"].ToString(),
                        AccountState = row["AccountState"].ToString(),
                        CheckState = row["CheckState"].ToString(),
                        Explain = row["Explain"].ToString(),
                        Comment = row["Comment"].ToString()
                    });
                }
                rJson.ToResJsonObj(obj);

            }
            catch (Exception ex)
            {
                // Errors are reported through the same ToResJsonObj call used for success, with
                // the exception text in place of the data.
                rJson.ToResJsonObj(ex.Message);
            }
            return rJson;
        }
        /// <summary>
        /// Unlike the joint search, this passes the bill types through unconverted. It hands the
        /// DataTable to ToResJsonObj as is, so the response columns are whatever the chosen backend
        /// returns. The declared return type is object, but the value returned is always the
        /// ResponseJson built here.
        /// </summary>
        public object GetBillReportOfBillList(ReqJsonGetBillReportOfBillList json)
        {
            ResponseJson rJson = new ResponseJson();
            try
            {
                System.Data.DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetBillReportOfBillList(json);
                rJson.ToResJsonObj(dt);
            }
            catch (Exception ex)
            {
                rJson.ToResJsonObj(ex.Message);
            }

            return rJson;

        }
        /// <summary>
        /// Builds one header object for a single bill from the first row of the head query. It then
        /// adds payment lines, the balances before the bill and, for member sales, card details.
        /// The result is an ExpandoObject so the member fields can be present or absent per bill.
        /// </summary>
        public ResponseJson GetBillReportOfBillHead(ReqJsonGetBillReportOfBillHead json)
        {
            ResponseJson rJson = new ResponseJson();
            try
            {
                //单据头
                BasePhoneInterface bpi = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // Business is rewritten on the request before the head, payment and balance
                // queries, so all three use the converted value together with the unconverted
                // BillType.
                json.Business = bpi.ConverAuditToIsBusiness(json.Business, json.BillType);

                System.Data.DataTable dt = bpi.GetBillReportOfBillHead(json);
                dynamic obj = new System.Dynamic.ExpandoObject();
                //审核信息               
                obj.CheckUserID = dt.Columns.Contains("CheckUserID") ? dt.Rows[0]["CheckUserID"].ToString() : "";
                obj.CheckUserName = dt.Columns.Contains("CheckUserName") ? dt.Rows[0]["CheckUserName"].ToString() : "";
                obj.CheckDate = dt.Columns.Contains("CheckDate") ? dt.Rows[0]["CheckDate"].ToString() : "";
                // The first row is assumed to exist. With an empty result the row indexer throws,
                // and the catch returns only the message instead of a partial header.
                obj.BillID = dt.Rows[0]["BillID"].ToString();
                obj.SourceBillType = dt.Rows[0]["SourceBillType"].ToString();
                obj.SourceBillID = dt.Rows[0]["SourceBillID"].ToString();
                obj.BillType = dt.Rows[0]["BillType"].ToString();
                obj.PHType = dt.Rows[0]["PHType"].ToString();
                obj.BillName = dt.Rows[0]["BillName"].ToString();
                // The response key GraspBillTypeID is filled from the BillTypeID column, while
                // BillType comes from the separate BillType column.
                obj.GraspBillTypeID = dt.Rows[0]["BillTypeID"].ToString();
                obj.BillCode = dt.Rows[0]["BillCode"].ToString();
                obj.BillDate = dt.Rows[0]["BillDate"].ToString();
                obj.ArriveDate = dt.Rows[0]["ArriveDate"].ToString();
                obj.GraspUserID = dt.Rows[0]["GraspUserID"].ToString();
                obj.GraspUserName = dt.Rows[0]["GraspUserName"].ToString();
                obj.STypeID = dt.Rows[0]["STypeID"].ToString();
                obj.STypeCode = dt.Rows[0]["STypeCode"].ToString();
                obj.STypeName = dt.Rows[0]["STypeName"].ToString();
                obj.STypeIDIn = dt.Rows[0]["STypeIDIn"].ToString();
                obj.STypeCodeIn = dt.Rows[0]["STypeCodeIn"].ToString();
                obj.STypeNameIn = dt.Rows[0]["STypeNameIn"].ToString();
                obj.BTypeID = dt.Rows[0]["BTypeID"].ToString();
                obj.BTypeCode = dt.Rows[0]["BTypeCode"].ToString();
                obj.BTypeName = dt.Rows[0]["BTypeName"].ToString();
                obj.Address = dt.Rows[0]["Address"].ToString();
                obj.Tel = dt.Rows[0]["Tel"].ToString();
                obj.Person = dt.Rows[0]["Person"].ToString();
                obj.KTypeID = dt.Rows[0]["KTypeID"].ToString();
                obj.KTypeCode = dt.Rows[0]["KTypeCode"].ToString();
                obj.KTypeName = dt.Rows[0]["KTypeName"].ToString();
                obj.KTypeIDIn = dt.Rows[0]["KTypeIDIn"].ToString();
                obj.KTypeCodeIn = dt.Rows[0]["KTypeCodeIn"].ToString();
                obj.KTypeNameIn = dt.Rows[0]["KTypeNameIn"].ToString();
                obj.DTypeID = dt.Rows[0]["DTypeID"].ToString();
                obj.DTypeCode = dt.Rows[0]["DTypeCode"].ToString();
                obj.DTypeName = dt.Rows[0]["DTypeName"].ToString();
                obj.ETypeID = dt.Rows[0]["ETypeID"].ToString();
                obj.ETypeCode = dt.Rows[0]["ETypeCode"].ToString();
                obj.ETypeName = dt.Rows[0]["ETypeName"].ToString();
                obj.BillQty = dt.Rows[0]["BillQty"].ToString();
                obj.BillTotal = dt.Rows[0]["BillTotal"].ToString();
                obj.PreferentialTotal = dt.Rows[0]["PreferentialTotal"].ToString();
                obj.OrderUsed = dt.Rows[0]["OrderUsed"].ToString();
                obj.OrderState = dt.Rows[0]["OrderState"].ToString();
                obj.AuditState = dt.Rows[0]["AuditState"].ToString();
                obj.AccountState = dt.Rows[0]["AccountState"].ToString();
                obj.CheckState = dt.Rows[0]["CheckState"].ToString();
                obj.Explain = dt.Rows[0]["Explain"].ToString();
                obj.Comment = dt.Rows[0]["Comment"].ToString();

                // Payment lines are fetched separately using the request's bill keys rather than
                // values from the head row, and are stored in whatever form the backend returns.
                obj.BillPayList = bpi.GetBillHeadPayInfo(json.BillType, json.Business, json.BillID, json.DbName);
                //原欠款
                System.Data.DataTable dtBefore = bpi.GetBillBeforeTotal(json.BillType, json.BillID, json.DbName, json.Business);
                // A null table and a table with no rows are treated alike.
                if (dtBefore != null && dtBefore.Rows.Count > 0)
                {
                    obj.BeforeApArTotal = dtBefore.Rows[0]["BeforeApArTotal"].ToString();
                    obj.BeforeYpYrTotal = dtBefore.Rows[0]["BeforeYpYrTotal"].ToString();
                }
                else
                {
                    // The fallback stores integer 0, while found balances are strings. The JSON
                    // type of these two fields therefore depends on whether a balance row exists.
                    obj.BeforeApArTotal = 0;
                    obj.BeforeYpYrTotal = 0;
                }
                //附加信息

                System.Data.DataTable dtVip = bpi.GetVipCardInfo(dt.Rows[0]["CardNo"].ToString(),json.DbName);//是会员销售            
                // When no card row is found the member fields are not added at all, so clients
                // must treat HolderName through DiscountMode as optional keys rather than empty
                // values.
                if (dtVip != null && dtVip.Rows.Count > 0)
                {                   
                    obj.HolderName = dtVip.Rows[0]["HolderName"].ToString();
                    obj.HolderTel = dtVip.Rows[0]["HolderTel"].ToString();
                    obj.Integral = dtVip.Rows[0]["Integral"].ToString();
                    obj.StoredTotal = dtVip.Rows[0]["StoredTotal"].ToString();
                    obj.CardType = dtVip.Rows[0]["CardType"].ToString();
                    obj.PriceType = dtVip.Rows[0]["PriceType"].ToString();
                    obj.DiscountType = dtVip.Rows[0]["DiscountType"].ToString();
                    // The card's Discount column is exposed as VipDiscount, avoiding a clash with
                    // the per-line Discount field returned by the body query.
                    obj.VipDiscount = dtVip.Rows[0]["Discount"].ToString();
                    obj.DiscountMode = dtVip.Rows[0]["DiscountMode"].ToString();
                }
                rJson.ToResJsonObj(obj);
            }
            catch (Exception ex)
            {
                rJson.ToResJsonObj(ex.Message);
            }
            return rJson;
        }
        /// <summary>
        /// Returns one object per detail line of a bill with a fixed set of string fields, using
        /// the same projection rules as the joint search. A missing column fails the whole call.
        /// </summary>
        public ResponseJson GetBillReportOfBillBody(ReqJsonGetBillReportOfBillBody json)
        {
            ResponseJson rJson = new ResponseJson();
            try
            {
                BasePhoneInterface bpi = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // Same Business conversion as the header, so head and body queries for one bill
                // agree on which data set they read.
                json.Business = bpi.ConverAuditToIsBusiness(json.Business, json.BillType);

                System.Data.DataTable dt = bpi.GetBillReportOfBillBody(json);

                List<object> obj = new List<object>();
                foreach (System.Data.DataRow row in dt.Rows)
                {
                    obj.Add(new
                    {
                        BillID = row["BillID"].ToString(),
                        DetailID = row["DetailID"].ToString(),
                        SourceOrderBillID = row["SourceOrderBillID"].ToString(),
                        SourceOrderDlyOrder = row["SourceOrderDlyOrder"].ToString(),
                        SourceNoticeBillID = row["SourceNoticeBillID"].ToString(),
                        SourceNoticeDlyOrder = row["SourceNoticeDlyOrder"].ToString(),
                        DetailType = row["DetailType"].ToString(),
                        UsedType = row["UsedType"].ToString(),
                        OpID = row["OpID"].ToString(),
                        OpName = row["OpName"].ToString(),
                        FirstATypeName = row["FirstATypeName"].ToString(),
                        PTypeID = row["PTypeID"].ToString(),
                        PTypeCode = row["PTypeCode"].ToString(),
                        PTypeName = row["PTypeName"].ToString(),
                        Standard = row["Standard"].ToString(),
                        Type = row["Type"].ToString(),
                        Area = row["Area"].ToString(),
                        ColorID = row["ColorID"].ToString(),
                        ColorName = row["ColorName"].ToString(),
                        SizeID = row["SizeID"].ToString(),
                        SizeName = row["SizeName"].ToString(),
                        UnitID = row["UnitID"].ToString(),
                        UnitNum = row["UnitNum"].ToString(),
                        UnitRate = row["UnitRate"].ToString(),
                        UnitName = row["UnitName"].ToString(),
                        BarCode = row["BarCode"].ToString(),
                        UnitQty = row["UnitQty"].ToString(),
                        PassQty=row["PassQty"].ToString(), 
                        RetailPrice = row["RetailPrice"].ToString(),
                        Price = row["Price"].ToString(),
                        Discount = row["Discount"].ToString(),
                        DiscountPrice = row["DiscountPrice"].ToString(),
                        Total = row["Total"].ToString(),
                        PassTotal = row["PassTotal"].ToString(),
                        DiscountTotal = row["DiscountTotal"].ToString(),
                        VipDiscount = row["VipDiscount"].ToString(),
                        Discount1 = "",
                        PreferentialTotal = row["PreferentialTotal"].ToString(),
                        BargainTotal = row["BargainTotal"].ToString(),
                        Comment = row["Comment"].ToString()
                    });
                }
                rJson.ToResJsonObj(obj);
            }
            catch (Exception ex)
            {
                // As in the other methods, a failure anywhere in the query or projection discards
                // any lines already built and returns only the message.
                rJson.ToResJsonObj(ex.Message);
            }
            return rJson;
        }
    }
}
