
/*
 * Derives from FZPJ58 and adds nothing; all behavior is inherited unchanged.
 */
namespace DBUtility.PhoneInterface
{
    class FZPJ59 : FZPJ58
    {
    }
}
