using DBUtility.DBManager;
using Model;
namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 二期接口
    /// </summary>
    class FZNetII995 : DBUtility.WEBEditionName.FZNetII98
    {
    }
}
