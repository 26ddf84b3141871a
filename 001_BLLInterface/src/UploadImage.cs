/*
 * Builds the photo-viewing response. The data layer, chosen by edition name, returns the matching
 * photo records, and the replies for each record are fetched and attached to it. Each record
 * becomes a GetPhotoListData, and the list is returned in a ResponseJson with Success "1". Any
 * exception instead gives Success "0" with the exception message in MsgType.
 */
using DBUtility.PhoneInterface;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 图片类BLL
    /// V7.2.0(新增)
    /// </summary>
    public class UploadImage : BaseInterfaceBLL
    {
        /// <summary>
        /// 图片查看功能
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson GetPhotoList(GetPhotoListObject json)
        {
            ResponseJson resJson = new ResponseJson();
            try
            {
                List<GetPhotoListData> list = new List<GetPhotoListData>();
                DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // Passes the filters through as given, so the data layer decides which rows match.
                DataTable dt = PhoneInterface.GetPhotoList(json.LoginID, json.DbName, json.BeginDate, json.EndDate, json.ImageTypeID, json.UserID, json.BranchID, json.CountNub);

                // One reply reader serves every record but runs a separate lookup per record, so
                // the number of lookups grows with the number of records.
                Belrator_UpLoadImage_Reply reply = new Belrator_UpLoadImage_Reply();
                foreach (DataRow dr in dt.Rows)
                {
                    // Replies are looked up by the record's trimmed BillId and ImageTypeID
                    // together with the requesting user's ID.
                    DataTable dtReply = reply.GetPhotoReplyList(json.DbName, dr["BillId"].ToString().Trim(), json.UserID, dr["ImageTypeID"].ToString().Trim());
                    List<PhotoReply> imgReplyList = new List<PhotoReply>();
                    // A null or empty reply table leaves ReplyList as an empty list rather than
                    // null.
                    if (dtReply != null && dtReply.Rows.Count > 0)
                    {
                        foreach (DataRow drReply in dtReply.Rows)
                        {
                            imgReplyList.Add(new PhotoReply()
                            {
                                Num = drReply["Num"].ToString(),
                                LoginID = drReply["LoginID"].ToString(),
                                LoginName = drReply["LoginName"].ToString(),
                                DateTime = drReply["DateTime"].ToString(),
                                Content = drReply["Content"].ToString(),
                                Comment = drReply["Comment"].ToString()
                            });
                        }
                    }
                    // ImageList takes the raw ImgIn string without splitting it into items, and
                    // UserID and UserName come from the etypeid and fullname columns.
                    list.Add(new GetPhotoListData()
                    {
                        BillID = dr["BillId"].ToString().Trim(),
                        BillDate = dr["billdate"].ToString().Trim(),
                        Address = dr["address"].ToString().Trim(),
                        BranchID = dr["BranchID"].ToString().Trim(),
                        BranchName = dr["BranchName"].ToString().Trim(),
                        ImageTypeID = dr["ImageTypeID"].ToString().Trim(),
                        ImageTypeName = dr["Typename"].ToString().Trim(),
                        UserID = dr["etypeid"].ToString().Trim(),
                        UserName = dr["fullname"].ToString().Trim(),
                        ImageList = dr["ImgIn"].ToString().Trim(),
                        ReplyList = imgReplyList
                    });

                }

                resJson.Success = "1";
                resJson.ResData = list;
                return resJson;
            }
            catch (Exception ex)
            {
                resJson.Success = "0";
                resJson.MsgType = ex.Message;
                return resJson;
            }
        }

        /// <summary>
        /// 查看图片列表数据返回体
        /// </summary>
        public class GetPhotoListData
        {
            /// <summary>
            /// Response for one photo record. Its fields are copied from the data row as trimmed
            /// strings.
            /// </summary>
            public string BillID { get; set; }
            public string BillDate { get; set; }
            public string Address { get; set; }
            public string BranchID { get; set; }
            public string BranchName { get; set; }
            public string UserID { get; set; }
            public string UserName { get; set; }
            public string ImageTypeID { get; set; }
            public string ImageTypeName { get; set; }
            public string ImageList { get; set; }
            public List<PhotoReply> ReplyList { get; set; }
        }
        /// <summary>
        /// One reply to a photo record, copied from the reply table without trimming.
        /// </summary>
        public class PhotoReply
        {
            public string Num { get; set; }
            public string LoginID { get; set; }
            public string LoginName { get; set; }
            public string DateTime { get; set; }
            public string Content { get; set; }
            public string Comment { get; set; }
        }
    }
}
