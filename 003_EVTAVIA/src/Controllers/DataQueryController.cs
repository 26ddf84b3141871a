/*
 * Serves the data-query pages: photo lists and details, zip packaging of photo files, and
 * attendance and punch statistics with Excel export. Almost every action gets a BaseWEBEditionName
 * from WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName), calls it with DBName, and
 * returns the result as JSON, an HTML fragment, a view or an NPOI .xls stream. Photo packaging
 * runs through ImageZip or PhotoDetailListUrl into ZipFile and ZipFileDictory, which write .Zip
 * files into ~/UserData/ and return their virtual paths. The client then fetches those paths
 * through down and removes them with DelZip or DelZipUrls, which delete only files that sit
 * directly in that folder. A static lock makes ImageZip runs take turns across requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EVTAVIA.DBUtility;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using System.Runtime.InteropServices;
using Model.WebModels;
using Model;
using Model.WebReqModels;
using System.Data;
using System.Web.UI.WebControls;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using DBUtility;
using DBUtility.DBManager;
using BLL;
using System.Threading.Tasks;
using DBUtility.WEBEditionName;
using System.Text;
using System.Security.Cryptography;
using System.Data.SqlClient;
using Newtonsoft.Json;

namespace EVTAVIA.Controllers
{
    public class DataQueryController : BaseController
    {
        /// <summary>
        /// Formatted as yyyy-MM-dd when the controller instance is created, and handed to several
        /// views as the default date for their filters.
        /// </summary>
        public string toDate = DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>
        /// Used only by DetailImageViewShow, to turn an image-detail DataTable into the JSON the
        /// picture viewer reads.
        /// </summary>
        private JsonHelper DataToJson = new JsonHelper();

        #region 附加方法
        /// <summary>
        /// Static, so every controller instance shares it; ImageZip holds it for a whole packaging
        /// run, and a second request waits until the first run's tasks have all finished.
        /// </summary>
        private static readonly object obj = new object();
        /// <summary>
        /// Streams a file under ~/UserData/ as a download attachment. With type "del", the file is
        /// then deleted, but only if it sits directly in that folder. A path that resolves outside
        /// the folder, for example "~/UserData/../x", returns at once and writes nothing. There is
        /// no catch block, so a missing file makes the exception propagate; the finally block still
        /// runs.
        /// </summary>
        public void down(string filePath, string type)
        {
            System.IO.FileInfo fileInfo;
            try
            {
                filePath = Server.MapPath(filePath);
                // The root is normalised and given exactly one trailing separator, so the prefix
                // test below matches only real descendants, and a sibling folder whose name merely
                // starts with "UserData" does not pass.
                string userDataRoot = Path.GetFullPath(Server.MapPath("~/UserData/")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // GetFullPath resolves "..", so the test applies to the real target and not to the
                // text of the request.
                if (!Path.GetFullPath(filePath).StartsWith(userDataRoot, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                fileInfo = new System.IO.FileInfo(filePath);
                Response.Clear();
                Response.ClearHeaders();
                // With buffering off, WriteFile sends the content out as it is read instead of
                // holding the whole file in the response buffer.
                Response.Buffer = false;
                Response.ContentType = "application/octet-stream";//接收方式为弹出框下载
                // The name is URL-encoded as UTF-8 so non-ASCII zip names survive inside the
                // header.
                Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(fileInfo.Name, System.Text.Encoding.UTF8));
                Response.AppendHeader("Content-Length", fileInfo.Length.ToString());
                Response.WriteFile(fileInfo.FullName);
                Response.Flush();
                // Deletion happens only after Flush, so the content has already gone out.
                // IsInZipFolder is narrower than the root check above: a file in a subfolder of
                // UserData can be downloaded but is never deleted here.
                if (!string.IsNullOrEmpty(type) && type == "del" && IsInZipFolder(filePath))
                {
                  System.IO.File.Delete(filePath);
                }
            }
            finally
            {
                // Runs whether the method returns, exits early at the root check or throws.
                GC.Collect();
            }
            
        }

        /// <summary>
        /// 删除压缩包
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public ActionResult DelZip(string url)
        {
            // url is a semicolon-separated list of virtual paths, the same form PhotoDetailListUrl
            // returns, so its whole result can be passed back unchanged.
            foreach (string items in url.Split(';'))
            {
                string path = Server.MapPath(items);
                // A path is deleted only if it is a direct child of ~/UserData/ and exists;
                // anything else is silently skipped.
                if (IsInZipFolder(path) && System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
            // A null ActionResult makes MVC send an empty response, so the caller gets no status
            // text either way.
            return null;
        }

        /// <summary>
        /// Returns true only when the parent directory of the resolved path equals the UserData
        /// folder, compared without regard to case and trailing separators. Example:
        /// ".../UserData/a.Zip" gives true, while ".../UserData/sub/a.Zip" gives false because its
        /// parent is "sub".
        /// </summary>
        private bool IsInZipFolder(string physicalPath)
        {
            string zipFolder = Path.GetFullPath(Server.MapPath("~/UserData/")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string directory = Path.GetDirectoryName(Path.GetFullPath(physicalPath));
            return directory != null && string.Equals(directory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), zipFolder, StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// Array form of DelZip, matching the JSON list that ImageZip-based actions return. A null
        /// array deletes nothing, and every entry passes the same folder and existence checks.
        /// </summary>
        public ActionResult DelZipUrls(string[] urls)
        {
            if (urls != null)
            {
                foreach (string item in urls)
                {
                    string path = Server.MapPath(item);
                    if (IsInZipFolder(path) && System.IO.File.Exists(path))
                    {
                        System.IO.File.Delete(path);
                    }
                }
            }
            return null;
        }


        /// <summary>文件压缩============公共方法 Begin
        /// 压缩指定文件
        /// </summary>
        /// <param name="files">要打包的文件</param>
        /// <param name="zipedFileName">打包后的文件名</param>
        /// <param name="Password">压缩包密码</param>
        /// <param name="lv">压缩级别（0-9）</param>
        public string ZipFile(IEnumerable<string> files, string zipedFileName, string Password, int lv)
        {
            // The archive always lands in ~/UserData/ under the given name plus ".Zip";
            // File.Create below overwrites an archive of the same name.
            string rFilePath = Server.MapPath("~/UserData/" + zipedFileName + ".Zip");

            // Count() enumerates the sequence. When ImageZip supplies a lazy query with a
            // File.Exists filter, that filter runs here and again in ZipFileDictory. An empty
            // sequence returns "err" before any file is created.
            if (files.Count() == 0)
            {
                return "err";
            }

            ZipOutputStream s = new ZipOutputStream(System.IO.File.Create(rFilePath));
            s.SetLevel(lv);

            // The password is set only when it is non-blank after trimming; ImageZip and
            // PhotoDetailListUrl both pass "", so their archives are unprotected.
            if (!string.IsNullOrEmpty(Password.Trim()))
            {
                s.Password = Password.Trim();
            }

            ZipFileDictory(files, s);
            // Finish writes the zip central directory, and Close also closes the underlying file
            // stream; without both, the archive on disk would be incomplete.
            s.Finish();
            s.Close();

            // On success the caller gets the virtual path, ready for down or DelZip; otherwise it
            // gets "err".
            if (System.IO.File.Exists(rFilePath))
            {
                return "~/UserData/" + zipedFileName + ".Zip";
            }
            else
            {
                return "err";
            }
        }

        /// <summary>
        /// Writes a "/" entry first and then one flat entry per input file, named only by its file
        /// name, so folder structure is dropped and two inputs with the same name give two entries
        /// with the same name. Each file is read whole into memory; its size and CRC-32 are set on
        /// the entry before PutNextEntry, and only then are the bytes written.
        /// </summary>
        public void ZipFileDictory(IEnumerable<string> files, ZipOutputStream s)
        {
            ZipEntry entry = null;
            FileStream fs = null;
            Crc32 crc32 = new Crc32();
            try
            {
                entry = new ZipEntry("/");
                s.PutNextEntry(entry);
                s.Flush();
                foreach (var item in files)
                {
                    fs = System.IO.File.OpenRead(item);
                    // The buffer is the full file length, so memory use per file equals the file's
                    // size.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    entry = new ZipEntry(Path.GetFileName(item));
                    entry.DateTime = DateTime.Now;
                    entry.Size = fs.Length;
                    // Each source stream is closed before its bytes go into the archive. fs keeps
                    // the last stream opened, so the finally block closes it only when an
                    // exception hit in mid-file.
                    fs.Close();
                    // The CRC object is reused for every entry, so it must be reset before each
                    // file or the checksum would cover the earlier files too.
                    crc32.Reset();
                    crc32.Update(buffer);
                    entry.Crc = crc32.Value;
                    s.PutNextEntry(entry);
                    s.Write(buffer, 0, buffer.Length);
                }
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
                if (entry != null)
                {
                    entry = null;
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// 使用多线程打包
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="coum"></param>
        /// <returns></returns>
        public List<string> ImageZip(DataTable dt, string coum)
        {
            // Zips the files named in column coum, paths relative to the site root, in parallel
            // batches of 800, and returns the virtual paths of the archives that were created.
            // Example: 1700 rows give ceil(1700/800) = 3 tasks, covering rows 0-799, 800-1599 and
            // 1600-1699. Zero rows give zero tasks and an empty list. Files that do not exist are
            // dropped; a batch with none left yields "err" and adds nothing.
            var zipPaths = new List<string>();
            lock (obj)
            {
                // A lazy query over the table; each task re-enumerates it with Skip and Take
                // instead of sharing one materialised list.
                var dtcoums = dt.AsEnumerable().Select(_ => _.Field<string>(coum));
                int pageSize = 800;
                int taskCount = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(dtcoums.Count() / (double)pageSize)));//计算一共分几个任务
                var taskArr = new Task[taskCount];
                for (int i = 0; i < taskCount; i++)
                {
                    // The index is copied into a variable per iteration, so each closure keeps its
                    // own batch number instead of the loop counter's final value.
                    var taskIndex = i;
                    taskArr[taskIndex] = Task.Factory.StartNew(() =>
                    {
                        var dtc = dtcoums.Skip(taskIndex * pageSize).Take(pageSize).Select(_ => Server.MapPath("~/" + _)).Where(f => System.IO.File.Exists(f));
                        // The name is a microsecond timestamp plus "_" and the batch index, so
                        // tasks that start in the same instant still write different files. Level
                        // 0 stores the files without compression.
                        string zip = ZipFile(dtc, DateTime.Now.ToString("yyyyMMddHHmmssffffff") + "_" + taskIndex.ToString(), "", 0);
                        if (!string.IsNullOrEmpty(zip) && zip != "err")
                        {
                            // List<T> is not thread-safe, so adds are serialised; the list ends up
                            // in completion order, not batch order.
                            lock (zipPaths)
                            {
                                zipPaths.Add(zip);
                            }
                        }

                    });
                }
                // WaitAll keeps the lock until every batch is done. An exception in any task is
                // rethrown here as an AggregateException, so no partial list is returned.
                Task.WaitAll(taskArr);
            }
            return zipPaths;
        }
        #endregion

        #region 图片刷新 js:editionUpdate.js
        /// <summary>
        /// 图片刷新
        /// </summary>
        /// <returns></returns>
        public ActionResult RefreshImage()
        {
            // Goes through every image record from RefreshImage and deletes records whose files
            // are gone. There are six known type codes, each with its own folder under UserData;
            // rows with any other code are left as they are.
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            DataTable dt = WEBE.RefreshImage(DBName);//调用刷新图片方法
            //对每个图片进行验证
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // For every case the pattern is the same: if the type folder exists, a missing
                // file deletes that one record by its num; if the folder itself is missing,
                // DeleteImage is called with the type code and an empty num. Both continue and
                // break simply move on to the next row.
                switch (dt.Rows[i]["ImageTypeID"].ToString())
                {
                    case "00001"://货架图片
                        if (Directory.Exists(Server.MapPath("../UserData/货架陈列")))
                        {
                            // Paths are mapped relative to the current request with "../", so the
                            // check depends on the URL this action is reached through.
                            if (System.IO.File.Exists(Server.MapPath("../" + dt.Rows[i]["imgin"].ToString())))
                            { continue; }
                            else
                            {//删除数据库中不存在的图片
                                WEBE.DeleteImage(dt.Rows[i]["ImageTypeID"].ToString(), dt.Rows[i]["num"].ToString(), DBName);
                                continue;
                            }
                        }
                        else
                        {
                            // This call repeats for every row of this type for as long as the
                            // folder is missing.
                            WEBE.DeleteImage("00001", "", DBName);
                        }
                        break;
                    case "00002"://堆头图片
                        if (Directory.Exists(Server.MapPath("../UserData/堆头陈列")))
                        {
                            if (System.IO.File.Exists(Server.MapPath("../" + dt.Rows[i]["imgin"].ToString())))
                            { continue; }
                            else
                            {//删除数据库中不存在的图片
                                WEBE.DeleteImage(dt.Rows[i]["ImageTypeID"].ToString(), dt.Rows[i]["num"].ToString(), DBName);
                                continue;
                            }
                        }
                        else
                        {
                            WEBE.DeleteImage("00002", "", DBName);
                        }
                        break;
                    case "00003"://促销品
                        if (Directory.Exists(Server.MapPath("../UserData/促销品")))
                        {
                            if (System.IO.File.Exists(Server.MapPath("../" + dt.Rows[i]["imgin"].ToString())))
                            { continue; }
                            else
                            {//删除数据库中不存在的图片
                                WEBE.DeleteImage(dt.Rows[i]["ImageTypeID"].ToString(), dt.Rows[i]["num"].ToString(), DBName);
                                continue;
                            }
                        }
                        else
                        {
                            WEBE.DeleteImage("00003", "", DBName);
                        }
                        break;
                    case "00004"://门头
                        if (Directory.Exists(Server.MapPath("../UserData/门头")))
                        {
                            if (System.IO.File.Exists(Server.MapPath("../" + dt.Rows[i]["imgin"].ToString())))
                            { continue; }
                            else
                            {//删除数据库中不存在的图片
                                WEBE.DeleteImage(dt.Rows[i]["ImageTypeID"].ToString(), dt.Rows[i]["num"].ToString(), DBName);
                                continue;
                            }
                        }
                        else
                        {
                            WEBE.DeleteImage("00004", "", DBName);
                        }
                        break;
                    case "00005"://竞品
                        if (Directory.Exists(Server.MapPath("../UserData/竞品")))
                        {
                            if (System.IO.File.Exists(Server.MapPath("../" + dt.Rows[i]["imgin"].ToString())))
                            { continue; }
                            else
                            {//删除数据库中不存在的图片
                                WEBE.DeleteImage(dt.Rows[i]["ImageTypeID"].ToString(), dt.Rows[i]["num"].ToString(), DBName);
                                continue;
                            }
                        }
                        else
                        {
                            WEBE.DeleteImage("00005", "", DBName);
                        }
                        break;
                    case "00006"://POP
                        if (Directory.Exists(Server.MapPath("../UserData/POP")))
                        {
                            if (System.IO.File.Exists(Server.MapPath("../" + dt.Rows[i]["imgin"].ToString())))
                            { continue; }
                            else
                            {//删除数据库中不存在的图片
                                WEBE.DeleteImage(dt.Rows[i]["ImageTypeID"].ToString(), dt.Rows[i]["num"].ToString(), DBName);
                                continue;
                            }
                        }
                        else
                        {
                            WEBE.DeleteImage("00006", "", DBName);
                        }
                        break;
                }
            }
            // An empty body; the client learns only that the pass has ended.
            return Content("");
        }
        #endregion
        #region 图片清单
        #region 视图加载 js:photoSummary.js
        /// <summary>
        /// 图片清单
        /// </summary>
        /// <returns></returns>
        public ActionResult PhotoSummary()
        {
            // Both lists are serialised to JSON for the page script: the user list for the user
            // filter, the image types for the type filter.
            ViewBag.toDate = toDate;
            ViewBag.user = JsonConvert.SerializeObject(WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetLoginUserList(DBName));//新2014/9/3，用户列表 
            ViewBag.imgtype = JsonConvert.SerializeObject(WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetImgType(DBName));//新2014/9/3，图片类型
            return View();
        }
        #endregion

        #region 行内数据 js:photoSummary.js
        /// <summary>
        /// 行内数据
        /// </summary>
        /// <param name="datatype">搜索按钮类型</param>
        /// <param name="beginDate">起始日期</param>
        /// <param name="endDate">终止日期</param>
        /// <param name="branchID">4500店铺ID</param>
        /// <param name="userID">4500业务员ID</param>
        /// <param name="imgtypeID">图片类型ID</param>
        /// <param name="pageSize">分页条数</param>
        /// <param name="countNub">总共条数</param>
        /// <returns></returns>
        public string GetPhotoSummaryList(string datatype, string beginDate, string endDate, string branchID, string userID, string imgtypeID, int pageSize, int countNub)
        {
            // The raw query result is wrapped together with the client's pageSize and countNub and
            // sent back as JSON.
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            return JsonConvert.SerializeObject(new WebResTable(WEBE.GetPhotoSummaryList(datatype, beginDate, endDate, branchID, userID, imgtypeID, DBName), pageSize, countNub));
        }
        #endregion
        #endregion
        #region 形象陈列 js:dataQuery.js
        /// <summary>
        /// Passes the three query values to the view unchanged, so its script can call
        /// GetImagesInfo or PhotoZipPath with them.
        /// </summary>
        public ActionResult OpenImageInfo(string datatype, string id, string name)
        {
            ViewBag.datatype = datatype;
            ViewBag.id = id;
            ViewBag.name = name;
            return View();
        }
        #region 图片内容
        /// <summary>
        /// 图片内容
        /// </summary>
        /// <param name="groupType">查询类型</param>
        /// <param name="dataType">查询数据</param>
        /// <param name="id">查询类型ID</param>
        /// <returns></returns>
        public string GetImagesInfo(string groupType, string dataType, string id)
        {
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            return JsonConvert.SerializeObject(WEBE.GetImagesInfo(groupType, dataType, id, DBName));
        }
        #endregion
        #region 生成压缩包
        /// <summary>
        /// 生成压缩包
        /// </summary>
        /// <param name="groupType">查询类型</param>
        /// <param name="dataType">查询数据</param>
        /// <param name="id">查询类型ID</param>
        /// <returns></returns>
        public string PhotoZipPath(string groupType, string dataType, string id)
        {
            // Runs the same query as GetImagesInfo and zips its ImgUrl files; the client gets a
            // JSON array of virtual zip paths for down or DelZipUrls.
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            DataTable dt = WEBE.GetImagesInfo(groupType, dataType, id, DBName);
            return JsonConvert.SerializeObject(ImageZip(dt, "ImgUrl"));
        }
        #endregion


        /// <summary>
        /// 拼动态表
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        [HttpPost]
        public string SetTabSetings(DataTable dt, string pagesize)
        {
            // Renders one page of an album grid, 24 items per page and 6 per table row, and adds a
            // hidden input holding the page count. pagesize is actually the 1-based page number.
            // Example: 50 rows on page 3 loop from 48 to min(72, 50) = 50, giving two cells. A
            // page past the end, such as page 5 here, starts at 96, which is already past 50, so
            // the table is empty.
            string getTabStr = "<table class=\"table table-bordered-no\"><tr>";
            int tabselect = 0;
            int currentpage = Convert.ToInt32(pagesize);
            int datacount = dt.Rows.Count;
            int pageoverindex = (currentpage * 24) > datacount ? datacount : (currentpage * 24);
            if (dt.Rows.Count > 0 && dt != null)
            {
                for (int i = (currentpage - 1) * 24; i < pageoverindex; i++)
                {
                    // Clicking the album icon calls the client-side GetImgList with the row's
                    // orderid, and FullName is shown below the icon.
                    getTabStr += "<td> <img onclick=GetImgList('" + dt.Rows[i]["orderid"].ToString() + "') style='cursor:pointer'  src='../BootStrap/img/相册.png' alt='无法读取图片' width='100px' /> <br/> <span style='text-align:center;'>" + dt.Rows[i]["FullName"].ToString() + "</span></td>";                  
                    tabselect += 1;
                    // After every sixth cell the row is closed and a new one opened; when the
                    // page's item count is a multiple of 6, the table ends with an empty row.
                    if (tabselect == 6)
                    {
                        getTabStr += "</tr><tr>";
                        tabselect = 0;
                    }
                }
            }
            getTabStr += "</tr></table>";

            // Integer division happens before the decimal conversion, and a partial page adds one.
            // Example: 50 rows give 50/24 = 2 plus 1 for the remainder, so 3 pages; 48 rows give
            // exactly 2.
            int totalPage = datacount < 24 ? 0 : Convert.ToInt32(Math.Floor(Convert.ToDecimal(datacount / 24))) + (datacount % 24 > 0 ? 1 : 0);
            getTabStr += "<input type='hidden' value='" + totalPage + "' id='pagesize' />";
            return getTabStr;
        }


        /// <summary>
        /// 得到图片行
        /// </summary>
        /// <param name="pagetype">执行模式</param>
        /// <param name="tdate">起始日期</param>
        /// <param name="endate">结束日期</param>
        /// <param name="btypeid">店铺ID</param>
        /// <param name="userid">业务员ID</param>
        /// <param name="imgType">图片类型</param>
        /// <param name="pagesize">当前页</param>
        /// <returns>返回表格信息</returns>
        public ActionResult PhotoList(string pagetype, string tdate, string endate, string btypeid, string userid, string imgType, string pagesize)
        {
            // With no page number the first page is shown.
            if (string.IsNullOrEmpty(pagesize))
            {
                pagesize = "1";
            }
            DataTable dt = GetPhotoData(pagetype, tdate, endate, btypeid, userid, imgType);
            return Content(SetTabSetings(dt, pagesize));
        }


        /// <summary>
        /// 得到图片
        /// </summary>
        /// <param name="pagetype">执行类型</param>
        /// <param name="tdate">起始日期</param>
        /// <param name="endate">结束日期</param>
        /// <param name="storeID">店铺ID</param>
        /// <param name="userid">用户ID</param>
        /// <param name="imgType">图片类型</param>
        /// <returns>返回查询结果</returns>
        private DataTable GetPhotoData(string pagetype, string tdate, string endate, string storeID, string userid, string imgType)
        {
            // Picks the query by pagetype. An unknown or missing value returns an empty DataTable,
            // which SetTabSetings renders as an empty grid.
            DataTable dt = new DataTable();

            if (pagetype == "stockname")
            {
                dt = GetDataByCus(storeID);
            }
            else if (pagetype == "emporename")
            {
                dt = GetDataByEmp(userid);
            }
            else if (pagetype == "ptypetype")
            {
                dt = GetDataByType(imgType);
            }
            else if (pagetype == "imagetime")
            {
                dt = GetDataByDate(tdate, endate);
            }
            return dt;
        }

        /// <summary>
        /// 得到客户信息
        /// </summary>
        /// <param name="storeID">客户编码</param>
        /// <returns>返回查询结果</returns>
        private DataTable GetDataByCus(string storeID)
        {
            // Builds an extra SQL condition that the edition object appends to its own query.
            // Single quotes are doubled so the value stays inside the string literal; an empty
            // store ID adds no condition and returns every store.
            string sqlwhere = "";
            if (!string.IsNullOrEmpty(storeID))
            {
                sqlwhere = " and list.StoreID='" + storeID.Replace("'", "''") + "'";
            }
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            return WEBE.GetDataByCus(sqlwhere, DBName);
        }

        /// <summary>
        /// 得到用户信息
        /// </summary>
        /// <param name="userid">用户ID</param>
        /// <returns>返回查询结果</returns>
        private DataTable GetDataByEmp(string userid)
        {
            string sqlwhere = "";
            if (!string.IsNullOrEmpty(userid))
            {
                // Same pattern as GetDataByCus, filtering on the login ID.
                sqlwhere = " and r.loginid='" + userid.Replace("'", "''") + "'";
            }
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            return WEBE.GetDataByEmp(sqlwhere, DBName);
        }

        /// <summary>
        /// 得到图片类型
        /// </summary>
        /// <param name="imageTypeID">图片类型ID</param>
        /// <returns>返回查询结果</returns>
        private DataTable GetDataByType(string imageTypeID)
        {
            string sqlwhere = "";
            if (!string.IsNullOrEmpty(imageTypeID))
            {
                // Same pattern, filtering on the image type ID.
                sqlwhere = " and u.ImageTypeID='" + imageTypeID.Replace("'", "''") + "'";
            }
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            return WEBE.GetDataByImgType(sqlwhere, DBName);
        }

        /// <summary>
        /// 得到图片信息
        /// </summary>
        /// <param name="date">起始日期</param>
        /// <param name="endate">结束日期</param>
        /// <returns>返回查询结果</returns>
        private DataTable GetDataByDate(string date, string endate)
        {
            // Either bound may be left out; with both empty, no date condition is added.
            string sqlWhere = "";
            if (!string.IsNullOrEmpty(date))
            {
                // In SQL Server, SUBSTRING with start 0 and length 11 returns the first 10
                // characters, so the date prefix of billdate is compared as text against the
                // yyyy-MM-dd bounds, which sorts correctly only because that format is
                // fixed-width.
                sqlWhere = " and SUBSTRING(u.billdate,0,11) >='" + date.Replace("'", "''") + "'";
            }
            if (!string.IsNullOrEmpty(endate))
            {
                sqlWhere += " and SUBSTRING(u.billdate,0,11) <='" + endate.Replace("'", "''") + "'";
            }
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            return WEBE.GetDataByDate(sqlWhere, DBName);
        }
        #endregion
        #region 形象陈列详细 js:imageDeta.js
        public ActionResult ImageData()
        {
            // The button type and ID go both into TempData, for the next request, and into
            // ViewBag, for this view; "ptypetype" also sets a flag the view can test.
            TempData["btnType"] = Request["btnType"];
            TempData["pid"] = Request["id"];
            if (Request["btnType"] == "ptypetype")
            {
                ViewBag.ptypetype = "yes";
            }
            ViewBag.btnType = Request["btnType"];
            ViewBag.pid = Request["id"];
            return View();
        }
        #region GRID数据显示
        /// <summary>
        /// 拼动态表
        /// </summary>
        /// <param name="dtlist"></param>
        /// <returns></returns>
        [HttpPost]
        public string pSetTabSetings(List<Belrator_UpimageModel> dtlist)
        {
            // Renders grouped image thumbnails: each group starts with a header row spanning 6
            // columns, followed by its images. tabselect is not reset between groups, so the row
            // break after every sixth image counts images across group boundaries. A null or empty
            // list yields just the table wrapper.
            string getTabStr = "<table id='view' class=\"table table-bordered-no \">";
            var tabselect = 0;
            var imgNameString = string.Empty;
            var imgLName = string.Empty;
            if (dtlist != null && dtlist.Count != 0)
            {

                for (int k = 0; k < dtlist.Count; k++)
                {
                    getTabStr += "<tr><td colspan='6'>" + dtlist[k].viewName + "</td></tr><tr>";
                    if (dtlist[k].Lupimage.Count != 0)
                    {
                        for (int i = 0; i < dtlist[k].Lupimage.Count; i++)
                        {
                            var picPath = dtlist[k].Lupimage[i].ImgIn.ToString().Split('/')[2].ToString();
                            // The title joins group name, login name, time, type name, a <br/> and
                            // the address. It is placed in the img alt attribute, where the viewer
                            // script can read it.
                            imgNameString = (dtlist[k].Name.ToString() + " " + dtlist[k].Lupimage[i].loginname + " " + (dtlist[k].Lupimage[i].times).ToString()).ToString() + " " + dtlist[k].Lupimage[i].typename.ToString() + " <br/>" + dtlist[k].Lupimage[i].address.ToString();//图片标题                        
                            // ImgIn is used relative to the site root, one level up from this
                            // controller's URL.
                            getTabStr += "<td style='width:15%'> <img style='width:100px;height:120px;cursor:pointer'  src='../" + dtlist[k].Lupimage[i].ImgIn.ToString() + "'  alt='" + (imgNameString) + "' /> </td> ";
                            tabselect += 1;
                            if (tabselect == 6)
                            {
                                getTabStr += "</tr><tr>";
                                tabselect = 0;
                            }
                        }
                    }
                }
            }
            getTabStr += "</tr></table>";
            return getTabStr;
        }
        #endregion
        #region 打印图片
        /// <summary>
        /// 打印图片
        /// </summary>
        /// <param name="pid">数据ID</param>
        /// <param name="btnType">执行模式</param>
        /// <param name="dateType">日期时间</param>
        /// <returns>返回图片表格</returns>
        public ActionResult PhotoDetailList(string pid, string btnType, string dateType)
        {
            // Loads grouped image data for the chosen mode and returns the rendered thumbnail
            // table as HTML content.
            var dtlist = GetPhotoDetailData(btnType, dateType, pid);
            return Content(pSetTabSetings(dtlist));
        }

        #endregion
     
        #region 图片展示事件
        /// <summary>
        /// 图片展示事件
        /// </summary>
        /// <param name="dateType"></param>
        /// <param name="pid"></param>
        /// <param name="pageType"></param>
        /// <returns></returns>
        public ActionResult DetailImageViewShow(string dateType, string pid, string pageType)
        {
            // The JSON shape is whatever JsonHelper.DataTableToPicJson builds from the detail
            // table.
            DataTable dt = GetImageDetailData(pageType, pid, dateType);
            return Content(DataToJson.DataTableToPicJson(dt));
        }
        /// <summary>
        /// 图片展示事件
        /// </summary>
        /// <param name="pagetype"></param>
        /// <param name="pid"></param>
        /// <param name="dateType"></param>
        /// <returns></returns>
        private DataTable GetImageDetailData(string pagetype, string pid, string dateType)
        {
            // Same dispatch as GetPhotoData, except that the customer case here is keyed
            // "btypename" rather than "stockname", so callers must send the value this method
            // expects. Any other value gives an empty table.
            DataTable dt = new DataTable();
            if (pagetype == "btypename")
            {
                dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetImageByCusDETAIL(pid, dateType, DBName);
            }
            else if (pagetype == "emporename")
            {
                dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetImageByEmpDetail(pid, dateType, DBName);
            }
            else if (pagetype == "ptypetype")
            {
                dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetImageByTypeDetail(pid, dateType, DBName);
            }
            else if (pagetype == "imagetime")
            {
                dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetImageByDateDetail(pid, dateType, DBName);
            }
            return dt;
        }
        #endregion
        /// <summary>
        /// 打印图片
        /// </summary>
        /// <param name="pagetype">执行模式</param>
        /// <param name="dateType">日期时间</param>
        /// <param name="ID">数据ID</param>
        /// <returns>返回图片模型列表</returns>
        private List<Belrator_UpimageModel> GetPhotoDetailData(string pagetype, string dateType, string ID)
        {
            // Dispatches like GetPhotoData but returns grouped models. pagetype is also passed
            // through to each query, and an unknown value gives an empty list.
            List<Belrator_UpimageModel> dt = new List<Belrator_UpimageModel>();
            if (pagetype == "stockname")
            {
                dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetDataByCusDetail(ID, dateType, pagetype, DBName);
            }
            else if (pagetype == "emporename")
            {
                dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetDataByEmpDetail(ID, dateType, pagetype, DBName);
            }
            else if (pagetype == "ptypetype")
            {
                dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetDataByTypeDetail(ID, dateType, pagetype, DBName);
            }
            else if (pagetype == "imagetime")
            {
                dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetDataByDateDetail(ID, dateType, pagetype, DBName);
            }
            return dt;
        }
        #endregion
        #region 图片压缩包共用 js:imageDeta.js

        /// <summary>
        /// 打印图片Url地址  全部版本
        /// </summary>
        /// <param name="pid">数据ID</param>
        /// <param name="btnType">执行模式</param>
        /// <param name="dateType">日期时间</param>
        /// <returns>返回压缩包路径</returns>
        public ActionResult PhotoDetailListUrl(string pid, string btnType, string dateType)
        {
            // Zips every ImgIn file for the query at compression level 6, one archive per 800
            // rows, one after another. The result is a single virtual path, several paths joined
            // by ";" in the form DelZip accepts, or "err" when there are no rows. Unlike ImageZip,
            // paths are not filtered with File.Exists, so each listed file must exist for its
            // archive to be built.
            DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetPhotoDetailDataUrl(pid, dateType, btnType, DBName);
            int count = dt.Rows.Count;
            // A single 800-slot buffer is reused for every chunk; Take(zipCount) below limits each
            // archive to the slots filled in that round.
            string[] blfLst = new string[800];
            if (count > 800)
            {
                // The division is done in floating point so a partial chunk rounds up. Example:
                // 1700 rows give ceil(2.125) = 3 chunks, covering rows 0-799, 800-1599 and
                // 1600-1699.
                int TaskCount = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(count / 800.00)));
                string res = string.Empty;
                for (int i = 0; i < TaskCount; i++)
                {
                    string cRes = string.Empty;
                    var beginIndex = i * 800;
                    var zipCount = 0;
                    // Every chunk ends at the next multiple of 800, except the last, which ends at
                    // count.
                    while (beginIndex < (i != TaskCount - 1 ? (i + 1) * 800 : count))
                    {
                        blfLst[zipCount] = Server.MapPath("~/" + dt.Rows[beginIndex]["ImgIn"].ToString());
                        beginIndex++;
                        zipCount++;
                    }
                    // Each archive name is a microsecond timestamp alone; the chunks run in
                    // sequence, so later calls get later timestamps.
                    cRes = ZipFile(blfLst.Take(zipCount), DateTime.Now.ToString("yyyyMMddHHmmssffffff"), "", 6);
                    // Chunks that return "err" are left out of the list; if every chunk fails,
                    // "err" is returned below.
                    if (i == TaskCount - 1 && cRes != "err")
                    {
                        res += cRes;
                    }
                    if (i != TaskCount - 1 && cRes != "err")
                    {
                        res += cRes + ";";
                    }
                }
                return Content(string.IsNullOrEmpty(res) ? "err" : res);
            }
            else if (count <= 800 && count > 0)
                {
                    string[] blf = new string[count];
                    for (int i = 0; i < count; i++)
                    {
                        blf[i] = Server.MapPath("~/" + dt.Rows[i]["ImgIn"].ToString());
                    }
                    return Content(ZipFile(blf, DateTime.Now.ToString("yyyyMMddHHmmssffffff"), "", 6));
                }
                else
                {
                    return Content("err");
                }

        }
        #endregion

        #region 图片查询
        #region 图片查询下载
        /// <summary>
        /// 视图加载 js：imageQuery.js
        /// </summary>
        /// <returns></returns>
        public ActionResult PhotoQuery()
        {
            // The view gets today's date as its default date filter.
            ViewBag.toDate = toDate;
            return View();
        }

        /// <summary>
        /// 图片查询下载
        /// </summary>
        /// <param name="beginDate">起始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="branchID">4500店铺ID</param>
        /// <param name="userID">4500业务员ID</param>
        /// <param name="imgState">图片状态true为你已选图片</param>
        /// <returns>返回图片路径</returns>
        public string GetPhotoQueryDownUrl(string beginDate, string endDate, string branchID, string userID, bool imgState)
        {
            // Zips the query's ImgUrl files through ImageZip and returns the JSON array of virtual
            // archive paths; imgState is passed straight to the query.
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            DataTable dt = WEBE.GetPhotoQueryDownUrl(beginDate, endDate, branchID, userID, imgState, DBName);
            return JsonConvert.SerializeObject(ImageZip(dt, "ImgUrl"));
        }
        #endregion
        #region 图片查询
        /// <summary>
        /// 视图加载 js：imageQuery.js
        /// </summary>
        /// <returns></returns>
        public string GetPhotoQueryImgList(string beginDate, string endDate, string branchID, string userID, bool imgState, int pageSize, int countNub)
        {
            // Wraps the query result with the client's paging values, the same way
            // GetPhotoSummaryList does.
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            return JsonConvert.SerializeObject(new WebResTable(WEBE.GetPhotoQueryImgList(beginDate, endDate, branchID, userID, imgState, DBName), pageSize, countNub));
        }
        #endregion
        #region 删除图片
        /// <summary>
        /// 视图加载 js：imageQuery.js
        /// </summary>
        /// <returns></returns>
        public string DeleteImgData(string billID, string imgTypeID)
        {
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            // The edition object's result is wrapped in a WebResResult before serialisation.
            return JsonConvert.SerializeObject(new WebResResult(WEBE.DeleteImgData(billID, imgTypeID, DBName)));
        }

        #endregion 
        #region 图片类型
        /// <summary>
        /// 视图加载 js：imageQuery.js
        /// </summary>
        /// <returns></returns>
        public string GetImageTypeList()
        {
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            // The image type list is returned serialised as is.
            return JsonConvert.SerializeObject(WEBE.GetImageTypeList(DBName));
        }
        /// <summary>
        /// 视图加载 js：imageQuery.js
        /// </summary>
        /// <returns></returns>
        public string SubImageTypeList(List<ReqImaType> imgTypes)
        {
            // A null list returns a default WebResResult without touching the database; otherwise
            // the save result is recorded with ToResJsonObj.
            WebResResult webRes = new WebResResult();
            if (imgTypes == null)
            {
                return JsonConvert.SerializeObject(webRes);
            }
            bool b = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).SubImageTypeList(imgTypes, DBName);
            webRes.ToResJsonObj(b);
            return JsonConvert.SerializeObject(webRes);
        }
        #endregion
        #region 图片查询详细
        /// <summary>
        /// 视图加载 js:imageQueryDetail.js
        /// </summary>
        /// <param name="billID"></param>
        /// <param name="imgTypeID"></param>
        /// <returns></returns>
        public ActionResult ShowPhotoQueryDetailImg(string billID, string imgTypeID)
        {
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            DataTable dt = WEBE.GetPhotoQueryDetailImg(billID, imgTypeID, DBName);
            // The detail table goes to the view as a DataTable, and the view renders the images.
            ViewBag.ImgList = dt;
            return View();
        }
        #endregion
        #endregion


        #region  考勤统计
        public ActionResult NewKaoQianCount()
        {
            // Defaults the month filter to the current month, in yyyy-MM form.
            ViewBag.Month = DateTime.Now.ToString("yyyy-MM");
            DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetLoginUserList(DBName);
            // Non-deleted teams are read with a fixed query. The first table goes to the view
            // twice, once as a DataTable for markup and once as JSON for the script.
            var Team = SQLDBManger.getDbHelper(DBName).Query("select * from Belrator_Userkaoqinset where deleted=0");
            ViewBag.team = Team.Tables[0];
            ViewBag.ddluser = dt;
            ViewBag.teams = JsonConvert.SerializeObject(Team.Tables[0]); 
            return View();
        }

        /// <summary>
        /// 查询考勤统计0
        /// </summary>
        /// <param name="month">查询时间</param>
        /// <param name="employeeid"></param>
        /// <param name="teamid"></param>
        /// <param name="pageSize"></param>
        /// <param name="countNub"></param>
        /// <returns></returns>
        public string GetKaoQianStatistics(string month, string employeeid, string teamid, int pageSize, int countNub)
        {
            // countNub is a 1-based page number, converted here into a row offset. Example: page 3
            // with 20 rows per page gives offset 40. The total row count comes back through the
            // out parameter.
            int count = 0;
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            return JsonConvert.SerializeObject(new WebResTable()
            {
                Data = WEBE.GetKaoQiqnCountLists(month, employeeid, pageSize, (countNub - 1) * pageSize, out count, teamid, DBName),
                Count = count
            });
        }

        /// <summary>
        /// Unlike GetKaoQianStatistics, page is passed to the query unchanged, and teamid is read
        /// from the request rather than bound as a parameter.
        /// </summary>
        public ActionResult GetKaoQianCountList(string month, string employeeid, int pagesize, int page)
        {
            try
            {
                int count;
                var data = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetKaoQiqnCountLists(month, employeeid, pagesize, page, out count, Request["teamid"], DBName);
                AjaxTableResult<object> aaData = new AjaxTableResult<object>();
                aaData.dTable = data;
                aaData.Result = true;
                aaData.Total = count;
                return Content(JsonConvert.SerializeObject(aaData));
            }
            catch (Exception ex)
            {
                // A failure returns the exception text as plain content instead of the JSON shape,
                // so the client must tell the two apart.
                return Content(ex.ToString());
            }
        }
        /// <summary>
        /// Builds an .xls file of the attendance counts for the same page that GetKaoQianCountList
        /// returns. Any exception, including a non-numeric day count, gives a null FileResult.
        /// </summary>
        public FileResult GetExcelKaoQianCountList(string month, string employeeid, int pagesize, int page)
        {
            try
            {
                int count;
                var data = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetKaoQiqnCountLists(month, employeeid, pagesize, page, out count, Request["teamid"], DBName);
                DataTable dt = new DataTable();
                dt.Columns.Add("ID");
                dt.Columns.Add("BNAME");
                dt.Columns.Add("DAYS");
                dt.Columns.Add("ZCDAYS");
                dt.Columns.Add("YCDAYS");
                if (data != null && data.Rows.Count > 0)
                {
                    for (int i = 0; i < data.Rows.Count; i++)
                    {
                        DataRow dr = dt.NewRow();
                        dr["ID"] = i + 1;
                        dr["BNAME"] = data.Rows[i]["username"].ToString();
                        dr["DAYS"] = data.Rows[i]["DAYS"].ToString();
                        dr["ZCDAYS"] = data.Rows[i]["WorkDays"].ToString();
                        // The abnormal day count is worked out here. Example: DAYS "22" and
                        // WorkDays "20" give 2. double.Parse follows the current culture.
                        dr["YCDAYS"] = double.Parse(data.Rows[i]["DAYS"].ToString()) - double.Parse(data.Rows[i]["WorkDays"].ToString());
                        dt.Rows.Add(dr);
                    }
                }
                HSSFWorkbook book = new HSSFWorkbook();
                var sheet = book.CreateSheet("Sheet1");
                var row = sheet.CreateRow(0);
                row.CreateCell(0).SetCellValue("序号");
                row.CreateCell(1).SetCellValue("业务员");
                row.CreateCell(2).SetCellValue("工作日天数");
                row.CreateCell(3).SetCellValue("工作日考勤正常天数");
                row.CreateCell(4).SetCellValue("工作日异常天数");
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    var row1 = sheet.CreateRow(j + 1);
                    // Only the serial number is written as a number; the other columns go in as
                    // text, just as they were stored in the intermediate table.
                    row1.CreateCell(0).SetCellValue(j + 1);
                    row1.CreateCell(1).SetCellValue(dt.Rows[j]["BNAME"].ToString());
                    row1.CreateCell(2).SetCellValue(dt.Rows[j]["DAYS"].ToString());
                    row1.CreateCell(3).SetCellValue(dt.Rows[j]["ZCDAYS"].ToString());
                    row1.CreateCell(4).SetCellValue(dt.Rows[j]["YCDAYS"].ToString());
                }
                MemoryStream m = new MemoryStream();
                book.Write(m);
                // Writing leaves the stream at its end, so it is rewound first; otherwise the
                // download would be empty. The FileStreamResult writes the stream out and then
                // disposes of it.
                m.Seek(0, SeekOrigin.Begin);
                return File(m, "application/vnd.ms-excel", "考勤统计.xls");
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// DayOfWeek runs from Sunday = 0 to Saturday = 6, which matches the array order; a Monday,
        /// for example, gives index 1. A string that DateTime.Parse cannot read throws.
        /// </summary>
        public string Week(string days)
        {
            string[] Week = { "周日", "周一", "周二", "周三", "周四", "周五", "周六" };
            return Week[Convert.ToInt32(DateTime.Parse(days).DayOfWeek)];
        }
        #endregion
        #region 打卡明细
        public ActionResult PunchList()
        {
            ViewBag.toDate = toDate;
            // Non-deleted teams feed the team filter as JSON.
            DataTable dt = SQLDBManger.getDbHelper(DBName).QueryTable("SELECT  TeamID,TeamName FROM    Belrator_Userkaoqinset WHERE   deleted = 0");
            ViewBag.team = JsonConvert.SerializeObject(dt);
            return View();
        }
        /// <summary>
        /// kaoqin
        /// </summary>
        /// <param name="loginID"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="teamID"></param>
        /// <param name="pageSize"></param>
        /// <param name="countNub"></param>
        /// <returns></returns>
        public string GetUserPunchList(string loginID, string beginDate, string endDate, string teamID, int pageSize, int countNub)
        {
            // As in GetKaoQianStatistics, the 1-based countNub becomes the row offset (countNub -
            // 1) * pageSize.
            int count = 0;
            DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetPunchListByUser(loginID, beginDate, endDate, pageSize, (countNub - 1) * pageSize, teamID, DBName, out count);
            return JsonConvert.SerializeObject(new WebResTable()
            {
                Count = count,
                Data = dt
            });
        }

        public string GetAttendanceImg(string loginID, string date, string type)
        {
            DataTable dt = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetInOutImg(loginID, date, type, DBName);
            foreach (DataRow row in dt.Rows)
            {
                // Each stored thumbnail path is turned into an application-rooted URL; for example
                // "UserData/a.jpg" becomes "/UserData/a.jpg" when the site runs at the root. This
                // needs the thumb column to be writable in the returned table.
                row["thumb"] = Url.Content("~/" + row["thumb"].ToString());
            }
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 查询考勤统计0
        /// </summary>
        /// <param name="aStrDate">开始时间</param>
        /// <param name="aEndDate">结束时间</param>
        /// <param name="pageSize">pageSize</param>
        /// <param name="page">page</param>
        /// <param name="loginid">loginid</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult GetUserKaoQin(string loginid, string aStrDate, string aEndDate, int pageSize, int page)
        {
            int count;
            // page goes to the query unchanged here, unlike in GetUserPunchList, and teamid comes
            // from the request.
            var data = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetPunchListByUser(loginid, aStrDate, aEndDate, pageSize, page, Request["teamid"], DBName, out count);
            AjaxTableResult<object> aaData = new AjaxTableResult<object>()
            {
                dTable = data,
                Total = count,
                Result = true
            };
            return Content(JsonConvert.SerializeObject(aaData));
        }
        public FileResult GetExcelUserKaoQin(string loginid, string aStrDate, string aEndDate)
        {
            // The sort clause is passed to the query as SQL text: newest date first, then by
            // sign-in and sign-out time.
            string orderby = " order by QDate desc, SignInTimer desc,SignOutTimer desc ";
            var data = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetExcelPunchListByUser(loginid, aStrDate, aEndDate, "1", orderby, Request["teamid"], DBName);
            HSSFWorkbook book = new HSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            var row = sheet.CreateRow(0);
            row.CreateCell(0).SetCellValue("序号");
            row.CreateCell(1).SetCellValue("姓名");
            row.CreateCell(2).SetCellValue("日期");
            row.CreateCell(3).SetCellValue("签到时间");
            row.CreateCell(4).SetCellValue("签到状态");
            row.CreateCell(5).SetCellValue("签到地点");
            row.CreateCell(6).SetCellValue("签到说明");
            row.CreateCell(7).SetCellValue("签退时间");
            row.CreateCell(8).SetCellValue("签退状态");
            row.CreateCell(9).SetCellValue("签退地点");
            row.CreateCell(10).SetCellValue("签退说明");
            // One sheet row per punch record, with the header in row 0, so data row i goes to
            // sheet row i + 1.
            for (int i = 0; i < data.Rows.Count; i++)
            {
                var row1 = sheet.CreateRow(i + 1);
                row1.CreateCell(0).SetCellValue(i + 1);
                row1.CreateCell(1).SetCellValue(data.Rows[i]["FULLNAME"].ToString());
                row1.CreateCell(2).SetCellValue(data.Rows[i]["Date"].ToString());
                row1.CreateCell(3).SetCellValue(data.Rows[i]["InTime"].ToString());
                row1.CreateCell(4).SetCellValue(data.Rows[i]["InState"].ToString());
                row1.CreateCell(5).SetCellValue(data.Rows[i]["InAddress"].ToString());
                row1.CreateCell(6).SetCellValue(data.Rows[i]["InComment"].ToString());
                row1.CreateCell(7).SetCellValue(data.Rows[i]["OutTime"].ToString());
                row1.CreateCell(8).SetCellValue(data.Rows[i]["OutState"].ToString());
                row1.CreateCell(9).SetCellValue(data.Rows[i]["OutAddress"].ToString());
                row1.CreateCell(10).SetCellValue(data.Rows[i]["OutComment"].ToString());
            }
            MemoryStream m = new MemoryStream();
            book.Write(m);
            m.Seek(0, SeekOrigin.Begin);
            // The stream was rewound above so the FileStreamResult sends the whole workbook.
            return File(m, "application/vnd.ms-excel", "打卡清单.xls");
         }

        #endregion
        #region 考勤统计
        /// <summary>
        /// 用户列表
        /// </summary>
        /// <returns></returns>
        public ActionResult DdlUser()
        {
            // Returns option tags for a drop-down, with LoginID as each value and LoginName as its
            // text, inserted as they are. An empty user table gives an empty string.
            BaseWEBEditionName WEBEName = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            DataTable dt = WEBEName.GetUserDataTable(DBName);
            string res = string.Empty;
            foreach (DataRow dr in dt.Rows)
            {
                res += string.Format("<option value='{0}'>{1}</option>", dr["LoginID"], dr["LoginName"]);
            }
            return Content(res);
        }


        /// <summary>
        /// 视图加载，js:staffattendancestatistics.js
        /// </summary>
        /// <returns></returns>
        public ActionResult AttendanceStatistics()
        {
            //用户列表查询新2014/9/3 ViewBag.DdlBind：用户列表下拉查询用
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            // The user table is fetched twice: once as a DataTable for server-side markup, once
            // serialised for the script.
            ViewBag.DdlBind = WEBE.GetUserDataTable(DBName);
            ViewBag.toDate = toDate;
            ViewBag.UserOpts = JsonConvert.SerializeObject(WEBE.GetUserDataTable(DBName));
            return View();
        }

        /// <summary>
        /// 签到签退统计
        /// </summary>
        /// <param name="pageSize">每页条数</param>
        /// <param name="countNub">存放第几页</param>
        /// <param name="starDate">起始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="loginID">员工ID</param>
        /// <returns></returns>
        public string GetSignStatistics(int pageSize, int countNub, string starDate, string endDate, string loginID)
        {
            // countNub is passed to the query unchanged, so any conversion to an offset happens
            // inside GetSignStatistics.
            int count = 0;
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            DataTable dt = WEBE.GetSignStatistics(pageSize, countNub, starDate, endDate, loginID, DBName, out count);
            return JsonConvert.SerializeObject(new WebResTable()
            {
                Count = count,
                Data = dt
            });
        }

        public FileResult GetExeclAttendanceList(string stardate, string enddate, string employeeId)
        {
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            // The whole list for the range is exported, with no paging, one row per employee and
            // date with its sign-in count.
            DataTable dt = WEBE.GetAttendanceStatisticsList(stardate, enddate, employeeId, DBName);
            HSSFWorkbook book = new HSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            var row = sheet.CreateRow(0);
            row.CreateCell(0).SetCellValue("序号");
            row.CreateCell(1).SetCellValue("业务员");
            row.CreateCell(2).SetCellValue("日期");
            row.CreateCell(3).SetCellValue("签到次数");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                var row1 = sheet.CreateRow(i + 1);
                row1.CreateCell(0).SetCellValue(i + 1);
                row1.CreateCell(1).SetCellValue(dt.Rows[i]["EMPLOYEENAME"].ToString());
                row1.CreateCell(2).SetCellValue(dt.Rows[i]["TIME"].ToString());
                row1.CreateCell(3).SetCellValue(dt.Rows[i]["SignCount"].ToString());
            }
            MemoryStream m = new MemoryStream();
            book.Write(m);
            m.Seek(0, SeekOrigin.Begin);
            return File(m, "application/vnd.ms-excel", "签到统计.xls");
        }
        /// <summary>
        /// Builds the map data string: records are separated by "|", and each has six
        /// comma-separated fields: longitude, latitude, address, start time, end time and customer
        /// name. When EndTime is blank, Time is used for both times. Example with two rows:
        /// "lon1,lat1,addr1,t1,e1,c1|lon2,lat2,addr2,t2,t2,c2". The last record has no trailing
        /// "|".
        /// </summary>
        public ActionResult ShowSignMap(string employeeid, string time)
        {
            string str = string.Empty;
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            DataTable dt = WEBE.GetAttendanceStatLat(employeeid, time, DBName);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The last row is handled apart only so that it gets no separator; the field
                // layout is the same as in the other branch.
                if (i == dt.Rows.Count - 1)
                {
                    if (dt.Rows[i]["EndTime"].ToString().Trim() != "")
                    {
                        // Times are normalised to yyyy-MM-dd HH:mm:ss; a blank or unparseable Time
                        // makes Convert.ToDateTime throw.
                        str = str + dt.Rows[i]["longitude"].ToString().Trim() + "," + dt.Rows[i]["latitude"].ToString().Trim() + "," + dt.Rows[i]["Address"].ToString().Trim() + "," + Convert.ToDateTime(dt.Rows[i]["Time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "," + Convert.ToDateTime(dt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "," + dt.Rows[i]["BtypeName"].ToString().Trim();
                    }
                    else
                    {
                        str = str + dt.Rows[i]["longitude"].ToString().Trim() + "," + dt.Rows[i]["latitude"].ToString().Trim() + "," + dt.Rows[i]["Address"].ToString().Trim() + "," + Convert.ToDateTime(dt.Rows[i]["Time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "," + Convert.ToDateTime(dt.Rows[i]["Time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "," + dt.Rows[i]["BtypeName"].ToString().Trim();
                    }
                    
                }
                else
                {
                    if (dt.Rows[i]["EndTime"].ToString().Trim() != "")
                    {
                        str = str + dt.Rows[i]["longitude"].ToString().Trim() + "," + dt.Rows[i]["latitude"].ToString().Trim() + "," + dt.Rows[i]["Address"].ToString().Trim() + "," + Convert.ToDateTime(dt.Rows[i]["Time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "," + Convert.ToDateTime(dt.Rows[i]["EndTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "," + dt.Rows[i]["BtypeName"].ToString().Trim() + "|";
                    }
                    else
                    {
                        str = str + dt.Rows[i]["longitude"].ToString().Trim() + "," + dt.Rows[i]["latitude"].ToString().Trim() + "," + dt.Rows[i]["Address"].ToString().Trim() + "," + Convert.ToDateTime(dt.Rows[i]["Time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "," + Convert.ToDateTime(dt.Rows[i]["Time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss") + "," + dt.Rows[i]["BtypeName"].ToString().Trim() + "|";
                    }
                }
            }
            ViewBag.str = str;
            // The raw table is also passed to the view alongside the packed string.
            ViewBag.dt = dt;
            return View();
        }
        #endregion
        #region 签到明细
        /// <summary>
        /// 视图加载，js:staffattendancedetailed.js
        /// </summary>
        /// <returns></returns>
        public ActionResult AttendanceList()
        {
            ViewBag.toDate = toDate;
            // The user list goes to the page script as JSON for the employee filter.
            ViewBag.UserOpts = JsonConvert.SerializeObject(WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetUserDataTable(DBName));
            return View();
        }
        /// <summary>
        /// 签到明细
        /// </summary>
        /// <param name="pageSize">每页条数</param>
        /// <param name="countNub">存放第几页</param>
        /// <param name="starDate">起始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="loginID">员工ID</param>
        /// <returns></returns>
        public string GetSignDetail(int pageSize, int countNub, string starDate, string endDate, string loginID)
        {
            int count = 0;
            BaseWEBEditionName WEBE = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);
            // As in GetSignStatistics, the page values go to the query unchanged and the total
            // comes back through count.
            DataTable dt = WEBE.GetSignDetail(pageSize, countNub, starDate, endDate, loginID, DBName, out count);
            return JsonConvert.SerializeObject(new WebResTable()
            {
                Count = count,
                Data = dt
            });
        }

        public FileResult GetExcelAttendanceDetailList(string stardate, string enddate, string employeeId, string zt, int pagesize, int page)
        {
            int count;
            // The export covers only what the query returns for the given pagesize and page; the
            // customer name filter is read from the request.
            var data = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName).GetAttendanceList(stardate, enddate, employeeId, zt, pagesize, page, out count, Request["cusname"], DBName);
            HSSFWorkbook book = new HSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            var row = sheet.CreateRow(0);
            row.CreateCell(0).SetCellValue("序号");
            row.CreateCell(1).SetCellValue("业务员");
            row.CreateCell(2).SetCellValue("店铺名称");
            row.CreateCell(3).SetCellValue("签到时间");
            row.CreateCell(4).SetCellValue("签到地点");
            row.CreateCell(5).SetCellValue("签到备注");
            row.CreateCell(6).SetCellValue("签退时间");
            row.CreateCell(7).SetCellValue("签退地点");
            row.CreateCell(8).SetCellValue("签退备注");
            for (int i = 0; i < data.Rows.Count; i++)
            {
                var row1 = sheet.CreateRow(i + 1);
                row1.CreateCell(0).SetCellValue(i + 1);
                row1.CreateCell(1).SetCellValue(data.Rows[i]["EMPLOYEENAME"].ToString());
                row1.CreateCell(2).SetCellValue(data.Rows[i]["FULLNAME"].ToString());
                row1.CreateCell(3).SetCellValue(data.Rows[i]["TIME"].ToString());
                row1.CreateCell(4).SetCellValue(data.Rows[i]["ADDRESS"].ToString());
                row1.CreateCell(5).SetCellValue(data.Rows[i]["Comment"].ToString());
                row1.CreateCell(6).SetCellValue(data.Rows[i]["ENDTIME"].ToString());
                row1.CreateCell(7).SetCellValue(data.Rows[i]["LEAVEADDRESS"].ToString());
                row1.CreateCell(8).SetCellValue(data.Rows[i]["SignOutComment"].ToString());
            }
            MemoryStream m = new MemoryStream();
            book.Write(m);
            m.Seek(0, SeekOrigin.Begin);
            // The workbook stream is rewound above, so the whole file is sent as 签到明细.xls.
            return File(m, "application/vnd.ms-excel", "签到明细.xls");
        }
        #endregion

    }
}
