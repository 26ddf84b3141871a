namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// FZNetII96 版本：与 FZNetII90 相同（FZNetII97 在此基础上修改）
    /// </summary>
    class FZNetII96 : FZNetII90
    {
    }
}
