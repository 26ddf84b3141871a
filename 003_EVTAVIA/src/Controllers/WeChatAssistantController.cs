using Model;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DBUtility.WEBEditionName;
using System.Xml;
using DBUtility;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.Collections.Generic;
using Model.JSONModel;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// Actions return either views whose data travel in ViewBag or plain text via Content, and the
    /// pages compare that text against fixed messages such as "ok", "True" or "保存成功".
    /// </summary>
    public class WeChatAssistantController : BaseController
    {
        #region 微信小助手信息保存
        public ActionResult InformationSetting()
        {
            return View();
        }

        /// <summary>
        /// 查询微信登陆信息
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public ActionResult InformationSettingQuery(int page, int pagesize)
        {
            // Loads every WeChat user row (filter 1=1) and pages it in memory. page is used as the
            // zero-based index of the first row, not as a page number, so page=20 and pagesize=10
            // copy rows 20 to 29.
            DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).Getdatatable(DBName, " 1=1 ");
            // Clone copies only the schema, so dt1 starts empty with the same columns and rows can
            // be added from their ItemArray.
            DataTable dt1 = dt.Clone();
            AjaxTableResult<object> res = new AjaxTableResult<object>();

            // The second bound stops at the end of the table: with 25 rows, page=20 and
            // pagesize=10 yield rows 20 to 24.
            for (int i = page; i < (page + pagesize) && i < dt.Rows.Count; i++)
            {
                    dt1.Rows.Add(dt.Rows[i].ItemArray);
            }
            res.dTable = dt1;
            res.Result = true;
            // Total is the full row count, not the number of rows returned, so the grid can
            // compute its pager.
            res.Total = dt.Rows.Count;
            return Content(Newtonsoft.Json.JsonConvert.SerializeObject(res));
        }
        public ActionResult DelInformationSetting()
        {
            string wxuserid = Request["wxuserid"];
            BaseWEBEditionName baeobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            // The row is read before the deletes because setapiDel needs its columns, and after
            // Deletedata it would be gone.
            DataTable Codedt=baeobj.Getdatatable(DBName, " sysid='" + SqlValue(wxuserid) + "'");
            // The remote service is told about the removal first. Its reply is ignored, so the
            // local deletes run whatever it returns.
            setapiDel(Codedt);
            bool isone = baeobj.Deletedata(DBName, wxuserid);
            bool istwo = baeobj.deleteretypeuserdata(DBName, wxuserid);
            // "ok" needs both the user row and its role links to be deleted; any other combination
            // returns the failure text.
            if (isone && istwo)
            {
                return Content("ok");
            }
            else
            {
                return Content("解除失败");
            }
        }


        /// <summary>
        /// Builds the same Belrator_UserWeChatModel payload as setapi from the first row of dt and
        /// sends it to DeleteUserWeiXin. dt must hold at least one row or Rows[0] throws.
        /// </summary>
        private string setapiDel(DataTable dt)
        {
            string url = SeviceHelperr.WXSerUrl;
            BaseWEBEditionName baeobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            DataTable dtt = baeobj.NewGetlistVirtual(EditionName, readataVirual(),DBName);
            string virtualname = readataVirual();
            Belrator_UserWeChatModel wm = new Belrator_UserWeChatModel();
            // The fixed prefix is added to the machine code only when EditionName contains "FZ",
            // as in setapi and savedata.
            wm.Codenumber = (EditionName.Contains("FZ") ? "ELBERIX" : "") + baeobj.GetPCMACaddress(readataVirual());
            wm.ZTDBName = DBName;
            // ZTName comes from the first row of the account-set list for this virtual directory,
            // so that list must not be empty.
            wm.ZTName = dtt.Rows[0]["ztname"].ToString();
            wm.SysID = dt.Rows[0]["SysID"].ToString();
            wm.WeChatID = dt.Rows[0]["WeChatID"].ToString();
            wm.LoginID = dt.Rows[0]["LoginID"].ToString();
            wm.Mobile = dt.Rows[0]["Mobile"].ToString();
            wm.Person = dt.Rows[0]["Person"].ToString();
            wm.State = dt.Rows[0]["State"].ToString();
            wm.Comment = dt.Rows[0]["Comment"].ToString();
            wm.Cfilldt = dt.Rows[0]["Cfilldt"].ToString();

            // The JSON goes into the query string as is. Unlike UploadMiniProgramUserInfo, it is
            // not passed through Uri.EscapeDataString.
            string jsonstr = JsonConvert.SerializeObject(wm, new DataTableConverter());

            // Host override: a non-empty WXSerUrl on this virtual directory's company row replaces
            // the default host from SeviceHelperr.
            DataTable cdt = baeobj.Newgetdatatable(" 1=1 and virtual='" + virtualname + "' ");
            if (cdt != null && cdt.Rows.Count != 0 && !string.IsNullOrEmpty(cdt.Rows[0]["WXSerUrl"].ToString()))
            {
                url = cdt.Rows[0]["WXSerUrl"].ToString();
            }

            string strres = SeviceHelperr.GETPage("http://" + url + "/WebService.asmx/DeleteUserWeiXin?jsonvalue=" + jsonstr);
            return strres;
        }

        #endregion
        #region 公司配置保存
        public ActionResult Companyinformation()
        {
            // isurl becomes "true" only when the password equals a configured value, ignoring
            // case, and the login name is the literal super user name. It is set as a string here,
            // while V_ConnConfiguration sets a bool.
            if (PassWord.ToUpper() == "<SUPER_PASSWORD>".ToUpper() && LoginName.ToUpper() == "超级用户")
            {
                ViewBag.isurl = "true";
            }
            else
            {
                ViewBag.isurl = "false";
            }
            // Its bool result is not used here; the call only fills ViewBag.
            GetReadData();
            ViewBag.password = PassWord;
            return View();
        }

        /// <summary>
        /// Fills ViewBag from the company row of the current virtual directory and returns true.
        /// When no row exists, it seeds a fresh GUID as the company id plus the default host, and
        /// returns false.
        /// </summary>
        private bool GetReadData()
        {
            string virname = readataVirual();
            DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).Newgetdatatable(" 1=1 and virtual='" + virname + "' ");
            if (dt != null && dt.Rows.Count != 0)
            {
                ViewBag.comparyid = dt.Rows[0]["sysid"].ToString();
                ViewBag.userfullname = dt.Rows[0]["compary"].ToString();
                ViewBag.hy = dt.Rows[0]["industry"].ToString();
                // Area is stored as province-city, the way SaveData writes it, so the two parts of
                // the split fill province and city. A stored value with no '-' gives one element,
                // and area[1] throws.
                string[] area = dt.Rows[0]["area"].ToString().Split('-');
                ViewBag.shen = area[0];
                ViewBag.shi = area[1];
                ViewBag.person = dt.Rows[0]["person"].ToString();
                ViewBag.persontel = dt.Rows[0]["mobile"].ToString();
                // An empty WXSerUrl column shows the default service host, so the form never
                // displays a blank host.
                if (string.IsNullOrEmpty(dt.Rows[0]["WXSerUrl"].ToString()))
                {
                    ViewBag.WXSerUrl = SeviceHelperr.WXSerUrl;
                }
                else
                {
                    ViewBag.WXSerUrl = dt.Rows[0]["WXSerUrl"].ToString();
                }

                ViewBag.comment = dt.Rows[0]["Comment"].ToString();
                ViewBag.PCUrl = dt.Rows[0]["PCUrl"].ToString();
                ViewBag.PCPort = dt.Rows[0]["PCPort"].ToString();
                return true;
            }
            else
            {
                // The new GUID is only shown. SaveData ignores the posted id when no company row
                // exists and makes its own.
                ViewBag.comparyid = Guid.NewGuid().ToString();
                ViewBag.WXSerUrl = SeviceHelperr.WXSerUrl;
                return false;
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveCompanyinformation()
        {
            string _comparyid = Request["comparyid"]; //唯API 编码
            string _userfullname = Request["userfullname"]; //公司名称
            string _person = Request["person"]; //联系人
            string _persontel = Request["persontel"]; //联系方式
            string _hy = Request["hangye"]; //行业
            string _shen = Request["province"]; //省
            string _shi = Request["city"]; //市
            string PCUrl = Request["PCUrl"];
            string PCPort = Request["PCPort"];
            string WXSerUrl = Request["WXSerUrl"];
            string comment = Request["comment"];

            // The result is plain text: "保存成功", a validation message, "保存失败" or the remote error
            // text.
            string id = SaveData(_comparyid, _userfullname, _person, _persontel, _hy, _shen, _shi, PCUrl, PCPort, WXSerUrl, comment);

            return Content(id);
        }

        /// <summary>
        /// Validates the input, then updates or inserts the single company row for this virtual
        /// directory, then pushes the stored row to the remote service.
        /// </summary>
        private string SaveData(string _comparyid, string _userfullname, string _person, string _persontel, string _hy, string _shen, string _shi, string PCUrl, string PCPort, string WXSerUrl, string comment)
        {
            // isinfo returns the literal "true" on success, otherwise the message to show.
            string isres = isinfo(_userfullname, _person, _persontel);
            string virname = readataVirual();
            if (isres == "true")
            {
                bool isone = false;
                BaseWEBEditionName baeobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
                Guid gid = Guid.NewGuid();
                string sysid = gid.ToString();

                // Province and city are joined with '-', the format GetReadData splits back; for
                // example 广东 and 深圳 become 广东-深圳.
                string area = _shen + "-" + _shi;
                // issysid looks up the row by virtual name, not by the posted id, so the posted id
                // is used as the key only when a row already exists.
                if (issysid())
                {
                    sysid = _comparyid;
                    isone = baeobj.Newupdata(DBName, sysid, _userfullname, _hy, area, _person, _persontel, PCUrl, PCPort, comment, WXSerUrl, virname);
                }
                else
                {
                    isone = baeobj.Newsavedata(DBName, sysid, _userfullname, _hy, area, _person, _persontel, PCUrl, PCPort, comment, WXSerUrl, virname);
                }
                if (isone)
                {
                    try
                    {
                        // Re-reads the row just written so the remote payload matches what is
                        // stored. If the push throws, the local save has already happened, and the
                        // exception text is returned after the failure prefix.
                        setcompapi(baeobj.Newgetdatatable(" 1=1 and virtual='" + virname + "' "));
                        return "保存成功";
                    }
                    catch (Exception ex)
                    {
                        return "提交数据到服务器失败;" + ex.Message; ;
                    }
                }
                else
                {
                    return "保存失败";
                }
            }
            else
            {
                // Validation messages come back unchanged, and no database or remote call runs for
                // invalid input.
                return isres;
            }
        }
        /// <summary>
        /// 是否存在SysID
        /// </summary>
        /// <returns></returns>
        private bool issysid()
        {
            // True when any company row exists for the current virtual directory, whatever its
            // sysid.
            string virname = readataVirual();
            DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).Newgetdatatable(" 1=1 and virtual='" + virname + "' ");
            if (dt != null && dt.Rows.Count != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks company name, then contact, then phone, and the first failing check decides the
        /// message.
        /// </summary>
        private string isinfo(string _userfullname, string _person, string _persontel)
        {
            if (string.IsNullOrEmpty(_userfullname))
            {
                return "请输公司名称";
            }
            else if (string.IsNullOrEmpty(_person))
            {
                return "请输联系人";
            }
            else
            {
                //检查手机号码格式
                string str = string.Empty;
                // The pattern is anchored only at the start. It needs a 1, then one or more
                // characters from the class of 1–9 and comma, then nine digits, so 13812345678
                // passes and trailing text is not checked. A null phone throws at ToString.
                bool ischek = System.Text.RegularExpressions.Regex.Match(_persontel.ToString().Trim(), @"^[1]+[1,2,3,4,5,6,7,8,9]+\d{9}").Success;
                if (!ischek)
                {
                    return "电话号码格式不对"; ;
                }
                return "true";
            }
        }


        /// <summary>
        /// 写数据到公司配置
        /// </summary>
        /// <param name="dt"></param>
        private void setcompapi(DataTable dt)
        {
            // Sends the company row to ComparyBaseInfoVersion and then sends the account-set list
            // through GetZT. dt must hold a row because Rows[0] is read first.
            string url = SeviceHelperr.WXSerUrl;
            Belrator_UserPCInfoModel pm = new Belrator_UserPCInfoModel();
            BaseWEBEditionName baeobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            // Unlike setapi, this adds the prefix whatever EditionName is.
            string Codenumber = "ELBERIX" + baeobj.GetPCMACaddress(readataVirual());
            // A fixed version string is sent with every company push.
            string Version = "WLTGYV7.3.0";
            pm.Codenumber = Codenumber;
            pm.SysID = dt.Rows[0]["SysID"].ToString();
            pm.Compary = dt.Rows[0]["Compary"].ToString();
            pm.Industry = dt.Rows[0]["Industry"].ToString();
            pm.Area = dt.Rows[0]["Area"].ToString();
            pm.Person = dt.Rows[0]["Person"].ToString();
            pm.Mobile = dt.Rows[0]["Mobile"].ToString();
            pm.PCUrl = dt.Rows[0]["PCUrl"].ToString();
            pm.PCPort = dt.Rows[0]["PCPort"].ToString();
            pm.Comment = dt.Rows[0]["Comment"].ToString();
            pm.WXSerUrl = dt.Rows[0]["WXSerUrl"].ToString();
            pm.Version = Version;
            string jsonstr = JsonConvert.SerializeObject(pm, new DataTableConverter());

            if (dt != null && dt.Rows.Count != 0)
            {
                if (!string.IsNullOrEmpty(dt.Rows[0]["WXSerUrl"].ToString()))
                {
                    url = dt.Rows[0]["WXSerUrl"].ToString();
                }
            }
            // The reply is not checked, and an exception from the call propagates to SaveData's
            // catch.
            SeviceHelperr.GETPage("http://" + url + "/WebService.asmx/ComparyBaseInfoVersion?jsonvalue=" + jsonstr);
            // GetZT uses the same resolved host, so both calls go to one server.
            GetZT(url);
        }

        /// <summary>
        /// 新增账套到微信账套
        /// </summary>
        private string GetZT(string WXSerUrl)
        {
            // Posts one UserPCZTModel per account set of this database and virtual directory. Each
            // is marked State "0" and uses today's date (yyyy-MM-dd) as both start and last date,
            // so two account sets give a two-element JSON array and none gives [].
            List<UserPCZTModel> zt = new List<UserPCZTModel>();
            UserPCZTModel model = null;
            BaseWEBEditionName baeobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            string pcid = baeobj.GetPCMACaddress(readataVirual());
            // The prefix is added only for FZ editions, so this PCID can differ from the
            // Codenumber that setcompapi sends.
            if (EditionName.Contains("FZ"))
            {
                pcid = "ELBERIX" + pcid;
            }
            //拿到服务器上的账套值
            DataTable dt = baeobj.NewGetlistVirtual(DBName, readataVirual());
            if (dt != null && dt.Rows.Count != 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    model = new UserPCZTModel()
                    {
                        Comment = "",
                        PCID = pcid,
                        StartDate = DateTime.Now.ToString("yyyy-MM-dd"),
                        State = "0",
                        SysID = dt.Rows[i]["ztcode"].ToString(),
                        ZTDBName = dt.Rows[i]["sqldatatbase"].ToString(),
                        ZTName = dt.Rows[i]["ztname"].ToString(),
                        LastDate = DateTime.Now.ToString("yyyy-MM-dd")
                    };
                    zt.Add(model);
                }
            }
            string jsonvalue = JsonConvert.SerializeObject(zt, new DataTableConverter());
            // Unlike the GET calls, this posts the list as a form body field named jsonvalue. It
            // returns the raw reply, which setcompapi ignores.
            return SeviceHelperr.POSTPage("http://" + WXSerUrl + "/WebService.asmx/UserPCZTyBaseInfo", "jsonvalue=" + jsonvalue);
        }



        #endregion
        #region 微信小助手保存访问方法
        /// <summary>
        /// Returns the last folder of the application root when it differs from the last folder of
        /// the site root, and "" when the app runs at the site root. For example, D:\web\site\crm
        /// against D:\web\site gives crm, while two equal paths give "". The result keys the
        /// company row through the virtual column.
        /// </summary>
        private string readataVirual()
        {
            // TrimEnd removes the trailing backslash of the directory path, so LastIndexOf finds
            // the separator before the folder name rather than the end of the string.
            string servicename = System.Web.HttpContext.Current.Server.MapPath("~/").TrimEnd('\\');
            string serviceallname = System.Web.HttpContext.Current.Server.MapPath("/").TrimEnd('\\');
            int indexservice = servicename.LastIndexOf(@"\");
            int indexserviceall = serviceallname.LastIndexOf(@"\");
            string name = servicename.Substring(indexservice + 1);
            string nameall = serviceallname.Substring(indexserviceall + 1);
            // The two names are compared ignoring case and surrounding spaces.
            if (name.ToUpper().Trim() != nameall.ToUpper().Trim())
            {
                return name;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Doubles single quotes for use inside quoted SQL literals, so O'Neil becomes O''Neil;
        /// null becomes an empty string.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }



        #endregion
        #region 添加手机关联用户
        public ActionResult AddCustomer()
        {
            // An empty or missing wxuserid matches no row, so the form opens blank for a new user.
            string wxuserid = Request["wxuserid"];
            GetData(wxuserid);
            BindEmpory();
            return View();
        }
        /// <summary>
        /// 数据保存
        /// </summary>
        /// <returns></returns>
        public ActionResult SaveCustomer()
        {
            string wxuserid = Request["wxuserid"];
            string _txtwxno = Request["yzm"];
            string _txttel = Request["tel"];
            string _txtperson = Request["fullname"];
            string _txtcmarks = Request["comment"];
            string _cblogin = Request["person"];
            BaseWEBEditionName baseobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            //验证一些值
            string isres = setapicheck(_txtwxno);
            if (isres.Contains("true"))
            {
                // A posted wxuserid makes this an edit of that user; otherwise a new GUID becomes
                // the key.
                string guidid = Guid.NewGuid().ToString();
                if (!string.IsNullOrEmpty(wxuserid))
                {
                    guidid = wxuserid;
                }
                // savedata returns a bool as text ("True" or "False") or a duplicate-code message,
                // which is why this is a case-insensitive match on "True".
                if (savedata(guidid, _txtwxno, _txttel, _txtperson, _txtcmarks, _cblogin).ToUpper() == ("True").ToUpper())
                {
                    // Re-reads the saved row and pushes it to WxuserBaseInfo. The push result is
                    // not checked, so "True" means the local save succeeded.
                    setapi(baseobj.Getdatatable(DBName, " sysid='" + SqlValue(guidid) + "'"));
                    return Content("True");
                }
                else
                {
                    return Content("保存失败！");
                }
            }
            else
            {
                return Content(isres);
            }
        }
        private void GetData(string wxuserid)
        {
            // Fills the edit form from the user row with this SysID. No matching row leaves these
            // ViewBag values unset.
            DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).Getdatatable(DBName, " SysID='" + SqlValue(wxuserid) + "'");
            if (dt != null && dt.Rows.Count != 0)
            {
                ViewBag.wxuserid = dt.Rows[0]["SysID"].ToString();
                ViewBag.yzm = dt.Rows[0]["WeChatID"].ToString();
                ViewBag.tel = dt.Rows[0]["mobile"].ToString();
                ViewBag.fullname = dt.Rows[0]["person"].ToString();
                ViewBag.comment = dt.Rows[0]["Comment"].ToString();
                ViewBag.empory = dt.Rows[0]["loginid"].ToString();
            }
        }
        /// <summary>
        /// 绑定登陆的用户
        /// </summary>
        private void BindEmpory()
        {
            BaseWEBEditionName baeobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            // The login user list reaches the view as ViewBag.dtempory.
            ViewBag.dtempory = baeobj.GetLoginUserList(DBName);
        }
        /// <summary>
        /// 数据验证
        /// </summary>
        /// <returns></returns>
        private string isuserinfo(string yzm, string fullname, string tel)
        {
            // Checks code, then name, then phone with the same start-anchored pattern as isinfo.
            // The first failure decides the message, and "true" means all checks passed.
            if (string.IsNullOrEmpty(yzm))
            {
                return "请验证码";
            }
            else if (string.IsNullOrEmpty(fullname))
            {
                return "请输联系人";
            }
            //检查手机号码格式
            string str = string.Empty;
            bool ischek = System.Text.RegularExpressions.Regex.Match(tel.ToString().Trim(), @"^[1]+[1,2,3,4,5,6,7,8,9]+\d{9}").Success;
            if (!ischek)
            {
                return "请输正确的入手机号";
            }
            return "true";
        }
        private void tonull()
        {
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        private string savedata(string wxuserid, string _txtwxno, string _txttel, string _txtperson, string _txtcmarks, string _cblogin)
        {
            BaseWEBEditionName baeobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            string pcid = baeobj.GetPCMACaddress(readataVirual());
            if (EditionName.Contains("FZ"))
            {
                pcid = "ELBERIX" + pcid;
            }
            // A row with this sysid means update. The duplicate-code check below applies only to
            // new users.
            DataTable dt = baeobj.Getdatatable(DBName, " sysid='" + SqlValue(wxuserid) + "'");
            if (dt != null && dt.Rows.Count != 0)
            {
                return baeobj.Updata(DBName, wxuserid, _txtwxno, _cblogin, _txttel, _txtperson, _txtcmarks).ToString();
            }
            else
            {
                //验证验证码
                DataTable dt1 = baeobj.Getdatatable(DBName, " WeChatID='" + SqlValue(_txtwxno) + "'");
                // A new user may not reuse a WeChatID already held by another row. The message is
                // returned in place of the bool text.
                if (dt1 != null && dt1.Rows.Count != 0)
                {
                    return "验证码有重复";
                }
                //保存关联  职能验证
                saveretypeuser(wxuserid);
                // Role links are written by saveretypeuser just before the user row itself is
                // inserted.
                return baeobj.Savedata(DBName, wxuserid, _txtwxno, _cblogin, _txttel, _txtperson, _txtcmarks).ToString();
            }
        }
        /// <summary>
        /// 保存职能关联用户
        /// </summary>
        /// <param name="userid"></param>
        private void saveretypeuser(string userid)
        {
            // Creates one link row, keyed by a new GUID, between the user and each row of the send
            // table. An empty table creates none.
            BaseWEBEditionName baseobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            DataTable dt = baseobj.getdataSendtable(DBName, " 1=1");
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    baseobj.saveretypeuserdata(DBName, Guid.NewGuid().ToString(), dt.Rows[i]["SendID"].ToString(), userid);
                }
            }
        }

        /// <summary>
        /// Pushes the user row dt to WxuserBaseInfo. dt and the account-set list must each have at
        /// least one row because both are read at Rows[0].
        /// </summary>
        private void setapi(DataTable dt)
        {
            BaseWEBEditionName baseobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            DataTable dtt = baseobj.NewGetlistVirtual(EditionName, readataVirual(),DBName);
            string url = SeviceHelperr.WXSerUrl;
            Belrator_UserWeChatModel wm = new Belrator_UserWeChatModel();
            // codenumber is the machine code from GetPCMACaddress for this virtual directory,
            // prefixed only for FZ editions.
            string codenumber = baseobj.GetPCMACaddress(readataVirual());
            string virtualname = readataVirual();
            if (EditionName.Contains("FZ"))
            {
                codenumber = "ELBERIX" + codenumber;
            }
            wm.Codenumber = codenumber;
            wm.ZTDBName = DBName;
            wm.ZTName = dtt.Rows[0]["ztname"].ToString();
            wm.SysID = dt.Rows[0]["SysID"].ToString();
            wm.WeChatID = dt.Rows[0]["WeChatID"].ToString();
            wm.LoginID = dt.Rows[0]["LoginID"].ToString();
            wm.Mobile = dt.Rows[0]["Mobile"].ToString();
            wm.Person = dt.Rows[0]["Person"].ToString();
            wm.State = dt.Rows[0]["State"].ToString();
            wm.Comment = dt.Rows[0]["Comment"].ToString();
            wm.Cfilldt = dt.Rows[0]["Cfilldt"].ToString();
            string jsonstr = JsonConvert.SerializeObject(wm, new DataTableConverter());
            DataTable cdt = baseobj.Newgetdatatable(" 1=1 and virtual='" + virtualname + "' ");
            if (cdt != null && cdt.Rows.Count != 0 && !string.IsNullOrEmpty(cdt.Rows[0]["WXSerUrl"].ToString()))
            {
                url = cdt.Rows[0]["WXSerUrl"].ToString();
            }
            SeviceHelperr.GETPage("http://" + url + "/WebService.asmx/WxuserBaseInfo?jsonvalue=" + jsonstr);
        }

        /// <summary>
        /// 进入时候验证需不需要去服务器上验证
        /// </summary>
        private string setapicheck(string wechatid)
        {
            // Asks CheckWeiXinNo about the code for this machine's pcid and returns the raw reply
            // text for SaveCustomer to inspect.
            string virname = readataVirual();
            string codenumber = "";
            BaseWEBEditionName baseobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            codenumber = baseobj.GetPCMACaddress(readataVirual());
            if (EditionName.Contains("FZ"))
            {
                codenumber = "ELBERIX" + codenumber;
            }
            string pcid = codenumber;
            string url = SeviceHelperr.WXSerUrl;
            DataTable dt = baseobj.Newgetdatatable(" 1=1 and virtual='" + virname + "' ");
            if (dt != null && dt.Rows.Count != 0 && !string.IsNullOrEmpty(dt.Rows[0]["WXSerUrl"].ToString()))
            {
                url = dt.Rows[0]["WXSerUrl"].ToString();
            }
            string isres = SeviceHelperr.GETPage("http://" + url + "/WebService.asmx/CheckWeiXinNo?wechatid=" + wechatid + "&pcid=" + pcid);
            return isres;
        }
        #endregion
        #region 用户账户信息
        public ActionResult V_Subscription()
        {
            return View();
        }
        #endregion
        #region 连接配置
        public ActionResult V_ConnConfiguration()
        {
            // Same super-user test as Companyinformation, but stored as a bool.
            ViewBag.isurl = (PassWord.ToUpper() == "<SUPER_PASSWORD>".ToUpper() && LoginName.ToUpper() == "超级用户") ? true : false;
            ViewBag.password = PassWord;
            string virname = readataVirual();
            // Same lookup and ViewBag filling as GetReadData, including its province-city split
            // and host fallback.
            DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).Newgetdatatable(" 1=1 and virtual='" + virname + "' ");
            if (dt != null && dt.Rows.Count != 0)
            {
                ViewBag.comparyid = dt.Rows[0]["sysid"].ToString();
                ViewBag.userfullname = dt.Rows[0]["compary"].ToString();
                ViewBag.hy = dt.Rows[0]["industry"].ToString();
                string[] area = dt.Rows[0]["area"].ToString().Split('-');
                ViewBag.shen = area[0];
                ViewBag.shi = area[1];
                ViewBag.person = dt.Rows[0]["person"].ToString();
                ViewBag.persontel = dt.Rows[0]["mobile"].ToString();
                if (string.IsNullOrEmpty(dt.Rows[0]["WXSerUrl"].ToString()))
                {
                    ViewBag.WXSerUrl = SeviceHelperr.WXSerUrl;
                }
                else
                {
                    ViewBag.WXSerUrl = dt.Rows[0]["WXSerUrl"].ToString();
                }
                ViewBag.comment = dt.Rows[0]["Comment"].ToString();
                ViewBag.PCUrl = dt.Rows[0]["PCUrl"].ToString();
                ViewBag.PCPort = dt.Rows[0]["PCPort"].ToString();
            }
            else
            {
                ViewBag.comparyid = Guid.NewGuid().ToString();
                ViewBag.WXSerUrl = SeviceHelperr.WXSerUrl;
            }
            return View();
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        /// <returns></returns>
        public string SaveConnConfiguration(string sysID, string comparyName, string person, string persontel, string province, string city, string pcUrl, string pcPort, string comment)
        {
            // Both the host and the industry are passed empty, so Newupdata or Newsavedata receive
            // them empty. Readers fall back to the default host when WXSerUrl is empty.
            string WXSerUrl = "";
            string id = SaveData(sysID, comparyName, person, persontel, "", province, city, pcUrl, pcPort, WXSerUrl, comment); 
            return id;
        }
        #endregion

        #region MiniProgram(小程序)

        public ActionResult V_MiniProgram()
        {
            return View();
        }
        public ActionResult GetMiniProgramUsers(int page, int pagesize)
        {
            // Same in-memory paging as InformationSettingQuery; the empty filter requests all mini
            // program users.
            DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetMiniProgramUsers(DBName, "");
            DataTable dt1 = dt.Clone();
            AjaxTableResult<object> res = new AjaxTableResult<object>();
            for (int i = page; i < (page + pagesize) && i < dt.Rows.Count; i++)
            {
                dt1.Rows.Add(dt.Rows[i].ItemArray);
            }
            res.dTable = dt1;
            res.Result = true;
            res.Total = dt.Rows.Count;
            return Content(Newtonsoft.Json.JsonConvert.SerializeObject(res));
        }

        private void GetMiniProgramUserById(string wxuserid)
        {
            // A whitespace-only id passes this check, but the inner test turns it into an empty
            // filter, so the first user of the whole list fills the form.
            if (!string.IsNullOrEmpty(wxuserid))
            {
                DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetMiniProgramUsers(DBName, string.IsNullOrEmpty(wxuserid.Trim()) ? "" : " and SysID='" + SqlValue(wxuserid) + "'");
                if (dt != null && dt.Rows.Count != 0)
                {
                    ViewBag.wxuserid = dt.Rows[0]["SysID"].ToString();
                    ViewBag.tel = dt.Rows[0]["mobile"].ToString();
                    ViewBag.fullname = dt.Rows[0]["person"].ToString();
                    // The stored password is placed in ViewBag for the edit form.
                    ViewBag.password = dt.Rows[0]["PassWord"].ToString();
                    ViewBag.comment = dt.Rows[0]["Comment"].ToString();
                    ViewBag.empory = dt.Rows[0]["loginid"].ToString();
                }
            }
        }
        /// <summary>
        /// 小程序注册用户
        /// </summary>
        /// <returns></returns>
        public ActionResult V_NewMiniProgram()
        {
            string wxuserid = Request["wxuserid"];
            GetMiniProgramUserById(wxuserid);
            BindEmpory();
            return View();
        }

        /// <summary>
        /// 小程序保存
        /// </summary>
        /// <returns></returns>
        public ActionResult UpdateMiniProgramUser()
        {
            // The remote service is updated first, and the local row is written only when it
            // answers "保存成功". Any exception returns its message as the response.
            try
            {
                string wxuserid = Request["wxuserid"];
                string _txttel = Request["tel"];
                string _txtperson = Request["fullname"];
                string oldPassword = Request["oldpassword"];
                string _password = Request["password"];
                string _txtcmarks = Request["comment"];
                string _cblogin = Request["person"];
                string operation = "";
                BaseWEBEditionName baseobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
                string guidid = Guid.NewGuid().ToString();
                DataTable dt = new DataTable();
                // A posted wxuserid means an edit, and the stored row is loaded as the payload
                // source. If no row matches, the empty table makes UploadMiniProgramUserInfo
                // return an exception message.
                if (!string.IsNullOrEmpty(wxuserid))
                {
                    dt = baseobj.GetMiniProgramUsers(DBName, " and sysid='" + SqlValue(wxuserid) + "'");
                    guidid = wxuserid;
                    operation = "update"; ;
                }
                else
                {
                    operation = "new";

                    //验证验证码
                    DataTable dt1 = global::DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query("select Mobile from Belrator_UserSmallPro where Mobile='" + SqlValue(_txttel) + "'").Tables[0];
                    // New users are checked locally for a duplicate mobile and a duplicate person
                    // name. The Chinese_PRC_CS_AI collation makes the name match case-sensitive
                    // and accent-insensitive.
                    DataTable dt2 = global::DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query("select Person from Belrator_UserSmallPro where Person='" + SqlValue(_txtperson) + "' collate Chinese_PRC_CS_AI").Tables[0];
                    // A mobile clash is reported before a name clash.
                    if (dt1.Rows.Count > 0)
                    {
                        return Content("已存在相同手机号码用户, 请重新录入");
                    }
                    else if (dt2.Rows.Count > 0)
                    {
                        return Content("已存在相同名称用户, 请重新录入");
                   }
                    // Builds a one-row table from literals through a SELECT. This gives the new
                    // user the same columns (LoginID, PassWord, Mobile, Person, State 0, SysID,
                    // Comment) that UploadMiniProgramUserInfo reads from a stored row.
                    dt = global::DBUtility.DBManager.SQLDBManger.getDbHelper(DBName).Query("select '" + SqlValue(_cblogin) + "' LoginID,'" + SqlValue(_password) + "' PassWord,'" + SqlValue(_txttel) + "' Mobile,'" + SqlValue(_txtperson) + "' Person,0 State,'" + SqlValue(guidid) + "' SysID,'" + SqlValue(_txtcmarks) + "' Comment").Tables[0];
                }
                // Both the new and old passwords are passed, but only the update path sends the
                // old one, for the remote password check.
                string res = UploadMiniProgramUserInfo(dt, operation, _password, oldPassword);
                if (res == "保存成功")
                {
                    // The local save can still fail after the remote save went through, for
                    // example when SaveMiniProgram finds the mobile already taken locally.
                    if (SaveMiniProgram(guidid, _password, _txttel, _txtperson, _txtcmarks, _cblogin))
                    {
                        return Content("保存成功");
                    }
                    else
                    {
                        return Content("保存失败");
                    }
                }
                else
                    return Content(res);
            }
            catch (Exception ex)
            {
                return Content(ex.Message);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        private bool SaveMiniProgram(string wxuserid, string _password, string _txttel, string _txtperson, string _txtcmarks, string _cblogin)
        {
            BaseWEBEditionName baeobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            // Updates when a row with this sysid exists. Otherwise it refuses a mobile already
            // held locally and inserts with mode "new".
            DataTable dt = baeobj.GetMiniProgramUsers(DBName, " and sysid='" + SqlValue(wxuserid) + "'");
            if (dt != null && dt.Rows.Count != 0)
            {
                return baeobj.UpdateMiniProgramUsers(DBName, wxuserid, _password, _cblogin, _txttel, _txtperson, _txtcmarks,"update");
            }
            else
            {
                if (baeobj.GetMiniProgramUsers(DBName, " and Mobile='" + SqlValue(_txttel) + "'").Rows.Count > 0)
                {
                    return false;
                }
                else
                {
                    return baeobj.UpdateMiniProgramUsers(DBName, wxuserid, _password, _cblogin, _txttel, _txtperson, _txtcmarks, "new");
                }
            }

        }

        public ActionResult RelieveMiniProgramUsers()
        {
            string wxuserid = Request["wxuserid"];
            bool isDelete = false;
            BaseWEBEditionName baseobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            // The remote delete runs first, using the stored row as payload. The local row is
            // deleted only when the answer is "解除成功", so a remote failure keeps the local user.
            string res = UploadMiniProgramUserInfo(baseobj.GetMiniProgramUsers(DBName, " and sysid='" + SqlValue(wxuserid) + "'"), "delete", "", "");
            if (res == "解除成功")
            {
                isDelete = baseobj.DeleteMiniProgramUsers(DBName, wxuserid);
            }
            if (isDelete)
            {
                return Content("解除成功");
            }
            else
            {
                return Content("解除失败");
            }
        }

        /// <summary>
        /// Sends one user to the remote service and turns its reply into the text the page shows:
        /// operation "new" registers, "update" edits, and any other value deletes. dt must have a
        /// row, and errors, including an empty dt, come back as the exception message.
        /// </summary>
        public string UploadMiniProgramUserInfo(DataTable dt, string operation, string newPassWord, string oldPassWord)
        {
            try
            {
                BaseWEBEditionName baeobj = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
                DataTable dtt = baeobj.NewGetlistVirtual(EditionName, readataVirual(), DBName);
                string url = SeviceHelperr.WXSerUrl;
                Belrator_UserWeChatModel wm = new Belrator_UserWeChatModel();
                // The prefix is added here whatever EditionName is.
                string codenumber = "ELBERIX" + baeobj.GetPCMACaddress(readataVirual());
                string virtualname = readataVirual();
                WxSmallProEditModel eModel = new WxSmallProEditModel();
                WxSmallProModel wModel = new WxSmallProModel();
                string isString = "";

                // wModel carries the stored password and is used to register and delete; eModel
                // carries the old and new passwords and is used to edit.
                wModel.Cfilldt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                wModel.LoginID = dt.Rows[0]["LoginID"].ToString();
                wModel.Codenumber = codenumber;
                wModel.PassWord = dt.Rows[0]["PassWord"].ToString();
                wModel.Mobile = dt.Rows[0]["Mobile"].ToString();
                wModel.Person = dt.Rows[0]["Person"].ToString();
                wModel.State = dt.Rows[0]["State"].ToString();
                wModel.SysID = dt.Rows[0]["SysID"].ToString();
                wModel.Comment = dt.Rows[0]["Comment"].ToString();
                wModel.ZTDBName = DBName;
                wModel.ZTName = dtt.Rows[0]["ztname"].ToString();

                eModel.Cfilldt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                eModel.LoginID = dt.Rows[0]["LoginID"].ToString();
                eModel.Codenumber = codenumber;
                eModel.OldPassWord = oldPassWord;
                eModel.PassWord = newPassWord;
                eModel.Mobile = dt.Rows[0]["Mobile"].ToString();
                eModel.Person = dt.Rows[0]["Person"].ToString();
                eModel.State = dt.Rows[0]["State"].ToString();
                eModel.SysID = dt.Rows[0]["SysID"].ToString();
                eModel.Comment = dt.Rows[0]["Comment"].ToString();
                eModel.ZTDBName = DBName;
                eModel.ZTName = dtt.Rows[0]["ztname"].ToString();

                // Both JSON strings are escaped with Uri.EscapeDataString when they are placed in
                // the query string below.
                string WeChatInfo = JsonConvert.SerializeObject(wModel);
                string JsonEdit = JsonConvert.SerializeObject(eModel);
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["Pro"] = wModel;

                DataTable cdt = baeobj.Newgetdatatable(" 1=1 and virtual='" + virtualname + "' ");
                if (cdt != null && cdt.Rows.Count != 0 && !string.IsNullOrEmpty(cdt.Rows[0]["WXSerUrl"].ToString()))
                {
                    url = cdt.Rows[0]["WXSerUrl"].ToString();
                }
                if (operation == "new")
                {
                    // CheckSmallProMobile must answer "true" for the mobile to be accepted for
                    // this machine. After that, CheckSmallProPass must also answer "true" before
                    // WxProUserBaseInfo is called. Any other reply from the password check or the
                    // register call is returned as the message.
                    if(SeviceHelperr.GETPage("http://" + url + "/WebService.asmx/CheckSmallProMobile?mobile=" + dt.Rows[0]["Mobile"].ToString() + "&pcid=" + codenumber) == "true")
                    {
                        string isre = SeviceHelperr.GETPage("http://" + url + "/WebService.asmx/CheckSmallProPass?mobile=" + dt.Rows[0]["Mobile"].ToString() + "&pcid=" + codenumber + "&pass=" + Uri.EscapeDataString(dt.Rows[0]["PassWord"].ToString()));
                        if (isre == "true")
                        {
                            // The reply is lowercased, so "True" and "TRUE" both count as success.
                            var data  = SeviceHelperr.GETPage("http://" + url + "/WebService.asmx/WxProUserBaseInfo?jsonvalue=" + Uri.EscapeDataString(WeChatInfo)).ToLower();
                            if(data.ToLower() == "true")
                                isString = "保存成功";
                            else
                                isString = data;
                        }
                        else
                            isString = isre;
                    }
                        
                    else
                        isString = "已存在相同手机号码用户, 请重新录入";
                }
                else if(operation == "update")
                {
                    // Edit runs the same mobile check first. WxProUserEditBaseInfo then answers
                    // "1" for saved and "2" for a wrong old password, and anything else is shown
                    // as a failure.
                    if (SeviceHelperr.GETPage("http://" + url + "/WebService.asmx/CheckSmallProMobile?mobile=" + dt.Rows[0]["Mobile"].ToString() + "&pcid=" + codenumber) == "true")
                    {
                        string isre = SeviceHelperr.GETPage("http://" + url + "/WebService.asmx/WxProUserEditBaseInfo?jsonvalue=" + Uri.EscapeDataString(JsonEdit));
                        if (isre == "1")
                            isString = "保存成功";
                        else if (isre == "2")
                            isString = "密码错误";
                        else
                            isString = "保存失败";
                    }
                    else
                        isString = "已存在相同手机号码用户, 请重新录入";
                }
                else
                {
                    // Delete path, which RelieveMiniProgramUsers reaches with "delete". A "true"
                    // reply maps to "解除成功", the only string that caller accepts.
                    var data = SeviceHelperr.GETPage("http://" + url + "/WebService.asmx/DeleteSmallProUser?jsonvalue=" + Uri.EscapeDataString(WeChatInfo)).ToLower();
                    if (data.ToLower() == "true")
                        isString = "解除成功";
                    else
                        isString = data;
                }
                return isString;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        #endregion
        public JsonResult GetProvincelist()
        {
            var results = Provincelist();
            // AllowGet is needed for a JsonResult to answer a GET request in ASP.NET MVC.
            return Json(results, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Reads 省市区.xml from the application root and returns one Province per child element of
        /// ProvinceCity, using the element name for both PID and ProvinceName. A missing file
        /// throws on Load, and a missing root element makes SelectSingleNode return null.
        /// </summary>
        public List<Province> Provincelist()
        {
            var arrprovince = new List<Province>();
            XmlDocument xml = new XmlDocument();
            //获取省市区xml文档
            xml.Load(System.Web.HttpContext.Current.Server.MapPath("~/") + "省市区.xml");
            //获取省份节点集合
            XmlNodeList xnl = xml.SelectSingleNode("/ProvinceCity").ChildNodes;
            foreach (XmlNode item in xnl)
            {
                arrprovince.Add(new Province()
                {
                    PID = item.Name,
                    ProvinceName = item.Name
                });
            }
            return arrprovince;
        }
    }
}
