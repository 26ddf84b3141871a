/*
 * Overrides a base class's data-access methods with SQL Server statements for one back-office
 * database layout. Each method gets a connection helper by database name through
 * SQLDBManger.getDbHelper and returns a DataTable, a string or a flag. Many read methods build a
 * T-SQL string, splice in caller values (mostly through SqlText or SqlNumber), and pass it to
 * sql_table or QueryTable. Others fill a name-to-value dictionary and call a stored procedure
 * through one of the helper's procedure methods. Several reports first call GetUserPower; the
 * PNum, BNum, KNum, ANum, SNum and ENum rights values then decide whether right tables narrow the
 * rows to the user. The write paths (bill balances, basic-data copy, VIP card insert, product
 * edit) run statements in a fixed order, often swallow exceptions, and report failure through
 * sentinels such as "-1", "FAI" or false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Overrides members of FZSIIV30. Apart from SqlText at the end, the helpers called here are
    /// not declared in this class and are reached through the base: GetUserPower, GetLimitSqlStr,
    /// StrConverToWhereLikes, SqlNumber, SysPassWord and the rights values KNum, ANum and SNum.
    /// </summary>
    class FZBANV55:FZSIIV30
    {
        /// <summary>
        /// 单据应付款，应收款计算
        /// </summary>
        /// <param name="billID"></param>
        public override void UpdateBelrator_BillArApTotal(string billID, string dbName, string sumTotal)
        {
            // Touches only Belrator_Billindex rows of this bill whose BillType is one of the six
            // listed. The customer's BranchBtype rows are summed per BtypeID before the join, so
            // balances from all branches count. A customer with no BranchBtype row is treated as
            // all zeros through ISNULL.
            try
            {

                // sumTotal is spliced into the SQL as a column expression, not bound as a value.
                // It must therefore name a column or expression valid against Belrator_Billindex;
                // a blank or null argument falls back to the DlySumTotal column.
                sumTotal = string.IsNullOrWhiteSpace(sumTotal) ? "DlySumTotal" : sumTotal;

                // Sale-side types take an opening balance of receivable minus payable minus
                // deposit, then add the arrears: the bill total minus PreferenceMoney minus every
                // Belrator_BillPay PayTotal for the bill. SaleBack subtracts the arrears instead,
                // and buy types use payable minus prepayment plus arrears. Example: ARTotal 500,
                // APTotal 100, deposit 50, total 300, PreferenceMoney 20 and payments 80 give
                // BeforeARAPTotal 350 and BillArrears 200. ARAPTotal is then 550 for Sale and 150
                // for SaleBack.
                string sql = "UPDATE wbl SET     \r\n\t                                        YRYPTotal = CASE WHEN wbl.BillType IN ('SaleOrder','Sale','SaleBack','SaleBackChange') \r\n                                                        THEN  ISNULL(deposit,0) ELSE ISNULL(prepayment,0) END,\r\n                                            BeforeARAPTotal = CASE WHEN wbl.BillType IN ('SaleOrder','Sale','SaleBack','SaleBackChange') \r\n                                                        THEN  ISNULL(ARTotal,0) - ISNULL(APTotal,0) - ISNULL(deposit,0) \r\n                                                        ELSE   ISNULL(APTotal,0) - ISNULL(prepayment,0) END,\r\n                                            BillArrears = " + sumTotal + " - PreferenceMoney-((SELECT ISNULL(SUM(CAST(PayTotal AS DECIMAL(18,8))),0) FROM dbo.Belrator_BillPay WHERE BillNumberID = @billID)) ,\r\n                                            ARAPTotal = \r\n                                              CASE WHEN wbl.BillType IN ('SaleOrder','Sale','SaleBackChange') \r\n                                                        THEN  ISNULL(ARTotal,0) -  ISNULL(APTotal,0) - ISNULL(deposit,0)+ " + sumTotal + " - PreferenceMoney-((SELECT ISNULL(SUM(CAST(PayTotal AS DECIMAL(18,8))),0) FROM dbo.Belrator_BillPay WHERE BillNumberID = @billID))  \r\n\r\n                                                        WHEN  wbl.BillType IN ('SaleBack')\r\n                                                        THEN   ISNULL(ARTotal,0) -  ISNULL(APTotal,0) - ISNULL(deposit,0)-" + sumTotal + " + PreferenceMoney + ((SELECT ISNULL(SUM(CAST(PayTotal AS DECIMAL(18,8))),0) FROM dbo.Belrator_BillPay WHERE BillNumberID = @billID))  \r\n\r\n                                                        ELSE  ISNULL(APTotal,0) - ISNULL(prepayment,0)+ " + sumTotal + "  - PreferenceMoney-((SELECT ISNULL(SUM(CAST(PayTotal AS DECIMAL(18,8))),0) FROM dbo.Belrator_BillPay WHERE BillNumberID = @billID)) \r\n                                                END\r\n                                       FROM dbo.Belrator_Billindex wbl\r\n                                             LEFT JOIN (\r\n                                                                    SELECT   BtypeID,SUM(ARTotal) ARTotal,SUM(APTotal) APTotal,SUM(ARTotal00)ARTotal00,\r\n\t\t\t\t\t                                                SUM(APTotal00)APTotal00,SUM(deposit00)deposit00,SUM(prepayment00)prepayment00,SUM(deposit)deposit,SUM(prepayment)prepayment\r\n\t\t\t\t\t                                                FROM BranchBtype GROUP BY BtypeID\r\n                                                ) brb ON  wbl.BTypeID_ = brb.BtypeID\r\n                                       WHERE BillNumberID = @billID AND BillType IN ('BuyOrder','SaleOrder','Buy','Sale','SaleBack','SaleBackChange')";

                // billID is bound as a parameter and reused by the three payment subqueries and
                // the WHERE clause. A null billID is sent as an empty string, not as DBNull.
                SqlParameter[] parameters = { new SqlParameter("@billID", billID ?? "") };
                // Any exception, including one caused by a bad sumTotal expression, is swallowed,
                // so the caller gets no signal that the row was left unchanged.
                SQLDBManger.getDbHelper(dbName).ExecuteSql(sql, parameters);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取指定商品的历史价格（采购价）
        /// </summary>
        /// <param name="PTypeID"></param>
        /// <returns></returns>
        public override DataTable GetPriceTrackOnLine(string DbName, string PTypeID, string BTypeID, string STYPEID)
        {
            DataTable dt = new DataTable();
            // PTypeID may hold several IDs separated by commas. Quotes are doubled first, then
            // each comma becomes ',' so that, once the outer quotes are added, "A1,B2" becomes
            // 'A1','B2' for the IN list. PTypeID must not be null, because Replace is called on it
            // directly.
            PTypeID = PTypeID.Replace("'", "''").Replace(",", "','");
            PTypeID = "'" + PTypeID + "'";
            // PriceTrace is joined to Belrator_PTypeUnits on product only, so each price-trace row
            // repeats once per unit of the product. Cost and sale price are rounded to two
            // decimals and returned as text, with NULL shown as 0.00. buydiscount keeps two
            // decimals and salediscount four.
            string sql = "SELECT WPU.UnitID_ ,cast( buydiscount as decimal(18,2)) buydiscount,cast(salediscount  as decimal(18,4)) salediscount, BtypeID AS BTypeID_,PtypeID AS PTypeID_,   Cast(Cast(ISNULL(costprice,'0') as decimal(18,2)) as varchar(20))  as CostPrice,  Cast(Cast(ISNULL(saleprice,'0') as decimal(18,2)) as varchar(20))  AS SalePrice  FROM  PriceTrace ,Belrator_PTypeUnits WPU where PriceTrace.PtypeID=WPU.PTypeID_ and BtypeID='" + SqlText(BTypeID) + "' and  PtypeID in(" + PTypeID + ") ";
            return SQLDBManger.getDbHelper(DbName).sql_table(sql.ToString(), dt);
        }

        /// <summary>
        /// 是否需要审核
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="ETypeID_"></param>
        /// <returns></returns>
        public override bool GetIfAudit(string DbName, string ETypeID_)
        {
            // Returns true whatever the database or employee, so every caller is told that
            // approval is needed.
            return true;
        }

        public override string images(string DbName, string ptypeid)
        {
            // Reads the stored picture of one product and returns it as Base64 text, or "-1" when
            // no row comes back.
            string sql = "";

            { sql = "SELECT Graph FROM PTypeGraph WHERE ptypeId = '" + SqlText(ptypeid) + "'"; }

            DataTable dt = new DataTable();
            try
            {
                // A failed query is swallowed and leaves dt empty, so a database error ends in the
                // same "-1" as a product with no picture.
                SQLDBManger.getDbHelper(DbName).sql_table(sql, dt);
            }
            catch (Exception ex)
            {

            }
            if (dt.Rows.Count > 0)
            {
                // Only the first row is used. Its Graph value is cast straight to byte[], so the
                // column must hold binary data for the conversion to run.
                return Convert.ToBase64String((byte[])dt.Rows[0]["Graph"]);
            }
            else
            {
                return "-1";
            }
        }


        /// <summary>
        /// 获取促销组数据
        /// </summary>
        /// <returns></returns>
        public override DataTable GetCYListDealers(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            string Str = "";
            // Returns dealer logins that are neither stopped nor deleted and whose SysType is not
            // '8'. The customer name is left-joined from BType, so a login without a matching
            // customer still appears with a NULL Btypename. BTypePriceType comes back as an empty
            // column, and the login user fields are renamed to ETypeID_ and EFullName.
            Str = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,''  AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and deleted='0' and SysType<>'8'";
            return SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), dt);
        }

        public override DataTable GetSizeGroupRelationCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder Str = new StringBuilder();
            // Returns the whole size-group-to-size mapping with no threshold, so every call sends
            // the full table.
            Str.Append("   select sizegroupid,sizeid,rec  from SizeGroupRelation");
            return SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), dt);
        }

        public override DataTable GetSizeGroupCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder Str = new StringBuilder();
            // Incremental pull: only size groups whose updatetag exceeds the number SqlNumber
            // makes of strWhere are returned. The tag comes back as xiwamaxnumber, so passing the
            // largest one received as strWhere on the next call returns only rows tagged higher.
            Str.Append("  select sizegroupid,name,remark,  updatetag xiwamaxnumber from sizegroup where updatetag>" + SqlNumber(strWhere));
            return SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), dt);
        }

        public override DataTable GetColorCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder Str = new StringBuilder();
            // Follows the same incremental pattern as the size-group list, over Color; Name and
            // Remark are renamed to ColorName and Comment.
            Str.Append("  Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag xiwamaxnumber From Color where updatetag>" + SqlNumber(strWhere));
            return SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), dt);
        }
        public override DataTable GetSIZECYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder Str = new StringBuilder();
            // Follows the same incremental pattern as the color list, over SIZE.
            Str.Append("  Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,updatetag xiwamaxnumber  From SIZE where updatetag>" + SqlNumber(strWhere));
            return SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), dt);
        }

        public override DataTable GetPTypeBarCodeCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder Str = new StringBuilder();
            // Builds one row per bar code of each active product, carrying the color and size
            // names and bar-code parts next to the full bar code.
            Str.Append(" select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_,  ");
            Str.Append(" c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  ");
            // Belrator_PTypeUnits is joined on product alone, so a product with several units
            // yields each bar code once per unit. The full basic-data copy in
            // Belrator_PriceType_BasicInfoData_FillSqlite limits the same join to UnitNum '1'.
            Str.Append(" from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e ");
            Str.Append(" where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID ");
            // The threshold applies to the product's updatetag, so only products tagged above it
            // contribute bar codes.
            Str.Append(" and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND A.updatetag>" + SqlNumber(strWhere));
            return SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), dt);
        }

        public override DataTable GetPTypeUnitCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();

            // Unit prices come from the stored procedure PR_Belrator_UpdateUnitsPrice with
            // @SysType '1' and the threshold from strWhere. The trailing -- int is a T-SQL line
            // comment and does not change the call.
            string sql = "EXEC PR_Belrator_UpdateUnitsPrice @SysType = '1',@IxveRixMaxNum = " + SqlNumber(strWhere) + "-- int";
            return SQLDBManger.getDbHelper(DbName).sql_table(sql, dt);
        }

        /// <summary>
        /// 方正获取商铺进货验收/商铺要货单/商铺要货返回详情
        /// </summary>
        /// <param name="DbName">帐套名</param>
        /// <param name="Vchcode">单据编号</param>
        /// <returns></returns>
        public override DataTable GetFZFZGetBillCourseDetail(string DbName, string Vchcode)
        {
            // Returns the color-and-size lines of one document. Each dlydatadetail row is joined
            // to its dlydata row and its product. Only lines with positive quantity on rows whose
            // Usedtype is '3' are kept.
            DataTable dt = new DataTable();
            System.Text.StringBuilder Str = new System.Text.StringBuilder();
            Str.Append("   SELECT a.DlyOrder,a.Vchcode, a.PtypeId PtypeId,p.UserCode pusercode,p.FullName pfullname,b.ColorId ColorID,Color.Name colorname, ");
            Str.Append(" size.SizeId SizeId,size.Name sizename,b.phrows as orderPhrows,b.dlyorder as orderDlyorder,b.ColorId as orderColorid,b.sizeid as orderSizeid ");
            Str.Append("  ,a.BillType,a.VchType,a.BranchID,a.AtypeId,a.BtypeId,a.EtypeId,a.KtypeId,a.Dtypeid,   ");
            Str.Append("   a.CostMode,b.ColorId,a.Discount,a.VipCardID,a.VipDiscount,     ");
            Str.Append("   a.DiscountPrice  as DiscountPrice, a.TaxPrice  as TaxPrice, a.Price  as Price, b.Qty  as Qty, ");
            Str.Append("  a.retailprice  as retailprice,   a.JoinCostPrice  as JoinCostPrice,  b.CostTotal,b.Total,b.TaxTotal,b.Tax_Total,b.BargainTotal,b.DiscountTotal,     ");
            Str.Append("  a.Tax,a.[Date],a.UsedType,a.Period,a.Unit,b.[Convert],   b.JoinCostTotal,a.MarketDiscount, ");
            Str.Append("   a.MarketDiscount1,b.SaleMoney,convert(int,a.IfSupply) as IfSupply,a.Comment,     ");
            Str.Append("   a.dlyorder as roworder,a.SaleMode,a.CustValue1,a.CustValue2,a.CustValue3,a.CustValue4,a.CustValue5,a.CustValue6,opid,     ");
            // Color and size IDs are left-padded with zeros to five characters: color 7 gives
            // 00007. An ID longer than five digits keeps only its last five, so 123456 gives
            // 23456.
            Str.Append("  right('00000'+cast(b.ColorId as varchar),5) as PCTYPEID,  ");
            Str.Append("   right('00000'+cast(b.SIZEid as varchar),5)  as PSTYPEID,   ");
            Str.Append("  CAST(' 'AS VARCHAR(50)) as SysBar,   CAST(' 'AS VARCHAR(50)) as MutiBar,  b.SaleMoney as ExactMoney,(a.retailprice*b.Qty) as RetailTotal,' ' as CostType,0.00 as RecPrice,0 as RowColor,     ");
            // The test compares two different constants and is never true, so Assist1 always comes
            // from dbo.GetptypeuniquecodeStr for the line's dlyorder and size.
            Str.Append("    case when '2' = '3' then  CAST(''AS VARCHAR(50)) else  dbo.GetptypeuniquecodeStr(b.dlyorder,b.sizeid) end as Assist1,      ");
            // Pack columns come from the left-joined pmmain and pmdetail. They are NULL when the
            // row has no packcode or the pack has no entry for this size.
            Str.Append("  pmm.usercode as PackCode,pmm.PMName as PackName,cast(pmm.qty as varchar) AS PackZS,a.packqty,pmm.pmid, pmd.qty as pmqty,packrate, ");
            // hsl is the inverse of UnitRate1 rounded to six places: a rate of 4 gives 0.25 and a
            // rate of 3 gives 0.333333.
            Str.Append("   round(1/UnitRate1,6)  as hsl,     ");
            // The product's SingleUnit is reported only when the voucher type appears in the vt
            // set built below; otherwise the column is 0.
            Str.Append("      case when vt.vchtype is null then 0 else p.SingleUnit end as SingleUnit, 1 as UseBaseUnit,   ");
            Str.Append("    p.unit1  as unit1,        p.unit2  as unit2,p.sizegroupid as psgid,'100.00' as cxzk     ");
            Str.Append("     ,CAST(' 'AS VARCHAR(50)) as zhsl,0.00 as qty2   FROM dlydatadetail b inner join dlydata a on a.dlyorder = b.dlyorder ");
            Str.Append("  inner join ptype p on a.ptypeid = p.typeid      ");
            // vt lists the distinct voucher types that have a vchcon entry with display and self
            // both 1 in column 13, 14, 15 or 16. The OR chain repeats the display and self test
            // for each of the four columns.
            Str.Append("   left join ( select distinct vchtype from vchcon where display = 1 and self = 1 and columnno = 13 ");
            Str.Append("   or display = 1  and self = 1 and columnno = 14  or display = 1 and self = 1 and columnno = ");
            Str.Append("   15 or display = 1 and self = 1 and columnno = 16 ");
            Str.Append("    ) vt on a.vchtype = vt.vchtype ");
            Str.Append("  left join pmmain pmm on a.packcode = pmm.pmid     ");
            Str.Append("    left join pmdetail pmd on pmm.pmid = pmd.pmid and b.sizeid = pmd.pstypeid   ");
            Str.Append("   left join Color on Color.ColorID=b.ColorID left join size on size.SizeId=b.SizeID   ");
            // Vchcode is quoted through SqlText; a code that matches nothing returns an empty
            // table.
            Str.Append("  WHERE a.vchcode = '" + SqlText(Vchcode) + "'  and  b.Qty >0   and a.Usedtype='3'    ");

            return SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), dt);
        }

        /// <summary>
        /// 方正商铺进货验收/商铺要货单/商铺要货返回
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="State"></param>
        /// <param name="EtypeID_"></param>
        /// <param name="BillCode"></param>
        /// <param name="KtypeID_"></param>
        /// <param name="KtypeID2_"></param>
        /// <param name="PtypeID_"></param>
        /// <param name="SaveBeginDate"></param>
        /// <param name="SaveEnddate"></param>
        /// <param name="LoginID"></param>
        /// <returns></returns>

        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string LoginID, string StypeID_)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder Str = new System.Text.StringBuilder();
            string strWhere = "";
            // Each filter argument is dereferenced with Trim, so none of them may be null when
            // this method is called.
            if (BeginDate.Trim().Length != 0)
            {
                strWhere = strWhere + "  and  a.date >= '" + BeginDate + "' ";
            }
            if (EndDate.Trim().Length != 0)
            {
                strWhere = strWhere + "  and  a.date <= '" + EndDate + "' ";
            }
            if (SaveBeginDate.Trim().Length != 0)
            {
                strWhere += "  and  a.accounttime >= ''  ";
            }
            if (SaveEnddate.Trim().Length != 0)
            {
                strWhere += "  and  a.accounttime <= '' ";
            }
            if (EtypeID_.Trim().Length != 0)
            {
                strWhere = strWhere + "  and  a.EtypeId like '" + EtypeID_ + "%' ";
            }
            if (BillCode.Trim().Length != 0)
            {
                strWhere = strWhere + "  and  a.number like '%" + BillCode + "%' ";
            }
            if (KtypeID_.Trim().Length != 0)
            {
                strWhere = strWhere + "  and  a.KtypeId like '" + KtypeID_ + "%' ";
            }
            if (KtypeID2_.Trim().Length != 0)
            {
                strWhere = strWhere + "  and  a.KtypeId2 like '" + KtypeID2_ + "%' ";
            }
            if (KtypeID2_.Trim().Length != 0)
            {
                strWhere = strWhere + "  and  b.PtypeID_ like '" + KtypeID2_ + "%' ";
            }
            // The query runs in the stored procedure pr_belratorFZGetBillCourse_CS. This
            // dictionary supplies its arguments by name, mixing caller filters with fixed values.
            Dictionary<string, object> Parameters = new Dictionary<string, object>();
            // BillCenterType and vchtype are constants, so every call asks the procedure for the
            // same document kind whatever the caller passes.
            Parameters["BillCenterType"] = "3";
            Parameters["vchtype"] = "218";
            Parameters["begindate"] = BeginDate;
            Parameters["enddate"] = EndDate;
            // The store filter StypeID_ is sent as BranchId, and KtypeID_, State, PtypeID_,
            // EtypeID_ and BillCode go to their matching names.
            Parameters["BranchId"] = StypeID_;
            Parameters["Ktypeid"] = KtypeID_;
            Parameters["Btypeid"] = "";
            Parameters["BillState"] = State;
            Parameters["Ptypeid"] = PtypeID_;
            Parameters["Etypeid"] = EtypeID_;
            Parameters["InputNo"] = "";
            Parameters["Atypeid"] = "";
            Parameters["number"] = BillCode;
            Parameters["summary"] = "";
            Parameters["Comment"] = "";
            Parameters["CustField"] = "";
            Parameters["InputNo2"] = "";
            Parameters["InputNo3"] = "";
            Parameters["InputNo4"] = "";
            Parameters["InputNo5"] = "";
            Parameters["PHID"] = "0";
            Parameters["ExpandId"] = "-1";
            // The operator is fixed at 00000, while LoginID is passed separately as loginid.
            Parameters["CurrOperatorID"] = "00000";
            Parameters["AuditStatus"] = "100";
            Parameters["dlyndxcomment"] = "";
            Parameters["savebegindate"] = SaveBeginDate;
            // The save-date upper bound is pinned to a far-future date, so save dates are limited
            // only from below, by savebegindate.
            Parameters["saveenddate"] = "9999-12-12";
            Parameters["loginid"] = LoginID;
            Parameters["accounttime"] = "";
            return SQLDBManger.getDbHelper(DbName).sql_table_erpfzyaohuo("pr_belratorFZGetBillCourse_CS", dt,Parameters);
        }


        public override DataTable GetFZSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {

            //判断是否受权并且返回权限串
            GetUserPower(DbName, UserId);


            // Produces one row per bill number, date, customer, product, color and size, for the
            // listed voucher types with Redold 'F' and Draft '2'. Rows must fall within the date
            // range and ID prefixes. Quantity and amount sums are negated, so lines stored
            // negative show as positive. Price is summed SaleMoney over summed DlyData quantity,
            // or '0' when that quantity sums to zero, which avoids a division by zero. Both CASE
            // branches format to eight decimals as text. GetLimitSqlStr adds rights joins for
            // products, customers, stores and branches.
            string sql = "SELECT  a.number BillCode,p.unit1,bt.usercode busercode,bt.fullname bfullname,a.date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,\r\n                                            P.FullName as PTypeName,e.sizeid SizeID,e.name Size, d.colorid ColorID,d.name ColorName,'' Type,   \r\n                                            CASE WHEN CAST(SUM(-c.Qty)  as int)=SUM(-c.Qty) THEN CAST(CAST(SUM(-c.Qty) as decimal(18,8)) as varchar(20))    \r\n                                            ELSE CAST(CAST(SUM(-c.Qty)  as decimal(18,8)) as varchar(20)) END  as Qty,    \r\n                                            CASE WHEN SUM(-b.qty)=0  THEN '0' ELSE CASE WHEN CAST(SUM(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) \r\n                                            THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,8)) as varchar(20))  \r\n                                            ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,8)) as varchar(20)) end END as Price,  \r\n                                            CASE WHEN CAST(SUM(-c.SaleMoney) AS INT)=SUM(-c.SaleMoney)    \r\n                                            THEN CAST(CAST(SUM(-c.SaleMoney)  AS DECIMAL(18,8)) AS varchar(20))    \r\n                                            ELSE CAST(CAST(SUM(-c.SaleMoney)  AS DECIMAL(18,8)) AS varchar(20)) END as Total     \r\n                                       FROM Dlyndx A\r\n                                            INNER JOIN DlyData B ON A.vchcode=B.vchcode\r\n                                            INNER JOIN DlyDataDetail C ON B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder   \r\n                                            INNER JOIN Color D ON C.ColorID=D.ColorID\r\n                                            INNER JOIN Size E ON C.SizeID =E.SizeId\r\n                                            INNER JOIN PType p ON  B.PTypeID=P.TypeID  AND P.Deleted='0'\r\n                                            INNER JOIN BType BT ON  BT.TypeID=A.BTypeID  \r\n                                            " + GetLimitSqlStr(PNum, "PNum", "P.typeId", UserId)
                                           + GetLimitSqlStr(BNum, "BNum", "BT.typeId", UserId)
                                           + GetLimitSqlStr(KNum, "KNum", "A.KTypeID", UserId)
                                           + GetLimitSqlStr(SNum, "SNum", "a.BranchID", UserId)
                                           + "\r\n                                       WHERE  A.vchtype IN ('11','12','45','24','222','224','100') AND A.Redold='F' and A.Draft='2'    \r\n                                                AND A.Date>= '" + SqlText(BeginDate) + "' \r\n                                                AND A.Date<='" + SqlText(EndDate) + "'\r\n                                                AND P.TypeID LIKE '" + SqlText(PTypeID_) + "%'  \r\n                                                AND BT.TypeID Like '" + SqlText(BTypeID_) + "%'   \r\n                                                AND A.ETypeID like  '" + SqlText(ETypeID) + "%'    \r\n                                                " + StrConverToWhereLikes("a.BranchID", STypeID_) + StrConverToWhereLikes("A.KTypeID", KTypeID_) + "\r\n                                        GROUP BY  P.TypeID,P.UserCode,P.FullName,a.number ,e.sizeid,p.unit1,d.colorid,e.name,a.date,d.name,bt.usercode,bt.fullname  \r\n                                        ORDER BY  a.date desc,d.ColorID";
            // Rows come back newest date first and then by color ID.
            return SQLDBManger.getDbHelper(DbName).QueryTable(sql);
        }

        public override DataTable GetFZSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            //判断是否受权并且返回权限串
            GetUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            // Sums the six sale voucher types per product only. The bill, customer, color, size,
            // price and total columns are returned as empty strings, so the row shape matches
            // GetFZSaleDetailReport.
            DataTable dt = new DataTable();

            StringBuilder Str = new StringBuilder();
            string where = "";
            // ENum is reset to "1" after GetUserPower may have changed it through ref.
            ENum = "1";
            string temptable, temptable1, power1, power2;

            string from = string.Empty;

            // With PNum '1' products are not restricted. Otherwise Belrator_PRight is left-joined
            // on the product ID and the user test goes into the WHERE clause. That drops products
            // with no right row for this user, so the left join acts as a filter.
            if (PNum == "1") { temptable = "   "; power1 = " "; }
            else { temptable = " left join Belrator_PRight W  on W.RightID=P.typeId "; power1 = " and w.Etypeid='" + SqlText(UserId) + "'  "; }
            // BNum does the same for customers through Belrator_BRight and the wb.Etypeid test.
            if (BNum == "1") { temptable1 = "   "; power2 = ""; }
            else { temptable1 = "  left join  Belrator_BRight wb on BT.typeId=wb.RightID  "; power2 = " and wb.Etypeid='" + SqlText(UserId) + "'"; }

            Str.Append(" Select '' BillCode,'' unit1,'' busercode,'' bfullname,'' date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,'' SizeID,'' Size, '' ColorID,'' ColorName,    ");
            Str.Append("   '' Type,    ");
            // Whole quantities show two decimals and others are rounded to one: 5 gives 5.00 and
            // 5.25 gives 5.3.
            Str.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            Str.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty, '' Price ,'' Total     ");
            // This uses old-style comma joins. The rights joins attach to PType and BType, and
            // every other link is expressed in the WHERE clause that follows.
            Str.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E,PType p " + temptable + " ,BType BT  " + temptable1);
            // Six voucher types qualify here, and RedWord must be 'F' and Draft '2'.
            Str.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            Str.Append(" and  B.PTypeID=P.TypeID    AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    " + power1 + power2 + where);
            Str.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID   ");
            Str.Append(" and A.Date>= '" + SqlText(BeginDate) + "' and A.Date<='" + SqlText(EndDate) + "' ");
            Str.Append(" and P.TypeID LIKE '" + SqlText(PTypeID_) + "%'  and BT.TypeID  Like  '" + SqlText(BTypeID_) + "%'   ");
            Str.Append("  And A.KTypeID like '" + SqlText(KTypeID_) + "%' and A.ETypeID like  '" + SqlText(ETypeID) + "%'    ");
            Str.Append("   GROUP BY  P.TypeID,P.UserCode,P.FullName  ");
            Str.Append("  " + where);
            return SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), dt);
        }


        /// <summary>
        /// 获取公司往来统计表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="STypeID_"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="j"></param>
        /// <param name="UserId"></param>
        /// <param name="BNum"></param>
        /// <param name="isShowAPZero"></param>
        /// <param name="isShowARZero"></param>
        /// <returns></returns>
        public override DataTable GetBTypeAPTotalLinerReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId, string BNum, string isShowAPZero, string isShowARZero)
        {
            //判断是否受权并且返回权限串
            GetUserPower(DbName, UserId);

            string sql = "SELECT B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName, cast ( CASE WHEN Cast(BB.ARTotal as int)=BB.ARTotal THEN Cast(Cast(BB.ARTotal as decimal(18,2)) as varchar(20))   \r\n                                                ELSE Cast(Cast(IsNull(BB.ARTotal,'0') as decimal(18,2)) as varchar(20)) END as decimal(18,2)) as ARTotal , \r\n                                                Cast( CASE WHEN Cast(BB.APTotal as int)=BB.APTotal THEN Cast(Cast(BB.APTotal as decimal(18,2)) as varchar(20)) \r\n                                                ELSE Cast(Cast(IsNull(BB.APTotal,'0') as decimal(18,2)) as varchar(20)) END  as decimal(18,2)) as APTotal \r\n                                    FROM BType B\r\n                                                " + GetLimitSqlStr(BNum, "BNum", "B.TypeId", UserId) +
                         " \r\n                                                LEFT JOIN  ( \r\n                                                        SELECT  BtypeID,SUM(ArTotal+prepayment) AS ArTotal,SUM(ApTotal) AS ApTotal \r\n                                                        FROM BranchBtype Br \r\n                                                                " + GetLimitSqlStr(BNum, "BNum", "BR.BTypeID", UserId) + " \r\n                                                        GROUP BY BTypeID \r\n                                                )bb on BB.btypeid=B.TypeID    \r\n                                    WHERE B.Deleted='0'  AND B.SonNum=0 AND b.TypeID like '" + SqlText(BTypeID_ == "00000" ? "" : BTypeID_) + "%' \r\n                                    ORDER BY b.TypeID ";
            return SQLDBManger.getDbHelper(DbName).QueryTable(sql);
        }


        /// <summary>
        /// 商品销售明细
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="STypeID_"></param>
        /// <param name="KTypeID_"></param>
        /// <param name="PTypeID_"></param>
        /// <param name="ETypeID"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public override DataTable GetSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            //判断是否受权并且返回权限串
            GetUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            // Sums sales per customer, product, color and size over the same six voucher types as
            // GetFZSaleDetaillxReport. Rows are ordered by total quantity, largest first.
            DataTable dt = new DataTable();
            StringBuilder Str = new StringBuilder();

            string orderway = string.Empty;

            string from;
            string temptable;
            // With PNum '1' PType is read directly. Otherwise PType is reached through
            // Belrator_PRight rows for this user, and from adds a condition tying the row to the
            // right ID.
            if (PNum == "1") { temptable = " PType p "; from = " "; }
            else { temptable = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + SqlText(UserId) + "'"; from = "AND B.TypeID=w.rightid"; }
            string temptable1;
            string from1;
            // With BNum '1' BType is read directly. Otherwise BType comes through Belrator_BRight
            // for this user, and from1 requires the bill's customer to be one of those right IDs.
            if (BNum == "1") { temptable1 = "  ,BType BT"; from1 = ""; }
            else { temptable1 = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID and wb.Etypeid='" + SqlText(UserId) + "' "; from1 = " and A.BTypeID=wb.RightID "; }

            Str.Append(" Select '' BillDate,BT.TypeId AS BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName, P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,    ");
            Str.Append("   '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size,    ");
            Str.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            Str.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty,     ");
            // Price is summed SaleMoney over summed DlyData quantity, or '0' when the quantity
            // sums to zero. Whole results show two decimals and others one, the same rule as Qty
            // and Total.
            Str.Append(" case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,1)) as varchar(20)) end END as Price,  ");
            Str.Append(" CASE WHEN Cast(sum(-c.SaleMoney) as int)=sum(-c.SaleMoney)    ");
            Str.Append(" THEN Cast(Cast(sum(-c.SaleMoney)  as decimal(18,2)) as varchar(20))     ");
            Str.Append(" ELSE Cast(Cast(sum(-c.SaleMoney)  as decimal(18,1)) as varchar(20)) END as Total      ");
            Str.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E," + temptable + temptable1 + "  ");
            Str.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            Str.Append(" and  B.PTypeID=P.TypeID " + from + " AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            Str.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + from1 + "  ");
            Str.Append(" and A.Date>= '" + SqlText(BeginDate) + "' and A.Date<='" + SqlText(EndDate) + "' ");
            Str.Append(" and P.TypeID LIKE '" + SqlText(PTypeID_) + "%'  and BT.TypeID  Like  '" + SqlText(BTypeID_) + "%'   ");
            Str.Append("  And A.KTypeID like '" + SqlText(KTypeID_) + "%' and A.ETypeID like  '" + SqlText(ETypeID) + "%'    ");
            Str.Append(" GROUP BY  P.TypeID,P.UserCode,P.FullName, ");
            Str.Append(" P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name,  BT.TypeId,BT.UserCode,BT.FullName order by cast(SUM(-c.Qty) as DECIMAL(10,2)) desc ");
            dt = SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), dt);
            return dt;
        }

        public override string GetBeforeTotal(string type, string BTypeID_, string starttime, string STypeID_, string DbName)
        {

            // Asks the stored procedure FZGetCurrentTotal for one customer's balance up to
            // starttime. type "AR" selects one account code; any other value, including null,
            // selects the other.
            Dictionary<string, object> Parameters = new Dictionary<string, object>();
            Parameters["szSelect"] = "Btype";
            if (type == "AR")
                Parameters["szAtypeid"] = "0000100005";
            else
                Parameters["szAtypeid"] = "0000200001";

            Parameters["szPtypeid"] = "";
            Parameters["szBtypeid"] = BTypeID_;
            Parameters["szEtypeid"] = "";
            Parameters["szKtypeid"] = "";
            Parameters["Enddate"] = starttime;
            Parameters["dQty"] = "";
            Parameters["dTotal"] = "";
            // Branch and operator are fixed values.
            Parameters["BranchId"] = "00001";
            Parameters["OperatorId"] = "00000";
            Parameters["IsStop"] = 0;
            Parameters["includeYS"] = 0;
            Parameters["includeYF"] = 0;
            Parameters["ViewAllStock"] = 0;

            DataTable dt = new DataTable();
            // Copy takes a separate copy of the table the helper returns before its rows are read.
            dt = SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dt, Parameters).Copy();
            if (dt.Rows.Count > 0 && dt != null)
            {
                // The first cell of the first row is returned as text, so a DBNull cell gives an
                // empty string. An empty result gives "0".
                return dt.Rows[0][0].ToString();
            }
            else
            {
                return "0";
            }
        }


        /// <summary>
        /// 往来统计表
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="STypeID_"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="BTypeID_"></param>
        /// <param name="dtTotal"></param>
        /// <returns></returns>
        public override DataTable GetReceivableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {

            // Makes two procedure calls. FZGetCurrentTotal fills dtTotal, through the ref
            // argument, with the receivable balance up to starttime. FZMXZBGetAllList_CS then
            // lists the movements between starttime and endtime for the same customer, branch and
            // account.
            Dictionary<string, object> Parameters = new Dictionary<string, object>();
            Parameters["szSelect"] = "Btype";
            Parameters["szAtypeid"] = "0000100005";
            Parameters["szPtypeid"] = "";
            Parameters["szBtypeid"] = BTypeID_;
            Parameters["szEtypeid"] = "";
            Parameters["szKtypeid"] = "";
            Parameters["Enddate"] = starttime;
            Parameters["dQty"] = "";
            Parameters["dTotal"] = "";
            Parameters["BranchId"] = STypeID_;
            Parameters["OperatorId"] = "00000";
            Parameters["IsStop"] = 0;
            Parameters["includeYS"] = 0;
            Parameters["includeYF"] = 0;
            Parameters["ViewAllStock"] = 0;


            // The table passed in by ref serves only as the fill target; the caller gets back a
            // copy in its place.
            dtTotal = SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal, Parameters).Copy();

            DataTable dt = new DataTable();
            Dictionary<string, object> FZParameters = new Dictionary<string, object>();
            // Only BTypeID_, STypeID_ and the two dates come from the caller; every other argument
            // to the list procedure is a constant.
            FZParameters["cMode"] = "BK";
            FZParameters["szAtypeId"] = "0000100005";
            FZParameters["szPtypeId"] = "";
            FZParameters["szBtypeId"] = BTypeID_;
            FZParameters["szEtypeId"] = "";
            FZParameters["szKtypeId"] = "";
            FZParameters["szPeriod"] = "";
            FZParameters["szBeginData"] = starttime;
            FZParameters["szEndData"] = endtime;
            FZParameters["ifjs"] = "0";
            FZParameters["ifstop"] = "";
            FZParameters["ifdraft"] = "";
            FZParameters["ifpost"] = "";
            FZParameters["SaleTraitname"] = "";
            FZParameters["deptid"] = "";
            FZParameters["CustType"] = "";
            FZParameters["Branchid"] = STypeID_;
            FZParameters["OperatorId"] = "00000";
            FZParameters["IncludeYSYF"] = "1";
            FZParameters["attrib"] = "-1";
            FZParameters["attribTypeid"] = "-1";
            FZParameters["showDetail"] = "0";
            FZParameters["IncludeOAP"] = "";
            FZParameters["AtypeIDRecList"] = "";
            FZParameters["ViewAllStock"] = "7276192";
            dt = SQLDBManger.getDbHelper(DbName).sql_table_erpfz("FZMXZBGetAllList_CS", dt, FZParameters);
            // If the first cell of the result reads "B", an empty table is returned instead. An
            // empty result passes through unchanged.
            if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "B")
            {
                dt = new DataTable();
            }
            return dt; 
        }

        public override DataTable GetPayableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref DataTable dtTotal)
        {

            // Mirrors GetReceivableListfz with the payable account code, and also flips the sign
            // of the opening balance.
            Dictionary<string, object> Parameters = new Dictionary<string, object>();
            Parameters["szSelect"] = "Btype";
            Parameters["szAtypeid"] = "0000200001";
            Parameters["szPtypeid"] = "";
            Parameters["szBtypeid"] = BTypeID_;
            Parameters["szEtypeid"] = "";
            Parameters["szKtypeid"] = "";
            Parameters["Enddate"] = starttime;
            Parameters["dQty"] = "";
            Parameters["dTotal"] = "";
            Parameters["BranchId"] = STypeID_;
            Parameters["OperatorId"] = "00000";
            Parameters["IsStop"] = 0;
            Parameters["includeYS"] = 0;
            Parameters["includeYF"] = 0;
            Parameters["ViewAllStock"] = 0;

            dtTotal = SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal, Parameters).Copy();
            // The sign flip runs only when a non-null first cell exists: -1200 becomes 1200 and
            // 300 becomes -300. The result is written back through ToString.
            if (dtTotal != null && dtTotal.Rows.Count > 0 && dtTotal.Rows[0][0] != DBNull.Value)
            {
                decimal sumnum = -Convert.ToDecimal(dtTotal.Rows[0][0]);
                dtTotal.Rows[0][0] = sumnum.ToString();
            }


            Dictionary<string, object> FZParameters = new Dictionary<string, object>();
            FZParameters["cMode"] = "BK";
            FZParameters["szAtypeId"] = "0000200001";
            FZParameters["szPtypeId"] = "";
            FZParameters["szBtypeId"] = BTypeID_;
            FZParameters["szEtypeId"] = "";
            FZParameters["szKtypeId"] = "";
            FZParameters["szPeriod"] = "";
            FZParameters["szBeginData"] = starttime;
            FZParameters["szEndData"] = endtime;
            FZParameters["ifjs"] = "0";
            FZParameters["ifstop"] = "";
            FZParameters["ifdraft"] = "";
            FZParameters["ifpost"] = "";
            FZParameters["SaleTraitname"] = "";
            FZParameters["deptid"] = "";
            FZParameters["CustType"] = "";
            FZParameters["Branchid"] = STypeID_;
            FZParameters["OperatorId"] = "00000";
            FZParameters["IncludeYSYF"] = "1";
            FZParameters["attrib"] = "-1";
            FZParameters["attribTypeid"] = "-1";
            FZParameters["showDetail"] = "0";
            FZParameters["IncludeOAP"] = "";
            FZParameters["AtypeIDRecList"] = "";
            FZParameters["ViewAllStock"] = "7276192";
            DataTable dt = new DataTable();
            // The movement list and the "B" check work as in GetReceivableListfz.
            dt = SQLDBManger.getDbHelper(DbName).sql_table_erpfz("FZMXZBGetAllList_CS", dt, FZParameters);
            if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "B")
            {
                dt = new DataTable();
            }
            return dt;

        }


        /// <summary>
        /// 下载基础资料
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="typeid"></param>
        /// <param name="EditionName"></param>
        /// <returns></returns>
        public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName)
        {
            // Rebuilds the mobile basic data in stages: SQL Server work tables first, then, when
            // typeid is "2", one SQLite table per query through SQLiteFill.SQLiteDataFill. ss
            // starts false, so a checked step whose ExecuteSql result is negative returns false at
            // once and later stages are skipped. A SQLite fill that fails also returns false.
            bool ss = false;
            System.Text.StringBuilder Str = new System.Text.StringBuilder();
            // Belrator_PriceType is emptied and refilled from PriceType for the enabled types plus
            // VipPrice, LSSJ1 and ZDSJ. ZDSJ is renamed 88881 and LSSJ1 RetailPrice, the reverse
            // of the mapping UpdatePtypeFZ applies when writing prices. Type D sets isDiscount to
            // 1, and IDs starting YSZK get a blank SaleOrBuy.
            Str.Append(" Delete From Belrator_PriceType;");
            Str.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount )");
            Str.Append(" SELECT CASE WHEN PriceTypeID = 'ZDSJ' THEN '88881' " +
                                     " WHEN PriceTypeID = 'LSSJ1' THEN 'RetailPrice' " +
                                     " ELSE PriceTypeID END, \r\n" +
                                        "                                                            CASE WHEN PriceTypeID = 'LSSJ1' THEN 'DefaultSalePrice' ELSE '' END,\r\n" +
                                        "                                                            CASE WHEN PriceTypeID LIKE 'YSZK%' THEN '' ELSE 'Sale'  END AS SaleOrBuy, \r\n" +
                                        "                                                            PriceName AS FullName, DisplayName AS Comment,CASE WHEN type = 'D' THEN '1' ELSE '0' END\r\n" +
                                        "                                                         FROM PriceType\r\n" +
                                        "                                                         WHERE PriceTypeID IN ( \r\n" +
                                        "                                                                SELECT PriceType  FROM Belrator_PriceTypeEnabled \r\n" +
                                        "                                                                UNION ALL SELECT 'VipPrice'\r\n" +
                                        "                                                                UNION ALL SELECT 'LSSJ1' \r\n" +
                                        "                                                                UNION ALL SELECT 'ZDSJ' ) ");

            // A negative result from the refill ends the method with false before any later table
            // is touched.
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Str.ToString()) < 0)
            {
                return ss;
            }
            Str.Length = 0;
            // PriceTypeID copies the renamed code, and the RetailPrice row also gets its code as
            // PriceName. Both updates run after the refill, so they see the new rows.
            Str.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
            Str.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Str.ToString()) < 0)
            {
                return ss;
            }
            Str.Length = 0;
            // FullName is refreshed from PriceType.DisplayName only where PriceTypeID still equals
            // a PriceType ID. The renamed 88881 and RetailPrice rows therefore keep PriceName as
            // their FullName.
            Str.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Str.ToString()) < 0)
            {
                return ss;
            }

            Str = new System.Text.StringBuilder();
            // The price-limit list for login 00000 is replaced by every price type in PriceTypeID
            // order. The result of this step does not stop the method.
            Str.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
            Str.Append("  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
            Str.Append("    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
            SQLDBManger.getDbHelper(DbName).ExecuteSql(Str.ToString());

            Str.Length = 0;
            // Customers and employees are only added, never updated; each insert skips IDs already
            // present. Root 00000 and deleted customers are left out. Employees are limited to
            // leaf rows plus the 00000 root.
            Str.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
            Str.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");
            Str.Append("  Insert Into Belrator_Employee(TypeID_,ParID,leveal,sonnum,Soncount,UserCode,FullName,NamePy) ");
            Str.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From Employee a  where not exists(select b.TypeID_ from Belrator_Employee b where b.TypeID_=a.TypeID) and a.deleted='0'  and( a.sonnum='0' or a.typeid='00000');  ");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Str.ToString()) < 0)
            {
                return ss;
            }
            Str.Length = 0;
            // Products are added the same way for IDs not yet copied, skipping 00000, stopped and
            // deleted products. Bar codes are trimmed, and UseLifeDay and PerMitNo get fixed
            // values.
            Str.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
            Str.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Str.ToString()) < 0)
            {
                return ss;
            }
            Str = new System.Text.StringBuilder();
            // Each distinct trimmed Unit1 name not yet in Belrator_Units gets a row. Its ID is the
            // first five characters of a new GUID, and xiwamaxtime is this process's local time as
            // text.
            Str.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            Str.Append(" Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            Str.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
            Str.Append(" (Select Distinct FullName From Belrator_Units)");
            Str.Append(" Group By LTrim(RTrim(Unit1));");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Str.ToString()) < 0)
            {
                return ss;
            }
            Str.Length = 0;
            // Unit2 names go through the same step afterwards. A name used as both Unit1 and Unit2
            // is inserted once, because the Unit1 pass has already added it.
            Str.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            Str.Append(" Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            Str.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
            Str.Append(" (Select Distinct FullName From Belrator_Units)");
            Str.Append(" Group By LTrim(RTrim(Unit2));");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Str.ToString()) < 0)
            {
                return ss;
            }
            Str.Length = 0;
            // Rows left with an empty xiwamaxtime are stamped with the current time; the result of
            // this update does not stop the method.
            Str.Append(" update Belrator_Units set  xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where xiwamaxtime=''  ");
            SQLDBManger.getDbHelper(DbName).ExecuteSql(Str.ToString());

            // Only typeid "2" copies into SQLite; any other value returns true once the SQL Server
            // steps have succeeded.
            if (typeid == "2")
            {
                string strsql = "";
              
                // Copies accounts under the listed prefixes plus two single accounts. Parents
                // 00001 and 00002 are rewritten to 00000 so those subtrees become roots. The two
                // single accounts get Type 2 and 1, and all others 0.
                strsql = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber,CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888'  or TypeID like '0000100888') and Deleted='0'";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "AType", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }

                // Accounts whose parent ID starts with 0000400003 go to the FeiYong table, and
                // that direct parent is rewritten to 00000.
                strsql = " Select TypeID as ATypeID,BranchID as STypeID_,TypeID as TypeID_,case when  ParID='0000400003'   then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber  From AType  Where (ParID like '0000400003%') and Deleted='0'  ORDER BY TypeID;";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "FeiYong", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                // Each product carries six user-defined attribute IDs, one scalar subquery per
                // SysID slot 1 to 6 of Belrator_PTypeUserDefined. Each subquery must yield at most
                // one row for its slot. The bar-code plan text is left-joined from BarCodePlan by
                // FormatID.
                strsql = " Select TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)) as BarCode,FullName,Standard,\r\n                                            Type,Area,NamePy,Unit1,'0' as UseLifeDay,'' as PerMitNo,ColorIdList,SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3,\r\n                                            RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,ptype.Comment,Porder RowIndex, IssueDate, updatetag IxveRixMaxNumber,'' Vendor,'' HaveStandard\r\n                                            ,'' NoStandard,SizeGroupid,ColorGroupid,ptype.btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan ,\r\n                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=1) AS UserDefined1,\r\n                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=2) AS UserDefined2,\r\n                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=3) AS UserDefined3,\r\n                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=4) AS UserDefined4,\r\n                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=5) AS UserDefined5,\r\n                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=6) AS UserDefined6 \r\n                                      From PType LEFT JOIN BarCodePlan ON  PType.FormatID=BarCodePlan.PlanId   where TypeID<>'00000' and stop='0' and deleted='0'";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "PType", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                // SIZE, sizegroup, SizeGroupRelation and Color are copied whole; the first two and
                // Color add a tag column of '0'.
                strsql = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,UpdateTag IxveRixMaxNumber ,'0' tag  From SIZE";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "SIZE", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                strsql = " select sizegroupid,name,remark,  updatetag IxveRixMaxNumber,'0' tag  from sizegroup";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "sizegroup", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                strsql = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "SizeGroupRelation", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                strsql = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag IxveRixMaxNumber,'0' tag From Color";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Color", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                // The bar-code source depends on the BraCodeType setting in Belrator_Sysdata. The
                // first literal selects PtypeBar rows, and the second selects MultiBarList rows
                // with SysRow one higher. Any other value, or a missing setting, sends both
                // through UNION ALL. Every branch keeps only UnitNum '1'.
                DataTable dt = SQLDBManger.getDbHelper(DbName).Query("SELECT  TypeValues FROM  Belrator_Sysdata WHERE TypeName='BraCodeType'").Tables[0];
                if (dt != null && dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "系统码")
                {
                    strsql = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1'";
                }
                else if (dt != null && dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "厂家码")
                {
                    strsql = " select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                }
                else
                {
                    strsql = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                }
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "PTypeBarCode", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                // Copies customers under prefixes 00001, 00002 and 00006 with price and discount
                // types from BtypeDistribute; LSSJ1 is shown as RetailPrice. ZT is '2' for 00001,
                // '1' for 00002 and '3' otherwise. The GROUP BY includes the price and discount
                // type, so a customer with several differing BtypeDistribute rows still yields
                // several rows.
                strsql = " Select B.BranchID as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,0 ROWINDEX,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,'' Address ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE '3' END AS ZT ,0 ROWINDEX ,Address,b.updatetag IxveRixMaxNumber,'' ETypeID   ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId   "
                         + " where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%'  OR TypeId LIKE '00006%' )  and deleted='0' and stop='0'    "
                         + " group by TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,tel1,Person,tel2,PostCode,taxno,Account    ,Bank,faxno,Email,NamePy ,bb.PriceTypeid,Comment,ARTotal,APTotal,typeid ,UpdateTag, bb.DiscountTypeId,b.ARWarnUp, B.BranchID ";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "BType", connectstr, EditionName);

                if (!ss)
                {
                    return false;
                }
                // Employee 00000 is flagged IsEmployee '0' and every other employee '1'; deleted
                // and stopped employees are skipped.
                strsql = " Select BranchId as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Employee where deleted='0' and stop='0'   ";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Employee", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                // Stores skip the IDs 00000 and 99999, and departments below skip 00000.
                strsql = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Stock", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                strsql = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Department where deleted='0' and TypeID!='00000' ";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Department", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                // Stock quantities come from GoodsStocks joined to Goodsstockdetail by OrderID,
                // with batch and date fields left blank.
                strsql = " Select KTypeID as KTypeID_,PTypeID as PTypeID_,B.ColorID,B.SizeID, '' as GoodsNumber,'' as ProduceDate, '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,'0' as IsPrivateAdd,B.Qty,Price,B.Total  From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "GoodsStocks", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                // Unit prices use the same procedure as GetPTypeUnitCYList, with threshold 0
                // instead of a caller value.
                strsql = "EXEC PR_Belrator_UpdateUnitsPrice @SysType=1,@IxveRixMaxNum=0";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "PTypeUnit", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                // Every branch except 00000 becomes an SType row. The left join takes the branch's
                // retail price and discount type from BtypeDistribute rows of Type 0, mapping ZDSJ
                // to 88881 and LSSJ1 to RetailPrice like the price-type table. Both are blank when
                // no such row exists.
                strsql = "Select BranchType as BranchType,Branch.BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address, \r\n                                     '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag IxveRixMaxNumber ,\r\n                                        ISNULL(CASE WHEN PriceTypeID ='ZDSJ' THEN '88881' WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice'  ELSE PriceTypeID  END,'') RetailPriceType,\r\n                                        ISNULL(DiscountTypeId,'') RetailDiscountType\r\n                        From Branch  \r\n                                           LEFT JOIN BtypeDistribute ON Branch.BranchID=BtypeDistribute.BranchId AND BtypeDistribute.Type=0\r\n                            where Branch.BranchID!='00000' and Deleted='0';";

                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "SType", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                // VIP card types are copied only when IsStop is '1' and at least one VipCardbound
                // row refers to them.
                strsql = "SELECT OrderID AS VipTypeID,Name AS VipCardName,  '' AS DisType, '' DisName,''AS PriceType,''AS PriceName,'' as VipCardJF,Comment  From VipCardTypes where IsStop='1' AND OrderID IN (SELECT  CardTypeId FROM VipCardbound)";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Belrator_VipCardType", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }
                // Copies non-deleted cards with their dates as style-120 text (yyyy-mm-dd
                // hh:mi:ss). A NULL sex becomes an empty string.
                strsql = "SELECT VS.CardID AS VipCardID,VS.CardNo AS VipCardNO,VS.HolderName AS VipPerson,VS.HolderPY AS NamePy,  vs.BtypeID AS BTypeID,VS.CardTypeID AS VipTypeID,ISNULL(vs.Sex,'') AS SexType,  Convert(Varchar(100),VS.Birthday,120)AS VipBirthday,VS.HolderTel AS VipTel,VS.HolderAdd AS VipAddress,  '' AS PostCode,VS.HolderID AS VipIDCard,'' AS Distribute,  Convert(Varchar(100),VS.makedate,120)AS CreateDate,Convert(Varchar(100),VS.validdate,120)AS EndDate, ''as VipCardName,'' as VipCardName,  VS.Comment,0 xiwamaxnumber FROM VipCardTypes VT,VipCards VS  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0';";
                ss = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), strsql, "Belrator_VipCardInfo", connectstr, EditionName);
                if (!ss)
                {
                    return false;
                }           
            }
            // Reached after every SQLite fill succeeded, or directly when typeid was not "2".
            return true;
        }



        /// <summary>
        /// 获取供应商统计数据
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="SortID"></param>
        /// <param name="STypeID_"></param>
        /// <param name="ATypeID_"></param>
        /// <param name="ANum"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public override DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID)
        {
            //判断是否受权并且返回权限串
            GetUserPower(DbName, UserID);

            // SortID "3" orders by Total descending and "4" ascending; any other value leaves the
            // order to the server.
            string where = "";
            switch (SortID)
            {
                case "3": where = " ORDER BY Total DESC"; break;
                case "4": where = " ORDER BY Total ASC"; break;
            }

            // Totals leaf accounts under the two prefixes whose BranchID starts with 0000100001.
            // For each it sums ttl00 plus total, and a missing sum becomes 0. GetLimitSqlStr can
            // add a rights join on the account ID, and StrConverToWhereLikes a branch filter.
            string sql = @"SELECT A.TypeID AS ATypeID_,A.ParID,A.Sonnum as Sonnum,A.FullName as ATypeName,
                                        CAST(ISNULL(sum(A.ttl00+a.total),0) AS decimal(18,8)) Total 
                                    FROM Atype A  
                                                " + GetLimitSqlStr(ANum, "ANum", "A.TypeID", UserID) + @"  
                                    WHERE a.sonnum='0' and (a.typeid like '0000100003%' or a.typeid like '0000100004%' ) AND  BranchID LIKE '0000100001%'
                                                  " + StrConverToWhereLikes("A.BranchId", STypeID_) + @"
                                    GROUP BY A.TypeID,A.ParID,A.Sonnum,A.FullName " + where;
            return SQLDBManger.getDbHelper(DbName).QueryTable(sql);
        }


        public override DataTable GetATypeTotalDetailList(string DbName, string BeginDate, string EndDate, string STypeID_, string ATypeID_, string UserID, ref DataTable dtTotal)
        {
            //判断是否受权并且返回权限串
            GetUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            // Runs two queries. The first puts the opening total before BeginDate into dtTotal.
            // The second returns each DlyA line inside the date range with its document, customer,
            // employee and account.
            StringBuilder TotalSql = new StringBuilder();
            string tablestr = "";
            string from1 = "";
            if (UserID == "00000")
            {
                tablestr = " DlyA    ";
            }
            // With ANum '1' DlyA is read directly. Otherwise Belrator_ARight, grouped so that one
            // right cannot multiply a line, is left-joined, and from1 keeps only rows for this
            // user. This assignment runs for every user, so it replaces the value set just above
            // for user 00000.
            if (ANum == "1") { tablestr = " DlyA    "; }
            else { tablestr = " DlyA   left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on DlyA.atypeid=wa.RightID   "; from1 = "  and wa.Etypeid='" + SqlText(UserID) + "'  "; }

            TotalSql.Append(" SELECT ISNULL(SUM(total), 0) total  ");
            TotalSql.Append(" FROM   " + tablestr);
            // Only lines in branches that FN_GetPowerRangeBCList returns for this user and branch
            // 00001 count toward the opening total.
            TotalSql.Append(" WHERE   EXISTS ( SELECT 1 ");
            TotalSql.Append("  FROM   FN_GetPowerRangeBCList('" + SqlText(UserID) + "', '00001') ");
            TotalSql.Append("  WHERE  BranchID = dlya.branchid ) ");
            TotalSql.Append("  AND [date] < '" + SqlText(BeginDate) + "' " + from1);
            // The prefix test compares the first LEN(ATypeID_) characters. An empty ATypeID_ gives
            // LEN 0 and matches every account, while 00001 matches both 00001 and 0000100003.
            TotalSql.Append("  AND LEFT(atypeid,  LEN('" + SqlText(ATypeID_) + "')) = '" + SqlText(ATypeID_) + "' ");
            // sql_table fills the caller's dtTotal in place. An aggregate without GROUP BY yields
            // exactly one row, holding 0 when nothing matched.
            SQLDBManger.getDbHelper(DbName).sql_table(TotalSql.ToString(), dtTotal);
            string where1 = "";
            // A comma list in STypeID_ becomes an IN list, so "00001,00002" gives in
            // ('00001','00002'). With no list, a user whose SNum is not "1" is limited to branches
            // in Belrator_SRight.
            if (!string.IsNullOrEmpty(STypeID_)) { where1 = "  and a.BranchID in ('" + STypeID_.Replace("'", "''").Replace(",", "','") + "') "; }
            else
            {
                if (SNum != "1")
                { where1 = "  and  a.BranchID in (SELECT RightID FROM  Belrator_SRight WHERE Etypeid='" + SqlText(UserID) + "')  "; }
            }
            TotalSql = new StringBuilder();
            // Increase shows positive totals and Reduce the absolute value of negative ones: a
            // line of -35.5 gives Increase 0.00 and Reduce 35.50.
            TotalSql.Append(" SELECT dn.BtypeId BtypeID,btype.FullName BfullName, dn.EtypeId EtypeID,Employee.FullName EfullName,   a.TypeID AtypeID, dn.Date,  a.[fullname] AfullName,  da.[vchcode],  da.[vchtype] BillTypeID,VchType.Name BillTypeName, ISNULL(da.[total], 0) AS Total,cast(  CASE WHEN da.total > 0 THEN ISNULL(da.total, 0)  ");
            TotalSql.Append("   ELSE 0   END as decimal(18,2)) AS Increase, cast ( CASE WHEN da.total < 0 THEN ABS(ISNULL(da.total, 0))  ELSE 0 END  as decimal(18,2)) AS Reduce,  da.[date], ISNULL(dn.[number], '') AS number,  ");
            TotalSql.Append("  ISNULL(dn.[summary], '') AS comment,  dn.redold,   da.redword   ");
            // Accounts, DlyA lines and DlyNdx headers are each pre-filtered in derived tables.
            // Lines are linked to headers by vchcode and to accounts by both account ID and
            // branch.
            TotalSql.Append("  FROM    ( SELECT    *   FROM      atype    WHERE     [deleted] <> 1   ) a,   ( SELECT * FROM          " + tablestr);
            TotalSql.Append("  WHERE      Date<= '" + SqlText(EndDate) + "'   AND Date >= '" + SqlText(BeginDate) + "'  " + from1 + ") da LEFT JOIN dbo.VchType ON da.VchType=VchType.VchType,");
            TotalSql.Append(" ( SELECT * FROM      DlyNdx    WHERE     Date <= '" + SqlText(EndDate) + "'   AND Date >= '" + SqlText(BeginDate) + "' ) dn ");
            TotalSql.Append(" LEFT JOIN dbo.Employee ON Employee.TypeID=dn.EtypeId  LEFT JOIN dbo.Btype ON btype.TypeId=dn.BtypeId  ");
            // With no % in the pattern, this LIKE works as an equality test on the account-ID
            // prefix.
            TotalSql.Append(" WHERE   LEFT(da.[atypeId], LEN('" + SqlText(ATypeID_) + "')) LIKE '" + SqlText(ATypeID_) + "'   ");
            TotalSql.Append(" AND da.[vchcode] = dn.[vchcode]    AND a.[typeid] = da.[atypeid]   AND a.BranchID = da.BranchId  ");
            TotalSql.Append(where1);
            DataTable ds = new DataTable();
            return SQLDBManger.getDbHelper(DbName).sql_table(TotalSql.ToString(), ds);

        }

        public override string InsertVipCard(string DbName, Model.InsertVip back)
        {
            // Creates a VIP card through FN_FZSetVipCard and returns the ID it reports. The result
            // is a positive ID on success, a fixed message when the procedure returns -9, or "-1"
            // when the call fails or returns nothing numeric.
            try
            {
                //方正的方法
                Dictionary<string, object> Parameters = new Dictionary<string, object>();//返回参数              
                Dictionary<string, object> Parameters1 = new Dictionary<string, object>();//返回参数              
                DataTable jiek = new DataTable();                                 //返回参数              

                Parameters["CardId"] = "0";
                Parameters["HolderName"] = back.Person;
                Parameters["HolderTel"] = back.Mobile;
                Parameters["Birthday"] = back.Birthday;
                Parameters["HolderID"] = back.IDCard;
                // The issue date defaults to today, and validDate to 2099-01-01, when the request
                // leaves them empty.
                Parameters["HandOutDate"] = string.IsNullOrEmpty(back.BeginDate) ? DateTime.Now.ToString("yyyy-MM-dd") : back.BeginDate;
                Parameters["Email"] = back.Email;
                Parameters["sex"] = back.SexType;
                Parameters["HolderAdd"] = back.Address;
                Parameters["Holderwork"] = back.Company;
                Parameters["Comment"] = back.Comment; ;
                Parameters["AllConsume"] = "0";
                Parameters["AllIntegral"] = "0";
                Parameters["LJXFJFJE"] = "0";
                Parameters["isover"] = "0";
                // The password passes through SysPassWord with mode 1 before it is sent.
                Parameters["PassWord"] = SysPassWord(back.PWD, 1); ;
                Parameters["Custom1"] = "";
                Parameters["Custom2"] = "";
                Parameters["Custom3"] = "";
                Parameters["Custom4"] = "";
                Parameters["Custom5"] = "";
                Parameters["BranchID"] = back.STypeID;
                Parameters["CardNo"] = back.CardNO;
                Parameters["Typeid"] = back.CardTypeID;
                Parameters["makeDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                Parameters["State"] = "1";
                Parameters["validDate"] = string.IsNullOrEmpty(back.EndDate) ? "2099-01-01" : back.EndDate;
                Parameters["HolderPY"] = GetChineseSpell.Convert(back.Person);
                Parameters["UndoIntegral"] = "0";
                Parameters["BirthType"] = "0";
                Parameters["etypeid"] = "";
                Parameters["momname"] = "";
                Parameters["expectbornday"] = "";
                Parameters["babyname"] = "";
                Parameters["babybirthday"] = "";
                Parameters["babyBirthType"] = "2";
                Parameters["babysex"] = back.SexType;
                Parameters["paperdiaper"] = "";
                Parameters["Milkpowder1"] = "";
                Parameters["Milkpowder2"] = "";
                Parameters["Milkpowder3"] = "";
                Parameters["Milkpowder4"] = "";
                Parameters["RecommendVipID"] = "0";
                Parameters["operatorid"] = "";
                Parameters["opbranchid"] = "";
                Parameters["opsiteid"] = "0";
                Parameters["AllowdibsMoney"] = "0";

                Parameters["jfold"] = "0";
                Parameters["jfnew"] = "0";
                try
                {
                    // A failing procedure call is swallowed here and leaves jiek empty.
                    jiek = SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", jiek, Parameters).Copy();
                }
                catch
                {
                }
                string VipId = "";
                if (jiek.Rows.Count > 0)
                {
                    // The first cell, trimmed, is the card ID. A picture is stored only for a
                    // positive ID and a non-empty Graph.
                    VipId = jiek.Rows[0][0].ToString().Trim();
                    if (int.Parse(VipId) > 0 && !string.IsNullOrEmpty(back.Graph))
                    {
                        // Graph is Base64 text. The MemoryStream and BinaryReader read the decoded
                        // bytes back in full, and those bytes are inserted into VIPGraph as @image
                        // through Writre.
                        byte[] bb = Convert.FromBase64String(back.Graph);
                        MemoryStream iStream = new MemoryStream(bb);
                        BinaryReader s = new BinaryReader(iStream);
                        bb = s.ReadBytes(Convert.ToInt32(iStream.Length));
                        string sql2 = "  insert into VIPGraph(CardID,Graph) values('" + VipId + "',@image ) ";
                        SQLDBManger.getDbHelper(DbName).Writre(sql2, bb);
                    }

                }

                // When no row came back, VipId is empty and int.Parse throws, which the outer
                // catch turns into "-1"; a non-numeric ID ends the same way.
                if (int.Parse(VipId) == -9)
                {
                    return "卡号已存在！";

                }

                jiek.Dispose();
                return VipId;
            }
            catch
            {


            }
            return "-1";

        }

        /// <summary>
        /// 方正修改商品资料
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="UPback"></param>
        /// <returns></returns>
        public override string UpdatePtypeFZ(string DbName, Model.JsonClass.UpdatePFZ UPback)
        {
            // Edits one product, PTypeID_, in stages: duplicate checks, single-field updates, a
            // new update tag and a full row update. Bar codes, colors, sizes, prices and the
            // picture then follow for the product found again by its code and name. Only the
            // duplicate checks, a negative full-update result or an exception outside the inner
            // try blocks end early. Each later stage sits in its own try, so the method still
            // returns "SUC" when those stages fail.
            DbHelperSQL dhelper = SQLDBManger.getDbHelper(DbName);
            Dictionary<string, object> FZParameters = new Dictionary<string, object>();//方正的方法            
            DataTable jiek = new DataTable();
            // A fixed marker is put in front of the incoming comment before anything is written.
            UPback.Comment = "【果易修改】" + UPback.Comment;
            Dictionary<string, object> Parameters = new Dictionary<string, object>();

            try
            {
                //ptype中`UserCode`-- 商品编码,`FullName`-- 品名,namepy,`BarCode`-- 条码,`Standard`-- 规格,`Type`-- 型号
                string sql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + SqlText(UPback.UserCode) + "' and TypeID!='" + SqlText(UPback.PTypeID_) + "'  AND  Deleted=0 ";
                // A product code already used by another non-deleted product stops the edit with a
                // message before any update runs.
                DataTable dt = dhelper.Query(sql).Tables[0];
                if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }

                string issuedate = "";
                // The current IssueDate is read so the full update can write the same value back.
                // A missing product leaves it empty.
                sql = " SELECT * FROM ptype WHERE TypeID='" + SqlText(UPback.PTypeID_) + "' ";
                dt = dhelper.Query(sql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    issuedate = dt.Rows[0]["IssueDate"].ToString();
                    dt.Rows[0]["StopDate"].ToString();
                }

                // The bar code is checked against every other product, deleted or not, but only
                // when the new bar code is not blank.
                sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(UPback.Barcode) + "' and TypeID!='" + SqlText(UPback.PTypeID_) + "'  ";
                dt = dhelper.Query(sql).Tables[0];
                if (SqlText(UPback.Barcode) != "" && int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }

                // UserCode, FullName and BarCode are each written on their own when non-empty. A
                // null field throws here, and the outer catch returns "FAI".
                if (UPback.UserCode.ToString() != "")
                {
                    sql = " UPDATE ptype SET UserCode=@UserCode   WHERE TypeID=@TypeID ";
                    dhelper.ExecuteSql(sql, new SqlParameter[] { new SqlParameter("@UserCode", UPback.UserCode.ToString()), new SqlParameter("@TypeID", UPback.PTypeID_ ?? "") });
                }
                if (UPback.FullName.ToString() != "")
                {
                    sql = " UPDATE ptype SET FullName=@FullName   WHERE TypeID=@TypeID ";
                    dhelper.ExecuteSql(sql, new SqlParameter[] { new SqlParameter("@FullName", UPback.FullName.ToString()), new SqlParameter("@TypeID", UPback.PTypeID_ ?? "") });
                }
                if (UPback.Barcode.ToString() != "")
                {
                    sql = " UPDATE ptype SET BarCode=@BarCode   WHERE TypeID=@TypeID ";
                    dhelper.ExecuteSql(sql, new SqlParameter[] { new SqlParameter("@BarCode", UPback.Barcode.ToString()), new SqlParameter("@TypeID", UPback.PTypeID_ ?? "") });
                }


                try
                {
                    // XW_GetUpdateTag supplies a fresh tag for the Ptype base type, and the tag is
                    // written to the product row. A failure here is ignored and the old tag stays.
                    Parameters = new Dictionary<string, object>();
                    Parameters["BaseType"] = "Ptype";
                    Parameters["UpdateTag"] = "";
                    DataTable jiek1 = new DataTable();
                    jiek1 = dhelper.sql_table_updatebtype("XW_GetUpdateTag", jiek1, Parameters).Copy();
                    sql = "   UPDATE ptype SET UpdateTag=@UpdateTag WHERE TypeId=@TypeID;  ";
                    dhelper.ExecuteSql(sql, new SqlParameter[] { new SqlParameter("@UpdateTag", jiek1.Rows[0][0].ToString()), new SqlParameter("@TypeID", UPback.PTypeID_ ?? "") });
                }
                catch
                {
                }

                string formatid = "";
                // FormatID is the plan whose PlanDetail equals BarPlan. No match, or a blank
                // PlanId, falls back to "1".
                DataTable formatidtable = dhelper.Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlText(UPback.BarPlan) + "'").Tables[0];
                if (formatidtable.Rows.Count > 0)
                {
                    if (formatidtable.Rows[0][0].ToString() != "")
                    {
                        formatid = formatidtable.Rows[0][0].ToString();
                    }
                    else
                    {
                        formatid = "1";
                    }
                }
                else
                {
                    formatid = "1";
                }
                if (UPback.ColorIdList.Length == 0)
                {
                    if (UPback.SizeIdList.Length == 0)
                    {

                    }
                }
                else
                {
                    int lk = UPback.SizeIdList.Length;
                }
                string csmx = "0";
                // Blank color or size lists become "1", and cspz is derived from them: both "1"
                // gives 3, only colors "1" gives 2, only sizes "1" gives 1, neither gives 0. For
                // example, colors "3,5" with blank sizes gives 1.
                if (UPback.ColorIdList.ToString().Trim() == "") { UPback.ColorIdList = "1"; }
                if (UPback.SizeIdList.ToString().Trim() == "") { UPback.SizeIdList = "1"; }
                if (UPback.ColorIdList == "1")
                {
                    if (UPback.SizeIdList == "1") { csmx = "3"; }
                    else { csmx = "2"; }
                }
                else
                {
                    if (UPback.SizeIdList == "1") { csmx = "1"; }
                }

                try
                {
                    // Writes every editable column in one parameterised statement; Name receives
                    // the pinyin text as well as namepy. IssueDate gets the value read earlier. A
                    // negative result returns "FAI", but an exception here is ignored.
                    string kdsql = "update ptype set btypeid1=@BTypeID,FullName=@FullName, FORMATID=@FormatID, Name=@NamePy,UserCode=@UserCode,Standard=@Standard,Type=@Type,Area=@Area,Comment=@Comment, namepy=@NamePy, Barcode=@Barcode, sizegroupid=@Sizegroupid, ColorIdList=@ColorIdList, SizeIdList=@SizeIdList, IssueDate=@IssueDate where TypeID=@TypeID";
                    if (dhelper.ExecuteSql(kdsql, new SqlParameter[] {
                        new SqlParameter("@BTypeID", UPback.BTypeID_.ToString()),
                        new SqlParameter("@FullName", UPback.FullName.ToString()),
                        new SqlParameter("@FormatID", formatid),
                        new SqlParameter("@NamePy", UPback.NamePy.ToString()),
                        new SqlParameter("@UserCode", UPback.UserCode.ToString()),
                        new SqlParameter("@Standard", UPback.Standard.ToString()),
                        new SqlParameter("@Type", UPback.Type.ToString()),
                        new SqlParameter("@Area", UPback.Area.ToString()),
                        new SqlParameter("@Comment", UPback.Comment.ToString()),
                        new SqlParameter("@Barcode", UPback.Barcode.ToString()),
                        new SqlParameter("@Sizegroupid", UPback.Sizegroupid.ToString()),
                        new SqlParameter("@ColorIdList", UPback.ColorIdList.ToString()),
                        new SqlParameter("@SizeIdList", UPback.SizeIdList.ToString()),
                        new SqlParameter("@IssueDate", issuedate),
                        new SqlParameter("@TypeID", UPback.PTypeID_ ?? "") }) < 0)
                    {
                        return "FAI";
                    }
                }
                catch { }
                //更新货号
                string getsr = "select typeid from ptype where usercode='" + SqlText(UPback.UserCode) + "' and fullname='" + SqlText(UPback.FullName) + "' ";
                // The later stages run only when exactly one product matches the new code and
                // name. They write against that found ID as the new product ID, while deletes use
                // PTypeID_.
                DataTable isupdateh = dhelper.Query(getsr).Tables[0];
                if (isupdateh.Rows.Count == 1)
                {
                    // Bar codes are regenerated only when no other product has a BarCode equal to
                    // the found ID. In that case the existing ptypebar rows are deleted and
                    // GeneratePtypeBar builds new ones from the plan, cspz and the color and size
                    // lists.
                    sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(isupdateh.Rows[0][0].ToString()) + "' and TypeID!='" + SqlText(UPback.PTypeID_) + "'  ";
                    dt = dhelper.Query(sql).Tables[0];
                    if (int.Parse(dt.Rows[0][0].ToString()) <= 0)
                    {
                        try
                        {


                            string deleteptypebar = " DELETE ptypebar  WHERE Ptypeid = @PtypeId";
                            dhelper.ExecuteSql(deleteptypebar, new SqlParameter[] { new SqlParameter("@PtypeId", UPback.PTypeID_ ?? "") });
                            Parameters = new Dictionary<string, object>();
                            Parameters["Formatid"] = formatid;
                            Parameters["PtypeID"] = isupdateh.Rows[0][0].ToString();
                            Parameters["cspz"] = csmx;
                            Parameters["Barcode"] = UPback.Barcode.ToString();
                            Parameters["ColorIdList"] = UPback.ColorIdList.ToString() == "" ? "1" : UPback.ColorIdList.ToString();
                            Parameters["SizeIdList"] = UPback.SizeIdList.ToString() == "" ? "1" : UPback.SizeIdList.ToString();
                            Parameters["AttributeId1"] = "0";
                            Parameters["AttributeId2"] = "0";
                            Parameters["AttributeId3"] = "0";
                            Parameters["AttributeId4"] = "0";
                            Parameters["AttributeId5"] = "0";
                            Parameters["AttributeId6"] = "0";
                            Parameters["AttributeId7"] = "0";
                            Parameters["AttributeId8"] = "0";
                            Parameters["Btypeid"] = "";
                            Parameters["mode"] = "";
                            Parameters["Standard"] = "";
                            Parameters["type"] = "";
                            dhelper.sql_table_runfz("GeneratePtypeBar", Parameters);
                        }
                        catch { }
                    }

                    try
                    {
                        //先删除掉
                        if (UPback.ColorIdList.Trim().Length > 0)
                        {
                            // Each color ID, from a comma list or a single value, first has its
                            // row for PTypeID_ deleted and is then inserted for the found ID. When
                            // the two IDs are the same, the pair is replaced rather than
                            // duplicated.
                            if (UPback.ColorIdList.Contains(","))
                            {
                                string[] ary = UPback.ColorIdList.Split(',');
                                for (int i = 0; i < ary.Length; i++)
                                {
                                    dhelper.ExecuteSql("delete from PtypeColor where PtypeId=@PtypeId and ColorId=@ColorId ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( @NewPtypeId,@ColorId ) ", new SqlParameter[] { new SqlParameter("@PtypeId", UPback.PTypeID_ ?? ""), new SqlParameter("@ColorId", ary[i].ToString()), new SqlParameter("@NewPtypeId", isupdateh.Rows[0][0].ToString()) });
                                }

                            }
                            else
                            {
                                dhelper.ExecuteSql(" delete from PtypeColor where PtypeId=@PtypeId and ColorId=@ColorId ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( @NewPtypeId,@ColorId ) ", new SqlParameter[] { new SqlParameter("@PtypeId", UPback.PTypeID_ ?? ""), new SqlParameter("@ColorId", UPback.ColorIdList), new SqlParameter("@NewPtypeId", isupdateh.Rows[0][0].ToString()) });
                            }
                        }
                    }
                    catch { }

                    try
                    {
                        // Sizes follow the same delete-then-insert rule in PtypeSize.
                        if (UPback.SizeIdList.Trim().Length > 0)
                        {
                            if (UPback.SizeIdList.Contains(","))
                            {
                                string[] ary = UPback.SizeIdList.Split(',');
                                for (int i = 0; i < ary.Length; i++)
                                {
                                    dhelper.ExecuteSql(" delete from PtypeSize where PtypeId=@PtypeId and SizeId=@SizeId ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( @NewPtypeId,@SizeId ) ", new SqlParameter[] { new SqlParameter("@PtypeId", UPback.PTypeID_ ?? ""), new SqlParameter("@SizeId", ary[i].ToString()), new SqlParameter("@NewPtypeId", isupdateh.Rows[0][0].ToString()) });
                                }
                            }
                            else
                            {
                                dhelper.ExecuteSql("delete from PtypeSize where PtypeId=@PtypeId and SizeId=@SizeId ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( @NewPtypeId,@SizeId ) ", new SqlParameter[] { new SqlParameter("@PtypeId", UPback.PTypeID_ ?? ""), new SqlParameter("@SizeId", UPback.SizeIdList), new SqlParameter("@NewPtypeId", isupdateh.Rows[0][0].ToString()) });
                            }
                        }
                    }
                    catch { }

                    try
                    {
                        // ColorIdList and SizeIdList are rebuilt from PtypeColor and PtypeSize.
                        // Each ID is cast through FLOAT so a value like 3.00 prints as 3, the IDs
                        // are joined with commas, and the last comma is trimmed. IDs 3 and 12 give
                        // "3,12", and no rows give an empty string.
                        dhelper.ExecuteSql(" DECLARE @StrColorID VARCHAR(3000);\r\n                                                                    DECLARE @LinkStr VARCHAR(100);\r\n                                                                    SET @StrColorID = '';\r\n                                                                    SET @LinkStr=',';\r\n                                                                    SELECT @StrColorID = @StrColorID+Cast(Cast(ColorId as FLOAT) as varchar(20))+@LinkStr  FROM PtypeColor WHERE PtypeId=@PtypeId\r\n                                                                    UPDATE Ptype SET ColorIdList=CASE WHEN Len(@StrColorID)>0 THEN SUBSTRING(@StrColorID,1,Len(@StrColorID)-1)  ELSE '' END \r\n                                                                    WHERE TypeID=@PtypeId", new SqlParameter[] { new SqlParameter("@PtypeId", UPback.PTypeID_ ?? "") });

                        dhelper.ExecuteSql(" DECLARE @StrSizeID VARCHAR(3000);\r\n                                                                    DECLARE @LinkStr VARCHAR(100);\r\n                                                                    SET @StrSizeID = '';\r\n                                                                    SET @LinkStr=',';\r\n                                                                    SELECT @StrSizeID = @StrSizeID+Cast(Cast(SizeID as FLOAT) as varchar(20))+@LinkStr  FROM PtypeSize WHERE PtypeId=@PtypeId\r\n                                                                    UPDATE Ptype SET SizeIdList=CASE WHEN Len(@StrSizeID)>0 THEN SUBSTRING(@StrSizeID,1,Len(@StrSizeID)-1)  ELSE '' END \r\n                                                                    WHERE TypeID=@PtypeId ", new SqlParameter[] { new SqlParameter("@PtypeId", UPback.PTypeID_ ?? "") });
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        // Each price is written by type. 88881 also sets MininumPrice and is
                        // stored as ZDSJ, and RetailPrice also sets the RetailPrice column and is
                        // stored as LSSJ1. Other types keep their own code.
                        foreach (Model.JsonClass.PriceList loop in UPback.PriceList)
                        {
                            string prince = string.IsNullOrWhiteSpace(loop.PriceValue) ? "0" : loop.PriceValue;
                            string pricetype = loop.PriceType;
                            if (loop.PriceType == "88881")
                            {
                                string sql1 = "UPDATE Ptype SET MininumPrice=@Price WHERE TypeID=@TypeID";
                                dhelper.ExecuteSql(sql1, new SqlParameter[] { new SqlParameter("@Price", prince), new SqlParameter("@TypeID", UPback.PTypeID_ ?? "") });
                                pricetype = "ZDSJ";
                            }
                            if (loop.PriceType == "RetailPrice")
                            {
                                string sql1 = "UPDATE Ptype SET RetailPrice=@Price WHERE TypeID=@TypeID";
                                dhelper.ExecuteSql(sql1, new SqlParameter[] { new SqlParameter("@Price", prince), new SqlParameter("@TypeID", UPback.PTypeID_ ?? "") });
                                pricetype = "LSSJ1";
                            }
                            // A blank value deletes the ptypeprice row, yet the MininumPrice or
                            // RetailPrice column above has still received "0". Any other value
                            // goes to fzWriteBasePrice.
                            if (string.IsNullOrWhiteSpace(loop.PriceValue))
                            {
                                string sql1 = "DELETE  ptypeprice WHERE ptypeid = @TypeID AND PriceTypeid=@PriceType";
                                dhelper.ExecuteSql(sql1, new SqlParameter[] { new SqlParameter("@TypeID", UPback.PTypeID_ ?? ""), new SqlParameter("@PriceType", pricetype ?? "") });
                            }
                            else
                            {
                                Parameters = new Dictionary<string, object>();
                                Parameters["priceTypeid"] = pricetype;
                                Parameters["Ptypeid"] = UPback.PTypeID_;
                                Parameters["price"] = loop.PriceValue;
                                dhelper.sql_table_runfzz("fzWriteBasePrice", Parameters);
                            }

                        }
                    }
                    catch { }
                    // A non-empty Img replaces picture slot 1. The new file is saved first to get
                    // its URL, and the old URL is read. The Belrator_PtypeImage row is then
                    // swapped, and the old file is deleted only when the swap affected rows.
                    if (UPback.Img != "")
                    {
                        try //新图片显示插入进去
                        {
                            byte[] filePic = Convert.FromBase64String(UPback.Img);
                            string ImageUrl = ImageClass.SavePtypeImage(filePic, DbName);
                            string sql2 = "select ImageUrl FROM  Belrator_PtypeImage where PtypeID_='" + SqlText(UPback.PTypeID_) + "' and NubCount='1'";
                            DataTable dt1 = dhelper.Query(sql2).Tables[0];
                            string tSql = " delete from Belrator_PtypeImage where NubCount='1' and PtypeID_=@PtypeId;  insert into Belrator_PtypeImage (PtypeID_,NubCount,ImageUrl,xiwamaxtime) values (@PtypeId,'1',@ImageUrl,CONVERT(VARCHAR(50),GETDATE(),121))";
                            if (dhelper.ExecuteSql(tSql, new SqlParameter[] { new SqlParameter("@PtypeId", UPback.PTypeID_ ?? ""), new SqlParameter("@ImageUrl", ImageUrl ?? "") }) > 0)
                            {
                                if (dt1.Rows.Count > 0 && dt1 != null)
                                {
                                    ImageClass.DeletedPtypeImage(dt1.Rows[0]["ImageUrl"].ToString());
                                }
                            }

                            // The raw picture bytes also go into PTypeGraph for the found ID: a
                            // row is inserted, then the Graph column is set by an update on that
                            // ID.
                            SqlParameter[] parameters = { new SqlParameter("@image", filePic), new SqlParameter("@NewPtypeId", isupdateh.Rows[0][0].ToString()) };
                            sql = "insert into PTypeGraph (PTypeID)  values (@NewPtypeId) ";
                            dhelper.ExecuteSql(sql, new SqlParameter[] { new SqlParameter("@NewPtypeId", isupdateh.Rows[0][0].ToString()) });
                            sql = " update    PTypeGraph  set PTypeID=@NewPtypeId,Graph=@image  where PTypeID =@NewPtypeId";
                            dhelper.ExecuteSql(sql.ToString(), parameters);
                        }
                        catch { }
                    }

                }
            }
            catch
            {
                return "FAI";
            }
            // Reached when the early checks pass, whatever the later stages did.
            return "SUC";
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted T-SQL literal: O'Neil becomes
        /// O''Neil. Null becomes an empty string, and other objects go through ToString first.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
    }
}
