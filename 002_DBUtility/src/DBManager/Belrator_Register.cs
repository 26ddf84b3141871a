using DBUtility.PhoneInterface;

namespace DBUtility.DBManager.Register
{
    /// <summary>
    /// 注册：硬件识别码所用的本机标识与加密(同 NEWBelrator_Data / NEWBelrator_VirtualData 中的做法)
    /// </summary>
    public class Belrator_Register
    {
        /// <summary>
        /// 本机标识(注册表GUID + 网卡MAC地址)
        /// </summary>
        public string GetPCMACaddress()
        {
            return new NEWBelrator_Data().GetPCMACaddress();
        }

        /// <summary>
        /// 虚拟目录(自定义命名)的本机标识：本机标识 + "," + 命名
        /// </summary>
        public string GetPCMACaddress(string virtualName)
        {
            return GetPCMACaddress() + "," + virtualName;
        }

        /// <summary>
        /// DES对称加密
        /// </summary>
        public string MD5Encrypt(string CDKEY, string sKey)
        {
            return new NEWBelrator_VirtualData().MD5Encrypt(CDKEY, sKey);
        }
    }
}
