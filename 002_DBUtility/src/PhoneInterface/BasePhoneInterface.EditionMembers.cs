using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using DBUtility.DBManager;
using Model;
using Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 数据库基类：各版本实现的接口成员
    /// </summary>
    public abstract partial class BasePhoneInterface
    {
        #region 各版本都实现的成员
        public abstract string AddBtype(string DbName, string editionname, string Parid, string UserCode, string FullName, string TelAndAddress, string LinkMan1, string LinkMobile1, string LinkTel1, string LinkComment1, string pricetype, string ETypeID, string UpdateReason, string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID, string loginid, string GatherBTypeID, string NamePY, string STypeID);

        /// <summary>
        /// 获取指定商品的历史价格（采购价）
        /// </summary>
        public abstract DataTable GetPriceTrackOnLine(string DbName, string PTypeID, string BTypeID, string STYPEID);

        public abstract bool GetIfAudit(string DbName, string ETypeID_);

        public abstract string images(string DbName, string ptypeid);

        /// <summary>
        /// 获得PType插入数据
        /// </summary>
        public abstract DataTable GetPTypeCYList(string DbName, string strWhere);

        /// <summary>
        /// 获得BelratorLatitude表插入数据
        /// </summary>
        public abstract DataTable GetBelratorLatitudeCYList(string DbName, string strWhere);

        /// <summary>
        /// 获得BType表插入数据
        /// </summary>
        public abstract DataTable GetBTypeCYList(string DbName, string strWhere);

        public abstract DataTable GetCYListDealers(string DbName, string strWhere);

        public abstract DataTable GetSizeGroupRelationCYList(string DbName, string xiwamaxnumber);

        public abstract DataTable GetSizeGroupCYList(string DbName, string strWhere);

        /// <summary>
        /// 获得Color表插入数据
        /// </summary>
        public abstract DataTable GetColorCYList(string DbName, string strWhere);

        /// <summary>
        /// 获得SIZE表插入数据
        /// </summary>
        public abstract DataTable GetSIZECYList(string DbName, string strWhere);

        /// <summary>
        /// 获得PType Barcode及Unit表插入数据
        /// </summary>
        public abstract DataTable GetPTypeBarCodeCYList(string DbName, string strWhere);

        /// <summary>
        /// 获得Unit表插入数据
        /// </summary>
        public abstract DataTable GetPTypeUnitCYList(string DbName, string strWhere);

        /// <summary>
        /// 获取单据数据
        /// </summary>
        public abstract DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string LoginID, string StypeID_);

        /// <summary>
        /// 查询具体单据的进销存流水
        /// </summary>
        public abstract DataTable GetFZFZGetBillCourseDetail(string DbName, string Vchcode);

        /// <summary>
        /// 查询往来单位汇总列表
        /// </summary>
        public abstract DataTable GetBTypeAPTotalLinerReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId, string BNum, string isShowAPZero, string isShowARZero);

        /// <summary>
        /// 获取应收对账单的
        /// </summary>
        public abstract DataTable GetReceivableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal);

        /// <summary>
        /// 商品销售明细
        /// </summary>
        public abstract DataTable GetSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum);

        /// <summary>
        /// 获取应付对账单的
        /// </summary>
        public abstract DataTable GetPayableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal);

        /// <summary>
        /// 获取供应商统计数据
        /// </summary>
        public abstract DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID);

        public abstract DataTable GetKTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum, string DTypeID_, string ENum, string KKNum, int NotZreo);

        /// <summary>
        /// 往来总明细账报表
        /// </summary>
        public abstract DataTable GetATypeTotalDetailList(string DbName, string BeginDate, string EndDate, string STypeID_, string ATypeID_, string UserID, ref DataTable dtTotal);

        public abstract DataTable GetBTypeAPTotalReport(string dbName, string stypeID, string btypeID, int j, string CountNub, string loginID, string BNum, string isShowAPZero, string isShowARZero);

        /// <summary>
        /// 往来商销售明细查询
        /// </summary>
        public abstract DataTable GetBTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string PNum, string BNum, string DTypeID_, string ENum, int NotZreo);

        /// <summary>
        /// 销售明细统计
        /// </summary>
        public abstract DataTable GetBusinessBillListReport(string DbName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID);

        /// <summary>
        /// 获取单据报表
        /// </summary>
        public abstract DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID);

        /// <summary>
        /// 获取采购订单进度
        /// </summary>
        public abstract DataTable GetBusinessInReport(string DbName, string SortID, string STypeID_, string IsBusiness, string BTypeID_, string ETypeID_, string ETypeID2_, string KTypeID_, string DTypeID_, string BillCode, string BillType, string Comment, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string ZT, string DJTQ, string UserID, string PTypeID_);

        /// <summary>
        /// 获取颜色尺码报表
        /// </summary>
        public abstract DataTable GetProcurementDetailStat(GetProcurementDetailObject json, ref string SumQty, ref string SumTotal);

        /// <summary>
        /// 采购统计 Procurement goods statistics
        /// </summary>
        public abstract DataTable GetProcurementGoodsStat(GetProcurementGoodsStatObject json, ref string SumQty, ref string SumTotal);

        public abstract DataTable GetProcurementSupplierStat(string DbName, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string DTypeID_, int j, string UserId);

        /// <summary>
        /// 27.条码商品销量
        /// </summary>
        public abstract DataTable GetPTypeSaleReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string UserId, string Num, string BNum, string DTypeID_, string ENum, string KNum, int NotZreo, string GroupID);

        /// <summary>
        /// 商品销售明细
        /// </summary>
        public abstract DataTable GetSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum, int NotZreo, string DTypeID);

        /// <summary>
        /// 库存区位统计
        /// </summary>
        public abstract DataTable GetStockAreaReport(string DbName, string SortID, string KTypeID_, string PTypeID_, string STypeID_, string KNum, string LoginID, string CargoID, string ColorID, string SizeID);

        /// <summary>
        /// 库存明细统计
        /// </summary>
        public abstract DataTable GetStockMXReport(string DbName, string KTypeID_, string PTypeID_, string ColorID, string SizeID, int j, string LoginID, string PNum, string KNum, int NotZreo, string STypeID_);

        /// <summary>
        /// 库存统计
        /// </summary>
        public abstract DataTable GetStockReport(GetStockReportRootObject json, int len);

        /// <summary>
        /// 会员卡信息（通过卡号）
        /// </summary>
        public abstract DataTable GetVipCardInfo(string vipCardNo, string DbName);

        /// <summary>
        /// 会员卡
        /// </summary>
        public abstract DataTable GetVipCard(GetVipCardRootObject json);

        public abstract DataTable GetVipCardBirthday(string DbName, string STypeID_, string BeginDate, string EndDate);

        /// <summary>
        /// 消费记录
        /// </summary>
        public abstract DataTable GetVipCardConsumption(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CardType, string VipCardName, string VipCardPhone);

        /// <summary>
        /// 充值记录
        /// </summary>
        public abstract DataTable GetVipCardRecharge(string DbName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CountNub);

        /// <summary>
        /// 会员充值
        /// </summary>
        public abstract string VipCardRecharge(string DbName, string CardNO, string ETypeID_, string STypeID_, string PayAtypeID_, string PayMoney, string Preferential, string Comment, string LoginID, string BillCode);

        public abstract DataTable GetLinearList(GetStockReportRootObject json);

        /// <summary>
        /// 新增会员
        /// </summary>
        public abstract string InsertVipCard(string DbName, InsertVip back);

        /// <summary>
        /// 销订货汇总报表
        /// </summary>
        public abstract DataTable GetSaleOrderPTypeSumReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt);

        /// <summary>
        /// 销订货汇总明细报表
        /// </summary>
        public abstract DataTable GetSaleOrderPTypeDetailReport(string DbName, string LoginID, string BeginDate, string EndDate, string JHBeginDate, string JHEndDate, string STypeID_, string KTypeID_, string BTypeID_, string ETypeID_, string PTypeID_, int CountNub, int NotZreo, int j, ref DataTable SumDt);

        public abstract DataTable GetFZStockAreaReportList(string DbName, string LoginID, string STypeID_, string KTypeID_, string PTypeID_, int j, ref DataTable kdt, ref DataTable dts);

        /// <summary>
        /// 查询分仓库存明细报表(新)
        /// </summary>
        public abstract DataTable GetFZStockAreaDetailReportList(GetFZStockAreaDetailReportObject json, int len, ref DataTable kdt, ref DataTable dts);

        /// <summary>
        /// 获取商品列表
        /// </summary>
        public abstract DataTable GetPtypeList(string DBName, string loginid, string Parid, string UserCode, string FullName, string PY, string Stand, string Type, string CountNub);

        /// <summary>
        /// 获取仓库列表
        /// </summary>
        public abstract DataTable GetStockList(string DBName, string loginid, string parid, string Searchstr, string CountNub, string StypeID);

        /// <summary>
        /// 客户信息查询
        /// </summary>
        public abstract DataTable GetCustomerList(string DBName, string loginid, string parid, string usercode, string fullname, string tel, string py, string CountNub);

        /// <summary>
        /// 经手人列表
        /// </summary>
        public abstract DataTable GetEmployeeList(string DBName, string loginid, string parid, string SearchStr, string CountNub);

        /// <summary>
        /// 部门列表
        /// </summary>
        public abstract DataTable GetDepartmentList(string DBName, string loginid, string Parid);

        /// <summary>
        /// 门店列表
        /// </summary>
        public abstract DataTable GetSTypeList(string DBName, string loginid, string parid, string SearchStr, string CountNub);

        public abstract DataTable GetFZVipCardConsumptionDetail(string DBName, string LoginID, string BillType, string BillID);

        /// <summary>
        /// 销售总排行
        /// </summary>
        public abstract DataTable SalesRanking(GetSaleTopDataListRootObject json);

        /// <summary>
        /// 销售利润排行(商品 客户)
        /// </summary>
        public abstract DataTable GetSaleProfitRanking(ReqJsonGetSaleProfitRanking json);

        /// <summary>
        /// 获取单品颜色尺码销售排行
        /// </summary>
        public abstract DataTable GetOnePTypeColorSizeSaleRanking(ReqJsonGetOnePTypeColorSizeSaleRanking json);

        /// <summary>
        /// 应收款期初
        /// </summary>
        public abstract string GetBeforeTotal(string type, string BTypeID_, string starttime, string STypeID_, string DbName);

        /// <summary>
        /// 客户开单资料查询
        /// </summary>
        public abstract DataTable GetBTypeARAPTotalDetailList(BTypeARAPTotalDetailList json);

        /// <summary>
        /// 获得待审核单据列表
        /// </summary>
        public abstract DataTable GetApprovedBillList(GetApprovedBillList json);

        /// <summary>
        /// 获得待审核单据总数量
        /// </summary>
        public abstract DataTable GetAuditBillQty(GetAuditBillQty json);

        /// <summary>
        /// 一键审核处理单据
        /// </summary>
        public abstract string BillAuditingDeal(SubmitBillAudit json);

        /// <summary>
        /// 反审核单据
        /// </summary>
        public abstract string UnCheckBill(SubmitBillAudit json);

        public abstract DataSet GetBillAuditHistory(GetBillAuditHistory json);

        /// <summary>
        /// 获得单据审批原因
        /// </summary>
        public abstract string GetBillAndits(GetBillAndits json);

        /// <summary>
        /// 获得单据审核原因
        /// </summary>
        public abstract string GetBillAuditReason(GetBillAuditReason json);

        /// <summary>
        /// 判断该用户是否具有审核权
        /// </summary>
        public abstract bool IsUserAudits(string billID, string BillIndexType, string dBName, string loginID);

        /// <summary>
        /// 提交审核
        /// </summary>
        public abstract bool SubAudits(string billID, string billTypeID, string billIndexType, string loginID, string dBName);

        /// <summary>
        /// 获取商品库存
        /// </summary>
        public abstract DataTable GetPTypeStockQty(GetPTypeStockQty json);

        /// <summary>
        /// 获取商品尺码颜色库存
        /// </summary>
        public abstract DataTable GetPTypeStockQtyDetail(GetPTypeStockQtyDetail json);

        /// <summary>
        /// 获取审核单据列表
        /// </summary>
        public abstract DataTable GetCheckBillList(GetCheckBillList json);

        public abstract DataTable GetCheckBillDetail(GetCheckBillDetail json);

        /// <summary>
        /// 机构销售统计
        /// </summary>
        public abstract DataTable GetStockSaleBranchReport(GetStockSaleBranchReport json, ref DataTable dtSum);

        /// <summary>
        /// 机构销售统计-仓库统计
        /// </summary>
        public abstract DataTable GetStockSaleStockReport(GetStockSaleStockReport json);

        /// <summary>
        /// 销售报表（商品流水）
        /// </summary>
        public abstract DataTable GetStockSalePTypeReport(GetStockSalePTypeReport json, ref DataTable dtSum);

        /// <summary>
        /// 销售报表（商品分布）
        /// </summary>
        public abstract DataTable GetStockSalePTypeDistrReport(GetStockSalePTypeDistrReport json, ref DataTable dtBody);

        /// <summary>
        /// 往来分析明细表查询
        /// </summary>
        public abstract DataTable GetCostBranchReport(GetCostBranchReport json, ref DataTable dtSum);

        public abstract DataTable GetCostATypeReport(GetCostATypeReport json);

        /// <summary>
        /// 历史价查询
        /// </summary>
        public abstract DataTable PTypeHistorySaleReportData(GetPTypeHistorySaleReport json, ref DataTable sumdt);

        /// <summary>
        /// 客户详情
        /// </summary>
        public abstract DataTable GetBTypeDetailInfo(string dbName, string bTypeID, string loginID);

        /// <summary>
        /// 获取商品库存
        /// </summary>
        public abstract DataTable GetPtypeStock(string DbName, string pTypeID, string loginID, string CountNub, ref string sumQty);

        /// <summary>
        /// 获取商品的价格列表
        /// </summary>
        public abstract DataTable GetPtypePrice(string dbName, string pTypeID, string loginID);

        /// <summary>
        /// 根据单据类型判断，查询期初单据时,单据修改之前往来的费用
        /// </summary>
        public abstract DataTable GetBillBeforeTotal(string billTypeID, string billNumberID, string dbName, string IsBusiness);

        /// <summary>
        /// 查询返回单位销售排行
        /// </summary>
        public abstract DataTable GetStatsBoardOfSaleTopReportOfBtype(ReqJsonGetStatsBoardOfSaleTopReport json);

        /// <summary>
        /// 查询返回业务员销售排行
        /// </summary>
        public abstract DataTable GetStatsBoardOfSaleTopReportOfEtype(ReqJsonGetStatsBoardOfSaleTopReport json);

        /// <summary>
        /// 查询返回商品销售排行
        /// </summary>
        public abstract DataTable GetStatsBoardOfSaleTopReportOfPtype(ReqJsonGetStatsBoardOfSaleTopReport json);

        /// <summary>
        /// 查询返回商店销售排行
        /// </summary>
        public abstract DataTable GetStatsBoardOfSaleTopReportOfStock(ReqJsonGetStatsBoardOfSaleTopReport json);

        /// <summary>
        /// 销售趋势的统计图折线图
        /// </summary>
        public abstract DataTable GetStatsBoardOfBuySaleTrendReport(ReqJsonGetStatsBoardOfBuySaleTrendReport json, ref string sumtotal);

        /// <summary>
        /// 采购汇总
        /// </summary>
        public abstract DataTable GetStatsBoardOfBuyReport(ReqJsonGetStatsBoardOfBuySaleReport json);

        /// <summary>
        /// 销售汇总
        /// </summary>
        public abstract DataTable GetStatsBoardOfSaleReport(ReqJsonGetStatsBoardOfBuySaleReport json);

        /// <summary>
        /// 库存统计模块
        /// </summary>
        public abstract DataTable GetStatsBoardOfInventoryTopReport(ReqJsonGetStatsBoardOfInventoryTopReport json);

        /// <summary>
        /// 库存统计模块
        /// </summary>
        public abstract DataTable GetStatsBoardOfInstantSumReports(ReqJsonGetStatsBoardOfInstantSumReports json);

        /// <summary>
        /// 账户统计模块
        /// </summary>
        public abstract DataSet GetStatsBoardOfARAPTotalReport(ReqJsonGetStatsBoardOfARAPTotalReport json);

        /// <summary>
        /// 收款统计表
        /// </summary>
        public abstract DataSet GetStatsBoardOfBuySaleTrendReport(ReqJsonGetCollectionReport json);

        /// <summary>
        /// 会员统计表
        /// </summary>
        public abstract DataTable GetVipStoredCard(ReqJsonGetVipStoredCard json);

        /// <summary>
        /// 检查会员卡余额是否足够
        /// </summary>
        public abstract DataTable CheckVipBalance(string dbName, string vchCode, string billType);

        public abstract DataTable GetBTypeAPARTotal(ReqJsonGetBTypeAPARTotal json);

        public abstract DataTable Wx_UserBindVipCard(ReqJsonwx_UserBindVipCard json);

        /// <summary>
        /// 2.17修改密码
        /// </summary>
        public abstract ResponseJson Wx_UserModifyPassWord(ReqJsonwx_UserModifyPassWord json);

        public abstract DataTable Wx_GetUserVipCardInfo(ReqJsonwx_GetUserVipCardInfo json);

        /// <summary>
        /// 2.19 员工签到(开始位置)
        /// </summary>
        public abstract void SelectBranchAddress(string DbName, Belrator_UserSignData Signing);

        public abstract bool SubmitSendBillCheck(ReqJsonSubmitSendBillCheck json);

        /// <summary>
        /// 返回单据查询列表数据
        /// </summary>
        public abstract DataTable GetBillReportOfBillList(ReqJsonGetBillReportOfBillList json);

        /// <summary>
        /// 获取单据支付详情
        /// </summary>
        public abstract DataTable GetBillHeadPayInfo(string billtype, string IsBusiness, string billID, string dbName);

        /// <summary>
        /// 单据报表-单据头
        /// </summary>
        public abstract DataTable GetBillReportOfBillHead(ReqJsonGetBillReportOfBillHead json);

        /// <summary>
        /// 根据标识查询单据细表
        /// </summary>
        public abstract DataTable GetBillReportOfBillBody(ReqJsonGetBillReportOfBillBody json);

        /// <summary>
        /// 门店配价追踪
        /// </summary>
        public abstract DataTable GetBranchPriceTrack(ReqJsonGetBranchPriceTrack json);

        public abstract bool CheckPriceSort(string dbName, string priceTypes);

        /// <summary>
        /// 商品新增
        /// </summary>
        public abstract string InsertPtype(string DbName, InsertP UPback);

        public abstract DataTable GetListFZ(string DbName, string editionname, string stypeid, string StartTime, string EndTime, string type, string LoginID, ref DataTable atypeDt, ref DataTable dts);
        #endregion

        #region 部分版本实现的成员（其余版本不提供时的默认做法）
        public virtual bool IsLastLevel(SubmitBillAudit json, string billtype)
        {
            return false;
        }

        /// <summary>
        /// 单据审核
        /// </summary>
        public virtual bool AuditCheckData(SubmitBillAudit json, string BillType)
        {
            return true;
        }

        public virtual DataSet GetBranchInteriorReport(ReqJsonGetBranchInteriorReport json)
        {
            throw new NotSupportedException();
        }

        public virtual DataSet GetBranchInteriorDetailReport(ReqJsonGetBranchInteriorDetailReport json)
        {
            throw new NotSupportedException();
        }

        public virtual DataSet GetSTypeBuyReport(ReqJsonGetSTypeBuyReport json)
        {
            throw new NotSupportedException();
        }

        public virtual DataSet GetSTypeBuyPTypeDetailReport(ReqJsonGetSTypeBuyPTypeDetailReport json)
        {
            throw new NotSupportedException();
        }

        public virtual DataSet GetSTypeBuyPTypeReport(ReqJsonGetSTypeBuyPTypeReport json)
        {
            throw new NotSupportedException();
        }

        public virtual DataSet GetETypeBusinessReportByFZNet(ReqJsonGetETypeBusinessReportByFZNet json)
        {
            throw new NotSupportedException();
        }

        public virtual DataTable Wx_GetUserIntegralDetail(ReqJsonwx_GetUserIntegralDetail json)
        {
            throw new NotSupportedException();
        }

        public virtual DataTable Wx_GetUserStoredDetail(ReqJsonwx_GetUserStoredDetail json)
        {
            throw new NotSupportedException();
        }

        public virtual DataTable Wx_GetUserDepositPTypeList(ReqJsonwx_GetUserDepositPTypeList json)
        {
            throw new NotSupportedException();
        }

        public virtual DataTable Wx_GetUserDepositPTypeDetail(ReqJsonwx_GetUserDepositPTypeDetail json)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 单据联查 通知单
        /// </summary>
        public virtual DataTable GetBillJointSearchOfBillList(ReqJsonGetBillJointSearchOfBillList json)
        {
            throw new NotSupportedException();
        }

        public virtual DataSet GetETypeBusinessReportByFZS(ReqJsonGetETypeBusinessReportByFZS json)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 提交发送单质检
        /// </summary>
        public virtual bool SubmitSendCheckBill(string vchcode, string dbName, string eTypeID_, string userTypeID, string billID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 修改账户金额
        /// </summary>
        public virtual void UpdateBelrator_BillArApTotal(string billID, string dbName, string sumTotal)
        {
            try
            {
                decimal total;
                //未传合计时取单据的 DlySumTotal
                SqlParameter sum = new SqlParameter("@SumTotal", SqlDbType.Decimal) { Precision = 28, Scale = 8, Value = decimal.TryParse(sumTotal, NumberStyles.Number, CultureInfo.InvariantCulture, out total) ? (object)total : DBNull.Value };
                string strSql = @"UPDATE wbl SET
                                        YRYPTotal = CASE WHEN wbl.BillType IN ('SaleOrder','Sale','SaleBack','SaleBackChange') THEN ISNULL(deposit,0) ELSE ISNULL(prepayment,0) END,
                                        BeforeARAPTotal = CASE WHEN wbl.BillType IN ('SaleOrder','Sale','SaleBack','SaleBackChange') THEN ISNULL(ARTotal,0) - ISNULL(APTotal,0) - ISNULL(deposit,0)
                                                        ELSE ISNULL(APTotal,0) - ISNULL(prepayment,0) END,
                                        BillArrears = ISNULL(@SumTotal, DlySumTotal) - PreferenceMoney - pay.PayTotal,
                                        ARAPTotal = CASE WHEN wbl.BillType IN ('SaleOrder','Sale','SaleBackChange') THEN ISNULL(ARTotal,0) - ISNULL(APTotal,0) - ISNULL(deposit,0) + ISNULL(@SumTotal, DlySumTotal) - PreferenceMoney - pay.PayTotal
                                                        WHEN wbl.BillType IN ('SaleBack') THEN ISNULL(ARTotal,0) - ISNULL(APTotal,0) - ISNULL(deposit,0) - ISNULL(@SumTotal, DlySumTotal) + PreferenceMoney + pay.PayTotal
                                                        ELSE ISNULL(APTotal,0) - ISNULL(prepayment,0) + ISNULL(@SumTotal, DlySumTotal) - PreferenceMoney - pay.PayTotal END
                                   FROM dbo.Belrator_Billindex wbl
                                        LEFT JOIN (SELECT BtypeID,SUM(ARTotal) ARTotal,SUM(APTotal) APTotal,SUM(deposit) deposit,SUM(prepayment) prepayment FROM BranchBtype GROUP BY BtypeID) brb ON wbl.BTypeID_ = brb.BtypeID
                                        CROSS JOIN (SELECT ISNULL(SUM(CAST(PayTotal AS DECIMAL(18,8))),0) PayTotal FROM dbo.Belrator_BillPay WHERE BillNumberID = @BillNumberID) pay
                                   WHERE wbl.BillNumberID = @BillNumberID AND wbl.BillType IN ('BuyOrder','SaleOrder','Buy','Sale','SaleBack','SaleBackChange')";
                SQLDBManger.getDbHelper(dbName).ExecuteSql(strSql, sum, SqlParams("@BillNumberID", billID)[0]);
            }
            catch (Exception)
            {
            }
        }

        public virtual DataTable GetGetBillCodeFromGrasp(string DbName, string LoginID, string nWork, string BillType, string oldBillCode, string BillDate)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 获取报销金额
        /// </summary>
        public virtual DataSet GetListBySignType(string DbName, string strWhere, string SignType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 商品修改
        /// </summary>
        public virtual string UpdatePtypeFZ(string DbName, UpdatePFZ UPback)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 查询的第一个值（计数），无行时为 0
        /// </summary>
        private static decimal FirstNumber(string DbName, string strSql, params string[] nameValues)
        {
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query(strSql, SqlParams(nameValues)).Tables[0];
            return dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value ? Convert.ToDecimal(dt.Rows[0][0]) : 0;
        }

        /// <summary>
        /// 判断单据中的数据是否完整（不完整返回 true）：草稿的每个商品行(PHRows!='0')要有颜色尺码明细
        /// </summary>
        public virtual bool IfDataTrue(string DbName, string billnumberid, string BillType)
        {
            DataTable dt = SQLDBManger.getDbHelper(DbName).Query("SELECT TOP 1 Vchcode FROM Belrator_BillIndex WHERE BillNumberID=@BillNumberID ORDER BY num DESC", SqlParams("@BillNumberID", billnumberid)).Tables[0];
            string Vchcode = dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
            if (Vchcode == "")
            {
                return true;
            }
            if (BillType == "CollectionBill" || BillType == "PayBill")
            {
                return FirstNumber(DbName, "SELECT COUNT(*) FROM BakDly WHERE Vchcode=@Vchcode", "@Vchcode", Vchcode) < 1;
            }
            DataTable rows = SQLDBManger.getDbHelper(DbName).Query("SELECT PHRows,DlyOrder FROM BakDly WHERE Vchcode=@Vchcode AND PHRows!='0'", SqlParams("@Vchcode", Vchcode)).Tables[0];
            if (rows.Rows.Count < 1)
            {
                return true;
            }
            foreach (DataRow row in rows.Rows)
            {
                if (FirstNumber(DbName, "SELECT COUNT(*) FROM BakDlyDetail WHERE PHRows=@PHRows AND DlyOrder=@DlyOrder", "@PHRows", row["PHRows"].ToString(), "@DlyOrder", row["DlyOrder"].ToString()) < 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断单据编号是否已过账（dlyndx 中 draft='2' 的同编号单据）
        /// </summary>
        public virtual bool IfEXistsBillcode(string DbName, string billnumberid, string billtypeid)
        {
            return FirstNumber(DbName, "SELECT COUNT(*) FROM dlyndx WHERE draft='2' AND Number=(SELECT TOP 1 BillCode FROM Belrator_BillIndex WHERE BillNumberID=@BillNumberID ORDER BY num DESC)", "@BillNumberID", billnumberid) > 0;
        }

        /// <summary>
        /// 判断订单是否完结（IsOver=1）；只有订单有完结状态
        /// </summary>
        public virtual bool IfoverExists(string DbName, string billtype, string vchcode)
        {
            if (billtype != "BuyOrder" && billtype != "SaleOrder")
            {
                return false;
            }
            return FirstNumber(DbName, "SELECT COUNT(*) FROM DlyNdxOrder WHERE Vchcode=@Vchcode AND IsOver=1", "@Vchcode", vchcode) > 0;
        }

        /// <summary>
        /// 判断订单是否已被使用（已有转单数量 ToQty）；只有订单会被引用
        /// </summary>
        public virtual bool IfusedExists(string DbName, string billtype, string vchcode)
        {
            if (billtype != "BuyOrder" && billtype != "SaleOrder")
            {
                return false;
            }
            return FirstNumber(DbName, "SELECT ISNULL(SUM(ToQty),0) FROM BakDlyOrder WHERE Vchcode=@Vchcode", "@Vchcode", vchcode) > 0;
        }

        /// <summary>
        /// 判断原单据（订单，或草稿 draft='1'）是否还在
        /// </summary>
        public virtual bool IfztExists(string DbName, string billtype, string vchcode)
        {
            string strSql = billtype == "BuyOrder" || billtype == "SaleOrder"
                ? "SELECT COUNT(*) FROM DlyNdxOrder WHERE Vchcode=@Vchcode"
                : "SELECT COUNT(*) FROM DlyNdx WHERE Vchcode=@Vchcode AND draft='1'";
            return FirstNumber(DbName, strSql, "@Vchcode", vchcode) > 0;
        }
        #endregion
    }
}
