/*
 * Handles the bill approval workflow through an edition-specific phone interface picked by
 * EditionName. It counts and lists bills waiting for approval, checks whether a bill already has
 * an approval record, submits or reverses an approval, reads who may approve or void, and builds
 * an approval history. Most methods first convert the incoming bill type with
 * Billtype.ConverToGraspBillID, write it back into the request object, and then map DataTable rows
 * into string-only result classes. SubmitBillAudit hands the approval itself to BillAuditingDeal,
 * which turns the interface's result code into messages. IsUserAudits combines a permission check
 * with a sub-approval step.
 */
using DBUtility.PhoneInterface;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DBUtility;

namespace BLL.Interface
{
    /// <summary>
    /// 获取待审核单据列表
    /// </summary>
    public class GetApproved
    {

        /// <summary>
        /// 查询审核单据统计
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public List<AuditBillQtyData> GetAuditBillQty(GetAuditBillQty json)
        {

            // One entry is added per row in table order, so an empty table gives an empty list.
            List<AuditBillQtyData> data = new List<AuditBillQtyData>();

            BasePhoneInterface phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
            DataTable dt = phoneInterface.GetAuditBillQty(json);
            foreach (DataRow dr in dt.Rows)
            {
                data.Add(new AuditBillQtyData()
                {
                    BillQty = dr["BillQty"].ToString(),
                    BillType = dr["BillType"].ToString(),
                    BillTypeName = dr["BillTypeName"].ToString(),
                });
            }
            return data;
        }

        /// <summary>
        /// 获取待审核单据列表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public List<ApprovedBillListData> GetApprovedBillList(GetApprovedBillList json)
        {
            List<ApprovedBillListData> data = new List<ApprovedBillListData>();
            BasePhoneInterface phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            // The converted value overwrites json.BillType, so the caller's object holds the
            // converted type after this call.
            json.BillType = Billtype.ConverToGraspBillID(json.BillType, json.DbName);//对传过来的单据编号进行转换
            DataTable dt = phoneInterface.GetApprovedBillList(json);
            foreach (DataRow dr in dt.Rows)
            {
                data.Add(
                    new ApprovedBillListData
                    {
                        BillNumberID = dr["BillNumberID"].ToString(),
                        BillCode = dr["BillCode"].ToString(),
                        BillDate = dr["BillDate"].ToString(),
                        BillTotal = dr["BillTotal"].ToString(),
                        BillType = dr["BillType"].ToString(),
                        BillTypeName = dr["BillTypeName"].ToString(),
                        Comment = dr["Comment"].ToString(),
                        Explain = dr["Explain"].ToString(),
                        BTypeID = dr["BTypeID"].ToString(),
                        BTypeName = dr["BTypeName"].ToString(),
                        ETypeID = dr["ETypeID"].ToString(),
                        ETypeName = dr["ETypeName"].ToString(),
                        CheckeName = dr["CheckeName"].ToString(),
                        AudType = dr["AudType"].ToString(),
                        BranchID = dr["BranchID"].ToString(),
                        BranchName = dr["BranchName"].ToString()
                    }
                    );
            }
            return data;
        }

        /// <summary>
        /// 查询审核单据统计数据
        /// </summary>
        public class AuditBillQtyData{
            /// <summary>
            /// 单据编号
            /// </summary>
            public string BillType { get; set; }
            /// <summary>
            /// 单据名称
            /// </summary>
            public string BillTypeName { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public string BillQty { get; set; }
        }
        /// <summary>
        /// Each field is filled by GetApprovedBillList from the ToString of the same-named column,
        /// with no trimming.
        /// </summary>
        public class ApprovedBillListData
        {
            /// <summary>
            /// 单据ID
            /// </summary>
            public string BillNumberID { get; set; }
            /// <summary>
            /// 单据编号
            /// </summary>
            public string BillType { get; set; }
            /// <summary>
            /// 单据名称
            /// </summary>
            public string BillTypeName { get; set; }
            /// <summary>
            /// 制单日期
            /// </summary>
            public string BillDate { get; set; }
            /// <summary>
            /// 单据编号
            /// </summary>
            public string BillCode { get; set; }
            /// <summary>
            /// 合成金额
            /// </summary>
            public string BillTotal { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string Comment { get; set; }
            /// <summary>
            /// 摘要
            /// </summary>
            public string Explain { get; set; }
            /// <summary>
            /// 制单人
            /// </summary>
            public string CheckeName { get; set; }
            /// <summary>
            /// 单位ID
            /// </summary>
            public string BTypeID { get; set; }
            /// <summary>
            /// 单位名称
            /// </summary>
            public string BTypeName { get; set; }
            /// <summary>
            /// 业务员ID
            /// </summary>
            public string ETypeID { get; set; }
            /// <summary>
            /// 业务员名称
            /// </summary>
            public string ETypeName { get; set; }
            /// <summary>
            /// 审核方式
            /// </summary>
            public string AudType { get; set; }
            /// <summary>
            /// 部门ID
            /// </summary>
            public string BranchID { get; set; }
            /// <summary>
            /// 部门名称
            /// </summary>
            public string BranchName { get; set; }
        }

        /// <summary>
        /// 判断重复审核：单据已进入审核流程(有审核记录)时返回其制单日期、制单人，未进入时返回空列表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public List<BillAuditRepeatData> GetBillAuditRepeat(GetBillAuditRepeat json)
        {
            BasePhoneInterface phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
            List<BillAuditRepeatData> data = new List<BillAuditRepeatData>();
            // 审核记录表头即审核历史的第一个结果集
            GetBillAuditHistory history = new GetBillAuditHistory()
            {
                DbName = json.DbName,
                EditionName = json.EditionName,
                BillNumberD = json.BillNumberID,
                BillType = Billtype.ConverToGraspBillID(json.BillType, json.DbName)//对传过来的单据编号进行转换
            };
            // The interface is called directly rather than through this class's
            // GetBillAuditHistory. That method would run ConverToGraspBillID again on the already
            // converted type and would merge in staff rows. Each row of the header table becomes
            // one entry.
            DataTable dt = phoneInterface.GetBillAuditHistory(history).Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                data.Add(new BillAuditRepeatData()
                {
                    BillDate = dr["BillDate"].ToString(),
                    FullName = dr["FullName"].ToString()
                });
            }
            return data;
        }

        /// <summary>
        /// 单据审核校验
        /// </summary>
        public class BillAuditRepeatData
        {
            /// <summary>
            /// 制单日期
            /// </summary>
            public string BillDate { get; set; }
            /// <summary>
            /// 制单人
            /// </summary>
            public string FullName { get; set; }
        }

        /// <summary>
        /// 查询审核单据历史数据
        /// </summary>
        public class BillAuditHistoryData
        {
            /// <summary>
            /// 制单日期
            /// </summary>
            public string BillDate { get { return _BillDate; } set { _BillDate = value; } }
            /// <summary>
            /// The backing fields default to empty text. This lets GetBillAuditHistory call Trim on
            /// BillDate for staff entries that never matched a record, and unset reasons, durations
            /// and departments read as empty rather than null.
            /// </summary>
            private string _BillDate = "";
            /// <summary>
            /// 审核人
            /// </summary>
            public string AuditUser { get; set; }
            /// <summary>
            /// 审核状态
            /// </summary>
            public string AudState { get; set; }
            /// <summary>
            /// 审核原因
            /// </summary>
            public string AuditReson { get { return _AuditReson; } set { _AuditReson = value; } }
            private string _AuditReson = "";
            /// <summary>
            /// 审核层级   值为0，表示发起人
            /// </summary>
            public string AuditLevel { get; set; }
            /// <summary>
            /// 审核层级名称
            /// </summary>
            public string AuditLevelName { get; set; }
            /// <summary>
            /// 审核时间
            /// </summary>
            public string UseTime { get { return _UseTime; } set { _UseTime = value; } }
            private string _UseTime = "";
            public string DeptName { get { return _DeptName; } set { _DeptName = value; } }
            private string _DeptName = "";
        }

        /// <summary>
        /// 提交单据审核返回数据
        /// </summary>
        public class SubmitBillAuditData
        {
            /// <summary>
            /// 1成功，0失败
            /// </summary>
            public string Success { get; set; }
            /// <summary>
            /// 类型
            /// </summary>
            public string MsgType { get; set; }
            /// <summary>
            /// 信息
            /// </summary>
            public string Detail { get; set; }
        }



        /// <summary>
        /// 获取是否可作废/作废谁审核
        /// </summary>
        public class GetBillAuditReasonReturn
        {
            /// <summary>
            /// 审核方式
            /// </summary>
            public string AuditMode { get; set; }
            /// <summary>
            /// 是否有审核校验
            /// </summary>
            public string HasAuditCheck { get; set; }
            /// <summary>
            /// 审核原因
            /// </summary>
            public string AuditReason { get; set; }
            /// <summary>
            /// GetBillAuditReason always sets this to empty text.
            /// </summary>
            public string Comment { get; set; }
        }
        /// <summary>
        /// 提交单据审核
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public List<SubmitBillAuditData> SubmitBillAudit(SubmitBillAudit json)
        { 
            List<SubmitBillAuditData> laul=new List<SubmitBillAuditData>();
            // This failure message is the default, so any AuditType other than "1" or "2" returns
            // it unchanged. The list always carries exactly one message.
            SubmitBillAuditData daulmessgel = new SubmitBillAuditData() { Detail = "审核失败", MsgType = "审核类型为空", Success = "0" };
            BasePhoneInterface phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            Belrator_BillIndex wBillIndex = new Belrator_BillIndex();

            if (json.AuditType == "1")//审核
            {
                // The original type text is kept because the checks below test names such as "Buy"
                // and "Sale". Meanwhile json.BillIType is replaced with the index code "0", "1" or
                // "2" from GetBillIndexType before the approval itself.
                string strBillIType = json.BillIType;
                json.BillIType = GetBillIndexType(json.BillIType);//转换为单据索引标识
                // The edition match here is case-sensitive. Only FZNet editions with an
                // AuditCheckBillID and one of the eight listed purchase, sale, pick or move types
                // go through the extra check. Every other approval goes straight to
                // BillAuditingDeal.
                if (json.EditionName.Contains("FZNet") && !string.IsNullOrEmpty(json.AuditCheckBillID))
                {
                    if (strBillIType == "Buy" || strBillIType == "BuyBack" || strBillIType == "Sale" || strBillIType == "SaleBack"
                    || strBillIType == "SamePick" || strBillIType == "SameSendCheck" || strBillIType == "DistinctMove" || strBillIType == "DistinctPick")
                    {
                        // A positive count means the check data was stored. IsLastLevel then runs,
                        // and AuditCheckData must write the check back before the approval can go
                        // ahead. A failure at either step skips BillAuditingDeal and reports which
                        // step failed.
                        int ReturnResult = wBillIndex.SubmitAuditCheckData(json, strBillIType);
                        {
                            if (ReturnResult > 0)
                            {
                                phoneInterface.IsLastLevel(json, strBillIType);
                                if (phoneInterface.AuditCheckData(json, strBillIType))//回写管家婆表
                                {
                                    BillAuditingDeal(json, ref daulmessgel, phoneInterface);//进行审核
                                }

                                else
                                {
                                    daulmessgel.Detail = "回写管家婆校验失败";
                                    daulmessgel.MsgType = "回写管家婆校验失败";
                                    daulmessgel.Success = "0";
                                }
                            }
                            else
                            {
                                daulmessgel.Detail = "提交物联通表失败";
                                daulmessgel.MsgType = "提交物联通表失败";
                                daulmessgel.Success = "0";
                            }

                        }
                    }
                    else
                    { //进行审核
                        BillAuditingDeal(json, ref daulmessgel, phoneInterface);
                    }

                }
                else
                {
                    BillAuditingDeal(json, ref daulmessgel, phoneInterface);
                }
            }
            else if (json.AuditType == "2")//反审核
            {
                // Reversal converts the type with ConverToGraspBillID rather than
                // GetBillIndexType. The interface returns "0" on success, and any other text is
                // passed back as Detail.
                json.BillIType= Billtype.ConverToGraspBillID(json.BillIType, json.DbName);//对传过来的单据编号进行转换
                string result=phoneInterface.UnCheckBill(json);
                if (result == "0")
                {
                    daulmessgel.Detail = "反审核成功";
                    daulmessgel.Success = "1";
                }
                else
                {
                    daulmessgel.Detail = result;
                }
            }

            laul.Add(daulmessgel);
            return laul;
        }
        /// <summary>
        /// 审核并过账
        /// </summary>
        /// <param name="json"></param>
        /// <param name="sub"></param>
        /// <param name="obj"></param>
        public void BillAuditingDeal(SubmitBillAudit json, ref SubmitBillAuditData sub, BasePhoneInterface obj)
        { 
            // Only "0" marks success. The codes -18, -10 and -13 each get their own MsgType, and
            // every other code gets the generic rule message. In all failure cases Detail and
            // Success keep the failure defaults set by the caller.
            string result=obj.BillAuditingDeal(json);
            if (result == "0")
            {
                sub.Detail = "审核成功" ;
                sub.MsgType = "1";
                sub.Success = "1";
            }
            else if (result == "-18")
            {
                sub.MsgType = "此单据的审核记录不存在";
            }
            else if (result == "-10")
            {
                sub.MsgType = "此单据已审核";
            }
            else if (result == "-13")
            {
                sub.MsgType = "单据审核不通过，无需再审核";
            }
            else
            {
               sub.MsgType="该人员审核单据不符合系统规则";
            }
        }

        /// <summary>
        /// 获取单据索引标识
        /// </summary>
        /// <param name="BillIType"></param>
        /// <returns></returns>
        public string GetBillIndexType(string BillIType)
        { 
            // Order and notice types are matched case-insensitively, while "8" must match exactly.
            // For example, "saleorder" gives "0", "SaleNotice" gives "2", and "Sale" or any
            // unlisted type gives "1". A null type throws on ToUpper.
            if (BillIType.ToUpper()=="SALEORDER" || BillIType=="8" || BillIType.ToUpper()=="BUYORDER" || BillIType.ToUpper()=="SENDORDER")
            {
                return "0";
            }
            else if (BillIType.ToUpper()=="BUYNOTICE".ToUpper() 
                || BillIType.ToUpper()=="BUYBACKNOTICE".ToUpper() 
                || BillIType.ToUpper()=="SALENOTICE".ToUpper() 
                || BillIType.ToUpper()=="SALEBACKNOTICE".ToUpper())
            {
                return "2";
            }
            return "1";
        }
        /// <summary>
        /// 获取当前单据可审核人
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public string GetBillAndits(GetBillAndits json)
        {
            BasePhoneInterface phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
            json.BillType = Billtype.ConverToGraspBillID(json.BillType, json.DbName);//对传过来的单据编号进行转换
            string data = phoneInterface.GetBillAndits(json);
            // The interface text is placed between quotes as-is to form a one-field object.
            return "{\"Reason\":\"" + data + "\"}";
            
        }
        /// <summary>
        /// 获取是否可作废/作废谁审核
        /// </summary>
        /// <returns></returns>
        public ResponseJson GetBillAuditReason(GetBillAuditReason json)
        {
            ResponseJson resJson = new ResponseJson();
            try
            {
                BasePhoneInterface phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                json.BillType = Billtype.ConverToGraspBillID(json.BillType, json.DbName);//对传过来的单据编号进行转换
                string result = phoneInterface.GetBillAuditReason(json);
                // The interface returns comma-separated fields in the order audit mode,
                // audit-check flag, reason. Fewer than three fields throw
                // IndexOutOfRangeException, and a null result throws on ToString; both are caught
                // below and reported with the exception message. Fields beyond the third are
                // ignored.
                if(!string.IsNullOrEmpty(result.ToString()))
                {
                    string[] reasonValue = result.Split(',');
                    GetBillAuditReasonReturn GetBillAuditReasonReturnObs=new GetBillAuditReasonReturn(){
                         AuditMode=reasonValue[0]
                        ,HasAuditCheck=reasonValue[1]
                        ,AuditReason=reasonValue[2]
                        ,Comment=""
                
                    };
                    resJson.ToResJsonObj(GetBillAuditReasonReturnObs);
                }
                else
                {
                    resJson.ToResJsonObj("读取数据失败", "读取数据失败");
                }
            }
            catch (Exception ex)
            {
                resJson.ToResJsonObj(ex.Message, "读取数据失败");
            }
            return resJson;
        }
        /// <summary>
        /// 获取审核历史
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public List<BillAuditHistoryData> GetBillAuditHistory(GetBillAuditHistory json)
        {
            BasePhoneInterface phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            List<BillAuditHistoryData> data = new List<BillAuditHistoryData>();

            json.BillType = Billtype.ConverToGraspBillID(json.BillType, json.DbName);//对传过来的单据编号进行转换
            DataSet dsBillAuditHistory = phoneInterface.GetBillAuditHistory(json);
            // Tables[0] is a header row carrying BillDetail, AuditingType, CreateDate and
            // FullName. Tables[1] lists the staff on the approval path. Both tables must exist, or
            // the indexing here throws.
            DataTable dt = dsBillAuditHistory.Tables[0];
            DataTable dt2 = dsBillAuditHistory.Tables[1];//员工信息
           
            

            //审核记录存储在BillDetail中，记录之间与字段之间各以分隔符分割
            if (dt != null && dt.Rows.Count > 0)
            {
                // Each record splits on 'ж' into five fields: date, step name, approver, state and
                // reason. The approver is a user name on FZNet editions and an employee ID
                // otherwise, and a record with fewer than five fields throws when indexed.
                string[] bills = dt.Rows[0]["BillDetail"].ToString().Split('и');
                if (dt2 != null && dt2.Rows.Count > 0)
                {
                    // AuditUsInf keeps the last relabeled record whose approver is "00000". That
                    // record is therefore added once after the staff loop, not once per staff
                    // member.
                    string AuditUsInf = string.Empty;
                    foreach (DataRow dr in dt2.Rows)
                    {
                        // Step "0" is remapped to "999" because "0" marks the initiator entry
                        // inserted later. AudState "-1" means not yet approved, and it stays that
                        // way when no record matches this person.
                        var t = new BillAuditHistoryData()
                        {
                            AuditUser = dr["UserName"].ToString(),
                            AuditLevelName =  dr["StepName"].ToString(),
                            AuditLevel = dr["AuditingStep"].ToString()=="0"?"999":dr["AuditingStep"].ToString(),
                            AudState = "-1",
                            DeptName=dr["DeptName"].ToString(),
                        };
                        // When several records match the same person, the last one in BillDetail
                        // wins.
                        foreach (string bill in bills)
                        {
                            if (!string.IsNullOrEmpty(bill))
                            {
                                string[] TempArray = bill.Split('ж');
                                if (json.EditionName.ToUpper().Contains("FZNET"))
                                {
                                    if (TempArray[2] == t.AuditUser)
                                     {
                                        t.AudState = TempArray[3];
                                        t.AuditReson = TempArray[4];
                                        t.BillDate = TempArray[0];
                                     }
                                }
                                else
                                {
                                    if (TempArray[2] == dr["ETypeID"].ToString())
                                    {
                                        t.AudState = TempArray[3];
                                        t.AuditReson = TempArray[4];
                                        t.BillDate = TempArray[0];
                                    }
                                    if (TempArray[2] == "00000")
                                    {
                                        TempArray[1] = "超级用户特审";
                                        TempArray[2] = "管理员";
                                        AuditUsInf = string.Join("ж",TempArray);
                                    }
                                 
                                }
                                
                            }
                        }
                        data.Add(t);
                    }

                    if (!string.IsNullOrEmpty(AuditUsInf))
                    {
                        string[] TempArray = AuditUsInf.Split('ж');
                        data.Add(new BillAuditHistoryData()
                        {
                           BillDate = TempArray[0],
                           AuditLevelName = TempArray[1],
                           AuditUser = TempArray[2],
                           AudState = TempArray[3],
                           AuditReson =TempArray[4],
                            AuditLevel ="999",
                           UseTime=""
                        });
                    }
                        //对审核历史记录进行了排序 先通过审核级别进行排序 可能存在1级审核和3级审核同一人员审核的时候 再根据通过、未通过、未审核 ；然后再是通过的时候根据时间进行排序 
                    data=(from T in data
                          orderby T.AuditLevel, Convert.ToInt32(T.AudState) descending,T.BillDate
                          select T).ToList();
                    //非逐级审核时，先根据通过、未通过、未审核，再根据时间，最后根据审核级别进行排序
                    if (dt.Rows[0]["AuditingType"].ToString() != "1")
                    {
                        data = (from T in data
                                orderby Convert.ToInt32(T.AudState) descending, T.BillDate, T.AuditLevel
                                select T).ToList();
                    }
                    // The initiator is inserted after sorting, so it always stays first. FZNet
                    // editions keep CreateDate's raw text, while other editions format it as
                    // yyyy-MM-dd.
                    data.Insert(0, new BillAuditHistoryData
                    {
                        BillDate = json.EditionName.ToUpper().Contains("FZNET") ? dt.Rows[0]["CreateDate"].ToString() : Convert.ToDateTime(dt.Rows[0]["CreateDate"]).ToString("yyyy-MM-dd"),
                        AuditUser = dt.Rows[0]["FullName"].ToString(),
                        AudState = "",
                        AuditLevel = "0",
                        AuditLevelName = "发起",
                        UseTime = "",
                    });
                }
                else
                {
                    // Without staff rows, every record becomes a level-999 entry in stored order,
                    // with no sorting and no initiator entry.
                    foreach (string bill in bills)
                    {
                        if (!string.IsNullOrEmpty(bill))
                        {
                            string[] TempArray = bill.Split('ж');
                            data.Add(new BillAuditHistoryData()
                            {
                                BillDate = TempArray[0],
                                AuditLevelName = TempArray[1],
                                AuditUser = TempArray[2],
                                AudState = TempArray[3],
                                AuditReson = TempArray[4],
                                AuditLevel="999"
                            });
                        }
                    }
                }
                //计算处理时间  以发起时间为开始

                string dtm = dt.Rows[0]["CreateDate"].ToString();
                //审核时长的计算，逐级审核时以上一步的审核时间为开始
                foreach (var item in data)
                {
                    // The initiator and entries with a blank date keep UseTime empty. Other
                    // durations are whole days from dtm, and a date whose text equals dtm gives
                    // "0". In stepwise mode, when AuditingType is "1", dtm then moves to this
                    // entry's date. Example: a bill created on day 1 is approved at level 1 on day
                    // 3 and at level 2 on day 7; stepwise mode gives 2 and 4, and any other mode
                    // gives 2 and 6.
                    if (!string.IsNullOrWhiteSpace(item.BillDate.Trim()) && item.AuditLevel!="0")
                    {
                        if (dtm == item.BillDate)
                        {
                            item.UseTime = "0";
                        }
                        else
                        {
                            item.UseTime = DateDiff(Convert.ToDateTime(dtm), Convert.ToDateTime(item.BillDate)).ToString();
                            if (dt.Rows[0]["AuditingType"].ToString() == "1")
                            {
                                dtm = item.BillDate;
                            }
                        }
                        //审核层级为999时，以发起时间作为参考
                        if (item.AuditLevel == "999")
                        {
                            // Level-999 entries are always measured from CreateDate, replacing the
                            // value just computed.
                            item.UseTime = DateDiff(Convert.ToDateTime(dt.Rows[0]["CreateDate"].ToString()), Convert.ToDateTime(item.BillDate)).ToString();
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Both times are cut to their date by a round trip through the short date string, so 23:00
        /// to 01:00 the next day counts as 1 day. Because the result is absolute, the order of the
        /// two arguments does not matter.
        /// </summary>
        private int DateDiff(DateTime dateStart, DateTime dateEnd)
        {
            DateTime dateStart1 = Convert.ToDateTime(dateStart.ToShortDateString());
            DateTime dateEnd1 = Convert.ToDateTime(dateEnd.ToShortDateString());
                return Math.Abs((dateEnd1 - dateStart1).Days);   
        }

        /// <summary>
        /// 判断登陆用户是否可审核单据
        /// </summary>
        /// <param name="billID"></param>
        /// <param name="billType"></param>
        /// <param name="loginID"></param>
        /// <param name="dBName"></param>
        /// <param name="editionName"></param>
        /// <returns>
        /// 返回值：
        /// 1：审核成功
        /// 0：审核失败
        /// -1：无审核权限
        /// </returns>
        public int IsUserAudits(string billID, string billType, string loginID, string dBName,string editionName)
        {
            BasePhoneInterface phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(editionName);
            // The bill type is converted two ways: ConverToGraspBillID for the sub-approval and
            // GetBillIndexType for the permission check. Without permission the method returns -1
            // and never calls SubAudits. With permission, a false result from SubAudits gives 0
            // and a true result gives 1.
            string billIDType = Billtype.ConverToGraspBillID(billType, dBName);
            string BillIndexType = GetBillIndexType(billType);
            if (phoneInterface.IsUserAudits(billID, BillIndexType, dBName, loginID))
            {
                if (!phoneInterface.SubAudits(billID, billIDType, BillIndexType, loginID, dBName) )
                {
                    return 0;
                }
                return 1;
            }

            return -1;
        }
    }



}
