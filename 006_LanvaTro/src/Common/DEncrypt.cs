using System;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    /// <summary>
    /// DES解密：密钥与向量取 sKey 的MD5(大写十六进制)前8位，密文为十六进制文本。
    /// </summary>
    public class DEncrypt
    {
        /// <summary>
        /// 用sKey解密十六进制密文Text
        /// </summary>
        public static string Decrypt(string Text, string sKey)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sKey));
            }
            // The key text is the first 8 of the 32 uppercase hex digits of the MD5 of sKey. A
            // null sKey throws in GetBytes.
            string keyText = BitConverter.ToString(hash).Replace("-", "").Substring(0, 8);
            return new LanvaTro.Install().MD5Decrypt(Text, keyText);
        }
    }
}
