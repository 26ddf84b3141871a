/*
 * Submits and posts bills. Most methods pass their arguments straight to the
 * DBUtility.PhoneInterface.SubmitBill instance held in dal. The send-check methods use the
 * edition-specific interface from PhoneInterfaceManger instead. SubmitSendBillCheck runs a fixed
 * sequence of checks, then an insert through dal, then the interface call.
 */
using DBUtility.PhoneInterface;
using Model.JsonClass;
using System.Data;
using System;
namespace BLL.Interface
{
    /// <summary>
    /// 业务逻辑类SubmitBill 的摘要说明。
    /// </summary>
    public class SubmitBill
    {
        private readonly DBUtility.PhoneInterface.SubmitBill dal = new DBUtility.PhoneInterface.SubmitBill();
        public SubmitBill()
        { }


        /// <summary>
        /// 提交盘点单的状态查询(服装)
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="BillNumberID"></param>
        /// <param name="Billtype"></param>
        /// <param name="editionname"></param>
        /// <returns></returns>
        public bool IsSubmitBill(string DbName, string BillNumberID, string Billtype, string editionname,string imageimage)
        {
            return dal.IsSubmitBill(DbName, BillNumberID, Billtype,editionname);
        }

        /// <summary>
        /// 提交盘点调价调断单过账(服装)
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="stypeid"></param>
        /// <param name="oldvchcode"></param>
        /// <param name="yanshouid"></param>
        /// <param name="etypeid"></param>
        /// <param name="editionname"></param>
        /// <param name="billnumberid"></param>
        /// <returns></returns>
        public bool FZPosting(string DbName, string stypeid, string oldvchcode, string yanshouid, string etypeid, string editionname, string billnumberid)
        {
            return dal.FZPosting(DbName,stypeid,oldvchcode,yanshouid,etypeid,editionname,billnumberid);
        }


        /// <summary>
        /// 过账
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="vchcode"></param>
        /// <param name="newvchcode"></param>
        /// <returns></returns>
        public DataTable Posting(string DbName, string vchcode,string newvchcode)
        {
            return dal.Posting(DbName, vchcode, newvchcode);
        }

        /// <summary>
        /// 获取服装单据列表信息
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="DbNameid"></param>
        /// <returns></returns>
        public bool FzGetDaata(string DbName, string DbNameid)
        {
            return dal.FzGetDaata(DbName, DbNameid);
        }

        public string GerVchcodeById(string DbName, string billnumberid)
        {
            return dal.GerVchcodeById(DbName, billnumberid);
        }

        /// <summary>
        /// 提交质检单（北京）
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public bool SubmitSendCheckBill(YanhuoRootObject back)
        {
            // Only the bill index fields OrderCode, ETypeID_, UserTypeID and BillNumberID go to
            // the interface, with DbName from the root object; EditionName only picks the
            // interface.
            string orderCode = back.Billndex.OrderCode;
            return PhoneInterfaceManger.getPhoneInterfaceVersion(back.EditionName).
                SubmitSendCheckBill(orderCode, back.DbName, back.Billndex.ETypeID_, back.Billndex.UserTypeID, back.Billndex.BillNumberID);
        }

        /// <summary>
        /// Accepts a delivered bill in steps, and any step can stop early: the already-accepted
        /// check, the audit check, the local insert, then submission through the edition interface.
        /// Success is "1" only when all steps run without a failure result or an exception.
        /// </summary>
        public ResponseJson SubmitSendBillCheck(ReqJsonSubmitSendBillCheck json)
        {
            ResponseJson resjson = new ResponseJson();
            try
            {
                // A true IfDraft result for SourceBillID is reported as already accepted
                // (此单据已经验收).
                if (new DBUtility.PhoneInterface.Belrator_BillIndex().IfDraft(json.DbName, json.BillIndex.SourceBillID))
                {
                    resjson.ToResJsonObj("此单据已经验收");
                    return resjson;
                }

                GetApproved userAudits = new GetApproved();
                var Isyansou = userAudits.IsUserAudits(json.BillIndex.SourceBillID, json.BillIndex.BillType, json.BillIndex.CheckUserID, json.DbName, json.EditionName);
                // An IsUserAudits result of 0 returns an empty response with Success unset and no
                // message; 1 means the bill went into review (单据进入审核); any other value lets
                // acceptance go on.
                if (Isyansou == 0)
                {
                    return resjson;
                }
                else if (Isyansou == 1)
                {
                    resjson.ToResJsonObj("单据进入审核");
                    return resjson;
                }

                // A false insert stops here with 验收失败 (acceptance failed), before the edition
                // interface is called.
                if (!dal.InsertSendCheckBill(json))
                {
                    resjson.ToResJsonObj("验收失败");
                    return resjson;
                }
                BasePhoneInterface ipInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // UserID must be filled from LoginID before SubmitSendBillCheck, which receives
                // this same json object.
                json.UserID = ipInterface.GetTypeidByLid(json.DbName,json.LoginID);
                ipInterface.SubmitSendBillCheck(json);
                resjson.Success = "1";
            }
            catch (Exception ex)
            {
                // The exception text goes to ToResJsonObj, as the early exits do with their
                // messages.
                resjson.ToResJsonObj(ex.Message);
            }
            return resjson;
        }
    }
}
