using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace ClassLibraryMD
{
    /// <summary>
    /// RSA 解密注册服务器返回的授权信息（Base64）。私钥取自配置 RSAPrivateKey（RSA 的 XML 格式）；
    /// 没有私钥时解密失败。
    /// </summary>
    public class RSAHelper
    {
        public static string DecryptString(string source)
        {
            string privateKey = ConfigurationManager.AppSettings["RSAPrivateKey"];
            if (string.IsNullOrEmpty(privateKey))
            {
                throw new CryptographicException("no RSAPrivateKey in appSettings");
            }
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(privateKey);
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(source), false));
            }
        }
    }
}
