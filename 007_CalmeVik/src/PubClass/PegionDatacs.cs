/*
 * Reacts to SQL Server trace events from watched account-set databases by pushing mobile
 * notifications and copying base data. The handler keeps only completed RPC or batch events. It
 * looks for known stored-procedure calls in the statement text. Bill-creation calls push a bill
 * message to configured receivers, and the same calls push an approval request to each pending
 * approver. Audit calls push the audit result to the bill's InputNo. Base-data insert calls run
 * generated SQL that copies products, units, stock or warehouses. A second handler reports a
 * stopped trace with the full exception chain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using XgPushDemo;
using WlgjBLL;
using Newtonsoft.Json;
using MyCode;
using Maticsoft.DBUtility;

namespace CalmeVik.PubClass
{
    public class PegionDatacs
    {
        /// <summary>
        /// Static and shared by every event: it is replaced for each device pushed to, so it only
        /// ever holds the last PushHelper created.
        /// </summary>
        private static PushHelper helper;
        
        /// <summary>
        /// Each section below tests the statement text on its own, so one event can push a bill
        /// message, push approval requests and sync base data in a single call.
        /// </summary>
        public  static void theTracer_TraceUpdated(object sender, TraceEventArgs e)
        {
           
            TraceData d = e.EventTraceData;
            // Events from databases not listed in PubClass.sqlDtData are ignored without any
            // lookup.
            if (PubClass.sqlDtData.Contains(d.DatabaseName))
            {
                // Set to each non-blank receiver id in turn during the bill push; after the loop
                // it holds the last one.
                string errorid = "";
                // Both event classes carry the executed text in TextData; other trace events, such
                // as statement starts, are skipped.
                if ((d.EventClass == "RPC:Completed" || d.EventClass == "SQL:BatchCompleted"))
                {
                    // Doubling single quotes keeps a database name like O'Brien from breaking the
                    // DataTable.Select filter expression.
                    DataRow[] traced = PubClass.DtData.Select("SqlDatatBase='" + d.DatabaseName.Replace("'", "''") + "'");
                    // With no matching DtData row the database name itself serves as the edition
                    // name for all later queries.
                    string editionname = traced.Length > 0 ? traced[0]["EditionName"].ToString() : d.DatabaseName;
                    List<XgModell> LstXg = new List<XgModell>();
                    List<ShenHeXgModell> LstShenHeXg = new List<ShenHeXgModell>();

                    #region 单据消息
                    // Any exception, such as Rows[0] on an empty table, ends this event's
                    // processing silently, so later sections for the same event do not run.
                    try
                    {
                        #region   单据推送
                        // Matching is by substring of the upper-cased text, so "EXEC
                        // Z_INSERTDLYNDX" also matches calls to Z_INSERTDLYNDXORDER, and "EXEC
                        // FZINSERTDLYNDX" matches FZINSERTDLYNDXORDER.
                        if (d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTORDERINDEX") >= 0 || 
                            d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTBILLINDEX") >= 0 ||

                              d.TextData.ToString().ToUpper().IndexOf("EXEC Z_INSERTDLYNDX") >= 0 || //这个是report库的
                            d.TextData.ToString().ToUpper().IndexOf("EXEC Z_INSERTDLYNDXORDER") >= 0 ||
                            d.TextData.ToString().ToUpper().IndexOf("EXEC PR_BELRATORBILLINDEX") >= 0 ||
                            d.TextData.ToString().ToUpper().IndexOf("EXEC P_JXC_INSERTDLYNDX") >= 0 || //这个是hh的
                             d.TextData.ToString().ToUpper().IndexOf("EXEC FZINSERTDLYNDX") >= 0 ||
                             d.TextData.ToString().ToUpper().IndexOf("EXEC FZINSERTDLYNDXORDER") >= 0)
                        {

                            // Stays "1" when the PR_BELRATORBILLINDEX lookup does not return
                            // exactly one row. Only the last branch and a VchType outside the list
                            // set "9".
                            string BillType = "1";//业务单据
                            string Title = "";
                            Pigeon P_Porder = new Pigeon();
                            DataTable dt = new DataTable();
                            if (d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTORDERINDEX") >= 0 || d.TextData.ToString().ToUpper().IndexOf("EXEC Z_INSERTDLYNDXORDER") >= 0 || d.TextData.ToString().ToUpper().IndexOf("EXEC FZINSERTDLYNDXORDER") >= 0)
                            {
                                BillType = "1";
                                dt = P_Porder.GetOrderBillInfo(editionname);

                            }
                            else if (d.TextData.ToString().ToUpper().IndexOf("EXEC PR_BELRATORBILLINDEX") >= 0)
                            {
                               
                                dt = P_Porder.GetOURBillInfo(editionname);
                                if (dt.Rows.Count == 1)
                                {
                                    // Only these VchType codes count as business bills ("1");
                                    // every other code on this path becomes "9".
                                    if (dt.Rows[0]["VchType"].ToString() == "300" ||
                                       dt.Rows[0]["VchType"].ToString() == "301" ||
                                       dt.Rows[0]["VchType"].ToString() == "150" ||
                                       dt.Rows[0]["VchType"].ToString() == "151" ||
                                        dt.Rows[0]["VchType"].ToString() == "7"||
                                       dt.Rows[0]["VchType"].ToString() == "8"
                                       )
                                    {
                                        
                                        BillType = "1";

                                    }
                                    else
                                    {
                                        BillType = "9";//非业务单据
                                    }
                                }
                            }
                            else
                            {
                                dt = P_Porder.GetBillInfo(editionname);
                                BillType = "9";
                            }

                            Title = "单据消息";
                            // A push is sent only when the lookup yields exactly one bill row;
                            // zero or several rows send nothing.
                            if (dt.Rows.Count == 1)
                            {
                                string IsBusiness = "";
                                string body = "[" + dt.Rows[0]["FullName"].ToString() + "]开了一张" + dt.Rows[0]["vfullname"].ToString() + ",编号为【" + dt.Rows[0]["Billcode"].ToString() + "】";
                                // The receiver row is chosen by the bill's VchType and its zt
                                // state; its loginid column lists the user ids to notify.
                                DataTable dtErrorId = P_Porder.GetBillIfTui(dt.Rows[0]["VchType"].ToString(), dt.Rows[0]["zt"].ToString());

                                if (dtErrorId.Rows.Count == 1)
                                {
                                    // For BillType "9" a zt of "保存" gives "Wooldraft" and "过账"
                                    // gives "Woolprocess". Any other zt leaves IsBusiness empty.
                                    // BillType "1" always gives "Woolorder".
                                    if (BillType != "1")
                                    {
                                        if (dtErrorId.Rows[0]["zt"].ToString() == "保存")
                                        {
                                            IsBusiness = "Wooldraft";

                                        }
                                        else if (dtErrorId.Rows[0]["zt"].ToString() == "过账")
                                        {
                                            IsBusiness = "Woolprocess";
                                        }

                                    }
                                    else if (BillType == "1")
                                    {
                                        IsBusiness = "Woolorder";
                                    }
                                    

                                    // LstXg is created per event, so it holds at most this one
                                    // bill. The push call below passes the same values as separate
                                    // arguments.
                                    LstXg.Add(new XgModell()
                                    {
                                        page = "1",
                                        DbName = d.DatabaseName,
                                        EditionName = editionname,
                                        IsBusiness = IsBusiness,
                                        BillType = "",
                                        BillTypeID = dt.Rows[0]["VchType"].ToString(),
                                        BillNumberID = dt.Rows[0]["BillNumberId"].ToString(),
                                        BTypeID = dt.Rows[0]["btypeid"].ToString(),
                                        BillTypeName = dt.Rows[0]["vfullname"].ToString()

                                    });


                                    string BGJModel = JsonConvert.SerializeObject(LstXg);
                                    // loginid is space-separated; consecutive spaces yield empty
                                    // entries. For example "12  34" splits to "12", "" and "34",
                                    // and the blank check skips the middle one.
                                    var strerrorid = dtErrorId.Rows[0]["loginid"].ToString().Split(' ');
                                    for (int zt = 0; zt < strerrorid.Length; zt++)
                                    {
                                        if (strerrorid[zt].ToString().Trim() != "")
                                        {
                                            errorid = strerrorid[zt].ToString();
                                            // One id can map to several device rows, and each gets
                                            // its own push.
                                            var Pigeondt = P_Porder.GetBillPigeonByid(errorid);//推送至收单据人员
                                            if (Pigeondt.Rows.Count > 0)
                                            {
                                                for (int i = 0; i < Pigeondt.Rows.Count; i++)
                                                {
                                                    helper = new PushHelper(Pigeondt.Rows[i]["deviceToken"].ToString(), Title, body);
                                                    // The arguments follow the XgModell fields in order:
                                                    // page "1", database, edition, IsBusiness, empty
                                                    // BillType, VchType, BillNumberId, btypeid and bill
                                                    // name. The device's imie, title and body come last.
                                                    helper.DemoPushSingleAccount("1", d.DatabaseName, editionname, IsBusiness, "", dt.Rows[0]["VchType"].ToString(), dt.Rows[0]["BillNumberId"].ToString(), dt.Rows[0]["btypeid"].ToString(), dt.Rows[0]["vfullname"].ToString(), Pigeondt.Rows[i]["imie"].ToString(), Title, body);


                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        var ss = d.TextData.ToString();

                        #endregion 单据消息推送


                        #region 审批消息推送
                        // GP_INSERTORDERINDEX counts here only when followed directly by "
                        // @BTYPEID". FZ-prefixed calls are not tested in this section.
                        if ((d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTORDERINDEX @BTYPEID") >= 0 || d.TextData.ToString().ToUpper().IndexOf("EXEC Z_INSERTDLYNDX") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTBILLINDEX") >= 0 || d.TextData.ToString().ToUpper().IndexOf("EXEC Z_INSERTDLYNDXORDER") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC PR_BELRATORBILLINDEX") >= 0 || d.TextData.ToString().ToUpper().IndexOf("EXEC P_JXC_INSERTDLYNDX") >= 0))
                        {
                            string Title = "审批消息";
                            string body = "";

                            Pigeon P_Porder = new Pigeon();
                            DataTable dt = new DataTable();
                            if (d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTORDERINDEX") >= 0 || d.TextData.ToString().ToUpper().IndexOf("EXEC Z_INSERTDLYNDXORDER") >= 0)
                            {
                                dt = P_Porder.GetOrderBillInfo(editionname);

                            }
                            else
                            {
                                dt = P_Porder.GetBillInfo(editionname);
                            }



                            // Rows[0] is read without a count check, so an empty bill lookup
                            // throws into the outer catch and skips the audit and sync sections.
                            DataTable dtdt = P_Porder.GetShenHe(editionname, dt.Rows[0]["VchType"].ToString());
                            if (dtdt.Rows.Count > 0)
                            {
                                // body keeps growing across approvers, so approver i receives the
                                // text for approvers 0..i. With A at level 1 and B at level 2, A
                                // gets "…等待A1级审核！" and B gets "…等待A1级审核！等待B2级审核！".
                                body = body + "编号【" + dt.Rows[0]["BillCode"].ToString() + "】的单据";
                                for (int i = 0; i < dtdt.Rows.Count; i++)
                                {
                                    // BillNumberID is filled from Billcode, the bill's display
                                    // code, not from BillNumberId as in the bill push.
                                    LstShenHeXg.Add(new ShenHeXgModell
                                    {
                                        page = "2",
                                        BillNumberID = dt.Rows[0]["Billcode"].ToString(),
                                        BillTypeID = dt.Rows[0]["VchType"].ToString(),
                                        ETypeID = dtdt.Rows[i]["ETypeID"].ToString(),
                                        DbName = d.DatabaseName,
                                        EditionName = editionname
                                    });
                                    string BGJModel = JsonConvert.SerializeObject(LstXg);
                                    body = body + "等待" + dtdt.Rows[i]["efullname"].ToString() + dtdt.Rows[i]["InputLevel"].ToString() + "级审核！";
                                    var Pigeondt = new Pigeon().GetPigeonByid(dtdt.Rows[i]["ETypeID"].ToString());
                                    if (Pigeondt.Rows.Count > 0)
                                    {
                                        for (int j = 0; j < Pigeondt.Rows.Count; j++)
                                        {
                                            helper = new PushHelper(Pigeondt.Rows[j]["deviceToken"].ToString(), Title, body);
                                            // Page "2" push: VchType is passed for both bill-type
                                            // arguments, Billcode serves as the bill number, and
                                            // the approver's ETypeID fills both id arguments.
                                            helper.DemoPushSingleAccount("2", d.DatabaseName, editionname, "", dt.Rows[0]["VchType"].ToString(), dt.Rows[0]["VchType"].ToString(), dt.Rows[0]["Billcode"].ToString(), dtdt.Rows[i]["ETypeID"].ToString(), dtdt.Rows[i]["ETypeID"].ToString(), Pigeondt.Rows[j]["imie"].ToString(), Title, body);

                                        }
                                    }

                                }

                            }



                        }
                        #endregion
                        #region  审批作废消息推送

                        // Audit procedures: the bill id and the auditing operator are cut out of
                        // the raw statement text by parameter position rather than read from a
                        // query.
                        if ((d.TextData.ToString().ToUpper().IndexOf("EXEC PR_BELRATORADDDATATOAUDITINGBILL @CMODE=N'DOAUDIT'") >= 0 ||
                            d.TextData.ToString().ToUpper().IndexOf("EXEC PR_BELRATORBILLAUDITINGDEAL") >= 0 ||
                             d.TextData.ToString().ToUpper().IndexOf("EXEC PR_CMAUDITING") >= 0))
                        {
                            string BillNumberId = "";
                            string BillEtype = "";
                            // The edition name decides the parameter layout. An edition in none of
                            // these lists leaves both ids empty, and the lookups below run with
                            // empty strings.
                            if (editionname == "HHIIOrTop103" ||
                                editionname == "HHIIOrTop102" || editionname == "HHIIOrTop101" ||
                                editionname == "HHIIOrTop105" ||
                                editionname == "HHIIOrTop106" || editionname == "HHIIOrTop107")
                            {
                                // IndexOf here is case-sensitive on the original text. The offset
                                // 11 skips the 8-character "@vchcode" plus three following
                                // characters. The value ends where "@OperatorID" begins, and
                                // quotes and commas are then stripped. A missing marker gives -1
                                // and Substring throws into the outer catch.
                                BillNumberId = d.TextData.ToString().Substring(d.TextData.ToString().IndexOf("@vchcode") + 11, d.TextData.ToString().IndexOf("@OperatorID") - (d.TextData.ToString().IndexOf("@vchcode") + 11)).Replace("'", "").Replace(",", "");
                                BillEtype = d.TextData.ToString().Substring(d.TextData.ToString().IndexOf("@OperatorID") + 14, d.TextData.ToString().IndexOf("@lpower") - (d.TextData.ToString().IndexOf("@OperatorID") + 14)).Replace("'", "").Replace(",", "");
                            }
                            else if (editionname == "ERPV3IITop90" ||
                                editionname == "ERPV3IITop92" || editionname == "ERPV3IITop91" ||
                                editionname == "ERPV3IITop94" ||
                                editionname == "ERPV3IITop95" || editionname == "ERPV3IITop96" ||
                                editionname == "ERPV3IITop97" || editionname == "ERPA8Top90" ||
                                editionname == "ERPA8Top91" || editionname == "ERPA8Top92" ||
                                editionname == "ERPA8Top94" || editionname == "ERPA8Top95")
                            {
                                BillNumberId = d.TextData.ToString().Substring(d.TextData.ToString().IndexOf("@nBillID") + 11, d.TextData.ToString().IndexOf("@AudStat") - (d.TextData.ToString().IndexOf("@nBillID") + 11)).Replace("'", "").Replace(",", "");
                                // The operator value lies between "@OperatorId" and "@nBillID", so
                                // this layout requires @OperatorId to come before @nBillID in the
                                // call. The offset 14 is the 11-character name plus three
                                // characters.
                                BillEtype = d.TextData.ToString().Substring(d.TextData.ToString().IndexOf("@OperatorId") + 14, d.TextData.ToString().IndexOf("@nBillID") - (d.TextData.ToString().IndexOf("@OperatorId") + 14)).Replace("'", "").Replace(",", "");
                            }
                            else if (editionname == "CMBV145" || editionname == "CMBV148" || editionname == "CMBV145J" || editionname == "CMNET148")
                            {
                                BillNumberId = d.TextData.ToString().Substring(d.TextData.ToString().IndexOf("@nBillID") + 11, d.TextData.ToString().IndexOf("@AudStat") - (d.TextData.ToString().IndexOf("@nBillID") + 11)).Replace("'", "").Replace(",", "");
                                BillEtype = d.TextData.ToString().Substring(d.TextData.ToString().IndexOf("@OperatorId") + 14, d.TextData.ToString().IndexOf("@nBillID") - (d.TextData.ToString().IndexOf("@OperatorId") + 14)).Replace("'", "").Replace(",", "");
  
                            }
                            Pigeon p = new Pigeon();

                            // The auditor's name, the bill's code and InputNo, and the resulting
                            // AudType come from three separate lookups, and each needs at least
                            // one row for the message below.
                            DataTable shdt = p.GetShenHeName(editionname, BillEtype);
                            DataTable dtz = p.GetZhiDanrenId(editionname, BillNumberId);
                            DataTable dta2type = p.GetBillState(editionname, BillNumberId, BillEtype);
                            string Title = "审批消息";
                            string body = "编号为" + dtz.Rows[0]["billcode"].ToString() + "被" + shdt.Rows[0]["efullname"].ToString() + "审核,单据状态为" + dta2type.Rows[0]["AudType"].ToString();
                            // The result goes only to the devices registered for the bill's
                            // InputNo, not to the auditor.
                            var Pigeondt = p.GetPigeonByid(dtz.Rows[0]["InputNo"].ToString());

                            if (Pigeondt.Rows.Count > 0)
                            {
                                for (int i = 0; i < Pigeondt.Rows.Count; i++)
                                {
                                    helper = new PushHelper(Pigeondt.Rows[i]["deviceToken"].ToString(), Title, body);
                                    // Bill type arguments are left empty here; the bill code and
                                    // the auditing operator id, passed twice, identify the bill in
                                    // the payload.
                                    helper.DemoPushSingleAccount("2", d.DatabaseName, editionname, "", "", "", dtz.Rows[0]["billcode"].ToString(), BillEtype, BillEtype, Pigeondt.Rows[i]["imie"].ToString(), Title, body);
                                }

                            }

                        }
                        #endregion
                        #region 初始化数据到服务器
                        // Base-data sync: the Belrator class reads the rows to copy for this
                        // edition and builds the insert SQL, which is appended to a one-space
                        // string and run through DbHelperSQL.ExecuteSql.
                        if (d.TextData.ToString().ToUpper().IndexOf("EXEC P_HH_BASICINSERTP") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC p_hh_BasicInsertP") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC QP_GP_INSERTP") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC P_BAS_INSERTP") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC FZINSERTP") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTP") >= 0
                            
                            )
                        {
                            string strsql = " ";
                            Belrator_PType cmp = new Belrator_PType();
                            DataTable cmdt = cmp.GetInsertData(editionname);
                            if (cmdt.Rows.Count > 0)
                            {
                                // Generated SQL is only appended when there is data; with no rows
                                // the one-space string is still passed to ExecuteSql.
                                strsql = strsql + cmp.InsertStrsql(editionname, cmdt);
                            }
                            DbHelperSQL.ExecuteSql(strsql);
                        }
                        //往来单位
                        if (d.TextData.ToString().ToUpper().IndexOf("EXEC P_HH_BASICINSERTB") >= 0 
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTB") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC P_BAS_INSERTB") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC FZINSERTB") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTB") >= 0
                            )
                        {
                            string strsql = " ";
                            Belrator_BtypeLode cmp = new Belrator_BtypeLode();
                            DataTable cmdt = cmp.GetInsertData(editionname);
                            if (cmdt.Rows.Count > 0)
                            {
                                strsql = strsql + cmp.InsertStrsql(editionname, cmdt);
                            }
                            DbHelperSQL.ExecuteSql(strsql);
                        }
                        //库存
                        if (d.TextData.ToString().ToUpper().IndexOf("EXEC P_HH_BASICINSERTK;1") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTK") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC P_BAS_INSERTK;1") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC FZINSERTK") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTK") >= 0
                             )
                        {
                            // Stock reuses Belrator_PType but with its stock-specific read and SQL
                            // builder.
                            string strsql = " ";
                            Belrator_PType cmp = new Belrator_PType();
                            DataTable cmdt = cmp.GetInsertStockData(editionname);
                            if (cmdt.Rows.Count > 0)
                            {
                                strsql = strsql + cmp.InsertStockStrsql(editionname, cmdt);
                            }
                            DbHelperSQL.ExecuteSql(strsql);
                        }
                        //仓库
                        if (d.TextData.ToString().ToUpper().IndexOf("EXEC P_HH_BASICINSERTA;1") >= 0 
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTA") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC P_BAS_INSERTA") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC FZINSERTA") >= 0
                            || d.TextData.ToString().ToUpper().IndexOf("EXEC GP_INSERTA") >= 0
                            )
                        {
                            // Warehouses also go through Belrator_PType, via the Atype read and
                            // builder.
                            string strsql = " ";
                            Belrator_PType cmp = new Belrator_PType();
                            DataTable cmdt = cmp.GetInsertAtypeData(editionname);
                            if (cmdt.Rows.Count > 0)
                            {
                                strsql = strsql + cmp.InsertAtypeStrsql(editionname, cmdt);
                            }
                            DbHelperSQL.ExecuteSql(strsql);
                        }

                        #endregion
                    }
                    catch
                    {
                    }
                    #endregion
                }
            }
                   
        }
        /// <summary>
        /// Expects RunWorkerCompletedEventArgs: the trace's background worker reports its failure
        /// through f.Error.
        /// </summary>
        public static void theTracer_BackgroundError(object sender, EventArgs e)            
        {
            RunWorkerCompletedEventArgs f = e as RunWorkerCompletedEventArgs;
            string ss = f.Error.Message;
          
            Exception inner = f.Error.InnerException;
            // Each nested InnerException message is appended on its own line. An error "A"
            // wrapping "B" shows "A\nB".
            while (inner != null)
            {
                ss = ss+"\n"+inner.Message;
                inner = inner.InnerException;
            }
            // The trace has ended (no server, no trace right): no bill is pushed and no base data
            // copied until the account-set window starts it again.
            MessageBox.Show("账套跟踪已停止,单据推送和基本信息同步不再进行！错误信息：" + ss);
        }

        /// <summary>
        /// Bill-push payload shape (page "1"); the handler serializes a list of these with
        /// JsonConvert.
        /// </summary>
        public class XgModell
        {
            /// <summary>
            /// "1" marks a bill message and "2" an approval message; the same value is the first
            /// argument of DemoPushSingleAccount.
            /// </summary>
            public string page { get; set; }
            //如果是page=1;还有新增数据信息 表名+单据类型+单据编号+推送至的用户
            public string BillTypeName { get; set; }
            public string BTypeID { get; set; }
            public string BillNumberID { get; set; }
            public string BillTypeID { get; set; }
            public string BillType { get; set; }
            /// <summary>
            /// One of "Woolorder", "Wooldraft", "Woolprocess" or empty, as chosen in the bill push.
            /// </summary>
            public string IsBusiness { get; set; }
            public string DbName { get; set; }
            /// <summary>
            /// Taken from DtData's EditionName, or the database name when no row matched.
            /// </summary>
            public string EditionName { get; set; }//版本



        }
        /// <summary>
        /// Approval-request payload shape (page "2"), one entry per pending approver.
        /// </summary>
        public class ShenHeXgModell
        {
            public string page { get; set; }

            /// <summary>
            /// Filled with the bill's Billcode rather than its numeric id.
            /// </summary>
            public string BillNumberID { get; set; }
            public string BillTypeID { get; set; }
            /// <summary>
            /// The approver whose devices receive the push.
            /// </summary>
            public string ETypeID { get; set; }
            public string DbName { get; set; }
            public string EditionName { get; set; }//版本


        }


    }

}
