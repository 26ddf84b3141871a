/*
 * Reads machine details through WMI queries in System.Management: CPU name, BIOS serial, disk
 * model, baseboard serial, OS caption and version, and total physical memory. The methods share no
 * state and can be called in any order. GetCpuName, GetDiskID and GetPhisicalMemory catch errors
 * and return "" or 0. GetMemorySN, GetMotherBoardSN and GetOSInformation let WMI exceptions reach
 * the caller.
 */
using System;
using System.Linq;
using System.Management;

namespace LanvaTro.登录
{
    /// <summary>
    /// 获取本机硬件信息。
    /// </summary>
    internal class HardWarInfo
    {
        /// <summary>
        /// 构造函数。本类仅供内部调用
        /// </summary>
        internal HardWarInfo()
        {
        }

        /// <summary>
        /// 取得CPU的名称
        /// </summary>
        /// <returns>CPU名称</returns>
        internal string GetCpuName()
        {
            string scpuName = "";
            string mac = "";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Processor");

                ManagementObjectCollection coll = searcher.Get();
                // With several processors the loop keeps overwriting scpuName, so the last Name
                // wins. mac stays empty, so the result is just that name.
                foreach (ManagementObject obj in coll)
                {

                    scpuName = obj["Name"].ToString();
                }

            }
            catch
            {
                scpuName = "";
            }
            return mac + scpuName;
        }

        /// <summary>
        /// 取BIOS序列号
        /// </summary>
        /// <returns>BIOS序列号</returns>
        internal string GetMemorySN()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Bios");

            ManagementObjectCollection coll = searcher.Get();
            foreach (ManagementObject obj in coll)
            {

                // Returns the serial of the first BIOS instance, and no instance gives "".
                return obj["SerialNumber"].ToString();
            }
            return "";
        }

        /// <summary>
        /// 获取硬盘ID
        /// </summary>
        /// <returns>硬盘ID</returns>
        internal string GetDiskID()
        {
            string scpuName = "";
            try
            {
                ManagementClass cimobject1 = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection moc1 = cimobject1.GetInstances();
                // Returns the Model property of the last drive enumerated, or "" on any error.
                foreach (ManagementObject mo in moc1)
                {
                    scpuName = (string)mo.Properties["Model"].Value;
                }
            }
            catch
            {
                scpuName = "";
            }
            return scpuName;
        }

        /// <summary>
        /// 取主板序列号
        /// </summary>
        /// <returns>主板序列号</returns>
        internal string GetMotherBoardSN()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_BaseBoard");

            ManagementObjectCollection coll = searcher.Get();
            foreach (ManagementObject obj in coll)
            {

                // Returns the first baseboard's serial, and no instance gives "".
                return obj["SerialNumber"].ToString();
            }
            return "";
        }

        /// <summary>
        /// 获取操作系统的信息
        /// </summary>
        /// <returns>操作系统信息</returns>
        internal string GetOSInformation()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem");

            ManagementObjectCollection coll = searcher.Get();
            foreach (ManagementObject info in coll)
            {
                // Caption and Version are joined with no separator, then a space comes before
                // OSArchitecture. Caption "C", Version "V" and architecture "A" give "CV A".
                return info["Caption"].ToString() + info["Version"].ToString() + " " + info["OSArchitecture"].ToString();
            }
            return "";
        }

        /// <summary>
        /// 获取物理内存大小。单位为：字节
        /// </summary>
        /// <returns>物理内存大小</returns>
        internal double GetPhisicalMemory()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_ComputerSystem");
                ManagementObjectCollection moc = searcher.Get();
                foreach (ManagementObject mo in moc)
                {
                    // Returns the first instance's TotalPhysicalMemory in bytes, and a double
                    // holds whole numbers exactly up to 2^53.
                    double phisicalMemory = Convert.ToDouble(mo.Properties["TotalPhysicalMemory"].Value);
                    return phisicalMemory;
                }
                return 0;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
}
