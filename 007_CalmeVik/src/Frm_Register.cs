/*
 * A WinForms dialog that collects customer details for a chosen virtual directory, sends them to a
 * registration web service, and later activates the registration from the service's reply. On load
 * it fills the virtual-directory, payment and registration-type combo boxes. Choosing a directory
 * reads the stored registration through Belrator_Data and refills the fields and the status label.
 * The submit button sends the details to RegMessSixTwoData and saves them locally while the reply
 * is pending. The activate button sends the stored submission to GetActivateRegInfo and, on a ZCMD
 * reply, checks the returned hardware code against this machine before saving the result; both
 * buttons work on the directory held in PubClass.PubClass.Virtuallnamee.
 */
using System;
using System.Data;
using System.Xml;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using ClassLibraryMD;
using Push.Xg;
using System.Windows.Forms;
using CalmeVik.PubClass;
using System.IO;
using WlgjBLL;
using CalmeVik.Code;
using System.Text.RegularExpressions;
namespace CalmeVik
{
    public class Frm_Register : Form
    {
        #region 关闭标志
        /// <summary>
        /// true 关闭
        ///false 不关闭
        /// </summary>
        public bool regifclose = false;
        /// <summary>
        /// Both button handlers set this to true before any input check, and nothing in this class
        /// sets it back, so it only tells a caller that one of the two buttons was pressed.
        /// </summary>
        public bool isuccess = false;
        #endregion


        #region 窗体加载
        /// <summary>
        /// Marshals a call onto the UI thread through the SetPos delegate when called from another
        /// thread; on the UI thread it returns without doing anything.
        /// </summary>
        private void SetTextMessage(int ipos)
        {
            if (this.InvokeRequired)
            {
                SetPos pos = new SetPos(SetTextMessage);
                this.Invoke(pos, new Object[] { ipos });
            }
            else
            {

            }
        }
        /// <summary>
        /// Province and city tree loaded once in the constructor; com_sheng_SelectedIndexChanged
        /// queries it again on every province change.
        /// </summary>
        XmlDocument doc = new XmlDocument();

        /// <summary>
        /// Loads 省市区.xml through a relative path and lists the name of each child element of the
        /// ProvinceCity root as a province. InitializeComponent has already wired
        /// com_sheng_SelectedIndexChanged, so selecting index 0 also fills the city list. A file
        /// with no province elements makes the SelectedIndex assignment throw.
        /// </summary>
        public Frm_Register()
        {
            InitializeComponent();

            doc.Load("省市区.xml");
            foreach (XmlNode node in doc.SelectSingleNode("/ProvinceCity").ChildNodes)
            {
                com_sheng.Items.Add(node.Name);    
            }
            com_sheng.SelectedIndex = 0; 

        }

        //获取注册方式
        public void Getcomdtype(String showid)
        {
            // Codes "00" and "11" get one row pairing 增加 with 0001000001. Any other code,
            // including the empty shoqtype left by the default constructor, gets three rows: 增加,
            // 续费 and 调整. Each call binds a new table, which replaces the earlier items and selects
            // the first row.
            if (showid == "00")
            {
                DataTable dt1 = new DataTable();
           
                dt1.Columns.Add("name");
                dt1.Columns.Add("value");
              
                DataRow dr1 = dt1.NewRow();
                dr1[0] = "增加";
                dr1[1] = "0001000001";
                dt1.Rows.Add(dr1);
                com_dtype.DataSource = dt1;
                com_dtype.DisplayMember = "name";
                com_dtype.ValueMember = "value";
                com_dtype.SelectedIndex = 0; 

            }
            else if (showid == "11")
            {
                DataTable dt1 = new DataTable();

                dt1.Columns.Add("name");
                dt1.Columns.Add("value");

                DataRow dr1 = dt1.NewRow();
                dr1[0] = "增加";
                dr1[1] = "0001000001";
                dt1.Rows.Add(dr1);
                com_dtype.DataSource = dt1;
                com_dtype.DisplayMember = "name";
                com_dtype.ValueMember = "value";
                com_dtype.SelectedIndex = 0; 
            }
            else
            {
                DataTable dt = new DataTable();

                dt.Columns.Add("name");
                dt.Columns.Add("value");

                DataRow dr = dt.NewRow();
                dr[0] = "增加";
                dr[1] = "0001000001";
                dt.Rows.Add(dr);
                //-----------------可以增加----------------
                DataRow dr1 = dt.NewRow();
                dr1[0] = "续费";
                dr1[1] = "0001000002";
                dt.Rows.Add(dr1);
                //--------------------------------

                DataRow dr2 = dt.NewRow();
                dr2[0] = "调整";
                dr2[1] = "0001000003";
                dt.Rows.Add(dr2); 

                com_dtype.DataSource = dt;
                com_dtype.DisplayMember = "name";
                com_dtype.ValueMember = "value";
                com_dtype.SelectedIndex = 0; 
 
 
            }

      

        }

        //获取虚拟目录
        public string virtulnamee = "";
        /// <summary>
        /// Caller-supplied code compared against "1", "999", "100" and "888" to choose label text,
        /// button state and when the form closes. Frm_Register_Load also passes it to Getcomdtype.
        /// </summary>
        public string shoqtype = "";
        /// <summary>
        /// Same set-up as the default constructor, and it also keeps the caller's type code and
        /// directory name. Frm_Register_Load later rebinds com_virtualname and selects its first
        /// row when rows exist, so the Text set here does not survive that rebinding.
        /// </summary>
        public Frm_Register(string type, string name)
        {
            InitializeComponent();

            doc.Load("省市区.xml");
            foreach (XmlNode node in doc.SelectSingleNode("/ProvinceCity").ChildNodes)
            {
                com_sheng.Items.Add(node.Name);
            }
            com_sheng.SelectedIndex = 0;
            shoqtype = type;
            virtulnamee = name;
            com_virtualname.Text = name;

        }

        /// <summary>
        /// Single data-access object for every local registration query and update in this form;
        /// only the FAL branch of the submit button creates a separate instance for Updatep.
        /// </summary>
        Belrator_Data dal = new Belrator_Data();

        /// <summary>
        /// Set by com_virtualname_SelectedIndexChanged when rbt_fz is checked. Both button handlers
        /// declare a local of the same name and do not read this field.
        /// </summary>
        string GJPTypeBanBen = "";//gjp banben

        /// <summary>
        /// GetVirtual runs first, and selecting its first row runs
        /// com_virtualname_SelectedIndexChanged while com_payfor is still unbound. PayMoney and
        /// Getcomdtype(shoqtype) then rebind both lists, so the type list chosen inside that
        /// handler is replaced here.
        /// </summary>
        private void Frm_Register_Load(object sender, EventArgs e)
        {

            GetVirtual();

            PayMoney();
            Getcomdtype(shoqtype);
        }

        //获取虚拟目录的方法
        public void GetVirtual()
        {
            // Binds the directory list only when GetAllVirtual returns rows; with an empty table
            // the combo keeps whatever it already held.
            DataTable dt = dal.GetAllVirtual();
            if (dt.Rows.Count > 0)
            {
                com_virtualname.DataSource = dt;
                com_virtualname.DisplayMember = "Virtual";
                com_virtualname.SelectedIndex = 0;
            }
        }

        //具体定义要买断还是用年费
        public void PayMoney()
        {
            // Builds the payment list, with 年费 paired with 0000200006 first and selected, and 买断
            // paired with 0000200005. The buttons send SelectedValue, and the directory handler
            // tests the stored type against 0000200005 to decide which text to show.
            DataTable dt = new DataTable();
           
            dt.Columns.Add("name");
            dt.Columns.Add("value");

            DataRow dr = dt.NewRow();
            dr[0] = "年费";
            dr[1] = "0000200006";
            dt.Rows.Add(dr);

            DataRow dr1 = dt.NewRow();
            dr1[0] = "买断";
            dr1[1] = "0000200005";
            dt.Rows.Add(dr1);
            com_payfor.DataSource = dt;
            com_payfor.DisplayMember = "name";
            com_payfor.ValueMember = "value";
            com_payfor.SelectedIndex = 0; 
        }

        /// <summary>
        /// Matches one or more digits over the whole string: "12" gives true, while "" and "1a"
        /// give false. In .NET, \d also accepts other Unicode decimal digits.
        /// </summary>
        private static bool IsNumeric(string str)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^[0-9]\\d*$");
            return reg.IsMatch(str);
        }


        public string GetDate(string  url) {
            try
            {
                string Url = "http://" + url + "/MD5Decrypt.asmx";
                Dictionary<string, object> dics = new Dictionary<string, object>();
                XmlNodeList nodelist = Wlgj.DBUtility.LineWay.QuerySoapWebService(Url, "GetDatetime", dics).DocumentElement.ChildNodes;
                string abc = string.Empty;
                foreach (XmlNode xn in nodelist)
                {
                    abc += xn.InnerText;
                }
                 return abc;
            }
            catch
            {
                return "false";
            }
        
        }

        /// <summary>
        /// Tries a fixed host first and then LanvaTro.Install.RegisterServerIP. It returns the
        /// first host whose GetDate result is neither "false" nor empty, so callers can put the
        /// return value straight into a URL. It returns "false" when neither host answers.
        /// </summary>
        public string  isping() {
            try
            {
                string aa = GetDate("reg.license.example");
                if (aa == "false" || aa == "")
                {
                    string bb = GetDate(LanvaTro.Install.RegisterServerIP);
                    if (bb == "false" || bb == "")
                    {
                        return "false";
                    }
                    else
                    {
                        return LanvaTro.Install.RegisterServerIP;
                    }
                  
                }
                else {
                    return "reg.license.example";
                }
            }
           catch
           {
               return "false";
           }
        
        }
        #endregion

    

        #region 编辑事件
        /// <summary>
        /// 省份改变事件
        /// </summary>
        private void com_sheng_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the cities before refilling them; when the province has no City elements the
            // list stays empty and nothing is selected.
            com_shi.Items.Clear();
            // The selected province text is used as an element name in the XPath, so it must be a
            // valid XML name, as it is when it came from the node names loaded in the constructor.
            string filePath = string.Format("/ProvinceCity/{0}/City", com_sheng.SelectedItem.ToString());           
            foreach (XmlNode node in doc.SelectNodes(filePath))
            {
                // A City element without a Name attribute makes this line throw.
                com_shi.Items.Add(node.Attributes["Name"].Value);
            }     
            if (com_shi.Items.Count > 0)
            {
                com_shi.SelectedIndex = 0;
            }

        }

        #endregion

        #region 点击取消
        /// <summary>
        /// 取消按钮的点击事件，里面写点击取消的代码
        /// </summary>
        private void brn_cancel_Click(object sender, EventArgs e)
        {
            // Closes without touching regifclose or isuccess, so a caller sees only what the
            // buttons may already have set.
            this.Close();
        }
        #endregion
   
        #region 产生全球唯一序列号
        /// <summary>
        /// Multiplies (byte + 1) over the 16 bytes of a new GUID, then subtracts the current tick
        /// count and formats the result as lowercase hexadecimal. For example, bytes 1 and 2 alone
        /// would give a product of 2 × 3 = 6. With 16 factors the product usually leaves the long
        /// range; in C#'s default unchecked context it wraps, and a negative result prints as 16
        /// hex digits.
        /// </summary>
        private string GenerateId()
        {
            long i = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                i *= ((int)b + 1);
            }
            return string.Format("{0:x}", i - DateTime.Now.Ticks);
        }
        #endregion

        /// <summary>
        /// Reads CDKEY as pairs of hex digits, so "0A1B" gives bytes 0x0A and 0x1B, and a trailing
        /// odd character is ignored. It decrypts those bytes with DES using the ASCII bytes of sKey
        /// as both key and IV, so sKey must be 8 ASCII characters. The plaintext is decoded with
        /// the system default encoding. A non-hex pair or bad padding throws.
        /// </summary>
        public string MD5Decrypt(string CDKEY, String sKey)
        {
            System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
            Byte[] inputByteArray = new byte[CDKEY.Length / 2];
            for (int i = 0; i < (CDKEY.Length / 2); i++)
            {
                int j = (Convert.ToInt32(CDKEY.Substring(i * 2, 2), 16));
                inputByteArray[i] = (byte)j;
            }
            des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }

        #region 激活
        /// <summary>
        /// Activation sends the submission already stored for the current directory rather than
        /// building a new one, so the directory needs a row from GetRegisterID. A ZCMD reply
        /// carries encrypted fields that are checked against this machine before the local
        /// registration is updated.
        /// </summary>
        private void btn_jihuo_Click(object sender, EventArgs e)
        {
            isuccess = true;
            try
            {
                // Requires a leading 1, then one or more characters from the bracket set (the
                // commas in it are matched literally), then nine digits. There is no end anchor,
                // so "13800138000" passes and so does anything longer that starts that way. A
                // failed match clears the box and returns.
                if (!Regex.Match(txt_tel.Text.ToString().Trim(), @"^[1]+[1,2,3,4,5,6,7,8,9]+\d{9}").Success)
                {
                    MessageBox.Show("请输入正确的手机号码!");
                    txt_tel.Text = string.Empty;
                    txt_tel.Focus();
                    return;
                }
                if (txt_tel.Text.ToString().Trim() == "")
                {
                    MessageBox.Show("请输正确的入手机号！");
                    return;
                }
                if (txt_companyname.Text.ToString().Trim() == "")
                {
                    MessageBox.Show("请输入正确的公司名称！");
                    return;
                }
                if (txt_code.Text.ToString().Trim() == "")
                {
                    MessageBox.Show("请输入正确的代理商编号！");
                    return;
                }

                if (txt_usercount.Text.ToString().Trim() == "")
                {
                    MessageBox.Show("请输入正确的用户数！");
                    return;
                }
                // Probes the servers once here; the URL below calls isping again, so the servers
                // are probed twice and the second call picks the host used for the request.
                if (isping() =="false")
                {
                    MessageBox.Show("服务器地址无法打开，请确认！");
                    return;
                }
                String registerCode = "";
                string GJPTypeBanBen = "";

                String url = "http://" + isping() + "/MD5Decrypt.asmx";
                String Btypeid = txt_code.Text.ToString().Trim();
                String Compary = txt_companyname.Text.ToString().Trim();
                String SelectHome = com_sheng.Text.ToString().Trim();
                String SelectShi = com_shi.Text.ToString().Trim();
                String Person = txt_person.Text.ToString().Trim();
                String Tel = txt_tel.Text.ToString().Trim();
                // Reads by PubClass.PubClass.Virtuallnamee, which
                // com_virtualname_SelectedIndexChanged or the submit button set, not by the
                // combo's current text.
                DataTable dts = dal.GetRegisterID(PubClass.PubClass.Virtuallnamee);
                String UserCount = txt_usercount.Text.ToString().Trim();
                string paytype = com_payfor.SelectedValue.ToString().Trim();

              

                // rbt_fz is the only edition choice, so the check below stops activation unless it
                // is checked.
                if (rbt_fz.Checked)
                {
                    GJPTypeBanBen = "HYFZ";
                }
             

                if (GJPTypeBanBen.Trim ()=="")
                {
                    MessageBox.Show("管家婆版本为空，请选择！");
                    return;
                }

                String ID = "";
                try
                {
                    if (dts.Rows.Count > 0)
                    {
                        
                        // Column 0 is the submission ID sent as Subnumber, and column 1 is the
                        // registration type sent as RegType. The local record is then refreshed
                        // with the form's current values.
                        ID = dts.Rows[0][0].ToString();
                        registerCode = dts.Rows[0][1].ToString();
                       string typed = "";
                        string typey = "";
                        if (com_dtype.SelectedValue != null)
                        {
                            typed = com_dtype.SelectedValue.ToString();
                        }
                        if (com_payfor.SelectedValue != null)
                        {
                            typey = com_payfor.SelectedValue.ToString();
                        }
                         
                        dal.UpdateGetRegisterID(Btypeid, Compary, SelectHome, SelectShi, typed, Person, Tel, UserCount, typey, GJPTypeBanBen, ID, PubClass.PubClass.Virtuallnamee);
                         
                    }
                    else
                    {
                        MessageBox.Show("请先提交注册信息,在点击激活！");
                        return;
                    }

                }
                catch (Exception exss)
                {
                    // ID is assigned before the update call, so a failing update is only reported
                    // and activation carries on to the ID check.
                    MessageBox.Show("1"+exss.Message);
                }

             // Stops here when the stored row has an empty ID.
             if (ID.ToString().Trim() =="")
                {
                    MessageBox.Show("提交码为空，激活失败！");
                    return;
                }

             Install ils = new Install();

             // Builds the machine code from the fixed prefix and the address that
             // Install.GetPCMACaddress returns for this directory; a ZCMD reply must later decrypt
             // back to exactly this string.
             string Registcode = "WLTGY" + ils.GetPCMACaddress(PubClass.PubClass.Virtuallnamee);

                String[] strArray = null;



                try
                {
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    // The machine code is sent encrypted with DES.MD5Encrypt under a fixed key,
                    // and the same key is passed to MD5Decrypt when the reply is checked.
                    dictionary.Add("Registcode", DES.MD5Encrypt(Registcode.ToString().Trim(), "8BYTEKEY"));
                    dictionary.Add("Btypeid", Btypeid);
                    dictionary.Add("Compary", Compary);
                    dictionary.Add("Area", SelectHome + "-" + SelectShi);
                    dictionary.Add("Version", PubClass.PubClass.SerVer);
                    dictionary.Add("Skey", "YOUR_SKEY");
                    dictionary.Add("Purchase", paytype);
                    dictionary.Add("Mobile", Tel);
                    dictionary.Add("Person", Person);
                    dictionary.Add("Subnumber", ID);
                    dictionary.Add("Num", UserCount);
                    dictionary.Add("Series", GJPTypeBanBen);
                    dictionary.Add("RegType", registerCode);
                    string index = string.Empty;
                    foreach (XmlNode xn in Wlgj.DBUtility.LineWay.QuerySoapWebService(url, "GetActivateRegInfo", dictionary).DocumentElement.ChildNodes)
                    {
                        index = index + xn.InnerText;
                    }
                    // The joined reply is split on ':'. Token 0 is the status (FAL, ZCMD or Stop),
                    // and for ZCMD token 1 holds the encrypted fields.
                    strArray = index.Split(new char[] { ':' });
                }
                catch
                {

                    MessageBox.Show("注册时发生网络错误，请重试!");
                    return;
                }
             


                if (dal.GetRegister())
                {

                    DataTable dttt = dal.GetUserLife(PubClass.PubClass.Virtuallnamee);

                    try
                    {
                        if (dttt.Rows.Count > 0)
                        {
                            if (dttt.Rows[0][0].ToString() != "")
                            {
                                String userlife = dttt.Rows[0][0].ToString();
                                
                            }
                        }
                    }
                    catch (Exception ends)
                    {
                        MessageBox.Show("3" + ends.Message);
                    }


                }

                 // FAL means the submission is still waiting for review; nothing is saved, and the
                 // form may still close below.
                 if (strArray[0].ToString() == "FAL")
                 {
                     MessageBox.Show("正在提交审核中,请等待！");
                 }
                 else if (strArray[0].ToString() == "ZCMD")
                 {
                    try
                    {
                        // The RSA-decrypted text is split on '_' and needs at least four fields:
                        // the hex DES machine code, the end value, the user count and the payment
                        // type. For example, "<hex>_<end>_5_0000200006" gives UserCounts 5 and
                        // paytype 0000200006.
                        String[] valuesArray = RSAHelper.DecryptString(strArray[1].ToString()).ToString().Split(new char[] { '_' });
                        bool booss = false;

                        // A count that is not an integer throws here, and the catch below reports
                        // it with the "mm！" prefix.
                        int UserCounts = int.Parse(valuesArray[2]);
                        string Registcoddd = MD5Decrypt(valuesArray[0], "8BYTEKEY");
                        string UserCourt = valuesArray[1];
                        paytype = valuesArray[3];
                        Install inss = new Install();
                        // Stops when the decrypted code differs from this machine's code, so a
                        // reply issued for another machine is not saved.
                        if (Registcoddd.ToString()!="WLTGY" + inss.GetPCMACaddress(PubClass.PubClass.Virtuallnamee))
                        {
                            MessageBox.Show("注册服务器与此不符，请重新注册！");
                            return;
                        }

                        Model.Belrator_Register model = new Model.Belrator_Register();
                        // The start date is stored as yyyy-MM-dd text, and the end value from the
                        // reply is stored as received.
                        model.RegisterTime = DateTime.Now.ToString("yyyy-MM-dd");
                        model.RegisterEndTime = UserCourt;
                        model.RegisterUsercount = UserCounts.ToString();
                        model.RegisterHardWareInfo = Registcoddd.ToString();
                        model.Type = paytype.ToString();
                        model.VirtualNAME = PubClass.PubClass.Virtuallnamee;
                        // booss ends up true whenever GetRegister returns true, whatever Update
                        // returns. When GetRegister is false, the else branch below only shows a
                        // message and saves nothing.
                        if (dal.GetRegister())
                        {
                            booss = dal.Update(model);
                            booss = true;
                        }

                        int cishu = 0;
                        try
                        {
                            // A failing count query leaves cishu at 0, which takes the plain
                            // success branch below.
                            cishu = dal.GetUserRegisterCount(PubClass.PubClass.Virtuallnamee);
                        }
                        catch
                        {
                        }

                        if (booss)
                        {

                            // regifclose becomes true only when deleteinfoByvirtual reports
                            // success.
                            if (dal.deleteinfoByvirtual(Registcode, ID, PubClass.PubClass.Virtuallnamee))
                            {
                                regifclose = true;

                                
                                // Existing users are removed only when they outnumber the granted
                                // count and the reply's end value is empty. For example, with
                                // cishu 8, UserCounts 5 and an empty end value, DelAllUser runs,
                                // and the success message appears only if it returns true.
                                if (cishu > UserCounts)
                                {
                                    if (UserCourt == "")
                                    {
                                        if (dal.DelAllUser(PubClass.PubClass.Virtuallnamee))
                                        {
                                            MessageBox.Show("注册成功，感谢您使用管家婆果易！");
                                        }

                                    }
                                    else
                                    {
                                        MessageBox.Show("注册成功，感谢您使用管家婆果易！");
                                    }
                                   
                                }
                                else
                                {
                                    MessageBox.Show("注册成功，感谢您使用管家婆果易！");
                                }
                                btn_zhuce.Enabled = true;
                                btn_zhuce.Text = "提交";
                                // For type codes 999, 100 and 888 the form closes only here, after
                                // a successful save; the check at the end of the method keeps
                                // those codes open in every other case.
                                if (shoqtype == "999" || shoqtype == "100" || shoqtype == "888")
                                {
                                    this.Close();
                                }

                            }
                            else
                            {
                                MessageBox.Show("注册时数据保存失败！");
                            }
                        }
                        else
                        {
                             MessageBox.Show("注册成功！");
                        }


                    }
                    catch (Exception ss)
                    {
                        MessageBox.Show("mm！"+ss.Message);
                    }
                 }
                 else if (strArray[0].ToString() == "Stop")
                 {
                     MessageBox.Show("此账户已停用,请联系开发商！");

                     // A Stop reply ends the whole process, not just this form.
                     System.Environment.Exit(0);
                 }
                 else
                 {
                     MessageBox.Show("提交信息失败！");
                 }

                // For every other type code the form closes once any reply has been handled,
                // including FAL, a failed save and an unknown status. Early returns above skip
                // this.
                if (shoqtype != "999" && shoqtype != "100" && shoqtype != "888")
                {
                    this.Close();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("注册失败！" + ex.Message);
            }
        }

        /// <summary>
        /// The directory name is stored globally before the confirmation box, so answering No still
        /// changes PubClass.PubClass.Virtuallnamee.
        /// </summary>
        private void btn_zhuce_Click(object sender, EventArgs e)
        {
            PubClass.PubClass.Virtuallnamee = com_virtualname.Text.ToString();
            // Only Yes continues. Exceptions that escape the inner try are swallowed by the empty
            // outer catch.
            if (MessageBox.Show("若需要修改虚拟目录名称，请先修改后再进行提交。提交注册申请后，此虚拟目录名称不可修改，否则将影响物联通激活!", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {

                try
                {

                    isuccess = true;
                    try
                    {
                        if (!Regex.Match(txt_tel.Text.ToString().Trim(), @"^[1]+[1,2,3,4,5,6,7,8,9]+\d{9}").Success)
                        {
                            MessageBox.Show("请输入正确的手机号码!");
                            txt_tel.Text = string.Empty;
                            txt_tel.Focus();
                            return;
                        }
                        if (txt_tel.Text.ToString().Trim() == "")
                        {
                            MessageBox.Show("请输正确的入手机号！");
                            return;
                        }
                        if (txt_companyname.Text.ToString().Trim() == "")
                        {
                            MessageBox.Show("请输入正确的公司名称！");
                            return;
                        }
                        if (txt_code.Text.ToString().Trim() == "")
                        {
                            MessageBox.Show("请输入正确的代理商编号！");
                            return;
                        }

                        if (txt_usercount.Text.ToString().Trim() == "")
                        {
                            MessageBox.Show("请输入正确的用户数！");
                            return;
                        }

                        if (isping() =="false")
                        {
                            MessageBox.Show("服务器地址无法打开，请确认！");
                            return;
                        }
                        string GJPTypeBanBen = "";

                        String url = "http://" + isping()+ "/MD5Decrypt.asmx";
                        String Btypeid = txt_code.Text.ToString().Trim();
                        String Compary = txt_companyname.Text.ToString().Trim();
                        String SelectHome = com_sheng.Text.ToString().Trim();
                        string ids = "";
                        DataTable dts = dal.GetRegisterID(PubClass.PubClass.Virtuallnamee);
                        String SelectShi = com_shi.Text.ToString().Trim();
                        String Person = txt_person.Text.ToString().Trim();
                        String Tel = txt_tel.Text.ToString().Trim();
                        String UserCount = txt_usercount.Text.ToString().Trim();
                        string paytype = com_payfor.SelectedValue.ToString().Trim();

                      

                        if (rbt_fz.Checked)
                        {
                            GJPTypeBanBen = "HYFZ";
                        }
                        if (GJPTypeBanBen.Trim() == "")
                        {
                            MessageBox.Show("管家婆版本为空，请选择！");
                            return;
                        }


                        // When a submission already exists for the directory, its ID is reused and
                        // the local record is updated with the current fields before sending.
                        if (dts.Rows.Count > 0)
                        {
                            ids = dts.Rows[0][0].ToString();
                            string typed = "";
                            string types = "";
                            if (com_dtype.SelectedValue != null)
                            {
                                typed = com_dtype.SelectedValue.ToString();
                            }
                            if (com_payfor.SelectedValue != null)
                            {
                                types = com_payfor.SelectedValue.ToString();
                            }
                            dal.UpdateGetRegisterID(Btypeid, Compary, SelectHome, SelectShi, typed, Person, Tel, UserCount, types, GJPTypeBanBen, ids, PubClass.PubClass.Virtuallnamee);
                        }
                        else
                        {
                            // With no stored submission, a null selection, 增加 (0001000001) or 调整
                            // (0001000003) gets a fresh GenerateId value.
                            if (com_dtype.SelectedValue == null || com_dtype.SelectedValue.ToString().Trim() == "0001000001" || com_dtype.SelectedValue.ToString().Trim() == "0001000003")
                            {
                                ids = GenerateId();
                                //如果是调整，要生成新ID
                            }
                            else
                            {
                                // For 续费, the ID comes from GetRegisterIDIstop. When that returns
                                // no row, ids stays empty and an empty Subnumber is sent.
                                DataTable dtsd = dal.GetRegisterIDIstop(PubClass.PubClass.Virtuallnamee);//续费时，序列号和当前注册一样
                                if (dtsd.Rows.Count > 0)
                                {
                                    ids = dtsd.Rows[0][0].ToString();

                                    string typed = "";
                                    string types = "";
                                    if (com_dtype.SelectedValue != null)
                                    {
                                        typed = com_dtype.SelectedValue.ToString();
                                    }
                                    if (com_payfor.SelectedValue != null)
                                    {
                                        types = com_payfor.SelectedValue.ToString();
                                    }
                                    dal.UpdateGetRegisterID(Btypeid, Compary, SelectHome, SelectShi, typed, Person, Tel, UserCount, types, GJPTypeBanBen, ids, PubClass.PubClass.Virtuallnamee);

                                }
                            }
                        }


                        // Defaults to the 增加 code when nothing is selected, and the same value
                        // goes both to the service and to the local save on FAL.
                        string regtype = "";

                        if (com_dtype.SelectedValue != null)
                        {
                            regtype = com_dtype.SelectedValue.ToString();
                        }
                        else
                        {
                            regtype = "0001000001";
                        }

                        Install ils = new Install();
                       
                        string Registcode = "WLTGY" + ils.GetPCMACaddress(PubClass.PubClass.Virtuallnamee);
                        String[] strArray = null;

                        try
                        {
                            Dictionary<string, object> dictionary = new Dictionary<string, object>();
                            dictionary.Add("Registcode", DES.MD5Encrypt(Registcode.ToString().Trim(), "8BYTEKEY"));
                            dictionary.Add("Btypeid", Btypeid);
                            dictionary.Add("Compary", Compary);
                            dictionary.Add("Area", SelectHome + "-" + SelectShi);
                            dictionary.Add("Version", PubClass.PubClass.SerVer);
                            dictionary.Add("Skey", "YOUR_SKEY");
                            dictionary.Add("Purchase", paytype);
                            dictionary.Add("Mobile", Tel);
                            dictionary.Add("Subnumber", ids);
                            dictionary.Add("Person", Person);
                            dictionary.Add("Num", UserCount);
                            dictionary.Add("Series", GJPTypeBanBen);
                            dictionary.Add("RegType", regtype);
                            string index = string.Empty;
                            // RegMessSixTwoData takes the same parameters as activation, except
                            // that RegType comes from the combo box instead of the stored row.
                            foreach (XmlNode xn in Wlgj.DBUtility.LineWay.QuerySoapWebService(url, "RegMessSixTwoData", dictionary).DocumentElement.ChildNodes)
                            {
                                index = index + xn.InnerText;
                            }
                            strArray = index.Split(new char[] { ':' });
                        }
                        catch
                        {

                            MessageBox.Show("注册时发生网络错误，请重试!");
                            return;
                        }

                        // Only a FAL reply saves the submission locally; a status other than FAL,
                        // ZCMD or Stop shows nothing.
                        if (strArray[0].ToString() == "FAL")
                        {

                            // Updatep stores the ID, the machine code and every field, which later
                            // lets GetRegisterID find the row that activation needs.
                            if (new Belrator_Data().Updatep(regtype, ids, Registcode, Btypeid, Compary, SelectHome, SelectShi, Person, Tel, UserCount, paytype, GJPTypeBanBen, PubClass.PubClass.Virtuallnamee))
                            {

                       
                                MessageBox.Show("正在提交审核中,请等待！");
                                btn_zhuce.Enabled = true;
                                btn_zhuce.Text = "提交";
                            }
                            else
                            {
                                MessageBox.Show("保存失败,错误原因：保存注册信息失败！");
                            }
                        }
                        else if (strArray[0].ToString() == "ZCMD")
                        {
                            // A ZCMD reply means the submission has already been reviewed, so
                            // nothing is saved or changed.
                            MessageBox.Show("信息已被审核，不可修改！");

                            return;
                        }
                        else if (strArray[0].ToString() == "Stop")
                        {
                            // Shows the encrypted machine code in the message and then ends the
                            // process.
                            MessageBox.Show("此账户已停用,请联系开发商！" + DES.MD5Encrypt(Registcode.ToString().Trim(), "8BYTEKEY"));

                            System.Environment.Exit(0);
                        }
                    }
                    catch (Exception ss)
                    {
                        // Any exception after the confirmation, including a failure inside isping
                        // or the local queries, is reported as a network error.
                        MessageBox.Show("注册时发生网络错误，请重试!" + ss.Message);
                        return;
                    }
                }

                catch
                {
                }

            }
        }

        /// <summary>
        /// Runs on every directory selection, including the one made during Frm_Register_Load. It
        /// first makes the chosen text the shared current directory, then refills the form from the
        /// stored registration.
        /// </summary>
        private void com_virtualname_SelectedIndexChanged(object sender, EventArgs e)
        {
            PubClass.PubClass.Virtuallnamee = com_virtualname.Text.ToString();
            string usercount = "";
            string typess = "";
            // When GetRegister is true, the first row of GetAll gives the payment text shown and
            // the user count appended to the label. With no row, the input boxes are cleared.
            if (dal.GetRegister())
            {
                DataTable dts = dal.GetAll(PubClass.PubClass.Virtuallnamee);
                if (dts.Rows.Count > 0)
                {
                    if (dts.Rows[0]["type"].ToString() != "")
                    {
                        // Any non-empty type other than 0000200005 is shown as 年费.
                        if (dts.Rows[0]["type"].ToString() == "0000200005")
                        {
                            typess = "买断";
                            com_payfor.SelectedText = "买断";
                        }
                        else
                        {
                            typess = "年费";
                            com_payfor.SelectedText = "年费";
                        }
                    }
                    if (dts.Rows[0]["RegisterUsercount"].ToString() != "")
                    {
                        usercount = dts.Rows[0]["RegisterUsercount"].ToString();
                    }
                }
                else
                {
                    com_payfor.SelectedText = "年费";
                    txt_code.Text = "";
                    txt_companyname.Text = "";
                    txt_person.Text = "";
                    txt_tel.Text = "";
                    txt_usercount.Text = "";
                }
            }
            // typess ends as 买断 or 年费, and the type list chosen near the end of this method
            // depends on it.
            if (typess == "")
            {
                typess = "年费";
            }

            String showcount = "";


            // A GetTijiao result of "1" first sets the add-only type list; the branch after the
            // if-chain replaces it again.
            if (dal.GetTijiao(PubClass.PubClass.Virtuallnamee) == "1")
            {
                Getcomdtype("00");
                if (shoqtype == "1")
                {
                    label1.Text = "续费";
                }
                else if (shoqtype == "999" || shoqtype == "100")
                {
                    // Only the last of consecutive label assignments is shown, so these codes show
                    // 试用期.
                    label1.Text = "提交";
                    label1.Text = "试用期";
                }
                else if (shoqtype == "888")
                {
                    btn_zhuce.Enabled = true;
                    label1.Text = "提交";
                    label1.Text = "试用期";
                }
                else
                {

                    label1.Text = "已注册";
                    try
                    {
                        // An empty or failing lookup leaves showcount empty, so the count from
                        // GetAllRegisterInfo is used below.
                        showcount = dal.GetAll(PubClass.PubClass.Virtuallnamee).Rows[0]["RegisterUsercount"].ToString();
                    }
                    catch
                    { 
                    }
                }


                DataTable dt = dal.GetAllRegisterInfo(PubClass.PubClass.Virtuallnamee);
                if (dt.Rows.Count > 0)
                {
                    // Prefers the registered user count and falls back to the submitted usercount
                    // column.
                    if (showcount.Trim() == "")
                    {
                        showcount = dt.Rows[0]["usercount"].ToString();
                    }

                    txt_code.Text = dt.Rows[0]["cusercode"].ToString();
                    txt_companyname.Text = dt.Rows[0]["company"].ToString();
                    com_sheng.Text = dt.Rows[0]["sheng"].ToString();
                    com_shi.Text = dt.Rows[0]["shi"].ToString();
                    txt_person.Text = dt.Rows[0]["person"].ToString();
                    txt_tel.Text = dt.Rows[0]["tel"].ToString();
                    txt_usercount.Text = showcount;
                    if (dt.Rows[0]["payfor"].ToString() == "0000200005")
                    {
                        com_payfor.Text = "买断";
                    }
                    else
                    {
                        com_payfor.Text = "年费";
                    }
                    // Sets only the field, which the button handlers do not read.
                    if (rbt_fz.Checked)
                    {
                        GJPTypeBanBen = "HYFZ";
                    }
                }

            }


            else if (dal.GetTijiao(PubClass.PubClass.Virtuallnamee) == "0")
            {
                // A result of "0" enables both buttons for every type code. The 试用期 labels and the
                // disabled submit button set for 999 and 100 are overridden by the lines that
                // follow.
                btn_zhuce.Enabled = true;
                if (shoqtype == "999" || shoqtype == "100")
                {
                    btn_zhuce.Enabled = false;
                    label1.Text = "提交";
                    label1.Text = "试用期";
                }
                else if (shoqtype == "888")
                {
                    btn_zhuce.Enabled = true;
                    label1.Text = "提交";
                    label1.Text = "试用期";
                }
                btn_jihuo.Enabled = true;
                btn_zhuce.Enabled = true;
                btn_zhuce.Text = "提交";
                // This value replaces any label set above in this branch.
                label1.Text = "已提交";
                try
                {
                    showcount = dal.GetAll(PubClass.PubClass.Virtuallnamee).Rows[0]["RegisterUsercount"].ToString();
                }
                catch
                { 
                }


                DataTable dt = dal.GetAllRegisterInfo(PubClass.PubClass.Virtuallnamee);
                if (dt.Rows.Count > 0)
                {
                    if (showcount.Trim() == "")
                    {
                        showcount = dt.Rows[0]["usercount"].ToString();
                    }

                    txt_code.Text = dt.Rows[0]["cusercode"].ToString();
                    txt_companyname.Text = dt.Rows[0]["company"].ToString();
                    com_sheng.Text = dt.Rows[0]["sheng"].ToString();
                    com_shi.Text = dt.Rows[0]["shi"].ToString();
                    txt_person.Text = dt.Rows[0]["person"].ToString();
                    txt_tel.Text = dt.Rows[0]["tel"].ToString();
                    txt_usercount.Text = showcount;
                    if (dt.Rows[0]["payfor"].ToString() == "0000200005")
                    {
                        com_payfor.Text = "买断";
                    }
                    else
                    {
                        com_payfor.Text = "年费";
                    }
                    // Restores the edition choice only for HYFZ; otherwise rbt_fz keeps its
                    // current state.
                    if (dt.Rows[0]["banben"].ToString() == "HYFZ")
                    {
                        rbt_fz.Checked = true;
                    }
                }

            }
            else
            {
                // Any other GetTijiao result leaves the fields as they are and shows 已注册 or 试用期
                // from GetIfRegister.
                if (dal.GetIfRegister(PubClass.PubClass.Virtuallnamee) == "已注册")
                {
                    label1.Text = "已注册";
                    btn_zhuce.Enabled = true;
                }
                else
                {
                    label1.Text = "试用期";
                }
                btn_zhuce.Enabled = true;
            }
            try
            {
                // With typess limited to 买断 or 年费, a buyout gets the add-only list and everything
                // else gets all three choices. Frm_Register_Load still rebinds the list once this
                // handler returns.
                if (typess == "试用")
                {
                    Getcomdtype("11");
                }
                else if (typess == "买断")
                {
                    Getcomdtype("00");
                }
                else
                {
                    Getcomdtype("22");
                }
            }
            catch
            { 
            }

            // The label is restyled on every selection, and the user count read from GetAll, which
            // may be empty, is appended to its status text.
            label1.Font = new System.Drawing.Font("SimSun", 15);
            label1.ForeColor = System.Drawing.Color.Red;

            label1.Text = label1.Text + ",用户数：" + usercount;

        }

        /// <summary>
        /// Signature of SetTextMessage, used to re-invoke it on the UI thread.
        /// </summary>
        private delegate void SetPos(int ipos);

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets Form release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires Load, the two combo box change handlers and
        /// the three button clicks. The constructors call it before loading the XML, so the
        /// province handler is attached when the first province is selected.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_Register));
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.com_dtype = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.btn_zhuce = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.com_shi = new System.Windows.Forms.ComboBox();
            this.txt_usercount = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.brn_cancel = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.com_payfor = new System.Windows.Forms.ComboBox();
            this.com_sheng = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txt_tel = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.com_virtualname = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txt_person = new System.Windows.Forms.TextBox();
            this.txt_companyname = new System.Windows.Forms.TextBox();
            this.txt_code = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_jihuo = new System.Windows.Forms.Button();
            this.rbt_fz = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(422, 232);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(11, 12);
            this.label7.TabIndex = 7;
            this.label7.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Enabled = false;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(297, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 7;
            this.label1.Text = "label1";
            // 
            // com_dtype
            // 
            this.com_dtype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_dtype.FormattingEnabled = true;
            this.com_dtype.Location = new System.Drawing.Point(130, 183);
            this.com_dtype.Name = "com_dtype";
            this.com_dtype.Size = new System.Drawing.Size(121, 20);
            this.com_dtype.TabIndex = 24;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.Color.Red;
            this.label10.Location = new System.Drawing.Point(26, 435);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(329, 12);
            this.label10.TabIndex = 9;
            this.label10.Text = "试用时，如果15天内你没有注册，软件将被停用，谢谢合作！";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(59, 186);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(47, 12);
            this.label11.TabIndex = 23;
            this.label11.Text = "*类型：";
            // 
            // btn_zhuce
            // 
            this.btn_zhuce.Location = new System.Drawing.Point(236, 473);
            this.btn_zhuce.Name = "btn_zhuce";
            this.btn_zhuce.Size = new System.Drawing.Size(75, 23);
            this.btn_zhuce.TabIndex = 10;
            this.btn_zhuce.Text = "提交";
            this.btn_zhuce.UseVisualStyleBackColor = true;
            this.btn_zhuce.Click += new System.EventHandler(this.btn_zhuce_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(29, 263);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(83, 12);
            this.label12.TabIndex = 21;
            this.label12.Text = "*管家婆版本：";
            // 
            // com_shi
            // 
            this.com_shi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_shi.FormattingEnabled = true;
            this.com_shi.Location = new System.Drawing.Point(435, 227);
            this.com_shi.Name = "com_shi";
            this.com_shi.Size = new System.Drawing.Size(59, 20);
            this.com_shi.TabIndex = 15;
            // 
            // txt_usercount
            // 
            this.txt_usercount.Location = new System.Drawing.Point(362, 183);
            this.txt_usercount.Name = "txt_usercount";
            this.txt_usercount.Size = new System.Drawing.Size(132, 21);
            this.txt_usercount.TabIndex = 13;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(41, 228);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 12);
            this.label8.TabIndex = 14;
            this.label8.Text = "*付费方式：";
            // 
            // brn_cancel
            // 
            this.brn_cancel.Location = new System.Drawing.Point(436, 473);
            this.brn_cancel.Name = "brn_cancel";
            this.brn_cancel.Size = new System.Drawing.Size(75, 23);
            this.brn_cancel.TabIndex = 11;
            this.brn_cancel.Text = "取  消";
            this.brn_cancel.UseVisualStyleBackColor = true;
            this.brn_cancel.Click += new System.EventHandler(this.brn_cancel_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(290, 191);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(59, 12);
            this.label9.TabIndex = 12;
            this.label9.Text = "*用户数：";
            // 
            // com_payfor
            // 
            this.com_payfor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_payfor.FormattingEnabled = true;
            this.com_payfor.Location = new System.Drawing.Point(130, 227);
            this.com_payfor.Name = "com_payfor";
            this.com_payfor.Size = new System.Drawing.Size(121, 20);
            this.com_payfor.TabIndex = 11;
            // 
            // com_sheng
            // 
            this.com_sheng.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_sheng.FormattingEnabled = true;
            this.com_sheng.Location = new System.Drawing.Point(361, 227);
            this.com_sheng.Name = "com_sheng";
            this.com_sheng.Size = new System.Drawing.Size(58, 20);
            this.com_sheng.TabIndex = 10;
            this.com_sheng.SelectedIndexChanged += new System.EventHandler(this.com_sheng_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(296, 230);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 8;
            this.label6.Text = "省  份：";
            // 
            // txt_tel
            // 
            this.txt_tel.Location = new System.Drawing.Point(362, 142);
            this.txt_tel.Name = "txt_tel";
            this.txt_tel.Size = new System.Drawing.Size(132, 21);
            this.txt_tel.TabIndex = 7;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbt_fz);
            this.groupBox1.Controls.Add(this.com_virtualname);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.com_dtype);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.com_shi);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.txt_usercount);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.com_payfor);
            this.groupBox1.Controls.Add(this.com_sheng);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txt_tel);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txt_person);
            this.groupBox1.Controls.Add(this.txt_companyname);
            this.groupBox1.Controls.Add(this.txt_code);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(28, 49);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(519, 374);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "客户基本信息";
            // 
            // com_virtualname
            // 
            this.com_virtualname.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.com_virtualname.FormattingEnabled = true;
            this.com_virtualname.Location = new System.Drawing.Point(131, 24);
            this.com_virtualname.Name = "com_virtualname";
            this.com_virtualname.Size = new System.Drawing.Size(363, 20);
            this.com_virtualname.TabIndex = 26;
            this.com_virtualname.SelectedIndexChanged += new System.EventHandler(this.com_virtualname_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(53, 27);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(71, 12);
            this.label13.TabIndex = 25;
            this.label13.Text = "*虚拟目录：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(290, 145);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 12);
            this.label5.TabIndex = 6;
            this.label5.Text = "*联系电话：";
            // 
            // txt_person
            // 
            this.txt_person.Location = new System.Drawing.Point(130, 139);
            this.txt_person.Name = "txt_person";
            this.txt_person.Size = new System.Drawing.Size(121, 21);
            this.txt_person.TabIndex = 5;
            // 
            // txt_companyname
            // 
            this.txt_companyname.Location = new System.Drawing.Point(130, 99);
            this.txt_companyname.Name = "txt_companyname";
            this.txt_companyname.Size = new System.Drawing.Size(364, 21);
            this.txt_companyname.TabIndex = 4;
            // 
            // txt_code
            // 
            this.txt_code.Location = new System.Drawing.Point(130, 60);
            this.txt_code.Name = "txt_code";
            this.txt_code.Size = new System.Drawing.Size(364, 21);
            this.txt_code.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(53, 142);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "联系人：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(47, 102);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "*公司名称：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(41, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "*代理商编号：";
            // 
            // btn_jihuo
            // 
            this.btn_jihuo.Location = new System.Drawing.Point(335, 473);
            this.btn_jihuo.Name = "btn_jihuo";
            this.btn_jihuo.Size = new System.Drawing.Size(75, 23);
            this.btn_jihuo.TabIndex = 12;
            this.btn_jihuo.Text = "激活";
            this.btn_jihuo.UseVisualStyleBackColor = true;
            this.btn_jihuo.Click += new System.EventHandler(this.btn_jihuo_Click);
            // 
            // rbt_fz
            // 
            this.rbt_fz.AutoSize = true;
            this.rbt_fz.Location = new System.Drawing.Point(131, 265);
            this.rbt_fz.Name = "rbt_fz";
            this.rbt_fz.Size = new System.Drawing.Size(71, 16);
            this.rbt_fz.TabIndex = 27;
            this.rbt_fz.TabStop = true;
            this.rbt_fz.Text = "服装系列";
            this.rbt_fz.UseVisualStyleBackColor = true;
            // 
            // Frm_Register
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(574, 522);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.btn_zhuce);
            this.Controls.Add(this.brn_cancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_jihuo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Frm_Register";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "软件注册";
            this.Load += new System.EventHandler(this.Frm_Register_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Filled by Getcomdtype, and its SelectedValue is the registration type code sent on
        /// submit.
        /// </summary>
        private System.Windows.Forms.ComboBox com_dtype;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btn_zhuce;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox com_shi;
        private System.Windows.Forms.TextBox txt_usercount;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button brn_cancel;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Filled by PayMoney, and its SelectedValue is sent as Purchase by both buttons.
        /// </summary>
        private System.Windows.Forms.ComboBox com_payfor;
        private System.Windows.Forms.ComboBox com_sheng;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txt_tel;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Its text becomes PubClass.PubClass.Virtuallnamee, the key for every local registration
        /// query.
        /// </summary>
        private System.Windows.Forms.ComboBox com_virtualname;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txt_person;
        private System.Windows.Forms.TextBox txt_companyname;
        private System.Windows.Forms.TextBox txt_code;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btn_jihuo;
        /// <summary>
        /// Checking this gives the edition value HYFZ; without it both buttons stop at the edition
        /// check.
        /// </summary>
        private System.Windows.Forms.RadioButton rbt_fz;
    
    }



    #endregion


}
