/*
 * Runs three phone-interface operations against the company database that DbName selects through
 * SQLDBManger.getDbHelper. InsertPtype checks for a duplicate user code or barcode, derives a
 * barcode format id and a colour/size code, and calls the FzInsertP procedure. It then finds the
 * new product again by user code and full name, and attaches barcodes, colour and size lists,
 * prices and an optional image to that TypeID. GetListFZ loads the login's permissions, fills two
 * ref tables with per-account receipt totals, and returns per-date, per-warehouse purchase and
 * sale figures. AddBtype inserts a customer through FzInsertB and records it in edit and review
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {


        

        /// <summary>
        /// Returns "UsercodeRepeat" or "BarCodeRepeat" when a duplicate is found. Otherwise it
        /// returns the TypeID of the product row that matches the user code and full name after the
        /// insert. The follow-up steps (barcodes, colours, sizes, prices, image) run only when that
        /// lookup matches exactly one row.
        /// </summary>
        public override string InsertPtype(string DbName,  Model.JsonClass.InsertP UPback)
        {
            // Every query, procedure call and update in this method goes through this one helper,
            // so all steps act on the same database.
            DbHelperSQL phoneyh = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);
            Dictionary<string, object> _pram = new Dictionary<string, object>();
            DataTable dt_data = new DataTable();
            // Reused three times: first for FzInsertP, then rebuilt for GeneratePtypeBar, and
            // again for the price procedures.
            Dictionary<string, object> _param = new Dictionary<string, object>();
            // The prefix is added before Comment is copied into the FzInsertP parameters, so the
            // stored comment always starts with it.
            UPback.Comment = "【果易新增】" + UPback.Comment;

            //判断商品编号是否存在
            try
            {
                // An empty user code skips this check. A null one throws inside the try, and the
                // empty catch then skips both duplicate checks.
                if (UPback.UserCode.ToString() != "")
                {
                    string sqlTPypeCode = "  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + EscapeSqlValue(UPback.UserCode) + "'  ";
                    // COUNT(*) always returns exactly one row, so cell [0][0] holds the count. Any
                    // count above zero stops the insert.
                    if (int.Parse(phoneyh.Query(sqlTPypeCode).Tables[0].Rows[0][0].ToString()) > 0)
                    {
                        return "UsercodeRepeat";
                    }
                }
                // The barcode is checked only after the user code passes, so a duplicate user code
                // returns before this query runs.
                if (UPback.Barcode.ToString() != "")
                {
                    string sqlTPypeCode = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + EscapeSqlValue(UPback.Barcode) + "'   ";
                    if (int.Parse(phoneyh.Query(sqlTPypeCode).Tables[0].Rows[0][0].ToString()) > 0)
                    {
                        return "BarCodeRepeat";
                    }
                }
            }
            catch 
            {
            }


            // Barcode plan id for FzInsertP and GeneratePtypeBar. It falls back to "1" when no
            // plan matches.
            string _Formatid = "";
            string _format_bar = "";
            // BarPlan codes "1" to "3" map to fixed plan descriptions. Any other value is used as
            // the description text itself and is looked up as is.
            if (UPback.BarPlan=="1")
            {
                _format_bar = "商品";
            }
            else if (UPback.BarPlan == "2") 
            {
                _format_bar = "商品+颜色+尺码";
            }
            else if (UPback.BarPlan == "3")
            {
                _format_bar = "商品+尺码+颜色";
            }
            else
            {
                _format_bar = UPback.BarPlan;
            }
            // Only the first matching PlanId is used. Example: BarPlan "2" with no BarCodePlan row
            // for its description leaves _Formatid at "1".
            DataTable dt_bar = phoneyh.Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + EscapeSqlValue(_format_bar) + "'").Tables[0];
            // An empty PlanId cell is handled the same way as no row at all: both give "1".
            if (dt_bar.Rows.Count > 0)
            {
                if (dt_bar.Rows[0][0].ToString() != "")
                {
                    _Formatid = dt_bar.Rows[0][0].ToString();
                }
                else
                {
                    _Formatid = "1";
                }
            }
            else
            {
                _Formatid = "1";
            }
            // Code for which of the colour and size lists are the single default "1". Both "1"
            // gives "3", only colour "1" gives "2", only size "1" gives "1", and neither gives
            // "0". Example: ColorIdList "3,5" and SizeIdList "1" give "1".
            string _cspz = "0";
            // Blank or whitespace-only lists become "1" before _cspz is chosen. Because of this,
            // the colour and size insert steps below always have at least one id to insert.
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
                    _cspz = "3";
                }
                else
                {
                    _cspz = "2";
                }
            }
            else
            {
                if (UPback.SizeIdList == "1")
                {
                    _cspz = "1";
                }
            }


            // FzInsertP parameters. Most are fixed defaults; the price fields are zero here and
            // are written later from PriceList once the TypeID is known.
            _param["Parid"] = UPback.Parid;
            _param["dbname"] = "PTYPE";

            _param["FullName"] = UPback.FullName;
            // Name is filled from NamePy, the same value that goes into namepy.
            _param["Name"] = UPback.NamePy;
            _param["UserCode"] = UPback.UserCode;
            _param["Standard"] = UPback.Standard;
            _param["Type"] = UPback.Type;
            _param["Area"] = UPback.Area;
            _param["Unit1"] = UPback.Unit1;
            _param["Unit2"] = UPback.Unit2;
            _param["UnitRate1"] = "1";
            // UnitRate2 takes UnitRate3 from the request. UnitRate1 is fixed at "1".
            _param["UnitRate2"] = UPback.UnitRate3;
            _param["preprice1"] = "0";
            _param["preprice2"] = "0";
            _param["preprice3"] = "0";
            _param["preprice4"] = "0";
            _param["retailprice"] = "0";
            _param["minprice"] = "0";
            _param["LifeMonth"] = "1";
            _param["LifeDay"] = "1";
            _param["CostMode"] = "0";
            _param["Comment"] = UPback.Comment;
            _param["namepy"] = UPback.NamePy;
            _param["Barcode"] = UPback.Barcode;
            _param["sizegroupid"] = UPback.Sizegroupid;
            _param["colorgroupid"] = "1";
            _param["breakwarn"] = "0";
            _param["Formatid"] = _Formatid;
            _param["cspz"] = _cspz;
            _param["backRec"] = "";
            _param["material"] = "";
            _param["season"] = "";
            _param["category"] =  "";
            _param["year"] = "";
            _param["trade"] = "";
            _param["stop"] = "";
            _param["discount"] = "1";
            _param["discount1"] = "1";
            _param["discount2"] = "1";
            _param["discount3"] = "1";
            _param["newtypeid"] = "";
            // StopDate is 90 days after Issuedate, or the fixed far date when Issuedate is empty.
            // An unparseable Issuedate throws here, outside any try, and ends the method.
            _param["StopDate"] = string.IsNullOrEmpty(UPback.Issuedate) ?  "2050-12-31" : Convert.ToDateTime(UPback.Issuedate).AddDays(90).ToString("yyyy-MM-dd");
            _param["ColorIdList"] = UPback.ColorIdList;
            _param["SizeIdList"] = UPback.SizeIdList;
            _param["iPa1"] = "0";
            _param["iPa2"] = "0";
            _param["iPa3"] = "0";
            _param["iPa4"] = "0";
            // Issuedate defaults to today in yyyy-MM-dd format.
            _param["Issuedate"] = string.IsNullOrEmpty(UPback.Issuedate) ? DateTime.Now.ToString("yyyy-MM-dd") :UPback.Issuedate;
            _param["btypeid"] = UPback.BTypeID_;
            _param["changerule"] = "3";
            _param["Custom1"] = "";
            _param["Custom2"] = "";
            _param["Custom3"] = "";
            _param["Custom4"] = "";
            _param["Custom5"] = "";
            _param["singleunit"] = "0";
            _param["BuyUnit"] = "1";
            _param["SaleUnit"] = "1";
            _param["PhUnit"] = "1";
            _param["GoodsUnit"] = "1";
            _param["AttributeId1"] = "";
            _param["AttributeId2"] = "";
            _param["AttributeId3"] = "";
            _param["AttributeId4"] = "";
            _param["AttributeId5"] = "";
            _param["AttributeId6"] = "";
            _param["AttributeId7"] = "";
            _param["AttributeId8"] = "";


            




            // The result table is copied, but the new product's TypeID is taken from the lookup
            // below rather than from this result.
            dt_data = phoneyh.sql_table_fzpu("FzInsertP", dt_data, _param).Copy();
            // Finds the inserted product by the user code and full name pair, so the follow-up
            // steps depend on that pair matching a single row.
            string sql = "select typeid from ptype where usercode='" + EscapeSqlValue(UPback.UserCode) + "' and fullname='" + EscapeSqlValue(UPback.FullName) + "' ";
            DataTable ptypeTable = phoneyh.Query(sql).Tables[0];
            // Exactly one match runs all the follow-up steps. More than one match skips to the
            // final return of the first TypeID.
            if (ptypeTable.Rows.Count == 1)
            {
                // Counts other products whose BarCode equals the new TypeID. GeneratePtypeBar runs
                // only when that count is zero.
                string sqlTPypeCode = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + ptypeTable.Rows[0][0].ToString() + "' and TypeID!='" + ptypeTable.Rows[0][0].ToString() + "'  ";
                if (int.Parse(phoneyh.Query(sqlTPypeCode).Tables[0].Rows[0][0].ToString()) <= 0)
                {
                    try
                    {
                        // cspz is fixed at "0" here, unlike the computed value sent to FzInsertP.
                        // All attribute ids are "0", and the lists are already normalised, so the
                        // "1" fallbacks repeat that rule.
                        _param = new Dictionary<string, object>
                        {
                            {"Formatid",_Formatid},
                        {"PtypeID",ptypeTable.Rows[0][0].ToString()},
                        {"cspz","0"},
                        {"Barcode",UPback.Barcode},
                        {"ColorIdList",UPback.ColorIdList.ToString()==""?"1":UPback.ColorIdList.ToString()},
                        {"SizeIdList",UPback.SizeIdList==""?"1":UPback.SizeIdList.ToString()},
                        {"AttributeId1","0"},{"AttributeId2","0"},{"AttributeId3","0"},{"AttributeId4","0"},{"AttributeId5","0"},{"AttributeId6","0"}
                        ,{"AttributeId7","0"},{"AttributeId8","0"},{"AttributeId9","0"},{"AttributeId10","0"},{"AttributeId11","0"},{"AttributeId12","0"}
                        ,{"AttributeId13","0"},{"AttributeId14","0"}
                        ,{"AttributeId15","0"},{"AttributeId16","0"}
                        ,{"Btypeid",""},{"mode",""},{"AttributeFlagId","0"}
                    };


                        // Any failure here is discarded so that the colour, size and price steps
                        // still run.
                        phoneyh.sql_table_runfz("GeneratePtypeBar", _param);
                    }
                    catch { }
                }

                //颜色
                try
                {
                    // A comma-separated list is split and each id gets its own PtypeColor row.
                    // Example: "3,5" inserts two rows, 3 and 5. A list without a comma inserts one
                    // row.
                    if (UPback.ColorIdList.Trim().Length > 0)
                    {
                        if (UPback.ColorIdList.Contains(","))
                        {
                            string[] allalcolor = UPback.ColorIdList.Split(',');
                            for (int i = 0; i < allalcolor.Length; i++)
                            {
                                // The loop is inside one try, so a failing insert stops the
                                // remaining colour ids but does not stop the size step.
                                phoneyh.ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + ptypeTable.Rows[0][0].ToString() + "','" + EscapeSqlValue(allalcolor[i]) + "' ) ");
                            }

                        }
                        else
                        {
                            phoneyh.ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + ptypeTable.Rows[0][0].ToString() + "','" + EscapeSqlValue(UPback.ColorIdList) + "' ) ");
                        }
                    }
                }
                catch { }

                //尺码
                try
                {
                    // Same handling as the colour list, writing to PtypeSize. Example: "1" inserts
                    // one row with SizeId 1.
                    if (UPback.SizeIdList.Trim().Length > 0)
                    {
                        if (UPback.SizeIdList.Contains(","))
                        {
                            string[] allalSize = UPback.SizeIdList.Split(',');
                            for (int i = 0; i < allalSize.Length; i++)
                            {
                                phoneyh.ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + ptypeTable.Rows[0][0].ToString() + "','" + EscapeSqlValue(allalSize[i]) + "' ) ");
                            }

                        }
                        else
                        {
                            phoneyh.ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + ptypeTable.Rows[0][0].ToString() + "','" + EscapeSqlValue(UPback.SizeIdList) + "' ) ");
                        }
                    }
                }
                catch { }




               
                // Existing prices for the product are deleted before PriceList is written, so the
                // list replaces all earlier price rows.
                _param = new Dictionary<string, object>
                    {
                        {"ptypeid",ptypeTable.Rows[0][0].ToString()},
                    };


                phoneyh.sql_table_runfz("DeletePtypePrice", _param);
                foreach (Model.JsonClass.PriceList p1 in UPback.PriceList)
                {
                    // The price id sent to fzWriteBasePrice defaults to the PriceType text. Two
                    // types are renamed below.
                    string price = p1.PriceType;
                    // Type "88881" is also written to the MininumPrice column, and its price id
                    // becomes ZDSJ.
                    if (p1.PriceType == "88881")
                    {
                        string sql1 = "UPDATE Ptype SET MininumPrice='" + EscapeSqlValue(p1.PriceValue) + "' WHERE TypeID='" + ptypeTable.Rows[0][0].ToString() + "'";
                        phoneyh.ExecuteSql(sql1);
                        price = "ZDSJ";
                    }
                    // RetailPrice is also written to the RetailPrice column, and its price id
                    // becomes LSSJ1. AddBtype uses the same mapping for the customer price type.
                    if (p1.PriceType == "RetailPrice")
                    {
                        string sql1 = "UPDATE Ptype SET RetailPrice='" + EscapeSqlValue(p1.PriceValue) + "' WHERE TypeID='" + ptypeTable.Rows[0][0].ToString() + "'";
                        phoneyh.ExecuteSql(sql1);
                        price = "LSSJ1";
                    }
                    _param = new Dictionary<string, object>
                    {
                        {"priceTypeid",price},
                        {"Ptypeid",ptypeTable.Rows[0][0].ToString()},
                        {"price",p1.PriceValue}
                    };
                    // Each list entry writes one base price row. This call has no try, so a
                    // failure ends the method before the image step.
                    phoneyh.sql_table_runfzz("fzWriteBasePrice", _param);
                }
                // The image step runs only for a non-empty Img. It sits inside a try, so bad
                // base64 or a storage error leaves the product saved, and its TypeID is still
                // returned.
                if (UPback.Img != "")
                {
                    try
                    {
                        string _typeid = ptypeTable.Rows[0][0].ToString();
                        // The decoded bytes are used twice: for the stored image file and for the
                        // Graph column below.
                        byte[] bit = Convert.FromBase64String(UPback.Img);
                        // The path returned here becomes the new ImageUrl for image slot NubCount
                        // 1.
                        string str_imgroot = ImageClass.SavePtypeImage(bit, DbName);

                        // The old slot-1 URL is read before the row is replaced, so that file can
                        // be deleted once the new row is written.
                        var rename_mut = @"select ImageUrl FROM  Belrator_PtypeImage where PtypeID_='" + _typeid + "' and NubCount='1'";
                        var dt_rename_Sql = phoneyh.Query(rename_mut).Tables[0];


                        // Deletes and re-inserts the slot-1 row in one batch. The timestamp uses
                        // SQL Server style 121.
                        string rename_w = @" delete from Belrator_PtypeImage where NubCount='1' and PtypeID_='" + _typeid + "';" +
                            @"  insert into Belrator_PtypeImage (PtypeID_,NubCount,ImageUrl,xiwamaxtime) values ('" + _typeid + "','1','" + str_imgroot + "',CONVERT(VARCHAR(50),GETDATE(),121))";

                        // The old image file is deleted only when the batch changed rows and an
                        // earlier URL existed.
                        if (phoneyh.ExcueNoQuery(rename_w) > 0 && dt_rename_Sql.Rows.Count > 0 && dt_rename_Sql != null)
                        {
                            //删除原有的url
                            ImageClass.DeletedPtypeImage(dt_rename_Sql.Rows[0]["ImageUrl"].ToString());

                        }




                        //图片
                        SqlParameter[] parameterss = new SqlParameter[]{
                            new SqlParameter("@image",bit)
                            };

                        


                        // A bare PTypeGraph row is inserted first. The update then sets the binary
                        // Graph through the @image parameter instead of through SQL text.
                        sql = @"insert into PTypeGraph (PTypeID)  values ('" + _typeid + "') ";

                        phoneyh.ExecuteSql(sql);
                        sql = @" update    PTypeGraph  set PTypeID='" + _typeid + "',Graph=@image  where PTypeID ='" + _typeid + "'";

                        phoneyh.ExecuteSql(sql.ToString(), parameterss);
                    }
                    catch
                    {
                    }
                }
                // The TypeID of the newly inserted product.
                return ptypeTable.Rows[0][0].ToString();
            }
            else
            {
                // Reached when the lookup did not match exactly one row; returns the first row's
                // TypeID without the follow-up steps.
                return ptypeTable.Rows[0][0].ToString();
            }
        }


        /// <summary>
        /// Returns purchase, sale and return quantities and totals per date and warehouse. atypeDt
        /// receives the accounts with any non-zero receipt or return amount. dts receives the net
        /// amount per date, warehouse and account. All three queries share the same limit and date
        /// filters.
        /// </summary>
        public override DataTable GetListFZ(string DbName, string editionname, string stypeid, string StartTime, string EndTime, string type, string LoginID, ref DataTable atypeDt, ref DataTable dts)
        {

            // Loads the login's permissions for this database. It runs before the PNum and KNum
            // limit clauses are built below.
            GetUserPower(DbName, LoginID);
            DbHelperSQL phoneyh = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);
            // Product and warehouse limit clauses for this login. They are spliced between the
            // FROM/JOIN and WHERE parts of every query below.
            string pnum_sql = GetLimitSqlStr(PNum, "PNum", "a.PtypeId ", LoginID) + GetLimitSqlStr(KNum, "KNum", "a.ktypeId ", LoginID);
            string where_sql = "";
            // Both branches build the same inclusive date range, so type does not change the
            // filter.
            if (type == "1")
            {
                where_sql = " AND a.Date>='" + EscapeSqlValue(StartTime) + "' AND a.DATE<='" + EscapeSqlValue(EndTime) + "'";
            }
            else
            {
                where_sql = " AND a.Date>='" + EscapeSqlValue(StartTime) + "' AND a.DATE<='" + EscapeSqlValue(EndTime) + "'";
            }
            // Adds the branch filter built from stypeid.
            where_sql += StrConverToWhereLikes("a.branchid", stypeid);

            // The inner query splits each dlya row into six receipt columns and six return
            // columns. Receipts are voucher types 11 and 24, or 12 with a non-negative total;
            // returns are 13 and 45, or 12 with a negative total. Rows whose comment starts with
            // zfbpay_ or wxpay_ go only to their own columns, and rows with every column zero are
            // dropped. The outer query lists each remaining account once with its name.
            string _AtypeSql = @"SELECT p.AtypeId,a.FullName FROM (
                                          SELECT  b.KtypeId  ,a.date,a.AtypeId, a.BranchId,
                                                    (CASE WHEN (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100003%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as xjSum,
                                                    (CASE WHEN (a.vchtype in(11,24) or (a.vchtype =12 and b.total >= 0))  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as yhSum,
                                                    (CASE WHEN a.atypeid = '000040000300006' then a.total else 0 end ) as djqSum,
                                                    -(CASE WHEN a.atypeid = '0000299999' then a.total else 0 end 	) as czkSum,
                                                    (CASE WHEN   (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as zfbSum, 
                                                    (CASE WHEN  (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_' then a.total else 0 end ) as wxSum  ,
                                                    -(CASE WHEN (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100003%'and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnxjSum,
                                                    -(CASE WHEN (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid like '0000100004%' and left(a.comment,7) <> 'zfbpay_' and left(a.comment,6) <> 'wxpay_' then a.total else 0 end ) as ReturnyhSum,
                                                    -(CASE WHEN (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )  and a.atypeid = '000040000300006' then a.total else 0 end ) as ReturndjqSum,
                                                    (CASE WHEN (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0) )   and a.atypeid = '0000299999' then a.total else 0 end ) as ReturnczkSum,
                                                    -(CASE WHEN (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))   and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,7) = 'zfbpay_'  then a.total else 0 end ) as ReturnzfbSum,
                                                    -(CASE WHEN (a.vchtype in(13,45) or (a.vchtype =12 and b.total < 0))    and (a.atypeid like '0000100003%' or a.atypeid like '0000100004%' ) and left(a.comment,6) = 'wxpay_'  then a.total else 0 end ) as ReturnwxSum 
                                            FROM dlya a  
                                                    INNER JOIN dlyndx b on a.vchcode =b.vchcode 
                                                    " + pnum_sql + @"
                                            WHERE  a.iscarriage = 0    
                                                " + where_sql + @"
                                                AND EXISTS(select 1  FROM dbo.Employee FilterE  WHERE b.EtypeId = FilterE.TypeId)   
                                                AND EXISTS(SELECT 1 FROM dbo.VchType vt WHERE vt.vchtype = a.vchtype) AND b.KtypeId!='' 
                                ) p 
                    INNER JOIN Atype a ON p.BranchId=a.BranchID AND p.AtypeId=a.TypeID 
                    WHERE  p.xjSum <> 0  OR p.yhSum<>0   OR p.djqSum<>0  OR p.czkSum<>0 OR p.zfbSum<>0 OR p.wxSum<>0
                            OR p.ReturnxjSum <> 0  OR p.ReturnyhSum<>0   OR p.ReturndjqSum<>0  OR p.ReturnczkSum<>0 OR p.ReturnzfbSum<>0 OR p.ReturnwxSum<>0  
                    GROUP BY p.AtypeId,a.FullName ";
            atypeDt = phoneyh.QueryTable(_AtypeSql);
            // Per date, warehouse and account, total is the first non-zero net pair in the order
            // xj, yh, djq, czk, zfb, wx. Example: a net xj of 0 and a net yh of 50 give 50. When
            // all six pairs are zero, the CASE yields NULL.
            _AtypeSql = @"SELECT p.KtypeId,p.Date,p.AtypeId,a.FullName,  CASE WHEN SUM(xjSum-ReturnxjSum) <>0 THEN SUM(xjSum-ReturnxjSum) 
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
                                            INNER JOIN dlyndx b on a.vchcode =b.vchcode  
                                            " + pnum_sql + @"
                                        WHERE  a.iscarriage = 0   " + where_sql + @"
                                                AND EXISTS(SELECT 1  FROM dbo.Employee FilterE  WHERE b.EtypeId = FilterE.TypeId)   
                                                AND EXISTS(SELECT 1 FROM dbo.VchType vt WHERE vt.vchtype = a.vchtype) AND b.KtypeId!=''  
                            ) p  INNER JOIN Atype a ON p.BranchId=a.BranchID AND p.AtypeId=a.TypeID  
                            WHERE p.xjSum <> 0  OR p.yhSum<>0   OR p.djqSum<>0  OR p.czkSum<>0 OR p.zfbSum<>0 OR p.wxSum<>0
                            OR p.ReturnxjSum <> 0  OR p.ReturnyhSum<>0   OR p.ReturndjqSum<>0  OR p.ReturnczkSum<>0 OR p.ReturnzfbSum<>0 OR p.ReturnwxSum<>0 
                            GROUP BY p.date ,p.KtypeId ,p.AtypeId,a.FullName";
            dts = phoneyh.QueryTable(_AtypeSql);






            // Four grouped DlyData queries each fill one qty/total pair and put '0' in the others.
            // The UNION is then grouped by date and warehouse using absolute values, so the sign
            // of a voucher does not matter. TrueTotal is sale total minus sale-return total; for
            // example, 500 and 80 give 420. The warehouse name comes from a LEFT JOIN and is null
            // when no stock row matches.
            var sql = ""+
                        "SELECT A.Date BillDate,A.KtypeId KtypeID,stock.FullName KtypeName  ,SUM(abs(A.SALEQYT)) saleqty ,SUM(abs(A.SALETOTAL)) saletotal,"+
                                "SUM(abs(A.JINQYT)) purchaseqty,SUM(abs(A.JINTOTAL)) purchasetotal,sum(abs(A.saletuiqty)) saletuiqty,sum(abs(a.saletuitotal)) saletuitotal,"+
                                "SUM(abs(A.purtuiqty))  purchasetuiqty,sum(abs(a.purtuitotal))  purchasetuitotal, "+
                                "SUM(abs(A.SALETOTAL))-sum(abs(A.saletuitotal))  TrueTotal "+
                        "FROM ( "+
                                    "SELECT DATE,KtypeId,SUM(Qty) JINQYT,SUM(Tax_total) JINTOTAL,'0' SALEQYT,'0' SALETOTAL,'0' saletuiqty, '0' saletuitotal,'0' purtuiqty, '0' purtuitotal  "+
                                    "FROM DlyData a "+
                                            pnum_sql+ "  "+
                                    "WHERE  (Vchtype='34'  or (Vchtype='6' and Usedtype='1' )) "+ where_sql +
                                    "GROUP BY  DATE,KtypeId "+
                               "UNION "+
                                    "SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL,SUM(Qty) SALEQYT,SUM(BargainTotal) SALETOTAL,'0' saletuiqty, '0' saletuitotal,'0' purtuiqty, '0' purtuitotal "+
                                    "FROM DlyData a "+
                                            pnum_sql+" "+
                                    "WHERE (Vchtype='11'   OR (vchtype='24'   and Usedtype='2' )   or Vchtype='12')  "+ where_sql +
                                    "GROUP BY  DATE,KtypeId "+
                               "UNION "+
                                    "SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL, '0'  SALEQYT,'0' SALETOTAL,SUM(Qty) saletuiqty, SUM(Tax_total) saletuitotal ,'0' purtuiqty, '0' purtuitotal "+
                                    "FROM DlyData a "+
                                             pnum_sql+" "+
                                    "WHERE ( (Vchtype='24' and Usedtype='1' )    or Vchtype='45') "+ where_sql +
                                    "GROUP BY  DATE,KtypeId "+
                               "UNION "+
                                    "SELECT DATE,KtypeId,'0' JINQYT,'0' JINTOTAL, '0'  SALEQYT,'0' SALETOTAL,'0' saletuiqty,  '0' saletuitotal ,SUM(Qty) purtuiqty, SUM(Tax_total) purtuitotal "+
                                    "FROM DlyData a "+
                                             pnum_sql+" "+
                                    "WHERE Vchtype='6'  "+ where_sql +
                                    "GROUP BY  DATE,KtypeId "+
                        ") A "+
                        "LEFT JOIN stock on stock.typeid=A.KtypeId "+
                        "GROUP BY A.Date,A.KtypeId,stock.FullName";



            return phoneyh.QueryTable(sql);
        }


        /// <summary>
        /// Inserts a customer under Parid. Returns "-1" when the procedure's first cell equals
        /// Parid, the TypeID found by user code and full name otherwise, and "" when the procedure
        /// returns no rows. Any value other than "-1", including "", goes through the review and
        /// edit-record steps.
        /// </summary>
        public override string AddBtype(string DbName, string editionname, string Parid, string UserCode, string FullName, string TelAndAddress, string LinkMan1, string LinkMobile1, string LinkTel1, string LinkComment1, string pricetype, string ETypeID, string UpdateReason, string Image1, string Image2, string Image3, string Longitude, string Latitude, string Distance, string LineID, string loginid, string GatherBTypeID, string NamePY, string STypeID)
        {
            // FzInsertB parameters. Apart from the name, contact, comment and price type fields,
            // every value is a fixed default.
            Dictionary<string, object> _pram = new Dictionary<string, object>();
            DataTable dt_data = new DataTable();
            _pram["FullName"] = FullName;
            _pram["UserCode"] = UserCode;
            _pram["Name"] = FullName;
            // A null NamePY becomes "" so the procedure receives an empty string rather than null.
            if (string.IsNullOrEmpty(NamePY))
            {
                NamePY = "";
            }
            _pram["NamePy"] = NamePY;
            // The combined TelAndAddress value is stored as the address. The landline goes to Tel1
            // and the mobile number to Tel2.
            _pram["Address"] = TelAndAddress;
            _pram["Tel1"] = LinkTel1;
            _pram["Tel2"] = LinkMobile1;
            _pram["netAddress"] = string.Empty;
            _pram["Email"] = string.Empty;
            _pram["FaxNo"] = string.Empty;
            _pram["PostCode"] = string.Empty;
            _pram["Person"] = LinkMan1;
            _pram["Bank"] = string.Empty;
            _pram["Account"] = string.Empty;
            _pram["BarterRate"] = "0";
            _pram["BarterTerm"] = "0";
            _pram["usertype"] = "0";
            _pram["discount"] = "1";
            _pram["CanChang"] = string.Empty;
            _pram["IniChang"] = "0";
            _pram["TaxNo"] = "";
            _pram["Comment"] = LinkComment1;
            _pram["PriceChoose"] = "0";
            _pram["LimitBrow"] = 0;
            _pram["MarketDiscount"] = 0;
            _pram["CheckAndAccept"] = 0;
            _pram["ArUp"] = 0;
            _pram["ApUp"] = 0;
            _pram["ifSubstitute"] = 0;
            _pram["DiscountChoose"] = 0;
            // Same price type mapping as the PriceList handling in InsertPtype. The mapped value
            // is also passed to UpdateCustomerupdate below.
            if (pricetype == "RetailPrice")
            {
                //零售价
                pricetype = "LSSJ1";
            }
            _pram["BuyPricetype"] = pricetype;
            _pram["SalePriceid"] = string.Empty;
            _pram["discountid"] = string.Empty;
            _pram["MarketDiscountID"] = string.Empty;
            // Tax rate 17.0 and branch "00001" are fixed for every customer created here.
            _pram["TaxRate"] = 17.0;
            _pram["BranchID"] = "00001";
            _pram["OpID"] = 0;
            _pram["Days"] = 0;
            _pram["InRate"] = 100;
            _pram["OutRate"] = 100;
            _pram["MaxDays"] = 0;
            _pram["RateFlag"] = 0;
            _pram["CatchSMsg"] = 0;
            _pram["Custom1"] = "";
            _pram["Custom2"] = "";
            _pram["Custom3"] = "";
            _pram["Custom4"] = "";
            _pram["Custom5"] = "";
            _pram["Stop"] = 0;
            _pram["Birthday"] = "";
            _pram["BirthType"] = "2";




            string re = "";
            // Parid is passed separately from the parameter set. The first cell of the result
            // decides the outcome below.
            dt_data = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fz("FzInsertB", dt_data, _pram, Parid).Copy();
            if (dt_data.Rows.Count > 0)
            {
                // A first cell equal to Parid makes re "-1", which skips the whole follow-up
                // block.
                if (dt_data.Rows[0][0].ToString() == Parid)
                {
                    re = "-1";
                }
                else
                {
                    re = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sqltoname("select typeid from btype where usercode='" + EscapeSqlValue(UserCode) + "' and fullname='" + EscapeSqlValue(FullName) + "' ", 0);
                }
            }

            // Exceptions in the follow-up steps are discarded, so the customer id is returned even
            // if a later step fails.
            try
            {
                if (re != "-1")
                {
                    // The existence check and the update use the implementation chosen by
                    // editionname. The insert branch uses this class's own
                    // UpdateCustomerinsertdatashenhe.
                    BasePhoneInterface BPH = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);


                    if (BPH.UpdateCustomerifexists(DbName, re)) //判断客户修改审核表是否有该客户且未审核 有则更新 
                    {
                        // TelAndAddress and LinkMobile1 are each passed for two parameters. The
                        // boolean result has no effect.
                        if (BPH.UpdateCustomerupdate(DbName, re, loginid, TelAndAddress, TelAndAddress, UpdateReason, LinkMan1, LinkMobile1, Image1, Image2, Image3, Longitude, Latitude, Distance, LineID,FullName, LinkMobile1, pricetype))
                        {
                        }
                    }
                    else //无则添加到客户修改审核表
                    {
                        UpdateCustomerinsertdatashenhe(DbName, "", re, loginid, TelAndAddress, TelAndAddress, UpdateReason, LinkMan1, LinkMobile1, Image1, Image2, Image3, Longitude, Latitude, Distance, LineID, loginid, FullName, LinkMobile1);
                    }

                    // Coordinates are saved only when Longitude is non-empty. A null Longitude
                    // throws here, and the catch below absorbs it.
                    if (Longitude.ToString() != "")
                    { savedata(DbName, re, Longitude, Latitude); }

                    // Links the new customer to LineID only when one is given.
                    if (!string.IsNullOrEmpty(LineID))
                    {
                        insertnewbtypeid(DbName, re, LineID, loginid);
                    }

                    // Deleting first keeps one Belrator_BTypeEditMain row per customer. BillID is
                    // a new GUID formatted without hyphens, and the row is written with DataType 0
                    // and State 1.
                    string sql = @"DELETE  Belrator_BTypeEditMain WHERE BTypeID='" + re + @"';
                                                INSERT INTO dbo.Belrator_BTypeEditMain (BillID ,DataType,LoginID ,ParID , ParName ,BTypeID ,BTypeCode,BTypeName,BTypeNameOld ,Comment ,State,AudtTime)
                                                    VALUES  ( 
                                                                '" + Guid.NewGuid().ToString("N") + @"' , -- BillID - varchar(100)
                                                                0 , -- DataType - int
                                                                '" + EscapeSqlValue(loginid) + @"' , -- LoginID - varchar(100)
                                                                '" + EscapeSqlValue(Parid) + @"' , -- ParID - varchar(100)
                                                                '' , -- ParName - varchar(200)
                                                                '" + re + @"' , -- BTypeID - varchar(100)
                                                                '" + EscapeSqlValue(UserCode) + @"' , -- BTypeCode - varchar(100)
                                                                '" + EscapeSqlValue(FullName) + @"' , -- BTypeName - varchar(200)
                                                                '' , -- BTypeNameOld - varchar(200)
                                                                '" + EscapeSqlValue(LinkComment1) + @"' , -- Comment - varchar(2000)
                                                                1 , -- State - int
                                                                ''  -- AudtTime - varchar(50)
                                                    )";

                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExcueNoQuery(sql);
                }
            }
            catch (Exception ex)
            {

            }

            return re;
        }

        /// <summary>
        /// Turns null into "" and doubles each single quote; for example, a'b becomes a''b. The
        /// result is meant for use inside a single-quoted SQL literal.
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }




    }
}
