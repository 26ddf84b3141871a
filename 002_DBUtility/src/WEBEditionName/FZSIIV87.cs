using DBUtility.DBManager;
using Model;


namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 服饰流数据接口 -【T191】接口测试分支
    /// </summary>
    class FZSIIV87 : DBUtility.WEBEditionName.FZSIIV30
    {

    }
}
