/*
 * Adds no members and inherits everything from FZSIIV88 unchanged.
 */
using DBUtility.DBManager;
using Model;
namespace DBUtility.WEBEditionName
{
    class FZSIIV89 : DBUtility.WEBEditionName.FZSIIV88
    {

    }
}
