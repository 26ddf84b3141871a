using DBUtility.DBManager;
using Model;
namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 服装流数据接口 -【T191】接口测试分支
    /// </summary>
    class FZPJ58 : DBUtility.WEBEditionName.FZPJ55
    {

    }
}
