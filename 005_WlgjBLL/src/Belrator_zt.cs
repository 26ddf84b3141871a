/*
 * Business-layer class for account sets and virtual machine records. It forwards every call to a
 * single LanvaTro.Belrator_zt data-access object and returns that object's result unchanged,
 * adding no checks or state of its own.
 */
using System.Data;
using LanvaTro;
namespace WlgjBLL
{
    /// <summary>
    /// 账套业务类
    /// </summary>
    public class Belrator_zt
    {
        /// <summary>
        /// Created along with the object, so each Belrator_zt has its own data-access instance,
        /// shared by all its methods.
        /// </summary>
        private readonly LanvaTro.Belrator_zt dal = new LanvaTro.Belrator_zt();
        #region 判断虚拟机制是否存在
        public bool IfexistVirtual(string virtualname)
        {

            return dal.IfexistVirtual(virtualname);
        }
        #endregion
        #region 查询虚拟机信息
        public DataTable GetAllVirtual(string virtualname)
        {
            return dal.GetAllVirtual(virtualname);
        }
        #endregion

        #region 根据账套查询机器码对应的账套名
        public int GetZT(string virtualname)
        {
            return dal.GetZT(virtualname);
        }
        #endregion

        /// <summary>
        /// 启用账套
        /// </summary>
        /// <param name="SqlDatatBase">数据库名称</param>
        /// <param name="ZTname">账套名</param>
        public bool CreateVirtualTable(string SqlDatatBase, string ZTname, string EditionName)
        {
            // The arguments reach the data layer in the same order: database name, account set
            // name, edition name.
            return dal.CreateVirtualTable(SqlDatatBase, ZTname, EditionName);
        }

        #region 清空Sys_VirtualPC表数据
        public bool DeleteVirtualTable()
        {
            return dal.DeleteVirtualTable();
        }
        #endregion
        #region 删除当前虚拟机所对应的账套
        public bool DelVirtualData(string virtualname)
        {
            return dal.DelVirtualData(virtualname);
        }
        #endregion
        #region 有账套的表
        public DataTable VirtualZt()
        {
            return dal.VirtualZt();
        }
        #endregion
        #region 查询虚拟机信息
        public DataTable GetYunVirtual()
        {
            return dal.GetYunVirtual();
        }
        #endregion
    }
}
