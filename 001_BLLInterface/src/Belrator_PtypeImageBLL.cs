using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 商品图片
    /// </summary>
    public class Belrator_PtypeImageBLL
    {
        /// <summary>
        /// 获取商品的第 CountNub 张图片(同 UpdateRalmevelDatabase.GetPTypeImage)
        /// </summary>
        public DataTable GetPtypeImages(string DbName, string EditionName, string CountNub, string PTypeID_)
        {
            return new UpdateRalmevelDatabase().GetPTypeImage(DbName, EditionName, PTypeID_, CountNub);
        }
    }
}
