/*
 * Adds no members of its own and reuses all of FZNetII97's behavior.
 */
namespace DBUtility.WEBEditionName
{
    class FZNetII98 : DBUtility.WEBEditionName.FZNetII97
    {

    }
}
