using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ClassLibraryMD
{
    /// <summary>
    /// RSA解密注册服务器发回的注册信息("ZCMD:"后面的部分，Base64)。
    /// 私钥(RSA的XML格式)取自配置 appSettings 的 RSAPrivateKey；没有配置私钥时解密失败(抛出CryptographicException)。
    /// </summary>
    public class RSAHelper
    {
        /// <summary>
        /// 私钥在appSettings里的键名
        /// </summary>
        public const string PrivateKeySetting = "RSAPrivateKey";

        /// <summary>
        /// 解密Base64密文，返回明文；密文为空返回""
        /// </summary>
        public static string DecryptString(string source)
        {
            // A null source is read as empty text. Text that is not Base64 throws FormatException
            // before the key is looked up.
            byte[] data = Convert.FromBase64String(source ?? "");
            // Empty input returns "" without needing a configured key.
            if (data.Length == 0)
            {
                return "";
            }
            string privateKey = ConfigurationManager.AppSettings[PrivateKeySetting];
            if (string.IsNullOrEmpty(privateKey))
            {
                throw new CryptographicException("no RSA private key in appSettings '" + PrivateKeySetting + "'");
            }
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(privateKey);
                // Every ciphertext block is one key length long, for example 128 bytes for a
                // 1024-bit key.
                int blockSize = rsa.KeySize / 8;
                using (MemoryStream plain = new MemoryStream())
                {
                    for (int i = 0; i < data.Length; i += blockSize)
                    {
                        byte[] block = new byte[Math.Min(blockSize, data.Length - i)];
                        Buffer.BlockCopy(data, i, block, 0, block.Length);
                        // false selects PKCS#1 v1.5 padding rather than OAEP. A wrong key throws
                        // CryptographicException.
                        byte[] part = rsa.Decrypt(block, false);
                        plain.Write(part, 0, part.Length);
                    }
                    // Decoding after all blocks are joined keeps a UTF-8 character that spans two
                    // blocks intact.
                    return Encoding.UTF8.GetString(plain.ToArray());
                }
            }
        }
    }
}
