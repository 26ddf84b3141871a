/*
 * Handles software registration, activation and mobile-device binding for one installation.
 * Registration state comes from the edition-specific data layer returned by
 * WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName), called with the "RalmevelSystemData"
 * database and the virtual-directory name from readataVirual. Registration, activation, unbinding,
 * recovery and device sync each build a registration code from a fixed prefix plus the hardware
 * string from GetPCMACaddress, and DES-encrypt it with MD5Encrypt. They send it through
 * SeviceHelperr.QuerySoapWebService, join the response nodes' text into JSON and read a RegModel
 * whose ReCode picks the local update. Many failures are caught and end in View().
 */
#region <using directives>


using System;

using System.Collections;

using System.Collections.Generic;


using System.Diagnostics;

using System.IO;

using System.Linq;


using System.Net.NetworkInformation;

using System.Security.Cryptography;

using System.Text;

using System.Text.RegularExpressions;

using System.Web;

using System.Web.Mvc;

using System.Xml;

using Microsoft.Win32;

using Model;

using Newtonsoft.Json;

using EVTAVIA.DBUtility;


using ClassLibraryMD;

using DBUtility;

using System.Data;

using DBUtility.WEBEditionName;

using DBUtility.DBManager;


#endregion

namespace EVTAVIA.Controllers
{
    public class RegisterController : BaseController 
    {
        #region 用户注册
        public DataTable BindDdl;
        //用户注册
        public ActionResult RegistrationInformation()
        {
           
            return View();
        }
        /// <summary>
        /// 用户注册记录
        /// </summary>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public ActionResult GetRegisteList(int pagesize, int page)
        {
            // GetRegister gates everything: when it reports false, or the first row has no
            // RegisterEndTime, the action falls through to View() instead of returning JSON.
            if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegister("RalmevelSystemData"))
            {
                DataTable dTable = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegisteList(readataVirual(), "RalmevelSystemData");
                // Only the first row of the registration table is read; any further rows are
                // ignored.
                if (dTable.Rows.Count > 0 && dTable.Rows[0]["RegisterEndTime"].ToString() != "")
                {
                    // Builds a one-row table with the four text columns the grid binds to, filled
                    // from that first row.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("RegisteDate");
                    dt.Columns.Add("RegisteCount");
                    dt.Columns.Add("RegisteEndDate");
                    dt.Columns.Add("FeeType");

                    if (dTable.Rows[0]["type"].ToString() != "")
                    {
                        DataRow dr = dt.NewRow();
                        // Type codes 0000200002 and 0000200006 become 年费, 0000200001 and
                        // 0000200005 become 买断, and any other non-empty code falls to 延期.
                        if (dTable.Rows[0]["type"].ToString() == "0000200002" || dTable.Rows[0]["type"].ToString() == "0000200006")
                        {
                            dr["FeeType"] = "年费";
                        }
                        else if (dTable.Rows[0]["type"].ToString() == "0000200001" || dTable.Rows[0]["type"].ToString() == "0000200005")
                        {
                            dr["FeeType"] = "买断";
                        }
                        else
                        {
                            dr["FeeType"] = "延期";
                        }
                        // RegisteDate is left as DBNull when RegisterTime is empty, so the grid
                        // shows a blank cell.
                        if (!string.IsNullOrEmpty(dTable.Rows[0]["RegisterTime"].ToString()))
                        {
                            dr["RegisteDate"] = dTable.Rows[0]["RegisterTime"].ToString();
                        }
                        dr["RegisteCount"] = dTable.Rows[0]["RegisterUsercount"].ToString();
                        if (dTable.Rows[0]["RegisterEndTime"].ToString() != "")
                        {
                            dr["RegisteEndDate"] = dTable.Rows[0]["RegisterEndTime"].ToString();
                        }
                        dt.Rows.Add(dr);
                    }
                    // page is used as the first row index, not a page number: page=0, pagesize=10
                    // copies row 0, while page=1 copies nothing because dt holds at most one row.
                    var newdt = dt.Clone();
                    var data = new AjaxTableResult<object> { };
                    for (int i = page; i < (page + pagesize) && i < dt.Rows.Count; i++)
                    {
                        newdt.Rows.Add(dt.Rows[i].ItemArray);
                    }
                    data.dTable = newdt;
                    data.Result = true;
                    // Total is the number of rows copied into this page, which here is 0 or 1.
                    data.Total = newdt.Rows.Count;
                 return Content(JsonConvert.SerializeObject(data));
                }
            }
            return View();
        }
        /// <summary>
        /// 获取本地虚拟目录
        /// </summary>
        /// <returns></returns>
        private string readataVirual()
        {
            // Compares the last folder name of the application root with that of the site root,
            // trimmed and case-insensitively. With the app at C:\sites\Root\App and the site at
            // C:\sites\Root, "App" differs from "Root" and "App" is returned. An app running at
            // the site root yields "". The empty result also sends GetPCMACaddress to its
            // parameterless overload.
            string path1 = System.Web.HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');//AllCustomManage
            string path2 = System.Web.HttpContext.Current.Server.MapPath("/").TrimEnd('\\');//WebGJ_UI
            int index1 = path1.LastIndexOf("\\");
            int index2 = path2.LastIndexOf("\\");
            string str1 = path1.Substring(index1 + 1);
            string str2 = path2.Substring(index2 + 1);

            if (str1.ToUpper().Trim() != str2.ToUpper().Trim())
            {
                return str1;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 注册软件
        /// </summary>
        /// <returns></returns>
        public ActionResult RegSoftware()
        {
            // These ViewBag flags are what the view reads to show the activation and save buttons
            // and the label text.
            ViewBag.btnActivation = true;
            ViewBag.btnSave = true;
            DataTable dTableBind = new DataTable();
            ViewBag.IsYearOrBuyout = true;
            var regtype = "";
            string regnum = "";
            if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegister("RalmevelSystemData"))
            {
                try
                {
                    // Here type "00002" means 买断 and any other non-empty type means 年费; this code
                    // set differs from the one GetRegisteList maps. Any exception is ignored and
                    // leaves regtype empty.
                    DataTable newDt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegisteList(readataVirual(), "RalmevelSystemData");
                    if (newDt.Rows.Count > 0)
                    {
                        if (newDt.Rows[0]["type"].ToString() != "")
                        {
                            if (newDt.Rows[0]["type"].ToString() == "00002")
                            {
                                regtype = "买断";
                            }
                            else
                            {
                                regtype = "年费";
                            }
                        }
                        if (newDt.Rows[0]["RegisterUsercount"].ToString() != "")
                        {
                            regnum = newDt.Rows[0]["RegisterUsercount"].ToString();
                        }
                    }
                }
                catch (Exception ex)
                { 

                }
            }

            // With no readable registration row, the installation is treated as a trial.
            if (regtype == "")
            {
                regtype = "试用";
            }

            // GetTijiao returning "1", "0" or anything else picks one of three labelling branches;
            // it is called again for the "0" test, so each check makes its own data-layer call.
            if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetTijiao("RalmevelSystemData") == "1")
            {
                // shoqtype selects the label: "1" gives 调整, "999" or "100" gives 试用期, "888" gives
                // 试用期 with save enabled, and any other value gives 已注册 plus a fresh user count.
                if (shoqtype == "1")
                {
                    ViewBag.label1 = "调整";
                }
                else if (shoqtype == "999" || shoqtype == "100")
                {
                    ViewBag.label1 = "试用期";
                }
                else if (shoqtype == "888")//未生成临时数据但已提交注册
                {
                    ViewBag.btnSave = true;
                    ViewBag.label1 = "试用期";
                }
                else
                {
                    ViewBag.label1 = "已注册";
                    try
                    {
                        // If the table has no rows, Rows[0] throws; the empty catch keeps regnum
                        // at the value read earlier.
                        regnum = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegisteList(readataVirual(), "RalmevelSystemData").Rows[0]["RegisterUsercount"].ToString();
                    }
                    catch
                    {

                    }
                }
            }
            else if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetTijiao("RalmevelSystemData") == "0")
            {
                ViewBag.btnSave = true;
                if (shoqtype == "999" || shoqtype == "100")
                {
                    ViewBag.btnSave = false;
                    ViewBag.label1 = "试用期";

                }
                else if (shoqtype == "888")//未生成临时数据但已提交注册
                {
                    ViewBag.btnSave = true;
                    ViewBag.label1 = "试用期";
                }
                // These three lines run after the shoqtype branches above, so in the "0" case the
                // final label is always 已提交 with both buttons enabled.
                ViewBag.btnActivation = true;
                ViewBag.btnSave = true;
                ViewBag.label1 = "已提交";
                try
                {
                    regnum = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegisteList(readataVirual(), "RalmevelSystemData").Rows[0]["RegisterUsercount"].ToString();
                }
                catch
                {
                }
            }
            else
            {
                // Neither submission state matched, so the label falls back to the local
                // registration flag, where only the exact text 已注册 counts as registered.
                if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetIfRegister("RalmevelSystemData") == "已注册")
                {
                    ViewBag.label1 = "已注册";
                    ViewBag.btnSave = true;
                }
                else
                {
                    ViewBag.label1 = "试用期";
                }
                ViewBag.btnSave = true;
            }
            
            try
            {
                // Trial and buyout installs get IsAdd; any other regtype, here 年费, gets IsAll
                // instead.
                if (regtype == "试用")
                {
                    ViewBag.IsAdd = true;
                }
                else if (regtype == "买断")
                {
                    ViewBag.IsAdd = true;
                }
                else
                {
                    ViewBag.IsAll = true;
                }
            }
            catch
            { 
            
            }
            // The user count is appended as an HTML span in red; regnum may be empty, which shows
            // an empty count.
            var saleNumInfo = ",用户数：<span style='color:red'>" + regnum + "</span>";
            if (ViewBag.label1 != null)
            {
                ViewBag.label1 += saleNumInfo;
            }
            else
            {
                ViewBag.label1 = saleNumInfo;
                
            }
            return View();
        }

        /// <summary>
        /// 注册记录
        /// </summary>
        /// <returns></returns>
        public ActionResult GetRegister()
        {
            // Returns every registration record for this virtual directory, converted by the
            // JsonHelper field.
            DataTable dTable = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetAllRegisterInfo(readataVirual(), "RalmevelSystemData");
            return Json(DataToJson.ToJson(dTable));
        }


        #region 开始公用交换区注册
        /// <summary>
        /// 省
        /// </summary>
        /// <returns></returns>
        public List<Province> Provincelist()
        {
            // Reads 省市区.xml from the application root; each child element of /ProvinceCity is one
            // province, and its element name serves as both id and display name.
            List<Province> P_List = new List<Province>();
            XmlDocument doc = new XmlDocument();
            //加载XML文件
            doc.Load(System.Web.HttpContext.Current.Server.MapPath("~/") + "省市区.xml");
            foreach (XmlNode node in doc.SelectSingleNode("/ProvinceCity").ChildNodes)
            {
                P_List.Add(new Province { PID = node.Name, ProvinceName = node.Name });
            }

            return P_List;
        }
        /// <summary>
        /// 市
        /// </summary>
        /// <para name="pid">选中的省份</para>
        /// <returns></returns>
        public List<City> Citylist(string pid)
        {
            XmlDocument doc = new XmlDocument();
            List<City> C_List = new List<City>();
            //加载XML文件
            doc.Load(System.Web.HttpContext.Current.Server.MapPath("~/") + "省市区.xml");
            // pid is placed straight into the XPath, so it must be a valid child element name
            // under /ProvinceCity; an empty or malformed pid makes SelectNodes throw.
            string xpath = string.Format("/ProvinceCity/{0}/City", pid);
            foreach (XmlNode node in doc.SelectNodes(xpath))
            {
                // Each City element must carry a Name attribute, otherwise Attributes["Name"] is
                // null and .Value throws; the name is both id and label.
                C_List.Add(new City { CID = node.Attributes["Name"].Value, PID = pid, CityName = node.Attributes["Name"].Value });
            }
            return C_List;
        }
        /// <summary>
        /// 省份
        /// </summary>
        public JsonResult GetProvincelist()
        {
            var list = Provincelist();
            return Json(list, JsonRequestBehavior.AllowGet);

        }


        /// <summary>
        /// 城市
        /// </summary>
        /// <param name="pid"></param>
        public JsonResult GetCitylist(string pid)
        {
            // Every City was built with PID = pid, so this filter keeps all of them; each becomes
            // a SelectListItem whose text and value are the city name.
            List<City> list = Citylist(pid).Where(m => m.PID == pid).ToList();
            List<SelectListItem> SelectLists = new List<SelectListItem>();
            foreach (var p in list)
            {
                SelectLists.Add(new SelectListItem()
                {
                    Text = p.CityName,
                    Value = p.CID.ToString()
                });
            }
            return Json(SelectLists, JsonRequestBehavior.AllowGet);
        }




        /// <summary>
        /// 保存注册软件
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveRegSoftware()
        {
            // Saves the registration form and submits it to the registration server. A missing
            // form field makes Request.Form[...] null, so .ToString() throws and the outer catch
            // returns View().
            try
            {

                RegModel rm = new RegModel();
                string activeNumber = "";
                string regId = string.Empty;
                string usercode = Request.Form["usercode"].ToString();
                string userfullname = Request.Form["userfullname"].ToString();
                string person = Request.Form["person"].ToString();
                string persontel = Request.Form["persontel"].ToString();
                string zcnum = Request.Form["zcnum"].ToString();
                string zctype = Request.Form["zctype"].ToString();
                string regtype = Request.Form["regtype"].ToString();
                string province = Request.Form["province"].ToString();
                string city = Request.Form["city"].ToString();
                string chkObjs = Request.Form["chkObjs"].ToString();


                // An existing registration id (first cell of the first row) is reused as
                // activeNumber, and the stored record is updated with the new form values.
                var ChangeBillInfoTable = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegisterIDIstop(readataVirual(), "RalmevelSystemData");
                if (ChangeBillInfoTable != null && ChangeBillInfoTable.Rows.Count != 0)
                {
                    activeNumber = ChangeBillInfoTable.Rows[0][0].ToString();
                    WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).UpdateGetRegisterID(usercode, userfullname, province, city, zctype, person, persontel, zcnum, regtype, chkObjs, activeNumber, readataVirual(), "RalmevelSystemData");
                }
                else
                {
                    // With no stored id, zctype "00001" or "00003" gets a fresh GenerateId without
                    // a local save. For other types the same query runs again: an empty table
                    // leaves activeNumber as "", and a null one throws into the outer catch.
                    if (zctype == "00001" || zctype == "00003")
                    {
                        activeNumber = GenerateId();
                    }
                    else
                    {
                        DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegisterIDIstop(readataVirual(), "RalmevelSystemData");
                        if (dt.Rows.Count > 0)
                        {
                            activeNumber = dt.Rows[0][0].ToString();
                            WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).SaveRegSoftware(usercode, userfullname, province, city, zctype, person, persontel, zcnum, regtype, chkObjs, activeNumber, readataVirual(), "RalmevelSystemData");
                        }
                    }
                }
                // The registration code is the fixed prefix plus the hardware string, which ends
                // with "," and the virtual name when one exists.
                var registcode = "WLTGY" + GetPCMACaddress(readataVirual());
                try
                {
                    ////加密上送服务器信息
                    var paren = new Dictionary<string, object>();
                    paren.Add("ProductCode", "WLTGY");
                    paren.Add("Series", "HYFZ");
                    // The registration code is DES-encrypted to uppercase hex before sending;
                    // activation later decrypts the server's copy and compares it with this same
                    // string.
                    paren.Add("Registcode", MD5Encrypt(registcode.ToString().Trim(), "CHANGEME"));
                    paren.Add("Btypeid", usercode);
                    paren.Add("Compary", userfullname);
                    paren.Add("Area", province + "-" + city);
                    paren.Add("Version", "V7.3.0");
                    paren.Add("Skey", "YOUR_ADR_SKEY");
                    paren.Add("Mobile", persontel);
                    paren.Add("Subnumber", activeNumber);
                    paren.Add("Person", person);
                    paren.Add("Num", zcnum);
                    paren.Add("Purchase", regtype);

                    paren.Add("RegType", zctype);

                    // The SOAP reply's child nodes are joined in order into one string, which must
                    // be a JSON RegModel.
                    XmlNodeList xnList = SeviceHelperr.QuerySoapWebService(SeviceHelperr.RegServiceUrl, "RegMessSubmitPcInfo", paren).DocumentElement.ChildNodes;
                    string s = string.Empty;
                    foreach (XmlNode xn in xnList)
                    {
                        s += xn.InnerText;
                    }
                    rm = (RegModel)Newtonsoft.Json.JsonConvert.DeserializeObject(s, typeof(RegModel));


                }
                catch (Exception ex)
                {
                    // Any failure in the SOAP call or JSON parsing reports a network error and
                    // skips the local save.
                    return Content("注册时发生网络错误，请重试！");
                }
                // Only FAL and ACCESS replies write the form data locally through
                // UpdateRegisterData; any other code just returns the server's message.
                if (rm.ReCode == "FAL" || rm.ReCode == "ACCESS")
                {
                    bool infoupdate = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).UpdateRegisterData(zctype, activeNumber, registcode, usercode, userfullname, province, city, person, persontel, zcnum, regtype, chkObjs, readataVirual(), "RalmevelSystemData");
                    if (!infoupdate)
                    {
                        return Content("保存失败,错误原因：保存注册信息失败！");
                    }
                }
                return Content(rm.ReMessage);
            }
            catch
            {
            }
            // Reached only when an exception escaped the outer try.
            return View();
        }

        #endregion

        #region 激活软件
        /// <summary>
        /// 激活软件
        /// </summary>
        /// <returns></returns>
        public ActionResult jihuosavedata()
        {
            // Activates the installation: submits the encrypted registration code, then acts on
            // ReCode. FAL stores the request, ACCESS unpacks and checks the licence and saves it,
            // and Stop reports a disabled account.
            try
            {
                RegModel rm = new RegModel();
                string activeNumber = "";
                string regId = string.Empty;
                string usercode = Request.Form["usercode"].ToString();
                string userfullname = Request.Form["userfullname"].ToString();
                string person = Request.Form["person"].ToString();
                string persontel = Request.Form["persontel"].ToString();
                string zcnum = Request.Form["zcnum"].ToString();
                string zctype = Request.Form["zctype"].ToString();
                string regtype = Request.Form["regtype"].ToString();
                string province = Request.Form["province"].ToString();
                string city = Request.Form["city"].ToString();
                string chkObjs = Request.Form["chkObjs"].ToString();


                // The first cell of the first full registration-info row becomes activeNumber, and
                // the form values are saved with it.
                var ChangeBillInfoTable = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetAllRegisterInfo(readataVirual(), "RalmevelSystemData");
                if (ChangeBillInfoTable != null && ChangeBillInfoTable.Rows.Count != 0)
                {
                    activeNumber = ChangeBillInfoTable.Rows[0][0].ToString();
                    WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).SaveRegSoftware(usercode, userfullname, province, city, zctype, person, persontel, zcnum, regtype, chkObjs, activeNumber, readataVirual(), "RalmevelSystemData");

                }
                else
                {
                    // This branch only runs when the table is null or empty. zctype "0001" or
                    // "00003" gets a new id; for other types a null table throws into the outer
                    // catch, and an empty one always reaches GenerateId.
                    if (zctype == "0001" || zctype == "00003")
                    {
                        activeNumber = GenerateId();
                    }
                    else
                    {
                        DataTable dt = ChangeBillInfoTable;
                        if (dt.Rows.Count > 0)
                        {
                            activeNumber = dt.Rows[0][0].ToString();
                            WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).SaveRegSoftware(usercode, userfullname, province, city, zctype, person, persontel, zcnum, regtype, chkObjs, activeNumber, readataVirual(), "RalmevelSystemData");
                        }
                        else
                        {
                            activeNumber = GenerateId();
                        }
                    }
                }
                var registcode = "WLTGY" + GetPCMACaddress(readataVirual());
                try
                {
                    ////加密上送服务器信息
                    var paren = new Dictionary<string, object>();
                    // Only the encrypted registration code and a service key are sent for
                    // activation.
                    paren.Add("RegistCode", MD5Encrypt(registcode.ToString().Trim(), "CHANGEME"));
                    paren.Add("Skey", "YOUR_WORD_SKEY");

                    XmlNodeList xnList = SeviceHelperr.QuerySoapWebService(SeviceHelperr.RegServiceUrl, "GetActivateRegInfoNew", paren).DocumentElement.ChildNodes;
                    string s = string.Empty;
                    foreach (XmlNode xn in xnList)
                    {
                        s += xn.InnerText;
                    }
                    rm = (RegModel)Newtonsoft.Json.JsonConvert.DeserializeObject(s, typeof(RegModel));

                }

                catch (Exception ex)
                {
                    // Unlike registration, the message here starts with the exception text.
                    return Content(ex + "注册时发生网络错误，请重试！");
                }


                // An exception while reading the lifetime row returns its message and stops
                // activation before ReCode is examined.
                if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegister("RalmevelSystemData"))
                {
                    DataTable dTableRegist = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetUserLife(readataVirual(), "RalmevelSystemData");

                    try
                    {
                        if (dTableRegist.Rows.Count > 0 && dTableRegist.Rows[0][0].ToString() != "")
                        {
                            string liftime = dTableRegist.Rows[0][0].ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        return Content(ex.Message);
                    }
                }
                // FAL means the request is pending: the form is stored through Updatep and the
                // user is told to wait.
                if (rm.ReCode == "FAL")
                {
                    if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).Updatep(zctype, activeNumber, registcode, usercode, userfullname, province, city, person, persontel, zcnum, regtype, chkObjs, readataVirual(), "RalmevelSystemData"))
                    {
                        return Content("注册申请正在提交，请稍后！");
                    }
                    else
                    {
                        return Content("保存失败,错误原因：保存注册信息失败！");
                    }
                }
                // ACCESS carries an RSA-encrypted ReValue which, once decrypted, splits on '_'
                // into the DES-hex registration code, end time, user count and type. Fewer than
                // four parts or a non-numeric count throws and returns 注册失败！.
                if (rm.ReCode == "ACCESS")
                {
                    try
                    {
                        bool flag = false;
                        string[] Validitydata = ClassLibraryMD.RSAHelper.DecryptString(rm.ReValue).Split('_');
                        int rcount = int.Parse(Validitydata[2]);
                        string rcode = MD5Decrypt(Validitydata[0], "CHANGEME");
                        string time = Validitydata[1];
                        // regtype is replaced by the licence type from the server, so the later
                        // save uses the server's value, not the form's.
                        regtype = Validitydata[3];

                        // The licence must carry this machine's own registration code; a code
                        // issued for other hardware or another virtual name is rejected.
                        if (rcode.ToString() != registcode)
                        {
                            return Content("注册服务器与此不符，请重新注册！");
                        }
                        Model.Belrator_Register regCapital = new Model.Belrator_Register();
                        try
                        {
                            // Pchardware comes from the first cell of GetDataBy; any failure
                            // leaves it null and activation continues.
                            DataTable dttt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetDataBy(readataVirual(), "RalmevelSystemData");

                            regCapital.Pchardware = dttt.Rows[0][0].ToString();
                        }
                        catch
                        {
                        }

                        // Registration date is today as yyyy-MM-dd; the end time is taken verbatim
                        // from the licence and may be empty.
                        regCapital.RegisterTime = DateTime.Now.ToString("yyyy-MM-dd");
                        regCapital.RegisterEndTime = time;
                        regCapital.RegisterUsercount = rcount.ToString();
                        regCapital.RegisterHardWareInfo = rcode.ToString();
                        regCapital.Type = regtype.ToString();

                        // flag becomes true whenever GetRegister is true, whatever UpdateWltdata
                        // returns; when GetRegister is false, flag stays false and the
                        // save-failure message is returned.
                        if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegister("RalmevelSystemData"))
                        {
                            flag = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).UpdateWltdata(regCapital, readataVirual(), "RalmevelSystemData");
                            flag = true;

                        }

                        // Number of users currently registered, compared below with the licensed
                        // count.
                        int reCount = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetUserRegisterCount(readataVirual(), DBName);

                        if (flag)
                        {
                            bool retureFlag = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).DelImieInfo(registcode, activeNumber, readataVirual(), "RalmevelSystemData");
                            if (retureFlag)
                            {
                                // Only a licence with no end time whose count is below the current
                                // users triggers DelAllRegisterUser. For example, 5 licensed
                                // against 7 registered with an empty time deletes all users. If
                                // that delete fails, control falls through and ends at View().
                                if (reCount > rcount)
                                {
                                    if (time == "")
                                    {


                                        bool delflag = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).DelAllRegisterUser(readataVirual(), DBName);
                                        if (delflag)
                                        {
                                            return Content("激活成功，感谢您使用物联通产品！");
                                        }
                                    }
                                    else
                                    {
                                        return Content("激活成功，感谢您使用物联通产品！");
                                    }
                                }
                                else
                                {
                                    return Content("激活成功，感谢您使用物联通产品！");
                                }
                            }
                            else
                            {
                                // When DelImieInfo reports false, IsNullRegisterData stores the
                                // form data and success is still reported.
                                WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).IsNullRegisterData(zctype, activeNumber, registcode, usercode, userfullname, province, city, person, persontel, zcnum, regtype, chkObjs, readataVirual(), "RalmevelSystemData");
                                return Content("激活成功，感谢您使用物联通产品！");

                            }
                        }
                        else
                        {
                            return Content("注册时数据保存失败！");
                        }
                    }
                    catch (Exception ex)
                    {
                        return Content("注册失败！");
                    }
                }

                // Stop marks an account disabled on the server side.
                if (rm.ReCode == "Stop")
                {
                    return Content("此账户已停用,请联系开发商！");
                }
                // Any other ReCode, including a null one, returns the view.
                return View();

            }
            catch
            {

            }
            return View();
        }
        #endregion

        #region DES解密
        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="CDKEY"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public string MD5Decrypt(string CDKEY, string sKey)
        {
            // Uses DES despite the method name. CDKEY must be hex, two characters per byte, and an
            // odd trailing character is ignored. Key and IV are the same ASCII bytes of sKey,
            // which must be 8 bytes long or the Key setter throws. The default CBC mode and PKCS7
            // padding apply, matching MD5Encrypt.
            DESCryptoServiceProvider tripDES = new DESCryptoServiceProvider();
            byte[] buffer = new byte[CDKEY.Length / 2];
            for (int x = 0; x < CDKEY.Length / 2; x++)
            {
                int i = (Convert.ToInt32(CDKEY.Substring(x * 2, 2), 16));
                buffer[x] = (byte)i;
            }

            tripDES.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            tripDES.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, tripDES.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(buffer, 0, buffer.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            // Plaintext is decoded with Encoding.Default, the same encoding MD5Encrypt used, so a
            // round trip on the same machine returns the original string.
            return System.Text.Encoding.Default.GetString(ms.ToArray());

        }

        #endregion

        #region 取MAC
        /// <summary>
        /// 取MAC
        /// </summary>
        /// <param name="virtualname"></param>
        /// <returns></returns>
        public string GetPCMACaddress(string virtualname)
        {
            // With a virtual name, runs getmac /v and reads its whole output, lower-cased and
            // split on CRLF. Each line containing 本地连接 adds its first dash-separated MAC with
            // dashes removed, so 00-1a-2b-3c-4d-5e becomes 001a2b3c4d5e. The result ends with ","
            // and the name, as in "001a2b3c4d5e,App".
            string p_ComputerKey = "";

            if (!string.IsNullOrEmpty(virtualname))
            {
                Process p = new Process();
                p.StartInfo = new ProcessStartInfo("getmac", "/v");
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                string[] sTemp = Regex.Split(p.StandardOutput.ReadToEnd().ToLower(), "\r\n");
                for (int i = 0; i < sTemp.Length; i++)
                {
                    if (sTemp[i].Contains("本地连接"))
                    {
                        try
                        {
                            p_ComputerKey += Regex.Match(sTemp[i], @"\w+\-\w+\-\w+\-\w+\-\w+\-\w\w").Value.Replace("-", "");
                        }
                        catch
                        {

                        }
                    }
                }
                return p_ComputerKey + "," + virtualname;
            }
            else
            {
                // An empty virtual name uses the registry and network-interface overload instead,
                // so the two forms of the code are not interchangeable.
                return GetPCMACaddress();
            }

        }
        #endregion

        #region DES加密
        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="CDKEY"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public string MD5Encrypt(string CDKEY, string sKey)
        {
            // Uses DES with the same key/IV rule as MD5Decrypt. The Encoding.Default bytes are
            // padded to a multiple of 8, and each cipher byte is written as two uppercase hex
            // digits: a 10-byte input pads to 16 bytes, giving 32 characters, and an 8-byte input
            // gains a full padding block, also giving 32.
            DESCryptoServiceProvider tripDES = new DESCryptoServiceProvider();

            byte[] buffer = Encoding.Default.GetBytes(CDKEY);
            tripDES.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            tripDES.IV = System.Text.Encoding.ASCII.GetBytes(sKey);
            MemoryStream ms = new MemoryStream();

            CryptoStream cs = new CryptoStream(ms, tripDES.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(buffer, 0, buffer.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();

        }


        #endregion

        /// <summary>
        /// Builds a hardware string from the GUID value under HKCU Software\WGUID\WID, created if
        /// missing, followed by the MACs of PCI network adapters. It depends on interface
        /// enumeration order, and any failure yields whatever was built so far.
        /// </summary>
        public string GetPCMACaddress()
        {
            string p_ComputerKey = "";
            try
            {
                RegistryKey dds = Registry.CurrentUser.CreateSubKey("Software\\WGUID\\WID");
                if (dds != null)
                {
                    var regid = dds.GetValue("GUID");
                    if (regid == null)
                    {
                        p_ComputerKey = p_ComputerKey ?? "";
                    }
                    else if (regid.ToString() != "")
                    {
                        p_ComputerKey += regid.ToString();
                    }
                }


                string key = @"SYSTEM\CurrentControlSet\Control\Network\{4D36E972-E325-11CE-BFC1-08002BE10318}\";
                string mac11 = string.Empty;

                try
                {


                    foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // Only Ethernet and Wi-Fi interfaces with a non-empty physical address are
                        // considered.
                        if (ni.NetworkInterfaceType != NetworkInterfaceType.Ethernet && ni.NetworkInterfaceType != NetworkInterfaceType.Wireless80211)
                        {
                            continue;
                        }
                        if (ni.GetPhysicalAddress().ToString().Length == 0)
                        {
                            continue;
                        }
                        // The adapter's Connection key in the network class registry gives its
                        // PnpInstanceID; only adapters whose ID contains "PCI" add their MAC, as
                        // PhysicalAddress.ToString() hex without separators.
                        string connectionKey11 = key + ni.Id + @"\Connection";
                        RegistryKey connectionReg = Registry.LocalMachine.OpenSubKey(connectionKey11, false);
                        if (connectionReg != null)
                        {
                            string pnpInstanceID = connectionReg.GetValue("PnpInstanceID", "").ToString();
                            int mediaSubType = Convert.ToInt32(connectionReg.GetValue("MediaSubType", 0));

                            if (pnpInstanceID.Length > 3 &&
                                pnpInstanceID.IndexOf("PCI") >= 0)
                            {
                                mac11 += ni.GetPhysicalAddress().ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                p_ComputerKey += mac11.Replace(":", "");

            }
            catch
            {
            }
            return p_ComputerKey;
        }
        /// <summary>
        /// 生成id号
        /// </summary>
        /// <returns></returns>
        private string GenerateId()
        {
            // Each factor (b + 1) lies in 1..256, and sixteen of them overflow long, so the
            // product wraps silently in the default unchecked context. Subtracting the current
            // ticks and formatting with {0:x} gives lowercase hex; a negative result prints as 16
            // two's-complement digits. Uniqueness rests on the random GUID bytes and the clock.
            long result = 1;
            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                result *= (int)(b + 1);
            }

            return string.Format("{0:x}", result - DateTime.Now.Ticks);
        }

        #endregion

        #region 手机绑定
        /// <summary>
        /// 登陆手机
        /// </summary>
        /// <returns></returns>
        public ActionResult LoginInformation()
        {
            return View();
        }

        /// <summary>
        /// 登陆注册记录
        /// </summary>
        /// <param name="username"></param>
        /// <param name="telxno"></param>
        /// <param name="telnumber"></param>
        /// <param name="telno"></param>
        /// <param name="pagesize"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public ActionResult GetLoginData(string username, string telxno, string telnumber, string telno, int pagesize, int page)
        {
            // Because str1 is cleared, the first test below never matches and both other branches
            // leave Localvitual as "", so the login query always uses the empty virtual name.
            string Localvitual = "";
            string path1 = System.Web.HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');//AllCustomManage
            string path2 = System.Web.HttpContext.Current.Server.MapPath("/").TrimEnd('\\');//WebGJ_UI
            int index1 = path1.LastIndexOf("\\");
            int index2 = path2.LastIndexOf("\\");
            string str1 = path1.Substring(index1 + 1);
            string str2 = path2.Substring(index2 + 1);
            str1 = "";
            if (str1 == "示例软件平台")
            {
                Localvitual = "";
            }
            else if (str1.ToUpper().Trim() != str2.ToUpper().Trim())
            {
                Localvitual = str1;

            }
            else
            {
                Localvitual = "";
            }
            // Syncs the server's device list into Belrator_RegisterUser first, so devices known
            // only to the server appear in this query. A SOAP failure there is not caught and ends
            // this action.
            GetServiceDeviceID();
            DataTable dTable = new DataTable();
            // Unregistered installs keep an empty, column-less table, which gives zero rows and a
            // Total of 0.
            if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetRegister("RalmevelSystemData"))
            {
                dTable = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetLoginData(telnumber, username, telxno, telno, Localvitual, DBName);
            }
            DataTable retTable = dTable.Clone();
            var data = new AjaxTableResult<object> { };
            // page is a starting row index; unlike GetRegisteList, Total here is the full row
            // count before paging.
            for (int i = page; i < (page + pagesize) && i < dTable.Rows.Count; i++)
            {
                retTable.Rows.Add(dTable.Rows[i].ItemArray);
            }
            data.dTable = retTable;
            data.Result = true;
            data.Total = dTable.Rows.Count;
            return Content(JsonConvert.SerializeObject(data));
        }
        #endregion

        #region 数据迁移
        /// <summary>
        /// Status code read by RegSoftware to choose its label; "1", "999", "100" and "888" have
        /// their own branches there.
        /// </summary>
        public string shoqtype = "";
        #endregion 数据迁移

        /// <summary>
        /// Converts DataTables to JSON for GetRegister.
        /// </summary>
        private EVTAVIA.DBUtility.JsonHelper DataToJson = new EVTAVIA.DBUtility.JsonHelper();

        #region 解绑
        /// <summary>
        /// Unbinds a device. jiebangstring is comma-separated as binding key, login id, IMEI and
        /// login name; fewer than four parts throw. The first folder-name test maps the app named
        /// 示例软件平台 to an empty virtual name.
        /// </summary>
        public ActionResult jiebang(string jiebangstring)
        {
            string Localvitual = "";
            //获取当前应用程序的路径
            string path1 = System.Web.HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');//AllCustomManage
            string path2 = System.Web.HttpContext.Current.Server.MapPath("/").TrimEnd('\\');//WebGJ_UI
            int index1 = path1.LastIndexOf("\\");
            int index2 = path2.LastIndexOf("\\");
            string str1 = path1.Substring(index1 + 1);
            string str2 = path2.Substring(index2 + 1);
            if (str1 == "示例软件平台")
            {
                Localvitual = "";
            }
            else if (str1.ToUpper().Trim() != str2.ToUpper().Trim())
            {
                Localvitual = str1;

            }
            else
            {
                Localvitual = "";
            }

            var jiebang = "";
            var Login_Id = "";
            var Imei = "";
            var loginname = "";
            string[] newjiebangstring = jiebangstring.Split(',');
            Login_Id = newjiebangstring[1];
            jiebang = newjiebangstring[0];
            Imei = newjiebangstring[2];
            loginname = newjiebangstring[3];
            // An empty login id is replaced with a new GenerateId so the server receives a
            // non-empty Sysid.
            if (string.IsNullOrEmpty(Login_Id))
            {
                Login_Id = GenerateId();
            }
            else
            {
                Login_Id = newjiebangstring[1];
            }

            // State "1" is sent for unbinding; Leaving sends "2" for a disable through the same
            // call.
            RegModel rm = tijiaozc(Login_Id, jiebang, Imei, loginname, "1");
            // FAL stores the login id, generated or given, against the binding key locally and
            // returns the server's message.
            if (rm.ReCode == "FAL")
            {

                WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).UpdateUserUpID(jiebang, Login_Id, Localvitual, DBName);
                return Content(rm.ReMessage);
            }
            if (rm.ReCode == "ACCESS")
            {
                // ACCESS clears the device locally by IMEI; the server's message is prefixed to
                // the local outcome.
                if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).UpdateOne(Imei, Localvitual, DBName))
                {
                    return Content(rm.ReMessage + "设备解除成功！");
                }
                else
                {
                    return Content(rm.ReMessage + "设备解除失败！");
                }
            }
            return Content("设备解除失败！");
        }

        /// <summary>
        /// Sends a device state change to ExchangeMobileNew with fixed Btypeid, Compary and zctype
        /// values plus the account code from ZTCode. Network or parse errors are not caught here
        /// and reach the calling action.
        /// </summary>
        private RegModel tijiaozc(string billnumberid, string guuid, string imiee, string loginname, string state)
        {
            var registcode = "WLTGY" + GetPCMACaddress(readataVirual()).Trim();

            ////加密上送服务器信息
            Hashtable hash = new Hashtable();
            hash.Add("Registcode", MD5Encrypt(registcode.ToString().Trim(), "CHANGEME"));
            hash.Add("Btypeid", "1");
            hash.Add("Compary", "1");
            hash.Add("MobileNumber", imiee);
            hash.Add("Username", loginname);
            hash.Add("Sysid", billnumberid.Trim());
            hash.Add("ztcode", ZTCode);
            hash.Add("states", state);
            hash.Add("zctype", "0");
            XmlNodeList xnList = SeviceHelperr.QuerySoapWebService(SeviceHelperr.RegServiceUrl, "ExchangeMobileNew", hash).DocumentElement.ChildNodes;
            string s = string.Empty;
            foreach (XmlNode xn in xnList)
            {
                s += xn.InnerText;
            }
            return (RegModel)Newtonsoft.Json.JsonConvert.DeserializeObject(s, typeof(RegModel));
        }
        #endregion

        #region 在职禁用
        /// <summary>
        /// Disables a device when deleted is "0" and otherwise re-enables it, using the same
        /// four-part jiebangstring as jiebang.
        /// </summary>
        public ActionResult Leaving(string jiebangstring, string deleted)
        {
            RegModel rm = new RegModel();

            string Localvitual = "";
            //获取当前应用程序的路径
            string path1 = System.Web.HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');//AllCustomManage
            string path2 = System.Web.HttpContext.Current.Server.MapPath("/").TrimEnd('\\');//WebGJ_UI
            int index1 = path1.LastIndexOf("\\");
            int index2 = path2.LastIndexOf("\\");
            string str1 = path1.Substring(index1 + 1);
            string str2 = path2.Substring(index2 + 1);
            if (str1 == "示例软件平台")
            {
                Localvitual = "";
            }
            else if (str1.ToUpper().Trim() != str2.ToUpper().Trim())
            {
                Localvitual = str1;

            }
            else
            {
                Localvitual = "";
            }

            var jiebang = "";
            var Login_Id = "";
            var Imei = "";
            var loginname = "";
            string[] newjiebangstring = jiebangstring.Split(',');
            Login_Id = newjiebangstring[1];
            jiebang = newjiebangstring[0];
            Imei = newjiebangstring[2];
            loginname = newjiebangstring[3];
            if (string.IsNullOrEmpty(Login_Id))
            {
                Login_Id = GenerateId();
            }
            else
            {
                Login_Id = newjiebangstring[1];
            }
           
            bool IsTrue = false;
            // The disable path tells the server first (state "2"), then marks the device locally;
            // the local result alone decides the message.
            if (deleted == "0")
            {
                rm = tijiaozc(Login_Id, jiebang, Imei, loginname, "2");
                IsTrue = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).LeavingorRestong(jiebang, "1", Localvitual, DBName);
            }
            else
            {
                
                // Restoring is refused when active devices (DELETED='0') already meet the licensed
                // count. With 5 licensed and 5 active, the restore stops here.
                int itotal = SQLDBManger.getDbHelper(DBName).Query("SELECT * FROM BELRATOR_REGISTERUSER WHERE DELETED='0'").Tables[0].Rows.Count;
                int iZhuceCount = 0;
                // The licensed count is read from BELRATOR_DATA, filtered by Virtual when a
                // virtual name exists, with single quotes doubled inside the literal. An empty
                // count leaves iZhuceCount at 0, so every restore is refused.
                if (!string.IsNullOrEmpty(SQLDBManger.getDbHelper(DBName).Query("SELECT REGISTERUSERCOUNT FROM RalmevelSystemData.DBO.BELRATOR_DATA"
                        + (string.IsNullOrEmpty(Localvitual) ? "" : " where Virtual='" + Localvitual.Replace("'", "''") + "'")).Tables[0].Rows[0]["REGISTERUSERCOUNT"].ToString()))
                {
                    iZhuceCount = int.Parse(SQLDBManger.getDbHelper(DBName).Query("SELECT REGISTERUSERCOUNT FROM RalmevelSystemData.DBO.BELRATOR_DATA"
                        + (string.IsNullOrEmpty(Localvitual) ? "" : " where Virtual='" + Localvitual.Replace("'", "''") + "'")).Tables[0].Rows[0]["REGISTERUSERCOUNT"].ToString());
                }
                if (itotal >= iZhuceCount)
                {
                    return Content("本操作将导致在用设备台数超出注册用户数，请先解除其他设备再进行恢复操作");
               }
                // The server is told to recover the device before the local flag is cleared; the
                // reply is not examined.
                Recovery( jiebangstring);
                IsTrue = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).LeavingorRestong(jiebang, "0", Localvitual, DBName);
            }


            if (IsTrue)
            {
                return Content("操作成功！");
            }
            return Content("操作失败！");
        }

        #region 用于注册时做恢复
        /// <summary>
        /// 用于注册时做恢复
        /// </summary>
        /// <returns></returns>
        private RegModel Recovery(string jiebangstring)
        {

            // Re-parses the same four-part string; only the IMEI, the registration code and the
            // account code are sent to RecoveryExchangeMobileNew.
            var imiee = "";
            var Login_Id = "";
            var Imei = "";
            var loginname = "";
            string[] newjiebangstring = jiebangstring.Split(',');
            Login_Id = newjiebangstring[1];
            jiebangstring = newjiebangstring[0];
            Imei = newjiebangstring[2];
            loginname = newjiebangstring[3];
            if (Login_Id == null || Login_Id.ToString().Trim() == "")
            {
                Login_Id = GenerateId();
            }
            else
            {
                Login_Id = newjiebangstring[1];
            }


            imiee = Imei;

            var registcode = "WLTGY" + GetPCMACaddress(readataVirual()).Trim();

            ////加密上送服务器信息
            Hashtable hash = new Hashtable();

            hash.Add("Registcode", MD5Encrypt(registcode.ToString().Trim(), "CHANGEME"));
            hash.Add("MobileNumber", imiee);
            hash.Add("ztcode", ZTCode);
            hash.Add("zctype", "0");
            XmlNodeList xnList = SeviceHelperr.QuerySoapWebService(SeviceHelperr.RegServiceUrl, "RecoveryExchangeMobileNew", hash).DocumentElement.ChildNodes;
            string s = string.Empty;
            foreach (XmlNode xn in xnList)
            {
                s += xn.InnerText;
            }
            return (RegModel)Newtonsoft.Json.JsonConvert.DeserializeObject(s, typeof(RegModel));
        }
        #endregion

        #region 从服务器取最新设备启用状态
        /// <summary>
        /// 从服务器取最新设备启用状态
        /// </summary>
        private void GetServiceDeviceID()
        {

            // Fetches the server's device list for this registration code and adds any device
            // missing locally.
            var hardwareCode = GetPCMACaddress(readataVirual());

            Dictionary<string, object> paren = new Dictionary<string, object>();
            paren.Add("RegistCode", MD5Encrypt("WLTGY" + hardwareCode.ToString().Trim(), "CHANGEME"));
            paren.Add("IsDealer", "0");
            paren.Add("ZTCode", ZTCode);
            paren.Add("Skey", "YOUR_ADR_SKEY");


            // A network failure here is outside the try below and reaches GetLoginData.
            XmlNodeList xnList = SeviceHelperr.QuerySoapWebService(SeviceHelperr.RegServiceUrl, "GetDeviceList", paren).DocumentElement.ChildNodes;
            string s = string.Empty;
            foreach (XmlNode xn in xnList)
            {
                s += xn.InnerText;
            }

            try
            {
                List<RegisterUserInfo> allUserRegister = (List<RegisterUserInfo>)Newtonsoft.Json.JsonConvert.DeserializeObject(s, typeof(List<RegisterUserInfo>));

                for (int i = 0; i < allUserRegister.Count; i++)
                {
                    // Only devices with no local login row by DeviceID are inserted, so repeated
                    // syncs do not add duplicates for already-known devices.
                    if (WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetLoginData(allUserRegister[i].DeviceID, readataVirual(), DBName).Rows.Count <= 0)
                    {

                        var deleteds = "0";
                        // Server state "2" is stored as Deleted '1'; every other state is stored
                        // as active, Deleted '0'.
                        if (allUserRegister[i].State == "2")
                        {
                            deleteds = "1";
                        }
                        else
                        {
                            deleteds = "0";
                        }
                        // Login fields are left empty; DeviceID, virtual name and BeginDate have
                        // single quotes doubled, and BeginDate becomes logindate.
                        var sqlInsert = "INSERT INTO Belrator_RegisterUser (guid,loginid,UserName,UsePeople,Imie,IsStop,Virtual,Deleted,logindate) values('" + GenerateId() + "','" + "" + "','"
                            + "" + "','" + "" + "','" + (allUserRegister[i].DeviceID ?? "").Replace("'", "''") + "','" + "" + "','" + readataVirual().Replace("'", "''") + "','" + deleteds + "','"
                            + (allUserRegister[i].BeginDate ?? "").ToString().Replace("'", "''") + "'); ";
                        SQLDBManger.getDbHelper(DBName).ExcueNoQuery(sqlInsert);
                    }
                }

            }
            catch (Exception ex)
            {
            }

        }
        #endregion

        #endregion  
    }
}
