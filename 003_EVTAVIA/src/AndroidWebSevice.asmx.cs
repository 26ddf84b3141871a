/*
 * Exposes an ASMX web service in which nearly every operation takes one JSON string, deserializes
 * it with Newtonsoft.Json into a request type, hands the fields to a business class from
 * BLL.Interface or DBUtility.PhoneInterface, and returns the result serialized back to JSON. The
 * longest path is bill submission. UpLoadBelratorBillServer runs IfEditBill, the duplicate check,
 * SaveWltData and ExecProduceObneniaData in that order, then the optional approval,
 * SaleOrderDeposit and IsAuditing steps. Other operations store acceptance data, images, sign-ins
 * and attendance in the database and under the UserData folder, or pass report filters through,
 * often replacing a blank ID and setting a tag. The class declares no fields, so calls share only
 * the database and the files they write.
 */
using BLL.Interface;
using DBUtility;
using Model;
using Model.JsonClass;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Xml;

namespace EVTAVIA
{
    /// <summary>
    /// AndroidWebSevice 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class AndroidWebSevice : System.Web.Services.WebService
    {
        /// <summary>
        /// Envelope that the print upload, acceptance upload and image upload operations return as
        /// a one-element JSON array. ReturnValues carries SUC, FAI or, for an order already
        /// accepted, a message text.
        /// </summary>
        public class ReturnValue
        {
            public string ReturnValues { get; set; }
        }
        /// <summary>
        /// 传入参数过滤
        /// </summary>
        /// <param name="Val"></param>
        /// <returns></returns>
        private string FilterVal(string Val)
        {
            // Returns an empty string for null or empty input. Otherwise it deletes single quotes
            // and double dashes, swaps several ASCII symbols for full-width or other replacement
            // characters, and HTML-escapes ampersand, less-than and greater-than. The ampersand is
            // escaped before the angle brackets so that the entities they produce are not escaped
            // a second time: a<b becomes a&lt;b, not a&amp;lt;b. TestZT is the caller in this
            // class.
            if (Val == null)
                return string.Empty;
            else if (Val == string.Empty)
                return string.Empty;
            else
                return Val.Replace("'", "").Replace("--", "").Replace(";", "；")
                    .Replace(",", ",").Replace("?", "?").Replace("(", "(")
                    .Replace(")", ")").Replace("@", "＠").Replace("=", "＝")
                    .Replace("+", "＋").Replace("*", "＊").Replace("#", "＃")
                    .Replace("%", "％").Replace("$", "￥").Replace("&", "&amp;")
                    .Replace("<", "&lt;").Replace(">", "&gt;");
        }
        /// <summary>
        /// 写入文本日志
        /// </summary>
        /// <param name="MethodName"></param>
        /// <param name="content"></param>
        private static string FileNamePart(string name)
        {
            // Drops every character that Path.GetInvalidFileNameChars reports, by splitting on
            // those characters and joining the pieces, so user text can become part of a file
            // name; on Windows A/B:C becomes ABC. Null or empty input gives an empty string. The
            // customer, attendance and inspection photo methods pass names and time text through
            // it before building save paths.
            if (string.IsNullOrEmpty(name))
                return string.Empty;
            return string.Concat(name.Split(Path.GetInvalidFileNameChars()));
        }
        /// <summary>
        /// Appends one framed entry per call to a per-day text file in a Log folder under UserData
        /// in the application root. The file name is the eight-digit local date followed by
        /// Log.txt, so all entries from one day share one file; each entry holds the method name,
        /// the local timestamp and the content text.
        /// </summary>
        private void WriteLog(string MethodName, string content)
        {
            string sFilePath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\\Log\";
            // File.CreateText and File.AppendText cannot open a file in a folder that does not
            // exist, so the folder is created on first use.
            if (!Directory.Exists(sFilePath)) { Directory.CreateDirectory(sFilePath); }
            DateTime n = DateTime.Now;
            string strFilePath = sFilePath + n.ToString("yyyyMMdd") + "Log.txt";
            StringBuilder sb = new StringBuilder();
            sb.Append("---------------------------------------" + MethodName + "-----------------------------------------\r\n");
            sb.Append(n + ":" + "params:    " + content + "\r\n");
            sb.Append("-----------------------------------------------------------\r\n\r\n");
            StreamWriter sw;
            // CreateText starts a new file and AppendText continues an existing one; either way
            // the writer is positioned at the end.
            if (!(File.Exists(strFilePath)))
            {
                sw = File.CreateText(strFilePath);
            }
            else
            {
                sw = File.AppendText(strFilePath);
            }
            // The block already ends with a blank line and WriteLine adds one more line break, so
            // consecutive entries are separated by two empty lines.
            sw.WriteLine(sb.ToString());
            sw.Flush();
            // Flush followed by Close writes the buffer and releases the file handle, so the next
            // call can open the same file.
            sw.Close();
        }

        /// <summary>
        /// Wrapper that GetDateTime serializes, so the client receives an object with a single
        /// DateTime property holding the formatted time text.
        /// </summary>
        public class ServerTime
        {
            public string DateTime { get; set; }
        }

        /// <summary>
        /// IList转换成DataTable
        /// </summary>
        /// <param name="list">IList泛型</param>
        /// <returns></returns>
        public static DataTable ToDataTable(IList list)
        {
            // Builds a DataTable by reflection. The columns come from the public properties of the
            // first element's runtime type, and each element adds one row of its property values
            // in the same order. An empty list yields a table with no columns and no rows, and a
            // null list throws at Count. Every element is read with the first element's
            // PropertyInfo objects, so an element of another type makes GetValue throw.
            // SaveWltData and UpLoadBillAcceptanceServer use the table to read BillList rows by
            // column name.
            DataTable result = new DataTable();
            if (list.Count > 0)
            {
                // Only list[0] decides the schema; a null first element throws here, before any
                // column exists.
                PropertyInfo[] propertys = list[0].GetType().GetProperties();
                foreach (PropertyInfo pi in propertys)
                {
                    // Column names equal the property names. DataTable name lookup falls back to a
                    // case-insensitive match, which is how reads such as detailRowID or kTypeID2_
                    // in the callers can reach a property spelled with different casing.
                    result.Columns.Add(pi.Name, pi.PropertyType);
                }

                for (int i = 0; i < list.Count; i++)
                {
                    ArrayList tempList = new ArrayList();
                    foreach (PropertyInfo pi in propertys)
                    {
                        object obj = pi.GetValue(list[i], null);
                        tempList.Add(obj);
                    }
                    object[] array = tempList.ToArray();
                    // With no primary key, LoadDataRow always appends a new row. Passing true
                    // accepts the changes at once, so the row is marked unchanged.
                    result.LoadDataRow(array, true);
                }
            }
            return result;
        }
        #region 提交单据

        /// <summary>
        /// Submits one bill and replies with a JSON array of UpLoadBelratorBillServerData. Success
        /// is 1 or 0, and ReValue carries the voucher code once one exists. The steps run in a
        /// fixed order: edit check, stock-check preparation check, duplicate check, SaveWltData,
        /// ExecProduceObneniaData, clearing of the edited original, total recalculation, optional
        /// approval, optional deposit bill, and finally posting or a draft reply. Most paths return
        /// one element. When the deposit bill fails, its failure entry is followed by the posting
        /// or draft entry, so the array holds two.
        /// </summary>
        [WebMethod(Description = "提交单据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpLoadBelratorBillServer(string BelratorValue)
        {
            List<UpLoadBelratorBillServerData> li = new List<UpLoadBelratorBillServerData>();
            try
            {
                //反序列化对象
                string Msg = "FAI";
                // A null or malformed BelratorValue throws here and ends in the catch at the
                // bottom, which returns the exception message as MsgType with Success 0.
                RootObject back = (RootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(RootObject));
                Model.Belrator_BillIndex o_Belrator_BillIndex = new Model.Belrator_BillIndex();
                BLL.Interface.Belrator_BillIndex Belrator_Bill = new BLL.Interface.Belrator_BillIndex();
                BLL.Interface.SubmitBill subBill = new BLL.Interface.SubmitBill();
                // The ID inside Billndex drives the duplicate check and the voucher lookup. Later
                // steps such as ClearBill and the total recalculation read back.BillNumberID at
                // the root instead, so both values are passed on to the business layer.
                string BillNumberID = back.Billndex.BillNumberID;
                //判断是否是修改单据（如果是单据修改，先验证原单据能否修改）
                if (back.Billndex.IfEditBill == "1")
                {
                    // IfEditBill returns an empty string when the original bill may be replaced.
                    // Any other text is the reason, which is sent back as MsgType; nothing has
                    // been saved at this point.
                    Msg = IfEditBill(back);
                    if (!string.IsNullOrEmpty(Msg))
                    {
                        li.Add(new UpLoadBelratorBillServerData() { Detail = "原单不可编辑", MsgType = Msg, ReValue = "", Success = "0" });
                        return JsonConvert.SerializeObject(li);
                    }
                }

                //检验盘点准备
                if (back.Billndex.BillType == "StockCheck")
                {
                    // For a StockCheck bill, the warehouse in KTypeID_ must have stock-check
                    // preparation open. Checking before the save means a refused count leaves no
                    // saved bill behind. ExecProduceObneniaData repeats the same check after the
                    // save.
                    if (!subBill.FzGetDaata(back.DbName, back.Billndex.KTypeID_))
                    {
                        li.Add(new UpLoadBelratorBillServerData() { Detail = "盘点准备未开启", MsgType = "盘点准备未开启", ReValue = "", Success = "0" });
                        return JsonConvert.SerializeObject(li);
                    }
                }
                //判断唯一性
                if (Belrator_Bill.Exists(back.DbName, BillNumberID))
                {
                    //查询出单据的状态
                    string idexStatic = Belrator_Bill.GetState(back.DbName, BillNumberID);
                    // A resubmitted bill is not saved twice. State 3 is answered as success
                    // (Success 1, with a message that the bill exists), so repeating a finished
                    // submission still reports success. Any other state fails, and the state is
                    // appended to the message.
                    if (idexStatic == "3")
                    {
                        Msg = "SUC";
                        li.Add(new UpLoadBelratorBillServerData() { Detail = "", MsgType = "单据已存在", ReValue = "", Success = "1" });
                        return JsonConvert.SerializeObject(li);
                    }
                    else
                    {
                        Msg = "FAI";
                        li.Add(new UpLoadBelratorBillServerData() { Detail = "", MsgType = "单据已存在，state：" + idexStatic, ReValue = "", Success = "0" });
                        return JsonConvert.SerializeObject(li);
                    }
                }
                Msg = "FAI";
                // SaveWltData returns 1 only when the header, detail rows and payments were
                // inserted. A return of 0 covers both a refused insert and an exception, which
                // SaveWltData swallows.
                if (SaveWltData(back) > 0)
                {
                    //存储过程的执行
                    string xx = ExecProduceObneniaData(back, ref Msg);
                    // ExecProduceObneniaData answers ok, FAI, or StockCheck when preparation had
                    // closed by submission time; only ok continues.
                    if (xx == "ok")
                    {
                        //清除原单据数据: only once the edited bill is saved
                        if (back.Billndex.IfEditBill == "1") new BLL.Interface.belrator_cusstock().ClearBill(back.DbName, back.Billndex.BillType, back.Billndex.EditBillID, back.BillNumberID);
                        // The recalculation uses the version-specific interface picked from
                        // EditionName and receives the client's sumTotal text. It runs after the
                        // submit step and after any clearing of the edited original.
                        global::DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(back.EditionName).UpdateBelrator_BillArApTotal(back.BillNumberID, back.DbName, back.Billndex.sumTotal);//提交单据重新计算

                        //根据ID查出单据编号
                        string vchcode = subBill.GerVchcodeById(back.DbName, BillNumberID);

                        //判断订单是否进入审核流程
                        if (back.EditionName.ToUpper().Contains("FZNET") || back.EditionName.ToUpper().Contains("FZSIIV"))
                        {
                            // Only edition names containing FZNET or FZSIIV, compared in upper
                            // case, enter approval. An IsUserAudits result of 0 or 1 ends the
                            // request with Success 1 in both cases, before any deposit bill or
                            // posting. Any other value falls through to the steps below as if
                            // approval did not apply.
                            int type = new GetApproved().IsUserAudits(vchcode, back.Billndex.BillType, back.Billndex.UserTypeID, back.DbName, back.EditionName);
                            if (type == 0)
                            {
                                li.Add(new UpLoadBelratorBillServerData() { Detail = "单据进入审核流程失败", MsgType = "单据进入审核流程失败", ReValue = vchcode, Success = "1" });
                                return JsonConvert.SerializeObject(li);

                            }
                            else if (type == 1)
                            {
                                li.Add(new UpLoadBelratorBillServerData() { Detail = "单据进入审核", MsgType = "单据进入审核流程", ReValue = vchcode, Success = "1" });
                                return JsonConvert.SerializeObject(li);
                            }
                        }
                        //服装销售订单：生成订金，收款单
                        if (back.Billndex.BillType == "SaleOrder"
                            && !string.IsNullOrEmpty(back.Billndex.PayATypeID_)
                            && !string.IsNullOrEmpty(back.Billndex.PayMoney)
                                && back.EditionName.Contains("FZSII")
                            && !SaleOrderDeposit(BelratorValue)
                            )
                        {
                            // Reached when the bill is a SaleOrder with both a pay account and pay
                            // money, the edition name contains FZSII (case-sensitive here, unlike
                            // the approval check), and SaleOrderDeposit returned false. The &&
                            // chain stops early, so the deposit bill is attempted only when the
                            // other conditions hold. The failure is recorded without returning, so
                            // the reply also gets the posting or draft entry.
                            li.Add(new UpLoadBelratorBillServerData() { Detail = "订金,收款单生成失败", MsgType = "", ReValue = vchcode, Success = "0" });
                        }

                        // DlyAccount 1 requests immediate posting, and IsAuditing reports the
                        // outcome in its entry. Any other value leaves the submitted bill as a
                        // draft and replies with the draft message.
                        if (back.Billndex.DlyAccount == "1")
                        {
                            //过账
                            li.Add(IsAuditing(back, vchcode));
                            return JsonConvert.SerializeObject(li);
                        }
                        else
                        {
                            li.Add(new UpLoadBelratorBillServerData() { Detail = "", MsgType = "单据草稿提交成功", ReValue = vchcode, Success = "1" });
                            return JsonConvert.SerializeObject(li);
                        }
                    }
                    else
                    {
                        // The submit step did not return ok, and the bill is already saved by
                        // SaveWltData. A StockCheck result means preparation passed the first
                        // check but failed the repeat check inside ExecProduceObneniaData.
                        li.Add(new UpLoadBelratorBillServerData() { Detail = xx == "StockCheck" ? "盘点准备未开启" : "", MsgType = xx == "StockCheck" ? "盘点准备未开启" : "存储过程执行失败", ReValue = "", Success = "0" });
                        return JsonConvert.SerializeObject(li);
                    }
                }
                else
                {
                    // SaveWltData reported no insert, so no submission, clearing or recalculation
                    // took place.
                    li.Add(new UpLoadBelratorBillServerData() { Detail = "", MsgType = "物联通单据保存失败", ReValue = "", Success = "0" });
                    return JsonConvert.SerializeObject(li);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step land here, including ones raised after the bill was
                // saved or submitted, and are reported only as the message with Success 0.
                li.Add(new UpLoadBelratorBillServerData() { Detail = "", MsgType = ex.Message, ReValue = "", Success = "0" });
                return JsonConvert.SerializeObject(li);
            }
        }

        /// <summary>
        /// Creates and submits a CollectionBill for the deposit paid on a sale order, built from a
        /// fresh parse of the same JSON. The bill has one detail line whose product fields hold the
        /// pay account ID and name, with quantity 1, price equal to PayMoney, discount 1 and a
        /// discounted price equal to that price. Returns true only when Insert_BillIndex inserts
        /// rows and SubmitBillSKD then reports true; any exception gives false.
        /// </summary>
        bool SaleOrderDeposit(string BelratorValue)
        {
            //反序列化对象
            RootObject back = (RootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(RootObject));
            Model.Belrator_BillIndex Mod = new Model.Belrator_BillIndex();
            BLL.Interface.Belrator_BillIndex Bll = new BLL.Interface.Belrator_BillIndex();
            try
            {
                // The deposit bill's ID is the order's own ID followed by a space and
                // _OrderCollection, which keeps it distinct from the order inserted just before
                // through the same Insert_BillIndex. An order A1 yields A1 _OrderCollection; the
                // detail line uses the same ID.
                Mod.BillNumberID = back.Billndex.BillNumberID + " _OrderCollection";
                Mod.LoginId = back.Billndex.LoginId;
                Mod.LoginName = back.Billndex.LoginName;
                Mod.BarterType = back.Billndex.BarterType;
                // The bill code is the order's code with XSDD replaced by SKD, so XSDD-001 becomes
                // SKD-001. A null BillCode throws, and the method returns false.
                Mod.BillCode = back.Billndex.BillCode.Replace("XSDD", "SKD");
                Mod.UserTypeID = back.Billndex.UserTypeID;
                Mod.UserFullName = back.Billndex.UserFullName;
                Mod.LoginDate = back.Billndex.LoginDate;
                Mod.BillType = "CollectionBill";
                Mod.BillDate = back.Billndex.BillDate;
                Mod.BTypeID_ = back.Billndex.BTypeID_;
                // The header totals describe a single line of quantity 1 whose amount is the
                // deposit.
                Mod.SumQty = "1";
                Mod.SumTotal = back.Billndex.PayMoney;
                Mod.Stypeid = back.Billndex.STypeID_;
                Mod.Stypeid2 = "";
                Mod.KTypeID_ = "";
                Mod.KTypeID2_ = "";
                Mod.ETypeID_ = back.Billndex.ETypeID_;
                Mod.DTypeID_ = back.Billndex.DTypeID_;
                Mod.Comment = "由销售订单，编号:" + back.Billndex.BillNumberID + "生成;";
                Mod.PriceTrack = back.Billndex.PriceTrack;
                Mod.State = "1";
                Mod.PreferenceMoney = "0";
                Mod.VipCardID = back.Billndex.VipCardID;
                Mod.PayATypeID_ = back.Billndex.PayATypeID_;
                Mod.PayATypeName = back.Billndex.PayATypeName;
                Mod.PayMoney = back.Billndex.PayMoney;
                Mod.OrderCode = back.Billndex.OrderCode;
                // The checker ID is the submitting login, as in SaveWltData.
                Mod.BillCheckID = back.Billndex.LoginId;
                Mod.IfEditBill = back.Billndex.IfEditBill;
                Mod.CargoID = back.Billndex.CargoID;
                Mod.CargoID2 = back.Billndex.CargoID2;
                Mod.CargoName = back.Billndex.CargoName;
                Mod.CargoName2 = back.Billndex.CargoName2;
                Mod.PosID = back.Billndex.PosID;
                Mod.BillImage = "";
                Mod.Explain = "";
                Mod.PHID = "5";
                List<Model.Belrator_BillIndex_List> models = new List<Model.Belrator_BillIndex_List>();
                Model.Belrator_BillIndex_List model_l = new Model.Belrator_BillIndex_List
                {
                    BillNumberID = back.Billndex.BillNumberID + " _OrderCollection",
                    STypeID_ = back.Billndex.STypeID_,
                    PTypeID_ = back.Billndex.PayATypeID_,
                    PTypeName = back.Billndex.PayATypeName,
                    PDAQty = "1",
                    UintRate = "1",
                    PDAPrice = back.Billndex.PayMoney,
                    PDADiscount = "1",
                    PDADistPrice = back.Billndex.PayMoney,
                    DetailRowID = "1"
                };
                models.Add(model_l);
                // The order's BillPayList is passed along with the new header and its line. A
                // result of 0 or less skips submission and returns false.
                if (Bll.Insert_BillIndex(back.DbName, Mod, models, back.EditionName, back.BillPayList) > 0)
                {
                    // SubmitBillSKD receives the suffixed ID, so it acts on the deposit bill and
                    // not on the order.
                    return Bll.SubmitBillSKD(Mod.BillNumberID, back.DbName);

                }
                return false;
            }
            catch (Exception ex) { return false; }
        }

        /// <summary>
        /// Decides whether an edited bill may replace its original, which EditBillID names. For
        /// every bill type the original must still exist. For BuyOrder and SaleOrder it must also
        /// be neither referenced by another bill nor completed. The first failing check returns its
        /// message; an empty string means all checks passed, which is what the caller tests with
        /// IsNullOrEmpty.
        /// </summary>
        string IfEditBill(RootObject back)
        {
            string Msg = "";
            BLL.Interface.belrator_cusstock b_belrator_cusstock = new BLL.Interface.belrator_cusstock();
            if (!b_belrator_cusstock.IfztExists(back.DbName, back.EditionName, back.Billndex.BillType, back.Billndex.EditBillID))
            {
                Msg = "提交修改的单据，原始单据已不存在！";
                return Msg;
            }
            if (back.Billndex.BillType == "BuyOrder" || back.Billndex.BillType == "SaleOrder")
            {
                if (b_belrator_cusstock.IfusedExists(back.DbName, back.EditionName, back.Billndex.BillType, back.Billndex.EditBillID))
                {
                    Msg = "提交修改的订单，原始单据已经引用过！";
                    return Msg;
                }
                if (b_belrator_cusstock.IfoverExists(back.DbName, back.EditionName, back.Billndex.BillType, back.Billndex.EditBillID))
                {
                    Msg = "提交修改的订单，原始单据已经完成！";
                    return Msg;
                }
            }
            return Msg;
        }

        /// <summary>
        /// Maps the request onto a Model.Belrator_BillIndex header and a list of
        /// Model.Belrator_BillIndex_List lines, filling defaults for blank numbers, then inserts
        /// header, lines and back.BillPayList in one Insert_BillIndex call. Returns 1 when that
        /// call reports more than zero and 0 otherwise. Exceptions from the header mapping or the
        /// line loop are caught and also give 0, so one missing required column leaves the whole
        /// bill unsaved. Bill submission and the print upload both use it.
        /// </summary>
        int SaveWltData(RootObject back)
        {
            ///****************************物联通数据保存**************************   
            Model.Belrator_BillIndex model_Belrator_BillIndex = new Model.Belrator_BillIndex();
            BLL.Interface.Belrator_BillIndex Belrator_Bill = new BLL.Interface.Belrator_BillIndex();
            BLL.Interface.SubmitBill subbill = new BLL.Interface.SubmitBill();
            BillPayList payList = new BillPayList();
            try
            {
                model_Belrator_BillIndex.EditBillID = back.Billndex.EditBillID;
                model_Belrator_BillIndex.BillCheckCode = back.Billndex.BillCheckCode;
                model_Belrator_BillIndex.BillNumberID = back.Billndex.BillNumberID;
                model_Belrator_BillIndex.LoginId = back.Billndex.LoginId;
                model_Belrator_BillIndex.LoginName = back.Billndex.LoginName;
                model_Belrator_BillIndex.BarterType = back.Billndex.BarterType;
                model_Belrator_BillIndex.BillCode = back.Billndex.BillCode;
                model_Belrator_BillIndex.UserTypeID = back.Billndex.UserTypeID;
                model_Belrator_BillIndex.UserFullName = back.Billndex.UserFullName;
                model_Belrator_BillIndex.LoginDate = back.Billndex.LoginDate;
                model_Belrator_BillIndex.BillType = back.Billndex.BillType;
                model_Belrator_BillIndex.BillDate = back.Billndex.BillDate;
                model_Belrator_BillIndex.BTypeID_ = back.Billndex.BTypeID_;
                // Blank or whitespace totals become 0, so these header totals are never stored
                // empty. UpLoadBillAcceptanceServer defaults only null values, not blank ones.
                model_Belrator_BillIndex.SumQty = string.IsNullOrWhiteSpace(back.Billndex.sumQty) ? "0" : back.Billndex.sumQty;
                model_Belrator_BillIndex.SumTotal = string.IsNullOrWhiteSpace(back.Billndex.sumTotal) ? "0" : back.Billndex.sumTotal;
                model_Belrator_BillIndex.Stypeid = back.Billndex.STypeID_;
                model_Belrator_BillIndex.Stypeid2 = back.Billndex.STypeID2_;
                model_Belrator_BillIndex.KTypeID_ = back.Billndex.KTypeID_;
                model_Belrator_BillIndex.KTypeID2_ = back.Billndex.KTypeID2_;
                model_Belrator_BillIndex.ETypeID_ = back.Billndex.ETypeID_;
                model_Belrator_BillIndex.DTypeID_ = back.Billndex.DTypeID_;
                model_Belrator_BillIndex.Comment = back.Billndex.Comment;
                model_Belrator_BillIndex.PriceTrack = back.Billndex.PriceTrack;
                // Every saved header starts in state 1. The duplicate checks in the submit and
                // acceptance paths treat state 3 as finished.
                model_Belrator_BillIndex.State = "1";
                model_Belrator_BillIndex.PreferenceMoney = back.Billndex.PreferenceMoney;
                model_Belrator_BillIndex.VipCardID = back.Billndex.VipCardID;
                model_Belrator_BillIndex.PayATypeID_ = back.Billndex.PayATypeID_;
                model_Belrator_BillIndex.PayATypeName = back.Billndex.PayATypeName;
                model_Belrator_BillIndex.PayMoney = back.Billndex.PayMoney;
                model_Belrator_BillIndex.OrderCode = back.Billndex.OrderCode;
                // The checker ID is the submitting login, not a separate field sent by the client.
                model_Belrator_BillIndex.BillCheckID = back.Billndex.LoginId;
                model_Belrator_BillIndex.IfEditBill = back.Billndex.IfEditBill;
                model_Belrator_BillIndex.CargoID = back.Billndex.CargoID;
                model_Belrator_BillIndex.CargoID2 = back.Billndex.CargoID2;
                model_Belrator_BillIndex.CargoName = back.Billndex.CargoName;
                model_Belrator_BillIndex.CargoName2 = back.Billndex.CargoName2;
                model_Belrator_BillIndex.PosID = back.Billndex.PosID;
                model_Belrator_BillIndex.BillImage = back.Billndex.BillImage;
                model_Belrator_BillIndex.SourceBillType = back.Billndex.SourceBillType;
                model_Belrator_BillIndex.Explain = back.Billndex.Explain;
                model_Belrator_BillIndex.PHID = back.Billndex.PHID;
                model_Belrator_BillIndex.OrderLink = back.Billndex.OrderLink;//服装 新增字段：门店收货单关联的电子合同商品信息
                try
                {
                    Model.Belrator_BillIndex_List model_Belrator_BillIndex_List = new Model.Belrator_BillIndex_List();
                    BLL.Interface.Belrator_BillIndex_List Belrator_BillIndex_List = new BLL.Interface.Belrator_BillIndex_List();
                    DataTable bilListDtl = new DataTable();
                    // BillList is flattened to a table so each field can be read by column name.
                    // An empty BillList means the loop never runs and the header is inserted with
                    // no lines; a null BillList throws and the method returns 0.
                    bilListDtl = ToDataTable(back.BillList);
                    int count = bilListDtl.Rows.Count;
                    List<Model.Belrator_BillIndex_List> lists = new List<Model.Belrator_BillIndex_List>();
                    for (int i = 0; i < count; i++)
                    {
                        // The columns read in this initializer, and the unguarded reads below,
                        // must exist. A missing one throws ArgumentException, which is caught
                        // further out and turns into 0. VipDiscount defaults to 1 when empty and,
                        // unlike the other columns, is not trimmed.
                        model_Belrator_BillIndex_List = new Model.Belrator_BillIndex_List
                        {
                            VipDiscount = string.IsNullOrEmpty(bilListDtl.Rows[i]["VipDiscount"].ToString()) ? "1" : bilListDtl.Rows[i]["VipDiscount"].ToString(),
                            BillNumberID = back.Billndex.BillNumberID,
                            DetailRowID = bilListDtl.Rows[i]["detailRowID"].ToString().Trim(),
                            PTypeID_ = bilListDtl.Rows[i]["pTypeID_"].ToString().Trim(),
                            PTypeName = bilListDtl.Rows[i]["pTypeName"].ToString().Trim(),
                            KTypeID_ = bilListDtl.Rows[i]["kTypeID_"].ToString().Trim(),
                            KTypeID2_ = bilListDtl.Rows[i]["KTypeID2_"].ToString().Trim(),
                            STypeID_ = bilListDtl.Rows[i]["sTypeID_"].ToString().Trim(),
                            UnitID_ = bilListDtl.Rows[i]["unitID_"].ToString().Trim(),
                            UintNum = bilListDtl.Rows[i]["unitNum"].ToString().Trim(),
                            UintName = bilListDtl.Rows[i]["uintName"].ToString().Trim(),
                            UintRate = bilListDtl.Rows[i]["uintRate"].ToString().Trim()
                        };
                        // Unit rate normalization: a rate of 0 or an empty rate becomes 1, so a
                        // line never carries a zero or blank rate.
                        if (model_Belrator_BillIndex_List.UintRate == "0")
                        {
                            model_Belrator_BillIndex_List.UintRate = "1";
                        }
                        if (model_Belrator_BillIndex_List.UintRate == "")
                        {
                            model_Belrator_BillIndex_List.UintRate = "1";
                        }
                        // The literal text (null) in uintRate resets the line to the base unit:
                        // rate 1, unit number 1, and empty unit name and unit ID. A row with
                        // uintRate (null) and unitID_ U2 is stored with UnitID_ empty.
                        if (model_Belrator_BillIndex_List.UintRate == "(null)")
                        {
                            model_Belrator_BillIndex_List.UintRate = "1";
                            model_Belrator_BillIndex_List.UintNum = "1";
                            model_Belrator_BillIndex_List.UintName = "";
                            model_Belrator_BillIndex_List.UnitID_ = "";
                        }
                        // An empty quantity means one piece, not zero. An empty price becomes 0
                        // just below.
                        model_Belrator_BillIndex_List.PDAQty = bilListDtl.Rows[i]["pDAQty"].ToString().Trim() == "" ? "1" : bilListDtl.Rows[i]["pDAQty"].ToString().Trim();
                        model_Belrator_BillIndex_List.PDAPrice = bilListDtl.Rows[i]["pDAPrice"].ToString().Trim();
                        if (model_Belrator_BillIndex_List.PDAPrice == "")
                        {
                            model_Belrator_BillIndex_List.PDAPrice = "0";
                        }
                        // StockQty is optional. When the column is absent, the lookup throws, the
                        // empty catch ignores it and the model keeps its constructed value; a
                        // present but empty value becomes 0.
                        try
                        {
                            if (string.IsNullOrEmpty(bilListDtl.Rows[i]["StockQty"].ToString().Trim()))
                            {
                                model_Belrator_BillIndex_List.StockQty = "0";
                            }
                            else
                            {
                                model_Belrator_BillIndex_List.StockQty = bilListDtl.Rows[i]["StockQty"].ToString().Trim();
                            }
                        }
                        catch
                        {
                        }
                        // An empty discount becomes 1, the same value the deposit line in
                        // SaleOrderDeposit uses when its discounted price equals its price.
                        model_Belrator_BillIndex_List.PDADiscount = bilListDtl.Rows[i]["pDADiscount"].ToString().Trim();
                        if (model_Belrator_BillIndex_List.PDADiscount == "")
                        {
                            model_Belrator_BillIndex_List.PDADiscount = "1";
                        }

                        // The discounted price comes from the pDADiscountPrice column into
                        // PDADistPrice; an empty value becomes 0.
                        model_Belrator_BillIndex_List.PDADistPrice = bilListDtl.Rows[i]["pDADiscountPrice"].ToString().Trim();
                        if (model_Belrator_BillIndex_List.PDADistPrice == "")
                        {
                            model_Belrator_BillIndex_List.PDADistPrice = "0";
                        }
                        model_Belrator_BillIndex_List.Comment = bilListDtl.Rows[i]["comment"].ToString().Trim();
                        model_Belrator_BillIndex_List.DetailType_ = bilListDtl.Rows[i]["detailType"].ToString().Trim();
                        model_Belrator_BillIndex_List.UsedType = bilListDtl.Rows[i]["usedType"].ToString().Trim();

                        model_Belrator_BillIndex_List.ColorID = bilListDtl.Rows[i]["colorID"].ToString().Trim();
                        model_Belrator_BillIndex_List.ColorName = bilListDtl.Rows[i]["colorName"].ToString().Trim();
                        model_Belrator_BillIndex_List.SizeID = bilListDtl.Rows[i]["sizeID"].ToString().Trim();
                        model_Belrator_BillIndex_List.SizeName = bilListDtl.Rows[i]["sizeName"].ToString().Trim();
                        model_Belrator_BillIndex_List.Stockuniqueid = bilListDtl.Rows[i]["Stockuniqueid"].ToString().Trim();
                        model_Belrator_BillIndex_List.Serial = bilListDtl.Rows[i]["serial"].ToString().Trim();
                        model_Belrator_BillIndex_List.OrderID = bilListDtl.Rows[i]["orderID"].ToString().Trim();
                        model_Belrator_BillIndex_List.GoodSorder = bilListDtl.Rows[i]["goodsorder"].ToString().Trim();
                        model_Belrator_BillIndex_List.GoodsNumber = bilListDtl.Rows[i]["goodsnumber"].ToString().Trim();
                        model_Belrator_BillIndex_List.ProduceDate = bilListDtl.Rows[i]["producedate"].ToString().Trim();
                        model_Belrator_BillIndex_List.ValidDate = bilListDtl.Rows[i]["validdate"].ToString().Trim();

                        // The source notice and source order references are required columns here.
                        // The acceptance upload does not read them.
                        model_Belrator_BillIndex_List.SourceNoticeBillID = bilListDtl.Rows[i]["SourceNoticeBillID"].ToString().Trim();
                        model_Belrator_BillIndex_List.SourceNoticeDlyOrder = bilListDtl.Rows[i]["SourceNoticeDlyOrder"].ToString().Trim();
                        model_Belrator_BillIndex_List.SourceOrderBillID = bilListDtl.Rows[i]["SourceOrderBillID"].ToString().Trim();
                        model_Belrator_BillIndex_List.SourceOrderDlyOrder = bilListDtl.Rows[i]["SourceOrderDlyOrder"].ToString().Trim();

                        // ParBarcode, PackQty, PreferenTotal and DistTotal are optional and share
                        // this outer try. A missing ParBarcode column skips all four. A missing
                        // PackQty keeps ParBarcode but skips the two totals.
                        try
                        {
                            model_Belrator_BillIndex_List.ParBarcode = bilListDtl.Rows[i]["ParBarcode"].ToString();
                            model_Belrator_BillIndex_List.PackQty = bilListDtl.Rows[i]["PackQty"].ToString();

                            #region 优惠合计：配送

                            try
                            {
                                // PreferenTotal becomes 0 when it is empty or when its column is
                                // missing.
                                model_Belrator_BillIndex_List.PreferenTotal = bilListDtl.Rows[i]["PreferenTotal"].ToString() == "" ? "0" : bilListDtl.Rows[i]["PreferenTotal"].ToString();
                            }
                            catch { model_Belrator_BillIndex_List.PreferenTotal = "0"; }

                            try
                            {
                                // DistTotal has no default: a missing column leaves the model
                                // value as constructed, and an empty value is stored empty.
                                model_Belrator_BillIndex_List.DistTotal = bilListDtl.Rows[i]["DistTotal"].ToString();
                            }
                            catch
                            {

                            }
                            #endregion
                        }
                        catch
                        {
                        }

                        lists.Add(model_Belrator_BillIndex_List);
                    }
                    // One call stores header, lines and payment list together; any result above
                    // zero counts as saved.
                    if (Belrator_Bill.Insert_BillIndex(back.DbName, model_Belrator_BillIndex, lists, back.EditionName, back.BillPayList) > 0)
                    {
                        return 1;
                    }
                    return 0;
                }
                catch (Exception ex)
                {
                    string Aa = ex.Message;
                    return 0;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Runs the server-side submit for a bill already saved by SaveWltData, calling
        /// IsSubmitBill with the bill ID, bill type and edition. For StockCheck it first repeats
        /// the FzGetDaata preparation check and, when that fails, returns StockCheck without
        /// submitting. Otherwise it returns ok when IsSubmitBill reports true and FAI when it
        /// reports false.
        /// </summary>
        string ExecProduceObneniaData(RootObject back, ref string Msg)
        {
            //调用存储过程
            //过账，同时减库存或加库存
            BLL.Interface.SubmitBill _BLL_SubmitBill = new BLL.Interface.SubmitBill();
            Model.Belrator_BillIndex body = new Model.Belrator_BillIndex();
            bool Submit2 = false;
            string VchType = back.Billndex.BillType;
            if (VchType == "StockCheck")
            {
                if (_BLL_SubmitBill.FzGetDaata(back.DbName, back.Billndex.KTypeID_))
                {
                    Submit2 = _BLL_SubmitBill.IsSubmitBill(back.DbName, back.Billndex.BillNumberID, VchType, back.EditionName, body.BillImage);
                }
                else
                {
                    return "StockCheck";
                }

            }
            else
            {
                Submit2 = _BLL_SubmitBill.IsSubmitBill(back.DbName, back.Billndex.BillNumberID, VchType, back.EditionName, body.BillImage);
            }
            // Only a true result counts. The caller turns FAI into its stored-procedure failure
            // reply, with Success 0.
            if (!Submit2)
            {
                return "FAI";
            }
            return "ok";

        }

        /// <summary>
        /// Posts a submitted bill. Every reply has Success 1, so the outcome is carried by Detail
        /// and MsgType, and ReValue holds the voucher code only on success or for a dealer. The
        /// checks run in order: already posted, dealer login, data check, member card balance, and
        /// then the Posting call; the first one that applies ends the method. Exceptions are
        /// reported with their message in MsgType.
        /// </summary>
        private UpLoadBelratorBillServerData IsAuditing(RootObject back, string vchcode)
        {
            UpLoadBelratorBillServerData uwb = new UpLoadBelratorBillServerData();
            try
            {
                //检验当前单据是否有审核人
                BLL.Interface.SubmitBill _BLL_SubmitBill = new BLL.Interface.SubmitBill();
                BLL.Interface.BillPosting _BLL_BillPosting = new BLL.Interface.BillPosting();
                // A bill whose code has already been posted is refused; this check uses the
                // root-level back.BillNumberID.
                if (_BLL_BillPosting.IfEXistsBillcode(back.DbName, back.EditionName, back.BillNumberID, back.Billndex.BillType))
                {
                    uwb.Detail = "过账失败！";
                    uwb.MsgType = "该单据编号已经过账,不能过账！";
                    uwb.ReValue = "";
                    uwb.Success = "1";
                    return uwb;
                }
                //如果是经销商过账，登录名称就会变成当前经销商ID
                if (back.Billndex.isDEALER == "1")
                {
                    // For a dealer login, posting is skipped entirely and the reply only carries
                    // the voucher code looked up from Billndex.BillNumberID.
                    uwb.Detail = "";
                    uwb.MsgType = "";
                    uwb.ReValue = _BLL_SubmitBill.GerVchcodeById(back.DbName, back.Billndex.BillNumberID);
                    uwb.Success = "1";
                    return uwb;
                }
                // IfDataTrue returning true means the bill data is not fit to post, so true is the
                // failure case here.
                if (_BLL_BillPosting.IfDataTrue(back.DbName, back.EditionName, back.BillNumberID, back.Billndex.BillType))
                {
                    uwb.Detail = "过账失败！";
                    uwb.MsgType = "数据有误，无法过账！";
                    uwb.ReValue = "";
                    uwb.Success = "1";
                    return uwb;
                }
                System.Data.DataTable dt = _BLL_BillPosting.CheckVipBalance(back.DbName, back.EditionName, vchcode, back.Billndex.BillType);
                // Each returned row is a card with too little balance, and the card numbers are
                // joined into Detail. Rows with CardNo C1 and C2 give C1余额不足;C2余额不足; and nothing
                // is posted.
                if (dt != null && dt.Rows.Count > 0)
                {
                    string str = "";
                    foreach (System.Data.DataRow dr in dt.Rows)
                    {
                        str += dr["CardNo"] + "余额不足;";
                    }
                    uwb.Detail = str;
                    uwb.MsgType = "";
                    uwb.ReValue = "";
                    uwb.Success = "1";
                    return uwb;
                }
                string Cuid = "0";
                // Only SamePick and DistinctPick bills get an ID from CuidOcx; every other type
                // passes the text 0.
                if (back.Billndex.BillType == "SamePick" || back.Billndex.BillType == "DistinctPick")
                {
                    Cuid = (new CuidOcx.CuidOcx()).GetCuid();
                }

                // Posting receives the voucher code, looked up again from Billndex.BillNumberID,
                // together with the Cuid text. It returns a table whose first row decides the
                // outcome.
                System.Data.DataTable dt1 = _BLL_SubmitBill.Posting(back.DbName, _BLL_SubmitBill.GerVchcodeById(back.DbName, back.Billndex.BillNumberID), Cuid);
                if (dt1.Rows.Count > 0)
                {
                    // A negative first column means refusal, with the reason in the second column;
                    // zero or a positive value means success. A value that is not an integer makes
                    // int.Parse throw, and the catch reports the failure.
                    if (int.Parse(dt1.Rows[0][0].ToString()) < 0)
                    {
                        uwb.Detail = dt1.Rows[0][1].ToString();
                        uwb.MsgType = "";
                        uwb.ReValue = "";
                        uwb.Success = "1";
                        return uwb;
                    }
                    else
                    {
                        uwb.Detail = "过账成功！";
                        uwb.MsgType = "";
                        uwb.ReValue = _BLL_SubmitBill.GerVchcodeById(back.DbName, back.Billndex.BillNumberID);
                        uwb.Success = "1";
                        return uwb;
                    }
                }
                else
                {
                    // An empty result table is treated as a failed posting.
                    uwb.Detail = "过账失败！";
                    uwb.MsgType = "";
                    uwb.ReValue = "";
                    uwb.Success = "1";
                    return uwb;
                }

            }
            catch (Exception ex)
            {
                uwb.Detail = "过账失败";
                uwb.MsgType = ex.Message;
                uwb.ReValue = "";
                uwb.Success = "1";
                return uwb;
            }
        }

        #endregion
        #region 开单打印接口
        /// <summary>
        /// 打印数据上传接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "打印接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpLoadPrintBelratorBillServer(string BelratorValue)
        {
            // Saves the bill through SaveWltData without the duplicate check or submit step that
            // UpLoadBelratorBillServer applies, then recalculates totals. Replies with a
            // one-element array holding SUC when the save returned 1 and FAI otherwise. An
            // exception at any point replies FAI, because Msg is set to SUC only after every call
            // has completed.
            List<ReturnValue> li = new List<ReturnValue>();
            string Msg = "FAI";
            try
            {
                RootObject back = (RootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(RootObject));
                int Tag = SaveWltData(back);
                // The total recalculation runs whatever SaveWltData returned, so it is also called
                // after a failed save.
                global::DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(back.EditionName).UpdateBelrator_BillArApTotal(back.BillNumberID, back.DbName, back.Billndex.sumTotal);//提交单据重新计算
                if (Tag == 1)
                {
                    Msg = "SUC";
                }
                else
                {
                    Msg = "FAI";
                }
                li.Add(new ReturnValue { ReturnValues = Msg });
                return JsonConvert.SerializeObject(li);
            }
            catch (Exception ex)
            {
                li.Add(new ReturnValue { ReturnValues = Msg });
                return JsonConvert.SerializeObject(li);
            }
        }
        #endregion

        #region 验货接口
        /// <summary>
        /// 验货接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpLoadBillAcceptanceServer(string BelratorValue)
        {
            // Uploads the result of a goods acceptance. For some editions, an order that was
            // already accepted is refused. A finished bill (state 3) is answered SUC and left
            // unchanged. Otherwise any earlier header and lines with the same ID are deleted and
            // replaced by the uploaded ones. The final step is SubmitSendCheckBill for edition
            // names containing FZS and FZPosting for the rest. Every reply is a one-element
            // ReturnValue array, and failures before the final step reply FAI.
            List<ReturnValue> li = new List<ReturnValue>();
            string Msg = "FAI";
            try
            {
                string BillID = string.Empty;
                string vchBillID = "";
                YanhuoRootObject back = (YanhuoRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(YanhuoRootObject));
                Model.Belrator_BillIndex model_Belrator_BillIndex = new Model.Belrator_BillIndex();
                BLL.Interface.Belrator_BillIndex Belrator_BillIndex = new BLL.Interface.Belrator_BillIndex();
                BLL.Interface.Belrator_BillIndex_List Belrator_BillIndex_List = new BLL.Interface.Belrator_BillIndex_List();

                #region 服装验，判断单据是否已经被验过，根据单据编号
                // Only the five listed edition names check by OrderCode whether the order was
                // already accepted; other editions rely on the bill ID checks below.
                if (back.EditionName == "FZSIIV54" || back.EditionName == "FZSIIV30" || back.EditionName == "FZSIIV80" || back.EditionName == "FZSIIV87" || back.EditionName == "FZBANV30")
                {
                    if (Belrator_BillIndex.Ifyanhuobyvchcode(back.DbName, back.Billndex.OrderCode))
                    {
                        Msg = "此单据已经验收！";
                        li.Add(new ReturnValue { ReturnValues = Msg });
                        return JsonConvert.SerializeObject(li);
                    }
                }
                #endregion
                //清除该次验收数据
                try
                {

                    vchBillID = back.Billndex.BillNumberID;
                    string BillType = back.Billndex.BillType;
                    string UserTypeID = back.Billndex.UserTypeID;
                    string EditionName = back.EditionName;
                    model_Belrator_BillIndex.BillNumberID = vchBillID;

                    // Deleting the existing header and lines before adding new ones means a
                    // repeated upload of an unfinished acceptance replaces the earlier data
                    // instead of duplicating it. A refused delete stops the request with FAI.
                    if (Belrator_BillIndex.Exists(back.DbName, vchBillID))
                    {
                        //查询出单据的状态
                        string idexStatic = Belrator_BillIndex.GetState(back.DbName, vchBillID);
                        // State 3 means the acceptance already went through, so nothing is deleted
                        // or rewritten and the reply is SUC.
                        if (idexStatic == "3")
                        {
                            Msg = "SUC";
                            li.Add(new ReturnValue { ReturnValues = Msg });
                            return JsonConvert.SerializeObject(li);
                        }
                        else
                        {
                            if (!Belrator_BillIndex.Delete(back.DbName, vchBillID))
                            {
                                li.Add(new ReturnValue { ReturnValues = Msg });
                                return JsonConvert.SerializeObject(li);
                            }
                        }
                    }
                    // Lines are checked and deleted separately from the header, so leftover lines
                    // are cleared even when no header with this ID exists.
                    if (Belrator_BillIndex_List.Exists(back.DbName, vchBillID))
                    {
                        if (!Belrator_BillIndex_List.Delete(back.DbName, vchBillID))
                        {
                            li.Add(new ReturnValue { ReturnValues = Msg });
                            return JsonConvert.SerializeObject(li);
                        }
                    }
                    //缓存保存表区另外保存
                    //单据类型要保存
                    model_Belrator_BillIndex.LoginId = back.Billndex.LoginId;
                    model_Belrator_BillIndex.LoginName = back.Billndex.LoginName;
                    model_Belrator_BillIndex.BarterType = back.Billndex.BarterType;
                    model_Belrator_BillIndex.BillCode = back.Billndex.BillCode;
                    model_Belrator_BillIndex.UserTypeID = back.Billndex.UserTypeID;
                    model_Belrator_BillIndex.UserFullName = back.Billndex.UserFullName;
                    model_Belrator_BillIndex.LoginDate = back.Billndex.Logindate;
                    model_Belrator_BillIndex.BillType = back.Billndex.BillType;
                    model_Belrator_BillIndex.BillDate = back.Billndex.BillDate;
                    model_Belrator_BillIndex.BTypeID_ = back.Billndex.BTypeID_;
                    // Only null totals default to 0 here; blank text is kept as sent.
                    model_Belrator_BillIndex.SumQty = back.Billndex.sumQty == null ? "0" : back.Billndex.sumQty;
                    model_Belrator_BillIndex.SumTotal = back.Billndex.sumTotal == null ? "0" : back.Billndex.sumTotal;
                    model_Belrator_BillIndex.Stypeid = back.Billndex.STypeID_;
                    model_Belrator_BillIndex.Stypeid2 = back.Billndex.STypeID2_;
                    model_Belrator_BillIndex.KTypeID_ = back.Billndex.KTypeID_;
                    model_Belrator_BillIndex.KTypeID2_ = back.Billndex.KTypeID2_;
                    model_Belrator_BillIndex.ETypeID_ = back.Billndex.ETypeID_;
                    model_Belrator_BillIndex.DTypeID_ = back.Billndex.DTypeID_;
                    model_Belrator_BillIndex.Comment = back.Billndex.Comment;
                    model_Belrator_BillIndex.PriceTrack = back.Billndex.PriceTrack;
                    model_Belrator_BillIndex.State = "1";
                    model_Belrator_BillIndex.PreferenceMoney = back.Billndex.PreferenceMoney;
                    model_Belrator_BillIndex.VipCardID = back.Billndex.VipCardID;
                    model_Belrator_BillIndex.PayATypeID_ = back.Billndex.PayATypeID_;
                    model_Belrator_BillIndex.PayATypeName = back.Billndex.PayATypeName;
                    model_Belrator_BillIndex.PayMoney = back.Billndex.PayMoney;
                    model_Belrator_BillIndex.OrderCode = back.Billndex.OrderCode;
                    model_Belrator_BillIndex.BillCheckID = back.Billndex.LoginId;
                    // Add inserts the header with the edition name; the lines follow one at a time
                    // in the next block.
                    Belrator_BillIndex.Add(back.DbName, model_Belrator_BillIndex, back.EditionName);
                }
                catch (Exception ex)
                {
                    li.Add(new ReturnValue { ReturnValues = Msg });
                    return JsonConvert.SerializeObject(li);
                }
                try
                {
                    // One line model is refilled for every row, and every field is assigned before
                    // its Add call. A column absent in one row is absent in all of them, so no row
                    // inherits another row's values.
                    Model.Belrator_BillIndex_List model_Belrator_BillIndex_List = new Model.Belrator_BillIndex_List();
                    DataTable bilListDtl = new DataTable();
                    // Unlike SaveWltData, a missing required column here throws out of the loop
                    // partway: rows added before it stay in the database, and the reply is FAI.
                    bilListDtl = ToDataTable(back.BillList);
                    int count = bilListDtl.Rows.Count;
                    for (int i = 0; i < count; i++)
                    {
                        model_Belrator_BillIndex_List.BillNumberID = vchBillID;
                        model_Belrator_BillIndex_List.DetailRowID = bilListDtl.Rows[i]["detailRowID"].ToString().Trim();
                        model_Belrator_BillIndex_List.PTypeID_ = bilListDtl.Rows[i]["pTypeID_"].ToString().Trim();
                        model_Belrator_BillIndex_List.PTypeName = bilListDtl.Rows[i]["pTypeName"].ToString().Trim();
                        model_Belrator_BillIndex_List.KTypeID_ = bilListDtl.Rows[i]["kTypeID_"].ToString().Trim();
                        // This read uses kTypeID2_, while SaveWltData reads KTypeID2_; the
                        // case-insensitive column lookup lets both names reach the same property.
                        model_Belrator_BillIndex_List.KTypeID2_ = bilListDtl.Rows[i]["kTypeID2_"].ToString().Trim();
                        model_Belrator_BillIndex_List.STypeID_ = bilListDtl.Rows[i]["sTypeID_"].ToString().Trim();
                        model_Belrator_BillIndex_List.UnitID_ = bilListDtl.Rows[i]["unitID_"].ToString().Trim();
                        model_Belrator_BillIndex_List.UintNum = bilListDtl.Rows[i]["unitNum"].ToString().Trim();
                        model_Belrator_BillIndex_List.UintName = bilListDtl.Rows[i]["uintName"].ToString().Trim();
                        model_Belrator_BillIndex_List.UintRate = bilListDtl.Rows[i]["uintRate"].ToString().Trim();
                        model_Belrator_BillIndex_List.PDAQty = bilListDtl.Rows[i]["SourceQty"].ToString().Trim();//物联通修改为手持未验收数量
                        model_Belrator_BillIndex_List.SourceQty = bilListDtl.Rows[i]["pDAQty"].ToString().Trim();//物联通修改为手持已验收数量
                        // A rate of 0 or an empty rate becomes 1. SaveWltData's handling of the
                        // literal (null) is not applied on this path.
                        if (model_Belrator_BillIndex_List.UintRate == "0")
                        {
                            model_Belrator_BillIndex_List.UintRate = "1";
                        }
                        if (model_Belrator_BillIndex_List.UintRate == "")
                        {
                            model_Belrator_BillIndex_List.UintRate = "1";
                        }
                        model_Belrator_BillIndex_List.PDAPrice = bilListDtl.Rows[i]["pDAPrice"].ToString().Trim();
                        if (model_Belrator_BillIndex_List.PDAPrice == "")
                        {
                            model_Belrator_BillIndex_List.PDAPrice = "0";
                        }
                        model_Belrator_BillIndex_List.PDADiscount = bilListDtl.Rows[i]["pDADiscount"].ToString().Trim();
                        if (model_Belrator_BillIndex_List.PDADiscount == "")
                        {
                            model_Belrator_BillIndex_List.PDADiscount = "1";
                        }
                        model_Belrator_BillIndex_List.PDADistPrice = bilListDtl.Rows[i]["pDADiscountPrice"].ToString().Trim();
                        if (model_Belrator_BillIndex_List.PDADistPrice == "")
                        {
                            model_Belrator_BillIndex_List.PDADistPrice = "0";
                        }
                        model_Belrator_BillIndex_List.Comment = bilListDtl.Rows[i]["comment"].ToString().Trim();
                        model_Belrator_BillIndex_List.DetailType_ = bilListDtl.Rows[i]["detailType"].ToString().Trim();
                        model_Belrator_BillIndex_List.UsedType = bilListDtl.Rows[i]["usedType"].ToString().Trim();
                        model_Belrator_BillIndex_List.ColorID = bilListDtl.Rows[i]["colorID"].ToString().Trim();
                        model_Belrator_BillIndex_List.ColorName = bilListDtl.Rows[i]["colorName"].ToString().Trim();
                        model_Belrator_BillIndex_List.SizeID = bilListDtl.Rows[i]["sizeID"].ToString().Trim();
                        model_Belrator_BillIndex_List.SizeName = bilListDtl.Rows[i]["sizeName"].ToString().Trim();
                        model_Belrator_BillIndex_List.Stockuniqueid = bilListDtl.Rows[i]["Stockuniqueid"].ToString().Trim();
                        model_Belrator_BillIndex_List.Serial = bilListDtl.Rows[i]["serial"].ToString().Trim();
                        model_Belrator_BillIndex_List.OrderID = bilListDtl.Rows[i]["orderID"].ToString().Trim();
                        model_Belrator_BillIndex_List.GoodSorder = bilListDtl.Rows[i]["goodsorder"].ToString().Trim();
                        model_Belrator_BillIndex_List.GoodsNumber = bilListDtl.Rows[i]["goodsnumber"].ToString().Trim();
                        model_Belrator_BillIndex_List.ProduceDate = bilListDtl.Rows[i]["producedate"].ToString().Trim();
                        model_Belrator_BillIndex_List.ValidDate = bilListDtl.Rows[i]["validdate"].ToString().Trim();
                        // Acceptance lines always store 0 as the stock quantity.
                        model_Belrator_BillIndex_List.StockQty = "0";
                        // ParBarcode, PackQty and PreferenTotal are optional together.
                        // PreferenTotal is kept as read, without the 0 default SaveWltData
                        // applies.
                        try
                        {
                            model_Belrator_BillIndex_List.ParBarcode = bilListDtl.Rows[i]["ParBarcode"].ToString();
                            model_Belrator_BillIndex_List.PackQty = bilListDtl.Rows[i]["PackQty"].ToString();
                            model_Belrator_BillIndex_List.PreferenTotal = bilListDtl.Rows[i]["PreferenTotal"].ToString();
                        }
                        catch { }
                        Belrator_BillIndex_List.Add(back.EditionName, back.DbName, model_Belrator_BillIndex_List);
                    }
                }
                catch (Exception ex)
                {
                    li.Add(new ReturnValue { ReturnValues = Msg });
                    return JsonConvert.SerializeObject(li);
                }
                //调用存储过程实现验货
                BLL.Interface.SubmitBill _BLL_SubmitBill = new BLL.Interface.SubmitBill();
                // The final step is chosen by substring: any edition name containing FZS, matched
                // case-sensitively, sends the whole request to SubmitSendCheckBill.
                if (back.EditionName.Contains("FZS"))
                {
                    Msg = _BLL_SubmitBill.SubmitSendCheckBill(back) ? "SUC" : "FAI";
                }
                else
                {
                    // FZPosting receives the organization, order code, handler, user, edition and
                    // the root-level BillNumberID; true gives SUC.
                    if (_BLL_SubmitBill.FZPosting(back.DbName, back.Billndex.STypeID_, back.Billndex.OrderCode, back.Billndex.ETypeID_, back.Billndex.UserTypeID, back.EditionName, back.BillNumberID))
                    {
                        Msg = "SUC";
                    }
                    else
                    {
                        Msg = "FAI";
                    }
                }
                li.Add(new ReturnValue { ReturnValues = Msg });
                return JsonConvert.SerializeObject(li);
            }
            catch (Exception ex)
            {
                li.Add(new ReturnValue { ReturnValues = Msg });
                return JsonConvert.SerializeObject(li);
            }
        }
        #endregion
        #region 库存状况报表
        /// <summary>
        /// 库存状况报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "库存状况报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockReport(string BelratorValue)
        {
            // A blank product ID is replaced by 00000 with tag 0, while a given ID is kept and
            // sets tag 5. A blank ID gives (00000, 0), and P01 gives (P01, 5). The whole request
            // then goes to GetStockReport.GetList with the tag. A null PTypeID_, or any other
            // failure, returns an empty string rather than JSON.
            try
            {
                //反序列化对象
                GetStockReportRootObject back = (GetStockReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetStockReportRootObject));
                BLL.Interface.GetStockReport _BLL_GetStockReport = new BLL.Interface.GetStockReport();
                int Tag = 0;
                if (back.PTypeID_.Trim() == "")
                {
                    back.PTypeID_ = "00000";
                }
                else
                {
                    Tag = 5;
                }
                return JsonConvert.SerializeObject(_BLL_GetStockReport.GetList(back, Tag));
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// 库存状况明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "库存状况明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockMXReport(string BelratorValue)
        {
            // Applies the same product ID and tag rule as GetStockReport, then passes warehouse,
            // colour, size, count, login, NotZreo, organization and two fixed 1 arguments to
            // GetStockMXReport.GetList. Any failure returns an empty string.
            try
            {
                //反序列化对象
                GetStockFZReportRootObject back = (GetStockFZReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetStockFZReportRootObject));
                BLL.Interface.GetStockMXReport _BLL_GetStockMXReport = new BLL.Interface.GetStockMXReport();
                int Tag = 0;
                if (back.PTypeID_.Trim() == "")
                {
                    back.PTypeID_ = "00000";
                }
                else
                {
                    Tag = 5;
                }
                return JsonConvert.SerializeObject(_BLL_GetStockMXReport.GetList(back.EditionName, back.DbName, back.KTypeID_, back.PTypeID_, back.ColorID, back.SizeID, Tag, back.CountNub, back.LoginID, "1", "1", back.NotZreo, back.STypeID_));
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// 库存状况线性报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "库存状况线性报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockLinearReport(string BelratorValue)
        {
            // Passes the whole request to GetLinearList without any ID defaulting; any exception
            // returns an empty string.
            try
            {
                //反序列化对象
                GetStockReportRootObject back = (GetStockReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetStockReportRootObject));
                BLL.Interface.GetStockReport _BLL_GetStockReport = new BLL.Interface.GetStockReport();

                return JsonConvert.SerializeObject(_BLL_GetStockReport.GetLinearList(back));
            }
            catch (Exception ex)
            {
                return "";

            }
        }
        #region 20150602新添加库存分布表
        /// <summary>
        /// 库存分布表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "库存分布表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockAreaReport(string BelratorValue)
        {
            // Every filter, including the colour and size IDs, passes to GetStockAreaReport
            // unchanged, and any failure returns an empty string.
            try
            {
                //反序列化对象
                GetStockAreaReportRootObject back = (GetStockAreaReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetStockAreaReportRootObject));
                BLL.Interface.GetStockReport _BLL_GetStockReport = new BLL.Interface.GetStockReport();
                return JsonConvert.SerializeObject(_BLL_GetStockReport.GetStockAreaReport(back.EditionName, back.SortID, back.KTypeID_, back.PTypeID_, back.STypeID_, back.CountNub, back.LoginID, back.DbName, back.CargoID, back.ColorID, back.SizeID));
            }
            catch (Exception ex) { return ""; }
        }
        #endregion
        /// <summary>
        /// 应收应付报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "应收应付报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBTypeAPTotalReport(string BelratorValue)
        {
            //反序列化对象
            GetBTypeAPTotalReportRootObject back = (GetBTypeAPTotalReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBTypeAPTotalReportRootObject));
            // The customer ID follows the same rule as the product ID in GetStockReport: blank
            // becomes 00000 with tag 0, and a given ID sets tag 5. The fixed sType 1 and the two
            // zero-display flags are passed through. There is no try block here, so a null
            // BTypeID_ or a business-layer exception reaches the ASMX runtime as an error response
            // instead of an empty string.
            BLL.Interface.GetStockReport _BLL_GetStockReport = new BLL.Interface.GetStockReport();
            string sType = "1";
            int Tag = 0;
            if (back.BTypeID_.Trim() == "")
            {
                back.BTypeID_ = "00000";
            }
            else
            {
                Tag = 5;
            }
            return JsonConvert.SerializeObject(_BLL_GetStockReport.GetBTypeAPTotalReport(back.EditionName, back.STypeID_, back.BTypeID_, Tag, back.CountNub, back.LoginID, sType, back.DbName, back.isShowAPZero, back.isShowARZero));

        }

        /// <summary>
        /// 应收应付报线性表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "应收应付报线性表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBTypeAPTotalLinearReport(string BelratorValue)
        {
            //反序列化对象
            GetBTypeAPTotalLinearReportRootObject back = (GetBTypeAPTotalLinearReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBTypeAPTotalLinearReportRootObject));
            // Same BTypeID_ rule as GetBTypeAPTotalReport, but without the sType argument, calling
            // GetBTypeAPTotalLinerReport. Exceptions are not caught.
            BLL.Interface.GetStockReport _BLL_GetStockReport = new BLL.Interface.GetStockReport();
            int Tag = 0;
            if (back.BTypeID_.Trim() == "")
            {
                back.BTypeID_ = "00000";
            }
            else
            {
                Tag = 5;
            }
            return JsonConvert.SerializeObject(_BLL_GetStockReport.GetBTypeAPTotalLinerReport(back.EditionName, back.STypeID_, back.BTypeID_, Tag, back.CountNub, back.LoginID, back.DbName, back.isShowAPZero, back.isShowARZero));

        }
        /// <summary>
        ///  应收明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 应收明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetReceivableListReportfz(string BelratorValue)
        {
            //反序列化对象
            GetReceivableListReportRootObject back = (GetReceivableListReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetReceivableListReportRootObject));
            // Passes the organization, date range, customer and count straight through. It shares
            // its request type with GetPayableListReportfz, which differs only in the business
            // call.
            BLL.Interface.GetStockReport _BLL_GetStockReport = new BLL.Interface.GetStockReport();
            return JsonConvert.SerializeObject(_BLL_GetStockReport.GetReceivableListfz(back.EditionName, back.STypeID_, back.BeginDate, back.EndDate, back.BTypeID_, back.CountNub, back.DbName));

        }
        /// <summary>
        /// 服装应付明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 服装应付明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPayableListReportfz(string BelratorValue)
        {
            //反序列化对象
            GetReceivableListReportRootObject back = (GetReceivableListReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetReceivableListReportRootObject));
            // Reads the same request type and fields as GetReceivableListReportfz and calls
            // GetPayableListfz instead.
            BLL.Interface.GetStockReport _BLL_GetStockReport = new BLL.Interface.GetStockReport();
            return JsonConvert.SerializeObject(_BLL_GetStockReport.GetPayableListfz(back.EditionName, back.STypeID_, back.BeginDate, back.EndDate, back.BTypeID_, back.CountNub, back.DbName));

        }

        /// <summary>
        /// 现金银行余额报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "现金银行余额报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetATypeTotalReport(string BelratorValue)
        {
            //反序列化对象
            GetATypeTotalReportRootObject back = (GetATypeTotalReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetATypeTotalReportRootObject));
            // A blank account ID defaults to 00001 here, not 00000, and no tag is computed. The
            // fixed 1 argument is passed as given, and a null ATypeID_ throws without a catch.
            BLL.Interface.GetATypeTotalReport _BLL_GetATypeTotalReport = new BLL.Interface.GetATypeTotalReport();
            if (back.ATypeID_.Trim() == "")
            {
                back.ATypeID_ = "00001";
            }
            return JsonConvert.SerializeObject(_BLL_GetATypeTotalReport.GetList(back.EditionName, back.SortID, back.STypeID_, back.ATypeID_, back.CountNub, "1", back.LoginID, back.DbName));
        }

        /// <summary>
        /// 银行帐户明细帐功能
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "银行帐户明细帐功能")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetATypeDetailTotalReport(string BelratorValue)
        {
            //反序列化对象
            GetATypeTotalDetailReportRootObject back = (GetATypeTotalDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetATypeTotalDetailReportRootObject));
            // Uses the same 00001 default as GetATypeTotalReport, then passes the date range and
            // count to GetDetailList.
            BLL.Interface.GetATypeTotalReport _BLL_GetATypeTotalReport = new BLL.Interface.GetATypeTotalReport();
            if (back.ATypeID_.Trim() == "")
            {
                back.ATypeID_ = "00001";
            }
            return JsonConvert.SerializeObject(_BLL_GetATypeTotalReport.GetDetailList(back.EditionName, back.BeginDate, back.CountNub, back.EndDate, back.STypeID_, back.ATypeID_, "1", back.LoginID, back.DbName));
        }
        /// <summary>
        /// 商品销售统计表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "商品销售统计表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPTypeSaleReport(string BelratorValue)
        {
            //反序列化对象
            GetPTypeSaleReportRootObject back = (GetPTypeSaleReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPTypeSaleReportRootObject));
            // Applies the product ID and tag rule, then passes the fixed 1 arguments, NotZreo and
            // GroupID unchanged. Exceptions are not caught.
            BLL.Interface.GetPTypeSaleReport _BLL_GetPTypeSaleReport = new BLL.Interface.GetPTypeSaleReport();
            int Tag = 0;
            if (back.PTypeID_.Trim() == "")
            {
                back.PTypeID_ = "00000";
            }
            else
            {
                Tag = 5;
            }
            return JsonConvert.SerializeObject(_BLL_GetPTypeSaleReport.GetList(back.EditionName, back.SortID, back.STypeID_, back.BeginDate, back.EndDate, back.KTypeID_, back.PTypeID_, back.ETypeID_, back.BTypeID_, Tag, back.CountNub, back.LoginID, "1", "1", back.DTypeID_, "1", back.DbName, back.NotZreo, back.GroupID));

        }
        /// <summary>
        /// 客户销售统计表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "客户销售统计表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBTypeSaleReport(string BelratorValue)
        {
            //反序列化对象
            GetPTypeSaleReportRootObject back = (GetPTypeSaleReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPTypeSaleReportRootObject));
            // Uses the same request type as GetPTypeSaleReport, but here BTypeID_ decides the
            // default and the tag.
            BLL.Interface.GetBTypeSaleReport _BLL_GetBTypeSaleReport = new BLL.Interface.GetBTypeSaleReport();
            int Tag = 0;
            if (back.BTypeID_.Trim() == "")
            {
                back.BTypeID_ = "00000";
            }
            else
            {
                Tag = 5;
            }
            return JsonConvert.SerializeObject(_BLL_GetBTypeSaleReport.GetList(back.EditionName, back.SortID, back.STypeID_, back.BeginDate, back.EndDate, back.KTypeID_, back.PTypeID_, back.ETypeID_, back.BTypeID_, Tag, back.CountNub, back.LoginID, "1", "1", back.DTypeID_, "1", back.DbName, back.NotZreo));

        }
        /// <summary>
        /// 仓库销售统计表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "仓库销售统计表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockSaleReport(string BelratorValue)
        {
            //反序列化对象
            GetPTypeSaleReportRootObject back = (GetPTypeSaleReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPTypeSaleReportRootObject));
            // KTypeID_ decides the default and the tag, and the call goes to GetStockList of the
            // product sales class with three fixed 1 arguments.
            BLL.Interface.GetPTypeSaleReport _BLL_GetPTypeSaleReport = new BLL.Interface.GetPTypeSaleReport();
            int Tag = 0;
            if (back.KTypeID_.Trim() == "")
            {
                back.KTypeID_ = "00000";
            }
            else
            {
                Tag = 5;
            }
            return JsonConvert.SerializeObject(_BLL_GetPTypeSaleReport.GetStockList(back.EditionName, back.SortID, back.STypeID_, back.BeginDate, back.EndDate, back.KTypeID_, back.PTypeID_, back.ETypeID_, back.BTypeID_, Tag, back.CountNub, back.LoginID, "1", "1", back.DTypeID_, "1", "1", back.DbName, back.NotZreo));

        }
        /// <summary>
        /// 销售明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "销售明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSaleDetailReport(string BelratorValue)
        {
            //反序列化对象
            GetSaleDetailReportRootObject back = (GetSaleDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetSaleDetailReportRootObject));
            // No ID defaulting is done here; the filters, three fixed 1 arguments, NotZreo and
            // DTypeID_ pass straight to GetList.
            BLL.Interface.GetSaleDetailReport _BLL_GetSaleDetailReport = new BLL.Interface.GetSaleDetailReport();
            return JsonConvert.SerializeObject(_BLL_GetSaleDetailReport.GetList(back.EditionName, back.SortID, back.STypeID_, back.BeginDate, back.EndDate, back.KTypeID_, back.PTypeID_, back.ETypeID_, back.BTypeID_, back.CountNub, back.LoginID, "1", "1", "1", back.DbName, back.NotZreo, back.DTypeID_));

        }
        /// <summary>
        /// 历销
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "历销")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSaleReport(string BelratorValue)
        {
            //反序列化对象
            GetSaleDetailReportRootObject back = (GetSaleDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetSaleDetailReportRootObject));
            // Reads the same request type as GetSaleDetailReport and calls GetlxList with two
            // fixed 1 arguments and without NotZreo or DTypeID_.
            BLL.Interface.GetSaleDetailReport _BLL_GetSaleDetailReport = new BLL.Interface.GetSaleDetailReport();
            return JsonConvert.SerializeObject(_BLL_GetSaleDetailReport.GetlxList(back.EditionName, back.SortID, back.STypeID_, back.BeginDate, back.EndDate, back.KTypeID_, back.PTypeID_, back.ETypeID_, back.BTypeID_, back.CountNub, back.LoginID, "1", "1", back.DbName));

        }
        /// <summary>
        /// 服装商品销售数据
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装商品销售数据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetFZSaleDetailReport(string BelratorValue)
        {
            //反序列化对象
            GetSaleDetailReportRootObject back = (GetSaleDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetSaleDetailReportRootObject));
            // Same request type and arguments as GetSaleDetailReport apart from NotZreo and
            // DTypeID_, calling GetFZSaleDetailReport.
            BLL.Interface.GetSaleDetailReport _BLL_GetSaleDetailReport = new BLL.Interface.GetSaleDetailReport();
            return JsonConvert.SerializeObject(_BLL_GetSaleDetailReport.GetFZSaleDetailReport(back.EditionName, back.SortID, back.STypeID_, back.BeginDate, back.EndDate, back.KTypeID_, back.PTypeID_, back.ETypeID_, back.BTypeID_, back.CountNub, back.LoginID, "1", "1", "1", back.DbName));

        }
        /// <summary>
        /// 服装--历销
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装--历销")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetFZlxSaleDetailReport(string BelratorValue)
        {
            //反序列化对象
            GetSaleDetailReportRootObject back = (GetSaleDetailReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetSaleDetailReportRootObject));
            // Same request handling as GetFZSaleDetailReport, calling GetFZlxList.
            BLL.Interface.GetSaleDetailReport _BLL_GetSaleDetailReport = new BLL.Interface.GetSaleDetailReport();
            return JsonConvert.SerializeObject(_BLL_GetSaleDetailReport.GetFZlxList(back.EditionName, back.SortID, back.STypeID_, back.BeginDate, back.EndDate, back.KTypeID_, back.PTypeID_, back.ETypeID_, back.BTypeID_, back.CountNub, back.LoginID, "1", "1", "1", back.DbName));

        }
        /// <summary>
        /// 服装查询配货申请单
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装查询配货申请单")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string FZSearchFZGetBillCourse(string BelratorValue)
        {
            //反序列化对象
            FZSearchFZGetBillCourseRootObject back = (FZSearchFZGetBillCourseRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(FZSearchFZGetBillCourseRootObject));
            // Every filter passes through unchanged, including state, the save date range and both
            // warehouse IDs.
            BLL.Interface.GetSaleDetailReport _BLL_GetSaleDetailReport = new BLL.Interface.GetSaleDetailReport();
            return JsonConvert.SerializeObject(_BLL_GetSaleDetailReport.GetFZFZGetBillCourse(back.EditionName, back.BeginDate, back.EndDate, back.State, back.EtypeID_, back.BillCode, back.KtypeID_, back.KtypeID2_, back.PtypeID_, back.SaveBeginDate, back.SaveEnddate, back.CountNub, back.LoginID, back.StypeID_, back.DbName));
        }
        /// <summary>
        /// 服装查询配货单验收查询明细接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装查询配货单验收查询明细接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string FZSearchFZGetBillCourseDetail(string BelratorValue)
        {
            //反序列化对象
            GetFZFZGetBillCourseDetailRootObject back = (GetFZFZGetBillCourseDetailRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetFZFZGetBillCourseDetailRootObject));
            // Details of one bill chosen by its Vchcode, limited by CountNub.
            BLL.Interface.GetSaleDetailReport _BLL_GetSaleDetailReport = new BLL.Interface.GetSaleDetailReport();
            return JsonConvert.SerializeObject(_BLL_GetSaleDetailReport.GetFZFZGetBillCourseDetail(back.EditionName, back.Vchcode, back.CountNub, back.DbName));
        }
        #region 经营历程状况报表OR业务草稿报表
        /// <summary>
        /// 经营历程状况报表OR业务草稿报表 第一部分--查询相关所有订单
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "经营历程状况报表OR业务草稿报表 第一部分--查询相关所有订单")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBusinessInReport(string BelratorValue)
        {
            //反序列化对象
            GetBusinessInReportRootObject back = (GetBusinessInReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBusinessInReportRootObject));
            // First of three linked calls: the list of bills. GetBusinessBillReport and
            // GetBusinessBillListReport then fetch one bill's header and body by type and ID.
            BLL.Interface.GetBusinessInReport _BLL_GetBusinessInReport = new BLL.Interface.GetBusinessInReport();
            return JsonConvert.SerializeObject(_BLL_GetBusinessInReport.GetList(back.EditionName, back.SortID, back.STypeID_, back.IsBusiness, back.BTypeID_, back.ETypeID_, back.ETypeID2_, back.KTypeID_, back.DTypeID_, back.BillCode, back.BillType, back.Comment, back.BeginDate, back.EndDate, back.JHBeginDate, back.JHEndDate, back.ZT, back.DJTQ, back.CountNub, back.LoginID, back.PTypeID_, back.DbName));
        }
        /// <summary>
        /// 经营历程状况报表OR业务草稿报表 第二部分--根据类型ID和单据ID查表头
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "经营历程状况报表OR业务草稿报表 第二部分--根据类型ID和单据ID查表头")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBusinessBillReport(string BelratorValue)
        {
            //反序列化对象
            GetBusinessBillReportRootObject back = (GetBusinessBillReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBusinessBillReportRootObject));
            // Header of one bill chosen by BillTypeID and BillNumberID, with IsBusiness selecting
            // between the two report sources.
            BLL.Interface.GetBusinessBillReport _BLL_GetBusinessBillReport = new BLL.Interface.GetBusinessBillReport();
            return JsonConvert.SerializeObject(_BLL_GetBusinessBillReport.GetList(back.EditionName, back.SortID, back.IsBusiness, back.BillTypeID, back.BillNumberID, back.DbName));

        }
        /// <summary>
        /// 经营历程状况报表OR业务草稿报表 第三部分---------根据类型ID和单据ID查表身
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "经营历程状况报表OR业务草稿报表 第三部分---------根据类型ID和单据ID查表身")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBusinessBillListReport(string BelratorValue)
        {
            //反序列化对象
            GetBusinessBillListReportRootObject back = (GetBusinessBillListReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBusinessBillListReportRootObject));
            // Body rows of the same bill, with UsedType and paging count added.
            BLL.Interface.GetBusinessBillListReport _BLL_GetBusinessBillListReport = new BLL.Interface.GetBusinessBillListReport();
            return JsonConvert.SerializeObject(_BLL_GetBusinessBillListReport.GetList(back.EditionName, back.SortID, back.UsedType, back.IsBusiness, back.BillTypeID, back.BillNumberID, back.CountNub, back.DbName));
        }
        #endregion
        #endregion
        #region 图片数据库更新
        /// <summary>
        /// The request must carry Version 1 and the expected code word; otherwise the reply is a
        /// one-element array with Success -1 and nothing runs. On success, Success holds whatever
        /// UpdateRalmevelPicDatabases returns for the given xiwamaxtime value.
        /// </summary>
        [WebMethod(Description = "商品图片数据包更新接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpdateWltPicDatabase(string BelratorValue)
        {
            //反序列化对象
            UpdateWltDatabaseRootObject back = (UpdateWltDatabaseRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(UpdateWltDatabaseRootObject));
            List<Successs> li = new List<Successs>();
            string Success = "";
            // Both gates trim before comparing, so surrounding spaces are accepted. A null Version
            // or CodeWord throws, and there is no catch.
            if (back.Version.Trim() != "1")
            {
                Success = "-1";
                li.Add(new Successs { Success = Success });
                return JsonConvert.SerializeObject(li);
            }
            if (back.CodeWord.Trim() != "WltWord")
            {
                Success = "-1";
                li.Add(new Successs { Success = Success });
                return JsonConvert.SerializeObject(li);
            }
            BLL.Interface.UpdateRalmevelDatabase sss = new BLL.Interface.UpdateRalmevelDatabase();
            string Ts = "-1";
            Ts = sss.UpdateRalmevelPicDatabases(back.DbName, back.EditionName, back.xiwamaxtime);
            li.Add(new Successs { Success = Ts });
            return JsonConvert.SerializeObject(li);
        }
        /// <summary>
        /// 数据包更新
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "数据包更新接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpdateWltDatabase(string BelratorValue)
        {
            //反序列化对象
            UpdateWltDatabaseRootObject back = (UpdateWltDatabaseRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(UpdateWltDatabaseRootObject));
            // Same gate as UpdateWltPicDatabase, then UpdateRalmevelDatabases without the time
            // argument; its string result becomes Success.
            List<Successs> li = new List<Successs>();
            string Success = "";
            if (back.Version.Trim() != "1")
            {
                Success = "-1";
                li.Add(new Successs { Success = Success });
                return JsonConvert.SerializeObject(li);
            }
            if (back.CodeWord.Trim() != "WltWord")
            {
                Success = "-1";
                li.Add(new Successs { Success = Success });
                return JsonConvert.SerializeObject(li);
            }
            BLL.Interface.UpdateRalmevelDatabase sss = new BLL.Interface.UpdateRalmevelDatabase();
            string Ts = "-1";
            Ts = sss.UpdateRalmevelDatabases(back.DbName, back.EditionName);
            li.Add(new Successs { Success = Ts });
            return JsonConvert.SerializeObject(li);
        }
        /// <summary>
        /// 数据差异化下载
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "数据差异化下载")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpdateWltCYDatabase(string BelratorValue)
        {
            // The whole request object goes to GetRalmevelCYDatabase, and the result is serialized
            // as it is, with no version or code word gate.
            UpdateWltCYDatabaseRootObject back = (UpdateWltCYDatabaseRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(UpdateWltCYDatabaseRootObject));
            return JsonConvert.SerializeObject(new BLL.Interface.UpdateRalmevelDatabase().GetRalmevelCYDatabase(back));
        }
        /// <summary>
        /// 增加获取某个商品图片的接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "增加获取某个商品图片的接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPTypeImage(string BelratorValue)
        {
            // The images of one product for the given edition, limited by NubCount.
            GetPTypeImageRootObject back = (GetPTypeImageRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPTypeImageRootObject));
            return JsonConvert.SerializeObject(new BLL.Interface.UpdateRalmevelDatabase().GetPTypeImage(back.DbName, back.EditionName, back.PtypeID_, back.NubCount));
        }
        #region 获取DB包生成时间
        /// <summary>
        /// 获取DB包生成时间
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取DB包生成时间")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetDBtime(string BelratorValue)
        {
            // The version and code word gates answer -2 here instead of the -1 used by the update
            // methods. After them, GetTimes supplies the Success text for the database.
            GetDBtimeRootObject back = (GetDBtimeRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetDBtimeRootObject));
            List<Successs> li = new List<Successs>();
            string Success = string.Empty;
            if (back.Version.Trim() != "1")
            {
                Success = "-2";
                li.Add(new Successs { Success = Success });
                return JsonConvert.SerializeObject(li);
            }
            if (back.CodeWord.Trim() != "WltWord")
            {
                Success = "-2";
                li.Add(new Successs { Success = Success });
                return JsonConvert.SerializeObject(li);
            }
            BLL.Interface.GetDBtime sss = new BLL.Interface.GetDBtime();
            Success = sss.GetTimes(back.DbName);
            li.Add(new Successs { Success = Success });

            return JsonConvert.SerializeObject(li);
        }
        #endregion
        #endregion
        /// <summary>
        /// 检测所有网络账套，确保账套唯一性
        /// </summary>
        /// <returns></returns>
        [WebMethod(Description = "帐套唯一性")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string ZtUnique(string BelratorValue)
        {
            // The uniqueness check is done by UploadImageData.ZtUnique for the edition and
            // database, and its result is serialized as it is.
            ZtUniqueRootObject back = (ZtUniqueRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(ZtUniqueRootObject));
            return JsonConvert.SerializeObject(new BLL.Interface.UploadImageData().ZtUnique(back.EditionName, back.DbName));
        }
        /// <summary>
        /// 百度地图签到
        /// </summary>
        /// <returns></returns>
        [WebMethod(Description = "百度地图签到")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string BaiduSign(string BelratorValue)
        {
            // Records a map sign-in or a customer visit and updates the employee's daily count.
            // State 0 adds a sign record and State 1 adds a customer visit. For any other State
            // neither is added, so the result is false, although the daily count may still change.
            // Returns the raw text true only when both the record step and the count step succeed.
            // A code word mismatch or an exception returns the JSON string error.
            BaiduSignRootObject back = (BaiduSignRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(BaiduSignRootObject));
            bool add = false;
            bool add1 = false;
            string returnvalue = "false";
            Model.Belrator_Signing modsign = new Model.Belrator_Signing();
            BLL.Interface.Belrator_Signing bllsign = new BLL.Interface.Belrator_Signing();
            Model.Belrator_SignCount modcount = new Model.Belrator_SignCount();
            // The edition from the request is overwritten with a fixed value before any business
            // call, so every call below uses that edition.
            back.EditionName = "HHIIOrTop101"; //通讯判断
            string ret = string.Empty;
            if (back.CodeWord.Trim() != "WltWord")
            {
                return JsonConvert.SerializeObject("error");
            }
            try
            {
                modsign.EmployeeID = back.LoginID;
                modsign.EmployeeName = back.LoginName;
                modsign.DepartmentID = back.DepartmentID;
                modsign.DepartmentName = back.DepartmentName;
                // OnLinetype 1 keeps the client's Datetime. Otherwise the server's local time is
                // used, in the 19-character format that GetBaiduSign compares against.
                if (back.OnLinetype == "1")
                {
                    modsign.Time = back.Datetime;
                }
                else
                {
                    modsign.Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
                modsign.longitude = back.Longitude;
                modsign.latitude = back.Latitude;
                modsign.Address = back.Address;
                modsign.Accuracy = back.Accuracy;
                modsign.obligate = back.IMEI;
                modsign.obligate1 = back.Phonenub;
                modsign.QianType = back.QianType;
                modsign.obligate2 = back.Obligate;
                modsign.obligate3 = back.Obligate1;
                modsign.Comment = back.Comment;
                modsign.BtypeId = back.BTypeID_;
                modsign.Lodeid = back.LodeID;
                modsign.OnLinetype = back.OnLinetype;
                // Mileage and day mileage are 0 for the first record of the day. Later records
                // take both values from GetDstance, Mileage at index 0 and DayMileage at index 1.
                if (!bllsign.TodayExists(back.EditionName, back.DbName, modsign))
                {

                    modsign.Mileage = "0";
                    modsign.DayMileage = "0";
                }
                else
                {
                    string[] str = bllsign.GetDstance(back.EditionName, back.DbName, modsign);
                    modsign.Mileage = str[0].ToString();
                    modsign.DayMileage = str[1].ToString();

                }

                if (back.State == "0")
                {
                    // QianType 0 stores LoadTime 0. QianType 1 stores 0 when no end time exists
                    // today and otherwise takes GetLoadTime. Any other QianType leaves LoadTime
                    // unset.
                    if (modsign.QianType == "0")
                    {
                        modsign.LoadTime = "0";
                    }
                    else
                        if (modsign.QianType == "1")
                        {
                            if (!bllsign.TodayendtimeExists(back.EditionName, back.DbName, modsign))
                            {
                                modsign.LoadTime = "0";
                            }
                            else
                            {
                                modsign.LoadTime = bllsign.GetLoadTime(back.EditionName, back.DbName, modsign);
                            }
                        }
                    // Success here means the insert reported more than zero rows.
                    add = (bllsign.BelratorSigningAdd(back.EditionName, back.DbName, modsign)) > 0 ? true : false;

                }
                if (back.State == "1")
                {
                    // For a visit, QianType 0 stores BetweenTime 0. QianType 1 stores 0 when
                    // nothing exists today and otherwise takes GetBetweenTime.
                    if (modsign.QianType == "0")
                    {
                        modsign.BetweenTime = "0";
                    }
                    else
                        if (modsign.QianType == "1")
                        {
                            if (!bllsign.TodayExists(back.EditionName, back.DbName, modsign))
                            {
                                modsign.BetweenTime = "0";
                            }
                            else
                            {
                                modsign.BetweenTime = bllsign.GetBetweenTime(back.EditionName, back.DbName, modsign);
                            }
                        }

                    // The visit is stored by AddBtypeSign with the login, customer, computed
                    // BetweenTime and address, not through the sign record insert.
                    add = bllsign.AddBtypeSign(back.EditionName, back.DbName, back.LoginID, back.BTypeID_, modsign.BetweenTime, back.Address);
                }
                modcount.EmployeeID = back.LoginID;
                modcount.EmployeeName = back.LoginName;
                modcount.DepartmentID = back.DepartmentID;
                modcount.DepartmentName = back.DepartmentName;
                // The count key is the employee plus today's server date, whatever Datetime the
                // client sent.
                modcount.Time = DateTime.Now.ToString("yyyy-MM-dd");

                // The first entry of the day creates the count row with obligate 1.
                if (!bllsign.BelratorSignCountExists(back.EditionName, back.DbName, modcount))
                {
                    modcount.obligate = "1";
                    add1 = (bllsign.Belrator_SignCountAdd(back.EditionName, back.DbName, modcount)) > 0 ? true : false;
                }
                else
                {
                    // Later entries raise obligate to the stored maximum plus one; with a maximum
                    // of 2 the new value is 3. Visits (State 1) leave the count unchanged and
                    // count as success.
                    if (back.State != "1")
                    {
                        string temp = (bllsign.GetMaxId(back.EditionName, back.DbName, modcount.EmployeeID, modcount.Time, "obligate") + 1).ToString();
                        add1 = bllsign.BelratorSignCountUpdate(back.EditionName, back.DbName, modcount.EmployeeID, modcount.Time, temp);
                    }
                    else
                    {
                        add1 = true;
                    }
                }

                if ((add1) && (add))
                {
                    returnvalue = "true";
                }
                else
                {
                    returnvalue = "false";
                }
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject("error");
            }
            // The success reply is the plain text true or false, not JSON-serialized, unlike the
            // error replies above.
            return returnvalue;
        }
        /// <summary>
        /// BaiduSign获取方法
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取百度地图签到")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBaiduSign(string BelratorValue)
        {
            // Lists sign records between BeginDate and EndDate, optionally for one employee, by
            // building a condition text for BelratorSigningGetList. The first 19 characters of the
            // stored time are compared as text. Both dates must therefore use the same zero-padded
            // year-month-day hour:minute:second layout for the range to select the right records.
            GetBaiduSignRootObject back = (GetBaiduSignRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBaiduSignRootObject));
            BLL.Interface.Belrator_Signing bllsign = new BLL.Interface.Belrator_Signing();
            string _Condition = string.Empty;
            // Single quotes in the values are doubled so each value stays inside its quoted
            // literal; null dates become empty text.
            _Condition = " substring(time,1,19)>='" + (back.BeginDate ?? "").Replace("'", "''") + "' and substring(time,1,19)<='" + (back.EndDate ?? "").Replace("'", "''") + "' ";
            // An empty LoginID keeps all employees, while a null LoginID throws here.
            if (back.LoginID.Length != 0)
            {
                _Condition += " and EmployeeID='" + back.LoginID.Replace("'", "''") + "' ";
            }
            return JsonConvert.SerializeObject(bllsign.BelratorSigningGetList(back.EditionName, back.DbName, _Condition));
        }
        /// <summary>
        /// 获取在线价格跟踪
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "价格跟踪")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPriceTrackOnLine(string BelratorValue)
        {
            // Passes product, customer, organization and count to GetPriceTrackOnLine and
            // serializes the result.
            GetPriceTrackOnLineRootObject back = (GetPriceTrackOnLineRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPriceTrackOnLineRootObject));
            return JsonConvert.SerializeObject(new BLL.Interface.GetPriceTrack().GetPriceTrackOnLine(back.DbName, back.EditionName, back.PTypeID_, back.BTypeID_, back.STypeID_, back.CountNub));
        }
        /// <summary>
        /// 获取会员卡信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "会员积分查询")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetVipCard(string BelratorValue)
        {
            // The whole request object goes to GetVipCard.GetList.
            GetVipCardRootObject back = (GetVipCardRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetVipCardRootObject));
            return JsonConvert.SerializeObject(new BLL.Interface.GetVipCard().GetList(back));
        }
        /// <summary>
        /// 客户新增
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "客户基本信息新增")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string AddNewBtype(string BelratorValue)
        {
            // Creates a customer and saves up to three base64 JPEG photos under UserData/KeHu.
            // Each photo is named from the cleaned FullName, the eight-digit server date and the
            // slot suffix 01, 02 or 03, so two uploads for the same name on the same day write the
            // same files. Photo errors are swallowed and AddBtype runs regardless, with an empty
            // path for any slot not reached.
            AddNewBtypeRootObject back = (AddNewBtypeRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(AddNewBtypeRootObject));
            //路径形式：根目录/UserData/KeHu/名称+日期+序号.jpg
            string imagePath1 = "";
            string imagePath2 = "";
            string imagePath3 = "";
            //  保存图像
            BLL.Interface.AddBtypeBLL bll = new BLL.Interface.AddBtypeBLL();
            // A single try covers all three photos, so a failure in the first one also stops the
            // second and third.
            try
            {
                int imageCount = 0;
                // Both null and the empty string count as no photo for the slot.
                if (back.Image1 != "" && back.Image1 != null)
                {
                    Bitmap myImage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(back.Image1)));
                    string path = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\KeHu";
                    if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                    imageCount++;
                    string Addpath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//KeHu//" + back.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                    // The stored path is relative to the site root, and MapPath turns it into the
                    // physical file for Save. A trimmed name ShopA gives UserData/KeHu/ShopA, then
                    // the date digits, then 01.jpg.
                    imagePath1 = @"UserData/KeHu/" + FileNamePart(bll.Trim(back.FullName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "01.jpg";
                    //保存文件
                    myImage.Save(System.Web.HttpContext.Current.Server.MapPath(imagePath1), System.Drawing.Imaging.ImageFormat.Jpeg);
                    //销毁对象
                    myImage.Dispose();
                }
                if (back.Image2 != "" && back.Image2 != null)
                {
                    Bitmap myImage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(back.Image2)));
                    string path = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\KeHu";
                    imageCount++;
                    if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                    string Addpath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//KeHu//" + back.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                    imagePath2 = @"UserData/KeHu/" + FileNamePart(bll.Trim(back.FullName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "02.jpg";
                    //保存文件
                    myImage.Save(System.Web.HttpContext.Current.Server.MapPath(imagePath2), System.Drawing.Imaging.ImageFormat.Jpeg);
                    //销毁对象
                    myImage.Dispose();
                }
                if (back.Image3 != "" && back.Image3 != null)
                {
                    Bitmap myImage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(back.Image3)));
                    string path = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\KeHu";
                    if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                    imageCount++;
                    string Addpath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//KeHu//" + back.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                    imagePath3 = @"UserData/KeHu/" + FileNamePart(bll.Trim(back.FullName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "03.jpg";
                    //保存文件
                    myImage.Save(System.Web.HttpContext.Current.Server.MapPath(imagePath3), System.Drawing.Imaging.ImageFormat.Jpeg);
                    //销毁对象
                    myImage.Dispose();
                }
            }
            catch
            { }
            // AddBtype's string result is returned directly, without JSON serialization, together
            // with all customer fields, photo paths and coordinates.
            return bll.AddBtype(back.DbName, back.EditionName, back.Parid, back.UserCode, back.FullName, back.TelAndAddress, back.LinkMan1, back.LinkMobile1, back.LinkTel1, back.LinkComment1, back.PriceType, back.ETypeID, back.UpdateReason, imagePath1, imagePath2, imagePath3, back.Longitude, back.Latitude, back.Distance, back.LineID, back.LoginID, back.GatherBTypeID, back.NamePY, back.STypeID);
        }

        /// <summary>
        /// Submits a customer's old and new address with up to three photos, named like
        /// AddNewBtype's photos but from BTypeName. There is no try block, so an invalid base64
        /// string or a save error reaches the ASMX runtime as an error response. The reply is the
        /// bool from UploadData.
        /// </summary>
        [WebMethod(Description = "提交客户新旧地址")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public bool UploadBtypeAddress(string BelratorValue)
        {
            BLL.Interface.AddBtypeBLL bll = new BLL.Interface.AddBtypeBLL();
            UploadBtypeDataRootObject back = (UploadBtypeDataRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(UploadBtypeDataRootObject));
            //路径形式：根目录/UserData/KeHu/名称+日期+序号.jpg
            string imagePath1 = "";
            string imagePath2 = "";
            string imagePath3 = "";
            // IsNullOrEmpty skips both null and empty slots, and the slot's path stays empty for
            // UploadData.
            if (!string.IsNullOrEmpty(back.Image1))
            {
                Bitmap myImage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(back.Image1)));
                string path = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\KeHu";
                if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                string Addpath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//KeHu//" + back.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                imagePath1 = @"UserData/KeHu/" + FileNamePart(bll.Trim(back.BTypeName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "01.jpg";
                myImage.Save(System.Web.HttpContext.Current.Server.MapPath(imagePath1), System.Drawing.Imaging.ImageFormat.Jpeg);
                myImage.Dispose();
            }
            if (!string.IsNullOrEmpty(back.Image2))
            {
                Bitmap myImage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(back.Image2)));
                string path = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\KeHu";
                if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                string Addpath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//KeHu//" + back.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                imagePath2 = @"UserData/KeHu/" + FileNamePart(bll.Trim(back.BTypeName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "02.jpg";
                myImage.Save(System.Web.HttpContext.Current.Server.MapPath(imagePath2), System.Drawing.Imaging.ImageFormat.Jpeg);
                myImage.Dispose();
            }
            if (!string.IsNullOrEmpty(back.Image3))
            {
                Bitmap myImage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(back.Image3)));
                string path = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\KeHu";
                if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                string Addpath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//KeHu//" + back.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                imagePath3 = @"UserData/KeHu/" + FileNamePart(bll.Trim(back.BTypeName)) + DateTime.Now.ToString("yyyy-MM-dd").Replace("-", "").Replace(":", "").Replace(" ", "") + "03.jpg";
                myImage.Save(System.Web.HttpContext.Current.Server.MapPath(imagePath3), System.Drawing.Imaging.ImageFormat.Jpeg);
                myImage.Dispose();
            }
            return bll.UploadData(back.DbName, "", back.BTypeID_, back.LoginID, back.OldAddress, back.NewAddress, back.UpdateReason
            , back.Person, back.Mobile, imagePath1, imagePath2, imagePath3, back.Longitude, back.Latitude, back.Distance, back.LineID, back.BTypeName, back.Phone
            , back.priceType, back.oldPriceType);
        }

        /// <summary>
        /// Variant of UploadBtypeAddress without photos. The business layer receives address,
        /// contact, price type, code, NamePY and organization, and its string result is returned
        /// directly.
        /// </summary>
        [WebMethod(Description = "提交客户新旧地址")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string FZUploadBtypeAddress(string BelratorValue)
        {
            BLL.Interface.AddBtypeBLL bll = new BLL.Interface.AddBtypeBLL();
            FZUploadBtypeDataRootObject back = (FZUploadBtypeDataRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(FZUploadBtypeDataRootObject));
            DbHelperSQL sql = new DbHelperSQL();
            sql.connectionString = PubConstant.ConnectionString + "; database=" + back.DbName;
            return bll.FzUploadData(back.DbName, back.EditionName, back.BTypeID_, back.LoginID, back.Address, back.Person, back.Mobile, back.BTypeName, back.Phone, back.Comment, back.PriceTypeid, back.UserCode, back.NamePY, back.STypeID);
        }

        /// <summary>
        /// 今日在线报表--服装经营报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装今日在线报表--经营报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string TodayDataaFZ(string BelratorValue)
        {
            //反序列化对象
            fzTodayDataaRootObject back = (fzTodayDataaRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(fzTodayDataaRootObject));
            // Passes organization, date range, Type and login to GetListFZ and serializes the
            // result.
            BLL.Interface.TodayData _BLL_TodayData = new BLL.Interface.TodayData();
            return JsonConvert.SerializeObject(_BLL_TodayData.GetListFZ(back.DbName, back.EditionName, back.STypeID_, back.BeginDate, back.EndDate, back.Type, back.LoginID));

        }
        /// <summary>
        /// 登录在线
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "登录--在线验证")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string Login(string BelratorValue)
        {
            //反序列化对象
            LoginRootObject back = (LoginRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(LoginRootObject));
            // GetLogin checks the credentials. The reply is built by hand as an object whose
            // success value is the bool's text, True or False with a capital letter.
            bool success = new BLL.Interface.LoginIF().GetLogin(back.DbName, back.LoginID, back.PassWord);
            return "{\"success\":\"" + success.ToString() + "\"}";
        }
        /// <summary>
        /// Passes organization, date range, handler, account, count and login to
        /// GetCostReport.GetList; exceptions are not caught.
        /// </summary>
        [WebMethod(Description = "费用报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetCostReport(string BelratorValue)
        {
            //反序列化对象
            GetCostReportRootObject back = (GetCostReportRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetCostReportRootObject));
            return JsonConvert.SerializeObject(new BLL.Interface.GetCostReport().GetList(back.DbName, back.EditionName, back.STypeID_, back.BeginDate, back.EndDate, back.ETypeID_, back.ATypeID_, back.CountNub, back.LoginID));

        }
        #region 推送绑定设备
        /// <summary>
        /// 推送
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "推送设备绑定")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string Pigeon(string BelratorValue)
        {
            // An existing device binding is updated, and otherwise a new one is added; the result
            // of whichever ran is returned.
            ReqJsonPigeon back = (ReqJsonPigeon)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonPigeon));
            BLL.Interface.Pigeon pigeon = new BLL.Interface.Pigeon();
            if (pigeon.ExistsPigeon(back))
            {
                return JsonConvert.SerializeObject(pigeon.UpdatePigeon(back));
            }
            else
            {
                return JsonConvert.SerializeObject(pigeon.AddPigeon(back));
            }
        }
        #endregion
        #region 新增商品信息
        /// <summary>
        /// 服装新增商品
        /// </summary>
        /// <param name="DBname"></param>
        /// <param name="BelratorValue"></param>
        /// <param name="CodeWord"></param>
        /// <returns></returns>
        [WebMethod(Description = "新增商品信息")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string InsertPtype(string DBname, string BelratorValue, string CodeWord)
        {
            // The raw BelratorValue text goes to InsertPtype.GetList unparsed, together with
            // DBname, and any exception returns the JSON string error.
            try
            {
                return JsonConvert.SerializeObject(new BLL.Interface.InsertPtype().GetList(DBname, BelratorValue));
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject("error");
            }
        }
        #endregion
        #region 修改商品信息 服装
        /// <summary>
        /// 服装修改商品
        /// </summary>
        /// <param name="DBname"></param>
        /// <param name="BelratorValue"></param>
        /// <param name="CodeWord"></param>
        /// <returns></returns>
        [WebMethod(Description = "修改商品信息 服装")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string FZUpdatePtype(string DBname, string BelratorValue, string CodeWord)
        {
            // Same handling as InsertPtype, but calls UpdatePtypeFZ.
            try
            {
                return JsonConvert.SerializeObject(new BLL.Interface.InsertPtype().UpdatePtypeFZ(DBname, BelratorValue));
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject("error");
            }
        }
        #endregion
        #region 修改密码
        /// <summary>
        /// The business layer's string reply is returned without serialization.
        /// </summary>
        [WebMethod(Description = "修改密码")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string LogUpdatePwd(string BelratorValue)
        {
            LogUpdatePwdRootObject back = (LogUpdatePwdRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(LogUpdatePwdRootObject));
            return new BLL.Interface.LoginIF().UpdatePassword(back.DbName, back.LoginID, back.OldPassWord, back.NewPassWord);
        }
        #endregion
        #region 根据百度坐标获取地址
        /// <summary>
        /// Reverse-geocodes a coordinate by calling the service at the GeocoderUrl app setting and
        /// reading formatted_address from its XML reply. Status 0 with an address returns the
        /// address text, and status 0 without one returns error code 3. Any other status returns
        /// code 1. Any exception, including a network failure or a reply without a status node,
        /// returns code 2.
        /// </summary>
        [WebMethod(Description = "测试--根据经纬度获取地址")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetAddress(string lng, string lat)
        {
            try
            {
                // The location parameter puts latitude first and longitude second, the reverse of
                // the method's argument order.
                string url = System.Configuration.ConfigurationManager.AppSettings["GeocoderUrl"] + "?ak=YOUR_BAIDU_AK&callback=renderReverse&location=" + lat + "," + lng + "&output=xml&pois=1";
                //创建url请求连接对象
                System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                //这里设置为POST方式，默认为GET
                request.Method = "POST";
                // A new XmlDocument has empty InnerXml, so the POST body is zero bytes and all
                // query data travels in the URL.
                string filename = new XmlDocument().InnerXml;

                //转换为二进制
                byte[] postData = System.Text.Encoding.Default.GetBytes(filename);

                //获取请求流对象
                Stream myRequestStream = request.GetRequestStream();

                //将要传递的数据写入请求流
                myRequestStream.Write(postData, 0, postData.Length);

                //关闭流
                myRequestStream.Close();
                //获取响应对象
                System.Net.WebResponse response = request.GetResponse();
                //获取ResponseStream
                StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("utf-8"));

                string str = sr.ReadToEnd();
                response.Close();
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(str);
                // SelectSingleNode is relative to the root element, so status must be a direct
                // child of it; GetElementsByTagName below searches at any depth.
                if (xmldoc.DocumentElement.SelectSingleNode("status").InnerText == "0")
                {
                    XmlNodeList xnl = xmldoc.DocumentElement.GetElementsByTagName("formatted_address");
                    if (xnl.Count > 0)
                    {
                        return xnl[0].InnerText;
                    }
                    else
                    {
                        return "未获取到位置信息,错误码3";
                    }

                }
                else
                {
                    return "未获取到位置信息,错误码1";
                }
            }
            catch
            {
                return "未获取到位置信息,错误码2";
            }
        }
        #endregion
        #region 订货查询           
        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="aa"></param>
        /// <returns></returns>
        [WebMethod(Description = "测试")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string text(string aa)
        {
            // Echo operation: returns the argument between two fixed words.
            return "this is " + aa + " test";
        }
        /// <summary>
        /// 检测当前版本
        /// </summary>
        /// <param name="DbName"></param>
        /// <returns></returns>
        [WebMethod(Description = "检测版本")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string TestVersion(string DbName)
        {
            // The business layer's string for the database is returned as it is.
            return new BLL.Interface.TestVersion().GetList(DbName);
        }
        /// <summary>
        /// 读取账套
        /// </summary>
        /// <returns></returns>
        [WebMethod(Description = "读取账套")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetZTData(string CodeWord)
        {
            // cfg is the last folder of the application's physical root and cfgweb the last folder
            // of the site root. A cfg containing a fixed marker text, or equal to cfgweb ignoring
            // case and surrounding spaces, uses GetListData. A different cfg means the app sits in
            // a virtual directory, and GetListvirtualData receives cfg. With app root
            // D:\Sites\Main\Shop and site root D:\Sites\Main, cfg is Shop and cfgweb is Main, so
            // the virtual branch runs.
            BLL.Interface.NewTestZT bll = new BLL.Interface.NewTestZT();
            //获取完整的URL路径
            string path = System.Web.HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');
            // Trailing backslashes are trimmed first so LastIndexOf finds the separator before the
            // last folder: D:\A\B\ becomes D:\A\B and yields B.
            string path1 = System.Web.HttpContext.Current.Server.MapPath("/").TrimEnd('\\');
            //判断最后一个“\”出现的位置  
            var n = path.LastIndexOf("\\"); var cfg = path.Substring(n + 1);//没有\\
            var m = path1.LastIndexOf("\\"); var cfgweb = path1.Substring(m + 1);//没有\\
            if (cfg.Contains("管家婆果易"))
            {
                return JsonConvert.SerializeObject(bll.GetListData());
            }
            else
            {
                if (cfg.ToUpper().Trim() != cfgweb.ToUpper().Trim())
                {
                    return JsonConvert.SerializeObject(bll.GetListvirtualData(cfg));
                }
                else
                {
                    return JsonConvert.SerializeObject(bll.GetListData());
                }
            }
        }
        /// <summary>
        /// 检测所有网络账套，确保账套唯一性
        /// </summary>
        /// <returns></returns>
        [WebMethod(Description = "检测账套")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public bool TestZT(string ZTCode, string DbName)
        {
            // Both inputs go through FilterVal before use. The folder test matches GetZTData but
            // uses a different marker text, and the virtual branch calls GetListvirytual with cfg.
            ZTCode = FilterVal(ZTCode);
            DbName = FilterVal(DbName);
            BLL.Interface.NewTestZT bll = new BLL.Interface.NewTestZT();
            //获取完整的URL路径
            string path = System.Web.HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');
            string path1 = System.Web.HttpContext.Current.Server.MapPath("/").TrimEnd('\\');
            //判断最后一个“\”出现的位置  
            var n = path.LastIndexOf("\\"); var cfg = path.Substring(n + 1);//没有
            var m = path1.LastIndexOf("\\"); var cfgweb = path1.Substring(m + 1);//没有
            if (cfg.Contains("管家婆物联通"))
            {
                return bll.GetList(ZTCode);
            }
            else
            {
                if (cfg.ToUpper().Trim() != cfgweb.ToUpper().Trim())
                {
                    return bll.GetListvirytual(ZTCode, cfg);
                }
                else
                {
                    return bll.GetList(ZTCode);
                }
            }
        }
        /// <summary>
        /// 检测手机
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "检测手机")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string PhoneChecked(string BelratorValue)
        {
            // Registers a device for a login and maps the business layer's result code to a
            // ResData word. Success is always 1, so clients read ResData. A code word mismatch
            // answers ServerFail at once, and any exception becomes the code ending in 003, which
            // also maps to ServerFail.
            string Success = "";
            try
            {
                PhoneCheckedRootObject back = (PhoneCheckedRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(PhoneCheckedRootObject));
                if (back.CodeWord.Trim() != "WltWord")
                {
                    return JsonConvert.SerializeObject(new ResponseJson() { Success = "1", ResData = "ServerFail" });
                }
                //获取完整的URL路径
                string path = System.Web.HttpRuntime.AppDomainAppPath.TrimEnd('\\');
                string path1 = System.Web.HttpRuntime.AppDomainAppPath.TrimEnd('\\');
                HttpContext context = HttpContext.Current;
                // Without an HttpContext, MapPath is unavailable and both paths keep the
                // application domain path. They then yield the same last folder, which selects the
                // non-virtual branch unless the marker matches.
                if (context != null)
                {
                    path = System.Web.HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');
                    path1 = System.Web.HttpContext.Current.Server.MapPath("/").TrimEnd('\\');
                }
                //判断最后一个“\”出现的位置  
                var n = path.LastIndexOf("\\"); var cfg = path.Substring(n + 1);//没有
                var m = path1.LastIndexOf("\\"); var cfgweb = path1.Substring(m + 1);//没有
                // Same folder rule as TestZT: the marker or identical folders use Register, and
                // otherwise Registerstring receives cfg.
                if (cfg.Contains("管家婆物联通"))
                {
                    Success = new BLL.Interface.NEWBelrator_Data().Register(back.DbName, back.DeviceID, back.LoginID, back.LoginName);
                }
                else
                {
                    if (cfg.ToUpper().Trim() != cfgweb.ToUpper().Trim())
                    {
                        Success = new BLL.Interface.NEWBelrator_VirtualData().Registerstring(back.DbName, back.DeviceID, back.LoginID, back.LoginName, cfg);
                    }
                    else
                    {
                        Success = new BLL.Interface.NEWBelrator_Data().Register(back.DbName, back.DeviceID, back.LoginID, back.LoginName);
                    }
                }
            }
            catch (Exception ex)
            {
                Success = "错误代码003";
            }
            ResponseJson jso = new ResponseJson() { Success = "1" };
            // The code ending in 002 means success, and the codes ending in 001, 003, 005 and 006
            // map to the listed words. Any other code leaves ResData unset, so it serializes as
            // null.
            switch (Success)
            {
                case "错误代码002":
                    jso.ResData = "Success";
                    break;
                case "错误代码001":
                    jso.ResData = "ServerExpire";
                    break;
                case "错误代码003":
                    jso.ResData = "ServerFail";
                    break;
                case "错误代码005":
                    jso.ResData = "MoreThanUserNum";
                    break;
                case "错误代码006":
                    jso.ResData = "DeviceLeave";
                    break;
            }
            return JsonConvert.SerializeObject(jso);
        }
        #endregion
        /// <summary>
        /// 获取商品图片
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取商品图片")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPtypeImages(string BelratorValue)
        {
            //反序列化对象
            GetPtypeImagesRootObject back = (GetPtypeImagesRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPtypeImagesRootObject));
            // The edition argument is the same fixed literal that BaiduSign forces; the request
            // supplies only database, product and count.
            return JsonConvert.SerializeObject(new BLL.Interface.UpdateRalmevelDatabase().GetPTypeImage(back.DbName, "HHIIOrTop101", back.PTypeID_, back.CountNub));
        }
        /// <summary>
        /// 盘点准备
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装盘点准备")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string StockPDState(string BelratorValue)
        {
            //反序列化对象
            StockPDStateRootObject back = (StockPDStateRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(StockPDStateRootObject));
            // Passes database, edition, warehouse and Time to GetStockPDState.StockPDState.
            return JsonConvert.SerializeObject(new GetStockPDState().StockPDState(back.DbName, back.EditionName, back.KTypeID_, back.Time));
        }
        /// <summary>
        /// 物联通提交会员卡
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="EditionName"></param>
        /// <param name="BelratorValue"></param>
        /// <param name="CodeWord"></param>
        /// <returns></returns>
        [WebMethod(Description = "新增会员卡")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string InsertVipCard(string DbName, string EditionName, string BelratorValue, string CodeWord)
        {
            // Database and edition arrive as separate parameters, and only BelratorValue is
            // parsed, directly into Model.InsertVip.
            BLL.Interface.InsertVipCardBLL BLL = new InsertVipCardBLL();
            Model.InsertVip mod = (Model.InsertVip)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.InsertVip));
            return JsonConvert.SerializeObject(BLL.InsertVipCard(DbName, EditionName, mod));
        }
        /// <summary>
        /// 会员的充值单
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "会员的充值单")]
        public string VipCardRecharge(string BelratorValue)
        {
            //调用会员充值单
            Model.JsonClass.VipCardRechargeoObject back = (Model.JsonClass.VipCardRechargeoObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.VipCardRechargeoObject));
            // The business layer receives card number, handler, organization, pay account, amount,
            // Preferential, comment, login and bill code.
            return JsonConvert.SerializeObject(new BLL.Interface.GetVipCard().VipCardRecharge(back.DbName, back.EditionName, back.CardNO, back.ETypeID_, back.STypeID_, back.PayAtypeID_, back.PayMoney, back.Preferential, back.Comment, back.LoginID, back.BillCode));
        }
        /// <summary>
        /// 服装会员充值明细表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "会员的充值明细")]
        public string GetVipCardRecharge(string BelratorValue)
        {
            //调用会员充值明细
            Model.JsonClass.VipCardRechargeObject back = (Model.JsonClass.VipCardRechargeObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.VipCardRechargeObject));
            // Passes card number, login, start and end dates and count to GetVipCardRecharge.
            return JsonConvert.SerializeObject(new BLL.Interface.GetVipCard().GetVipCardRecharge(back.DbName, back.EditionName, back.CardNO, back.LoginId, back.StartDate, back.EndDate, back.CountNub));
        }
        /// <summary>
        /// 服装会员的消费明细
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "会员的消费明细")]
        public string GetVipCardConsumption(string BelratorValue)
        {
            //调用会员消费明细
            Model.JsonClass.VipCardConsumptionObject back = (Model.JsonClass.VipCardConsumptionObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.VipCardConsumptionObject));
            // Card type, name and phone can narrow the records in addition to card number and date
            // range.
            return JsonConvert.SerializeObject(new BLL.Interface.GetVipCard().GetVipCardConsumption(back.DbName, back.EditionName, back.CardNO, back.LoginId, back.StartDate, back.EndDate, back.CardType, back.VipCardName, back.VipCardPhone, back.CountNub));
        }
        /// <summary>
        /// 服装会员生日查询
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "会员生日查询")]
        public string GetVipCardBirthday(string BelratorValue)
        {
            //调用会员生日查询
            Model.JsonClass.GetVipCardBirthdayObject back = (Model.JsonClass.GetVipCardBirthdayObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetVipCardBirthdayObject));
            // Passes organization, BeginDate, EndDate and count to GetVipCardBirthday.
            return JsonConvert.SerializeObject(new BLL.Interface.GetVipCard().GetVipCardBirthday(back.DbName, back.EditionName, back.STypeID_, back.BeginDate, back.EndDate, back.CountNub));
        }



        [WebMethod(Description = "加入采购类报表，供应商采购统计")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetProcurementSupplierStat(string BelratorValue)
        {
            // Applies the BTypeID_ blank-to-00000 and tag-5 rule. The request's start date
            // property is the lower-case beginDate.
            Model.JsonClass.GetProcurementSupplierStatObject back = (Model.JsonClass.GetProcurementSupplierStatObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetProcurementSupplierStatObject));
            int Tag = 0;
            if (back.BTypeID_.Trim() == "")
            {
                back.BTypeID_ = "00000";
            }
            else
            {
                Tag = 5;
            }
            return JsonConvert.SerializeObject(new BLL.Interface.GetBusinessBillListReport().GetProcurementSupplierStat(back.EditionName, back.DbName, back.STypeID_, back.beginDate, back.EndDate, back.KTypeID_, back.PTypeID_, back.ETypeID_, back.BTypeID_, back.DTypeID_, Tag, back.CountNub, back.LoginID));
        }
        [WebMethod(Description = "在轨迹中加入里程数，总里程；业务行程表加入合计服务时间、合计在途时间、合计里程数")]
        public string GetSignTotalData(string BelratorValue)
        {
            // The totals are selected by both LoginID and UserID over the date range.
            Model.JsonClass.GetSignTotalDataObject back = (Model.JsonClass.GetSignTotalDataObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetSignTotalDataObject));
            return JsonConvert.SerializeObject(new BLL.Interface.Belrator_Signing().GetSignTotalDatadal(back.DbName, back.EditionName, back.BeginDate, back.EndDate, back.LoginID, back.UserID));

        }
        /// <summary>
        /// 获取门部信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取门部信息")]
        public string GetDepartmentList(string BelratorValue)
        {
            //反序列化对象
            Model.JsonClass.PBSGetObject back = (Model.JsonClass.PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.PBSGetObject));

            // Departments under Parid, paged by CountNub.
            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetDepartmentList(back.DbName, back.LoginID, back.EditionName, back.Parid, back.CountNub));

        }

        /// <summary>
        /// 获取单据类型信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取单据类型信息")]
        public string GetBillTypeList(string BelratorValue)
        {
            //反序列化对象
            Model.JsonClass.GetBillTypeObject back = (Model.JsonClass.GetBillTypeObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBillTypeObject));

            // Bill types filtered by Billtype, Type and Typename.
            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetBillTypeList(back.DbName, back.LoginID, back.EditionName, back.Billtype, back.Type, back.Typename));

        }

        /// <summary>
        /// 根据微信号取得用户id信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "根据微信号取得用户id信息")]
        public string GetUserInfoList(string BelratorValue)
        {
            //反序列化对象
            Model.JsonClass.Belrator_UserObject back = (Model.JsonClass.Belrator_UserObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.Belrator_UserObject));

            // Users matching the given WechatID in the edition's database.
            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetUserList(back.EditionName, back.DbName, back.WechatID));

        }

        /// <summary>
        /// 今日抄单汇总数据
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "今日抄单汇总数据")]
        public string GetReportDaySumMary(string BelratorValue)
        {
            //反序列化对象
            Model.JsonClass.ReportDaySumObject back = (Model.JsonClass.ReportDaySumObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.ReportDaySumObject));

            // Only the edition, database and date range are passed.
            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetToDayReport(back.EditionName, back.DbName, back.BeginDate, back.EndDate));

        }

        /// <summary>
        /// 权限功能
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "权限功能")]
        public string GetReportPower(string BelratorValue)
        {
            //反序列化对象
            Model.JsonClass.GetReportPowerObject back = (Model.JsonClass.GetReportPowerObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetReportPowerObject));
            // Uses the version-specific interface. An empty or null EditionName falls back to a
            // fixed edition literal, so getPhoneInterfaceVersion always receives a value.
            string editionName = back.EditionName;
            if (string.IsNullOrEmpty(editionName))
            {
                editionName = "FZSIIV88";
            }
            return JsonConvert.SerializeObject(global::DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(editionName).GetListWeChat(back.DbName, back.UserLimitType, back.YZM));

        }

        /// <summary>
        /// ALL权限功能
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "ALL权限功能")]
        public string GetReportALLPower(string BelratorValue)
        {
            //反序列化对象
            Model.JsonClass.GetReportPowerObject back = (Model.JsonClass.GetReportPowerObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetReportPowerObject));

            // Passes EditionName and YZM without the edition fallback that GetReportPower applies.
            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetALLListWeChat(back.EditionName, back.DbName, back.YZM));

        }

        /// <summary>
        ///  销售订单商品汇总报表 果易
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "销售订单商品汇总报表 果易")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSaleOrderPTypeSumReport(string BelratorValue)
        {
            // Applies the product ID and tag rule, then passes both the bill dates and the JH
            // dates with NotZreo.
            Model.JsonClass.GetSaleOrderPTypeReportObject back = (Model.JsonClass.GetSaleOrderPTypeReportObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetSaleOrderPTypeReportObject));
            int _Tag = 0;
            if (back.PTypeID_.Trim() == "") { back.PTypeID_ = "00000"; }
            else { _Tag = 5; }
            return JsonConvert.SerializeObject(new GetSaleOrderPTypeReport().GetSaleOrderPTypeSumReportList(back.EditionName, back.DbName, back.LoginID, back.BeginDate, back.EndDate, back.JHBeginDate, back.JHEndDate, back.STypeID_, back.KTypeID_, back.BTypeID_, back.ETypeID_, back.PTypeID_, back.CountNub, back.NotZreo, _Tag));

        }

        /// <summary>
        /// 销售订单商品汇总明细报表 果易
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "销售订单商品汇总明细报表 果易")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSaleOrderPTypeDetailReport(string BelratorValue)
        {
            // Same argument handling as GetSaleOrderPTypeSumReport, calling the detail list.
            Model.JsonClass.GetSaleOrderPTypeReportObject back = (Model.JsonClass.GetSaleOrderPTypeReportObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetSaleOrderPTypeReportObject));
            int _Tag = 0;
            if (back.PTypeID_.Trim() == "") { back.PTypeID_ = "00000"; }
            else { _Tag = 5; }
            return JsonConvert.SerializeObject(new GetSaleOrderPTypeReport().GetSaleOrderPTypeDetailReportList(back.EditionName, back.DbName, back.LoginID, back.BeginDate, back.EndDate, back.JHBeginDate, back.JHEndDate, back.STypeID_, back.KTypeID_, back.BTypeID_, back.ETypeID_, back.PTypeID_, back.CountNub, back.NotZreo, _Tag));

        }

        /// <summary>
        /// 服装库存分布接口 果易
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装库存分布接口 果易")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetFZStockAreaReport(string BelratorValue)
        {
            // Applies the product ID and tag rule before GetFZStockAreaReportList.
            Model.JsonClass.GetFZStockAreaReportObject back = (Model.JsonClass.GetFZStockAreaReportObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetFZStockAreaReportObject));

            int _Tag = 0;
            if (back.PTypeID_.Trim() == "") { back.PTypeID_ = "00000"; }
            else { _Tag = 5; }
            return JsonConvert.SerializeObject(new GetFZStockReport().GetFZStockAreaReportList(back.EditionName, back.DbName, back.LoginID, back.STypeID_, back.KTypeID_, back.PTypeID_, back.CountNub, _Tag));


        }

        /// <summary>
        /// 服装库存分布明细接口 果易
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "服装库存分布明细接口 果易")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetFZStockAreaDetailReport(string BelratorValue)
        {
            // Applies the same rule, then passes the whole request plus the tag.
            Model.JsonClass.GetFZStockAreaDetailReportObject back = (Model.JsonClass.GetFZStockAreaDetailReportObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetFZStockAreaDetailReportObject));
            int _Tag = 0;
            if (back.PTypeID_.Trim() == "") { back.PTypeID_ = "00000"; }
            else { _Tag = 5; }
            return JsonConvert.SerializeObject(new GetFZStockReport().GetFZStockAreaDetailReportList(back, _Tag));


        }

        /// <summary>
        /// 会员消费明细 果易
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "会员消费明细 果易")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetFZVipCardConsumptionDetail(string BelratorValue)
        {
            // CountNub is converted to text before the call; the bill type and bill ID select the
            // consumption record.
            Model.JsonClass.VipCardFZConsumptionObject back = (Model.JsonClass.VipCardFZConsumptionObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.VipCardFZConsumptionObject));
            return JsonConvert.SerializeObject(new GetVipCard().GetFZVipCardConsumptionDetail(back.DbName, back.EditionName, back.LoginID, back.BillType, back.BillID, back.CountNub.ToString()));

        }

        /// <summary>
        /// 获取单据编号 果易
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取单据编号 果易")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBillCodeFromGrasp(string BelratorValue)
        {
            // The business layer derives the code from nWork, bill type, the previous code and the
            // bill date.
            Model.JsonClass.GetBillCodeFromGraspObject back = (Model.JsonClass.GetBillCodeFromGraspObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetBillCodeFromGraspObject));
            return JsonConvert.SerializeObject(new GetVipCard().GetGetBillCodeFromGrasp(back.DbName, back.EditionName, back.LoginID, back.nWork, back.BillType, back.oldBillCode, back.BillDate));

        }

        /// <summary>
        /// Builds a hexadecimal ID from a fresh GUID. Each of the 16 bytes plus one is multiplied
        /// into a long, and the current tick count is then subtracted. In the default unchecked
        /// context the product wraps on overflow instead of throwing, and a negative result prints
        /// as its 16-digit two's-complement hex form. A product of 1000 with 1 tick would give 3e7.
        /// </summary>
        private string GenerateId()
        {
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                i *= ((int)b + 1);
            }
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }


        #region 提交考勤
        /// <summary>
        /// 提交考勤
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "提交考勤")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string SubmitUserKaoQin(string BelratorValue)
        {
            // Submits attendance with up to three photos stored under UserData/KaoQin. Each photo
            // has its own try, so one bad photo is skipped without affecting the others. File
            // names combine the cleaned LoginName, the 14-digit server timestamp, a 0 and a
            // counter. The result of SubmitUserKaoQin is returned as JSON, and an exception
            // outside the photo blocks returns an empty string.
            Model.JsonClass.SubmitUserKaoQin back = (Model.JsonClass.SubmitUserKaoQin)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.SubmitUserKaoQin));
            List<ReturnList> returnli = new List<ReturnList>();
            try
            {
                int ImgCount = 0;
                string imagePath1 = "";
                string imagePath2 = "";
                string imagePath3 = "";
                // Only the empty string skips a slot. A null value enters the block, throws in the
                // decoder and is swallowed.
                if (back.Image1 != "")
                {
                    try
                    {
                        Bitmap myImage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(back.Image1)));
                        string path = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\KaoQin";
                        if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                        // The counter counts only photos that got this far, so numbering depends
                        // on which slots were filled: with Image1 empty, Image2 is saved as 01 and
                        // Image3 as 02.
                        ImgCount++;
                        string Addpath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//KaoQin//" + back.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                        // Separators are stripped from the timestamp, so two requests from the
                        // same login name in the same second produce the same names and the later
                        // one overwrites.
                        imagePath1 = @"UserData/KaoQin/" + FileNamePart(back.LoginName.ToString().Replace("*", "").Replace("/", "")) + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace(" ", "").Replace(":", "").Replace("-", "") + "0" + ImgCount.ToString() + ".jpg";
                        myImage.Save(System.Web.HttpContext.Current.Server.MapPath(imagePath1), System.Drawing.Imaging.ImageFormat.Jpeg);
                        myImage.Dispose();
                    }
                    catch
                    { }
                }
                if (back.Image2 != "")
                {
                    try
                    {
                        // Here the counter moves before decoding, so a bad Image2 still uses up a
                        // number.
                        ImgCount++;
                        Bitmap myImage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(back.Image2)));
                        string path = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\KaoQin";
                        if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                        string orderId = GenerateId();
                        string Addpath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//KaoQin//" + back.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                        imagePath2 = @"UserData/KaoQin/" + FileNamePart(back.LoginName.ToString().Replace("*", "").Replace("/", "")) + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace(" ", "").Replace(":", "").Replace("-", "") + "0" + ImgCount.ToString() + ".jpg";
                        myImage.Save(System.Web.HttpContext.Current.Server.MapPath(imagePath2), System.Drawing.Imaging.ImageFormat.Jpeg);
                        myImage.Dispose();
                    }
                    catch
                    { }
                }
                if (back.Image3 != "")
                {
                    try
                    {
                        Bitmap myImage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(back.Image3)));
                        string path = System.Web.HttpRuntime.AppDomainAppPath + @"UserData\KaoQin";
                        ImgCount++;
                        if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                        string orderId = GenerateId();
                        string Addpath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//KaoQin//" + back.LoginID.ToString().Replace("*", "").Replace("/", "") + ".jpg";
                        imagePath3 = @"UserData/KaoQin/" + FileNamePart(back.LoginName.ToString().Replace("*", "").Replace("/", "")) + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace(" ", "").Replace(":", "").Replace("-", "") + "0" + ImgCount.ToString() + ".jpg";
                        myImage.Save(System.Web.HttpContext.Current.Server.MapPath(imagePath3), System.Drawing.Imaging.ImageFormat.Jpeg);
                        myImage.Dispose();
                    }
                    catch
                    {
                    }
                }
                // The three paths, empty for skipped or failed slots that never got a name, go to
                // SubmitUserKaoQin with the location, team and time IDs.
                return JsonConvert.SerializeObject(new global::DBUtility.PhoneInterface.Belrator_UserKaoQin().SubmitUserKaoQin(back.DbName, back.EditionName, back.LoginID, back.SignType, back.Longitude, back.Latitude, back.Address, back.Distance, imagePath1, imagePath2, imagePath3, back.Say, back.PhoneNum, back.TeamID, back.TimeID));

            }
            catch (Exception)
            {

            }
            return "";

        }

        #endregion


        #region 查询用户当天考勤状态接口
        /// <summary>
        /// 查询用户当天考勤状态
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "查询用户当天考勤状态接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetUserKaoQinState(string BelratorValue)
        {
            // Passes database, login and TeamID to GetUserKaoQinState.
            Model.JsonClass.GetUserKaoQinState back = (Model.JsonClass.GetUserKaoQinState)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetUserKaoQinState));
            return JsonConvert.SerializeObject(new global::DBUtility.PhoneInterface.Belrator_UserKaoQin().GetUserKaoQinState(back.DbName, back.LoginID, back.TeamID));

        }
        #endregion
        #region 提交考勤说明接口
        /// <summary>
        /// 提交考勤说明
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "提交考勤说明接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string SubmitKaoQinSay(string BelratorValue)
        {
            // The explanation is attached to the record identified by SignType, SignID, date,
            // TimeID and TeamID.
            Model.JsonClass.SubmitKaoQinSay back = (Model.JsonClass.SubmitKaoQinSay)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.SubmitKaoQinSay));
            global::DBUtility.PhoneInterface.Belrator_UserKaoQin _BLL_Belrator_UserKaoQin = new global::DBUtility.PhoneInterface.Belrator_UserKaoQin();
            List<ReturnList> returnli = new List<ReturnList>();

            return JsonConvert.SerializeObject(_BLL_Belrator_UserKaoQin.SubmitKaoQinSay(back.DbName, back.LoginID, back.SignType, back.SignID, back.Say, back.Date, back.TimeID, back.TeamID));

        }
        #endregion


        #region  查询用户当月考勤记录接口
        /// <summary>
        /// 查询用户当月考勤记录
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "查询用户当月考勤记录接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetUserKaoQinList(string BelratorValue)
        {
            // OneSelf, UseID, State and TeamID narrow the records in the date range, paged by
            // CountNub.
            Model.JsonClass.GetUserKaoQinList back = (Model.JsonClass.GetUserKaoQinList)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.GetUserKaoQinList));
            return JsonConvert.SerializeObject(new global::DBUtility.PhoneInterface.Belrator_UserKaoQin().GetUserKaoQinList(back.DbName, back.LoginID, back.BeginDate, back.EndDate, back.OneSelf, back.UseID, back.State, back.TeamID, back.CountNub));

        }
        #endregion
        /// <summary>
        /// 商品图片
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取图片")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetImages(string BelratorValue)
        {
            //反序列化对象
            GetImagesRootObject back = (GetImagesRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetImagesRootObject));
            // Passes edition, database and product ID to Images.
            return JsonConvert.SerializeObject(new BLL.Interface.UpdateRalmevelDatabase().Images(back.EditionName, back.DbName, back.PtypeID_));

        }

        #region 查看客户门头照片
        /// <summary>
        /// 查看客户门头照片----onLine
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "查看客户门头照片")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string LookBtypeImage(string BelratorValue)
        {
            // AddBtypeBLL.GetData reads by database and BTypeID_. Any exception returns the plain
            // text error, not JSON.
            LookBtypeImageRootObject back = (LookBtypeImageRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(LookBtypeImageRootObject));
            DbHelperSQL sql = new DbHelperSQL();
            sql.connectionString = PubConstant.ConnectionString + "; database=" + back.DbName;
            try
            {
                return JsonConvert.SerializeObject(new BLL.Interface.AddBtypeBLL().GetData(back.DbName, back.BTypeID_));
            }
            catch (Exception ex)
            {
                return "error";
            }
        }
        #endregion
        #region 添加图片
        /// <summary>
        /// 验货图片上传
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "上传图片")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UpMoreImage(string BelratorValue)
        {
            // Uploads inspection photos for a bill. It clears any earlier upload with the same
            // BillID, adds a new header stamped with server time, then adds one list row per item,
            // saving each base64 image in a UserData subfolder named after its image type. The
            // reply is a one-element array: SUC only when the header insert and the last list
            // insert both returned nonzero. An image error replies FAI at once, after the rows
            // before it were already added.
            List<ReturnValue> li = new List<ReturnValue>();
            string Msg = "FAI";
            try
            {
                int jg = 0;
                int ajg = 0;
                string BillID = string.Empty;
                Model.UploadImage model = new Model.UploadImage();
                BLL.Interface.UploadImageData _bll = new BLL.Interface.UploadImageData();
                Model.UploadImage_list list_model = new Model.UploadImage_list();
                UploadImageRootObject back = (UploadImageRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(UploadImageRootObject));
                #region 清除该次验收数据
                try
                {
                    BillID = back.Upbillindex.BillID;
                    model.BillID = BillID;
                    // Deleting the header and list rows first lets a repeated upload for a BillID
                    // replace the old one; a refused delete replies FAI.
                    if (_bll.UploadImageExists(back.EditionName, back.DbName, BillID))
                    {
                        if (!_bll.UploadImageDelete(back.EditionName, back.DbName, BillID))
                        {
                            li.Add(new ReturnValue { ReturnValues = Msg });
                            return JsonConvert.SerializeObject(li);
                        }
                    }
                    if (_bll.UpLoadImagelistExists(back.EditionName, back.DbName, BillID))
                    {
                        if (!_bll.UpLoadImagelistDelete(back.EditionName, back.DbName, BillID))
                        {
                            li.Add(new ReturnValue { ReturnValues = Msg });
                            return JsonConvert.SerializeObject(li);
                        }
                    }
                    model.BillID = BillID;
                    model.BranchID = back.Upbillindex.BranchID; ;
                    model.BillDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    model.ETypeID = back.Upbillindex.ETypeID_;
                    model.DeviceID = back.Upbillindex.DeviceID;
                    model.GPS = back.Upbillindex.GPS;
                    model.Comment = back.Upbillindex.Comment;
                    model.Address = back.Upbillindex.Address;
                    // Errors in the header block are swallowed. jg then stays 0 and the final
                    // check answers FAI, although the list rows are still processed.
                    jg = _bll.UploadImageAdd(back.EditionName, back.DbName, model);
                }
                catch
                {
                }
                #endregion
                try
                {
                    string imagePath1 = string.Empty;
                    DataTable bilListDtl = new DataTable();
                    // This table comes from UploadImageData.ToDataTable, not from the ToDataTable
                    // method in this class.
                    bilListDtl = _bll.ToDataTable(back.UPbillList);
                    int count = bilListDtl.Rows.Count;
                    for (int i = 0; i < count; i++)
                    {
                        imagePath1 = string.Empty;
                        // Rows without ImgIn still get a list row, with an empty image path.
                        if (bilListDtl.Rows[i]["ImgIn"].ToString().Length != 0)
                        {
                            try
                            {
                                Bitmap myImage = (Bitmap)Image.FromStream(new MemoryStream(Convert.FromBase64String(bilListDtl.Rows[i]["ImgIn"].ToString())));
                                string sType = "";
                                // The subfolder is the type name only when exactly one type row
                                // matches; otherwise the image goes directly under UserData.
                                DataTable dtType = _bll.GetImageTypeById(back.EditionName, back.DbName, bilListDtl.Rows[i]["ImageTypeid"].ToString());
                                if (dtType.Rows.Count == 1)
                                    sType = dtType.Rows[0]["Typename"].ToString();
                                string path = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\" + sType ?? "";
                                if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                                // Colons and spaces are removed from Times before the file-name
                                // cleanup, so 08:15 A becomes 0815A.
                                string times = FileNamePart(bilListDtl.Rows[i]["Times"].ToString().Replace(":", "").Replace(" ", ""));
                                string Addpath = System.Web.HttpRuntime.AppDomainAppPath + @"UserData//" + sType + "//" + FileNamePart(back.Upbillindex.BranchName.ToString().Replace("*", "").Replace("/", "")) + times + ".jpg";
                                // The absolute path is used for saving and the relative one is
                                // stored in ImgIn. Both end with the cleaned branch name and time
                                // text, so two items with the same branch and Times share one
                                // file.
                                imagePath1 = @"UserData/" + sType + "/" + FileNamePart(back.Upbillindex.BranchName.ToString().Replace("*", "").Replace("/", "")) + times + ".jpg";
                                //保存文件
                                myImage.Save(Addpath, System.Drawing.Imaging.ImageFormat.Jpeg);
                            }
                            catch (Exception ex)
                            {
                                li.Add(new ReturnValue { ReturnValues = Msg });
                                return JsonConvert.SerializeObject(li);
                            }
                        }

                        // One list model is refilled for each row before its insert.
                        list_model.BillID = BillID;
                        list_model.ImgIn = imagePath1;
                        list_model.Detailrowid = bilListDtl.Rows[i]["Detailrowid"].ToString();
                        list_model.ImageTypeid = bilListDtl.Rows[i]["ImageTypeid"].ToString();
                        list_model.Times = bilListDtl.Rows[i]["Times"].ToString();
                        list_model.Comment = bilListDtl.Rows[i]["Comment"].ToString();
                        ajg = _bll.UploadImagelistAdd(back.EditionName, back.DbName, list_model);
                    }
                }
                catch
                {
                    li.Add(new ReturnValue { ReturnValues = Msg });
                    return JsonConvert.SerializeObject(li);
                }

                // ajg holds only the last row's insert result. With no rows it stays 0, and the
                // reply is FAI.
                if (jg != 0 && ajg != 0)
                {
                    Msg = "SUC";
                }
                else
                {
                    Msg = "FAI";
                }
                li.Add(new ReturnValue { ReturnValues = Msg });
                return JsonConvert.SerializeObject(li);
            }
            catch (Exception ex)
            {
                li.Add(new ReturnValue { ReturnValues = Msg });
                return JsonConvert.SerializeObject(li);
            }
        }
        #endregion

        /// <summary>
        /// 提交图片评论
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "提交照片评论数据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string SubmitPhotoReply(string BelratorValue)
        {
            // The comment is stored for the bill, login and image type given in the request.
            PhotoReply back = (PhotoReply)JsonConvert.DeserializeObject(BelratorValue, typeof(PhotoReply));
            return JsonConvert.SerializeObject(new global::DBUtility.PhoneInterface.Belrator_UpLoadImage_Reply().SubmitPhotoReply(back.DbName, back.BillID, back.LoginID, back.LoginName, back.Content, back.Comment, back.ImageTypeID));

        }

        /// <summary>
        /// 获取照片的评论数据
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取照片的评论数据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPhotoReplyList(string BelratorValue)
        {
            // Comments are selected by bill, login and image type.
            PhotoReplyList back = (PhotoReplyList)JsonConvert.DeserializeObject(BelratorValue, typeof(PhotoReplyList));
            return JsonConvert.SerializeObject(new global::DBUtility.PhoneInterface.Belrator_UpLoadImage_Reply().GetPhotoReplyList(back.DbName, back.BillID, back.LoginID, back.ImageTypeID));

        }


        #region 照片查看
        /// <summary>
        /// 照片查看
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "照片查看")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPhotoList(string BelratorValue)
        {
            // The whole request goes to UploadImage.GetPhotoList.
            GetPhotoListObject back = (GetPhotoListObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPhotoListObject));
            return JsonConvert.SerializeObject(new BLL.Interface.UploadImage().GetPhotoList(back));
        }
        #endregion
        #region 用户签到
        /// <summary>
        /// 百度地图版本
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "用户签到接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UserBaiduSign(string BelratorValue)
        {
            // Records a user sign-in (State 0) or sign-out (State 1) with location. The reply is
            // one ReturnList object, not an array: Success is 1 when the insert or update
            // succeeded and 0 otherwise, with the full exception text in Detail when one was
            // thrown. Any other State does neither and replies 0.
            UserBaiduSignObject back = (UserBaiduSignObject)JsonConvert.DeserializeObject(BelratorValue, typeof(UserBaiduSignObject));

            bool add = false;
            string Msg = "";
            string Tag = "0";
            Model.Belrator_UserSignData mod = new Model.Belrator_UserSignData();
            BLL.Interface.Belrator_UserSignData bll = new BLL.Interface.Belrator_UserSignData();
            string returnvalue = string.Empty;
            try
            {
                mod.LoginID = back.LoginID;
                mod.DeviceID = back.DeviceID;
                mod.BranchID = back.BranchID;

                if (back.State == "0")//签到
                {
                    mod.SignTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    mod.Longitude = back.Longitude;
                    mod.Latitude = back.Latitude;
                    mod.Accuracy = back.Accuracy;
                    mod.Address = back.Address;
                    mod.Comment = back.Comment;
                    mod.LoadTime = "0";
                    // LoadTime is 0 unless an end time exists today, in which case GetLoadTime
                    // supplies it.
                    if (!bll.TodayUserEndtimeExists(back.EditionName, back.DbName, mod))
                    {
                        mod.LoadTime = "0";
                    }
                    else
                    {
                        mod.LoadTime = bll.GetLoadTime(back.EditionName, back.DbName, mod);
                    }
                    // SelectBranchAddress runs with the model before the insert, so anything it
                    // sets on mod is stored with the record.
                    bll.SelectBranchAddress(back.DbName, back.EditionName, mod);
                    add = (bll.BelratorUserSignDataAdd(back.LoginID, back.EditionName, back.DbName, mod)) > 0 ? true : false;
                    // Photos are handed over after the insert whatever its result, and their
                    // outcome does not affect the reply.
                    bll.SaveSignImage(back.DbName, back.EditionName, back.Image1, back.Image2, back.Image3, mod);
                }
                if (back.State == "1")//签退
                {
                    mod.SignOutTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    mod.SignOutLongitude = back.Longitude;
                    mod.SignOutLatitude = back.Latitude;
                    mod.SignOutAccuracy = back.Accuracy;
                    mod.SignOutAddress = back.Address;
                    mod.SignOutComment = back.Comment;
                    // Without a record today, mileage, day mileage and in-between time are all 0.
                    // Otherwise GetDstance supplies mileage at index 0 and day mileage at index 1,
                    // and GetBetweenTime supplies the time.
                    if (!bll.TodayExists(back.EditionName, back.DbName, mod))
                    {
                        mod.Mileage = "0";
                        mod.DayMileage = "0";
                        mod.BetweenTime = "0";
                    }
                    else
                    {
                        string[] str = bll.GetDstance(back.EditionName, back.DbName, mod);
                        mod.Mileage = str[0].ToString();
                        mod.DayMileage = str[1].ToString();
                        mod.BetweenTime = bll.GetBetweenTime(back.EditionName, back.DbName, mod);
                    }

                    // Sign-out updates the existing record instead of inserting a new one.
                    add = bll.UpdateBtypeUserSign(back.EditionName, back.DbName, mod);
                }
                if (add)
                {
                    Tag = "1";
                }
                else
                {
                    Tag = "0";
                }

            }
            catch (Exception ex)
            {
                // ex.ToString includes the stack trace, so Detail can be long; Tag stays 0.
                Msg = ex.ToString();
            }
            return JsonConvert.SerializeObject(new ReturnList() { Success = Tag, MsgType = "", Detail = Msg });
        }
        #endregion

        /// <summary>
        /// Returns the server's local time to the millisecond, wrapped in ServerTime; the argument
        /// is not read.
        /// </summary>
        [WebMethod(Description = "获取服务器当前时间")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        /// <summary>
        /// 获取服务器当前时间（精确到毫秒）
        /// </summary>
        /// <param name="BelratorValue">默认传空</param>
        /// <returns></returns>
        public string GetDateTime(string BelratorValue)
        {
            var nowdatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");//年月日时分秒（精确到毫秒）
            return JsonConvert.SerializeObject(new ServerTime() { DateTime = nowdatetime });
        }

        #region 销售排行榜
        /// <summary>
        /// 销售排行榜
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "销售排行榜")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSaleTopDataList(string BelratorValue)
        {
            // The whole request goes to GetSaleTopDataLists.
            var back = (GetSaleTopDataListRootObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetSaleTopDataListRootObject));
            BLL.Interface.GetSaleInfo _BLL_GetSaleInfo = new BLL.Interface.GetSaleInfo();
            return JsonConvert.SerializeObject(_BLL_GetSaleInfo.GetSaleTopDataLists(back));
        }
        #endregion
        #region 单据过账
        /// <summary>
        /// 单据过账
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "单据过账")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GraspBillDlyAccount(string BelratorValue)
        {
            // Posting here goes through BillPosting.Posting with the whole request and is separate
            // from IsAuditing, which runs inside bill submission.
            BLL.Interface.BillPosting _BLL_BillPosting = new BLL.Interface.BillPosting();
            GraspBillDlyAccountObject back = (GraspBillDlyAccountObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GraspBillDlyAccountObject));
            return JsonConvert.SerializeObject(_BLL_BillPosting.Posting(back));
        }
        #endregion
        #region 获取应收应付对账明细报表

        /// <summary>
        /// 获取应收应付对账明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取应收应付对账明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBTypeARAPTotalDetailList(string BelratorValue)
        {
            // The whole request goes to GetBTypeARAPTotalDetailList on the stock report class.
            BTypeARAPTotalDetailList back = (BTypeARAPTotalDetailList)JsonConvert.DeserializeObject(BelratorValue, typeof(BTypeARAPTotalDetailList));
            return JsonConvert.SerializeObject(new BLL.Interface.GetStockReport().GetBTypeARAPTotalDetailList(back));
        }
        #endregion
        #region GetProcurementGoodsStat商品采购统计7.2

        /// <summary>
        /// 商品采购统计7.2
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "商品采购统计7.2")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetProcurementGoodsStat(string BelratorValue)
        {
            // The whole request goes to GetProcurementGoodsStat; no ID defaulting or tag is
            // applied, unlike GetProcurementSupplierStat.
            GetProcurementGoodsStatObject back = (GetProcurementGoodsStatObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetProcurementGoodsStatObject));
            return JsonConvert.SerializeObject(new BLL.Interface.GetBusinessBillListReport().GetProcurementGoodsStat(back));
        }
        #endregion

        #region 采购明细报表

        /// <summary>
        /// 采购明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "采购明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetProcurementDetailStat(string BelratorValue)
        {
            // The whole request goes to GetProcurementDetailStat.
            GetProcurementDetailObject back = (GetProcurementDetailObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetProcurementDetailObject));
            return JsonConvert.SerializeObject(new BLL.Interface.GetBusinessBillListReport().GetProcurementDetailStat(back));
        }
        #endregion
        /// <summary>
        /// 审核-查询审核单据张数
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核-查询审核单据张数")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetAuditBillQty(string BelratorValue)
        {
            // Each approval operation creates its own GetApproved and passes the whole request
            // object.
            GetAuditBillQty back = (GetAuditBillQty)JsonConvert.DeserializeObject(BelratorValue, typeof(GetAuditBillQty));
            BLL.Interface.GetApproved _BLL_GetApproved = new BLL.Interface.GetApproved();
            return JsonConvert.SerializeObject(_BLL_GetApproved.GetAuditBillQty(back));
        }
        /// <summary>
        /// 审核-查询所有审核单据（未审、已审）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核-查询所有审核单据（未审、已审）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetApprovedBillList(string BelratorValue)
        {
            // Both unapproved and approved bills come from one GetApprovedBillList call.
            GetApprovedBillList back = (GetApprovedBillList)JsonConvert.DeserializeObject(BelratorValue, typeof(GetApprovedBillList));
            BLL.Interface.GetApproved _BLL_GetApproved = new BLL.Interface.GetApproved();
            return JsonConvert.SerializeObject(_BLL_GetApproved.GetApprovedBillList(back));
        }
        /// <summary>
        /// 审核-判断重复审核
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核-判断重复审核")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBillAuditRepeat(string BelratorValue)
        {
            // The repeat check is made by GetBillAuditRepeat on the whole request.
            GetBillAuditRepeat back = (GetBillAuditRepeat)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBillAuditRepeat));
            BLL.Interface.GetApproved _BLL_GetApproved = new BLL.Interface.GetApproved();
            return JsonConvert.SerializeObject(_BLL_GetApproved.GetBillAuditRepeat(back));
        }
        /// <summary>
        /// 审核-查询审核原因(旧的接口)
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核-查询审核原因(旧的接口)")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBillAndits(string BelratorValue)
        {
            GetBillAndits back = (GetBillAndits)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBillAndits));
            BLL.Interface.GetApproved _BLL_GetApproved = new BLL.Interface.GetApproved();
            // Unlike the neighbouring approval operations, the business layer's string is returned
            // without JSON serialization.
            return _BLL_GetApproved.GetBillAndits(back);
        }
        /// <summary>
        /// 审核-查询审核原因
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核-查询审核原因")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBillAuditReason(string BelratorValue)
        {
            // Reasons are read by GetBillAuditReason and serialized.
            GetBillAuditReason back = (GetBillAuditReason)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBillAuditReason));
            BLL.Interface.GetApproved _BLL_GetApproved = new BLL.Interface.GetApproved();
            return JsonConvert.SerializeObject(_BLL_GetApproved.GetBillAuditReason(back));
        }
        /// <summary>
        /// 审核-提交审核接口（审核、反审核）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核-提交审核接口（审核、反审核）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string SubmitBillAudit(string BelratorValue)
        {
            // Approval and reversal both go through SubmitBillAudit; the request decides which.
            SubmitBillAudit back = (SubmitBillAudit)JsonConvert.DeserializeObject(BelratorValue, typeof(SubmitBillAudit));
            BLL.Interface.GetApproved _BLL_GetApproved = new BLL.Interface.GetApproved();
            return JsonConvert.SerializeObject(_BLL_GetApproved.SubmitBillAudit(back));
        }
        /// <summary>
        /// 审核-查询审核历史数据
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核-查询审核历史数据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBillAuditHistory(string BelratorValue)
        {
            // History rows come from GetBillAuditHistory.
            GetBillAuditHistory back = (GetBillAuditHistory)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBillAuditHistory));
            BLL.Interface.GetApproved _BLL_GetApproved = new BLL.Interface.GetApproved();
            return JsonConvert.SerializeObject(_BLL_GetApproved.GetBillAuditHistory(back));
        }
        #region 获取商品图片更新数据

        /// <summary>
        /// 获取商品图片更新数据
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取商品图片更新数据")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPTypeImageList(string BelratorValue)
        {
            //反序列化对象
            GetPTypeImageList back = (GetPTypeImageList)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPTypeImageList));
            // The whole request goes to GetPtypeImageList.
            return JsonConvert.SerializeObject(new BLL.Interface.UpdateRalmevelDatabase().GetPtypeImageList(back));
        }
        #endregion
        #region 商品在线库存数量
        /// <summary>
        /// 商品在线库存数量获取接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "商品在线库存数量获取接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPTypeStockQty(string BelratorValue)
        {
            //反序列化对象
            GetPTypeStockQty back = (GetPTypeStockQty)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPTypeStockQty));
            // The whole request goes to GetPTypeStockQty on the stock report class.
            return JsonConvert.SerializeObject(new BLL.Interface.GetStockReport().GetPTypeStockQty(back));
        }
        /// <summary>
        /// 商品在线库存数量颜色尺码明细
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "商品在线库存数量颜色尺码明细")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPTypeStockQtyDetail(string BelratorValue)
        {
            // The colour and size breakdown comes from GetPTypeStockQtyDetail.
            GetPTypeStockQtyDetail back = (GetPTypeStockQtyDetail)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPTypeStockQtyDetail));
            return JsonConvert.SerializeObject(new BLL.Interface.GetStockReport().GetPTypeStockQtyDetail(back));
        }
        #endregion

        #region 验货获取单据列表
        /// <summary>
        /// 验货，获取单据列表接口（7.2）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "验货，获取单据列表接口（7.2）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetCheckBillList(string BelratorValue)
        {
            // The whole request goes to CheckBill.GetCheckBillList.
            GetCheckBillList back = (GetCheckBillList)JsonConvert.DeserializeObject(BelratorValue, typeof(GetCheckBillList));
            return JsonConvert.SerializeObject(new BLL.Interface.CheckBill().GetCheckBillList(back));

        }
        /// <summary>
        /// 验货，获取单据表身明细
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "验货,获取单据表身明细")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetCheckBillDetail(string BelratorValue)
        {
            // Lines of one bill come from CheckBill.GetCheckBillDetail.
            GetCheckBillDetail back = (GetCheckBillDetail)JsonConvert.DeserializeObject(BelratorValue, typeof(GetCheckBillDetail));
            return JsonConvert.SerializeObject(new BLL.Interface.CheckBill().GetCheckBillDetail(back));

        }
        /// <summary>
        /// 提交单据下载更新状态
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "提交单据下载更新状态")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetCheckDownLoadState(string BelratorValue)
        {
            // The download state is recorded by CheckBill.GetCheckDownLoadState.
            GetCheckDownLoadState back = (GetCheckDownLoadState)JsonConvert.DeserializeObject(BelratorValue, typeof(GetCheckDownLoadState));
            return JsonConvert.SerializeObject(new BLL.Interface.CheckBill().GetCheckDownLoadState(back));
        }
        #endregion

        #region 仓库销售报表（机构）20151105

        /// <summary>
        /// 仓库销售报表（机构）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "仓库销售报表（机构）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockSaleBranchReport(string BelratorValue)
        {
            // The whole request goes to GetStockSaleBranchReport on the product sales class.
            GetStockSaleBranchReport back = (GetStockSaleBranchReport)JsonConvert.DeserializeObject(BelratorValue, typeof(GetStockSaleBranchReport));
            return JsonConvert.SerializeObject(new BLL.Interface.GetPTypeSaleReport().GetStockSaleBranchReport(back));
        }
        #endregion

        #region 仓库销售报表（仓库）20151105

        /// <summary>
        /// 仓库销售报表（仓库）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "仓库销售报表（仓库）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockSaleStockReport(string BelratorValue)
        {
            // The whole request goes to GetStockSaleStockReport.
            GetStockSaleStockReport back = (GetStockSaleStockReport)JsonConvert.DeserializeObject(BelratorValue, typeof(GetStockSaleStockReport));
            return JsonConvert.SerializeObject(new BLL.Interface.GetPTypeSaleReport().GetStockSaleStockReport(back));
        }
        #endregion

        #region 仓库销售报表（商品库存分布） 20151105

        /// <summary>
        /// 仓库销售报表（商品库存分布）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "仓库销售报表（商品库存分布）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockSalePTypeDistrReport(string BelratorValue)
        {
            // The whole request goes to GetStockSalePTypeDistrReport.
            GetStockSalePTypeDistrReport back = (GetStockSalePTypeDistrReport)JsonConvert.DeserializeObject(BelratorValue, typeof(GetStockSalePTypeDistrReport));
            return JsonConvert.SerializeObject(new BLL.Interface.GetPTypeSaleReport().GetStockSalePTypeDistrReport(back));
        }
        #endregion

        #region 仓库销售报表（商品）20151105

        /// <summary>
        /// 仓库销售报表（商品）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "仓库销售报表（商品）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStockSalePTypeReport(string BelratorValue)
        {
            // The whole request goes to GetStockSalePTypeReport.
            GetStockSalePTypeReport back = (GetStockSalePTypeReport)JsonConvert.DeserializeObject(BelratorValue, typeof(GetStockSalePTypeReport));
            return JsonConvert.SerializeObject(new BLL.Interface.GetPTypeSaleReport().GetStockSalePTypeReport(back));
        }
        #endregion

        #region 机构费用报表接口 20151105

        /// <summary>
        /// 机构费用报表接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "机构费用报表接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetCostBranchReport(string BelratorValue)
        {
            // The whole request goes to GetCostBranchReport on the product sales class.
            GetCostBranchReport back = (GetCostBranchReport)JsonConvert.DeserializeObject(BelratorValue, typeof(GetCostBranchReport));

            return JsonConvert.SerializeObject(new BLL.Interface.GetPTypeSaleReport().GetCostBranchReport(back));
        }
        #endregion

        #region 机构费用科目报表接口 20151105 果易

        /// <summary>
        /// 果易：机构费用科目报表接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "果易：机构费用科目报表接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetCostATypeReport(string BelratorValue)
        {
            // The whole request goes to GetCostATypeReport.
            GetCostATypeReport back = (GetCostATypeReport)JsonConvert.DeserializeObject(BelratorValue, typeof(GetCostATypeReport));

            return JsonConvert.SerializeObject(new BLL.Interface.GetPTypeSaleReport().GetCostATypeReport(back));
        }
        #endregion


        #region 商品历销

        /// <summary>
        /// 商品历销
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "商品历销")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPTypeHistorySaleReport(string BelratorValue)
        {
            // The whole request goes to GetPTypeHistorySaleReport on the sales detail class.
            GetPTypeHistorySaleReport back = (GetPTypeHistorySaleReport)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPTypeHistorySaleReport));
            return JsonConvert.SerializeObject(new BLL.Interface.GetSaleDetailReport().GetPTypeHistorySaleReport(back));

        }

        #endregion

        #region getBaiduSignBySignType

        /// <summary>
        /// BaiduSign获取方法
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "签到：轨迹查询，获取签到数据：自动、手动、全部（7.3+）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBaiduSignBySignType(string BelratorValue)
        {
            // Sign data filtered by sign type comes from Belrator_UserSignData, the same class
            // UserBaiduSign writes through.
            ReqJsonGetBaiduSignBySignType back = (ReqJsonGetBaiduSignBySignType)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetBaiduSignBySignType));
            return JsonConvert.SerializeObject(new BLL.Interface.Belrator_UserSignData().GetBaiduSignBySignType(back));
        }

        #endregion

        #region  获取用户签到轨迹列表

        /// <summary>
        /// 轨迹查询
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 轨迹查询")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetUserSignDataUserList(string BelratorValue)
        {
            // The user list for track queries comes from Belrator_UserSignData.
            ReqJsonGetUserSignDataUserList back = (ReqJsonGetUserSignDataUserList)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetUserSignDataUserList));
            return JsonConvert.SerializeObject(new BLL.Interface.Belrator_UserSignData().GetUserSignDataUserList(back));
        }

        #endregion

        #region  获取数据看板（即时结余类报表：老板关键数据、库存信息）

        /// <summary>
        /// 数据看板（即时结余类报表：老板关键数据、库存信息）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 数据看板（即时结余类报表：老板关键数据、库存信息）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStatsBoardOfInstantSumReports(string BelratorValue)
        {
            // The whole request goes to DataKanBan.GetStatsBoardOfInstantSumReports.
            ReqJsonGetStatsBoardOfInstantSumReports back = (ReqJsonGetStatsBoardOfInstantSumReports)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetStatsBoardOfInstantSumReports));
            return JsonConvert.SerializeObject(new BLL.Interface.DataKanBan().GetStatsBoardOfInstantSumReports(back));
        }

        #endregion

        #region 数据看板（采购关键数据）

        /// <summary>
        /// 数据看板（采购关键数据）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 数据看板（采购关键数据）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStatsBoardOfBuyReport(string BelratorValue)
        {
            // Shares its request type with GetStatsBoardOfSaleReport and differs only in the
            // DataKanBan call.
            ReqJsonGetStatsBoardOfBuySaleReport back = (ReqJsonGetStatsBoardOfBuySaleReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetStatsBoardOfBuySaleReport));
            return JsonConvert.SerializeObject(new BLL.Interface.DataKanBan().GetStatsBoardOfBuyReport(back));
        }

        #endregion

        #region 数据看板（销售关键数据）

        /// <summary>
        /// 数据看板（销售关键数据）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 数据看板（销售关键数据）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStatsBoardOfSaleReport(string BelratorValue)
        {
            // Same request type as GetStatsBoardOfBuyReport, calling the sales variant.
            ReqJsonGetStatsBoardOfBuySaleReport back = (ReqJsonGetStatsBoardOfBuySaleReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetStatsBoardOfBuySaleReport));
            return JsonConvert.SerializeObject(new BLL.Interface.DataKanBan().GetStatsBoardOfSaleReport(back));
        }

        #endregion

        #region 数据看板（采购、销售趋势）

        /// <summary>
        /// 数据看板（采购、销售趋势）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 数据看板（采购、销售趋势）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStatsBoardOfBuySaleTrendReport(string BelratorValue)
        {
            // The whole request goes to GetStatsBoardOfBuySaleTrendReport.
            ReqJsonGetStatsBoardOfBuySaleTrendReport back = (ReqJsonGetStatsBoardOfBuySaleTrendReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetStatsBoardOfBuySaleTrendReport));
            return JsonConvert.SerializeObject(new BLL.Interface.DataKanBan().GetStatsBoardOfBuySaleTrendReport(back));
        }

        #endregion

        #region 数据看板（客户欠款、供应商欠款）

        /// <summary>
        /// 数据看板（客户欠款、供应商欠款）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 数据看板（客户欠款、供应商欠款）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStatsBoardOfARAPTotalReport(string BelratorValue)
        {
            // The whole request goes to GetStatsBoardOfARAPTotalReport.
            ReqJsonGetStatsBoardOfARAPTotalReport back = (ReqJsonGetStatsBoardOfARAPTotalReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetStatsBoardOfARAPTotalReport));
            return JsonConvert.SerializeObject(new BLL.Interface.DataKanBan().GetStatsBoardOfARAPTotalReport(back));
        }

        #endregion


        #region 数据看板（近30天数据：客户、商品、仓库、职员销售排行）

        /// <summary>
        /// 数据看板（近30天数据：客户、商品、仓库、职员销售排行）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 数据看板（近30天数据：客户、商品、仓库、职员销售排行）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStatsBoardOfSaleTopReport(string BelratorValue)
        {
            // The whole request goes to GetStatsBoardOfSaleTopReport.
            ReqJsonGetStatsBoardOfSaleTopReport back = (ReqJsonGetStatsBoardOfSaleTopReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetStatsBoardOfSaleTopReport));
            return JsonConvert.SerializeObject(new BLL.Interface.DataKanBan().GetStatsBoardOfSaleTopReport(back));
        }

        #endregion
        #region 数据看板（库存金额占比）

        /// <summary>
        /// 数据看板（库存金额占比）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 数据看板（库存金额占比）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetStatsBoardOfInventoryTopReport(string BelratorValue)
        {
            // The whole request goes to GetStatsBoardOfInventoryTopReport.
            ReqJsonGetStatsBoardOfInventoryTopReport back = (ReqJsonGetStatsBoardOfInventoryTopReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetStatsBoardOfInventoryTopReport));
            return JsonConvert.SerializeObject(new BLL.Interface.DataKanBan().GetStatsBoardOfInventoryTopReport(back));
        }

        #endregion

        #region 获取收款统计表

        /// <summary>
        /// 收款统计报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 收款统计报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetCollectionReport(string BelratorValue)
        {
            // The whole request goes to GetCollectionReport on the product sales class.
            ReqJsonGetCollectionReport back = (ReqJsonGetCollectionReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetCollectionReport));
            return JsonConvert.SerializeObject(new BLL.Interface.GetPTypeSaleReport().GetCollectionReport(back));
        }

        #endregion
        #region 差异化：获取往来单位合并数据（7.3+）

        /// <summary>
        /// 差异化：获取往来单位合并数据（7.3+）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "差异化：获取往来单位合并数据（7.3+）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetDifDloadInfoByBType(string BelratorValue)
        {
            // The whole request goes to GetDifDloadInfoByBType, with no version or code word gate.
            ReqJsonGetDifDloadInfoByBType back = (ReqJsonGetDifDloadInfoByBType)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetDifDloadInfoByBType));
            return JsonConvert.SerializeObject(new BLL.Interface.UpdateRalmevelDatabase().GetDifDloadInfoByBType(back));

        }

        #endregion

        #region 差异化：获取商品合并数据（7.3+）

        /// <summary>
        /// 差异化：获取商品合并数据（7.3+）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "差异化：获取商品合并数据（7.3+）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetDifDloadInfoByPType(string BelratorValue)
        {
            // The product counterpart of GetDifDloadInfoByBType, also without a gate.
            ReqJsonGetDifDloadInfoByPType back = (ReqJsonGetDifDloadInfoByPType)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetDifDloadInfoByPType));
            return JsonConvert.SerializeObject(new BLL.Interface.UpdateRalmevelDatabase().GetDifDloadInfoByPType(back));

        }

        #endregion

        #region 获取储值会员卡信息

        /// <summary>
        /// 获取储值会员卡信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 会员卡：获取储值会员卡信息")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetVipStoredCard(string BelratorValue)
        {
            // The whole request goes to GetVipCard.GetVipStoredCard.
            ReqJsonGetVipStoredCard back = (ReqJsonGetVipStoredCard)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetVipStoredCard));
            return JsonConvert.SerializeObject(new BLL.Interface.GetVipCard().GetVipStoredCard(back));
        }

        #endregion
        #region 获取机构内部往来报表

        /// <summary>
        /// 获取机构内部往来报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 获取机构内部往来报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBranchInteriorReport(string BelratorValue)
        {
            // The whole request goes to BranchReport.GetBranchInteriorReport.
            ReqJsonGetBranchInteriorReport back = (ReqJsonGetBranchInteriorReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetBranchInteriorReport));
            return JsonConvert.SerializeObject(new BLL.Interface.BranchReport().GetBranchInteriorReport(back));
        }
        #endregion


        #region 获取机构内部往来明细报表

        /// <summary>
        /// 获取机构内部往来明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 获取机构内部往来明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBranchInteriorDetailReport(string BelratorValue)
        {
            // Detail rows come from BranchReport.GetBranchInteriorDetailReport.
            ReqJsonGetBranchInteriorDetailReport back = (ReqJsonGetBranchInteriorDetailReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetBranchInteriorDetailReport));
            return JsonConvert.SerializeObject(new BLL.Interface.BranchReport().GetBranchInteriorDetailReport(back));
        }
        #endregion
        #region 机构采购汇总统计报表

        /// <summary>
        /// 机构采购汇总统计报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 机构采购汇总统计报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSTypeBuyReport(string BelratorValue)
        {
            // The whole request goes to BranchReport.GetSTypeBuyReport.
            ReqJsonGetSTypeBuyReport back = (ReqJsonGetSTypeBuyReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetSTypeBuyReport));
            return JsonConvert.SerializeObject(new BLL.Interface.BranchReport().GetSTypeBuyReport(back));
        }

        #endregion

        #region 机构采购二级商品统计报表

        /// <summary>
        /// 机构采购二级商品统计报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 机构采购二级商品统计报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSTypeBuyPTypeReport(string BelratorValue)
        {
            // The product level comes from GetSTypeBuyPTypeReport.
            ReqJsonGetSTypeBuyPTypeReport back = (ReqJsonGetSTypeBuyPTypeReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetSTypeBuyPTypeReport));
            return JsonConvert.SerializeObject(new BLL.Interface.BranchReport().GetSTypeBuyPTypeReport(back));
        }

        #endregion

        #region 机构采购三级商品明细报表

        /// <summary>
        /// 机构采购三级商品明细报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 机构采购三级商品明细报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSTypeBuyPTypeDetailReport(string BelratorValue)
        {
            // The detail level comes from GetSTypeBuyPTypeDetailReport.
            ReqJsonGetSTypeBuyPTypeDetailReport back = (ReqJsonGetSTypeBuyPTypeDetailReport)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetSTypeBuyPTypeDetailReport));
            return JsonConvert.SerializeObject(new BLL.Interface.BranchReport().GetSTypeBuyPTypeDetailReport(back));
        }

        #endregion

        #region 服装NET获取职员业绩统计报表

        /// <summary>
        /// 服装NET获取职员业绩统计报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 服装NET获取职员业绩统计报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetETypeBusinessReportByFZNet(string BelratorValue)
        {
            // Uses the FZNet variant of the employee business report.
            ReqJsonGetETypeBusinessReportByFZNet back = (ReqJsonGetETypeBusinessReportByFZNet)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetETypeBusinessReportByFZNet));
            return JsonConvert.SerializeObject(new BLL.Interface.BranchReport().GetETypeBusinessReportByFZNet(back));
        }

        #endregion
        #region 服装S获取职员业绩统计报表

        /// <summary>
        /// 服装S获取职员业绩统计报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 服装S获取职员业绩统计报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetETypeBusinessReportByFZS(string BelratorValue)
        {
            // Uses the FZS variant of the employee business report.
            ReqJsonGetETypeBusinessReportByFZS back = (ReqJsonGetETypeBusinessReportByFZS)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetETypeBusinessReportByFZS));
            return JsonConvert.SerializeObject(new BLL.Interface.BranchReport().GetETypeBusinessReportByFZS(back));
        }

        #endregion

        #region 获取往来单位应收应付余额

        /// <summary>
        /// 获取往来单位应收应付余额
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 获取往来单位应收应付余额")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBTypeBranchAPARTotal(string BelratorValue)
        {
            // The whole request goes to GetBTypeAPARTotal on the stock report class.
            ReqJsonGetBTypeAPARTotal back = (ReqJsonGetBTypeAPARTotal)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetBTypeAPARTotal));
            return JsonConvert.SerializeObject(new BLL.Interface.GetStockReport().GetBTypeAPARTotal(back));
        }

        #endregion

        #region 最新单据查询

        /// <summary>
        /// 单据查询
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 单据查询")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBillReportOfBillList(string BelratorValue)
        {
            // The list, header, body and joint search operations all go through BillReportOfBil
            // with the whole request.
            ReqJsonGetBillReportOfBillList back = (ReqJsonGetBillReportOfBillList)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetBillReportOfBillList));
            return JsonConvert.SerializeObject(new BLL.Interface.BillReportOfBil().GetBillReportOfBillList(back));
        }

        #endregion
        #region 单据表头

        /// <summary>
        /// 单据查询
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 单据查询")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBillReportOfBillHead(string BelratorValue)
        {
            // The header of one bill comes from GetBillReportOfBillHead.
            ReqJsonGetBillReportOfBillHead back = (ReqJsonGetBillReportOfBillHead)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetBillReportOfBillHead));
            return JsonConvert.SerializeObject(new BLL.Interface.BillReportOfBil().GetBillReportOfBillHead(back));
        }

        #endregion
        #region 单据表身

        /// <summary>
        /// 单据查询
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 单据查询")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBillReportOfBillBody(string BelratorValue)
        {
            // The body rows come from GetBillReportOfBillBody.
            ReqJsonGetBillReportOfBillBody back = (ReqJsonGetBillReportOfBillBody)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetBillReportOfBillBody));
            return JsonConvert.SerializeObject(new BLL.Interface.BillReportOfBil().GetBillReportOfBillBody(back));
        }

        #endregion
        #region 单据联查

        /// <summary>
        /// 单据联查
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 单据联查")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBillJointSearchOfBillList(string BelratorValue)
        {
            // Related bills come from GetBillJointSearchOfBillList.
            ReqJsonGetBillJointSearchOfBillList back = (ReqJsonGetBillJointSearchOfBillList)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetBillJointSearchOfBillList));
            return JsonConvert.SerializeObject(new BLL.Interface.BillReportOfBil().GetBillJointSearchOfBillList(back));
        }

        #endregion
        #region 提交手机信息

        /// <summary>
        /// 系统接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 系统接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string SubmitPhoneInfo(string BelratorValue)
        {
            // Stores phone information using the same folder rule and HttpContext fallback as
            // PhoneChecked. The reply has Success 1 with empty messages on success, or 0 with a
            // failure message in both MsgType and Detail.
            ReqJsonSubmitPhoneInfo back = (ReqJsonSubmitPhoneInfo)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonSubmitPhoneInfo));
            bool isUpdateSuccess = false;
            //获取完整的URL路径
            string path = System.Web.HttpRuntime.AppDomainAppPath.TrimEnd('\\');
            string path1 = System.Web.HttpRuntime.AppDomainAppPath.TrimEnd('\\');
            HttpContext context = HttpContext.Current;
            if (context != null)
            {
                path = System.Web.HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');
                path1 = System.Web.HttpContext.Current.Server.MapPath("/").TrimEnd('\\');
            }
            //判断最后一个“\”出现的位置  
            var n = path.LastIndexOf("\\"); var cfg = path.Substring(n + 1);//没有
            var m = path1.LastIndexOf("\\"); var cfgweb = path1.Substring(m + 1);//没有
            // The marker or identical folders use NEWBelrator_Data, and otherwise the virtual
            // variant receives cfg.
            if (cfg.Contains("管家婆物联通"))
            {
                isUpdateSuccess = new BLL.Interface.NEWBelrator_Data().SubmitPhoneInfo(back);
            }
            else
            {
                if (cfg.ToUpper().Trim() != cfgweb.ToUpper().Trim())
                {
                    isUpdateSuccess = new BLL.Interface.NEWBelrator_VirtualData().SubmitPhoneInfo(back, cfg);
                }
                else
                {
                    isUpdateSuccess = new BLL.Interface.NEWBelrator_Data().SubmitPhoneInfo(back);
                }
            }
            return JsonConvert.SerializeObject(new ResponseJson { Success = isUpdateSuccess ? "1" : "0", MsgType = isUpdateSuccess ? "" : "提交信息失败", Detail = isUpdateSuccess ? "" : "提交信息失败" });
        }

        #endregion

        #region 处理账套中子账套与主账套设备的管辖关系

        /// <summary>
        /// 获取管辖权限用户列表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取管辖权限用户列表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetJurisdictionalUserList(string BelratorValue)
        {
            // The whole base request goes to GetJurisdictionalUserList.
            ReqBaseJson back = (ReqBaseJson)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqBaseJson));
            return JsonConvert.SerializeObject(new BLL.Interface.Belrator_UserSignData().GetJurisdictionalUserList(back));
        }
        #endregion

        #region 开单：获取机构配送价格跟踪接口（7.5+）

        /// <summary>
        /// 开单：获取机构配送价格跟踪接口（7.5+）
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "开单：获取机构配送价格跟踪接口（7.5+）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBranchPriceTrack(string BelratorValue)
        {
            // The whole request goes to GetPriceTrack.GetBranchPriceTrack.
            ReqJsonGetBranchPriceTrack back = (ReqJsonGetBranchPriceTrack)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetBranchPriceTrack));
            return JsonConvert.SerializeObject(new BLL.Interface.GetPriceTrack().GetBranchPriceTrack(back));
        }

        #endregion
        #region 获取销售利润排行报表

        /// <summary>
        /// 获取销售利润排行报表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取销售利润排行报表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetSaleProfitRanking(string BelratorValue)
        {
            // The whole request goes to GetSaleInfo.GetSaleProfitRanking.
            ReqJsonGetSaleProfitRanking back = (ReqJsonGetSaleProfitRanking)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetSaleProfitRanking));
            return JsonConvert.SerializeObject(new BLL.Interface.GetSaleInfo().GetSaleProfitRanking(back));
        }

        #endregion
        #region 获取单商品颜色尺码数量销售排行

        /// <summary>
        /// 获取单商品颜色尺码销售排行
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 获取单商品颜色尺码销售排行")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetOnePTypeColorSizeSaleRanking(string BelratorValue)
        {
            // The colour and size ranking comes from GetOnePTypeColorSizeSaleRanking.
            ReqJsonGetOnePTypeColorSizeSaleRanking back = (ReqJsonGetOnePTypeColorSizeSaleRanking)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonGetOnePTypeColorSizeSaleRanking));
            return JsonConvert.SerializeObject(new BLL.Interface.GetSaleInfo().GetOnePTypeColorSizeSaleRanking(back));
        }

        #endregion
        #region 配货验收

        /// <summary>
        /// 配货验收
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "配货验收")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string SubmitSendBillCheck(string BelratorValue)
        {
            // SubmitBill.SubmitSendBillCheck receives the whole request.
            ReqJsonSubmitSendBillCheck back = (ReqJsonSubmitSendBillCheck)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonSubmitSendBillCheck));
            return JsonConvert.SerializeObject(new BLL.Interface.SubmitBill().SubmitSendBillCheck(back));
        }

        #endregion


        #region 获取当前在线账号权限
        /// <summary>
        /// 通过是否系统管理员判断权限
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "在线获取权限")]
        public string GetUserLimits(string BelratorValue)
        {
            try
            {
                // A parse failure or business exception is caught and returns an empty JSON object
                // instead of an error.
                var back = (UserLimits)JsonConvert.DeserializeObject(BelratorValue, typeof(UserLimits));
                // The business result is returned as it is, without serialization.
                return new BLL.Interface.WeChatBaseBll().GetUserLimits(back);
            }
            catch { return "{}"; }
        }
        #endregion

        #region 获取商品信息

        [WebMethod(Description = "获取商品信息")]
        public string GetPtypeList(string BelratorValue)
        {
            // Products under Parid filtered by UserCode, FullName, PY, Stand and Type, paged by
            // CountNub.
            Model.JsonClass.PBSGetObject back = (Model.JsonClass.PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.PBSGetObject));

            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetPtypeList(back.DbName, back.LoginID, back.EditionName, back.Parid, back.UserCode, back.FullName, back.PY, back.Stand, back.Type, back.CountNub));
        }

        #endregion

        #region 获取仓库信息

        [WebMethod(Description = "获取仓库信息")]
        public string GetStockList(string BelratorValue)
        {
            // Warehouses under Parid, filtered by UserCode and StypeID, paged by CountNub.
            Model.JsonClass.PBSGetObject back = (Model.JsonClass.PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.PBSGetObject));

            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetStockList(back.DbName, back.LoginID, back.EditionName, back.Parid, back.CountNub, back.UserCode, back.StypeID));
        }

        #endregion

        #region 获取往来单位信息

        [WebMethod(Description = "获取往来单位信息")]
        public string GetBtypeList(string BelratorValue)
        {
            // Customers under Parid filtered by UserCode, FullName, Tel and PY.
            Model.JsonClass.PBSGetObject back = (Model.JsonClass.PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.PBSGetObject));

            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetCustomerWx(back.DbName, back.LoginID, back.EditionName, back.Parid, back.UserCode, back.FullName, back.Tel, back.PY, back.CountNub));
        }
        #endregion


        #region 获取经手人信息

        [WebMethod(Description = "获取经手人信息")]
        public string GetEmployeeList(string BelratorValue)
        {
            // Employees under Parid, filtered by UserCode.
            Model.JsonClass.PBSGetObject back = (Model.JsonClass.PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.PBSGetObject));

            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetEmployeeList(back.DbName, back.LoginID, back.EditionName, back.Parid, back.CountNub, back.UserCode));
        }

        #endregion

        #region 获取分支机构信息

        [WebMethod(Description = "获取分支机构信息")]
        public string GetSTypeList(string BelratorValue)
        {
            Model.JsonClass.PBSGetObject back = (Model.JsonClass.PBSGetObject)JsonConvert.DeserializeObject(BelratorValue, typeof(Model.JsonClass.PBSGetObject));

            // Organizations under Parid, filtered by UserCode.
            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetSTypeList(back.DbName, back.LoginID, back.EditionName, back.Parid, back.CountNub, back.UserCode));
        }

        #endregion
        #region 获取往来单位详情接口
        /// <summary>
        /// 获取往来单位详情接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取往来单位详情接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetBTypeDetailInfo(string BelratorValue)
        {
            GetBTypeDetailInfoObject back = (GetBTypeDetailInfoObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetBTypeDetailInfoObject));
            // One customer chosen by BTypeID, with the login passed along.
            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetBTypeDetailInfo(back.DbName, back.EditionName, back.BTypeID, back.LoginID));
        }
        #endregion

        #region 获取当前商品的库存信息

        /// <summary>
        /// 获取单个商品的库存信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取单个商品的库存信息")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPtypeStock(string BelratorValue)
        {
            GetPTypeDetailInfoObject back = (GetPTypeDetailInfoObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPTypeDetailInfoObject));
            // Stock of one product; the whole request object is passed.
            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetPtypeStock(back));
        }

        #endregion

        #region 获取商品的价格信息

        /// <summary>
        /// 获取商品价格信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取商品价格信息")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string GetPtypePrice(string BelratorValue)
        {
            GetPTypeDetailInfoObject back = (GetPTypeDetailInfoObject)JsonConvert.DeserializeObject(BelratorValue, typeof(GetPTypeDetailInfoObject));
            // Same request type as GetPtypeStock, calling GetPtypePrice.
            return JsonConvert.SerializeObject(new BLL.Interface.WeChatBaseBll().GetPtypePrice(back));
        }

        #endregion --



        #region 上传画像数据

        /// <summary>
        /// 画像数据上传
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "提交画像")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string UploadUserPortrayal(string BelratorValue)
        {
            UploadUserPortrayal back = (UploadUserPortrayal)JsonConvert.DeserializeObject(BelratorValue, typeof(UploadUserPortrayal));

            // The business call's result is not used. The reply is always an empty string, and
            // only an uncaught exception changes what the client receives.
            new BLL.Interface.WeChatBaseBll().UploadUserPortrayal(back);
            return "";
        }
        #endregion

        public string GetServerDateTime(string BelratorValue)
        {
            // Server local time to the second as plain text, not JSON; the argument is not read.
            return System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        #region 用户绑定会员卡

        /// <summary>
        /// 用户绑定会员卡接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 用户绑定会员卡接口")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string Wx_UserBindVipCard(string BelratorValue)
        {
            // Each operation from here on passes its whole request to a Wx_VipCardInfo method of
            // the same name.
            ReqJsonwx_UserBindVipCard back = (ReqJsonwx_UserBindVipCard)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonwx_UserBindVipCard));
            return JsonConvert.SerializeObject(new BLL.Interface.Wx_VipCardInfo().Wx_UserBindVipCard(back));
        }

        #endregion

        #region 用户修改密码

        /// <summary>
        /// 用户修改密码
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 用户修改密码")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string Wx_UserModifyPassWord(string BelratorValue)
        {
            // The password change is done by Wx_UserModifyPassWord on the whole request.
            ReqJsonwx_UserModifyPassWord back = (ReqJsonwx_UserModifyPassWord)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonwx_UserModifyPassWord));
            return JsonConvert.SerializeObject(new BLL.Interface.Wx_VipCardInfo().Wx_UserModifyPassWord(back));
        }

        #endregion

        #region 获取会员主信息

        /// <summary>
        /// 获取会员主信息
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 获取会员主信息")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string Wx_GetUserVipCardInfo(string BelratorValue)
        {
            // Member information comes from Wx_GetUserVipCardInfo.
            ReqJsonwx_GetUserVipCardInfo back = (ReqJsonwx_GetUserVipCardInfo)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonwx_GetUserVipCardInfo));
            return JsonConvert.SerializeObject(new BLL.Interface.Wx_VipCardInfo().Wx_GetUserVipCardInfo(back));
        }

        #endregion
        #region 获取会员积分明细接口（倒序）

        /// <summary>
        /// 获取会员积分明细接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 获取会员积分明细接口（倒序）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string Wx_GetUserIntegralDetail(string BelratorValue)
        {
            // Points records come from Wx_GetUserIntegralDetail.
            ReqJsonwx_GetUserIntegralDetail back = (ReqJsonwx_GetUserIntegralDetail)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonwx_GetUserIntegralDetail));
            return JsonConvert.SerializeObject(new BLL.Interface.Wx_VipCardInfo().Wx_GetUserIntegralDetail(back));
        }

        #endregion
        #region 获取会员储值明细接口（倒序）

        /// <summary>
        /// 获取会员储值明细接口
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 获取会员储值明细接口（倒序）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string Wx_GetUserStoredDetail(string BelratorValue)
        {
            // Stored-value records come from Wx_GetUserStoredDetail.
            ReqJsonwx_GetUserStoredDetail back = (ReqJsonwx_GetUserStoredDetail)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonwx_GetUserStoredDetail));
            return JsonConvert.SerializeObject(new BLL.Interface.Wx_VipCardInfo().Wx_GetUserStoredDetail(back));
        }

        #endregion

        #region 获取会员寄存商品列表

        /// <summary>
        /// 获取会员寄存商品列表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = " 获取会员寄存商品列表")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string Wx_GetUserDepositPTypeList(string BelratorValue)
        {
            // The list of deposited products comes from Wx_GetUserDepositPTypeList.
            ReqJsonwx_GetUserDepositPTypeList back = (ReqJsonwx_GetUserDepositPTypeList)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonwx_GetUserDepositPTypeList));
            return JsonConvert.SerializeObject(new BLL.Interface.Wx_VipCardInfo().Wx_GetUserDepositPTypeList(back));
        }

        #endregion

        #region 获取会员寄存商品明细列表（倒序）

        /// <summary>
        /// 获取会员寄存商品明细列表
        /// </summary>
        /// <param name="BelratorValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "获取会员寄存商品明细列表（倒序）")]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public string Wx_GetUserDepositPTypeDetail(string BelratorValue)
        {
            // Movements of deposited products come from Wx_GetUserDepositPTypeDetail.
            ReqJsonwx_GetUserDepositPTypeDetail back = (ReqJsonwx_GetUserDepositPTypeDetail)JsonConvert.DeserializeObject(BelratorValue, typeof(ReqJsonwx_GetUserDepositPTypeDetail));
            return JsonConvert.SerializeObject(new BLL.Interface.Wx_VipCardInfo().Wx_GetUserDepositPTypeDetail(back));
        }

        #endregion
    }
}
