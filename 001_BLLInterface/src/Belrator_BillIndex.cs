/*
 * Business-layer wrapper over the phone-interface bill header data access. Every method forwards
 * its arguments to one data-access object created with the instance. Only GetBtypecard does work
 * of its own, turning the returned table into a list of Data rows. The database name is passed on
 * every call, so one instance can serve any account set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.JsonClass;

namespace BLL.Interface
{
    /// <summary>
    /// 单据主表
    /// </summary>
    public class Belrator_BillIndex
    {
        /// <summary>
        /// Created once per instance and shared by all methods; being readonly, it is never
        /// replaced after construction.
        /// </summary>
        private readonly DBUtility.PhoneInterface.Belrator_BillIndex dal = new DBUtility.PhoneInterface.Belrator_BillIndex();

        /// <summary>
        /// Returns whatever the data layer's IfDraft reports for this voucher code; no other check
        /// is made here.
        /// </summary>
        public bool Ifyanhuobyvchcode(string DbName, string vchcode)
        {
            return dal.IfDraft(DbName, vchcode);
        }

        public List<Data> GetBtypecard(string DbName, string btypeid)
        {
            List<Data> list = new List<Data>();
            DataTable dt = new DataTable();

            dt = null;
            // Works on a copy of the returned table, so rows read here are detached from whatever
            // table the data layer handed back.
            dt = dal.GetBtypecard(DbName, btypeid).Copy();

            // Each row becomes one Data item with every value trimmed. The unit id comes from
            // column unitid and the unit name from column FullName, so a column missing from the
            // query throws when the row is read.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(new Data()
                {
                    Billnumberid = dt.Rows[i]["Billnumberid"].ToString().Trim(),
                    Ptypeid = dt.Rows[i]["Ptypeid"].ToString().Trim(),
                    Ptypename = dt.Rows[i]["Ptypename"].ToString().Trim(),
                    Qty = dt.Rows[i]["Qty"].ToString().Trim(),
                    UnitId_ = dt.Rows[i]["unitid"].ToString().Trim(),
                    UnitName = dt.Rows[i]["FullName"].ToString().Trim(),
                    Comment = dt.Rows[i]["Comment"].ToString().Trim(),
                });
            }

            return list;

        }

        /// <summary>
        /// Forwards to the data layer's GETsTATE and returns its string unchanged.
        /// </summary>
        public string GetState(string DbName, string BillNumberID)
        {
            return dal.GETsTATE(DbName, BillNumberID);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string DbName, string BillNumberID)
        {
            return dal.Exists(DbName, BillNumberID);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(string DbName, Model.Belrator_BillIndex model, string EditionName)
        {
            return dal.Add(DbName, model, EditionName);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string DbName, string BillNumberID)
        {
            return dal.Delete(DbName, BillNumberID);
        }

        /// <summary>
        /// 插入主表
        /// </summary>
        public int Insert_BillIndex(string DbName, Model.Belrator_BillIndex model, List<Model.Belrator_BillIndex_List> modelList, string EditionName, List<BillPayList> billPayList)
        {
            return dal.Insert_BillIndex(DbName, model, modelList, EditionName, billPayList);
        }

        /// <summary>
        /// 提交收款单
        /// </summary>
        public bool SubmitBillSKD(string BillNumberID, string DbName)
        {
            return dal.SubmitBillSKD(BillNumberID, DbName);
        }
        /// <summary>
        /// 审核提交
        /// </summary>
        public int SubmitAuditCheckData(Model.JsonClass.SubmitBillAudit json, string billtype)
        {
            return dal.SubmitAuditCheckData(json, billtype);
        }

        /// <summary>
        /// Row shape returned by GetBtypecard. All values are kept as trimmed strings, including
        /// Qty, so callers parse numbers themselves.
        /// </summary>
        public class Data
        {
            public string Billnumberid { get; set; }

            public string Ptypeid { get; set; }

            public string Ptypename { get; set; }

            public string Qty { get; set; }

            public string UnitId_ { get; set; }

            public string UnitName { get; set; }

            public string Comment { get; set; }
        }
    }
}
