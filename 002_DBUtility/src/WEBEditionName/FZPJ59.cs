using DBUtility.DBManager;
using Model;
namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 服装(包含购物津贴)流数据接口 -【T191】T131原分支升级V30
    /// </summary>
    class FZPJ59 : DBUtility.WEBEditionName.FZPJ58
    {

    }
}
