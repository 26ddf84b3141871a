/*
 * Reads ERP data for a phone client: incremental sync lists for products, customers, colors,
 * sizes, units and barcodes, plus price history, product pictures, stock-bill details, sales
 * reports and customer balances. The sync methods take a numeric watermark string, normalize it
 * with SqlNumber and return only rows whose updatetag (or xiwamaxnumber) is strictly greater,
 * exposing that tag in the result. Text arguments are quoted with SqlText before being spliced
 * into SQL. Each query goes through SQLDBManger.getDbHelper(DbName), so DbName picks the database
 * per call. Besides KNum, SNum and ANum, which two report methods pass to helpers, no state is
 * shared between methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using DBUtility.DBManager;


namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {

        /// <summary>
        /// Doubles every single quote so the value can sit inside a SQL string literal, e.g. O'Neil
        /// becomes O''Neil. Null stays null, and C# concatenation then turns it into nothing, so
        /// the literal becomes ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Normalizes a watermark before it is appended unquoted to a WHERE clause. It parses with
        /// NumberStyles.Float and the invariant culture, so "12.5" and "1e3" are accepted (the
        /// latter becomes 1000), while thousands separators, letters or an empty string throw
        /// FormatException and null throws ArgumentNullException. The result is always written with
        /// '.' as the decimal point, whatever the server culture.
        /// </summary>
        protected static string SqlNumber(string value)
        {
            return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        public override DataTable GetPriceTrackOnLine(string DbName, string PTypeID, string BTypeID, string STYPEID)
        {

            DataTable dtDlyData = new DataTable();
            // Quotes are doubled before commas are expanded; in the reverse order the quotes added
            // for each list item would be doubled as well. A null PTypeID throws
            // NullReferenceException here.
            PTypeID = PTypeID.Replace("'", "''");
            PTypeID = PTypeID.Replace(",", "','");
            // Turns a comma-separated list into an IN list, e.g. A1,B2 becomes 'A1','B2'. An empty
            // string yields '' and matches only products with an empty ID.
            PTypeID = "'" + PTypeID + "'";
            // Missing cost and sale prices are reported as 0, and both prices are returned as
            // varchar(20) text of a decimal(18,8). Because of the left join, a product with
            // several rows in Belrator_PTypeUnits appears once per unit, and one with none has a
            // null UnitID_.
            string strSql = @"SELECT WPU.UnitID_ ,cast( buydiscount as decimal(18,8)) buydiscount,cast(salediscount  as decimal(18,4)) salediscount, BtypeID AS BTypeID_,PtypeID AS PTypeID_,   
                            Cast(Cast(ISNULL(costprice,'0') as decimal(18,8)) as varchar(20))  as CostPrice,  
                            Cast(Cast(ISNULL(saleprice,'0') as decimal(18,8)) as varchar(20))  AS SalePrice  
                            FROM  PriceTrace left join Belrator_PTypeUnits WPU on PriceTrace.PtypeID=WPU.PTypeID_ where BtypeID='" + SqlText(BTypeID) + "' and  PtypeID in(" + PTypeID + ") ";
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dtDlyData);
        }

        /// <summary>
        /// Ignores both arguments and reports true for every employee.
        /// </summary>
        public override bool GetIfAudit(string DbName, string ETypeID_)
        {
            return true;
        }

        /// <summary>
        /// Returns the first Graph picture stored for the product as a Base64 string, or "-1" when
        /// there is no row.
        /// </summary>
        public override string images(string DbName, string ptypeid)
        {
            string str = "";
            str = "SELECT Graph FROM PTypeGraph WHERE ptypeId = '" + SqlText(ptypeid) + "'";
            DataTable dts = new DataTable();
            try
            {
                // Any exception from the query is swallowed, so the row-count check below decides
                // the result and a failed query also gives "-1".
                SQLDBManger.getDbHelper(DbName).sql_table(str, dts);
            }
            catch (Exception)
            {

            }
            if (dts.Rows.Count > 0)
            {
                // Only the first row is used; a DBNull Graph makes this cast throw
                // InvalidCastException.
                return Convert.ToBase64String((byte[])dts.Rows[0]["Graph"]);
            }
            else
            {
                return "-1";
            }
        }

        /// <summary>
        /// 获得PType插入数据
        /// </summary>
        public override System.Data.DataTable GetPTypeCYList(string DbName, string strWhere)
        {

            // The procedure gets the same watermark as the select below and runs first; any
            // exception from it is discarded so the product list is still read.
            try
            {
                IDataParameter[] para = new IDataParameter[2];
                para[0] = new SqlParameter("@SysType", "1");
                para[1] = new SqlParameter("@XiWaMaxNum", strWhere);
                Dictionary<string, object> di = new Dictionary<string, object>();
                SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_Updateunitsprice", para);
            }
            catch
            {
            }
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Six correlated subqueries fill UserDefined1 to UserDefined6, each taking the
            // attribute whose assist type is mapped to SysID 1 to 6 in Belrator_PTypeUserDefined.
            // Each must yield at most one row per product, otherwise SQL Server raises a subquery
            // error and the whole query fails. DISTINCT removes duplicates produced by the left
            // joins to Belrator_PType and BarCodePlan.
            strSql.Append(@" Select DISTINCT p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard,  
                p.Type,p.Area,p.NamePy,p.Unit1,'0' as UseLifeDay,'' as PerMitNo,p.ColorIdList,p.SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3,  
                RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,p.Comment,wp.obligate2 AS Imagestr,P.Porder RowIndex, p.IssueDate,p.updatetag XiWaMaxNumber,'' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid ,p.btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan ,
                                                    (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                                    WHERE PAB.PtypeId=p.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=1) AS UserDefined1,
                                                    (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                                    WHERE PAB.PtypeId=p.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=2) AS UserDefined2,
                                                    (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                                    WHERE PAB.PtypeId=p.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=3) AS UserDefined3,
                                                    (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                                    WHERE PAB.PtypeId=p.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=4) AS UserDefined4,
                                                    (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                                    WHERE PAB.PtypeId=p.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=5) AS UserDefined5,
                                                    (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                                    WHERE PAB.PtypeId=p.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=6) AS UserDefined6
                                            From  PType p LEFT join dbo.Belrator_PType wp  ");

            // Keeps active, undeleted products whose updatetag is strictly above the watermark,
            // e.g. with "120" a product tagged 120 is skipped and one tagged 121 is returned. An
            // invalid watermark throws from SqlNumber here, after the procedure call has already
            // run.
            strSql.Append(" ON p.TypeID =wp.TypeID_  LEFT JOIN BarCodePlan ON  p.FormatID=BarCodePlan.PlanId where TypeID<>'00000' and stop='0' and deleted='0' AND p.updatetag>" + SqlNumber(strWhere));

            // Query returns a DataSet; only its first table is returned.
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
        }
        /// <summary>
        /// 获得BelratorLatitude表插入数据
        /// </summary>
        public override System.Data.DataTable GetBelratorLatitudeCYList(string DbName, string strWhere)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Although BType is left-joined, the WHERE conditions on b drop location rows without
            // a matching customer, since a NULL xiwamaxnumber never compares greater. The
            // watermark is checked against BType.xiwamaxnumber, not against updatetag.
            strSql.Append(" select btypeid,Longitude,Latitude,xiwamaxtime from  Belrator_Latitude a  left join  BType b ON a.Btypeid=b.typeId WHERE TypeID<>'00000' and deleted='0' and b.xiwamaxnumber>" + SqlNumber(strWhere));
            DataTable dt = new DataTable();
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }
        /// <summary>
        /// 获得BType表插入数据
        /// </summary>
        public override System.Data.DataTable GetBTypeCYList(string DbName, string strWhere)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();

            // DiscountType falls back to '0' when the customer has no BtypeDistribute row, and
            // STypeID_ is always the constant '00001'.
            strSql.Append(" Select isnull(bb.DiscountTypeId,'0')  AS DiscountType,'00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount,");
            // PriceType maps the code LSSJ1 to the text RetailPrice and passes every other price
            // type code through unchanged.
            strSql.Append(" Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,0 ROWINDEX,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient ");
            // ZT is derived from the ID prefix: an ID starting with 00001 gives '2', one starting
            // with 00002 gives '1', any other gives '3'; e.g. 0000100003 gives '2'.
            strSql.Append(" ,'' Address ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE '3' END AS ZT ,0 ROWINDEX ,Address,b.updatetag XiWaMaxNumber,b.ARWarnUp ARLimit ");
            // The GROUP BY lists the selected source columns, so identical rows produced by
            // several BtypeDistribute matches collapse into one.
            strSql.Append("  From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and deleted='0' and stop='0'    and b.updatetag>" + SqlNumber(strWhere) + "    group by TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,tel1,Person,tel2,PostCode,taxno,Account  ");
            strSql.Append("  ,Bank,faxno,Email,NamePy,bb.DiscountTypeId,bb.PriceTypeid,Comment,ARTotal,APTotal,typeid ,UpdateTag,b.ARWarnUp ");

            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString()).Tables[0];
        }
        /// <summary>
        /// 获得Dealers表插入数据
        /// </summary>
        public override System.Data.DataTable GetCYListDealers(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            string strSql = "";
            // Unlike the other list methods, strWhere is not applied: every dealer user that is
            // not stopped, not deleted and whose SysType is not '8' is returned. BTypePriceType is
            // always an empty string.
            strSql = @" Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,''  AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and deleted='0' and SysType<>'8'";
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        public override System.Data.DataTable GetSizeGroupRelationCYList(string DbName, string xiwamaxnumber)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Returns all size links of any size group whose own updatetag is above the watermark,
            // so a changed group is resent with its full membership even if the links themselves
            // did not change.
            strSql.Append(@" select sizegroupid,sizeid,rec  from SizeGroupRelation
                                                 where   SizeGroupId IN ( SELECT SizeGroupId FROM   SizeGroup WHERE  UpdateTag > " + SqlNumber(xiwamaxnumber) + " )");
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        public override System.Data.DataTable GetSizeGroupCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Plain watermark filter on the size group table, with updatetag returned as
            // xiwamaxnumber.
            strSql.Append("  select sizegroupid,name,remark,  updatetag xiwamaxnumber from sizegroup where updatetag>" + SqlNumber(strWhere));
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        /// <summary>
        /// 获得Color表插入数据
        /// </summary>
        public override System.Data.DataTable GetColorCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Colors changed after the watermark, with UpdateTag returned as xiwamaxnumber for the
            // next request.
            strSql.Append("  Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag xiwamaxnumber From Color where updatetag>" + SqlNumber(strWhere));

            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }
        /// <summary>
        /// 获得SIZE表插入数据
        /// </summary>
        public override System.Data.DataTable GetSIZECYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Sizes changed after the watermark, in the same shape as the color list.
            strSql.Append("  Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,updatetag xiwamaxnumber  From SIZE where updatetag>" + SqlNumber(strWhere));

            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }
        /// <summary>
        /// 获得PType Barcode及Unit表插入数据
        /// </summary>
        public override System.Data.DataTable GetPTypeBarCodeCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // The comma joins act as inner joins, so a barcode row is returned only when its
            // product, color and size all exist.
            strSql.Append(@" select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_,  ");
            strSql.Append(@" c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  ");
            // Belrator_PTypeUnits is joined only on the product, so each barcode repeats once per
            // unit, e.g. 3 barcodes and 2 units give 6 rows.
            strSql.Append(@" from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e ");
            strSql.Append(@" where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID ");
            // Only active, undeleted products whose updatetag is above the watermark contribute
            // barcodes.
            strSql.Append(@" and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND A.updatetag>" + SqlNumber(strWhere));

            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }
        /// <summary>
        /// 获得Unit表插入数据
        /// </summary>
        public override System.Data.DataTable GetPTypeUnitCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
         
            // Returns every unit row of any product whose updatetag is above the watermark; the
            // unit rows have no watermark of their own.
            strSql.Append(" Select  PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From Belrator_PTypeUnits  where  PTypeID_ in (select TypeID from  ptype where ptype.TypeID=Belrator_PTypeUnits.PTypeID_ and   ptype.updatetag>" + SqlNumber(strWhere) + ")");

            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }
        /// <summary>
        /// 获得出入库信息
        /// </summary>
        public override System.Data.DataTable GetFZFZGetBillCourseDetail(string DbName, string Vchcode)
        {

            DataTable dtDlyData = new DataTable();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Returns the detail lines of one voucher, only those with a positive quantity and
            // Usedtype '3'. Each DlyData line joins to its DlyDataDetail rows, so one line appears
            // once per color and size entry.
            strSql.Append(@"   SELECT a.DlyOrder,a.Vchcode, a.PtypeId PtypeId,p.UserCode pusercode,p.FullName pfullname,b.ColorId ColorID,Color.Name colorname,
 size.SizeId SizeId,size.Name sizename,b.phrows as orderPhrows,b.dlyorder as orderDlyorder,b.ColorId as orderColorid,b.sizeid as orderSizeid 
  ,a.BillType,a.VchType,a.BranchID,a.AtypeId,a.BtypeId,a.EtypeId,a.KtypeId,a.Dtypeid,   
   a.CostMode,b.ColorId,a.Discount,a.VipCardID,a.VipDiscount,     
   a.DiscountPrice  as DiscountPrice, a.TaxPrice  as TaxPrice, a.Price  as Price, b.Qty  as Qty, 
  a.retailprice  as retailprice,   a.JoinCostPrice  as JoinCostPrice,  b.CostTotal,b.Total,b.TaxTotal,b.Tax_Total,b.BargainTotal,b.DiscountTotal,     
  a.Tax,a.[Date],a.UsedType,a.Period,a.Unit,b.[Convert],   b.JoinCostTotal,a.MarketDiscount, 
   a.MarketDiscount1,b.SaleMoney,convert(int,a.IfSupply) as IfSupply,a.Comment,     
   a.dlyorder as roworder,a.SaleMode,a.CustValue1,a.CustValue2,a.CustValue3,a.CustValue4,a.CustValue5,a.CustValue6,opid,     
  right('00000'+cast(b.ColorId as varchar),5) as PCTYPEID,  
   right('00000'+cast(b.SIZEid as varchar),5)  as PSTYPEID,   
  CAST(' 'AS VARCHAR(50)) as SysBar,   CAST(' 'AS VARCHAR(50)) as MutiBar,  b.SaleMoney as ExactMoney,(a.retailprice*b.Qty) as RetailTotal,' ' as CostType,0.00 as RecPrice,0 as RowColor,     
    case when '2' = '3' then  CAST(''AS VARCHAR(50)) else  dbo.GetptypeuniquecodeStr(b.dlyorder,b.sizeid) end as Assist1,      
  pmm.usercode as PackCode,pmm.PMName as PackName,cast(pmm.qty as varchar) AS PackZS,a.packqty,pmm.pmid, pmd.qty as pmqty,packrate, 
   round(1/UnitRate1,6)  as hsl,     
      case when vt.vchtype is null then 0 else p.SingleUnit end as SingleUnit, 1 as UseBaseUnit,   
    p.unit1  as unit1,        p.unit2  as unit2,p.sizegroupid as psgid,'100.00' as cxzk     
     ,CAST(' 'AS VARCHAR(50)) as zhsl,0.00 as qty2   FROM dlydatadetail b inner join dlydata a on a.dlyorder = b.dlyorder   
  inner join ptype p on a.ptypeid = p.typeid      
   left join ( select distinct vchtype from vchcon where display = 1 and self = 1 and columnno = 13 
   or display = 1  and self = 1 and columnno = 14  or display = 1 and self = 1 and columnno = 15 
  or display = 1 and self = 1 and columnno = 16 ) vt on a.vchtype = vt.vchtype
  left join pmmain pmm on a.packcode = pmm.pmid     
    left join pmdetail pmd on pmm.pmid = pmd.pmid and b.sizeid = pmd.pstypeid   
   left join Color on Color.ColorID=b.ColorID left join size on size.SizeId=b.SizeID   
  WHERE a.vchcode = '" + SqlText(Vchcode) + "'  and  b.Qty >0   and a.Usedtype='3'    ");

            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dtDlyData);
        }


        /// <summary>
        /// 获得出入库信息
        /// </summary>
        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State, string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate, string SaveEnddate, string LoginID, string StypeID_)
        {


            // Collects the filters into named inputs for pr_belratorFZGetBillCourse_CS, which
            // sql_table_erpfzyaohuo runs and whose rows fill dtDlyData.
            DataTable dtDlyData = new DataTable();

            Dictionary<string, object> di = new Dictionary<string, object>();

            // BillCenterType and vchtype are fixed, so only that bill type is ever listed; the
            // keys below that take arguments carry the caller's date range, branch, warehouse,
            // state, product, employee, bill number, save start date and login.
            di["BillCenterType"] = "3";
            di["vchtype"] = "218";
            di["begindate"] = BeginDate;
            di["enddate"] = EndDate;
            di["BranchId"] = StypeID_;
            di["Ktypeid"] = KtypeID_;
            di["Btypeid"] = "";
            di["BillState"] = State;
            di["Ptypeid"] = PtypeID_;
            di["Etypeid"] = EtypeID_;
            di["InputNo"] = "";
            di["Atypeid"] = "";
            di["number"] = BillCode;

            di["summary"] = "";
            di["Comment"] = "";
            di["CustField"] = "";
            di["InputNo2"] = "";
            di["InputNo3"] = "";
            di["InputNo4"] = "";
            di["InputNo5"] = "";
            // The remaining keys are fixed, mostly as empty strings, so those filters are left
            // blank.
            di["PHID"] = "0";
            di["ExpandId"] = "-1";
            di["CurrOperatorID"] = "00000";
            di["AuditStatus"] = "100";
            di["dlyndxcomment"] = "";
            di["savebegindate"] = SaveBeginDate;
            di["saveenddate"] =  "9999-12-12";
            di["loginid"] =LoginID;
            di["accounttime"] = "";
            return SQLDBManger.getDbHelper(DbName).sql_table_erpfzyaohuo("pr_belratorFZGetBillCourse_CS", dtDlyData, di);
        }
        /// <summary>
        /// 商品销售明细查询
        /// </summary>
        /// <returns></returns>
        public override DataTable GetFZSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // Runs before the GetLimitSqlStr calls, which read the KNum and SNum members in
            // addition to the PNum and BNum arguments.
            GetUserPower(DbName, UserId);
            // Each result is spliced into the FROM clause after the inner joins, so it must be
            // either empty or a join fragment using the alias given here.
            string ptypeTable = GetLimitSqlStr(PNum, "PNum", "P.typeId", UserId);
            string btypeTable = GetLimitSqlStr(BNum, "BNum", "BT.typeId", UserId);
            string ktypeTable = GetLimitSqlStr(KNum, "KNum", "B.KTypeID", UserId);
            string stypeTable = GetLimitSqlStr(SNum, "SNum", "B.BranchID", UserId);
            // Quantities and totals are summed negated, so a stored -5 is reported as 5. Price is
            // the negated bargain total divided by the negated quantity of the DlyData rows, e.g.
            // 150 over 3 gives 50.00000000, and is '0' when that quantity sums to zero. Both CASE
            // branches give the same text, a decimal(18,8) rendered as varchar(20).
            string sql = @"SELECT  a.number BillCode,p.unit1,bt.usercode busercode,bt.fullname bfullname,a.date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,
                                            P.FullName as PTypeName,e.sizeid SizeID,e.name Size, d.colorid ColorID,d.name ColorName,'' Type,   
                                            CASE WHEN CAST(SUM(-c.Qty)  as int)=SUM(-c.Qty) THEN CAST(CAST(SUM(-c.Qty) as decimal(18,8)) as varchar(20))    
                                            ELSE CAST(CAST(SUM(-c.Qty)  as decimal(18,8)) as varchar(20)) END  as Qty,    
                                            CASE WHEN SUM(-b.qty)=0  THEN '0' ELSE CASE WHEN CAST(SUM(-B.BargainTotal)/sum(-B.qty) as int)=sum(-B.BargainTotal)/sum(-B.qty) THEN Cast(Cast(sum(-B.BargainTotal)/sum(-B.qty) as decimal(18,8)) as varchar(20))  ELSE Cast(Cast(sum(-B.BargainTotal)/sum(-B.qty) as decimal(18,8)) as varchar(20)) end END as Price,  
                                            CASE WHEN CAST(SUM(-c.BargainTotal) AS INT)=SUM(-c.BargainTotal)    
                                            THEN CAST(CAST(SUM(-c.BargainTotal)  AS DECIMAL(18,8)) AS varchar(20))    
                                            ELSE CAST(CAST(SUM(-c.BargainTotal)  AS DECIMAL(18,8)) AS varchar(20)) END as Total     
                                       FROM Dlyndx A
                                                INNER JOIN DlyData B ON A.vchcode=B.vchcode
                                                INNER JOIN DlyDataDetail C ON B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder   
                                                INNER JOIN Color D ON C.ColorID=D.ColorID
                                                INNER JOIN Size E ON C.SizeID =E.SizeId
                                                INNER JOIN PType p ON  B.PTypeID=P.TypeID  AND P.Deleted='0'
                                                INNER JOIN BType BT ON  BT.TypeID=A.BTypeID  
                                                " + ptypeTable + @"
                                                " + btypeTable + @"
                                                " + ktypeTable + @"
                                                " + stypeTable + @"
                                       WHERE  A.vchtype IN ('11','12','45','24','222','224','100') AND A.Redold='F' and A.Draft='2'    
                                                AND A.Date>= '" + SqlText(BeginDate) + @"' 
                                                AND A.Date<='" + SqlText(EndDate) + @"'
                                                AND P.TypeID LIKE '" + SqlText(PTypeID_) + @"%'  
                                                AND BT.TypeID Like '" + SqlText(BTypeID_) + @"%'   
                                                AND A.ETypeID like  '" + SqlText(ETypeID) + @"%'    
                                                " + StrConverToWhereLikes("B.BranchID", STypeID_) + StrConverToWhereLikes("B.KTypeID", KTypeID_) + @"
                                        GROUP BY  P.TypeID,P.UserCode,P.FullName,a.number ,e.sizeid,p.unit1,d.colorid,e.name,a.date,d.name,bt.usercode,bt.fullname  
                                        ORDER BY a.date desc,d.ColorID";
            return SQLDBManger.getDbHelper(DbName).QueryTable(sql);
        }
        public override DataTable GetFZSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId, string PNum, string BNum, string ENum)
        {
            // Unlike the detail report, the ref overload may replace PNum, BNum and the other
            // limit values before they are checked below.
            GetUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            DataTable dtDlyData = new DataTable();

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            string strwhere = "";
            // Overwritten after GetUserPower returns, so any value it set for ENum is replaced by
            // "1".
            ENum = "1";
            string ptypeTable, ptypeWhere, btypeTable, btypeWhere1;
            string strwhere3 = string.Empty;
            // PNum "1" means no product restriction. Otherwise only products listed in
            // Belrator_PRight for this user are kept, because the extra where-clause drops rows
            // the left join leaves unmatched.
            if (PNum == "1") { ptypeTable = "   "; ptypeWhere = " "; } else { ptypeTable = " left join Belrator_PRight W  on W.RightID=P.typeId "; ptypeWhere = " and w.Etypeid='" + SqlText(UserId) + "'  "; }
            // BNum follows the same rule for customers, using Belrator_BRight.
            if (BNum == "1") { btypeTable = "   "; btypeWhere1 = ""; } else { btypeTable = "  left join  Belrator_BRight wb on BT.typeId=wb.RightID  "; btypeWhere1 = " and wb.Etypeid='" + SqlText(UserId) + "'"; }

            // Aggregates per product only: bill, customer, color, size, price and total columns
            // are returned as empty strings so the table has the same columns as
            // GetFZSaleDetailReport. Quantity is the negated sum, as in that report.
            strSql.Append(@" Select '' BillCode,'' unit1,'' busercode,'' bfullname,'' date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,'' SizeID,'' Size, '' ColorID,'' ColorName,    
   '' Type,    
 CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,8)) as varchar(20))    
 ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,8)) as varchar(20)) END  as Qty, '' Price ,'' Total     
 From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E,PType p " + ptypeTable + " ,BType BT  " + btypeTable + @"
 Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    
 and  B.PTypeID=P.TypeID    AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    " + ptypeWhere + btypeWhere1 + strwhere3 + @"
 AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID   
 and A.Date>= '" + SqlText(BeginDate) + @"' and A.Date<='" + SqlText(EndDate) + @"' 
 and P.TypeID LIKE '" + SqlText(PTypeID_) + @"%'  and BT.TypeID  Like  '" + SqlText(BTypeID_) + @"%'   
  And A.KTypeID like '" + SqlText(KTypeID_) + @"%' and A.ETypeID like  '" + SqlText(ETypeID) + @"%'    
   GROUP BY  P.TypeID,P.UserCode,P.FullName  
  " + strwhere);
            return SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dtDlyData);

        }
        /// <summary>
        /// 往来单位查询
        /// </summary>
        /// <returns></returns>
        public override DataTable GetBTypeAPTotalLinerReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId, string BNum, string isShowAPZero, string isShowARZero)
        {
            // Called before building the limit joins, which use BNum with the two aliases B.TypeId
            // and a.BTypeID for the outer customer table and for branchbtype.
            GetUserPower(DbName, UserId);
            string btypeTable = GetLimitSqlStr(BNum, "BNum", "B.TypeId", UserId);
            string branchBtypeTable = GetLimitSqlStr(BNum, "BNum", "a.BTypeID", UserId);
            // Nets each customer's summed ArTotal and ApTotal into one side: if AR is at least AP,
            // ARTotal is AR minus AP and APTotal is 0, otherwise APTotal is AP minus AR. For
            // example AR 500 and AP 200 give 300 and 0; AR 100 and AP 250 give 0 and 150.
            // Customers 00006 and 00007 get no balance row, so their values fall back to 0.
            string sql = @"
                                SELECT B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName,  CAST(ISNULL(BB.ARTotal, '0') AS DECIMAL(18,8)) ARTotal ,
                                        CAST(ISNULL(BB.APTotal, '0') AS DECIMAL(18,8))  APTotal 
                                FROM BType B
                                        " + btypeTable + @" 
                                        LEFT JOIN (
                                                SELECT br.btypeid,ArTotal,ApTotal
                                                FROM ( 
                                                          SELECT a.TypeID btypeid,SUM(ISNULL(ArTotal, 0)) ArTotal,SUM(ISNULL(ApTotal, 0)) ApTotal 
                                                          FROM ( SELECT typeid  FROM dbo.FN_GetPowerRangeBTree('00000', '" + SqlText(BTypeID_) + @"', '1,2,3,4,5,6,7')  ) a 
                                                                     LEFT JOIN  (	
                                                                                SELECT btypeid,CASE WHEN ArTotal >= ApTotal THEN ArTotal - ApTotal ELSE 0 END AS ARTotal,
                                                                                        CASE WHEN ArTotal < ApTotal THEN APTotal - ARTotal ELSE 0 END AS APTotal
                                                                                FROM  (	
                                                                                            SELECT sum(ArTotal) as ArTotal ,sum(ApTotal) as Aptotal,btypeid
                                                                                            FROM branchbtype a 
                                                                                                      " + branchBtypeTable + @" 
                                                                                             WHERE   EXISTS(SELECT 1 FROM (SELECT typeid FROM dbo.FN_GetPowerRangeBList('00000', '" + SqlText(BTypeID_) + @"', '1,2,3,4,5,6,7')) b WHERE a.btypeid = b.typeid) 
                                                                                             GROUP BY btypeid
                                                                                  ) a  
                                                                     ) b  	ON a.TypeID =  b.BTypeID
                                                          WHERE   a.typeid NOT IN ( '00006', '00007' ) 
                                                          GROUP BY a.TypeID  
                                                ) br WHERE 1=1 
                                      )bb ON BB.btypeid=B.TypeID
                             WHERE B.Deleted='0' and B.sonnum='0' AND b.TypeID like '" + (BTypeID_ == "00000" ? "" : SqlText(BTypeID_)) + @"%' 
                             ORDER BY b.TypeID ";
            // Balances are returned as decimal(18,8), with 0 when a customer has no branchbtype
            // rows.
            return SQLDBManger.getDbHelper(DbName).QueryTable(sql);
        }
        /// <summary>
        /// Asks FZGetCurrentTotal for a customer's balance with the end date set to starttime, and
        /// returns the first column of the first row as text, or "0" when no row comes back.
        /// </summary>
        public override string GetBeforeTotal(string type, string BTypeID_, string starttime, string STypeID_, string DbName)
        {
            Dictionary<string, object> di = new Dictionary<string, object>();
            di["szSelect"] = "Btype";
            // Only the exact string "AR" selects the first account ID; any other type, including
            // null or lower case, selects the second.
            if (type == "AR")
            {
                di["szAtypeid"] = "0000100005";
            }
            else
            {
                di["szAtypeid"] = "0000200001";
            }
            di["szPtypeid"] = "";
            di["szBtypeid"] = BTypeID_;
            di["szEtypeid"] = "";
            di["szKtypeid"] = "";
            di["Enddate"] = starttime;
            di["dQty"] = "";
            di["dTotal"] = "";
            // Branch and operator are fixed values, so the result does not vary with the caller's
            // branch.
            di["BranchId"] = "00001";
            di["OperatorId"] = "00000";
            di["IsStop"] = 0;
            di["includeYS"] = 0;
            di["includeYF"] = 0;
            di["ViewAllStock"] = 0;
            System.Data.DataTable dt = new System.Data.DataTable();
            // Copy returns a separate table holding the procedure's rows and schema.
            dt = SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dt, di).Copy();
            if (dt.Rows.Count > 0 && dt != null)
            {
                return dt.Rows[0][0].ToString();
            }
            else
                return "0";
        }
    }
}
