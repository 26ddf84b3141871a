/*
 * Returns the DateTime from GetTime on a LanvaTro.NistTime instance unchanged; nothing is cached
 * or converted here.
 */
using System;

namespace WlgjBLL
{
    /// <summary>
    /// NistTime
    /// </summary>
    public partial class NistTime
    {
        private readonly LanvaTro.NistTime dal = new LanvaTro.NistTime();


        public NistTime()
        { }

        /// <summary>
        /// 获取时间
        /// </summary>
        public DateTime GetTime()
        {
            return dal.GetTime();
        }




    }

}
