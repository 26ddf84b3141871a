/*
 * Thin front for the DBUtility.PhoneInterface.Belrator_VirtualData data-access class. Every method
 * except MD5Decrypt forwards its arguments unchanged to the single dal instance and returns its
 * result. MD5Decrypt runs locally and does DES decryption of hex text.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using DBUtility; 
using System.Security.Cryptography;
using System.IO;
namespace BLL.Interface
{
	public class Belrator_VirtualData
	{
        /// <summary>
        /// Created once per object and shared by all forwarding methods.
        /// </summary>
        private readonly DBUtility.PhoneInterface.Belrator_VirtualData dal=new DBUtility.PhoneInterface.Belrator_VirtualData();
        public bool UpdateUser(string DbName, string GUID, string USEPEOPLE, string PHONETYPE, string PHONETEL, string name)
        {
            return dal.UpdateUser(DbName, GUID, USEPEOPLE, PHONETYPE, PHONETEL, name);
        }
        /// <summary>
        /// Despite the name, this is DES-CBC decryption. The input is read as hex, two digits per
        /// byte, so "4A" becomes 74. Integer division ignores an odd final digit.
        /// </summary>
        public string MD5Decrypt(string CDKEY, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = new byte[CDKEY.Length / 2];
            for (int x = 0; x < CDKEY.Length / 2; x++)
            {
                int i = (Convert.ToInt32(CDKEY.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }
            //建立加密对象的密钥和偏移量，此值重要，不能修改
            des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            // The ASCII bytes of sKey serve as both key and IV. DES needs exactly 8 bytes, so any
            // other length makes these setters throw.
            des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            // The decrypted bytes are turned into text with the system's default code page.
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }

        public DataTable GetDataa(string DbName, string name)
        {
            return dal.GetDataa(DbName, name);
        }
        public bool GetRegisterr(string DbName)
        {
            return dal.GetRegisterr(DbName);
        }
        public string Register(string DbName, string ifupdate, string Phonenum, string PhoneType, string PhoneTel, string loginid, string loginname, string UsePeople, string virtualname)
        {
            return dal.Register(DbName, ifupdate, Phonenum, PhoneType, PhoneTel, loginid, loginname, UsePeople, virtualname);
        }
        public DataTable GetisstopUserRegister(string DbName, string imie, string name, string type, string tel, string vname)
        {
            return dal.GetisstopUserRegister(DbName, imie, name, type, tel, vname);
        }
        public string GetPCMACaddress(string name)
        {
            return dal.GetPCMACaddress(name);
        }
        public bool UpdateUserUpID(string DbName, string Guid, string upid, string name)
        {
            return dal.UpdateUserUpID(DbName, Guid, upid, name);
        }
        public bool UpdateOne(string DbName, string imie, string name)
        {
            return dal.UpdateOne(DbName, imie, name);
        }
}

}
