/*
 * Creates a product in one named SQL Server database, with its colour and size links, barcode,
 * prices and image, and builds payment and stock-movement summaries for a date range. InsertPtype
 * first runs the FzInsertP procedure. It then finds the new row's typeid by user code and full
 * name, and every later step keys on that id. GetListFZ calls GetUserPower for the login before it
 * reads the PNum, KNum, BNum and SNum limits it puts into each query. It fills two tables through
 * its ref parameters and returns a third, all filtered by the same dates and branch list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;


namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 果易二代数据接口
    /// </summary>
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Turns any value into text and doubles each apostrophe so it can sit inside a
        /// single-quoted SQL literal; for example O'Neil becomes O''Neil. Convert.ToString gives an
        /// empty string for null.
        /// </summary>
        private static string SqlText(object value)
        {
            return System.Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Returns the new product's typeid, or the text UsercodeRepeat or BarCodeRepeat when that
        /// user code or barcode is already in Ptype. Bar generation, colour and size links, the
        /// update tag, prices and image run only when the lookup after the insert finds exactly one
        /// row. Bar generation, links, update tag and image are each wrapped so their errors are
        /// swallowed. The price steps are not wrapped, so an error there reaches the caller.
        /// </summary>
        public override string  InsertPtype(string DbName, Model.JsonClass.InsertP UPback)
        {
            // Every query in this method goes through this helper except the update-tag call,
            // which fetches its own helper for the same name.
            DbHelperSQL dbbase = SQLDBManger.getDbHelper(DbName);
            Dictionary<string, object> parameters2 = new Dictionary<string, object>();

            DataTable dt = new DataTable();

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The marker is prepended before the duplicate checks run, so UPback.Comment is
            // already changed when a duplicate is rejected.
            UPback.Comment = "【果易新增】" + UPback.Comment;
            // A failure in either duplicate check is swallowed and the method carries on to the
            // insert as if no duplicate existed.
            try
            {
                // An empty user code skips this check entirely.
                if (UPback.UserCode.ToString() != "")
                {
                    string sql = "  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + SqlText(UPback.UserCode) + "'  ";
                    // COUNT(*) returns exactly one row, so Rows[0][0] is present; any count above
                    // zero rejects the product.
                    if (int.Parse(dbbase.Query(sql).Tables[0].Rows[0][0].ToString()) > 0)
                        return "UsercodeRepeat";
                }
                if (UPback.Barcode.ToString() != "")
                {
                    // The barcode is checked only after the user code passes, so when both are
                    // taken the result is UsercodeRepeat.
                    string  sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(UPback.Barcode) + "'   ";
                    if (int.Parse(dbbase.Query(sql).Tables[0].Rows[0][0].ToString()) > 0)
                        return "BarCodeRepeat";
                }
            }
            catch
            { }
            // formatid becomes the PlanId of the barcode plan whose PlanDetail equals cnStr,
            // falling back to 1 when no plan matches or the PlanId is empty.
            string formatid = "";
            string cnStr = "";
            // BarPlan codes 1, 2 and 3 map to fixed plan descriptions; any other value is used as
            // the description itself, so a caller may send the description text directly.
            if (UPback.BarPlan == "1")
            {
                cnStr = "商品";
            }
            else if (UPback.BarPlan == "2")
            {
                cnStr = "商品+颜色+尺码";
            }
            else if (UPback.BarPlan == "3")
            {
                cnStr = "商品+尺码+颜色";
            }
            else
            {
                cnStr = UPback.BarPlan;
            }
            // Only the first matching plan row is used.
            DataTable dtPid = dbbase.Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlText(cnStr) + "'").Tables[0];
            if (dtPid.Rows.Count > 0)
            {
                if (dtPid.Rows[0][0].ToString() != "")
                {
                    formatid = dtPid.Rows[0][0].ToString();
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
            // cspz records which of colour and size lists are real. After blank lists default to
            // 1: both equal to 1 gives 3, colour 1 with other sizes gives 2, other colours with
            // size 1 gives 1, and both real gives 0. For example ColorIdList 2,5 with an empty
            // SizeIdList turns the size list into 1 and yields 1.
            string cspz = "0";

            // The defaults are written back into UPback, so the later bar generation and colour
            // and size inserts see 1 rather than an empty list.
            if (UPback.ColorIdList.ToString().Trim() == "")
            {
                UPback.ColorIdList = "1";
            }
            if (UPback.SizeIdList.ToString().Trim() == "")
            {
                UPback.SizeIdList = "1";
            }
            if (UPback.ColorIdList == "1")
            {
                if (UPback.SizeIdList == "1")
                {
                    cspz = "3";

                }
                else
                {
                    cspz = "2";
                }
            }
            else
            {
                if (UPback.SizeIdList == "1")
                {
                    cspz = "1";
                }
            }

            // The procedure receives every column by name. Most are fixed defaults, Name is filled
            // from NamePy, UnitRate1 is fixed at 1 and UnitRate2 comes from UnitRate3.
            parameters["Parid"] = UPback.Parid;
            parameters["dbname"] = "PTYPE";
            parameters["FullName"] = UPback.FullName;
            parameters["Name"] = UPback.NamePy;
            parameters["UserCode"] = UPback.UserCode;
            parameters["Standard"] = UPback.Standard;
            parameters["Type"] = UPback.Type;
            parameters["Area"] = UPback.Area;
            parameters["Unit1"] = UPback.Unit1;
            parameters["Unit2"] = UPback.Unit2;
            parameters["UnitRate1"] = "1";
            parameters["UnitRate2"] = UPback.UnitRate3;
            parameters["preprice1"] = 0;
            parameters["preprice2"] = 0;
            parameters["preprice3"] = 0;
            parameters["preprice4"] = 0;
            parameters["retailprice"] = 0;
            parameters["minprice"] = 0;
            parameters["LifeMonth"] = "1";
            parameters["LifeDay"] = "1";
            parameters["CostMode"] = "0";
            parameters["Comment"] = UPback.Comment;
            parameters["namepy"] = UPback.NamePy;
            parameters["Barcode"] = UPback.Barcode;
            parameters["sizegroupid"] = UPback.Sizegroupid;
            parameters["colorgroupid"] = "1";
            parameters["breakwarn"] = "0";
            parameters["Formatid"] = formatid;
            parameters["cspz"] = cspz;
            parameters["backRec"] = "";
            parameters["material"] = "";
            parameters["season"] = "";
            parameters["category"] = "";
            parameters["year"] = "";
            parameters["trade"] = "";
            parameters["stop"] = "";
            parameters["discount"] = "1";
            parameters["discount1"] = "1";
            parameters["discount2"] = "1";
            parameters["discount3"] = "1";
            parameters["newtypeid"] = "";
            // StopDate is 90 days after Issuedate when one is given, else a fixed far-future date.
            // Convert.ToDateTime throws on an unparseable Issuedate, and this line is outside any
            // try, so the whole call fails then.
            parameters["StopDate"] = !string.IsNullOrEmpty(UPback.Issuedate) ? System.Convert.ToDateTime(UPback.Issuedate).AddDays(90.0).ToString("yyyy-MM-dd") : "2050-12-31";
            parameters["ColorIdList"] = UPback.ColorIdList;
            parameters["SizeIdList"] = UPback.SizeIdList;
            parameters["iPa1"] = "0";
            parameters["iPa2"] = "0";
            parameters["iPa3"] = "0";
            parameters["iPa4"] = "0";
            // An empty Issuedate becomes today's date in yyyy-MM-dd form.
            parameters["Issuedate"] = !string.IsNullOrEmpty(UPback.Issuedate) ? UPback.Issuedate : DateTime.Now.ToString("yyyy-MM-dd");
            parameters["btypeid"] = UPback.BTypeID_;
            parameters["changerule"] = "3";
            parameters["Custom1"] = "";
            parameters["Custom2"] = "";
            parameters["Custom3"] = "";
            parameters["Custom4"] = "";
            parameters["Custom5"] = "";
            parameters["singleunit"] = "0";
            parameters["BuyUnit"] = "1";
            parameters["SaleUnit"] = "1";
            parameters["PhUnit"] = "1";
            parameters["GoodsUnit"] = "1";
            parameters["AttributeId1"] = "0";
            parameters["AttributeId2"] = "0";
            parameters["AttributeId3"] = "0";
            parameters["AttributeId4"] = "0";
            parameters["AttributeId5"] = "0";
            parameters["AttributeId6"] = "0";
            parameters["AttributeId7"] = "0";
            parameters["AttributeId8"] = "0";
            parameters["AttributeId9"] = "0";
            parameters["AttributeId10"] = "0";
            parameters["AttributeId11"] = "0";
            parameters["AttributeId12"] = "0";
            parameters["AttributeId13"] = "0";
            parameters["AttributeId14"] = "0";
            parameters["AttributeId15"] = "0";
            parameters["AttributeId16"] = "0";
            parameters["UseGoodNumber"] = "0";
            parameters["UseGoodValidDate"] = "0";
            parameters["AutoGoodNumber"] = "0";
            parameters["ValidDay"] = "0";
            parameters["OrderLength"] = "4";
            parameters["GoodsNumberRuleID"] = "0";
            parameters["DUUnit"] = "";
            parameters["StockType"] = "0";
            parameters["AccountingCourses"] = "0000100001";
            parameters["operatorid"] = "";
            parameters["brandid"] = "";
            parameters["lengths"] = "";
            parameters["widths"] = "";
            parameters["heights"] = "";
            parameters["roughweight"] = "";
            parameters["netweight"] = "";
            parameters["volume"] = "";
            parameters["buyday"] = "0";
            parameters["computation"] = "0";
            parameters["integral2"] = "0";
            // The insert's result table is kept in dt; the new product's id is found by the
            // following query rather than from this result.
            dt = dbbase.sql_table_fznet93("FzInsertP", dt, parameters).Copy();

            // The new typeid is found by matching user code and full name together.
            string work = "select typeid from ptype where usercode='" + SqlText(UPback.UserCode) + "' and fullname='" + SqlText(UPback.FullName) + "' ";
            DataTable dta = dbbase.Query(work).Tables[0];
            // Later steps run only for a single match; otherwise they are skipped and the first
            // row's id is returned below.
            if (dta.Rows.Count == 1)
            {


                //这里插入规格条码
                string addbarsql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dta.Rows[0][0].ToString() + "' and TypeID!='" + dta.Rows[0][0].ToString() + "'  ";
                // Bar generation runs only when no other Ptype row has a BarCode equal to the new
                // typeid, and its errors are ignored.
                if (int.Parse(dbbase.Query(addbarsql).Tables[0].Rows[0][0].ToString()) <= 0)
                {

                    try
                    {
                        // Bar generation gets cspz 0 here whatever value was computed for the
                        // insert; the empty-list fallbacks to 1 repeat the earlier defaulting.
                        parameters = new Dictionary<string, object>() 
                            {
                                {"Formatid",formatid}, {"PtypeID",dta.Rows[0][0].ToString()},{"cspz","0"},
                                {"Barcode",UPback.Barcode},{"ColorIdList",UPback.ColorIdList.ToString()=="" ? "1":UPback.ColorIdList.ToString()},{"SizeIdList",UPback.SizeIdList ==""? "1":UPback.SizeIdList.ToString()},
                                {"AttributeId1","0"},{"AttributeId2","0"},{"AttributeId3","0"},{"AttributeId4","0"},
                                {"AttributeId5","0"},{"AttributeId6","0"},{"AttributeId7","0"},{"AttributeId8","0"},
                                {"AttributeId9","0"},{"AttributeId10","0"},{"AttributeId11","0"},{"AttributeId12","0"},
                                {"AttributeId13","0"},{"AttributeId14","0"},{"AttributeId15","0"},{"AttributeId16","0"},
                                {"Btypeid",""},{"mode",""},{"AttributeFlagId","0"}
                            };
                        dbbase.sql_table_runfz("GeneratePtypeBar", parameters);

                    }
                    catch
                    { }
                }


                // Because the list was defaulted to 1 earlier, the length test always passes, so a
                // product sent without colours still gets a PtypeColor row for ColorId 1.
                try
                {
                    if (UPback.ColorIdList.Trim().Length > 0)
                    {
                        if (UPback.ColorIdList.Contains(","))
                        {
                            // Each comma-separated piece becomes its own row; for example 2,5
                            // gives rows for 2 and 5. An error on one insert ends the loop for the
                            // rest, because the loop sits inside the try.
                            string[] color = UPback.ColorIdList.Split(',');
                            for (int i = 0; i < color.Length; i++)
                            {
                                dbbase.ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dta.Rows[0][0].ToString() + "','" + SqlText(color[i]) + "', '0' ) ");
                            }
                        }
                        else
                        {
                            // A list without commas is inserted whole as a single ColorId.
                            dbbase.ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dta.Rows[0][0].ToString() + "','" + SqlText(UPback.ColorIdList) + "', '0' ) ");
                        }
                    }
                }
                catch
                { }

                try
                {
                    // Same rules as for colours: the defaulted list always passes the length test,
                    // so a product without sizes gets a PtypeSize row for SizeId 1, and 1,3 gives
                    // two rows.
                    if (UPback.SizeIdList.Trim().Length > 0)
                    {
                        if (UPback.SizeIdList.Contains(","))
                        {
                            string[] size = UPback.SizeIdList.Split(',');
                            for (int i = 0; i < size.Length; i++)
                            {
                                dbbase.ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dta.Rows[0][0].ToString() + "','" + SqlText(size[i]) + "', '0' ) ");
                            }
                        }
                        else
                        {
                            dbbase.ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dta.Rows[0][0].ToString() + "','" + SqlText(UPback.SizeIdList) + "', '0' ) ");
                        }
                    }
                }
                catch
                { }



         


                //果易商品更新时间 Ptype表
                string updatetagSql = "SELECT  MAX(UpdateTag) UpdateTag FROM Ptype  ";
                // MAX without GROUP BY returns one row even when nothing matches, with a null that
                // ToString turns into an empty string, so this test passes whenever the query
                // succeeds.
                DataTable dtUpdaettag = dbbase.Query(updatetagSql).Tables[0];
                if (dtUpdaettag.Rows.Count > 0)
                {
                    try
                    {
                        Dictionary<string, object> dicParas = new Dictionary<string, object>
                        {
                  {"cMode",  "P"},
                 {"nUpdateTag",dtUpdaettag.Rows[0]["UpdateTag"].ToString()}
                        };

                        // The update-tag procedure runs with mode P and the current highest
                        // UpdateTag on a separate helper for the same database name; its errors
                        // are ignored.
                        DbHelperSQL tempDB = SQLDBManger.getDbHelper(DbName);
                        tempDB.sql_table_runfzzbar("xw_GetBasicData", dicParas);

                    }
                    catch
                    { }
                }

                //删除价格
                parameters = new Dictionary<string, object> 
                    {
                        {"ptypeid",dta.Rows[0][0].ToString()}
                    };
                // DeletePtypePrice runs before the price loop writes anything, and neither is
                // inside a try, so an error here stops the method before the image step.
                dbbase.sql_table_runfz("DeletePtypePrice", parameters);

                //果易价格方案
                foreach (Model.JsonClass.PriceList pList in UPback.PriceList)
                {
                    // Price type 88881 only sets Ptype.MininumPrice and writes no base price;
                    // every other type goes through fzWriteBasePrice.
                    if (pList.PriceType == "88881")
                    {
                        string sqlprice = "UPDATE Ptype SET MininumPrice='" + SqlText(pList.PriceValue) + "' WHERE TypeID='" + dta.Rows[0][0].ToString() + "'";
                        dbbase.ExecuteSql(sqlprice);
                    }
                    else
                    {
                        // pid starts as the request's own price type and is replaced only for
                        // RetailPrice.
                        string pid = pList.PriceType;

                        // RetailPrice both updates Ptype.RetailPrice and is written as a base
                        // price under the id LSSJ1.
                        if (pList.PriceType == "RetailPrice")//门店零售价
                        {
                            string sqlprice = "UPDATE Ptype SET RetailPrice='" + SqlText(pList.PriceValue) + "' WHERE TypeID='" + dta.Rows[0][0].ToString() + "'";
                            dbbase.ExecuteSql(sqlprice);
                            pid = "LSSJ1";

                        }
                        parameters = new Dictionary<string, object> 
                    {
                        {"priceTypeid",pid},
                        {"Ptypeid",dta.Rows[0][0].ToString()},{"price",pList.PriceValue}
                    };
                        dbbase.sql_table_runfzz("fzWriteBasePrice", parameters);
                    }
                }


                //果易图片
                if (UPback.Img != "")
                {
                    //调用 图片方法
                    try
                    {
                        // The base64 text is decoded and stored through ImageClass.SavePtypeImage,
                        // whose returned URL is recorded. A bad base64 string throws
                        // FormatException into the empty catch, which leaves the product without
                        // an image but still returns its id.
                        string ptypeid = dta.Rows[0][0].ToString();
                        byte[] data = System.Convert.FromBase64String(UPback.Img.ToString());
                        string urlstr = ImageClass.SavePtypeImage(data, DbName);
                        //检索是否存在图片，如果存在则删掉
                        string newUrSql = "select ImageUrl FROM  Belrator_PtypeImage where PtypeID_='" + ptypeid + "' and NubCount='1'";
                        // The old slot-1 URL is read before the delete-and-insert batch runs, so
                        // its file can still be found afterwards.
                        DataTable newUrlDt = dbbase.Query(newUrSql).Tables[0];
                        string midSql = " delete from Belrator_PtypeImage where NubCount='1' and PtypeID_='" + ptypeid +
                                        "';  insert into Belrator_PtypeImage (PtypeID_,NubCount,ImageUrl,xiwamaxtime) values ('" + ptypeid +
                                        "','1','" + urlstr + "',CONVERT(VARCHAR(50),GETDATE(),121))";
                        // The old file is removed only when the batch reported affected rows and
                        // an old URL was found; only slot NubCount 1 is touched.
                        if (dbbase.ExcueNoQuery(midSql) > 0 && newUrlDt.Rows.Count > 0 && newUrlDt != null)
                        {
                            ImageClass.DeletedPtypeImage(newUrlDt.Rows[0]["ImageUrl"].ToString());
                        }
                        //电脑端面板图片
                        SqlParameter[] ParametersOrders ={
                                                   new SqlParameter("@image",data)
                                               };
                        // The desktop picture goes in two steps: insert a row for the id, then set
                        // Graph from the @image parameter, so the bytes travel as a binary
                        // parameter rather than as SQL text. If the insert throws, the update is
                        // skipped with it.
                        midSql = "insert into PTypeGraph (PTypeID)  values ('" + ptypeid + "') ";
                        dbbase.ExecuteSql(midSql);
                        midSql = " update    PTypeGraph  set PTypeID='" + ptypeid + "',Graph=@image  where PTypeID ='" + ptypeid + "'";
                        dbbase.ExecuteSql(midSql.ToString(), ParametersOrders);

                    }
                    catch (Exception)
                    {
                    }
                }
                // Returns the new typeid as text.
                return dta.Rows[0][0].ToString();

            }

            // Reached when the lookup did not return exactly one row.
            return dta.Rows[0][0].ToString();
        }
        /// <summary>
        /// Returns per-day, per-stock totals for purchases, sales and both kinds of return. Through
        /// the ref parameters it also fills atypeDt with the accounts that had payment movements
        /// and dts with per-day, per-stock, per-account payment totals.
        /// </summary>
        public override DataTable GetListFZ(string DbName, string editionname, string stypeid, string StartTime, string EndTime, string type, string LoginID, ref DataTable atypeDt, ref DataTable dts)
        {
            // GetUserPower is called before any of the PNum, KNum, BNum or SNum values below are
            // read.
            GetUserPower(DbName, LoginID);

            DbHelperSQL dbService = SQLDBManger.getDbHelper(DbName);

            // The bounds sit inside quoted literals with >= and <=, so both ends of the range are
            // included as given.
            StartTime = SqlText(StartTime);
            EndTime = SqlText(EndTime);

            // dlyWhere joins the product, stock and btype limit fragments. It and the SNum
            // fragment are placed between the FROM/JOIN clause and WHERE, so whatever they return
            // must be valid in that position.
            string dlyWhere = GetLimitSqlStr(PNum, "PNum", "a.PtypeId", LoginID) + GetLimitSqlStr(KNum, "KNum", "a.ktypeId", LoginID) + GetLimitSqlStr(BNum, "BNum", "a.btypeId", LoginID);
            // Each dlya line is split into six payment columns and six return columns, chosen by
            // vchtype, account prefix and a zfbpay_ or wxpay_ comment prefix. Vchtype 12 counts on
            // the sale side when b.total is non-negative and on the return side when negative.
            // Lines whose twelve columns are all zero are dropped, and GROUP BY leaves one row per
            // account and name.
            string sql = @"SELECT p.AtypeId,a.FullName 
                                    FROM  (
                                                SELECT  b.KtypeId  ,a.date,a.AtypeId, a.BranchId,
                                                            (case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100003%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as xjSum, 
                                                            (case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as yhSum, 
                                                            (case when a.atypeid = '000040000300006' then a.total else 0 end ) as djqSum, -(case when a.atypeid = '0000299999' then a.total else 0 end 	) as czkSum,
                                                            (case when   (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as zfbSum, 
                                                            (case when  (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_' then a.total else 0 end ) as wxSum  , 
                                                            -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100003%'and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnxjSum, 
                                                            -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnyhSum, 
                                                            -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid = '000040000300006' then a.total else 0 end ) as ReturndjqSum, 
                                                            (case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))  and a.atypeid = '0000299999' then a.total else 0 end ) as ReturnczkSum,
                                                            -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0)) and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as ReturnzfbSum, 
                                                            -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0)) and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_'  then a.total else 0 end ) as ReturnwxSum
                                                FROM dlya a   
                                                        JOIN dlyndx b on a.vchcode =b.vchcode 
                                                        " + dlyWhere + GetLimitSqlStr(SNum, "SNum", "B.BranchId", LoginID) + @"
                                                WHERE  a.Date>='" + StartTime + "' AND a.DATE<='" + EndTime + @"'
                                                        AND exists(select 1  from dbo.Employee FilterE  WHERE b.EtypeId = FilterE.TypeId)   
                                                        AND EXISTS(SELECT 1 FROM dbo.VchType vt WHERE vt.vchtype = a.vchtype) AND b.KtypeId!='' 
                                                        " + StrConverToWhereLikes("B.BranchId", stypeid) + @"
                                    ) p  
                                    INNER JOIN Atype a ON p.BranchId=a.BranchID AND p.AtypeId=a.TypeID  
                                    WHERE    p.xjSum <> 0  OR p.yhSum<>0   OR p.djqSum<>0  OR p.czkSum<>0 OR p.zfbSum<>0 OR p.wxSum<>0
                                            OR p.ReturnxjSum <> 0  OR p.ReturnyhSum<>0   OR p.ReturndjqSum<>0  OR p.ReturnczkSum<>0 OR p.ReturnzfbSum<>0 OR p.ReturnwxSum<>0  
                                    GROUP BY p.AtypeId,a.FullName ";

            // atypeDt lists each account that had any non-zero payment or return amount in the
            // range, once.
            atypeDt = dbService.QueryTable(sql);

            // Uses the same per-line split, grouped by date, stock and account. total takes the
            // first non-zero net column in the order xj, yh, djq, czk, zfb, wx; nets of 0, 80 and
            // 20 for the first three give 80, and all zeros give NULL. Return columns are negated,
            // so a vchtype 13 xj line of total T has ReturnxjSum -T and adds T to the net.
            sql = @"	SELECT p.KtypeId,p.Date,p.AtypeId,a.FullName,
                                    CASE WHEN SUM(xjSum-ReturnxjSum) <>0 THEN SUM(xjSum-ReturnxjSum)    
                                    WHEN SUM(yhSum-ReturnyhSum) <>0 THEN SUM(yhSum-ReturnyhSum)     
                                    WHEN SUM(djqSum-ReturndjqSum) <>0 THEN SUM(djqSum-ReturndjqSum)    
                                    WHEN SUM(czkSum-ReturnczkSum) <>0 THEN SUM(czkSum-ReturnczkSum)     
                                    WHEN SUM(zfbSum-ReturnzfbSum) <>0 THEN SUM(zfbSum-ReturnzfbSum)   
                                    WHEN SUM(wxSum-ReturnwxSum) <>0 THEN SUM(wxSum-ReturnwxSum) END  AS total
                            FROM (
                                        SELECT  b.KtypeId  ,a.date,a.AtypeId, a.BranchId, 
                                                        (case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100003%' and left(a.comment,7) <> 'zfbpay_' 
                                                        and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as xjSum,   
                                                        (case when (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as yhSum,   
                                                        (case when a.atypeid = '000040000300006' then a.total else 0 end ) as djqSum, 
                                                        -(case when a.atypeid = '0000299999' then a.total else 0 end 	) as czkSum,  
                                                        (case when   (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as zfbSum, 
                                                        (case when  (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_' then a.total else 0 end ) as wxSum  , 
                                                        -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100003%'and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnxjSum, 
                                                        -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnyhSum,
                                                        -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid = '000040000300006' then a.total else 0 end ) as ReturndjqSum, 
                                                        (case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )   and a.atypeid = '0000299999' then a.total else 0 end ) as ReturnczkSum, 
                                                        -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))   and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as ReturnzfbSum, 
                                                        -(case when (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))    and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_'  then a.total else 0 end ) as ReturnwxSum
                                        FROM dlya a  
                                                    JOIN dlyndx b on a.vchcode =b.vchcode 
                                                    " + dlyWhere + GetLimitSqlStr(SNum, "SNum", "B.BranchId", LoginID) + @"
                                        WHERE  a.Date>='" + StartTime + "' AND a.DATE<='" + EndTime + @"'
                                                AND EXISTS(SELECT 1  FROM dbo.Employee FilterE  where b.EtypeId = FilterE.TypeId)    
                                                AND EXISTS(SELECT 1 FROM dbo.VchType vt WHERE vt.vchtype = a.vchtype) AND b.KtypeId!=''  
                                                " + StrConverToWhereLikes("B.BranchId", stypeid) + @"
                             ) p  
                            INNER JOIN Atype a ON p.BranchId=a.BranchID AND p.AtypeId=a.TypeID 
                            WHERE   p.xjSum <> 0  OR p.yhSum<>0   OR p.djqSum<>0  OR p.czkSum<>0 OR p.zfbSum<>0 OR p.wxSum<>0
                                    OR p.ReturnxjSum <> 0  OR p.ReturnyhSum<>0   OR p.ReturndjqSum<>0  OR p.ReturnczkSum<>0 OR p.ReturnzfbSum<>0 OR p.ReturnwxSum<>0 
            	            GROUP BY p.date ,p.KtypeId ,p.AtypeId,a.FullName ";
            // dts holds one row per date, stock and account.
            dts = dbService.QueryTable(sql);


            // Four grouped subqueries over DlyData each fill one pair of quantity and amount
            // columns and put '0' in the rest: purchases (vchtype 34, or 6 with Usedtype 1), sales
            // (11, 24 with Usedtype 2, or 12), sale returns (24 with Usedtype 1, or 45) and
            // purchase returns (6). The outer query sums them per date and stock, applying abs to
            // every pair but purchases. TrueTotal is absolute sales minus absolute sale returns;
            // 500 and -120 give 380.
            sql = @"SELECT A.Date BillDate,A.KtypeId KtypeID,stock.FullName KtypeName  ,SUM(abs(A.SALEQYT)) saleqty ,SUM(abs(A.SALETOTAL)) saletotal,  
                                 SUM((A.JINQYT)) purchaseqty,SUM((A.JINTOTAL)) purchasetotal,sum(abs(A.saletuiqty)) saletuiqty,sum(abs(a.saletuitotal)) saletuitotal, 
                                 SUM(abs(A.purtuiqty))  purchasetuiqty,sum(abs(a.purtuitotal))  purchasetuitotal, 
                                 SUM(abs(A.SALETOTAL))-sum(abs(A.saletuitotal))  TrueTotal 
                         FROM ( 
                                     SELECT DATE,KtypeId,SUM(Qty) JINQYT,SUM(Tax_total) JINTOTAL,'0' SALEQYT,'0' SALETOTAL,'0' saletuiqty, '0' saletuitotal,'0' purtuiqty, '0' purtuitotal  
                                     FROM  DlyData a 
                                                " + dlyWhere + GetLimitSqlStr(SNum, "SNum", "a.BranchId", LoginID) + @"  
                                     WHERE  (Vchtype='34'  or (Vchtype='6' and Usedtype='1' ))   
                                                 AND a.Date>='" + StartTime + "' AND a.DATE<='" + EndTime + @"'
                                                 " + StrConverToWhereLikes("a.BranchId", stypeid) + @"
                                     GROUP BY  DATE,KtypeId 
                         UNION 
                                     SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL,SUM(Qty) SALEQYT,SUM(Tax_total) SALETOTAL,'0' saletuiqty, '0' saletuitotal,'0' purtuiqty, '0' purtuitotal 
                                     FROM DlyData a 
                                                " + dlyWhere + GetLimitSqlStr(SNum, "SNum", "a.BranchId", LoginID) + @" 
                                     WHERE (Vchtype='11'      OR (vchtype='24'   and Usedtype='2'  )   or Vchtype='12'     )
                                                AND a.Date>='" + StartTime + "' AND a.DATE<='" + EndTime + @"'
                                                 " + StrConverToWhereLikes("a.BranchId", stypeid) + @"
                                     GROUP BY  DATE,KtypeId 
                         UNION
                                     SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL, '0'  SALEQYT,'0' SALETOTAL,SUM(Qty) saletuiqty, SUM(Tax_total) saletuitotal ,'0' purtuiqty, '0' purtuitotal 
                                     FROM DlyData a 
                                                " + dlyWhere + GetLimitSqlStr(SNum, "SNum", "a.BranchId", LoginID) + @" 
                                     WHERE ( (Vchtype='24' and Usedtype='1' )    or Vchtype='45')  
                                                AND a.Date>='" + StartTime + "' AND a.DATE<='" + EndTime + @"'
                                                 " + StrConverToWhereLikes("a.BranchId", stypeid) + @"
                                     GROUP BY  DATE,KtypeId 
                         UNION 
                                     SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL, '0'  SALEQYT,'0' SALETOTAL,'0' saletuiqty,  '0' saletuitotal ,SUM(Qty) purtuiqty, SUM(Tax_total) purtuitotal
                                     FROM DlyData a 
                                               " + dlyWhere + GetLimitSqlStr(SNum, "SNum", "a.BranchId", LoginID) + @" 
                                     WHERE Vchtype='6' 
                                                 AND a.Date>='" + StartTime + "' AND a.DATE<='" + EndTime + @"'
                                                 " + StrConverToWhereLikes("a.BranchId", stypeid) + @"
                                     GROUP BY  DATE,KtypeId 
                         ) A  
                        LEFT JOIN stock on stock.typeid=A.KtypeId 
                        GROUP BY A.Date,A.KtypeId,stock.FullName ";

            // The LEFT JOIN keeps stock ids that have no row in the stock table, with a null
            // KtypeName.
            DataTable dt = dbService.QueryTable(sql);

            return dt;
        }
    }
}
