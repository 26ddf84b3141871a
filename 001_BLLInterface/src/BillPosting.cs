/*
 * Checks bills and posts them through a BasePhoneInterface chosen by edition name and a stored
 * procedure on the bill's database. Posting applies its gates in order. For Sale and Retail bills,
 * any card reported with too little balance stops it. For FZNET or FZSIIV editions, the approval
 * check can stop it. Only after both gates does PR_BelratorDlyAccount run, receiving a generated
 * CUID for SamePick and DistinctPick bills and "0" otherwise. The first row of the procedure's
 * result decides Success and supplies the message in GraspBillDlyAccount.
 */
using DBUtility.DBManager;
using DBUtility.PhoneInterface;
using Model.JsonClass;
using System;
using System.Data;
using System.Linq;

namespace BLL.Interface
{
    /// <summary>
    /// 单据过账
    /// </summary>
    public class BillPosting
    {
        /// <summary>
        /// 是否存在单据
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="editionname"></param>
        /// <param name="billnumberid"></param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public bool IfEXistsBillcode(string DbName, string editionname, string billnumberid, string billtype)
        {
            BasePhoneInterface pi = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);
            bool success = pi.IfEXistsBillcode(DbName, billnumberid, billtype);
            return success;
        }

        /// <summary>
        /// 查询单据小类型
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="editionname"></param>
        /// <param name="billnumberid"></param>
        /// <returns></returns>
        public bool IfDataTrue(string DbName, string editionname, string billnumberid, string BillType)
        {
            BasePhoneInterface pi = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);
            bool success = pi.IfDataTrue(DbName, billnumberid, BillType);
            return success;
        }

        /// <summary>
        /// 过账
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public GraspBillDlyAccount Posting(GraspBillDlyAccountObject json)
        {
            GraspBillDlyAccount result = new GraspBillDlyAccount();

            BasePhoneInterface pi = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            //检查客户会员卡余额
            if (json.BillType == "Sale" || json.BillType == "Retail")
            {
                // Each returned row names one card without enough balance. For example, two rows
                // give a Detail of "A余额不足;B余额不足;", and posting returns before the procedure is
                // called.
                DataTable CheckVipBalance = pi.CheckVipBalance(json.DbName, json.BillID, json.BillType);
                if (CheckVipBalance != null && CheckVipBalance.Rows.Count > 0)
                {
                    string no = "";
                    foreach (DataRow dr in CheckVipBalance.Rows)
                    {
                        no += dr["CardNo"] + "余额不足;";
                    }
                    result.Success = "0";
                    result.Detail = no;
                    result.MsgType = "";
                    return result;
                }
            }

            // Upper-casing makes this edition test case-insensitive, whereas CheckVipBalance below
            // matches "FZNet" and "FZS" case-sensitively.
            if (json.EditionName.ToUpper().Contains("FZNET") || json.EditionName.ToUpper().Contains("FZSIIV"))
            {
                //是否审核
                GetApproved approve = new GetApproved();
                // A result of 0 or 1 stops posting with Success "0". 0 means entering the approval
                // flow failed, and 1 means the bill went into approval. Any other value falls
                // through to posting.
                int isApproveResult = approve.IsUserAudits(json.BillID, json.BillType, json.UserID, json.DbName, json.EditionName);
                if (isApproveResult == 0)
                {
                    result.Success = "0";
                    result.Detail = "单据需要审核，无法直接过账";
                    result.MsgType = "进入审核流程失败";
                    return result;
                }
                else if (isApproveResult == 1)
                {
                    result.Success = "0";
                    result.Detail = "单据需要审核，进入审核流程";
                    result.MsgType = "进入审核流程";
                    return result;
                }
            }

            string cuid = "0";
            // Only the two pick bill types get a fresh CUID from CuidOcx. Every other type passes
            // "0" to the procedure.
            if (json.BillType == "SamePick" || json.BillType == "DistinctPick")
            {
                cuid = new CuidOcx.CuidOcx().GetCuid();
            }

            DataTable DlyAccountResult = SQLDBManger.getDbHelper(json.DbName).sql_table_billposting("PR_BelratorDlyAccount", json.BillID, cuid);

            if (DlyAccountResult.Rows.Count > 0)
            {
                // A first column of 0 or more means success, and -1 or less means failure. In both
                // cases the second column becomes Detail and, prefixed with "DlyAccount:",
                // MsgType.
                if (Convert.ToInt32(DlyAccountResult.Rows[0][0]) > -1)
                {
                    result.Success = "1";
                    result.MsgType = "DlyAccount:" + DlyAccountResult.Rows[0][1].ToString();
                    result.Detail = DlyAccountResult.Rows[0][1].ToString();
                }
                else
                {
                    result.Success = "0";
                    result.MsgType = "DlyAccount:" + DlyAccountResult.Rows[0][1].ToString();
                    result.Detail = DlyAccountResult.Rows[0][1].ToString();
                }
            }
            else
            {
                // An empty procedure result counts as success with blank messages.
                result.Success = "1";
                result.Detail = "";
                result.MsgType = "";
            }

            return result;
        }

        /// <summary>
        /// 检查会员卡余额
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        public DataTable CheckVipBalance(string dbName, string editionName, string vchcode, string billType)
        {
            BasePhoneInterface pi = PhoneInterfaceManger.getPhoneInterfaceVersion(editionName);
            // The interface's table is returned only for Sale or Retail bills on editions
            // containing "FZNet" or "FZS". Otherwise the method returns a new table with no
            // columns, so callers see zero rows.
            if (billType == "Sale" || billType == "Retail")
            {
                if (editionName.Contains("FZNet") || editionName.Contains("FZS"))
                {
                    return pi.CheckVipBalance(dbName, vchcode, billType);
                }
            }
            return new DataTable();
        }

        /// <summary>
        /// This carries Posting's outcome: Success is "1" or "0", MsgType is a short category and
        /// Detail is the message text.
        /// </summary>
        public class GraspBillDlyAccount
        {
            public string Success { get; set; }
            public string MsgType { get; set; }
            public string Detail { get; set; }
        }
    }
}
