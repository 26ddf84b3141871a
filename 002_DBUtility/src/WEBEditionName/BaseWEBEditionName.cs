using System;
using System.Collections.Generic;
using System.Data;
using Model;
using Model.WebModels;
using Model.WebReqModels;

namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 后台管理网站数据接口基类（按版本名由 WEBEditionNameManger 实例化）
    /// </summary>
    public abstract class BaseWEBEditionName
    {
        #region 首页
        /// <summary>用户是否拥有某项权限，返回匹配的权限行数</summary>
        public abstract int Permissions(string Limit, string LoginID, string DBName);
        #endregion

        #region 图片管理
        /// <summary>陈列图片（类型00001-00006）的类型、路径和行号</summary>
        public abstract DataTable RefreshImage(string DBName);
        /// <summary>删除一张图片记录；Num 为空时删除该类型的全部图片记录</summary>
        public abstract void DeleteImage(string ImageTypeID, string Num, string DBName);
        /// <summary>登录用户列表</summary>
        public abstract DataTable GetLoginUserList(string DBName);
        /// <summary>图片类型列表</summary>
        public abstract object GetImgType(string DBName);
        /// <summary>图片清单：按店铺/业务员/图片类型/日期分组的图片数</summary>
        public abstract DataTable GetPhotoSummaryList(string DataType, string BeginDate, string EndDate, string BranchID, string UserID, string ImgTypeID, string DBName);
        /// <summary>某一分组的图片（ImgUrl）</summary>
        public abstract DataTable GetImagesInfo(string GroupType, string DataType, string ID, string DBName);
        /// <summary>
        /// In FZNetII64, SqlWhere is pasted as raw SQL right after a deleted='0' filter, so it must
        /// be empty or start with AND. The table alias differs per method: GetDataByCus calls the
        /// bill table "list", GetDataByEmp and GetDataByDate call it "u", and GetDataByImgType uses
        /// "u" for the image-list table.
        /// </summary>
        public abstract DataTable GetDataByCus(string SqlWhere, string DBName);
        public abstract DataTable GetDataByEmp(string SqlWhere, string DBName);
        public abstract DataTable GetDataByImgType(string SqlWhere, string DBName);
        public abstract DataTable GetDataByDate(string SqlWhere, string DBName);
        /// <summary>
        /// PID is the group key and DateType is a date prefix matched with LIKE. An empty DateType
        /// returns every date.
        /// </summary>
        public abstract DataTable GetImageByCusDETAIL(string PID, string DateType, string DBName);
        public abstract DataTable GetImageByEmpDetail(string PID, string DateType, string DBName);
        public abstract DataTable GetImageByTypeDetail(string PID, string DateType, string DBName);
        public abstract DataTable GetImageByDateDetail(string PID, string DateType, string DBName);
        /// <summary>
        /// Returns one model per bill, and each model holds that bill's images.
        /// </summary>
        public abstract List<Belrator_UpimageModel> GetDataByCusDetail(string ID, string DateType, string PageType, string DBName);
        public abstract List<Belrator_UpimageModel> GetDataByEmpDetail(string ID, string DateType, string PageType, string DBName);
        public abstract List<Belrator_UpimageModel> GetDataByTypeDetail(string ID, string DateType, string PageType, string DBName);
        public abstract List<Belrator_UpimageModel> GetDataByDateDetail(string ID, string DateType, string PageType, string DBName);
        /// <summary>
        /// BtnType chooses the grouping: "emporename" groups by user, "ptypetype" by image type,
        /// "imagetime" by day, and any other value by store.
        /// </summary>
        public abstract DataTable GetPhotoDetailDataUrl(string PID, string DateType, string BtnType, string DBName);
        /// <summary>
        /// ImgState true selects images not marked deleted; false selects only the ones marked
        /// deleted.
        /// </summary>
        public abstract DataTable GetPhotoQueryDownUrl(string BeginDate, string EndDate, string BranchID, string UserID, bool ImgState, string DBName);
        public abstract DataTable GetPhotoQueryImgList(string BeginDate, string EndDate, string BranchID, string UserID, bool ImgState, string DBName);
        /// <summary>
        /// This is a soft delete. It returns false when no undeleted row matched, so a repeated
        /// call returns false.
        /// </summary>
        public abstract bool DeleteImgData(string BillID, string ImgTypeID, string DBName);
        public abstract object GetImageTypeList(string DBName);
        /// <summary>
        /// Every entry is written even after one fails. The result is false if any entry changed no
        /// row.
        /// </summary>
        public abstract bool SubImageTypeList(List<ReqImaType> ImgTypes, string DBName);
        public abstract DataTable GetPhotoQueryDetailImg(string BillID, string ImgTypeID, string DBName);
        #endregion

        #region 考勤签到
        /// <summary>
        /// Offset is a row offset, not a page number. Count sits before TeamID here but comes last
        /// in most paged methods, so check argument positions when calling.
        /// </summary>
        public abstract DataTable GetKaoQiqnCountLists(string Month, string EmployeeID, int PageSize, int Offset, out int Count, string TeamID, string DBName);
        /// <summary>
        /// An empty LoginID or TeamID means no filter on that field.
        /// </summary>
        public abstract DataTable GetPunchListByUser(string LoginID, string BeginDate, string EndDate, int PageSize, int Offset, string TeamID, string DBName, out int Count);
        public abstract DataTable GetInOutImg(string LoginID, string Date, string SignType, string DBName);
        /// <summary>
        /// In FZNetII64, OrderBy is appended verbatim to the query. It must be empty or a full
        /// ORDER BY clause using the aliases a and b.
        /// </summary>
        public abstract DataTable GetExcelPunchListByUser(string LoginID, string BeginDate, string EndDate, string All, string OrderBy, string TeamID, string DBName);
        public abstract DataTable GetUserDataTable(string DBName);
        /// <summary>
        /// CountNub is a 1-based page number.
        /// </summary>
        public abstract DataTable GetSignStatistics(int PageSize, int CountNub, string StartDate, string EndDate, string LoginID, string DBName, out int Count);
        public abstract DataTable GetAttendanceStatisticsList(string StartDate, string EndDate, string EmployeeID, string DBName);
        public abstract DataTable GetAttendanceStatLat(string EmployeeID, string Time, string DBName);
        public abstract DataTable GetSignDetail(int PageSize, int CountNub, string StartDate, string EndDate, string LoginID, string DBName, out int Count);
        /// <summary>
        /// ZT "1" keeps visits that have a sign-out, "0" keeps those without one, and any other
        /// value keeps all. Page is 1-based.
        /// </summary>
        public abstract DataTable GetAttendanceList(string StartDate, string EndDate, string EmployeeID, string ZT, int PageSize, int Page, out int Count, string CusName, string DBName);
        #endregion

        #region 软件注册
        public abstract bool GetRegister(string SysDBName);
        public abstract DataTable GetRegisteList(string VirtualName, string SysDBName);
        public abstract string GetTijiao(string SysDBName);
        public abstract string GetIfRegister(string SysDBName);
        public abstract DataTable GetAllRegisterInfo(string VirtualName, string SysDBName);
        public abstract DataTable GetRegisterIDIstop(string VirtualName, string SysDBName);
        public abstract void UpdateGetRegisterID(string Cusercode, string Company, string Sheng, string Shi, string RegisterType, string Person, string Tel, string Usercount, string Payfor, string banben, string ID, string VirtualName, string SysDBName);
        public abstract void SaveRegSoftware(string Cusercode, string Company, string Sheng, string Shi, string RegisterType, string Person, string Tel, string Usercount, string Payfor, string banben, string ID, string VirtualName, string SysDBName);
        public abstract bool UpdateRegisterData(string Type, string UniqueID, string PCID, string Cusercode, string Company, string Sheng, string Shi, string Person, string Tel, string Usercount, string Payfor, string banben, string VirtualName, string SysDBName);
        public abstract DataTable GetUserLife(string VirtualName, string SysDBName);
        public abstract bool Updatep(string Type, string UniqueID, string PCID, string Cusercode, string Company, string Sheng, string Shi, string Person, string Tel, string Usercount, string Payfor, string banben, string VirtualName, string SysDBName);
        public abstract DataTable GetDataBy(string VirtualName, string SysDBName);
        public abstract bool UpdateWltdata(Belrator_Register Model, string VirtualName, string SysDBName);
        public abstract int GetUserRegisterCount(string VirtualName, string DBName);
        public abstract bool DelImieInfo(string PCID, string UniqueID, string VirtualName, string SysDBName);
        public abstract bool DelAllRegisterUser(string VirtualName, string DBName);
        public abstract void IsNullRegisterData(string Type, string UniqueID, string PCID, string Cusercode, string Company, string Sheng, string Shi, string Person, string Tel, string Usercount, string Payfor, string banben, string VirtualName, string SysDBName);
        public abstract DataTable GetLoginData(string TelNumber, string UserName, string TelXNo, string TelNo, string VirtualName, string DBName);
        public abstract DataTable GetLoginData(string DeviceID, string VirtualName, string DBName);
        public abstract void UpdateUserUpID(string Guid, string UpID, string VirtualName, string DBName);
        public abstract bool UpdateOne(string Imie, string VirtualName, string DBName);
        public abstract bool LeavingorRestong(string Guid, string Deleted, string VirtualName, string DBName);
        #endregion

        #region 微信小助手
        public abstract DataTable Getdatatable(string DBName, string WhereSql);
        public abstract bool Deletedata(string DBName, string SysID);
        public abstract bool deleteretypeuserdata(string DBName, string UserSysID);
        /// <summary>
        /// This overload takes DBName first, while the three-argument one takes it last. Both are
        /// strings, so swapped arguments still compile.
        /// </summary>
        public abstract DataTable NewGetlistVirtual(string EditionName, string VirtualName, string DBName);
        public abstract DataTable NewGetlistVirtual(string DBName, string VirtualName);
        public abstract string GetPCMACaddress(string VirtualName);
        public abstract DataTable Newgetdatatable(string WhereSql);
        public abstract bool Newupdata(string DBName, string SysID, string Compary, string Industry, string Area, string Person, string Mobile, string PCUrl, string PCPort, string Comment, string WXSerUrl, string VirtualName);
        public abstract bool Newsavedata(string DBName, string SysID, string Compary, string Industry, string Area, string Person, string Mobile, string PCUrl, string PCPort, string Comment, string WXSerUrl, string VirtualName);
        public abstract bool Updata(string DBName, string SysID, string WeChatID, string LoginID, string Mobile, string Person, string Comment);
        public abstract bool Savedata(string DBName, string SysID, string WeChatID, string LoginID, string Mobile, string Person, string Comment);
        public abstract DataTable getdataSendtable(string DBName, string WhereSql);
        public abstract void saveretypeuserdata(string DBName, string SysID, string SendID, string UserSysID);
        public abstract DataTable GetMiniProgramUsers(string DBName, string AndWhereSql);
        public abstract bool UpdateMiniProgramUsers(string DBName, string SysID, string PassWord, string LoginID, string Mobile, string Person, string Comment, string Mode);
        public abstract bool DeleteMiniProgramUsers(string DBName, string SysID);
        #endregion

        #region 商品图片与公告
        public abstract DataTable GetPhotosWallList(string PTypeID, string DBName);
        public abstract int AddPtypeImage(string PTypeID, string NubCount, string ImageUrl, string DBName);
        public abstract int NewCommoditiesPhotoes(string PTypeID, string ImageUrl, string DBName);
        public abstract void UpdateNotice(string OldTitle, string NoticeID, string Title, string BeginDate, string EndDate, string Content, string AddMan, string ImgUrl, string DBName);
        public abstract string GenerateId();
        public abstract void NewNotice(string NoticeID, string Title, string BeginDate, string EndDate, string AddDate, string Content, string AddMan, string ImgUrl, string DBName);
        #endregion

        #region 用户与商品（只有 FZSIIV30 有其版本，后台页面不调用）
        /// <summary>
        /// The members below throw NotSupportedException unless the edition overrides them. Call
        /// them only on an edition known to implement them.
        /// </summary>
        public virtual DataTable GetWLTCommoditiesTreeList(string DBName)
        {
            throw new NotSupportedException();
        }

        public virtual string GetUserGrapBranchType(string loginID, string dbName)
        {
            throw new NotSupportedException();
        }

        public virtual int NewOrUpdateUser(string OperationType, string LoginCode, string LoginID, string LoginName, string PassWord, string empore, string loginset, string Comment, string DBName, string loginBetweenTime)
        {
            throw new NotSupportedException();
        }

        public virtual int DeleteWLTRights(string loginID, string fromID, string DBName)
        {
            throw new NotSupportedException();
        }

        public virtual DataSet GetGrapPriceTypes(string dBName)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
