/*
 * Takes a virtual directory name and a remark and creates the directory in IIS. It then copies the
 * running application's folder into a sibling 虚拟目录 folder, points the copy's Web.config at its own
 * DB folder, and records the entry through IIS_List. The physical path is derived from the name as
 * it is typed, and the server address comes from PubClass.SqlServer on load. Saving stops at the
 * first failed step, and most failures re-enable the button for a retry. The database row is added
 * last. The form also holds helpers that build a machine identifier from the registry and network
 * adapters, DES-encrypt a string to hex, and make a random hex id.
 */
using System;
using System.Windows.Forms;
using CalmeVik.PubClass;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using Model;
using WltIISManger;
using CalmeVik.PubClass.FileHelp;
using System.Text.RegularExpressions;
using System.Xml;
using WlgjBLL;
using System.Data;

namespace CalmeVik
{
    public partial class Frm_AddVersion : Form
    {
        public bool Isnew = true;
        public Frm_AddVersion()
        {
            InitializeComponent();
        }

        private void Frm_AddVersion_Load(object sender, EventArgs e)
        {
            this.but_save.Enabled = true;
            // Replaces the designer's default address with the shared PubClass.SqlServer value.
            this.txb_serip.Text = CalmeVik.PubClass.PubClass.SqlServer;
        }

        private void txb_virtualname_TextChanged(object sender, EventArgs e)
        {
            // Example: a base directory of C:\App\Bin\ trims to C:\App\Bin, and its parent C:\App
            // is kept. Typing demo then gives C:\App\虚拟目录\demo.
            string bh= System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd(new char[] { '\\' });
            this.txb_patch.Text = bh.Substring(0, bh.LastIndexOf('\\')) +"\\虚拟目录\\" + this.txb_virtualname.Text.ToString().Trim();
        }

        private void but_save_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled while saving to block a second click. Each early return decides whether
                // the button is enabled again.
                this.but_save.Enabled = false;
                Model.IIS_List lx = new Model.IIS_List();
                CalmeVik.PubClass.IIS_List bll = new CalmeVik.PubClass.IIS_List();
                lx.ServerIP = this.txb_serip.Text.ToString().Trim();
                lx.Path = this.txb_patch.Text.ToString().Trim();
                // The stored name is lowercased, but the letter check below tests the box text
                // itself. So a name such as Demo is rejected rather than saved as demo.
                lx.VirtualName = this.txb_virtualname.Text.ToString().ToLower().Trim();
                lx.Remark = this.txb_Remark.Text.ToString().Trim();
                // object1 stores the PubClass SerVer and SerEdition values joined by an
                // underscore.
                lx.object1 = PubClass.PubClass.SerVer + "_" + PubClass.PubClass.SerEdition;
                
                if (lx.VirtualName.Trim().Length == 0)
                {
                    MessageBox.Show("请输入虚拟目录名称！");
                    this.but_save.Enabled = false;
                    this.txb_virtualname.Focus();
                    this.but_save.Enabled = true;
                    return;
                }
                string asn = @"^[a-z]+$";
                if (!Regex.IsMatch(this.txb_virtualname.Text.ToString().Trim(), asn))
                {
                    MessageBox.Show("虚拟目录名称只能为英文字母！");
                    this.but_save.Enabled = true;
                    return;
                }
                // IIS is changed before the duplicate check and the file copy that follow. A later
                // failure therefore leaves the IIS directory in place.
                returnValue returnV = IISManger.createVirtualDirectory(lx.VirtualName,lx.Path);
                if (returnV == returnValue.AppPoolExist)
                {
                    MessageBox.Show("应用程序池已存在！");
                    this.but_save.Enabled = true;
                    return;
                }
                // Any other result but success is a pool or directory IIS could not create (an existing
                // directory is taken over by IISManger, so only the pool is reported as existing).
                else if (returnV != returnValue.执行成功)
                {
                    MessageBox.Show("创建虚拟目录失败！" + returnV);
                    this.but_save.Enabled = true;
                    return;
                }
                else
                {
                    // A false result from IfexistVirtual means the name is already taken. Clearing
                    // the box also resets the path through TextChanged, and the save button is
                    // left disabled.
                    if (!new Belrator_zt().IfexistVirtual(this.txb_virtualname.Text.ToString()))
                    {
                        MessageBox.Show("虚拟目录已存在，请重新创建!");
                        this.but_save.Enabled = true;
                        this.txb_virtualname.Text = "";
                       this.but_save.Enabled = false;
                        return;
                    }
                    // The target folder is created first, then the whole application folder is
                    // copied into it. SetWebConfig then edits the Web.config in that copy.
                    FileDirectoryUtility.CreateDirectory(lx.Path);                   
                    FileDirectoryUtility.CopyFiles(AppDomain.CurrentDomain.BaseDirectory, lx.Path, true, true);
                    if (!SetWebConfig(lx.Path))
                    {
                        this.but_save.Enabled = true;
                        return;
                    }

                    // The IIS_List row is written only after the IIS call, the file copy and the
                    // config edit have all succeeded.
                    bll.Add(lx);
                }
                
                
            }
            catch (Exception ex)
            {
                // Unlike the validation paths, an exception leaves the save button disabled.
                MessageBox.Show("保存失败,请检查！错误信息：" + ex.ToString());
                this.but_save.Enabled = false;
                return;
            }
            // On success the dialog closes. The list form reloads its grid once ShowDialog
            // returns.
            MessageBox.Show("保存成功!");
            this.but_save.Enabled = false;
            this.Close();
        }
        /// <summary>
        /// Builds the result in order: the registry GUID text, then the adapter addresses, then a
        /// comma and the name as passed. For example, GUID abc, one qualifying adapter 001122334455
        /// and the name demo give abc001122334455,demo.
        /// </summary>
        public string GetPCMACaddress(string virtualname)//获取MAC地址
        {
            string strResult = "";
            string mac = "";
            string mc = "";
            
            mc = virtualname;
            try
            {
                if (virtualname == "")
                {
                    virtualname = "WID";
                }
                // An empty name uses the WID subkey, but the text after the comma stays empty
                // because mc kept the original argument. CreateSubKey opens the key, or creates it
                // when it is missing.
                RegistryKey reg = Registry.CurrentUser.CreateSubKey("Software\\WGUID\\" + virtualname);
                if (reg != null)
                {
                    object regValue = reg.GetValue("GUID");
                    if (regValue == null)
                    {
                        mac = mac + "";
                    }
                    else if (regValue.ToString() != "")
                    {
                        mac = mac + regValue.ToString();
                    }
                }

                string baseKey = @"SYSTEM\CurrentControlSet\Control\Network\{4D36E972-E325-11CE-BFC1-08002BE10318}\";
                string addr = string.Empty;

                // An adapter or registry error ends the scan, keeping the addresses collected so
                // far.
                try
                {
                    // An adapter contributes only if it is Ethernet or Wi-Fi, has a physical
                    // address, and its registry Connection key has a PnpInstanceID longer than
                    // three characters that contains PCI. The addresses are concatenated with no
                    // separators.
                    foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if ((adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet) ||
                            (adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211))
                        {
                            if (adapter.GetPhysicalAddress().ToString().Length != 0)
                            {
                                string fseDevicePath = baseKey + adapter.Id + @"\Connection";
                                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(fseDevicePath, false);
                                if (regkey != null)
                                {
                                    string seDevice = regkey.GetValue("PnpInstanceID", "").ToString();
                                    int nMediaSubType = Convert.ToInt32(regkey.GetValue("MediaSubType", 0));

                                    if (seDevice.Length > 3 && seDevice.IndexOf("PCI") >= 0)
                                    {
                                        addr += (adapter.GetPhysicalAddress().ToString());
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    
                }

                mac += addr.Replace(":", "");
                mac = mac + "," + mc;
            }
            catch
            {
            }

            return mac;
        }
        /// <summary>
        /// Encrypts with DES, using the ASCII bytes of sKey as both key and IV, so sKey must be 8
        /// ASCII characters. The input is encoded with the system default encoding. PKCS7 padding
        /// rounds it up to 8-byte blocks, so a 5-byte input yields 8 bytes, or 16 uppercase hex
        /// characters.
        /// </summary>
        public string MD5Encrypt(string CDKEY, string sKey)//加密
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = System.Text.Encoding.Default.GetBytes(CDKEY);
            des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            System.Text.StringBuilder mstr = new System.Text.StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                mstr.AppendFormat("{0:X2}", b);
            }
            return mstr.ToString();
        }
        /// <summary>
        /// Multiplies (byte + 1) over the 16 GUID bytes, each factor between 1 and 256, in a long
        /// that wraps on overflow in the default unchecked context. It then subtracts the current
        /// tick count and formats the result as lowercase hex. A negative difference prints as the
        /// 16 hex digits of its two's complement.
        /// </summary>
        private string GenerateId()
        {
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
                i *= ((int)b + 1);
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }

        public bool SetWebConfig(string path)
        {
            // Example: for the path C:\App\虚拟目录\demo, the file edited is
            // C:\App\虚拟目录\demo\Web.config and the new value is Data Source=C:\App\虚拟目录\demo\DB\.
            string url = path + "\\Web.config";
            string conn = "Data Source=" + path + "\\DB\\";//SqliteFileData
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver set, loading does not fetch external DTDs or entities.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(url);
            }
            catch (Exception)
            {
                MessageBox.Show("配置文件写入失败,请稍后再试！");
                return false;
            }
            // The XPath is relative to the root element, so it matches appSettings/add elements
            // directly under it. Attributes are read by position: the first is taken as the key
            // and the second as the value. An element with fewer than two attributes throws here,
            // outside both try blocks.
            foreach (System.Xml.XmlElement element in xmlDoc.DocumentElement.SelectNodes("appSettings/add"))
            {
                System.Xml.XmlAttributeCollection collection = element.Attributes;
                if (collection[0].Value == "SqliteFileData" && collection[1].Value != conn)
                {
                    collection[1].Value = conn;
                }
            }
            try
            {
                // A load failure and a save failure both show the same message and return false.
                // The caller then stops before adding the database row.
                xmlDoc.Save(url);
                return true;
            }
            catch (Exception)
            {
                MessageBox.Show("配置文件写入失败,请稍后再试！");
                return false;
            }
        }

        private void but_exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
