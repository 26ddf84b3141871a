/*
 * Runs member-card operations, such as binding a card, changing a password, reading card details,
 * and listing points, stored-value and deposit history. Each public method takes a request object
 * and passes its EditionName to PhoneInterfaceManger.getPhoneInterfaceVersion. It then calls the
 * method of the same name on the object that comes back and turns the result into a ResponseJson.
 * Success "1" marks a usable result, and every exception is caught and reported through Detail,
 * with some methods also putting the exception text in MsgType. The nested Res classes are
 * string-only shapes placed in ResData. The two deposit queries run only for editions whose name
 * contains "fznet".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBUtility;
using System.Data;

using Model.JsonClass;
using System.Web;

namespace BLL.Interface
{
    /// <summary>
    /// 会员卡信息
    /// </summary>
    public class Wx_VipCardInfo
    {
        /// <summary>
        /// 绑定会员
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson Wx_UserBindVipCard(ReqJsonwx_UserBindVipCard json)
        {
            // Each call builds its own response, so the methods share no state and can be called
            // in any order.
            ResponseJson responseJson = new ResponseJson();
            try
            {
                // The edition name chooses which object performs the bind, and the first cell of
                // the returned table is read as the outcome flag.
                DataTable dt = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).Wx_UserBindVipCard(json);
                if (dt.Rows.Count > 0)
                {
                    // Only the text "1" in row 0, column 0 counts as success. Any other value, or
                    // an empty table, returns the response without Success set and without a
                    // Detail message. If the table is null, reading Rows throws and the catch
                    // supplies the failure text instead.
                    if (dt.Rows[0][0].ToString() == "1")
                    {
                        responseJson.Success = "1";
                    }
                }
                return responseJson;
            }
            catch (Exception ex)
            {
                // Any exception, from the edition lookup or from the bind itself, becomes the same
                // fixed failure message and is not passed on to the caller.
                responseJson.Detail = "绑定失败";
                return responseJson;
            }
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson Wx_UserModifyPassWord(ReqJsonwx_UserModifyPassWord json)
        {
            ResponseJson responseJson = new ResponseJson();
            try
            {
                // The returned ResponseJson replaces the local one outright, so its Success and
                // Detail reach the caller unchanged, with no check here.
                responseJson = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).Wx_UserModifyPassWord(json);
                return responseJson;
            }
            catch (Exception ex)
            {
                // This is reached only when the call throws before the assignment, so Detail lands
                // on the fresh local response and not on anything the called method built.
                responseJson.Detail = "修改失败";
                return responseJson;
            }
        }
        /// <summary>
        /// 获取会员卡信息
        /// </summary>
        public ResponseJson Wx_GetUserVipCardInfo(ReqJsonwx_GetUserVipCardInfo json)
        {
            ResponseJson responseJson = new ResponseJson();
            try
            {
                // A null or empty table falls through to the not-found message rather than
                // throwing.
                DataTable dt = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).Wx_GetUserVipCardInfo(json);
                if (dt != null && dt.Rows.Count > 0)
                {
                   
                    ResVipCardInfo list = new ResVipCardInfo
                        {
                            Address = dt.Rows[0]["Address"].ToString(),
                            Birthday = dt.Rows[0]["Birthday"].ToString(),
                            CardTypeName = dt.Rows[0]["CardTypeName"].ToString(),
                            Comment = dt.Rows[0]["Comment"].ToString(),
                            EMail = dt.Rows[0]["EMail"].ToString(),
                            Gender = dt.Rows[0]["Gender"].ToString(),
                            HolderName = dt.Rows[0]["HolderName"].ToString(),
                            HolderTel = dt.Rows[0]["HolderTel"].ToString(),
                            Integral = Convert.ToDouble(dt.Rows[0]["Integral"]).ToString(),
                            State = dt.Rows[0]["CardState"].ToString(),
                            StateName = dt.Rows[0]["StateName"].ToString(),
                            StoredConsumptionTotal = Convert.ToDouble(dt.Rows[0]["StoredConsumptionTotal"]).ToString(),
                            StoredGiftTotal = Convert.ToDouble(dt.Rows[0]["StoredGiftTotal"]).ToString(),
                            StoredRechargeTotal = Convert.ToDouble(dt.Rows[0]["StoredRechargeTotal"]).ToString(),
                            StoredTotal = Convert.ToDouble(dt.Rows[0]["StoredTotal"]).ToString(),
                            StoreID = dt.Rows[0]["StoreID"].ToString(),
                            StoreName = dt.Rows[0]["StoreName"].ToString(),
                            SumIntegral = Convert.ToDouble(dt.Rows[0]["SumIntegral"]).ToString(),
                            UsedIntegral = Convert.ToDouble(dt.Rows[0]["UsedIntegral"]).ToString(),
                            ValidDate = dt.Rows[0]["ValidDate"].ToString(),
                            VipCardID = dt.Rows[0]["VipCardID"].ToString(),
                            VipCardNo = dt.Rows[0]["VipCardNo"].ToString()
                        };
                    responseJson.ResData = list;
                    responseJson.Success = "1";
                }
                else
                {
                    responseJson.Detail = "未找到会员卡信息";
                }
            }
            catch (Exception ex)
            {
                // Exceptions reuse the not-found text, so Detail alone cannot tell a missing card
                // apart from a lookup or mapping failure.
                responseJson.Detail = "未找到会员卡信息";
            }
            return responseJson;
        }
        /// <summary>
        /// This is the shape placed in ResData by the card-detail query. Every member is a string,
        /// and the numeric members hold text already normalized through double.
        /// </summary>
        public class ResVipCardInfo
        {
            public string VipCardID { get; set; }
            public string VipCardNo { get; set; }
            public string CardTypeName { get; set; }
            public string Integral { get; set; }
            public string SumIntegral { get; set; }
            public string UsedIntegral { get; set; }
            public string StoredTotal { get; set; }
            public string StoredRechargeTotal { get; set; }
            public string StoredGiftTotal { get; set; }
            public string StoredConsumptionTotal { get; set; }
            public string ValidDate { get; set; }
            public string State { get; set; }
            public string StateName { get; set; }
            public string StoreID { get; set; }
            public string StoreName { get; set; }
            public string HolderName { get; set; }
            public string HolderTel { get; set; }
            public string Gender { get; set; }
            public string Birthday { get; set; }
            public string Address { get; set; }
            public string EMail { get; set; }
            public string Comment { get; set; }
        }
        /// <summary>
        /// 查询积分明细
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson Wx_GetUserIntegralDetail(ReqJsonwx_GetUserIntegralDetail json)
        {
            ResponseJson responseJson = new ResponseJson();
            try
            {
                DataTable dt = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).Wx_GetUserIntegralDetail(json);
                // An empty table yields an empty list with Success "1", so having no records still
                // counts as success.
                List<ResIntegralDetail> list = new List<ResIntegralDetail>();
                foreach (DataRow dr in dt.Rows)
                {
                    // The amount is read as a double first so that its sign can decide the prefix.
                    double ChangeIntegral = Convert.ToDouble(dr["ChangeIntegral"]);
                    // Positive amounts get an explicit "+": 5 becomes "+5", -3 keeps its own minus
                    // as "-3", and 0 stays "0". StoreID and StoreName are set blank whatever the
                    // table holds.
                    list.Add(new ResIntegralDetail
                        {
                            Comment = dr["Comment"].ToString(),
                            StoreID = "",
                            StoreName ="",
                            BillDate = dr["BillDate"].ToString(),
                            BillTitle = dr["BillTitle"].ToString(),
                            ChangeIntegral =(ChangeIntegral >0 ? "+":"")+ ChangeIntegral.ToString(),
                            ChangeType = dr["ChangeType"].ToString()
                        });
                }
                responseJson.ResData = list;
                responseJson.Success = "1";
            }
            catch (Exception ex)
            {
                // MsgType carries the raw exception text next to the fixed Detail. A throw on any
                // row, such as a DBNull ChangeIntegral, discards the rows already built, and
                // ResData is not set.
                responseJson.MsgType = ex.Message;
                responseJson.Detail = "未找到积分信息";
            }
            return responseJson;
        }
        /// <summary>
        /// This is the row shape for points history. ChangeIntegral is signed text and the store
        /// fields are left blank by the mapper.
        /// </summary>
        public class ResIntegralDetail
        {
            public string BillDate { get; set; }
            public string BillTitle { get; set; }
            public string StoreID { get; set; }
            public string StoreName { get; set; }
            public string ChangeType { get; set; }
            public string ChangeIntegral { get; set; }
            public string Comment { get; set; }
        }
        /// <summary>
        /// 查询储值明细
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson Wx_GetUserStoredDetail(ReqJsonwx_GetUserStoredDetail json)
        {
            ResponseJson responseJson = new ResponseJson();
            try
            {
                DataTable dt = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).Wx_GetUserStoredDetail(json);
                // An empty table again gives an empty list with Success "1".
                List<ResUserStoredDetail> list = new List<ResUserStoredDetail>();
                foreach (DataRow dr in dt.Rows)
                {
                    // The sign rule is the same as for points: 20.5 becomes "+20.5" and -8 stays
                    // "-8".
                    double ChangeTotal = Convert.ToDouble(dr["ChangeTotal"]);
                    list.Add(new ResUserStoredDetail
                    {
                        Comment = dr["Comment"].ToString(),
                        StoreID = "",
                        StoreName = "",
                        BillDate = dr["BillDate"].ToString(),
                        BillTitle = dr["BillTitle"].ToString(),
                        ChangeTotal = (ChangeTotal > 0 ? "+" : "") + ChangeTotal.ToString(),
                        ChangeType = dr["ChangeType"].ToString()
                    });
                }
                responseJson.ResData = list;
                responseJson.Success = "1";
            }
            catch (Exception ex)
            {
                // As in the points query, the exception text goes to MsgType and the partly built
                // list is dropped.
                responseJson.MsgType = ex.Message;
                responseJson.Detail = "未找到储值信息";
            }
            return responseJson;
        }
        /// <summary>
        /// This is the row shape for stored-value history. ChangeTotal is signed text and the store
        /// fields are always blank.
        /// </summary>
        public class ResUserStoredDetail
        {
            public string BillDate { get; set; }
            public string BillTitle { get; set; }
            public string StoreID { get; set; }
            public string StoreName { get; set; }
            public string ChangeType { get; set; }
            public string ChangeTotal { get; set; }
            public string Comment { get; set; }
        }
        /// <summary>
        /// 查询商品寄存列表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson Wx_GetUserDepositPTypeList(ReqJsonwx_GetUserDepositPTypeList json)
        {
            ResponseJson responseJson = new ResponseJson();
            try
            {
                // Only editions whose name contains "fznet", compared in lower case, reach the
                // lookup; others get the not-opened message with Success left unset. A null
                // EditionName makes ToLower throw, which lands in the catch with the not-found
                // text.
                if (json.EditionName.ToLower().Contains("fznet"))
                {
                    DataTable dt = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).Wx_GetUserDepositPTypeList(json);
                    List<ResUserDepositPTypeList> list = new List<ResUserDepositPTypeList>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Qty and SumQty are normalized through double, so a DBNull in either
                        // column throws for the whole list. Comment is always blank regardless of
                        // the table.
                        list.Add(new ResUserDepositPTypeList
                        {
                            Area = dr["Area"].ToString(),
                            BaseUnit = dr["BaseUnit"].ToString(),
                            Comment = "",
                            PTypeCode = dr["PTypeCode"].ToString(),
                            PTypeID = dr["PTypeID"].ToString(),
                            PTypeName = dr["PTypeName"].ToString(),
                            Qty = Convert.ToDouble(dr["Qty"]).ToString(),
                            Standard = dr["Standard"].ToString(),
                            StoreID = dr["StoreID"].ToString(),
                            StoreName = dr["StoreName"].ToString(),
                            SumQty = Convert.ToDouble(dr["SumQty"]).ToString(),
                            Type = dr["Type"].ToString(),
                            BranchID = dr["BranchID"].ToString(),
                            BranchName=dr["BranchName"].ToString()
                        });
                    }
                    responseJson.ResData = list;
                    responseJson.Success = "1";
                }
                else
                {
                    responseJson.Detail = "该功能暂未开通";
                }
            }
            catch (Exception ex)
            {
                responseJson.Detail = "未找到寄存信息";
                responseJson.MsgType = ex.Message;
            }
            return responseJson;
        }
        /// <summary>
        /// This is the row shape for the deposit list. Both a branch pair and a store pair are
        /// carried, and each is filled straight from its own column.
        /// </summary>
        public class ResUserDepositPTypeList
        {
            //门店代码
            public string BranchID { get; set; }
            //门店名称
            public string BranchName { get; set; }
            //商品Id
            public string PTypeID { get; set; }
            //商品代码
            public string PTypeCode { get; set; }
            //商品名称
            public string PTypeName { get; set; }
            //规格
            public string Standard { get; set; }
            //类型
            public string Type { get; set; }
            //产地
            public string Area { get; set; }
            //数量单位
            public string BaseUnit { get; set; }
            //总数量
            public string SumQty { get; set; }
            //现有数量
            public string Qty { get; set; }
            //备注
            public string Comment { get; set; }
            //寄存店铺名称
            public string StoreName { get; set; }
            //寄存店铺代码
            public string StoreID { get; set; }
        }

        /// <summary>
        /// 查询商品寄存详细列表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson Wx_GetUserDepositPTypeDetail(ReqJsonwx_GetUserDepositPTypeDetail json)
        {
            ResponseJson responseJson = new ResponseJson();
            try
            {
                // This uses the same "fznet" gate as the deposit list, so the two queries are open
                // for the same editions.
                if (json.EditionName.ToLower().Contains("fznet"))
                {
                    DataTable dt = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).Wx_GetUserDepositPTypeDetail(json);
                    List<ResUserDepositPTypeDetail> list = new List<ResUserDepositPTypeDetail>();
                    foreach (DataRow dr in dt.Rows)
                    {
                        // ChangeQty keeps its sign as plain double text with no "+" added, unlike
                        // the points and stored-value histories. Comment is always blank.
                        list.Add(new ResUserDepositPTypeDetail
                        {
                            BaseUnit = dr["BaseUnit"].ToString(),
                            Comment = "",
                            BillDate = dr["BillDate"].ToString(),
                            BillTitle = dr["BillTitle"].ToString(),
                            ChangeQty = Convert.ToDouble(dr["ChangeQty"]).ToString(),
                            ChangeType = dr["ChangeType"].ToString()
                        });
                    }
                    responseJson.ResData = list;
                    responseJson.Success = "1";
                }
                else
                {
                    responseJson.Detail = "该功能暂未开通";
                }
            }
            catch (Exception ex)
            {
                responseJson.Detail = "未找到寄存明细";
                responseJson.MsgType = ex.Message;
            }
            return responseJson;
        }
        /// <summary>
        /// This is the row shape for deposit history entries, filled only by the detail query
        /// above.
        /// </summary>
        public class ResUserDepositPTypeDetail
        {
            //单据日期
            public string BillDate { get; set; }
            //单据描述
            public string BillTitle { get; set; }
            //变更类型
            public string ChangeType { get; set; }
            //数量单位
            public string BaseUnit { get; set; }
            //变更数量
            public string ChangeQty { get; set; }
            //备注
            public string Comment { get; set; }
        }
    }
}
