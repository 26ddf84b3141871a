using System.Collections.Generic;
using System.Data;
using Model.WebModels;
using Model.WebReqModels;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 图片管理（店铺拍照：Belrator_UpLoadImage 单头，Belrator_UpLoadImage_list 图片，Belrator_ImageType 图片类型）
    /// </summary>
    public partial class FZNetII64
    {
        //店铺拍照的图片行：单据、图片、店铺、业务员、图片类型
        private const string PhotoRowsSql = @"SELECT u.BillId,l.Num,l.ImageTypeID,l.ImgIn,l.Times times,u.billdate,u.address,u.StoreID,b.FullName StoreName,
                                                     u.etypeid LoginID,r.LoginName loginname,t.Typename typename
                                              FROM Belrator_UpLoadImage u
                                              INNER JOIN Belrator_UpLoadImage_list l ON l.BillId=u.BillId
                                              LEFT JOIN Branch b ON b.BranchID=u.StoreID
                                              LEFT JOIN Belrator_User r ON r.LoginID=u.etypeid
                                              LEFT JOIN Belrator_ImageType t ON t.TypelId=l.ImageTypeID
                                              WHERE u.deleted='0' AND l.deleted='0' ";

        //分组方式（店铺、业务员、图片类型、日期）对应的分组列与名称列
        private static string PhotoGroupKey(string groupType)
        {
            // An unknown groupType, including the "stockname" passed by the store methods, falls
            // through to the store column. These cases must stay in step with PhotoGroupName and
            // with the name choice in PhotoModels.
            switch (groupType)
            {
                case "emporename": return "u.etypeid";
                case "ptypetype": return "l.ImageTypeID";
                // Takes the first 10 characters of billdate, so each group is one day.
                case "imagetime": return "SUBSTRING(u.billdate,0,11)";
                default: return "u.StoreID";
            }
        }

        private static string PhotoGroupName(string groupType)
        {
            switch (groupType)
            {
                case "emporename": return "r.LoginName";
                case "ptypetype": return "t.Typename";
                case "imagetime": return "SUBSTRING(u.billdate,0,11)";
                default: return "b.FullName";
            }
        }

        //某一分组（ID）在某日期（DateType 为日期前缀，空为全部）的图片
        private DataTable PhotoRows(string groupType, string id, string dateType, string DBName)
        {
            // Only one of the fixed expressions above is spliced in, whatever groupType holds.
            // Ordering by bill and then Num keeps each bill's rows adjacent, which PhotoModels
            // depends on.
            string sql = PhotoRowsSql + " AND " + PhotoGroupKey(groupType) + "=@ID AND (@DateType='' OR u.billdate LIKE @DateType+'%') ORDER BY u.billdate,u.BillId,l.Num";
            return Table(DBName, sql, P("@ID", id), P("@DateType", dateType));
        }

        private List<Belrator_UpimageModel> PhotoModels(string groupType, string id, string dateType, string DBName)
        {
            DataTable dt = PhotoRows(groupType, id, dateType, DBName);
            List<Belrator_UpimageModel> list = new List<Belrator_UpimageModel>();
            Belrator_UpimageModel model = null;
            string billId = null;
            foreach (DataRow dr in dt.Rows)
            {
                // A new model starts whenever BillId changes. A bill whose rows were not adjacent
                // would be split into several models.
                if (model == null || billId != dr["BillId"].ToString())
                {
                    billId = dr["BillId"].ToString();
                    // For "imagetime" the name is the full billdate, not the 10-character day used
                    // as the group key.
                    string name = groupType == "emporename" ? dr["loginname"].ToString() : groupType == "ptypetype" ? dr["typename"].ToString() : groupType == "imagetime" ? dr["billdate"].ToString() : dr["StoreName"].ToString();
                    model = new Belrator_UpimageModel() { Name = name, viewName = dr["billdate"] + " " + dr["StoreName"] + " " + dr["address"], Lupimage = new List<Belrator_Upimage>() };
                    list.Add(model);
                }
                model.Lupimage.Add(new Belrator_Upimage() { ImgIn = dr["ImgIn"].ToString(), loginname = dr["loginname"].ToString(), times = dr["times"].ToString(), typename = dr["typename"].ToString(), address = dr["address"].ToString() });
            }
            return list;
        }

        public override DataTable RefreshImage(string DBName)
        {
            // Only the six fixed display types are returned; images of any other type are left
            // out.
            return Table(DBName, "SELECT ImageTypeID,ImgIn imgin,Num num FROM Belrator_UpLoadImage_list WHERE deleted='0' AND ImageTypeID IN ('00001','00002','00003','00004','00005','00006')");
        }

        public override void DeleteImage(string ImageTypeID, string Num, string DBName)
        {
            // This is a hard delete, unlike the deleted flag used by DeleteImgData. An empty Num
            // removes every image of the type.
            Exec(DBName, "DELETE FROM Belrator_UpLoadImage_list WHERE ImageTypeID=@ImageTypeID AND (@Num='' OR Num=@Num)", P("@ImageTypeID", ImageTypeID), P("@Num", Num));
        }

        public override object GetImgType(string DBName)
        {
            return Table(DBName, "SELECT TypelId ImageTypeID,Typename ImageTypeName FROM Belrator_ImageType WHERE deleted='0' AND isstop='0' ORDER BY TypelId");
        }

        public override DataTable GetPhotoSummaryList(string DataType, string BeginDate, string EndDate, string BranchID, string UserID, string ImgTypeID, string DBName)
        {
            //按分组列汇总
            string sql = "SELECT " + PhotoGroupKey(DataType) + " ID,MAX(" + PhotoGroupName(DataType) + @") Name,COUNT(*) ImgCount
                   FROM Belrator_UpLoadImage u
                   INNER JOIN Belrator_UpLoadImage_list l ON l.BillId=u.BillId
                   LEFT JOIN Branch b ON b.BranchID=u.StoreID
                   LEFT JOIN Belrator_User r ON r.LoginID=u.etypeid
                   LEFT JOIN Belrator_ImageType t ON t.TypelId=l.ImageTypeID
                   WHERE u.deleted='0' AND l.deleted='0'
                   AND SUBSTRING(u.billdate,0,11)>=@BeginDate AND SUBSTRING(u.billdate,0,11)<=@EndDate
                   AND (@BranchID='' OR u.StoreID=@BranchID) AND (@UserID='' OR u.etypeid=@UserID) AND (@ImgTypeID='' OR l.ImageTypeID=@ImgTypeID)
                   GROUP BY " + PhotoGroupKey(DataType) + " ORDER BY 1";
            return Table(DBName, sql, P("@BeginDate", BeginDate), P("@EndDate", EndDate), P("@BranchID", BranchID), P("@UserID", UserID), P("@ImgTypeID", ImgTypeID));
        }

        public override DataTable GetImagesInfo(string GroupType, string DataType, string ID, string DBName)
        {
            DataTable dt = PhotoRows(GroupType, ID, DataType, DBName);
            // Callers of this method read ImgUrl. The column ImgIn no longer exists on the
            // returned table.
            dt.Columns["ImgIn"].ColumnName = "ImgUrl";
            return dt;
        }

        public override DataTable GetDataByCus(string SqlWhere, string DBName)
        {
            // SqlWhere is raw SQL placed after the deleted filter and must start with AND. Here
            // the bill table is aliased "list".
            return SQLDBManger.getDbHelper(DBName).Query("SELECT list.StoreID orderid,MAX(b.FullName) FullName FROM Belrator_UpLoadImage list LEFT JOIN Branch b ON b.BranchID=list.StoreID WHERE list.deleted='0' " + SqlWhere + " GROUP BY list.StoreID ORDER BY list.StoreID").Tables[0];
        }

        public override DataTable GetDataByEmp(string SqlWhere, string DBName)
        {
            return SQLDBManger.getDbHelper(DBName).Query("SELECT r.LoginID orderid,MAX(r.LoginName) FullName FROM Belrator_UpLoadImage u INNER JOIN Belrator_User r ON r.LoginID=u.etypeid WHERE u.deleted='0' " + SqlWhere + " GROUP BY r.LoginID ORDER BY r.LoginID").Tables[0];
        }

        public override DataTable GetDataByImgType(string SqlWhere, string DBName)
        {
            // Here "u" is the image-list table, not the bill table as in the neighbouring methods.
            return SQLDBManger.getDbHelper(DBName).Query("SELECT u.ImageTypeID orderid,MAX(t.Typename) FullName FROM Belrator_UpLoadImage_list u INNER JOIN Belrator_ImageType t ON t.TypelId=u.ImageTypeID WHERE u.deleted='0' " + SqlWhere + " GROUP BY u.ImageTypeID ORDER BY u.ImageTypeID").Tables[0];
        }

        public override DataTable GetDataByDate(string SqlWhere, string DBName)
        {
            return SQLDBManger.getDbHelper(DBName).Query("SELECT SUBSTRING(u.billdate,0,11) orderid,SUBSTRING(u.billdate,0,11) FullName FROM Belrator_UpLoadImage u WHERE u.deleted='0' " + SqlWhere + " GROUP BY SUBSTRING(u.billdate,0,11) ORDER BY 1 DESC").Tables[0];
        }

        public override DataTable GetImageByCusDETAIL(string PID, string DateType, string DBName)
        {
            // "stockname" is not a case in PhotoGroupKey, so this groups by store.
            return PhotoRows("stockname", PID, DateType, DBName);
        }

        public override DataTable GetImageByEmpDetail(string PID, string DateType, string DBName)
        {
            return PhotoRows("emporename", PID, DateType, DBName);
        }

        public override DataTable GetImageByTypeDetail(string PID, string DateType, string DBName)
        {
            return PhotoRows("ptypetype", PID, DateType, DBName);
        }

        public override DataTable GetImageByDateDetail(string PID, string DateType, string DBName)
        {
            return PhotoRows("imagetime", PID, DateType, DBName);
        }

        public override List<Belrator_UpimageModel> GetDataByCusDetail(string ID, string DateType, string PageType, string DBName)
        {
            return PhotoModels("stockname", ID, DateType, DBName);
        }

        public override List<Belrator_UpimageModel> GetDataByEmpDetail(string ID, string DateType, string PageType, string DBName)
        {
            return PhotoModels("emporename", ID, DateType, DBName);
        }

        public override List<Belrator_UpimageModel> GetDataByTypeDetail(string ID, string DateType, string PageType, string DBName)
        {
            return PhotoModels("ptypetype", ID, DateType, DBName);
        }

        public override List<Belrator_UpimageModel> GetDataByDateDetail(string ID, string DateType, string PageType, string DBName)
        {
            return PhotoModels("imagetime", ID, DateType, DBName);
        }

        public override DataTable GetPhotoDetailDataUrl(string PID, string DateType, string BtnType, string DBName)
        {
            return PhotoRows(BtnType, PID, DateType, DBName);
        }

        //图片查询的条件：日期、店铺、业务员；ImgState 为 true 查未删除的图片，false 查已删除的图片
        private const string PhotoQueryWhere = @" AND SUBSTRING(u.billdate,0,11)>=@BeginDate AND SUBSTRING(u.billdate,0,11)<=@EndDate
                                                  AND (@BranchID='' OR u.StoreID=@BranchID) AND (@UserID='' OR u.etypeid=@UserID) AND l.deleted=@Deleted ";

        private DataTable PhotoQuery(string select, string BeginDate, string EndDate, string BranchID, string UserID, bool ImgState, string DBName)
        {
            // Replaces the {where} marker. ImgState true maps to deleted '0' and false maps to
            // '1'.
            return Table(DBName, select.Replace("{where}", PhotoQueryWhere), P("@BeginDate", BeginDate), P("@EndDate", EndDate), P("@BranchID", BranchID), P("@UserID", UserID), P("@Deleted", ImgState ? "0" : "1"));
        }

        public override DataTable GetPhotoQueryDownUrl(string BeginDate, string EndDate, string BranchID, string UserID, bool ImgState, string DBName)
        {
            return PhotoQuery(@"SELECT l.ImgIn ImgUrl FROM Belrator_UpLoadImage u INNER JOIN Belrator_UpLoadImage_list l ON l.BillId=u.BillId
                                WHERE u.deleted='0' {where} ORDER BY u.billdate", BeginDate, EndDate, BranchID, UserID, ImgState, DBName);
        }

        public override DataTable GetPhotoQueryImgList(string BeginDate, string EndDate, string BranchID, string UserID, bool ImgState, string DBName)
        {
            // Returns one row per bill and image type. MIN(ImgIn) picks one image as the row's
            // picture, and ImgCount is how many images that type has in the bill.
            return PhotoQuery(@"SELECT u.BillId BillID,MAX(u.billdate) BillDate,MAX(u.StoreID) BranchID,MAX(b.FullName) BranchName,MAX(u.etypeid) UserID,MAX(r.LoginName) UserName,
                                       l.ImageTypeID,MAX(t.Typename) ImageTypeName,MAX(u.address) Address,COUNT(*) ImgCount,MIN(l.ImgIn) ImgUrl
                                FROM Belrator_UpLoadImage u
                                INNER JOIN Belrator_UpLoadImage_list l ON l.BillId=u.BillId
                                LEFT JOIN Branch b ON b.BranchID=u.StoreID
                                LEFT JOIN Belrator_User r ON r.LoginID=u.etypeid
                                LEFT JOIN Belrator_ImageType t ON t.TypelId=l.ImageTypeID
                                WHERE u.deleted='0' {where}
                                GROUP BY u.BillId,l.ImageTypeID ORDER BY MAX(u.billdate) DESC", BeginDate, EndDate, BranchID, UserID, ImgState, DBName);
        }

        public override bool DeleteImgData(string BillID, string ImgTypeID, string DBName)
        {
            return Exec(DBName, "UPDATE Belrator_UpLoadImage_list SET deleted='1' WHERE BillId=@BillID AND ImageTypeID=@ImgTypeID AND deleted='0'", P("@BillID", BillID), P("@ImgTypeID", ImgTypeID)) > 0;
        }

        public override object GetImageTypeList(string DBName)
        {
            return Table(DBName, "SELECT TypelId,Typeusercode,Typename,COMMENT Comment,isstop,SysType FROM Belrator_ImageType WHERE deleted='0' ORDER BY TypelId");
        }

        public override bool SubImageTypeList(List<ReqImaType> ImgTypes, string DBName)
        {
            bool ok = true;
            // A null list throws and an empty list returns true. A new type gets the highest
            // numeric TypelId plus one, padded to five digits, with 99999 left out: a highest id
            // of 00007 gives 00008. Every other TypelId must cast to INT for this to work.
            foreach (ReqImaType type in ImgTypes)
            {
                //已有类型修改，新类型（无 TypelId）按最大编号加一新增
                string sql = string.IsNullOrEmpty(type.TypelId)
                    ? @"INSERT INTO Belrator_ImageType(SysType,TypelId,Typeusercode,Typename,COMMENT,deleted,isstop)
                        SELECT 0,RIGHT('00000'+CAST(ISNULL(MAX(CAST(TypelId AS INT)),0)+1 AS VARCHAR(10)),5),@Typeusercode,@Typename,@Comment,'0',@isstop FROM Belrator_ImageType WHERE TypelId<>'99999'"
                    : "UPDATE Belrator_ImageType SET Typeusercode=@Typeusercode,Typename=@Typename,COMMENT=@Comment,isstop=@isstop WHERE TypelId=@TypelId";
                // Exec runs before the && check, so a failed entry does not skip later ones.
                // isstop defaults to "0". The insert selects one aggregate row, so it always
                // inserts exactly one row.
                ok = Exec(DBName, sql, P("@TypelId", type.TypelId), P("@Typeusercode", type.Typeusercode), P("@Typename", type.Typename), P("@Comment", type.Comment), P("@isstop", string.IsNullOrEmpty(type.isstop) ? "0" : type.isstop)) > 0 && ok;
            }
            return ok;
        }

        public override DataTable GetPhotoQueryDetailImg(string BillID, string ImgTypeID, string DBName)
        {
            // Returns only images not marked deleted, in Num order.
            return Table(DBName, "SELECT ImgIn,Times,COMMENT Comment FROM Belrator_UpLoadImage_list WHERE BillId=@BillID AND ImageTypeID=@ImgTypeID AND deleted='0' ORDER BY Num", P("@BillID", BillID), P("@ImgTypeID", ImgTypeID));
        }
    }
}
