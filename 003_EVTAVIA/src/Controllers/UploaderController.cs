/*
 * Handles image uploads posted from a client in one of two modes chosen by the "operation" request
 * field. In "commodities" mode, each file is stored through ImageClass and recorded as a product
 * photo. In "notices" mode, an image is written under UserData/NoticeImages and a notice is
 * created or updated with its relative path. City and Province are plain string holders for place
 * data and are not used by the controller. Every upload runs under one static lock and answers
 * "{}" on success, an error object, or an exception's message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Drawing.Imaging;
using EVTAVIA.DBUtility;
using DBUtility.WEBEditionName;

namespace EVTAVIA.Controllers
{
    /// <summary>
    /// Links a city to its province through PID.
    /// </summary>
    public class City
    {
        /// <summary>
        ///  CID
        /// </summary>
        public string CID { get; set; }
        /// <summary>
        ///  PID
        /// </summary>
        public string PID { get; set; }
        /// <summary>
        ///  CityName
        /// </summary>
        public string CityName { get; set; }
    }

    /// <summary>
    /// PID is the key that City.PID refers to.
    /// </summary>
    public class Province
    {
        /// <summary>
        ///  PID
        /// </summary>
        public string PID { get; set; }
        /// <summary>
        ///  ProvinceName
        /// </summary>
        public string ProvinceName { get; set; }

    }

    public class UploaderController : BaseController
    {
        private JsonHelper DataToJson = new JsonHelper();
        /// <summary>
        /// Being static, this lock is shared by every controller instance, so uploads from
        /// concurrent requests run one at a time.
        /// </summary>
        static object objs = new object();
        // GET: /Uploader/    


        #region 这是末尾的代码@_@
        public ActionResult ImagesUploader()
        {
            try
            {
                lock (objs)
                {
                    string ImageSavePath = Server.MapPath("~/UserData/NoticeImages/");
                    int Msg = 0;
                    HttpFileCollection files = System.Web.HttpContext.Current.Request.Files;

                    // Every later query and insert goes through the implementation selected for
                    // EditionName and is passed DBName.
                    BaseWEBEditionName aa = WEBEditionNameManger.GetPhoneInterfaceVersion(EditionName);

                    if (files != null)
                    {

                        // Any other operation value, or no files, leaves Msg at 0 and ends in the
                        // error reply.
                        if (Request["operation"] == "commodities")
                        {
                            //Request["ptypeid"] 商品客户端商品ID
                            string ImagePath = global::DBUtility.ImageClass.GetImagePath(DBName).Replace(Server.MapPath("~/"), "");
                            for (int i = 0; i < files.Count; i++)
                            {
                                // The photo count is read again for each file, so each file's slot
                                // is decided from the list as it stands at that moment.
                                int count = aa.GetPhotosWallList(Request["ptypeid"], DBName).Rows.Count;

                                HttpPostedFile file = files[i];
                                byte[] datas = new byte[file.ContentLength];
                                Stream stream = file.InputStream;
                                stream.Read(datas, 0, file.ContentLength);
                                stream.Close();
                                //返回图片的名称 
                                string FileName = global::DBUtility.ImageClass.SavePtypeImage(datas, DBName);
                                // An empty name from SavePtypeImage stops the loop, and Msg keeps
                                // whatever earlier files added.
                                if (FileName == "")
                                {
                                    break;
                                }

                                // The first three photos go into numbered slots. For example, with
                                // 2 existing photos, count is 2 and the file is added as slot "3".
                                // With 3 or more, it is added as an extra photo instead.
                                if (count < 3)
                                {
                                    Msg = Msg + aa.AddPtypeImage(Request["ptypeid"].ToString(), (count + 1) + "", FileName, DBName);
                                }
                                else
                                {
                                    Msg = Msg + aa.NewCommoditiesPhotoes(Request["ptypeid"].ToString(), FileName, DBName);
                                }
                            }
                        }
                        //公告照片
                        else if (Request["operation"] == "notices")
                        {
                            if (!Directory.Exists(ImageSavePath))
                            {
                                Directory.CreateDirectory(ImageSavePath);
                            }
                            for (int i = 0; i < files.Count; i++)
                            {
                                // For a name with no dot, LastIndexOf gives -1, so the whole name
                                // is taken. For example, "image" does not match and becomes "jpg".
                                string houzuiming = files[0].FileName.Substring(files[0].FileName.LastIndexOf('.') + 1);
                                // Matching uses Contains on the upper-cased text, so "png" is
                                // kept, while "tiff" or "jpeg" are replaced by "jpg".
                                if (!houzuiming.ToUpper().Contains("BMP") && !houzuiming.ToUpper().Contains("JPG") && !houzuiming.ToUpper().Contains("PNG") && !houzuiming.ToUpper().Contains("GIF"))
                                {
                                    houzuiming = "jpg";
                                }
                                // The file name comes from the current time with seven
                                // fractional-second digits, keeping the original or replaced
                                // extension.
                                string imagename = System.DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss-fffffff") + "." + houzuiming;

                                files[0].SaveAs(ImageSavePath + "/" + imagename);

                                // The stored path is relative to the page, not the disk path used
                                // by SaveAs.
                                string imgResult = "../UserData/NoticeImages/" + imagename;
                                string notice_Id = Request["edit"];
                                string notice_Title_old = Request["newtitle"];
                                string notice_Title = Request["title"];
                                string notice_BeginDate = Request["begindate"];
                                string notice_EndDate = Request["enddate"];
                                string notice_Content = Request["content"];
                                string notice_AddDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                string notice_AddMan = LoginId;
                                // A non-empty "edit" value names an existing notice to update.
                                // Otherwise, a new ID is generated and a notice is inserted.
                                if (!string.IsNullOrEmpty(notice_Id))
                                    aa.UpdateNotice(null, notice_Id, notice_Title, notice_BeginDate, notice_EndDate, notice_Content, notice_AddMan, imgResult, DBName);
                                else
                                {
                                    string Nids = aa.GenerateId();
                                    aa.NewNotice(Nids, notice_Title, notice_BeginDate, notice_EndDate, notice_AddDate, notice_Content, notice_AddMan, imgResult, DBName);
                                }
                                return Content("{}");
                            }
                        }
                    }
                    // Msg sums the results of the product photo inserts, so any positive total
                    // counts as success.
                    if (Msg > 0)
                    {
                        return Content("{}");
                    }
                    return Content("{error: '上传失败！'}");
                }
            }
            catch (Exception ex)
            {
                // Any exception's message is sent back as the response body.
                return Content(ex.Message);
            }

        }
        #endregion
    }
}
