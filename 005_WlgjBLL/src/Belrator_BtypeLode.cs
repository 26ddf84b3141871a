/*
 * Forwards each request to one LanvaTro.Belrator_BtypeLode instance and hands back its result
 * unchanged, so every lookup, check, insert, update and delete made through this class is done by
 * that inner object. The class keeps no state besides that instance and adds no validation or
 * conversion. It does not enforce any order between calls; callers decide, for example, whether to
 * run a check such as GetifCusByTypeid before Delete. Return types match the inner calls:
 * DataTable for lookups, bool for checks and writes, an int from Add and a string from
 * InsertStrsql.
 */
using System.Data;
using LanvaTro;

namespace WlgjBLL
{
    /// <summary> 
    /// Belrator_BtypeLode
    /// </summary>
    public partial class Belrator_BtypeLode
    {
        /// <summary>
        /// Set once by the field initializer and readonly afterwards, so every call on one instance
        /// of this class goes to the same inner object and shares whatever state it keeps.
        /// </summary>
        private readonly LanvaTro.Belrator_BtypeLode dal = new LanvaTro.Belrator_BtypeLode();
        /// <summary>
        /// The body is empty because dal is already assigned by its initializer before the
        /// constructor runs.
        /// </summary>
        public Belrator_BtypeLode()
        { }
        /// <summary>
        /// 判断是否存在记录
        /// </summary>
        /// <returns></returns>
        public bool GetifCusTypeid(string id)
        {
            // The bool comes straight from the inner call; this class does not decide what counts
            // as an existing record.
            return dal.GetifCusTypeid(id);
        }


        /// <summary>
        /// 插入数据往来单位区域
        /// </summary>
        /// <returns></returns>
        public DataTable GetArea(string editionname)
        {
            return dal.GetArea(editionname);
        }
        /// <summary>
        /// 插入数据往来单位类别
        /// </summary>
        /// <returns></returns>
        public DataTable GetCusType()
        {
            return dal.GetCusType();
        }
        /// <summary>
        /// 判断信用等级是否已建
        /// </summary>
        /// <param name="usercode"></param>
        /// <returns></returns>
        public bool ifexist(string usercode)
        {
            return dal.ifexist(usercode);
        }
        /// <summary>
        /// 根据编码查询其信用等级
        /// </summary>
        /// <returns></returns>
        public DataTable GetInsertData(string editionname)
        {
            return dal.GetInsertData(editionname);
        }
        /// <summary>
        /// 判断往来单位类型下是否存在客户
        /// </summary>
        /// <returns></returns>
        public bool GetifCusByTypeid(string id, string lodeid)
        {
            // The arguments keep their order, id then lodeid. Both are strings, so a call site
            // that swaps them still compiles and the swap is not caught here.
            return dal.GetifCusByTypeid(id, lodeid);
        }
        /// <summary>
        /// 判断往来单位类型下是否存在客户
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllCusByParid(string parid)
        {
            return dal.GetAllCusByParid(parid);
        }


        /// <summary>
        /// 插入往来单位类别,往来单位区域,往来单位信用额度的SQL
        /// </summary>
        public string InsertStrsql(string type, System.Data.DataTable dt)
        {
            // The returned string is built entirely by the inner InsertStrsql from type and the
            // rows of dt; this method does not execute it.
            return dal.InsertStrsql(type, dt);
        }



        /// <summary>
        /// 查询ALL
        /// </summary>
        public DataTable GetAllLode()
        {
            return dal.GetAllLode();
        }
        /// <summary>
        /// 判断是否存在记录
        /// </summary>
        /// <returns></returns>
        public bool GetifCus(string id)
        {
            return dal.GetifCus(id);
        }
        /// <summary>
        /// 更新往来单位信用额度
        /// </summary>
        /// <returns></returns>
        public bool UpBtypeLode(int BtypeId)
        {
            // BtypeId is an int here, like Num in Exists, while GetifCus and GetTableByid take
            // string ids. Callers holding a string id must convert it first.
            return dal.UpBtypeLode(BtypeId);
        }

        public DataTable Getlodecus(string editionname, string lode)
        {
            return dal.Getlodecus(editionname, lode);
        }


        /// <summary>
        /// 查询lode
        /// </summary>
        public DataTable GetTable()
        {
            return dal.GetTable();
        }

        /// <summary>
        /// 查询lode
        /// </summary>
        public DataTable GetTableBy(string loginid)
        {
            return dal.GetTableBy(loginid);
        }

        /// <summary>
        /// 查询lode
        /// </summary>
        public DataTable GetTableByid(string id)
        {
            return dal.GetTableByid(id);
        }


        /// <summary>
        /// 更新HDBTypeLode
        /// </summary>
        /// <returns></returns>
        public bool UpdateLode(string cusid)
        {
            return dal.UpdateLode(cusid);
        }

        /// <summary>
        /// 查询lode
        /// </summary>
        public DataTable Getdata(string loginid)
        {
            return dal.Getdata(loginid);
        }

        /// <summary>
        /// 查询ALL
        /// </summary>
        public DataTable GetALLlODE()
        {
            return dal.GetALLlODE();
        }
        /// <summary>
        /// 获取往来单位类型信息
        /// </summary>
        /// <param name="lodeid">一级类别</param>
        /// <param name="bid">二级类别</param>
        /// <param name="eid">三级类别</param>
        /// <param name="EditionType">系统类型 商品是G往来单位是W</param>
        /// <returns></returns>
        public DataTable GetBLodeTable(string lodeid, string bid, string eid, string EditionType)
        {
            // All four strings are forwarded by position. Since they share a type, the compiler
            // cannot catch a caller that passes the category levels in the wrong order.
            return dal.GetBLodeTable(lodeid, bid, eid, EditionType);
        }


        /// <summary>
        /// 判断是否存在记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetifCusByidd(string cusid, string lodeid)
        {
            return dal.GetifCusByidd(cusid, lodeid);
        }

        /// <summary>
        /// 判断是否存在记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetifCus()
        {
            // This parameterless overload of GetifCus returns the rows themselves, whereas
            // GetifCus(string) returns only a bool.
            return dal.GetifCus();
        }
        public bool Exists(int Num)
        {
            return dal.Exists(Num);
        }
        /// <summary>
        /// 查询该lodeid是否存在于往来单位档案中
        /// </summary>
        /// <returns></returns>
        public bool GetCusLodeid(string oldlodeid, string newlodeid, string newetypeid)
        {
            // The three ids are forwarded by position as old lodeid, new lodeid and new etypeid,
            // and the bool is the inner result.
            return dal.GetCusLodeid(oldlodeid, newlodeid, newetypeid);
        }
        public int Add(Model.Belrator_BtypeLode model)
        {
            // Returns the int from the inner Add unchanged; what that number represents is decided
            // there.
            return dal.Add(model);
        }
        public bool Update(Model.Belrator_BtypeLode model)
        {
            return dal.Update(model);
        }




        /// <summary>
        /// 删除往来单位类别，历史记录表
        /// </summary>
        public bool Delete(string Num)
        {
            // The literal true or false returned here always equals what dal.Delete returned, and
            // neither branch does any extra work.
            if (!dal.Delete(Num))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取账套客户下往来单位类别
        /// </summary>
        public DataTable GetCustomer(string ParId, string EditionType)
        {
            return dal.GetCustomer(ParId, EditionType);
        }


        /// <summary>
        /// 零售操作员接收零售账户的往来单位账套
        /// </summary>
        public void UpdateCustomer(string EditionType)
        {
            // This method returns nothing, so callers get no success flag. A failure can only
            // reach them as an exception from the inner call, because nothing here catches it.
            dal.UpdateCustomer(EditionType);
        }
    }
}
