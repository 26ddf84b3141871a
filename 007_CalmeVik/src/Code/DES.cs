/*
 * Encrypts text with DES under a caller-supplied key and decrypts it again. MD5Encrypt turns a
 * string into uppercase hex ciphertext, and MD5Decrypt or Decrypt turn that hex back into the
 * string. In every method the same ASCII key string supplies both the key and the IV, and text
 * bytes come from Encoding.Default, so both sides must use the same key.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Data.OleDb;

namespace CalmeVik.Code
{
    public class DES
    {
        /// <summary>
        /// 生成DES Key
        /// </summary>
        /// <returns></returns>
        public string GenerateKey()
        {
            // Create supplies a provider holding a random 8-byte key, and each key byte becomes
            // one character through ASCII decoding.
            DESCryptoServiceProvider desCrypto = (DESCryptoServiceProvider)System.Security.Cryptography.DES.Create();
            return ASCIIEncoding.ASCII.GetString(desCrypto.Key);
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="CDKEY"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public static string MD5Encrypt(string CDKEY, string sKey)
        {
            DESCryptoServiceProvider desCrypto =
              new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.Default.GetBytes(CDKEY);
            // DES needs exactly 8 key and IV bytes, so a key string whose ASCII form is not 8
            // bytes makes these setters throw CryptographicException.
            desCrypto.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            desCrypto.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            MemoryStream memStream = new MemoryStream();
            CryptoStream crypStream = new CryptoStream(memStream,
              desCrypto.CreateEncryptor(), CryptoStreamMode.Write);
            crypStream.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock adds the default PKCS7 padding, so output is whole 8-byte blocks: a
            // 5-byte input gives 8 bytes, an 8-byte input gives 16, and an empty string gives 8.
            crypStream.FlushFinalBlock();

            StringBuilder sb = new StringBuilder();
            // Each cipher byte becomes two uppercase hex digits, so 16 cipher bytes give a
            // 32-character string, the form both decrypt methods parse.
            foreach (byte b in memStream.ToArray())
            {
                sb.AppendFormat("{0:X2}", b);
            }
            sb.ToString();
            return sb.ToString();
        }

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="CDKEY"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public static string MD5Decrypt(string CDKEY, string sKey)
        {
            DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider();
            // Integer division drops a trailing odd character, so "0A1" yields one byte, and a
            // non-hex pair makes Convert.ToInt32 throw FormatException.
            byte[] inputByteArray = new byte[(CDKEY.Length / 2)];
            for (int x = 0; x < CDKEY.Length / 2; x++)
            {
                int i = (Convert.ToInt32(CDKEY.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }
            desCrypto.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            desCrypto.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            MemoryStream memStream = new MemoryStream();
            CryptoStream crypStream = new CryptoStream(memStream,
              desCrypto.CreateDecryptor(), CryptoStreamMode.Write);
            crypStream.Write(inputByteArray, 0, inputByteArray.Length);
            // Nothing is caught here, so a padding mismatch raises CryptographicException to the
            // caller.
            crypStream.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            return System.Text.Encoding.Default.GetString(memStream.ToArray());
        }
        /// <summary>
        /// Decrypt parses the same hex form as MD5Decrypt, disposes its provider and streams, and
        /// returns the text N/A when writing or the final block raises CryptographicException.
        /// </summary>
        public static string Decrypt(string pToDecrypt, string sKey)
        {
           using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                //Put the input string into the byte array 
                byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
                for (int x = 0; x < pToDecrypt.Length / 2; x++)
                {
                    int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                    inputByteArray[x] = (byte)i;
                }
                // Hex parsing and key assignment sit outside the try, so non-hex input or a bad
                // key length still throws instead of giving N/A.
                des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
                des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);

                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        try
                        {
                            cs.Write(inputByteArray, 0, inputByteArray.Length);
                            cs.FlushFinalBlock();
                            return Encoding.Default.GetString(ms.ToArray());
                        }
                        catch (CryptographicException)
                        {
                            return "N/A";
                        }
                    }
                }
            }
        }
    }
}
