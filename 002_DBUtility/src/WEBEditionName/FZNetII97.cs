/*
 * Adds no members; every behavior is inherited from FZNetII64 unchanged.
 */
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    class FZNetII97 : DBUtility.WEBEditionName.FZNetII64
    {

    }
}
