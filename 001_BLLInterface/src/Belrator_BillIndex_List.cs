/*
 * Business layer for bill detail rows. Most methods pass straight through to one data-access
 * object. GetModelList fetches a DataSet and turns its first table into typed models via
 * DataTableToList. GetAllList reuses the two-argument GetList with an empty filter string, so
 * filtering rules live in the data layer. The database name travels with every call instead of
 * being held here.
 */
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 单据明细
    /// </summary>
    public class Belrator_BillIndex_List
    {
        /// <summary>
        /// Single data-access instance shared by all methods of this object.
        /// </summary>
        private readonly DBUtility.PhoneInterface.Belrator_BillIndex_List dal = new DBUtility.PhoneInterface.Belrator_BillIndex_List();

        /// <summary>
        /// GetMaxId
        /// </summary>
        public int GetMaxId(string DbName)
        {
            return dal.GetMaxId(DbName);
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
        public int Add(string EDITIONNAME, string DbName, Model.Belrator_BillIndex_List model)
        {
            return dal.Add(EDITIONNAME, DbName, model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string DbName, Model.Belrator_BillIndex_List model)
        {
            return dal.Update(DbName, model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string DbName, string BillNumberID)
        {
            return dal.Delete(DbName, BillNumberID);
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public bool DeleteList(string DbName, string Numlist)
        {
            return dal.DeleteList(DbName, Numlist);
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Model.Belrator_BillIndex_List GetModel(string DbName, int Num)
        {
            return dal.GetModel(DbName, Num);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string DbName, string strWhere)
        {
            // The filter text is handed to the data layer as is; what it may contain is decided
            // there.
            return dal.GetList(DbName, strWhere);
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(string DbName, int Top, string strWhere, string filedOrder)
        {
            // Top, the filter and the order field all go to the data layer unchanged; nothing is
            // checked here.
            return dal.GetList(DbName, Top, strWhere, filedOrder);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Model.Belrator_BillIndex_List> GetModelList(string DbName, string strWhere)
        {
            DataSet ds = dal.GetList(DbName, strWhere);
            // Only the first table of the DataSet is converted and any further tables are ignored;
            // a DataSet with no tables throws on this index.
            return DataTableToList(ds.Tables[0]);
        }

        /// <summary>
        /// 转换List
        /// </summary>
        public List<Model.Belrator_BillIndex_List> DataTableToList(DataTable dt)
        {
            // An empty table gives an empty list, never null.
            List<Model.Belrator_BillIndex_List> modelList = new List<Model.Belrator_BillIndex_List>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                Model.Belrator_BillIndex_List model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new Model.Belrator_BillIndex_List();
                    // A database null reads back as an empty string through ToString, so this test
                    // skips both DBNull and blank text and leaves the model's default value in
                    // place.
                    if (dt.Rows[n]["Num"] != null && dt.Rows[n]["Num"].ToString() != "")
                    {
                        // Num is the only field parsed to a number: text such as "12" becomes 12,
                        // while non-integer text makes int.Parse throw and aborts the whole
                        // conversion.
                        model.Num = int.Parse(dt.Rows[n]["Num"].ToString());
                    }
                    // Every other column is copied as text. A column missing from the table throws
                    // when it is indexed, so the query must return every name used here.
                    if (dt.Rows[n]["BillNumberID"] != null && dt.Rows[n]["BillNumberID"].ToString() != "")
                    {
                        model.BillNumberID = dt.Rows[n]["BillNumberID"].ToString();
                    }
                    if (dt.Rows[n]["DetailRowID"] != null && dt.Rows[n]["DetailRowID"].ToString() != "")
                    {
                        model.DetailRowID = dt.Rows[n]["DetailRowID"].ToString();
                    }
                    // DetailType_ is stored in its own field.
                    if (dt.Rows[n]["DetailType_"] != null && dt.Rows[n]["DetailType_"].ToString() != "")
                    {
                        model.DetailType_ = dt.Rows[n]["DetailType_"].ToString();
                    }
                    if (dt.Rows[n]["PTypeID_"] != null && dt.Rows[n]["PTypeID_"].ToString() != "")
                    {
                        model.PTypeID_ = dt.Rows[n]["PTypeID_"].ToString();
                    }
                    if (dt.Rows[n]["PTypeName"] != null && dt.Rows[n]["PTypeName"].ToString() != "")
                    {
                        model.PTypeName = dt.Rows[n]["PTypeName"].ToString();
                    }
                    if (dt.Rows[n]["KTypeID_"] != null && dt.Rows[n]["KTypeID_"].ToString() != "")
                    {
                        model.KTypeID_ = dt.Rows[n]["KTypeID_"].ToString();
                    }
                    if (dt.Rows[n]["KTypeID2_"] != null && dt.Rows[n]["KTypeID2_"].ToString() != "")
                    {
                        model.KTypeID2_ = dt.Rows[n]["KTypeID2_"].ToString();
                    }
                    if (dt.Rows[n]["UnitID_"] != null && dt.Rows[n]["UnitID_"].ToString() != "")
                    {
                        model.UnitID_ = dt.Rows[n]["UnitID_"].ToString();
                    }
                    // Unit columns are read as UintNum, UintName and UintRate, spelled that way in
                    // the table, into model properties of the same names.
                    if (dt.Rows[n]["UintNum"] != null && dt.Rows[n]["UintNum"].ToString() != "")
                    {
                        model.UintNum = dt.Rows[n]["UintNum"].ToString();
                    }
                    if (dt.Rows[n]["UintName"] != null && dt.Rows[n]["UintName"].ToString() != "")
                    {
                        model.UintName = dt.Rows[n]["UintName"].ToString();
                    }
                    if (dt.Rows[n]["UintRate"] != null && dt.Rows[n]["UintRate"].ToString() != "")
                    {
                        model.UintRate = dt.Rows[n]["UintRate"].ToString();
                    }
                    // Quantity, price, discount and discounted price stay strings here; no
                    // conversion or rounding takes place.
                    if (dt.Rows[n]["PDAQty"] != null && dt.Rows[n]["PDAQty"].ToString() != "")
                    {
                        model.PDAQty = dt.Rows[n]["PDAQty"].ToString();
                    }
                    if (dt.Rows[n]["PDAPrice"] != null && dt.Rows[n]["PDAPrice"].ToString() != "")
                    {
                        model.PDAPrice = dt.Rows[n]["PDAPrice"].ToString();
                    }
                    if (dt.Rows[n]["PDADiscount"] != null && dt.Rows[n]["PDADiscount"].ToString() != "")
                    {
                        model.PDADiscount = dt.Rows[n]["PDADiscount"].ToString();
                    }
                    if (dt.Rows[n]["PDADistPrice"] != null && dt.Rows[n]["PDADistPrice"].ToString() != "")
                    {
                        model.PDADistPrice = dt.Rows[n]["PDADistPrice"].ToString();
                    }
                    if (dt.Rows[n]["Comment"] != null && dt.Rows[n]["Comment"].ToString() != "")
                    {
                        model.Comment = dt.Rows[n]["Comment"].ToString();
                    }
                    // Each row yields exactly one model, so list order matches row order.
                    modelList.Add(model);
                }
            }
            return modelList;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetAllList(string DbName)
        {
            // Passes an empty filter string to the two-argument GetList rather than calling the
            // data layer directly.
            return GetList(DbName, "");
        }

        /// <summary>
        /// 获得总记录数
        /// </summary>
        public int GetRecordCount(string DbName, string strWhere)
        {
            // The count comes from the data layer for the same kind of filter text used by
            // GetList.
            return dal.GetRecordCount(DbName, strWhere);
        }
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetListByPage(string DbName, string strWhere, string orderby, int startIndex, int endIndex)
        {
            // Start index, end index and ordering go to the data layer unchanged; no range check
            // is done here.
            return dal.GetListByPage(DbName, strWhere, orderby, startIndex, endIndex);
        }

    }
}
