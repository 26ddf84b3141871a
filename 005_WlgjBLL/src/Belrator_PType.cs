/*
 * Forwards operations on Belrator_PType records to one LanvaTro.Belrator_PType instance, and adds
 * one piece of its own logic: DataTableToList, which turns the rows of a DataTable into
 * Model.Belrator_PType objects. GetModelList combines the two by fetching a DataSet through
 * dal.GetList and converting its first table. GetAllList goes through this class's own GetList
 * rather than calling dal directly. The paging pair, GetRecordCount and GetListByPage, only
 * forwards its filter, order and index arguments. Apart from the inner instance the class keeps no
 * state.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Model;
using LanvaTro;
namespace WlgjBLL
{
    /// <summary>
    /// Belrator_PType
    /// </summary>
    public partial class Belrator_PType
    {
        /// <summary>
        /// Readonly and shared by every call on one instance of this class.
        /// </summary>
        private readonly LanvaTro.Belrator_PType dal = new LanvaTro.Belrator_PType();
        public Belrator_PType()
        { }
        #region  ExtensionMethod
        /// <summary>
        /// 查询Belrator_PType
        /// </summary>
        public DataTable GetAllTable()
        {
            return dal.GetAllTable();
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string usercode)
        {
            return dal.Exists(usercode);
        }

        #endregion



        /// <summary>
        /// Typeid and Soncount are both strings and are forwarded by position; UpdateParentSonnum
        /// below follows the same pattern with Sonnum.
        /// </summary>
        public bool UpdateParentSoncount(string Typeid, string Soncount)
        {
            return dal.UpdateParentSoncount(Typeid, Soncount);
        }
        public bool UpdateParentSonnum(string Typeid, string Sonnum)
        {
            return dal.UpdateParentSonnum(Typeid, Sonnum);
        }


        /// <summary>
        /// 获取TypeID的一级级次号的最大值
        /// </summary>
        public int GetMax(string parid, string SomeID)
        {
            // parid and SomeID are forwarded as given, and the int result is returned unchanged.
            return dal.GetMax(parid, SomeID);
        }
        /// <summary>
        /// 获取父节点parid及其级次的左边第几位
        /// </summary>
        public string GetNameToParid(string nfullname, int a)
        {
            // a is an int forwarded without any range check here.
            return dal.GetNameToParid(nfullname, a);
        }
        /// <summary>
        /// 检查某父节点下是否存在该TypeID_
        /// </summary>
        public int GetMaxId(string parid, string SomeID)
        {
            return dal.GetMaxId(parid, SomeID);
        }
        /// <summary>
        /// 查找次级数量
        /// </summary>
        public DataTable GetTableSonum(string editionname, string typeid)
        {
            return dal.GetTableSonum(editionname, typeid);
        }
        /// <summary>
        /// 检查某父节点&&所有子节点下是否存在该TypeID_
        /// </summary>
        public DataTable GetTable(string parid)
        {
            return dal.GetTable(parid);
        }
        /// <summary>
        /// 检查某父节点&&所有子节点下是否存在该TypeID_
        /// </summary>
        public DataTable GetTableALL(string parid)
        {
            return dal.GetTableALL(parid);
        }


        /// <summary>
        /// sqlstr is passed through exactly as given; this class neither builds nor changes it.
        /// </summary>
        public DataTable GetTableStr(string sqlstr)
        {
            return dal.GetTableStr(sqlstr);
        }
        public bool Delete(string TypeID_)
        {

            // The literal returned always equals the result of dal.Delete for the same TypeID_.
            if (!dal.Delete(TypeID_))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// This single-key overload and GetModel(TypeID_, ParID) call different inner overloads;
        /// the caller chooses one by the number of keys supplied.
        /// </summary>
        public Model.Belrator_PType GetModel(string TypeID_)
        {
            return dal.GetModel(TypeID_);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string TypeID_, string ParID)
        {
            // This two-key overload takes TypeID_ and ParID, while Exists(string) takes a
            // usercode; both are one or two strings, so the argument count alone decides which
            // runs.
            return dal.Exists(TypeID_, ParID);
        }
        public bool Add(Model.Belrator_PType model)
        {
            return dal.Add(model);
        }
        public bool Update(Model.Belrator_PType model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string TypeID_, string ParID)
        {

            if (!dal.Delete(TypeID_, ParID))
            {
                return false;
            }
            return true;
        }


        public Model.Belrator_PType GetModel(string TypeID_, string ParID)
        {
            return dal.GetModel(TypeID_, ParID);
        }

        /// <summary>
        /// 获取下传指定导入的默认商品类别
        /// </summary>
        public DataTable GetInsertData(string editionname)
        {
            return dal.GetInsertData(editionname);
        }
        /// <summary>
        /// 获取下传指定导入的默认商品库存
        /// </summary>
        public DataTable GetInsertStockData(string editionname)
        {
            return dal.GetInsertStockData(editionname);
        }

        /// <summary>
        /// 录入商品库存
        /// </summary>
        public string InsertStockStrsql(string editionname, System.Data.DataTable dt)
        {
            // Returns the string built by the inner call from editionname and dt; nothing here
            // executes it.
            return dal.InsertStockStrsql(editionname, dt);
        }

        /// <summary>
        /// 查询价格账套系统资金档案表中的数据
        /// </summary>
        public DataTable GetInsertAtypeData(string editionname)
        {
            return dal.GetInsertAtypeData(editionname);
        }

        /// <summary>
        /// 插入数据6张账套资金表
        /// </summary>
        public string InsertAtypeStrsql(string editionname, System.Data.DataTable dt)
        {

            return dal.InsertAtypeStrsql(editionname, dt);
        }
        /// <summary>
        /// 获取资金档案账套表
        /// </summary>
        /// <param name="atypeid"></param>
        /// <returns></returns>
        public DataTable GetAtypeZT(string atypeid)
        {
            return dal.GetAtypeZT(atypeid);
        }
        /// <summary>
        /// 查询资金档案账套
        /// </summary>
        /// <param name="etypeid"></param>
        /// <param name="atypeid"></param>
        /// <returns></returns>
        public DataTable GetIfWltAtype(string etypeid, string atypeid)
        {
            return dal.GetIfWltAtype(etypeid, atypeid);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return dal.GetList(Top, strWhere, filedOrder);
        }
        /// <summary>
        /// 获得ModelList
        /// </summary>
        public List<Model.Belrator_PType> GetModelList(string strWhere)
        {
            // Only ds.Tables[0] is used, so any further tables in the returned set are ignored.
            // The rows are those dal.GetList selects for strWhere.
            System.Data.DataSet ds = dal.GetList(strWhere);
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// 获得ModelList
        /// </summary>
        public List<Model.Belrator_PType> DataTableToList(DataTable dt)
        {
            // The list starts empty, so a table with no rows gives an empty list, not null.
            List<Model.Belrator_PType> modelList = new List<Model.Belrator_PType>();
            // The row count is read once before the loop, so the loop visits exactly the rows
            // present at this point.
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                Model.Belrator_PType model;
                for (int n = 0; n < rowsCount; n++)
                {
                    // Each row gets a new model. Any property whose cell is skipped below keeps
                    // whatever value the model's constructor gives it.
                    model = new Model.Belrator_PType();
                    // Each of the 22 columns is read by name, so dt must contain all of them or
                    // the DataRow indexer throws. DBNull.Value.ToString() is the empty string, so
                    // DBNull cells and empty cells both fail this test and leave the property
                    // unset. For example, a row with FullName "Shirt" and BarCode DBNull sets only
                    // FullName.
                    if (dt.Rows[n]["STypeID_"] != null && dt.Rows[n]["STypeID_"].ToString() != "")
                    {
                        model.STypeID_ = dt.Rows[n]["STypeID_"].ToString();
                    }
                    if(dt.Rows[n]["TypeID_"] != null && dt.Rows[n]["TypeID_"].ToString()!="")
                    {
                        model.TypeID_=dt.Rows[n]["TypeID_"].ToString();
                    }
                    if(dt.Rows[n]["ParID"] != null && dt.Rows[n]["ParID"].ToString()!="")
                    {
                        model.ParID=dt.Rows[n]["ParID"].ToString();
                    }
                    if(dt.Rows[n]["Leveal"] != null && dt.Rows[n]["Leveal"].ToString()!="")
                    {
                        model.Leveal=dt.Rows[n]["Leveal"].ToString();
                    }
                    // Every value is stored through ToString(), so a numeric cell such as Sonnum 3
                    // is copied as the string "3".
                    if(dt.Rows[n]["Sonnum"] != null && dt.Rows[n]["Sonnum"].ToString()!="")
                    {
                        model.Sonnum=dt.Rows[n]["Sonnum"].ToString();
                    }
                    if(dt.Rows[n]["Soncount"] != null && dt.Rows[n]["Soncount"].ToString()!="")
                    {
                        model.Soncount=dt.Rows[n]["Soncount"].ToString();
                    }
                    if(dt.Rows[n]["UserCode"] != null && dt.Rows[n]["UserCode"].ToString()!="")
                    {
                        model.UserCode=dt.Rows[n]["UserCode"].ToString();
                    }
                    if(dt.Rows[n]["FullName"] != null && dt.Rows[n]["FullName"].ToString()!="")
                    {
                        model.FullName=dt.Rows[n]["FullName"].ToString();
                    }
                    if(dt.Rows[n]["BarCode"] != null && dt.Rows[n]["BarCode"].ToString()!="")
                    {
                        model.BarCode=dt.Rows[n]["BarCode"].ToString();
                    }
                    if(dt.Rows[n]["Standard"] != null && dt.Rows[n]["Standard"].ToString()!="")
                    {
                        model.Standard=dt.Rows[n]["Standard"].ToString();
                    }
                    if(dt.Rows[n]["Type"] != null && dt.Rows[n]["Type"].ToString()!="")
                    {
                        model.Type=dt.Rows[n]["Type"].ToString();
                    }
                    if(dt.Rows[n]["Area"] != null && dt.Rows[n]["Area"].ToString()!="")
                    {
                        model.Area=dt.Rows[n]["Area"].ToString();
                    }
                    if(dt.Rows[n]["NamePy"] != null && dt.Rows[n]["NamePy"].ToString()!="")
                    {
                        model.NamePy=dt.Rows[n]["NamePy"].ToString();
                    }
                    if(dt.Rows[n]["Unit1"] != null && dt.Rows[n]["Unit1"].ToString()!="")
                    {
                        model.Unit1=dt.Rows[n]["Unit1"].ToString();
                    }
                    if(dt.Rows[n]["ColorIdList"] != null && dt.Rows[n]["ColorIdList"].ToString()!="")
                    {
                        model.ColorIdList=dt.Rows[n]["ColorIdList"].ToString();
                    }
                    if(dt.Rows[n]["SizeIdList"] != null && dt.Rows[n]["SizeIdList"].ToString()!="")
                    {
                        model.SizeIdList=dt.Rows[n]["SizeIdList"].ToString();
                    }
                    if(dt.Rows[n]["UseLifeDay"] != null && dt.Rows[n]["UseLifeDay"].ToString()!="")
                    {
                        model.UseLifeDay=dt.Rows[n]["UseLifeDay"].ToString();
                    }
                    if(dt.Rows[n]["PerMitNo"] != null && dt.Rows[n]["PerMitNo"].ToString()!="")
                    {
                        model.PerMitNo=dt.Rows[n]["PerMitNo"].ToString();
                    }
                    if(dt.Rows[n]["Comment"] != null && dt.Rows[n]["Comment"].ToString()!="")
                    {
                        model.Comment=dt.Rows[n]["Comment"].ToString();
                    }
                    if(dt.Rows[n]["obligate"] != null && dt.Rows[n]["obligate"].ToString()!="")
                    {
                        model.obligate=dt.Rows[n]["obligate"].ToString();
                    }
                    if(dt.Rows[n]["obligate1"] != null && dt.Rows[n]["obligate1"].ToString()!="")
                    {
                        model.obligate1=dt.Rows[n]["obligate1"].ToString();
                    }
                    if(dt.Rows[n]["obligate2"] != null && dt.Rows[n]["obligate2"].ToString()!="")
                    {
                        model.obligate2=dt.Rows[n]["obligate2"].ToString();
                    }
                    // The model is added even if every cell was skipped, so the list always holds
                    // one entry per row of dt.
                    modelList.Add(model);
                }
            }
            return modelList;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetAllList()
        {
            // Reuses this class's GetList(string) instead of calling dal directly; which rows come
            // back depends on how dal.GetList treats the filter it receives.
            return GetList("");
        }

        #region 分页功能
        /// <summary>
        /// 得到记录总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            return dal.GetRecordCount(strWhere);
        }
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            // startIndex and endIndex are passed through unchanged; how they bound the page is
            // decided by the inner GetListByPage.
            return dal.GetListByPage(strWhere, orderby, startIndex, endIndex);
        }
        #endregion

        /// <summary>
        /// 插入Belrator_PType & StockStockINI表数据
        /// </summary>
        public string InsertStrsql(string type, System.Data.DataTable dt)
        {
            // The string returned is produced by the inner InsertStrsql from type and dt.
            return dal.InsertStrsql(type, dt);

        }
        /// <summary>
        /// 插入Belrator_PType & StockStockINI表数据SQL       
        /// </summary>
        public bool InsertStock(string editionname, string ptypeid)
        {
            // editionname and ptypeid are forwarded in that order, and the bool is the inner
            // result.
            return dal.InsertStock(editionname, ptypeid);

        }

        public bool updateFieldValue(string strSql)
        {
            // strSql reaches the inner call unchanged, and the bool returned is its result.
            return dal.updateFieldValue(strSql);
        }
    }
}
