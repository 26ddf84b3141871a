using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using DBUtility.DBManager;
using Model;
using Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 数据库基类：各版本共用的物联通表（Belrator_*）读写
    /// </summary>
    public abstract partial class BasePhoneInterface
    {
        /// <summary>
        /// 按 名称,值,名称,值... 生成参数
        /// </summary>
        private static SqlParameter[] SqlParams(params string[] nameValues)
        {
            // Integer division pairs the arguments, so an odd count drops the trailing name;
            // ("@a", "1", "@b") gives one parameter.
            SqlParameter[] parameters = new SqlParameter[nameValues.Length / 2];
            for (int i = 0; i < parameters.Length; i++)
            {
                // Every parameter is NVarChar, and a null value is sent as an empty string, never
                // as DBNull, so SQL comparisons against it test for '' rather than NULL.
                parameters[i] = new SqlParameter(nameValues[2 * i], SqlDbType.NVarChar) { Value = (object)nameValues[2 * i + 1] ?? "" };
            }
            return parameters;
        }

        private static string NowText()
        {
            // Local application time as 19 characters; its first 10 are the date part, the same
            // part the queries compare with LEFT(...,10).
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        #region 用户

        /// <summary>
        /// 登录名对应的职员ID（Belrator_User.TypeID_），没有时为空串
        /// </summary>
        public virtual string GetTypeidByLid(string DbName, string LoginID)
        {
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query("SELECT TOP 1 TypeID_ FROM Belrator_User WHERE LoginID=@LoginID", SqlParams("@LoginID", LoginID)).Tables[0];
            // No matching login gives an empty string, and a NULL TypeID_ also turns into an empty
            // string through ToString.
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// 用户表，strWhere 为调用方给出的条件
        /// </summary>
        public virtual DataTable GetBelrator_User(string DBName, string strWhere)
        {
            // strWhere follows "WHERE" directly, so it must be a complete condition; an empty
            // value leaves the statement ending in WHERE.
            return SQLDBManger.getDbHelper(DBName).Query("SELECT * FROM Belrator_User WHERE " + strWhere).Tables[0];
        }

        /// <summary>
        /// 有权限查看的员工：本人及 Belrator_UserRight 中授权给本人的登录用户
        /// </summary>
        public virtual DataTable GetJurisdictionalUserList(ReqBaseJson json)
        {
            // The caller is included even without a Belrator_UserRight row, and deleted, stopped
            // or SysType 8 logins are left out even when granted.
            string strSql = @"SELECT LoginID,LoginName,FullName,TypeID_ FROM Belrator_User
                                WHERE Deleted='0' AND IsStop='0' AND SysType<>'8'
                                    AND (LoginID=@LoginID OR LoginID IN (SELECT RightID FROM Belrator_UserRight WHERE LoginID=@LoginID))
                                ORDER BY LoginID";
            return SQLDBManger.getDbHelper(json.DbName).Query(strSql, SqlParams("@LoginID", json.LoginID)).Tables[0];
        }

        /// <summary>
        /// 用户的权限值（LimitType、LimitValue），Limits 为逗号分隔的权限类型，为空时返回全部
        /// </summary>
        public virtual DataTable GetUserLimits(string DbName, string LoginID, string Limits)
        {
            DbHelperSQL dbHelper = SQLDBManger.getDbHelper(DbName);
            List<SqlParameter> parameters = new List<SqlParameter>(SqlParams("@LoginID", LoginID));
            string strSql = "SELECT LimitType,LimitValue FROM Belrator_UserLimit WHERE TypeID_=@LoginID";
            if (!string.IsNullOrEmpty(Limits))
            {
                // split[0] goes into the IN list and split[1] is cast to a parameter list, so
                // ParameterSplit must return the placeholder text first and the parameters second.
                List<object> split = dbHelper.ParameterSplit(Limits);
                strSql += " AND LimitType IN (" + split[0] + ")";
                parameters.AddRange((List<SqlParameter>)split[1]);
            }
            // ORDER BY is appended after the optional LimitType filter so that it stays at the end
            // of the statement.
            return dbHelper.Query(strSql + " ORDER BY Sort,SortName", parameters.ToArray()).Tables[0];
        }

        #endregion

        #region 微信

        /// <summary>
        /// 与微信号绑定的登录人员
        /// </summary>
        public virtual DataTable GetUserList(string DBName, string WeChatID)
        {
            string strSql = "SELECT SysID,WeChatID,LoginID,Mobile,Person,State,Comment FROM Belrator_UserWeChat WHERE WeChatID=@WeChatID";
            return SQLDBManger.getDbHelper(DBName).Query(strSql, SqlParams("@WeChatID", WeChatID)).Tables[0];
        }

        /// <summary>
        /// 与微信号（YZM）绑定的登录人员的全部权限
        /// </summary>
        public virtual DataTable GetALLListWeChat(string DBName, string YZM)
        {
            // A WeChatID bound to several logins returns the limits of all of them in one table.
            string strSql = @"SELECT Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment FROM Belrator_UserLimit
                                WHERE TypeID_ IN (SELECT LoginID FROM Belrator_UserWeChat WHERE WeChatID=@WeChatID) ORDER BY Sort,SortName";
            return SQLDBManger.getDbHelper(DBName).Query(strSql, SqlParams("@WeChatID", YZM)).Tables[0];
        }

        /// <summary>
        /// 与微信号（YZM）绑定的登录人员的某一类权限
        /// </summary>
        public virtual object GetListWeChat(string DbName, string UserLimitType, string YZM)
        {
            string strSql = @"SELECT Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment FROM Belrator_UserLimit
                                WHERE LimitType=@LimitType AND TypeID_ IN (SELECT LoginID FROM Belrator_UserWeChat WHERE WeChatID=@WeChatID) ORDER BY Sort,SortName";
            return SQLDBManger.getDbHelper(DbName).Query(strSql, SqlParams("@LimitType", UserLimitType, "@WeChatID", YZM)).Tables[0];
        }

        /// <summary>
        /// 今日抄单汇总：按登录用户汇总手机单据，销售与销售订单合为 saleorsaleorder
        /// </summary>
        public virtual DataTable GetToDayReport(string DBName, string BeginDate, string EndDate)
        {
            // The CASE in GROUP BY must match the one in SELECT exactly, or Sale and SaleOrder
            // rows fall into separate groups. LoginName is wrapped in MAX because it is not
            // grouped. Each value is cast to DECIMAL(18,4) before summing and rounded to two
            // places only at the end, and NULL quantities and totals count as zero. The date range
            // compares text and includes both ends, so BeginDate and EndDate must use the same
            // yyyy-MM-dd form as the stored BillDate.
            string strSql = @"SELECT LoginId loginid,MAX(LoginName) loginname,
                                    CASE WHEN BillType IN ('Sale','SaleOrder') THEN 'saleorsaleorder' ELSE BillType END billtype,
                                    CAST(SUM(CAST(ISNULL(DlySumQty,0) AS DECIMAL(18,4))) AS DECIMAL(18,2)) qty,
                                    CAST(SUM(CAST(ISNULL(DlySumTotal,0) AS DECIMAL(18,4))) AS DECIMAL(18,2)) total
                                FROM Belrator_BillIndex
                                WHERE BillType IN ('Sale','SaleOrder','SaleBack','CollectionBill')
                                    AND LEFT(BillDate,10)>=@BeginDate AND LEFT(BillDate,10)<=@EndDate
                                GROUP BY LoginId,CASE WHEN BillType IN ('Sale','SaleOrder') THEN 'saleorsaleorder' ELSE BillType END";
            return SQLDBManger.getDbHelper(DBName).Query(strSql, SqlParams("@BeginDate", BeginDate, "@EndDate", EndDate)).Tables[0];
        }

        #endregion

        #region 单据

        /// <summary>
        /// 审批中的单据（AuditBill）按单据类型转为单据查询的业务类型：订单为 OrderBill，其余为草稿 DraftBill；其他值不变
        /// </summary>
        public virtual string ConverAuditToIsBusiness(string Business, string BillType)
        {
            // Any Business other than AuditBill passes through unchanged, whatever BillType is.
            if (Business != "AuditBill")
            {
                return Business;
            }
            // A null BillType gives DraftBill; "SaleOrder" ends with "Order" and gives OrderBill.
            return BillType != null && BillType.EndsWith("Order") ? "OrderBill" : "DraftBill";
        }

        /// <summary>
        /// 按单据类型获取单据名称（Belrator_BillName），条件为空时不过滤
        /// </summary>
        public virtual DataTable GetBillTypeList(string DBName, string loginid, string billtype, string type, string typename)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT BillHead billhead,BillName billname,BillType billtype,BillTypeID billtypeid,TypeName typename FROM Belrator_BillName WHERE Deleted=0");
            if (!string.IsNullOrEmpty(billtype)) { strSql.Append(" AND BillType=@BillType"); }
            if (!string.IsNullOrEmpty(type)) { strSql.Append(" AND Type=@Type"); }
            if (!string.IsNullOrEmpty(typename)) { strSql.Append(" AND TypeName=@TypeName"); }
            strSql.Append(" ORDER BY SysID");
            // All three parameters are always sent, including ones whose condition was not
            // appended; SQL Server accepts a parameter the text never references, and a null value
            // is sent as an empty string.
            return SQLDBManger.getDbHelper(DBName).Query(strSql.ToString(), SqlParams("@BillType", billtype, "@Type", type, "@TypeName", typename)).Tables[0];
        }

        /// <summary>
        /// 记录验货/补录单据已被下载：没有状态行时新增（进行中），有则把操作员加入下载人员
        /// </summary>
        public virtual bool GetCheckDownLoadState(GetCheckDownLoadState json)
        {
            // Both the stored list and the operator are wrapped in commas before the LIKE, so
            // operator 12 does not count as already present in "112,5". An empty list takes the
            // operator alone, avoiding a leading comma. A new row starts with BillState 1 and the
            // operator as its only downloader.
            string strSql = @"IF EXISTS (SELECT 1 FROM Belrator_BillCheckFillState WHERE BillNumberID=@BillNumberID AND BillItem=@BillItem)
                                    UPDATE Belrator_BillCheckFillState SET DownLoadUser=CASE WHEN ','+DownLoadUser+',' LIKE '%,'+@LoginID+',%' THEN DownLoadUser
                                                                                          WHEN DownLoadUser='' THEN @LoginID ELSE DownLoadUser+','+@LoginID END
                                    WHERE BillNumberID=@BillNumberID AND BillItem=@BillItem
                                ELSE
                                    INSERT INTO Belrator_BillCheckFillState(BillItem,BillType,BillNumberID,BillState,DownLoadUser)
                                    VALUES(@BillItem,@BillType,@BillNumberID,1,@LoginID)";
            SqlParameter[] parameters = SqlParams("@BillNumberID", json.BillNumberID, "@BillItem", json.BillItem, "@BillType", json.BillType, "@LoginID", json.LoginID);
            // When the row exists, the UPDATE rewrites it even if the operator is already listed,
            // so one row is affected and the method returns true.
            return SQLDBManger.getDbHelper(json.DbName).ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 账套的唯一值（Belrator_Sysdata 的 ZtUnique）
        /// </summary>
        public virtual string ZtUnique(string DbName)
        {
            // Convert.ToString turns both a missing row and a NULL value into an empty string.
            return Convert.ToString(SQLDBManger.getDbHelper(DbName).GetSingle("SELECT TOP 1 TypeValues FROM Belrator_Sysdata WHERE TypeName='ZtUnique'"));
        }

        #endregion

        #region 签到

        /// <summary>
        /// 按日期范围、用户、签到类型查询签到记录，条件为空时不过滤
        /// </summary>
        public virtual DataTable GetBaiduSignBySignType(string DbName, string BeginDate, string EndDate, string UserID, string SignType)
        {
            StringBuilder strSql = new StringBuilder();
            // Both date bounds are inclusive and compare the first 10 characters of SignTime as
            // text. The LEFT JOINs keep sign records whose login or store has no match, with an
            // empty name in that case.
            strSql.Append(@"SELECT s.LoginID,ISNULL(u.LoginName,'') LoginName,s.SignType,s.StoreID,ISNULL(br.FullName,'') StoreName,s.DeviceID,s.SignTime,
                                s.Longitude,s.Latitude,s.Accuracy,s.Address,s.SignOutTime,s.SignOutAddress,s.Mileage,s.DayMileage,s.BetweenTime,s.LoadTime,s.Comment
                            FROM Belrator_UserSignData s
                                LEFT JOIN Belrator_User u ON u.LoginID=s.LoginID
                                LEFT JOIN Branch br ON br.BranchID=s.StoreID
                            WHERE LEFT(s.SignTime,10)>=@BeginDate AND LEFT(s.SignTime,10)<=@EndDate");
            if (!string.IsNullOrEmpty(UserID)) { strSql.Append(" AND s.LoginID=@UserID"); }
            if (!string.IsNullOrEmpty(SignType)) { strSql.Append(" AND s.SignType=@SignType"); }
            strSql.Append(" ORDER BY s.SignTime");
            // UserID and SignType are sent even when their conditions were skipped; an unused
            // parameter has no effect.
            SqlParameter[] parameters = SqlParams("@BeginDate", BeginDate, "@EndDate", EndDate, "@UserID", UserID, "@SignType", SignType);
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 某日本人及有权限查看的员工的签到记录（地图显示）
        /// </summary>
        public virtual DataTable GetUserSignDataUserList(string DbName, string SignDate, string LoginID, string SignType)
        {
            StringBuilder strSql = new StringBuilder();
            // A single day is matched on the text date, and the rows are ordered by login and then
            // time so that each employee's points come out in sequence.
            strSql.Append(@"SELECT s.*,ISNULL(u.LoginName,'') LoginName FROM Belrator_UserSignData s
                                LEFT JOIN Belrator_User u ON u.LoginID=s.LoginID
                            WHERE LEFT(s.SignTime,10)=@SignDate
                                AND (s.LoginID=@LoginID OR s.LoginID IN (SELECT RightID FROM Belrator_UserRight WHERE LoginID=@LoginID))");
            if (!string.IsNullOrEmpty(SignType)) { strSql.Append(" AND s.SignType=@SignType"); }
            strSql.Append(" ORDER BY s.LoginID,s.SignTime");
            SqlParameter[] parameters = SqlParams("@SignDate", SignDate, "@LoginID", LoginID, "@SignType", SignType);
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 今日签到次数（一行一列），签到类型为空时不过滤
        /// </summary>
        public virtual DataTable GetUserSignInToDay(GetBaiduSignBySignTypeRootObject json)
        {
            // The day comes from the database server's clock, not the application's. Style 120
            // gives yyyy-mm-dd, which lines up with LEFT(SignTime,10). COUNT always returns one
            // row, including 0.
            string strSql = "SELECT COUNT(1) FROM Belrator_UserSignData WHERE LoginID=@UserID AND LEFT(SignTime,10)=CONVERT(VARCHAR(10),GETDATE(),120)";
            if (!string.IsNullOrEmpty(json.SignType)) { strSql += " AND SignType=@SignType"; }
            return SQLDBManger.getDbHelper(json.DbName).Query(strSql, SqlParams("@UserID", json.UserID, "@SignType", json.SignType)).Tables[0];
        }

        #endregion

        #region 公告、促销、推荐

        /// <summary>
        /// 通知公告
        /// </summary>
        public virtual DataTable ManageNoticeGetList(string DbName, string strWhere)
        {
            return ManageGetList(DbName, "Belrator_ManageNotice", strWhere);
        }

        /// <summary>
        /// 促销活动
        /// </summary>
        public virtual DataTable ManagePromotionGetList(string DbName, string strWhere)
        {
            return ManageGetList(DbName, "Belrator_ManagePromotion", strWhere);
        }

        /// <summary>
        /// 本品推荐
        /// </summary>
        public virtual DataTable ManageRecommendedGetList(string DbName, string strWhere)
        {
            return ManageGetList(DbName, "Belrator_ManageRecommended", strWhere);
        }

        private static DataTable ManageGetList(string DbName, string table, string strWhere)
        {
            // An empty strWhere returns every row, and the highest Num comes first. A non-empty
            // strWhere is inserted as given.
            string strSql = "SELECT * FROM " + table + (string.IsNullOrEmpty(strWhere) ? "" : " WHERE " + strWhere) + " ORDER BY Num DESC";
            return SQLDBManger.getDbHelper(DbName).Query(strSql).Tables[0];
        }

        #endregion

        #region 图片上传（Belrator_UpLoadImage、Belrator_UpLoadImage_list）

        /// <summary>
        /// 图片类型
        /// </summary>
        public virtual DataTable GetImageTypeById(string DbName, string id)
        {
            // Only undeleted image types are returned; the column name TypelId is used as the
            // table spells it.
            return SQLDBManger.getDbHelper(DbName).Query("SELECT * FROM Belrator_ImageType WHERE TypelId=@TypelId AND deleted='0'", SqlParams("@TypelId", id)).Tables[0];
        }

        public virtual bool UploadImageExists(string DbName, string BillNumberID)
        {
            // COUNT always returns one row, so Rows[0] exists even when the bill has no image
            // header.
            return Convert.ToInt32(SQLDBManger.getDbHelper(DbName).Query("SELECT COUNT(1) FROM Belrator_UpLoadImage WHERE BillId=@BillId", SqlParams("@BillId", BillNumberID)).Tables[0].Rows[0][0]) > 0;
        }

        public virtual bool UploadImageDelete(string DbName, string BillNumberID)
        {
            // Returns false when the bill had nothing to delete, which is the same result as a
            // failed delete.
            return SQLDBManger.getDbHelper(DbName).ExecuteSql("DELETE FROM Belrator_UpLoadImage WHERE BillId=@BillId", SqlParams("@BillId", BillNumberID)) > 0;
        }

        public virtual bool UpLoadImagelistExists(string DbName, string BillNumberID)
        {
            // COUNT always returns one row, so Rows[0] exists when the bill has no images.
            return Convert.ToInt32(SQLDBManger.getDbHelper(DbName).Query("SELECT COUNT(1) FROM Belrator_UpLoadImage_list WHERE BillId=@BillId", SqlParams("@BillId", BillNumberID)).Tables[0].Rows[0][0]) > 0;
        }

        public virtual bool UpLoadImagelistDelete(string DbName, string BillNumberID)
        {
            // Returns false when no image rows matched the bill.
            return SQLDBManger.getDbHelper(DbName).ExecuteSql("DELETE FROM Belrator_UpLoadImage_list WHERE BillId=@BillId", SqlParams("@BillId", BillNumberID)) > 0;
        }

        /// <summary>
        /// 新增图片单据头，返回影响行数
        /// </summary>
        public virtual int UploadImageAdd(string DbName, UploadImage model)
        {
            // New headers are always stored with deleted and isstop set to '0'.
            string strSql = @"INSERT INTO Belrator_UpLoadImage(BillId,StoreID,billdate,DeviceID,GPS,etypeid,COMMENT,deleted,isstop,address)
                                VALUES(@BillId,@StoreID,@billdate,@DeviceID,@GPS,@etypeid,@COMMENT,'0','0',@address)";
            SqlParameter[] parameters = SqlParams("@BillId", model.BillID, "@StoreID", model.BranchID, "@billdate", model.BillDate, "@DeviceID", model.DeviceID,
                "@GPS", model.GPS, "@etypeid", model.ETypeID, "@COMMENT", model.Comment, "@address", model.Address);
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql, parameters);
        }

        /// <summary>
        /// 新增一张图片，返回影响行数
        /// </summary>
        public virtual int UploadImagelistAdd(string DbName, UploadImage_list model)
        {
            string strSql = @"INSERT INTO Belrator_UpLoadImage_list(BillId,ImageTypeID,Times,ImgIn,DetailRowID,COMMENT)
                                VALUES(@BillId,@ImageTypeID,@Times,@ImgIn,@DetailRowID,@COMMENT)";
            SqlParameter[] parameters = SqlParams("@BillId", model.BillID, "@ImageTypeID", model.ImageTypeid, "@Times", model.Times, "@ImgIn", model.ImgIn,
                "@DetailRowID", model.Detailrowid, "@COMMENT", model.Comment);
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql, parameters);
        }

        /// <summary>
        /// 图片查看：本人及有权限查看的员工（上传人记为登录名或职员ID）上传的图片，每页50行（CountNub 为页码），条件为空时不过滤
        /// </summary>
        public virtual DataTable GetPhotoList(string LoginID, string DbName, string BeginDate, string EndDate, string ImageTypeID, string UserID, string BranchID, string CountNub)
        {
            StringBuilder strSql = new StringBuilder();
            // etypeid may hold either a LoginID or a TypeID_, so both the name lookup and the
            // permission check match on either one. The permission test is an EXISTS rather than a
            // join, so a user matching on both columns does not duplicate image rows.
            strSql.Append(@"SELECT a.BillId,a.billdate,a.address,a.StoreID BranchID,ISNULL(br.FullName,'') BranchName,l.ImageTypeID,ISNULL(t.Typename,'') Typename,
                                a.etypeid,ISNULL((SELECT TOP 1 FullName FROM Belrator_User WHERE LoginID=a.etypeid OR TypeID_=a.etypeid),'') fullname,l.ImgIn
                            FROM Belrator_UpLoadImage a
                                INNER JOIN Belrator_UpLoadImage_list l ON l.BillId=a.BillId
                                LEFT JOIN Belrator_ImageType t ON t.TypelId=l.ImageTypeID
                                LEFT JOIN Branch br ON br.BranchID=a.StoreID
                            WHERE a.deleted='0' AND LEFT(a.billdate,10)>=@BeginDate AND LEFT(a.billdate,10)<=@EndDate
                                AND EXISTS (SELECT 1 FROM Belrator_User u WHERE (u.LoginID=a.etypeid OR u.TypeID_=a.etypeid)
                                            AND (u.LoginID=@LoginID OR u.LoginID IN (SELECT RightID FROM Belrator_UserRight WHERE LoginID=@LoginID)))");
            if (!string.IsNullOrEmpty(ImageTypeID)) { strSql.Append(" AND l.ImageTypeID=@ImageTypeID"); }
            if (!string.IsNullOrEmpty(UserID)) { strSql.Append(" AND a.etypeid=@UserID"); }
            if (!string.IsNullOrEmpty(BranchID)) { strSql.Append(" AND a.StoreID=@BranchID"); }
            // Newest bill date first; BillId and ImageTypeID keep the order stable within the same
            // date, which paging relies on.
            strSql.Append(" ORDER BY a.billdate DESC,a.BillId,l.ImageTypeID");
            SqlParameter[] parameters = SqlParams("@LoginID", LoginID, "@BeginDate", BeginDate, "@EndDate", EndDate, "@ImageTypeID", ImageTypeID,
                "@UserID", UserID, "@BranchID", BranchID);
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("isNeedPaging", true);
            // An empty CountNub becomes 0; a value that is not numeric makes Convert.ToInt32 throw
            // before any query runs.
            dict.Add("startIndex", Convert.ToInt32(string.IsNullOrEmpty(CountNub) ? "0" : CountNub));
            dict.Add("pageLength", 50);
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dict, parameters);
        }

        /// <summary>
        /// 商品图片（Belrator_PtypeImage），PTypeID_ 为逗号分隔的商品，每个商品一张表
        /// </summary>
        public virtual DataSet GetPtypeImageList(GetPTypeImageList json)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // A null PTypeID_ becomes one empty item, and empty or blank items are skipped, so
            // ",," adds no query.
            foreach (string item in (json.PTypeID_ ?? "").Split(','))
            {
                if (item.Trim().Length == 0)
                {
                    continue;
                }
                // Names are numbered from the parameter count, so they stay unique: @PTypeID0,
                // @PTypeID1 and so on.
                string name = "@PTypeID" + parameters.Count;
                // Each product gets its own SELECT, so the DataSet holds one table per item in
                // input order, and a repeated product gives a repeated table.
                strSql.Append("SELECT RTRIM(LTRIM(PtypeID_)) PtypeID_,Image ImageUrl,NubCount,xiwamaxtime FROM Belrator_PtypeImage WHERE PtypeID_=" + name + " ORDER BY NubCount;");
                parameters.Add(new SqlParameter(name, SqlDbType.VarChar) { Value = item.Trim() });
            }
            // With no product left after trimming, an empty DataSet is returned and the database
            // is not queried.
            if (parameters.Count == 0)
            {
                return new DataSet();
            }
            return SQLDBManger.getDbHelper(json.DbName).Query(strSql.ToString(), parameters.ToArray());
        }

        #endregion

        #region 客户资料修改（Belrator_UpdateCustomer）

        /// <summary>
        /// 客户的修改审核记录中的图片
        /// </summary>
        public virtual DataTable GetData(string DbName, string BTypeID)
        {
            // Highest Nub first, so the first row holds the images of the latest record.
            return SQLDBManger.getDbHelper(DbName).Query("SELECT Image1,Image2,Image3 FROM Belrator_UpdateCustomer WHERE Btypeid=@Btypeid ORDER BY Nub DESC", SqlParams("@Btypeid", BTypeID)).Tables[0];
        }

        /// <summary>
        /// 客户修改审核表中是否有该客户且未审核
        /// </summary>
        public virtual bool UpdateCustomerifexists(string DbName, string BTypeID)
        {
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query("SELECT COUNT(1) FROM Belrator_UpdateCustomer WHERE Btypeid=@Btypeid AND Checkzt='0'", SqlParams("@Btypeid", BTypeID)).Tables[0];
            // Only unaudited records (Checkzt '0') count; COUNT always returns a row.
            return Convert.ToInt32(dt.Rows[0][0]) > 0;
        }

        /// <summary>
        /// 更新客户未审核的修改记录
        /// </summary>
        public virtual bool UpdateCustomerupdate(string DbName, string BTypeID, string LoginID, string OldAddress, string NewAddress, string UpdateReason, string Person, string Mobile,
            string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID, string BtypeName, string Phone, string PriceType)
        {
            // Only the customer's unaudited records are changed, and audited history stays as it
            // was. [date] is bracketed because DATE is a type name.
            string strSql = @"UPDATE Belrator_UpdateCustomer SET loginid=@loginid,[date]=@date,OldAddress=@OldAddress,NewAddress=@NewAddress,UpdateReason=@UpdateReason,
                                    Person=@Person,Mobile=@Mobile,Image1=@Image1,Image2=@Image2,Image3=@Image3,Longitude=@Longitude,Latitude=@Latitude,
                                    Distance=@Distance,LineID=@LineID,BtypeName=@BtypeName,phone=@phone,PriceType=@PriceType
                                WHERE Btypeid=@Btypeid AND Checkzt='0'";
            // The record time is the application's local time as text, not the server's.
            SqlParameter[] parameters = SqlParams("@Btypeid", BTypeID, "@loginid", LoginID, "@date", NowText(), "@OldAddress", OldAddress, "@NewAddress", NewAddress,
                "@UpdateReason", UpdateReason, "@Person", Person, "@Mobile", Mobile, "@Image1", Image1, "@Image2", Image2, "@Image3", Image3,
                "@Longitude", Longitude, "@Latitude", Latitude, "@Distance", Distance, "@LineID", LineID, "@BtypeName", BtypeName, "@phone", Phone, "@PriceType", PriceType);
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 新增客户修改审核记录（未审核）；Nub 为自增列，新记录时为空
        /// </summary>
        protected bool UpdateCustomerinsertdatashenhe(string DbName, string Nub, string BTypeID, string LoginID, string OldAddress, string NewAddress, string UpdateReason,
            string Person, string Mobile, string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID,
            string ETypeID, string BtypeName, string Phone)
        {
            // New records start with both Checkzt and Uploadzt at '0'.
            string strSql = @"INSERT INTO Belrator_UpdateCustomer(Btypeid,loginid,[date],OldAddress,NewAddress,UpdateReason,Checkzt,Uploadzt,Person,Mobile,
                                    Image1,Image2,Image3,Longitude,Latitude,Distance,LineID,BtypeName,phone,ETypeID)
                                VALUES(@Btypeid,@loginid,@date,@OldAddress,@NewAddress,@UpdateReason,'0','0',@Person,@Mobile,
                                    @Image1,@Image2,@Image3,@Longitude,@Latitude,@Distance,@LineID,@BtypeName,@phone,@ETypeID)";
            SqlParameter[] parameters = SqlParams("@Btypeid", BTypeID, "@loginid", LoginID, "@date", NowText(), "@OldAddress", OldAddress, "@NewAddress", NewAddress,
                "@UpdateReason", UpdateReason, "@Person", Person, "@Mobile", Mobile, "@Image1", Image1, "@Image2", Image2, "@Image3", Image3,
                "@Longitude", Longitude, "@Latitude", Latitude, "@Distance", Distance, "@LineID", LineID, "@BtypeName", BtypeName, "@phone", Phone, "@ETypeID", ETypeID);
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 提交客户新旧地址：更新该客户未审核的修改记录，没有则新增一条待审核记录
        /// </summary>
        public virtual bool UploadData(string DbName, string BTypeID, string ETypeID, string OldAddress, string NewAddress, string UpdateReason, string Person, string Mobile,
            string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID, string BTypeName, string Phone,
            string PriceType, string OldPriceType)
        {
            // Update or insert is decided inside one batch, so the method makes a single database
            // call. An unaudited record is overwritten; otherwise a new one waits for audit.
            string strSql = @"IF EXISTS (SELECT 1 FROM Belrator_UpdateCustomer WHERE Btypeid=@Btypeid AND Checkzt='0')
                                    UPDATE Belrator_UpdateCustomer SET loginid=@loginid,[date]=@date,OldAddress=@OldAddress,NewAddress=@NewAddress,UpdateReason=@UpdateReason,
                                        Person=@Person,Mobile=@Mobile,Image1=@Image1,Image2=@Image2,Image3=@Image3,Longitude=@Longitude,Latitude=@Latitude,
                                        Distance=@Distance,LineID=@LineID,BtypeName=@BtypeName,phone=@phone,PriceType=@PriceType,OldPriceType=@OldPriceType,ETypeID=@loginid
                                    WHERE Btypeid=@Btypeid AND Checkzt='0'
                                ELSE
                                    INSERT INTO Belrator_UpdateCustomer(Btypeid,loginid,[date],OldAddress,NewAddress,UpdateReason,Checkzt,Uploadzt,Person,Mobile,
                                        Image1,Image2,Image3,Longitude,Latitude,Distance,LineID,BtypeName,phone,PriceType,OldPriceType,ETypeID)
                                    VALUES(@Btypeid,@loginid,@date,@OldAddress,@NewAddress,@UpdateReason,'0','0',@Person,@Mobile,
                                        @Image1,@Image2,@Image3,@Longitude,@Latitude,@Distance,@LineID,@BtypeName,@phone,@PriceType,@OldPriceType,@loginid)";
            // ETypeID fills both the loginid and the ETypeID columns through @loginid.
            SqlParameter[] parameters = SqlParams("@Btypeid", BTypeID, "@loginid", ETypeID, "@date", NowText(), "@OldAddress", OldAddress, "@NewAddress", NewAddress,
                "@UpdateReason", UpdateReason, "@Person", Person, "@Mobile", Mobile, "@Image1", Image1, "@Image2", Image2, "@Image3", Image3,
                "@Longitude", Longitude, "@Latitude", Latitude, "@Distance", Distance, "@LineID", LineID, "@BtypeName", BTypeName, "@phone", Phone,
                "@PriceType", PriceType, "@OldPriceType", OldPriceType);
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 服装版修改客户资料：直接更新往来单位（BType、BtypeDistribute），并写入修改记录（Belrator_BTypeEditMain，DataType=1）。
        /// 成功返回客户ID，客户不存在或更新失败返回 "-1"
        /// </summary>
        public virtual string fzUploadData(string DbName, string EditionName, string BTypeID, string LoginID, string Address, string Person, string Mobile,
            string BTypeName, string Phone, string Comment, string PriceTypeID, string UserCode, string NamePY, string STypeID)
        {
            // 与新增客户一致：手机的零售价对应本库的 LSSJ1
            if (PriceTypeID == "RetailPrice")
            {
                PriceTypeID = "LSSJ1";
            }
            // @OldName stays NULL when no BType has this TypeId. Nothing then runs, the count is
            // 0, and the result is "-1". Names longer than 200 characters are cut when stored as
            // the old name.
            string strSql = @"DECLARE @OldName VARCHAR(200);
                                SELECT @OldName=FullName FROM BType WHERE TypeId=@BTypeID;
                                IF @OldName IS NOT NULL
                                BEGIN
                                    UPDATE BType SET UserCode=@UserCode,FullName=@FullName,Name=@FullName,NamePy=@NamePy,Address=@Address,Person=@Person,
                                        tel1=@Phone,tel2=@Mobile,Comment=@Comment,BranchId=CASE WHEN @STypeID='' THEN BranchId ELSE @STypeID END
                                    WHERE TypeId=@BTypeID;
                                    IF @PriceTypeID<>'' UPDATE BtypeDistribute SET PriceTypeid=@PriceTypeID WHERE BtypeId=@BTypeID;
                                    INSERT INTO Belrator_BTypeEditMain(BillID,DataType,LoginID,BTypeID,BTypeCode,BTypeName,BTypeNameOld,Comment,State,AudtTime)
                                    VALUES(@BillID,1,@LoginID,@BTypeID,@UserCode,@FullName,@OldName,@Comment,1,'');
                                END";
            SqlParameter[] parameters = SqlParams("@BTypeID", BTypeID, "@UserCode", UserCode, "@FullName", BTypeName, "@NamePy", NamePY, "@Address", Address,
                "@Person", Person, "@Phone", Phone, "@Mobile", Mobile, "@Comment", Comment, "@STypeID", STypeID, "@PriceTypeID", PriceTypeID,
                "@BillID", Guid.NewGuid().ToString("N"), "@LoginID", LoginID);
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql, parameters) > 0 ? BTypeID : "-1";
        }

        /// <summary>
        /// 保存客户经纬度（Belrator_Latitude，每个客户一行）
        /// </summary>
        protected bool savedata(string DbName, string BTypeID, string Longitude, string Latitude)
        {
            // The delete and insert in one batch keep one row per customer, replacing the earlier
            // coordinates.
            string strSql = @"DELETE FROM Belrator_Latitude WHERE Btypeid=@Btypeid;
                                INSERT INTO Belrator_Latitude(Btypeid,Longitude,Latitude,xiwamaxtime) VALUES(@Btypeid,@Longitude,@Latitude,@xiwamaxtime)";
            SqlParameter[] parameters = SqlParams("@Btypeid", BTypeID, "@Longitude", Longitude, "@Latitude", Latitude, "@xiwamaxtime", NowText());
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql, parameters) > 0;
        }

        /// <summary>
        /// 把新客户加入线路（Belrator_BtypeCusLode）
        /// </summary>
        protected bool insertnewbtypeid(string DbName, string BTypeID, string LineID, string LoginID)
        {
            // The same timestamp text is written to both xiwamaxtime and Date.
            string strSql = @"INSERT INTO Belrator_BtypeCusLode(Btypeid,Lodeid,loginid,Deleted,xiwamaxtime,[Date])
                                VALUES(@Btypeid,@Lodeid,@loginid,'0',@xiwamaxtime,@xiwamaxtime)";
            SqlParameter[] parameters = SqlParams("@Btypeid", BTypeID, "@Lodeid", LineID, "@loginid", LoginID, "@xiwamaxtime", NowText());
            return SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql, parameters) > 0;
        }

        #endregion
    }
}
