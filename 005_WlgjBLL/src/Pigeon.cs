/*
 * Forwards lookups and updates to one LanvaTro.Pigeon instance and returns each result unchanged.
 * Lookups return DataTables, while Update, deleted and ifdeleted return bools. Several methods
 * take an editionname that is passed through untouched. The four methods in the region take
 * editionname first, followed by vchtype, vchcode, operatorid or etypeid. No state is kept beyond
 * the inner instance.
 */
using System.Data;

namespace WlgjBLL
{
    /// <summary>
    /// Pigeon
    /// </summary>
    public partial class Pigeon
    {
        /// <summary>
        /// Readonly, so every call on one instance of this class reaches the same inner object.
        /// </summary>
        private readonly LanvaTro.Pigeon dal = new LanvaTro.Pigeon();
        public Pigeon()
        { }

        /// <summary>
        /// 获取锁定数据
        /// </summary>
        public DataTable GetBillIfTui(string type, string zt)
        {
            // type and zt are forwarded in that order to the inner GetBillIfTui.
            return dal.GetBillIfTui(type, zt);
        }
        /// <summary>
        /// 购货/商品退货超时 根据类型
        /// </summary>
        public DataTable GetBillPigeonBytype(string type)
        {
            return dal.GetBillPigeonBytype(type);
        }

        /// <summary>
        /// 采购入库/商品退货超时
        /// </summary>
        public DataTable GetBillPigeon()
        {
            return dal.GetBillPigeon();
        }
        /// <summary>
        /// 获取最后一次登录数据根据LoginID
        /// </summary>
        public DataTable GetPigeonLoginId(string loginid)
        {
            return dal.GetPigeonLoginId(loginid);
        }
        /// <summary>
        /// 执行LoginID 更新操作
        /// </summary>
        public bool Update(string loginid, string loginname, string imie)
        {
            // loginid, loginname and imie are forwarded in that order, and the bool is the inner
            // result.
            return dal.Update(loginid, loginname, imie);
        }
        /// <summary>
        /// 获取最后一次公告
        /// </summary>
        public DataTable GetNoticeById()
        {
            return dal.GetNoticeById();
        }

        /// <summary>
        /// 获取最新十条公告
        /// </summary>
        /// <returns></returns>
        public DataTable GetPigeon()
        {
            return dal.GetPigeon();
        }
        /// <summary>
        /// deleted and ifdeleted both take the same nub string but call different inner methods;
        /// neither runs the other here, so calling one does not trigger the other.
        /// </summary>
        public bool deleted(string nub)
        {
            return dal.deleted(nub);
        }
        public bool ifdeleted(string nub)
        {
            return dal.ifdeleted(nub);
        }
        /// <summary>
        /// eid and lid are forwarded as given to their respective inner lookups.
        /// </summary>
        public DataTable GetPigeonByid(string eid)
        {
            return dal.GetPigeonByid(eid);
        }
        public DataTable GetBillPigeonByid(string lid)
        {
            return dal.GetBillPigeonByid(lid);
        }
        /// <summary>
        /// 获取订单超时天数根据编码
        /// </summary>
        /// <param name="editionname"></param>
        /// <returns></returns>
        public DataTable GetOURBillInfo(string editionname)
        {
            return dal.GetOURBillInfo(editionname);
        }
        /// <summary>
        /// 购货/商品退货超时天数根据编码
        /// </summary>
        /// <param name="editionname"></param>
        /// <returns></returns>
        public DataTable GetBillInfo(string editionname)
        {
            return dal.GetBillInfo(editionname);
        }
        /// <summary>
        /// 采购入库/商品退货超时
        /// </summary>
        /// <param name="editionname"></param>
        /// <returns></returns>
        public DataTable GetOrderBillInfo(string editionname)
        {
            return dal.GetOrderBillInfo(editionname);
        }
        #region  获取锁定数据
        /// <summary>
        /// 获取数据锁定（审核状态）
        /// </summary>
        public DataTable GetShenHe(string editionname, string vchtype)
        {
            return dal.GetShenHe(editionname, vchtype);
        }
        /// <summary>
        /// 获取数据锁定（状态）
        /// </summary>
        public DataTable GetBillState(string editionname, string vchcode, string operatorid)
        {
            // The three strings are forwarded in order: editionname, vchcode, operatorid.
            return dal.GetBillState(editionname, vchcode, operatorid);
        }
        /// <summary>
        /// 根据类型得到审核人id
        /// </summary>
        /// <param name="editionname"></param>
        /// <param name="etypeid"></param>
        /// <returns></returns>
        public DataTable GetShenHeName(string editionname, string etypeid)
        {
            return dal.GetShenHeName(editionname, etypeid);
        }

        /// <summary>
        /// 获取制单人ID
        /// </summary>
        public DataTable GetZhiDanrenId(string editionname, string vchcode)
        {
            // editionname and vchcode are forwarded in that order.
            return dal.GetZhiDanrenId(editionname, vchcode);
        }
        #endregion
    }
}
