namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// FZPJ55 版本：与 FZSIIV30 相同（FZPJ58 在此基础上修改）
    /// </summary>
    class FZPJ55 : FZSIIV30
    {
    }
}
