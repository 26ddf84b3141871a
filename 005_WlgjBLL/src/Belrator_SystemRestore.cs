/*
 * Exposes two restore entry points, each forwarding to a LanvaTro.Belrator_SystemRestore instance
 * and returning its bool.
 */
namespace WlgjBLL
{
    //Belrator_SystemRestore
    /// <summary>
    /// 还原系统系统所有账套数据
    /// </summary>
    public partial class Belrator_SystemRestore
    {
        private readonly LanvaTro.Belrator_SystemRestore dal = new LanvaTro.Belrator_SystemRestore();
        public Belrator_SystemRestore()
        { }

        /// <summary>
        /// 还原标准版注册表
        /// </summary>
        public bool wlgjSystemRestore()
        {
            return dal.renrevexSystemRestore();
        }

        /// <summary>
        /// Differs from wlgjSystemRestore by case and by the RestoreAll flag it forwards.
        /// </summary>
        public bool WlgjSystemRestore(bool RestoreAll)
        {
            return dal.RenrevexSystemRestore(RestoreAll);
        }
    }
}
