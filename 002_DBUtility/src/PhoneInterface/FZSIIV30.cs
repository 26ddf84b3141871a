/*
 * Runs the database side of a phone interface against the helper that SQLDBManger.getDbHelper
 * returns for a database name, building T-SQL text by concatenation, with EscapeSqlLiteral
 * doubling single quotes in values placed inside quoted literals. The methods recompute receivable
 * and payable fields on a bill, fetch a bill code through a stored procedure, list sign-in
 * records, rewrite a product with its barcodes, colors, sizes, prices and image, and answer yes/no
 * questions about bills and orders. The bill checks first turn a bill number into its newest
 * Vchcode or BillCode from Belrator_BillIndex (highest num), then probe the detail, draft or order
 * tables. No state is kept between calls apart from the database itself.
 */
using DBUtility.DBManager;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace DBUtility.PhoneInterface
{
    internal partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            // A null value becomes an empty string; anything else is turned into text with each
            // quote doubled, so O'Neil becomes O''Neil. The result is only meaningful when it sits
            // between single quotes in the SQL text.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 修改账户金额
        /// </summary>
        /// <param name="billID"></param>
        /// <param name="dbName"></param>
        /// <param name="sumTotal"></param>
        public override void UpdateBelrator_BillArApTotal(string billID, string dbName, string sumTotal)
        {
            // Every failure in this method is caught and dropped, so the caller gets no signal
            // about whether the update ran or how many rows it touched.
            try
            {
                // sumTotal is spliced into the SQL as an expression, not as a quoted literal. When
                // it is blank it falls back to the DlySumTotal column of the row being updated;
                // otherwise it is expected to be a number such as "300".
                sumTotal = string.IsNullOrWhiteSpace(sumTotal) ? "DlySumTotal" : sumTotal;
                // Sales types use ARTotal minus APTotal minus deposit as the balance before the
                // bill, and every other type uses APTotal minus prepayment. BillArrears is
                // sumTotal minus PreferenceMoney minus all Belrator_BillPay amounts for the bill.
                // ARAPTotal adds the arrears to that balance, except for SaleBack, which subtracts
                // them. Example: ARTotal 500, APTotal 0, deposit 50, sumTotal 300, PreferenceMoney
                // 20, payments 100 gives arrears 180 and a balance of 450; ARAPTotal is then 630
                // for Sale and 270 for SaleBack. BranchBtype is summed per BtypeID so that each
                // bill joins at most one row, and ISNULL turns a missing match into zeros. Only
                // the six listed bill types are updated.
                string strSql =
                        @"UPDATE wbl SET     
	                                        YRYPTotal = CASE WHEN wbl.BillType IN ('SaleOrder','Sale','SaleBack','SaleBackChange') 
                                                        THEN  ISNULL(deposit,0) ELSE ISNULL(prepayment,0) END,
                                            BeforeARAPTotal = CASE WHEN wbl.BillType IN ('SaleOrder','Sale','SaleBack','SaleBackChange') 
                                                        THEN  ISNULL(ARTotal,0) - ISNULL(APTotal,0) - ISNULL(deposit,0) 
                                                        ELSE   ISNULL(APTotal,0) - ISNULL(prepayment,0) END,
                                            BillArrears = " + sumTotal + @" - PreferenceMoney-((SELECT ISNULL(SUM(CAST(PayTotal AS DECIMAL(18,8))),0) FROM dbo.Belrator_BillPay WHERE BillNumberID = '" + EscapeSqlLiteral(billID) + @"')) ,
                                            ARAPTotal = 
                                              CASE WHEN wbl.BillType IN ('SaleOrder','Sale','SaleBackChange') 
                                                        THEN  ISNULL(ARTotal,0) -  ISNULL(APTotal,0) - ISNULL(deposit,0)+ " + sumTotal + @" - PreferenceMoney-((SELECT ISNULL(SUM(CAST(PayTotal AS DECIMAL(18,8))),0) FROM dbo.Belrator_BillPay WHERE BillNumberID = '" + EscapeSqlLiteral(billID) + @"'))  

                                                        WHEN  wbl.BillType IN ('SaleBack')
                                                        THEN   ISNULL(ARTotal,0) -  ISNULL(APTotal,0) - ISNULL(deposit,0)-" + sumTotal + @" + PreferenceMoney + ((SELECT ISNULL(SUM(CAST(PayTotal AS DECIMAL(18,8))),0) FROM dbo.Belrator_BillPay WHERE BillNumberID = '" + EscapeSqlLiteral(billID) + @"'))  

                                                        ELSE  ISNULL(APTotal,0) - ISNULL(prepayment,0)+ " + sumTotal + @"  - PreferenceMoney-((SELECT ISNULL(SUM(CAST(PayTotal AS DECIMAL(18,8))),0) FROM dbo.Belrator_BillPay WHERE BillNumberID = '" + EscapeSqlLiteral(billID) + @"')) 
                                                END
                                       FROM dbo.Belrator_Billindex wbl
                                             LEFT JOIN (
                                                                    SELECT   BtypeID,SUM(ARTotal) ARTotal,SUM(APTotal) APTotal,SUM(ARTotal00)ARTotal00,
					                                                SUM(APTotal00)APTotal00,SUM(deposit00)deposit00,SUM(prepayment00)prepayment00,SUM(deposit)deposit,SUM(prepayment)prepayment
					                                                FROM BranchBtype GROUP BY BtypeID
                                                ) brb ON  wbl.BTypeID_ = brb.BtypeID
                                       WHERE BillNumberID = '" + EscapeSqlLiteral(billID) + @"' AND BillType IN ('BuyOrder','SaleOrder','Buy','Sale','SaleBack','SaleBackChange')";
                // The statement runs on the helper for dbName. The affected row count is not
                // looked at.
                SQLDBManger.getDbHelper(dbName).ExecuteSql(strSql);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Passes nWork, BillType, BillDate, oldBillCode and an empty BillCode to the
        /// PR_Belrator_GetGraspBillCode procedure through sql_table_GetBillCode, and returns
        /// whatever table that call yields.
        /// </summary>
        public override DataTable GetGetBillCodeFromGrasp(string DbName, string LoginID, string nWork, string BillType, string oldBillCode, string BillDate)
        {
            DataTable dt = new DataTable();
            Dictionary<string, object> dicinfo = new Dictionary<string, object>();
            dicinfo["nWork"] = nWork;
            dicinfo["BillType"] = BillType;
            dicinfo["BillDate"] = BillDate;
            dicinfo["oldBillCode"] = oldBillCode;
            dicinfo["BillCode"] = "";
            // Copy() produces a new DataTable with the same schema and rows, so the caller gets
            // its own table rather than the instance the helper returned.
            dt = SQLDBManger.getDbHelper(DbName).sql_table_GetBillCode("PR_Belrator_GetGraspBillCode", dt, dicinfo).Copy();
            return dt;
        }

        /// <summary>
        /// 获取报销金额
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="strWhere"></param>
        /// <param name="SignType">0 报销  1不报销</param>
        /// <returns></returns>
        public override DataSet GetListBySignType(string DbName, string strWhere, string SignType)
        {
            // The mapping is inverted: SignType "0" selects QianType '1' and "1" selects QianType
            // '0'. Any other value adds no QianType filter, so both kinds are returned.
            string strWhere2 = "";
            if (SignType == "0")
            {
                strWhere2 = " and s.QianType='1' ";
            }
            else if (SignType == "1")
            {
                strWhere2 = " and s.QianType='0' ";
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  s.LeaveAddress,s.Mileage,s.DayMileage ,s.BetweenTime ,s.LoadTime ,c.typeid Btypeid,S.QIANTYPE,S.ONLINETYPE,c.FullName FullName, EmployeeID,EmployeeName,DepartmentID,DepartmentName,Time,isnull(EndTime,'') EndTime,longitude,latitude,s.Address, ");
            strSql.Append(" Accuracy,s.obligate,s.obligate1,s.obligate2,s.obligate3,s.Comment   FROM Belrator_Signing s left join btype c ");
            strSql.Append("  on c.typeid  =s .BtypeID  where 1=1  " + strWhere2);
            // strWhere is appended raw after "where 1=1" and the QianType filter, so it has to
            // begin with a connector such as " and ...". A null strWhere throws on Trim.
            if (strWhere.Trim() != "")
            {
                strSql.Append("   " + strWhere);
            }
            // The GROUP BY lists every selected column, so it only merges rows that are identical
            // in all of them. Results are ordered by employee, then by time.
            strSql.Append("  group by  s.LeaveAddress,s.Mileage,s.DayMileage ,s.BetweenTime ,s.LoadTime ,c.typeid ,c.FullName, EmployeeID,EmployeeName,DepartmentID,DepartmentName,Time,EndTime,longitude,latitude,s.Address, ");
            strSql.Append(" Accuracy,s.obligate,s.obligate1,s.obligate2,s.obligate3,s.Comment,S.QIANTYPE,S.ONLINETYPE order by EmployeeID,Time ASC    ");
            return SQLDBManger.getDbHelper(DbName).Query(strSql.ToString());
        }

        /// <summary>
        /// Works in two phases. The first validates the product and writes the ptype row; any
        /// exception there returns "FAI", and a duplicate code or barcode returns a message string.
        /// The second rebuilds barcodes, update tag, colors, sizes, prices and image. It returns
        /// "SUC", or "FAI" if the tag or price steps throw, or "" if the product row is not found
        /// exactly once.
        /// </summary>
        public override string UpdatePtypeFZ(string DbName, UpdatePFZ UPback)
        {
            DbHelperSQL dataDB = SQLDBManger.getDbHelper(DbName);
            string returnstring = "";
            string FORMATID = "";
            Dictionary<string, object> dicinfo = new Dictionary<string, object>();
            DataTable dtms = new DataTable();
            // The prefix is written into the caller's object, so calling this twice with the same
            // instance stores the tag twice.
            UPback.Comment = "【果易修改】" + UPback.Comment;
            Dictionary<string, object> dicimgdata = new Dictionary<string, object>();
            // cspz stays "0" only when neither the color list nor the size list ends up as "1".
            string cspz = "0";
            try
            {
                // The code is a duplicate only if another non-deleted product already uses it; the
                // product itself is excluded. A hit returns before anything is written.
                string selectsql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + EscapeSqlLiteral(UPback.UserCode) + "' and TypeID!='" + EscapeSqlLiteral(UPback.PTypeID_) + "' AND  Deleted=0 ";
                DataTable dtnums = dataDB.Query(selectsql).Tables[0];
                if (int.Parse(dtnums.Rows[0][0].ToString()) > 0) { return "商品编号重复!"; }




                selectsql = " SELECT * FROM ptype WHERE TypeID='" + EscapeSqlLiteral(UPback.PTypeID_) + "' ";
                dtms = dataDB.Query(selectsql).Tables[0];

                selectsql = " SELECT * FROM ptype WHERE TypeID='" + EscapeSqlLiteral(UPback.PTypeID_) + "' ";
                dtms = dataDB.Query(selectsql).Tables[0];
                if (dtms.Rows.Count > 0)
                {
                    dtms.Rows[0]["IssueDate"].ToString();
                    dtms.Rows[0]["StopDate"].ToString();
                    dtms.Rows[0]["Standard"].ToString();
                    dtms.Rows[0]["Area"].ToString();
                }

                // Unlike the code check, this count also includes deleted products. The query runs
                // even for an empty barcode, but its result only matters when Barcode is
                // non-empty.
                selectsql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + EscapeSqlLiteral(UPback.Barcode) + "' and TypeID!='" + EscapeSqlLiteral(UPback.PTypeID_) + "'  ";
                dtms = dataDB.Query(selectsql).Tables[0];
                if (!string.IsNullOrEmpty(UPback.Barcode) && int.Parse(dtms.Rows[0][0].ToString()) > 0) { return "商品条码重复!"; }

                // 更新基本资料

                if (UPback.UserCode.ToString() != "")
                {
                    // These three single-column updates only run for non-empty values. A null
                    // UserCode, FullName or Barcode throws on ToString and ends in "FAI".
                    selectsql = " UPDATE ptype SET UserCode='" + EscapeSqlLiteral(UPback.UserCode) + "'   WHERE TypeID='" + EscapeSqlLiteral(UPback.PTypeID_) + "' ";
                    dataDB.ExecuteSql(selectsql);
                }

                if (UPback.FullName.ToString() != "")
                {
                    selectsql = " UPDATE ptype SET FullName='" + EscapeSqlLiteral(UPback.FullName) + "'   WHERE TypeID='" + EscapeSqlLiteral(UPback.PTypeID_) + "' ";
                    dataDB.ExecuteSql(selectsql);
                }

                if (UPback.Barcode.ToString() != "")
                {
                    selectsql = " UPDATE ptype SET BarCode='" + EscapeSqlLiteral(UPback.Barcode) + "'   WHERE TypeID='" + EscapeSqlLiteral(UPback.PTypeID_) + "' ";
                    dataDB.ExecuteSql(selectsql);
                }

                // FORMATID is the PlanId of the barcode plan whose PlanDetail matches BarPlan.
                // When there is no such plan or its PlanId is empty, it falls back to "1".
                DataTable dtpland = dataDB.Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + EscapeSqlLiteral(UPback.BarPlan) + "'").Tables[0];
                if (dtpland.Rows.Count > 0)
                {
                    if (dtpland.Rows[0][0].ToString() != "")
                    {
                        FORMATID = dtpland.Rows[0][0].ToString();
                    }
                    else
                    {
                        FORMATID = "1";
                    }
                }
                else
                {
                    FORMATID = "1";
                }


                string sql = "";
                if (UPback.ColorIdList.ToString().Trim() == "") { UPback.ColorIdList = "1"; }
                if (UPback.SizeIdList.ToString().Trim() == "") { UPback.SizeIdList = "1"; }
                // Empty lists have just been set to "1", and cspz follows from the pair. Both "1"
                // gives "3", only colors "1" gives "2", only sizes "1" gives "1", and neither
                // gives "0". Example: ColorIdList "1" with SizeIdList "2,3" gives "2".
                if (UPback.ColorIdList == "1")
                {
                    if (UPback.SizeIdList == "1")
                    {
                        cspz = "3";
                    }
                    else
                        cspz = "2";
                }
                else
                {
                    if (UPback.SizeIdList == "1")
                        cspz = "1";
                }



                // This full update writes every listed column whether or not its value is empty,
                // so an empty Standard or Area clears the stored value. Both Name and namepy take
                // NamePy.
                sql = "update ptype set Issuedate='" + EscapeSqlLiteral(UPback.Issuedate) + "',btypeid1='" + EscapeSqlLiteral(UPback.BTypeID_) + "',FullName='" + EscapeSqlLiteral(UPback.FullName) + "', FORMATID='" + FORMATID + "', Name='" + EscapeSqlLiteral(UPback.NamePy) + "',UserCode='" + EscapeSqlLiteral(UPback.UserCode) + "',Type='" + EscapeSqlLiteral(UPback.Type) + "',Standard='" + EscapeSqlLiteral(UPback.Standard) + "',Area='" + EscapeSqlLiteral(UPback.Area) + "', Comment='" + EscapeSqlLiteral(UPback.Comment) + "', namepy='" + EscapeSqlLiteral(UPback.NamePy) + "', Barcode='" + EscapeSqlLiteral(UPback.Barcode) + "', sizegroupid='" + EscapeSqlLiteral(UPback.Sizegroupid) + "', ColorIdList='" + EscapeSqlLiteral(UPback.ColorIdList) + "', SizeIdList='" + EscapeSqlLiteral(UPback.SizeIdList) + "' where TypeID='" + EscapeSqlLiteral(UPback.PTypeID_) + "'";

                // Only a negative result from ExcueNoQuery counts as failure. Any other value,
                // zero included, continues to the second phase.
                if (dataDB.ExcueNoQuery(sql) < 0)
                {
                    return "FAI";
                }
            }
            catch
            {
                // Any exception in validation or the main update returns "FAI" before any barcode,
                // color, size, price or image work starts.
                return "FAI";
            }


            try
            {
                // The product must now exist exactly once. Otherwise none of the dependent steps
                // run and the method returns the empty returnstring.
                string selectsql = "select typeid from ptype where typeid='" + EscapeSqlLiteral(UPback.PTypeID_) + "'  ";
                DataTable dtms1 = dataDB.Query(selectsql).Tables[0];
                if (dtms1.Rows.Count == 1)
                {

                    try
                    {
                        // Existing barcode rows are deleted, and GeneratePtypeBar then regenerates
                        // them from FORMATID, cspz and the normalized lists, with all attribute
                        // ids set to "0". Failures here are ignored so the later steps still run.
                        string Attred = " DELETE ptypebar  WHERE Ptypeid = '" + EscapeSqlLiteral(UPback.PTypeID_) + "'";
                        dataDB.ExcueNoQuery(Attred);

                        dicimgdata = new Dictionary<string, object>() { 
                                                                            {"Formatid",FORMATID},
                                                                            {"PtypeID",dtms1.Rows[0][0].ToString()},
                                                                            {"cspz",cspz},
                                                                            {"Barcode",UPback.Barcode},
                                                                            {"ColorIdList",UPback.ColorIdList.ToString()==""?"1":UPback.ColorIdList.ToString()},
                                                                            {"SizeIdList",UPback.SizeIdList==""?"1":UPback.SizeIdList.ToString()},
                                                                            {"AttributeId1","0"},
                                                                            {"AttributeId2","0"},
                                                                            {"AttributeId3","0"},
                                                                            {"AttributeId4","0"},
                                                                            {"AttributeId5","0"},
                                                                            {"AttributeId6","0"},
                                                                            {"AttributeId7","0"},
                                                                            {"AttributeId8","0"},
                                                                            {"Btypeid",""},
                                                                            {"mode",""},
                                                                            {"Standard",""},
                                                                            {"type",""}
                                                                    };
                        dataDB.sql_table_run80U("GeneratePtypeBar", dicimgdata);

                    }
                    catch { }

                    try
                    {

                        // Fetches a new update tag for the "Ptype" base type through
                        // XW_GetUpdateTag and stamps it on the row. If this throws, the colors,
                        // sizes, prices and image are all skipped and the result is "FAI".
                        dicinfo = new Dictionary<string, object>() { { "BaseType", "Ptype" }, { "UpdateTag", "" } };
                        DataTable dt = new DataTable();
                        dt = dataDB.sql_table_updatebtype("XW_GetUpdateTag", dt, dicinfo).Copy();
                        string sql = "   UPDATE ptype SET UpdateTag='" + dt.Rows[0][0].ToString() + "' WHERE TypeId='" + EscapeSqlLiteral(UPback.PTypeID_) + "';  ";
                        dataDB.ExecuteSql(sql);



                        try
                        {
                            //颜色
                            if (UPback.ColorIdList.Trim().Length > 0)
                            {
                                // Each id is deleted and then inserted, so the pair exists exactly
                                // once. Colors the product already had but that are not in the
                                // list are kept. Example: "2,5" writes two pairs. Because of the
                                // earlier normalization, an empty list from the caller inserts
                                // color "1". Split does not trim, so "2, 5" yields " 5".
                                if (UPback.ColorIdList.Contains(","))
                                {
                                    string[] ColorArrg = UPback.ColorIdList.Split(new char[] { ',' });
                                    for (int i = 0; i < ColorArrg.Length; i++)
                                    {
                                        dataDB.ExecuteSql("delete from PtypeColor where PtypeId='" + EscapeSqlLiteral(UPback.PTypeID_) + "' and ColorId='" + EscapeSqlLiteral(ColorArrg[i]) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + EscapeSqlLiteral(UPback.PTypeID_) + "','" + EscapeSqlLiteral(ColorArrg[i]) + "' ) ");
                                    }
                                }
                                else
                                {
                                    dataDB.ExecuteSql("delete from PtypeColor where PtypeId='" + EscapeSqlLiteral(UPback.PTypeID_) + "' and ColorId='" + EscapeSqlLiteral(UPback.ColorIdList) + "' ; INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + EscapeSqlLiteral(UPback.PTypeID_) + "','" + EscapeSqlLiteral(UPback.ColorIdList) + "' ) ");
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            //尺码
                            if (UPback.SizeIdList.Trim().Length > 0)
                            {
                                // Sizes follow the same rule as colors: delete-then-insert for
                                // each id, with no removal of other sizes. An empty list from the
                                // caller was turned into "1" earlier.
                                if (UPback.SizeIdList.Contains(","))
                                {
                                    string[] SizeArrg = UPback.SizeIdList.Split(new char[] { ',' });
                                    for (int i = 0; i < SizeArrg.Length; i++)
                                    {
                                        dataDB.ExecuteSql("delete from PtypeSize where PtypeId='" + EscapeSqlLiteral(UPback.PTypeID_) + "' and SizeId='" + EscapeSqlLiteral(SizeArrg[i]) + "' ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + EscapeSqlLiteral(UPback.PTypeID_) + "','" + EscapeSqlLiteral(SizeArrg[i]) + "' ) ");
                                    }
                                }
                                else
                                {
                                    dataDB.ExecuteSql("delete from PtypeSize where PtypeId='" + EscapeSqlLiteral(UPback.PTypeID_) + "' and SizeId='" + EscapeSqlLiteral(UPback.SizeIdList) + "' ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + EscapeSqlLiteral(UPback.PTypeID_) + "','" + EscapeSqlLiteral(UPback.SizeIdList) + "') ");
                                }
                            }
                        }
                        catch { }
                        try
                        {
                            // Rebuilds ColorIdList from every PtypeColor row of the product,
                            // joined with commas and with the trailing comma removed. Each id
                            // passes through FLOAT on its way to varchar. No rows gives ''.
                            // Because colors are only ever added, the stored list can hold more
                            // ids than the caller sent. Order follows the SELECT, which has no
                            // ORDER BY.
                            dataDB.ExecuteSql(@" DECLARE @StrColorID VARCHAR(3000);
                                                                    DECLARE @LinkStr VARCHAR(100);
                                                                    SET @StrColorID = '';
                                                                    SET @LinkStr=',';
                                                                    SELECT @StrColorID = @StrColorID+Cast(Cast(ColorId as FLOAT) as varchar(20))+@LinkStr  FROM PtypeColor WHERE PtypeId='" + EscapeSqlLiteral(UPback.PTypeID_) + @"'
                                                                    UPDATE Ptype SET ColorIdList=CASE WHEN Len(@StrColorID)>0 THEN SUBSTRING(@StrColorID,1,Len(@StrColorID)-1)  ELSE '' END 
                                                                    WHERE TypeID='" + EscapeSqlLiteral(UPback.PTypeID_) + "'");
                            // Same rebuild for SizeIdList from PtypeSize.
                            dataDB.ExecuteSql(@" DECLARE @StrSizeID VARCHAR(3000);
                                                                    DECLARE @LinkStr VARCHAR(100);
                                                                    SET @StrSizeID = '';
                                                                    SET @LinkStr=',';
                                                                    SELECT @StrSizeID = @StrSizeID+Cast(Cast(SizeID as FLOAT) as varchar(20))+@LinkStr  FROM PtypeSize WHERE PtypeId='" + EscapeSqlLiteral(UPback.PTypeID_) + @"'
                                                                    UPDATE Ptype SET SizeIdList=CASE WHEN Len(@StrSizeID)>0 THEN SUBSTRING(@StrSizeID,1,Len(@StrSizeID)-1)  ELSE '' END 
                                                                    WHERE TypeID='" + EscapeSqlLiteral(UPback.PTypeID_) + "' ");
                        }
                        catch (Exception) { }



                        // A null PriceList throws here and the method returns "FAI". Everything
                        // written before that point stays in place.
                        foreach (PriceList pl in UPback.PriceList)
                        {
                            // A blank value becomes "0" only for the direct Ptype column updates
                            // below.
                            string priceValue = string.IsNullOrWhiteSpace(pl.PriceValue) ? "0" : pl.PriceValue;

                            string priceType = pl.PriceType;
                            //最低价
                            if (pl.PriceType == "88881")
                            {
                                string stypeMiniunm = "UPDATE Ptype SET MininumPrice='" + EscapeSqlLiteral(priceValue) + "' WHERE TypeID='" + EscapeSqlLiteral(UPback.PTypeID_) + "'";
                                dataDB.ExecuteSql(stypeMiniunm);
                                priceType = "ZDSJ";
                            }

                            //零售价
                            if (pl.PriceType == "RetailPrice")
                            {
                                string stypeMiniunm = "UPDATE Ptype SET RetailPrice='" + EscapeSqlLiteral(priceValue) + "' WHERE TypeID='" + EscapeSqlLiteral(UPback.PTypeID_) + "'";
                                dataDB.ExecuteSql(stypeMiniunm);
                                priceType = "LSSJ1";
                            }




                            // A blank value deletes the stored price row for the mapped type. A
                            // non-blank value builds the fzWriteBasePrice parameters from the raw
                            // PriceValue, not the "0" default.
                            if (string.IsNullOrWhiteSpace(pl.PriceValue))
                            {
                                string priceDelete = "DELETE  ptypeprice WHERE ptypeid = '" + EscapeSqlLiteral(UPback.PTypeID_) + "' AND PriceTypeid='" + EscapeSqlLiteral(priceType) + "'";
                                dataDB.ExecuteSql(priceDelete);
                            }
                            else
                            {
                                dicimgdata = new Dictionary<string, object>()
                                {   { "priceTypeid", priceType },  { "Ptypeid", UPback.PTypeID_ },{ "price", pl.PriceValue } };
                            }
                            dataDB.sql_table_runfzz("fzWriteBasePrice", dicimgdata);
                        }


                        //imagebyte
                        if (UPback.Img != "")
                        {
                            // A malformed base64 string throws here. The whole image block is then
                            // skipped, but the method still reports "SUC".
                            try
                            {
                                byte[] imagebyte = Convert.FromBase64String(UPback.Img);
                                // The old image path is read before its row is replaced, so that
                                // the old file can be removed once the new row exists.
                                string ImagePath = ImageClass.SavePtypeImage(imagebyte, DbName);
                                string stypeImagePath = "select ImageUrl FROM  Belrator_PtypeImage where PtypeID_='" + EscapeSqlLiteral(UPback.PTypeID_) + "' and NubCount='1'";
                                DataTable dtimageu = dataDB.Query(stypeImagePath).Tables[0];


                                string sql1 = " delete from Belrator_PtypeImage where NubCount='1' and PtypeID_='" + EscapeSqlLiteral(UPback.PTypeID_) + "';  insert into Belrator_PtypeImage (PtypeID_,NubCount,ImageUrl,xiwamaxtime) values ('" + EscapeSqlLiteral(UPback.PTypeID_) + "','1','" + ImagePath + "',CONVERT(VARCHAR(50),GETDATE(),121))";

                                // The old file is deleted only when the delete-and-insert batch
                                // reported affected rows and an old record was found.
                                if (dataDB.ExcueNoQuery(sql1) > 0 && dtimageu.Rows.Count > 0 && dtimageu != null)
                                {
                                    ImageClass.DeletedPtypeImage(dtimageu.Rows[0]["ImageUrl"].ToString());
                                }

                                // The raw image bytes go through the @image parameter. The
                                // PTypeGraph row is first inserted with only PTypeID and then
                                // filled with the Graph data by the update.
                                SqlParameter[] prams = { new SqlParameter("@image", imagebyte) };
                                sql = "insert into PTypeGraph (PTypeID)  values ('" + dtms1.Rows[0][0].ToString() + "') ";
                                dataDB.ExecuteSql(sql);
                                sql = " update    PTypeGraph  set PTypeID='" + dtms1.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dtms1.Rows[0][0].ToString() + "'";
                                dataDB.ExecuteSql(sql.ToString(), prams);
                            }
                            catch { }
                        }
                        // This is reached even when the barcode, color, size or image sub-steps
                        // failed, because their catch blocks are empty.
                        returnstring = "SUC";
                    }
                    catch
                    {
                        returnstring = "FAI";
                    }
                }
            }
            catch
            {
                returnstring = "FAI";
            }
            // Returns "" when the product row count was not exactly one.
            return returnstring;
        }


        /// <summary>
        /// 判断单据中的数据是否完整
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="billnumberid"></param>
        public override bool IfDataTrue(string DbName, string billnumberid, string BillType)
        {
            // true means some part of the bill is missing. false is returned only when every
            // lookup finds its rows.
            bool rd = false;
            // GetBillcode throws when the bill number has no index row. A NULL Vchcode becomes ""
            // and counts as missing.
            string Vchcode = GetBillcode(DbName, billnumberid);
            if (Vchcode == "")
            {
                rd = true;
                return rd;
            }
            string DlySql = "";
            string ProSql = "";
            // Collection and payment bills need just one BakDly row. Every other type needs at
            // least one BakDly row with PHRows other than '0', and each of those needs at least
            // one BakDlyDetaiL row with the same PHRows and DlyOrder. Example: two such rows where
            // the second has no details returns true at the second.
            if (BillType == "CollectionBill" || BillType == "PayBill")
            {
                // Vchcode is placed unquoted, so the text has to be a bare number.
                DlySql = " SELECT PHRows,DlyOrder FROM BakDly where Vchcode=" + Vchcode + " ";
                if (SQLDBManger.getDbHelper(DbName).Query(DlySql).Tables[0].Rows.Count < 1)
                {
                    rd = true;
                    return rd;
                }
            }
            else
            {
                DlySql = " SELECT PHRows,DlyOrder FROM BakDly where Vchcode=" + Vchcode + " and  PHRows!='0' ";
                DataTable dt = SQLDBManger.getDbHelper(DbName).Query(DlySql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ProSql = " SELECT CostTotal,PHRows,* FROM BakDlyDetaiL where PHRows='" + dt.Rows[i]["PHRows"].ToString() + "' and DlyOrder='" + dt.Rows[i]["DlyOrder"].ToString() + "'; ";
                        if (SQLDBManger.getDbHelper(DbName).Query(ProSql).Tables[0].Rows.Count < 1)
                        {
                            rd = true;
                            return rd;
                        }
                    }
                }
                else
                {
                    rd = true;
                    return rd;
                }
            }
            return rd;

        }


        /// <summary>
        /// Returns the Vchcode of the newest index row for the bill number, chosen by highest num.
        /// With no row, Rows[0] throws, and a NULL value comes back as "".
        /// </summary>
        public string GetBillcode(string DbName, string billnumberid)
        {
            string DlySql = "";
            DlySql = " select top 1 Vchcode from Belrator_BillIndex  where BillNumberID='" + EscapeSqlLiteral(billnumberid) + "'  order by num desc ";
            return SQLDBManger.getDbHelper(DbName).Query(DlySql).Tables[0].Rows[0][0].ToString();
        }


        /// <summary>
        /// 判断单据转换草稿单是否存在
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="billnumberid"></param>
        /// <param name="billtypeid"></param>
        /// <returns></returns>
        public override bool IfEXistsBillcode(string DbName, string billnumberid, string billtypeid)
        {
            // Takes the BillCode of the newest index row and looks for a dlyndx row with that
            // Number and draft='2'. With no index row, no second query runs and the result is
            // false.
            bool ifexits = false;
            string strsql = "";
            string strsql2 = "";
            strsql = " select top 1 BillCode from Belrator_BillIndex  where BillNumberID='" + EscapeSqlLiteral(billnumberid) + "'  order by num desc ";
            DataTable dr = SQLDBManger.getDbHelper(DbName).Query(strsql).Tables[0];
            if (dr.Rows.Count > 0)
            {
                strsql2 = " select top 1 * from dlyndx where Number='" + EscapeSqlLiteral(dr.Rows[0][0]) + "' AND draft='2' ";
            }
            if (strsql2 != "")
                if (SQLDBManger.getDbHelper(DbName).Query(strsql2).Tables[0].Rows.Count > 0)
                {
                    ifexits = true;
                }
            return ifexits;
        }



        /// <summary>
        /// 判断订单是否完结
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="billtype"></param>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        public override bool IfoverExists(string DbName, string billtype, string vchcode)
        {
            // The count is only built for BuyOrder and SaleOrder. Any positive number of finished
            // (IsOver=1) DlyNdxOrder rows for the voucher gives true.
            StringBuilder strsql = new StringBuilder();
            // IsOver=1  完结
            if (billtype == "BuyOrder" || billtype == "SaleOrder")
            {
                strsql.Append("  SELECT count(*) count  FROM dbo.DlyNdxOrder where " +
                   "  vchcode='" + EscapeSqlLiteral(vchcode) + "' AND IsOver=1   ");
            }
            bool ifexits = false;
            DataTable dr9 = SQLDBManger.getDbHelper(DbName).Query(strsql.ToString()).Tables[0];
            if (dr9.Rows.Count > 0)
            {
                if (int.Parse(dr9.Rows[0][0].ToString()) > 0) ifexits = true;
            }
            return ifexits;
        }


        /// <summary>
        /// 判断订单是否已被使用
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="billtype"></param>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        public override bool IfusedExists(string DbName, string billtype, string vchcode)
        {
            // For the two order types, sums ToQty over the voucher's BakDlyOrder rows and rounds
            // to a whole number before parsing. Example: 0.4 + 0.3 = 0.7 rounds to 1, which gives
            // true. With no rows, SUM is NULL, the text is empty and int.Parse throws.
            StringBuilder strsql = new StringBuilder();
            if (billtype == "BuyOrder" || billtype == "SaleOrder")
            {
                strsql.Append(" SELECT  CAST(SUM(ToQty)  AS DECIMAL(10,0)) AS ToQty FROM BakDlyOrder WHERE " +
                    " vchcode='" + EscapeSqlLiteral(vchcode) + "' ");
            }
            bool ifexits = false;
            DataTable dr10 = SQLDBManger.getDbHelper(DbName).Query(strsql.ToString()).Tables[0];
            if (dr10.Rows.Count > 0)
            {
                if (int.Parse(dr10.Rows[0][0].ToString()) > 0) ifexits = true;
            }
            return ifexits;
        }

        /// <summary>
        /// 判断单据草稿单是否已被使用
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="billtype"></param>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        public override bool IfztExists(string DbName, string billtype, string vchcode)
        {
            // Order types count any dlyndxorder row for the voucher. Other types count DlyNdx rows
            // with draft='1'. A count above zero gives true.
            StringBuilder strsql = new StringBuilder();
            if (billtype == "BuyOrder" || billtype == "SaleOrder")
            {
                strsql.Append("select count(*) count from dlyndxorder ");
                strsql.Append(" where vchcode='" + EscapeSqlLiteral(vchcode) + "'   ");
            }
            else
            {
                strsql.Append("select count(*) count from DlyNdx ");
                strsql.Append(" where vchcode='" + EscapeSqlLiteral(vchcode) + "' and draft='1' ");
            }
            bool ifexits = false;
            //判断订单是否已经使用
            DataTable dr10 = SQLDBManger.getDbHelper(DbName).Query(strsql.ToString()).Tables[0];
            if (dr10.Rows.Count > 0)
            {
                if (int.Parse(dr10.Rows[0][0].ToString()) > 0) ifexits = true;
            }
            return ifexits;
        }



    }
}
