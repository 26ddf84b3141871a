/*
 * Adds no members; behavior comes from FZSIIV87, which derives from FZSIIV30.
 */
using DBUtility.DBManager;
using Model;
namespace DBUtility.WEBEditionName
{
    class FZSIIV88 : DBUtility.WEBEditionName.FZSIIV87
    {

    }
}
