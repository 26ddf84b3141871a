using System.Diagnostics;
using System.Text.RegularExpressions;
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
        /// 虚拟目录(自定义命名)的本机标识：getmac 中"本地连接"的MAC地址 + "," + 命名（同注册页面与服务器工具）；无命名时为本机标识
        /// </summary>
        public string GetPCMACaddress(string virtualName)
        {
            // A null or empty name falls back to the plain machine identifier.
            if (string.IsNullOrEmpty(virtualName))
            {
                return GetPCMACaddress();
            }
            string p_ComputerKey = "";
            Process p = new Process();
            p.StartInfo = new ProcessStartInfo("getmac", "/v");
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.RedirectStandardOutput = true;
            p.Start();
            foreach (string line in Regex.Split(p.StandardOutput.ReadToEnd().ToLower(), "\r\n"))
            {
                // The output is lowercased and split on "\r\n" before matching. Each matching line
                // adds its MAC without dashes. If no line matches, the result is just "," plus the
                // name.
                if (line.Contains("本地连接"))
                {
                    p_ComputerKey += Regex.Match(line, @"\w+\-\w+\-\w+\-\w+\-\w+\-\w\w").Value.Replace("-", "");
                }
            }
            return p_ComputerKey + "," + virtualName;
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
