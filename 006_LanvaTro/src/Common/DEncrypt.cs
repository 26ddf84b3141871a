using System;
using System.IO;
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
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            int len = Text.Length / 2;
            byte[] inputByteArray = new byte[len];
            for (int x = 0; x < len; x++)
            {
                inputByteArray[x] = Convert.ToByte(Text.Substring(x * 2, 2), 16);
            }
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sKey));
            }
            string keyText = BitConverter.ToString(hash).Replace("-", "").Substring(0, 8);
            des.Key = Encoding.ASCII.GetBytes(keyText);
            des.IV = Encoding.ASCII.GetBytes(keyText);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            return Encoding.Default.GetString(ms.ToArray());
        }
    }
}
