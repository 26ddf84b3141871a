/*
 * Adds and updates product records and member cards in a SQL Server database picked by DbName, and
 * copies base data into a SQLite store for offline use. Each method gets a DbHelperSQL from
 * SQLDBManger.getDbHelper, builds SQL text with values passed through SqlEscape, and runs stored
 * procedures by name through the helper. InsertPtype and UpdatePtypeFZ follow the same steps:
 * check for duplicates, resolve a barcode plan id, derive a cspz code from the color and size
 * lists, write the product, regenerate barcodes, link colors and sizes, write prices and store an
 * uploaded Base64 image. Many steps sit in empty catch blocks, so a failure there is dropped and
 * later steps still run. Belrator_PriceType_BasicInfoData_FillSqlite first refreshes Belrator_
 * staging tables, then fills SQLite tables one at a time when typeid is "2", and stops at the
 * first fill that fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using DBUtility.DBManager;


namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Inherits from FZSIIV30 and overrides four of its members; SqlEscape is the only helper it
    /// adds, and the class keeps no fields, so each call works only on the database named in its
    /// arguments.
    /// </summary>
    class FZBANV30 : FZSIIV30
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlEscape(object value)
        {
            // Doubles every single quote so the value can sit inside a '...' literal in the SQL
            // built below; for example a'b becomes a''b. Non-string values go through ToString
            // first, and null stays null, which string concatenation then turns into an empty
            // literal.
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        ///  商品新增
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="UPback"></param>
        /// <returns></returns>
        public override string InsertPtype(string DbName, Model.JsonClass.InsertP UPback)
        {
            // One helper is used for every query in this method, except the DeletePtypePrice call
            // further down, which asks SQLDBManger for a helper again with the same DbName.
            DbHelperSQL dbhd = SQLDBManger.getDbHelper(DbName);
            Dictionary<string, object> keyValues_ = new Dictionary<string, object>();
            DataTable rtnDATA = new DataTable();
            // The prefix is added before the comment is passed to FzInsertP, so every product
            // created through this method stores it at the front of its Comment.
            UPback.Comment = "【果易新增】" + UPback.Comment;
            Dictionary<string, object> kvs_ = new Dictionary<string, object>();
            string sql__ = "";
            try
            {
                // Both duplicate checks sit in one try with an empty catch: a failed query or a
                // null UserCode or Barcode is swallowed, and insertion goes on as if no duplicate
                // had been found.
                if (UPback.UserCode.ToString() != "")
                {
                    sql__ = "  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + SqlEscape(UPback.UserCode.ToString()) + "'  ";
                    // COUNT(*) is read from the first cell of the first row and parsed; any value
                    // above zero returns the message at once, before anything is written.
                    if (int.Parse(dbhd.Query(sql__).Tables[0].Rows[0][0].ToString()) > 0)
                    {
                        return "商品编号重复!";
                    }
                }
                if (UPback.Barcode.ToString() != "")
                {
                    sql__ = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlEscape(UPback.Barcode) + "'   ";
                    if (int.Parse(dbhd.Query(sql__).Tables[0].Rows[0][0].ToString()) > 0)
                    {
                        // This branch returns the code "BarCodeRepeat" rather than a Chinese
                        // message like the one above, so callers must handle both forms of
                        // rejection as well as a TypeID on success.
                        return "BarCodeRepeat";
                    }
                }
            }
            catch { }

            string FORMATID = "";
            string PlanDetail = "";
            // BarPlan codes "1", "2" and "3" become the PlanDetail texts stored in BarCodePlan;
            // any other value is taken as a PlanDetail text as it is. For example "2" turns into
            // "商品+颜色+尺码" before the lookup.
            if (UPback.BarPlan == "1")//商品
            {
                PlanDetail = "商品";
            }
            else if (UPback.BarPlan == "2")//商品+颜色+尺码
            {
                PlanDetail = "商品+颜色+尺码";
            }
            else if (UPback.BarPlan == "3")//商品+尺码+颜色
            {
                PlanDetail = "商品+尺码+颜色";
            }
            else
            {
                PlanDetail = UPback.BarPlan;
            }
            // FORMATID is the PlanId of the first matching plan; when no row matches, or the first
            // PlanId is empty, it falls back to "1".
            DataTable dtformat = dbhd.Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlEscape(PlanDetail) + "'").Tables[0];
            if (dtformat.Rows.Count > 0)
            {
                if (dtformat.Rows[0][0].ToString() != "")
                {
                    FORMATID = dtformat.Rows[0][0].ToString();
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
            // CSPZ starts at "0" and keeps that value only when both the color list and the size
            // list hold something other than "1".
            string CSPZ = "0";
            //1 多颜色 以颜色编码，0单颜色 以商品编码

            //1 多尺码 以尺码编码，0单尺码 以商品编码

            if (UPback.ColorIdList.ToString().Trim() == "")
                UPback.ColorIdList = "1";
            // Empty or blank lists are replaced by "1" before the cspz choice, so FzInsertP,
            // GeneratePtypeBar and the link inserts below all see "1" rather than a blank value.
            if (UPback.SizeIdList.ToString().Trim() == "")
                UPback.SizeIdList = "1";
            // Mapping after normalising: color "1" with size "1" gives "3", color "1" with another
            // size list gives "2", another color list with size "1" gives "1". For example
            // ColorIdList "5,6" with SizeIdList "1" gives "1"; "5,6" with "2,3" keeps "0".
            if (UPback.ColorIdList == "1")
            {
                if (UPback.SizeIdList == "1")
                {
                    CSPZ = "3";
                }
                else
                {
                    CSPZ = "2";
                }
            }
            else
            {
                if (UPback.SizeIdList == "1")
                {
                    CSPZ = "1";
                }
                else
                { }
            }
            // Parameters for FzInsertP. Both Name and namepy take NamePy, UnitRate2 takes
            // UnitRate3, colorgroupid is fixed at "1", and prices, discounts, flags and custom
            // fields get fixed defaults; only the fields copied from UPback vary between calls.
            keyValues_["Parid"] = UPback.Parid;
            keyValues_["dbname"] = "PTYPE";
            keyValues_["FullName"] = UPback.FullName;
            keyValues_["Name"] = UPback.NamePy;
            keyValues_["UserCode"] = UPback.UserCode;
            keyValues_["Standard"] = UPback.Standard;
            keyValues_["Type"] = UPback.Type;
            keyValues_["Area"] = UPback.Area;
            keyValues_["Unit1"] = UPback.Unit1;
            keyValues_["Unit2"] = UPback.Unit2;
            keyValues_["UnitRate1"] = "1";
            keyValues_["UnitRate2"] = UPback.UnitRate3;
            keyValues_["preprice1"] = "0";
            keyValues_["preprice2"] = "0";
            keyValues_["preprice3"] = "0";
            keyValues_["preprice4"] = "0";
            keyValues_["retailprice"] = "0";
            keyValues_["minprice"] = "0";
            keyValues_["LifeMonth"] = "1";
            keyValues_["LifeDay"] = "1";
            keyValues_["CostMode"] = "0";
            keyValues_["Comment"] = UPback.Comment;
            keyValues_["namepy"] = UPback.NamePy;
            keyValues_["Barcode"] = UPback.Barcode;
            keyValues_["sizegroupid"] = UPback.Sizegroupid;
            keyValues_["colorgroupid"] = "1";
            keyValues_["breakwarn"] = "0";
            keyValues_["Formatid"] = FORMATID;
            keyValues_["cspz"] = CSPZ;
            keyValues_["backRec"] = "";
            keyValues_["material"] = "";
            keyValues_["season"] = "";
            keyValues_["category"] = "";
            keyValues_["year"] = "";
            keyValues_["trade"] = "1";
            keyValues_["stop"] = "";
            keyValues_["discount"] = "1";
            keyValues_["discount1"] = "1";
            keyValues_["discount2"] = "1";
            keyValues_["discount3"] = "1";
            keyValues_["newtypeid"] = "";
            keyValues_["StopDate"] = "2050-12-31";
            keyValues_["ColorIdList"] = UPback.ColorIdList;
            keyValues_["SizeIdList"] = UPback.SizeIdList;
            keyValues_["iPa1"] = "0";
            keyValues_["iPa2"] = "0";
            keyValues_["iPa3"] = "0";
            keyValues_["iPa4"] = "0";
            // An empty or null Issuedate becomes today's date in yyyy-MM-dd form.
            keyValues_["Issuedate"] = string.IsNullOrEmpty(UPback.Issuedate) ? DateTime.Now.ToString("yyyy-MM-dd") : UPback.Issuedate;
            keyValues_["btypeid"] = UPback.BTypeID_;
            keyValues_["changerule"] = "3";
            keyValues_["Custom1"] = "";
            keyValues_["Custom2"] = "";
            keyValues_["Custom3"] = "";
            keyValues_["Custom4"] = "";
            keyValues_["Custom5"] = "";
            keyValues_["singleunit"] = "0";
            keyValues_["BuyUnit"] = "1";
            keyValues_["SaleUnit"] = "1";
            keyValues_["PhUnit"] = "1";
            keyValues_["GoodsUnit"] = "1";
            keyValues_["AttributeId1"] = "";
            keyValues_["AttributeId2"] = "";
            keyValues_["AttributeId3"] = "";
            keyValues_["AttributeId4"] = "";
            keyValues_["AttributeId5"] = "";
            keyValues_["AttributeId6"] = "";
            keyValues_["AttributeId7"] = "";
            keyValues_["AttributeId8"] = "";
            keyValues_["UseDays"] = "0";
            keyValues_["downWarn"] = "0";
            // The procedure's returned table is copied into rtnDATA, but the new product's TypeID
            // is not taken from it; the next query reads it back instead.
            rtnDATA = dbhd.sql_table_fzban("FzInsertP", rtnDATA, keyValues_).Copy();
            // The new product is found again by UserCode and FullName together; both are escaped
            // in the same way as in the duplicate checks.
            string sql_ = "select typeid from ptype where usercode='" + SqlEscape(UPback.UserCode) + "' and fullname='" + SqlEscape(UPback.FullName) + "' ";
            DataTable dt_ = dbhd.Query(sql_).Tables[0];
            // Only an exact single match goes on to barcode generation, color and size links,
            // prices and images; otherwise the method returns the first row's TypeID at once and
            // skips all of those steps.
            if (dt_.Rows.Count == 1)
            {
                sql__ = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dt_.Rows[0][0].ToString() + "' and TypeID!='" + dt_.Rows[0][0].ToString() + "'  ";
                if (int.Parse(dbhd.Query(sql__).Tables[0].Rows[0][0].ToString()) <= 0)
                {
                    try
                    {
                        // GeneratePtypeBar receives the plan id, cspz, barcode and the already
                        // normalised lists, with all eight attribute ids set to "0" and Btypeid,
                        // mode, Standard and type left empty; an exception from it is ignored.
                        kvs_ = new Dictionary<string, object>()
                    {
                        {"Formatid",FORMATID},
                        {"PtypeID",dt_.Rows[0][0].ToString()},
                        {"cspz",CSPZ},
                        {"Barcode",UPback.Barcode},
                        {"ColorIdList", (UPback.ColorIdList.ToString()=="")?"1":UPback.ColorIdList.ToString() },
                        {"SizeIdList", (UPback.SizeIdList=="")?"1":UPback.SizeIdList.ToString() },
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
                        {"type","" }
                    };
                        dbhd.sql_table_runfz("GeneratePtypeBar", kvs_);
                    }
                    catch { }
                }
                #region 新增商品关联颜色
                try
                {
                    // A comma list is split and one PtypeColor row with TransferFlag '0' is
                    // inserted for each entry; a single value is inserted as it is. For example
                    // "3,7" writes rows for color 3 and color 7. Because empty lists were turned
                    // into "1" above, color 1 is linked in that case. The whole loop shares one
                    // try, so a failed insert skips the remaining entries.
                    if (UPback.ColorIdList.Trim().Length > 0)
                    {
                        if (UPback.ColorIdList.Contains(","))
                        {
                            string[] arrayColorId = UPback.ColorIdList.Split(',');
                            for (int i = 0; i < arrayColorId.Length; i++)
                            {
                                dbhd.ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dt_.Rows[0][0].ToString() + "','" + SqlEscape(arrayColorId[i]) + "', '0' ) ");
                            }
                        }
                        else
                        {
                            dbhd.ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId, TransferFlag ) VALUES  ( '" + dt_.Rows[0][0].ToString() + "','" + SqlEscape(UPback.ColorIdList) + "', '0' ) ");
                        }
                    }
                }
                catch { }
                #endregion  

                #region 新增商品关联尺码
                try
                {
                    // The same steps for PtypeSize; arrayColorId here holds size ids.
                    if (UPback.SizeIdList.Trim().Length > 0)
                    {
                        if (UPback.SizeIdList.Contains(","))
                        {
                            string[] arrayColorId = UPback.SizeIdList.Split(',');
                            for (int i = 0; i < arrayColorId.Length; i++)
                            {
                                dbhd.ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dt_.Rows[0][0].ToString() + "','" + SqlEscape(arrayColorId[i]) + "', '0' ) ");
                            }
                        }
                        else
                        {
                            dbhd.ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId, TransferFlag ) VALUES  ( '" + dt_.Rows[0][0].ToString() + "','" + SqlEscape(UPback.SizeIdList) + "', '0' ) ");
                        }
                    }
                }
                catch { }
                #endregion
                // DeletePtypePrice runs before PriceList is written, so the stored prices for the
                // new product end up being exactly the entries in the list.
                keyValues_ = new Dictionary<string, object>
                {
                    {"ptypeid",dt_.Rows[0][0].ToString()}
                };
                SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", keyValues_);
                // This loop has no try of its own, so an exception here leaves the method without
                // running the image steps below.
                foreach (var pa in UPback.PriceList)
                {

                    var datatype = pa.PriceType;
                    // "88881" also sets Ptype.MininumPrice and is saved under the price type ZDSJ;
                    // "RetailPrice" also sets Ptype.RetailPrice and is saved as LSSJ1. Any other
                    // type is saved under its own id. For example RetailPrice 59 sets
                    // RetailPrice='59' and calls fzWriteBasePrice with LSSJ1 and 59. The SQLite
                    // fill maps these ids back the other way.
                    if (pa.PriceType == "88881")//是否存在最低保证价 
                    {
                        string commandText__ = "UPDATE Ptype SET MininumPrice='" + SqlEscape(pa.PriceValue) + "' WHERE TypeID='" + dt_.Rows[0][0].ToString() + "'";
                        dbhd.ExecuteSql(commandText__);
                        datatype = "ZDSJ";
                    }
                    if (pa.PriceType == "RetailPrice")//是否存在零售价1  
                    {
                        string commandText__ = "UPDATE Ptype SET RetailPrice='" + SqlEscape(pa.PriceValue) + "' WHERE TypeID='" + dt_.Rows[0][0].ToString() + "'";
                        dbhd.ExecuteSql(commandText__);
                        datatype = "LSSJ1";

                    }
                    keyValues_ = new Dictionary<string, object>
                    {
                        {"priceTypeid",datatype},
                        {"Ptypeid",dt_.Rows[0][0].ToString()},
                        {"price", pa.PriceValue}
                    };
                    dbhd.sql_table_runfzz("fzWriteBasePrice", keyValues_);
                }
                #region 上传Base64编码的图片
                // Img is decoded from Base64 and stored in PTypeGraph in two steps: an insert that
                // sets only PTypeID, then an update that sets Graph through the @image parameter.
                // A decode or database error skips the rest of this block and is ignored; a null
                // Img also ends up in the catch.
                if (UPback.Img != "")//是否有图片
                {
                    try
                    {
                        byte[] imgArray = Convert.FromBase64String(UPback.Img);
                        SqlParameter[] parameters = {
	                                                        new SqlParameter("@image",imgArray)
                                                        };
                        sql__ = "insert into PTypeGraph (PTypeID)  values ('" + dt_.Rows[0][0].ToString() + "') ";
                        dbhd.ExecuteSql(sql__);
                        sql__ = " update    PTypeGraph  set PTypeID='" + dt_.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dt_.Rows[0][0].ToString() + "'";
                        dbhd.ExecuteSql(sql__.ToString(), parameters);
                    }
                    catch { }

                }
                #endregion
                #region 将Base64编码的图片储存到Aott中
                // The second copy decodes Img again, loads it as a Bitmap, saves it as a .jpg
                // under UserData/ptype in the application folder, reads the saved file back and
                // writes those bytes into Belrator_PtypeImage. Every failure in this block is
                // ignored, and the method still returns the TypeID.
                if (UPback.Img != "")//是否有图片
                {
                    try
                    {
                        //将base64编码的字符串 转换为图片
                        MemoryStream dataStream = new MemoryStream(Convert.FromBase64String(UPback.Img));
                        // Image.FromStream throws for bytes that are not a readable image, which
                        // ends this block through the outer catch.
                        System.Drawing.Bitmap bmp1 = (Bitmap)System.Drawing.Image.FromStream(dataStream);
                        // The folder is created on first use so that the Save call below has a
                        // target directory.
                        string DirectoryName = System.Web.HttpRuntime.AppDomainAppPath + "UserData\\ptype"; //图片目录   
                        if (!Directory.Exists(DirectoryName))
                            Directory.CreateDirectory(DirectoryName);

                        // The file name is FullName followed by UserCode. Any name that carries a
                        // directory part differs from its Path.GetFileName result and is rejected
                        // through the outer catch.
                        string imageFileName = UPback.FullName + UPback.UserCode + ".jpg";
                        if (imageFileName != Path.GetFileName(imageFileName))
                            throw new ArgumentException("图片文件名无效");
                        // strPath is built from AppDomainAppPath while the save goes through
                        // MapPath on strDir; the read below only works when both point to the same
                        // file.
                        string strPath = System.Web.HttpRuntime.AppDomainAppPath + "UserData//ptype//" + imageFileName; //图片路径             
                        string strDir = "UserData/ptype/" + imageFileName;
                        // MapPath needs HttpContext.Current, so this step runs only inside a web
                        // request; outside one it throws and the block is skipped.
                        bmp1.Save(System.Web.HttpContext.Current.Server.MapPath(strDir));
                        bmp1.Dispose();
                        System.IO.FileStream file = new FileStream(strPath, FileMode.Open);
                        Byte[] buffer = new Byte[file.Length];
                        buffer = new System.IO.BinaryReader(file).ReadBytes(Convert.ToInt32(file.Length));
                        try
                        {
                            // Slot NubCount 1 is the product's main image; an existing row there
                            // is overwritten, otherwise a new row is inserted.
                            string sql = "select * from Belrator_PtypeImage where ptypeid_='" + dt_.Rows[0][0].ToString() + "'  and NubCount='" + 1 + "'  ";
                            if (dbhd.Query(sql).Tables[0].Rows.Count > 0)
                            {
                                sql = "  update  Belrator_PtypeImage set Image=@image where ptypeid_='" + dt_.Rows[0][0].ToString() + "' and  NubCount='" + 1 + "'  ";
                            }
                            else
                            {
                                // This insert relies on the column order of Belrator_PtypeImage:
                                // id, slot, image, time.
                                sql = string.Format("insert into  Belrator_PtypeImage values('{0}','{1}',@image,'{2}')", dt_.Rows[0][0].ToString(), 1, DateTime.Now.ToString());
                            }
                            // Writre receives the SQL together with the file bytes, which fill the
                            // @image placeholder in either statement.
                            dbhd.Writre(sql, buffer);
                        }
                        catch { }
                    }
                    catch (Exception)
                    {
                    }
                }
                #endregion
                // On success the new TypeID is returned as a string.
                return dt_.Rows[0][0].ToString();
            }
            else
            {
                // Reached when UserCode and FullName match more than one product; the first row's
                // TypeID is returned and none of the follow-up steps run.
                return dt_.Rows[0][0].ToString();
            }
        }

        /// <summary>
        ///  商品修改
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public override string UpdatePtypeFZ(string DbName, Model.JsonClass.UpdatePFZ UPback)
        {
            // Updates a product. It returns "SUC", a duplicate message, or "FAI" when the main
            // update or a step outside the inner catches fails; failures inside those are still
            // not reported.
            DbHelperSQL dbhd = SQLDBManger.getDbHelper(DbName);
            // keyValues_ and kvs_ are reused for several different calls below and are rebuilt
            // before each one.
            Dictionary<string, object> keyValues_ = new Dictionary<string, object>();
            DataTable rtnDATA = new DataTable();
            // The prefix is stored again on every update, so a comment that already carries it
            // gains it a second time.
            UPback.Comment = "【果易修改】" + UPback.Comment;

            Dictionary<string, object> kvs_ = new Dictionary<string, object>();
            try
            {
                // Unlike the check in InsertPtype, this one leaves out deleted products and the
                // product being edited, so keeping the same UserCode is allowed.
                string sql__ = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + SqlEscape(UPback.UserCode) + "' and TypeID!='" + SqlEscape(UPback.PTypeID_) + "' AND  Deleted=0 ";
                DataTable dt = dbhd.Query(sql__).Tables[0];
                if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }
                sql__ = " SELECT * FROM ptype WHERE TypeID='" + SqlEscape(UPback.PTypeID_) + "' ";
                dt = dbhd.Query(sql__).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    dt.Rows[0]["IssueDate"].ToString();
                    dt.Rows[0]["StopDate"].ToString();
                }

                // The barcode duplicate test compares the new barcode against other products. An
                // empty barcode is not checked.
                sql__ = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlEscape(UPback.Barcode) + "' and TypeID!='" + SqlEscape(UPback.PTypeID_) + "'  ";
                dt = dbhd.Query(sql__).Tables[0];
                if (!string.IsNullOrEmpty(UPback.Barcode) && int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }
                // These three single-column updates run only for non-empty values; the full update
                // at step four writes the same columns again, including any empty values.
                if (UPback.UserCode.ToString() != "")
                {
                    sql__ = " UPDATE ptype SET UserCode='" + SqlEscape(UPback.UserCode) + "'   WHERE TypeID='" + SqlEscape(UPback.PTypeID_) + "' ";
                    dbhd.ExecuteSql(sql__);
                }
                if (UPback.FullName.ToString() != "")
                {
                    sql__ = " UPDATE ptype SET FullName='" + SqlEscape(UPback.FullName) + "'   WHERE TypeID='" + SqlEscape(UPback.PTypeID_) + "' ";
                    dbhd.ExecuteSql(sql__);
                }
                if (UPback.Barcode.ToString() != "")
                {
                    sql__ = " UPDATE ptype SET BarCode='" + SqlEscape(UPback.Barcode) + "'   WHERE TypeID='" + SqlEscape(UPback.PTypeID_) + "' ";
                    dbhd.ExecuteSql(sql__);
                }
                // XW_GetUpdateTag is asked for a new tag for BaseType "Ptype" and the first cell
                // is written to the product's UpdateTag. The SQLite fill reads this column as
                // IxveRixMaxNumber. Failures here are ignored.
                try
                {
                    //如果是指定商品修改，则更新该指定商品的UpdateTag 
                    keyValues_ = new Dictionary<string, object>();
                    keyValues_["BaseType"] = "Ptype";
                    keyValues_["UpdateTag"] = "";
                    DataTable dt__ = new DataTable();
                    dt__ = dbhd.sql_table_updatebtype("XW_GetUpdateTag", dt__, keyValues_).Copy();
                    sql__ = "   UPDATE ptype SET UpdateTag='" + dt__.Rows[0][0].ToString() + "' WHERE TypeId='" + SqlEscape(UPback.PTypeID_) + "';  ";

                    dbhd.ExecuteSql(sql__);
                }
                catch { }

                #region 2017-03-07更新商品条码格式
                string FORMATID = "";
                // Here BarPlan is matched as a PlanDetail text without the "1"/"2"/"3" mapping
                // that InsertPtype uses, so a bare code finds no plan unless PlanDetail holds it
                // literally, and FORMATID falls back to "1". The SQLite fill sends PlanDetail text
                // as BarPlan.
                DataTable dtformat = dbhd.Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlEscape(UPback.BarPlan) + "'").Tables[0];
                if (dtformat.Rows.Count > 0)
                {
                    if (dtformat.Rows[0][0].ToString() != "")
                    {
                        FORMATID = dtformat.Rows[0][0].ToString();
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
                #endregion
                #region 
                // Same cspz derivation as in InsertPtype: empty lists become "1", then "3", "2",
                // "1" or "0" is chosen from the two lists.
                string CSPZ = "0";
                //1 多颜色 以颜色编码，0单颜色 以商品编码

                //1 多尺码 以尺码编码，0单尺码 以商品编码

                if (UPback.ColorIdList.ToString().Trim() == "")
                    UPback.ColorIdList = "1";
                if (UPback.SizeIdList.ToString().Trim() == "")
                    UPback.SizeIdList = "1";
                if (UPback.ColorIdList == "1")
                {
                    if (UPback.SizeIdList == "1")
                    {
                        CSPZ = "3";
                    }
                    else
                    {
                        CSPZ = "2";
                    }
                }
                else
                {
                    if (UPback.SizeIdList == "1")
                    {
                        CSPZ = "1";
                    }
                    else
                    { }
                }
                #endregion

                #region 2017-03-08 第四步 修改商品基本信息
                string sql = "";
                // Of the columns read, only btypeid1 is used: it keeps the stored value when
                // BTypeID_ is empty.
                string Sql = "SELECT Standard,Area,btypeid1,Type FROM dbo.Ptype WHERE TypeID='" + SqlEscape(UPback.PTypeID_) + "'";
                rtnDATA = SQLDBManger.getDbHelper(DbName).Query(Sql).Tables[0];
                if (rtnDATA.Rows.Count > 0 && rtnDATA != null)
                {
                    if (string.IsNullOrEmpty(UPback.BTypeID_))
                    {
                        UPback.BTypeID_ = rtnDATA.Rows[0]["btypeid1"].ToString();
                    }
                }
                // One UPDATE writes all editable columns. Name and namepy both take NamePy, and
                // Issuedate is written as given with no default for empty input. A negative result
                // from ExcueNoQuery returns "FAI" before barcodes, links, prices or images are
                // touched.
                sql = "update ptype  set Issuedate='" + SqlEscape(UPback.Issuedate) + "', btypeid1='" + SqlEscape(UPback.BTypeID_) + "',FullName='" + SqlEscape(UPback.FullName) + "', FORMATID='" + FORMATID + "', Name='" + SqlEscape(UPback.NamePy) + "',UserCode='" + SqlEscape(UPback.UserCode) + "',Standard='" + SqlEscape(UPback.Standard) + "',Type='" + SqlEscape(UPback.Type) + "',Area='" + SqlEscape(UPback.Area) + "',Comment='" + SqlEscape(UPback.Comment) + "', namepy='" + SqlEscape(UPback.NamePy) + "', Barcode='" + SqlEscape(UPback.Barcode) + "', sizegroupid='" + SqlEscape(UPback.Sizegroupid) + "', ColorIdList='" + SqlEscape(UPback.ColorIdList) + "', SizeIdList='" + SqlEscape(UPback.SizeIdList) + "' where TypeID='" + SqlEscape(UPback.PTypeID_) + "'";
                if (dbhd.ExcueNoQuery(sql) < 0)
                {
                    return "FAI";
                }
                #endregion

                #region 2017-03-07 颜色与尺码对应
                // The product is looked up again by UserCode and FullName. The link inserts use
                // this TypeID, while the deletes and price writes use PTypeID_, so both must name
                // the same product.
                string sql_ = "select typeid from ptype where usercode='" + SqlEscape(UPback.UserCode) + "' and fullname='" + SqlEscape(UPback.FullName) + "' ";
                DataTable dt_ = dbhd.Query(sql_).Tables[0];
                // With any number of matches other than one, barcode, color, size and price steps
                // are all skipped, but the image step below still runs.
                if (dt_.Rows.Count == 1)
                {
                    sql__ = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dt_.Rows[0][0].ToString() + "' and TypeID!='" + SqlEscape(UPback.PTypeID_) + "'  ";
                    if (int.Parse(dbhd.Query(sql__).Tables[0].Rows[0][0].ToString()) <= 0)
                    {
                        #region 新增商品条码
                        try
                        {
                            #region 先删除现有的一些条码信息 2017-3-18
                            // The product's ptypebar rows are deleted before GeneratePtypeBar
                            // builds them again; both sit in one try, so if the delete throws the
                            // barcodes are not regenerated.
                            string sql___ = " DELETE ptypebar  WHERE Ptypeid = '" + SqlEscape(UPback.PTypeID_) + "'";
                            dbhd.ExcueNoQuery(sql___);
                            #endregion

                            kvs_ = new Dictionary<string, object>()
                        {
                            {"Formatid",FORMATID},
                            {"PtypeID",dt_.Rows[0][0].ToString()},
                            {"cspz",CSPZ},
                            {"Barcode",UPback.Barcode},
                            {"ColorIdList", (UPback.ColorIdList.ToString()=="")?"1":UPback.ColorIdList.ToString() },
                            {"SizeIdList", (UPback.SizeIdList=="")?"1":UPback.SizeIdList.ToString() },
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
                            {"type","" }
                        };
                            dbhd.sql_table_runfz("GeneratePtypeBar", kvs_);
                        }
                        catch { }
                        #endregion
                    }
                    #region 新增商品关联颜色
                    // Each color is deleted and inserted again in one batch, so sending a color
                    // twice does not create a duplicate row. Colors no longer in the list are not
                    // removed by this loop. Unlike InsertPtype, no TransferFlag value is supplied.
                    try
                    {
                        if (UPback.ColorIdList.Trim().Length > 0)
                        {
                            if (UPback.ColorIdList.Contains(","))
                            {
                                string[] arrayColorId = UPback.ColorIdList.Split(',');
                                for (int i = 0; i < arrayColorId.Length; i++)
                                {
                                    dbhd.ExecuteSql("delete from PtypeColor where PtypeId='" + SqlEscape(UPback.PTypeID_) + "' and ColorId='" + SqlEscape(arrayColorId[i]) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dt_.Rows[0][0].ToString() + "','" + SqlEscape(arrayColorId[i]) + "' ) ");
                                }
                            }
                            else
                            {
                                dbhd.ExecuteSql(" delete from PtypeColor where PtypeId='" + SqlEscape(UPback.PTypeID_) + "' and ColorId='" + SqlEscape(UPback.ColorIdList) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dt_.Rows[0][0].ToString() + "','" + SqlEscape(UPback.ColorIdList) + "' ) ");
                            }
                        }
                    }
                    catch { }
                    #endregion  

                    #region 新增商品关联尺码
                    // The same delete-then-insert steps for sizes, again keeping existing sizes
                    // that are missing from the list.
                    try
                    {
                        if (UPback.SizeIdList.Trim().Length > 0)
                        {
                            if (UPback.SizeIdList.Contains(","))
                            {
                                string[] arrayColorId = UPback.SizeIdList.Split(',');
                                for (int i = 0; i < arrayColorId.Length; i++)
                                {

                                    dbhd.ExecuteSql("  delete from PtypeSize where PtypeId='" + SqlEscape(UPback.PTypeID_) + "' and SizeId='" + SqlEscape(arrayColorId[i]) + "' ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dt_.Rows[0][0].ToString() + "','" + SqlEscape(arrayColorId[i]) + "' ) ");
                                }
                            }
                            else
                            {
                                dbhd.ExecuteSql("  delete from PtypeSize where PtypeId='" + SqlEscape(UPback.PTypeID_) + "' and SizeId='" + SqlEscape(UPback.SizeIdList) + "' ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dt_.Rows[0][0].ToString() + "','" + SqlEscape(UPback.SizeIdList) + "') ");
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion
                    // Both batches rebuild Ptype.ColorIdList and SizeIdList from every row now in
                    // PtypeColor and PtypeSize, which replaces the lists written by the full
                    // update. Each id goes through FLOAT, gets a comma, and the last comma is cut
                    // off. For example rows 3 and 7 give "3,7,", then "3,7"; with no rows the list
                    // becomes an empty string.
                    try
                    {
                        dbhd.ExecuteSql(" DECLARE @StrColorID VARCHAR(3000);\r\n                                                                    DECLARE @LinkStr VARCHAR(100);\r\n                                                                    SET @StrColorID = '';\r\n                                                                    SET @LinkStr=',';\r\n                                                                    SELECT @StrColorID = @StrColorID+Cast(Cast(ColorId as FLOAT) as varchar(20))+@LinkStr  FROM PtypeColor WHERE PtypeId='" + SqlEscape(UPback.PTypeID_) + "'\r\n                                                                    UPDATE Ptype SET ColorIdList=CASE WHEN Len(@StrColorID)>0 THEN SUBSTRING(@StrColorID,1,Len(@StrColorID)-1)  ELSE '' END \r\n                                                                    WHERE TypeID='" + SqlEscape(UPback.PTypeID_) + "'");
                        dbhd.ExecuteSql(" DECLARE @StrSizeID VARCHAR(3000);\r\n                                                                    DECLARE @LinkStr VARCHAR(100);\r\n                                                                    SET @StrSizeID = '';\r\n                                                                    SET @LinkStr=',';\r\n                                                                    SELECT @StrSizeID = @StrSizeID+Cast(Cast(SizeID as FLOAT) as varchar(20))+@LinkStr  FROM PtypeSize WHERE PtypeId='" + SqlEscape(UPback.PTypeID_) + "'\r\n                                                                    UPDATE Ptype SET SizeIdList=CASE WHEN Len(@StrSizeID)>0 THEN SUBSTRING(@StrSizeID,1,Len(@StrSizeID)-1)  ELSE '' END \r\n                                                                    WHERE TypeID='" + SqlEscape(UPback.PTypeID_) + "' ");
                    }
                    catch (Exception)
                    {
                    }
                    #region 处理新增商品价格

                    #region 修改价格 

                    // Unlike InsertPtype, existing prices are not cleared first, so price types
                    // missing from PriceList keep their stored values. One try covers the whole
                    // loop, so an error stops the remaining entries and still lets the method
                    // return "SUC".
                    try
                    {
                        foreach (var pa in UPback.PriceList)
                        {
                            // A blank price is written as "0" to MininumPrice or RetailPrice,
                            // while the ptypeprice row for that type is deleted below.
                            var valuetype = string.IsNullOrWhiteSpace(pa.PriceValue) ? "0" : pa.PriceValue;
                            string datatype = pa.PriceType;
                            if (pa.PriceType == "88881")//是否存在最低保证价 
                            {
                                string commandText__ = "UPDATE Ptype SET MininumPrice='" + SqlEscape(valuetype) + "' WHERE TypeID='" + SqlEscape(UPback.PTypeID_) + "'";
                                dbhd.ExecuteSql(commandText__);
                                datatype = "ZDSJ";

                            }
                            if (pa.PriceType == "RetailPrice")//是否存在零售价1  
                            {
                                string commandText__ = "UPDATE Ptype SET RetailPrice='" + SqlEscape(valuetype) + "' WHERE TypeID='" + SqlEscape(UPback.PTypeID_) + "'";
                                dbhd.ExecuteSql(commandText__);
                                datatype = "LSSJ1";

                            }
                            //判断为null或者为空字符串，然后掉从删除方法，否则调写入方法

                            if (string.IsNullOrWhiteSpace(pa.PriceValue))
                            {
                                // This delete uses the mapped price type, so "88881" and
                                // "RetailPrice" target ZDSJ and LSSJ1 here.
                                string sql1 = "DELETE  ptypeprice WHERE ptypeid = '" + SqlEscape(UPback.PTypeID_) + "' AND PriceTypeid='" + SqlEscape(datatype) + "'";
                                dbhd.ExecuteSql(sql1);
                            }
                            else
                            {
                                kvs_ = new Dictionary<string, object>
                            {
                                {"priceTypeid",datatype},
                                {"Ptypeid",UPback.PTypeID_},
                                {"price", pa.PriceValue}
                                };
                                dbhd.sql_table_runfzz("fzWriteBasePrice", kvs_);
                            }

                        }
                    }
                    catch
                    {
                    }
                    #endregion

                    #endregion
                }
                #endregion

                #region 上传Base64编码的图片
                // The image is saved through ImageClass.SavePtypeImage, whose returned id becomes
                // the ImageUrl for slot NubCount 1. The old URL is read before the
                // delete-and-insert batch, so the previous image can be deleted afterwards.
                if (UPback.Img != "")//是否有图片
                {
                    try
                    {
                        byte[] imgArray = Convert.FromBase64String(UPback.Img);

                        #region 使用ImageClass的SavePtypeImage
                        string id = ImageClass.SavePtypeImage(imgArray, DbName);
                        string sql__1 = "select ImageUrl FROM  Belrator_PtypeImage where PtypeID_='" + SqlEscape(UPback.PTypeID_) + "' and NubCount='1'";
                        DataTable _imagesrowsOLD = dbhd.Query(sql__1).Tables[0];

                        string sql__3 = " delete from Belrator_PtypeImage where NubCount='1' and PtypeID_='" + SqlEscape(UPback.PTypeID_) + "';  insert into Belrator_PtypeImage (PtypeID_,NubCount,ImageUrl,xiwamaxtime) " +
                                        "values ('" + SqlEscape(UPback.PTypeID_) + "','1','" + SqlEscape(id) + "',CONVERT(VARCHAR(50),GETDATE(),121))";
                        // The old image is deleted only when the batch reports a positive count
                        // and a previous row was found, so a failed write keeps the old file.
                        if (dbhd.ExcueNoQuery(sql__3) > 0 && _imagesrowsOLD.Rows.Count > 0 && _imagesrowsOLD != null)
                        {
                            ImageClass.DeletedPtypeImage(_imagesrowsOLD.Rows[0]["ImageUrl"].ToString());
                        }
                        #endregion

                        #region ERP原生写入
                        // The PTypeGraph insert and update are the same two steps as in
                        // InsertPtype, keyed by the TypeID found by UserCode and FullName.
                        SqlParameter[] parameters = {
	                                                        new SqlParameter("@image",imgArray)
                                                    };
                        sql__ = "insert into PTypeGraph (PTypeID)  values ('" + dt_.Rows[0][0].ToString() + "') ";
                        dbhd.ExecuteSql(sql__);
                        sql__ = " update    PTypeGraph  set PTypeID='" + dt_.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dt_.Rows[0][0].ToString() + "'";
                        dbhd.ExecuteSql(sql__.ToString(), parameters);
                        #endregion
                    }
                    catch
                    { 
                    }
                }
                #endregion

            }
            catch
            {
                // Any exception outside the inner catches, including a failed duplicate query, a
                // parse error or a null field, is turned into "FAI".
                return "FAI";
            }
            return "SUC";
        }

        #region 进销存离线getdb

        /// <summary>
        /// 离线账套获取基础数据
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="connectstr"></param>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName)
        {
            // rtnbool stays false for every early return during staging; it only carries fill
            // results once the SQLite part starts.
            bool rtnbool = false;
            StringBuilder strSql = new StringBuilder();
            // Belrator_PriceType is cleared and refilled from the PriceType rows listed in
            // Belrator_PriceTypeEnabled, plus VipPrice, LSSJ1 and ZDSJ. ZDSJ becomes 88881 and
            // LSSJ1 becomes RetailPrice, the ids that the product methods map back. Only LSSJ1
            // gets the Type DefaultSalePrice, ids starting with YSZK get an empty SaleOrBuy, and a
            // PriceType.type of 'D' sets isDiscount to '1'.
            strSql.Append(" Delete From Belrator_PriceType;");
            strSql.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount )");

            strSql.Append(@" SELECT CASE WHEN PriceTypeID = 'ZDSJ' THEN '88881'  WHEN PriceTypeID = 'LSSJ1' THEN 'RetailPrice'  ELSE PriceTypeID END, 
                                                            CASE WHEN PriceTypeID = 'LSSJ1' THEN 'DefaultSalePrice' ELSE '' END,
                                                            CASE WHEN PriceTypeID LIKE 'YSZK%' THEN '' ELSE 'Sale'  END AS SaleOrBuy, 
                                                            PriceName AS FullName, DisplayName AS Comment,CASE WHEN type = 'D' THEN '1' ELSE '0' END
                                                         FROM PriceType
                                                         WHERE PriceTypeID IN ( 
                                                                SELECT PriceType  FROM Belrator_PriceTypeEnabled 
                                                                UNION ALL SELECT 'VipPrice'
                                                                UNION ALL SELECT 'LSSJ1' 
                                                                UNION ALL SELECT 'ZDSJ' ) ");


            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString()) < 0)
            {
                return rtnbool;
            }

            // Setting Length to 0 empties the builder so the next batch does not carry the earlier
            // statements.
            strSql.Length = 0;
            // PriceTypeID takes the mapped id, so the FullName join in the next batch matches only
            // ids that were not remapped; the 88881 and RetailPrice rows keep PriceName as
            // FullName unless PriceType also holds those ids.
            strSql.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
            strSql.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString()) < 0)
            {
                return rtnbool;

            }

            strSql.Length = 0;
            strSql.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString()) < 0)
            {
                return rtnbool;

            }

            strSql = new StringBuilder();
            // The price types for LoginId '00000' are replaced with every row of
            // Belrator_PriceType; the result of this batch is not checked.
            strSql.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
            strSql.Append("  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
            strSql.Append("    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
            SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
            // Only customers missing from Belrator_Customer are added. Existing rows are not
            // updated.
            strSql.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");
            strSql.Append("  Insert Into Belrator_Employee(TypeID_,ParID,leveal,sonnum,Soncount,UserCode,FullName,NamePy) ");
            // Only employees missing from Belrator_Employee are added.
            strSql.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From Employee a  where not exists(select b.TypeID_ from Belrator_Employee b where b.TypeID_=a.TypeID) and a.deleted='0'  and( a.sonnum='0' or a.typeid='00000');  ");
            // Customers skip TypeID '00000', while employees keep it and otherwise take only rows
            // with sonnum '0'; both skip deleted rows. Both inserts run as one batch, so a
            // negative result ends the method.
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString()) < 0)
            {
                return rtnbool;

            }

            // Products missing from Belrator_PType are added, leaving out the root '00000' and
            // stopped or deleted rows; the barcode is trimmed on both sides and UseLifeDay and
            // PerMitNo get fixed values.
            strSql.Length = 0;
            strSql.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
            strSql.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString()) < 0)
            {
                return rtnbool;

            }

            // Each distinct trimmed Unit1 name not yet in Belrator_Units gets a row whose UnitID_
            // is the first five characters of a NEWID value, with the current time in xiwamaxtime.
            // GROUP BY gives one row per name.
            strSql = new StringBuilder();
            strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            strSql.Append(" Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            strSql.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
            strSql.Append(" (Select Distinct FullName From Belrator_Units)");
            strSql.Append(" Group By LTrim(RTrim(Unit1));");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString()) < 0)
            {
                return rtnbool;
            }

            // Unit2 names run after Unit1 has been inserted, so a name used in both columns is
            // already present and is not added twice.
            strSql.Length = 0;
            strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            strSql.Append(" Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            strSql.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
            strSql.Append(" (Select Distinct FullName From Belrator_Units)");
            strSql.Append(" Group By LTrim(RTrim(Unit2));");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString()) < 0)
            {
                return rtnbool;
            }

            strSql.Length = 0;
            // Rows with an empty xiwamaxtime get the current time; the result is not checked.
            strSql.Append(" update Belrator_Units set  xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where xiwamaxtime=''  ");
            SQLDBManger.getDbHelper(DbName).ExecuteSql(strSql.ToString());

            // Only typeid "2" fills SQLite; any other value returns true once staging is done.
            // Each SQLiteDataFill call gets a query, a target table name, connectstr and
            // EditionName; tables filled before a failing one stay filled.
            if (typeid == "2")
            {
                string sql_ = "";
                //科目表(AType)
                sql_ = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber,CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888'  or TypeID like '0000100888') and Deleted='0'";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "AType", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //费用
                sql_ = " Select TypeID as ATypeID,BranchID as STypeID_,TypeID as TypeID_,case when  ParID='0000400003'   then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber  From AType  Where (ParID like '0000400003%') and Deleted='0'  ORDER BY TypeID;";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "FeiYong", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //商品表(PType)
                sql_ = @" Select TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)) as BarCode,FullName,Standard,
                                            Type,Area,NamePy,Unit1,'0' as UseLifeDay,'' as PerMitNo,ColorIdList,SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3,
                                            RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,ptype.Comment,Porder RowIndex, IssueDate, updatetag IxveRixMaxNumber,'' Vendor,
                                            '' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid,btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan,
                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=1) AS UserDefined1,
                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=2) AS UserDefined2,
                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=3) AS UserDefined3,
                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=4) AS UserDefined4,
                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=5) AS UserDefined5,
                                            (SELECT PAB.AttributeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
                                            WHERE PAB.PtypeId=PType.TypeID AND PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=6) AS UserDefined6
                                        From PType LEFT JOIN BarCodePlan ON  PType.FormatID=BarCodePlan.PlanId    where TypeID<>'00000' and stop='0' and deleted='0'";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "PType", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //尺码表(SIZE)
                sql_ = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,UpdateTag IxveRixMaxNumber ,'0' tag  From SIZE";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "SIZE", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //尺码组(sizegroup)
                sql_ = " select sizegroupid,name,remark,  updatetag IxveRixMaxNumber,'0' tag  from sizegroup";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "sizegroup", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //尺码组关系(SizeGroupRelation)
                sql_ = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "SizeGroupRelation", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //颜色表(Color)
                sql_ = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag IxveRixMaxNumber,'0' tag From Color";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "Color", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //商品条码(PTypeBarCode)，按条码类型取系统码或厂家码
                DataTable dtBarType = SQLDBManger.getDbHelper(DbName).Query("SELECT  TypeValues FROM  Belrator_Sysdata WHERE TypeName='BraCodeType'").Tables[0];
                // The Belrator_Sysdata setting decides the barcode source. "系统码" uses PtypeBar,
                // "厂家码" uses MultiBarList, and anything else uses both joined with UNION ALL.
                // MultiBarList rows get Pri+1 as SysRow.
                if (dtBarType != null && dtBarType.Rows.Count > 0 && dtBarType.Rows[0][0].ToString() == "系统码")
                {
                    // Inner joins mean a barcode is sent only when its color, its size and a
                    // Belrator_PTypeUnits row with UnitNum '1' exist and the product is neither
                    // stopped nor deleted.
                    sql_ = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1'";
                }
                else if (dtBarType != null && dtBarType.Rows.Count > 0 && dtBarType.Rows[0][0].ToString() == "厂家码")
                {
                    sql_ = " select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                }
                else
                {
                    sql_ = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                }
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "PTypeBarCode", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //往来单位表(BType)
                sql_ = " Select B.BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,0 ROWINDEX,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,'' Address ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE '3' END AS ZT ,0 ROWINDEX ,Address,b.updatetag IxveRixMaxNumber,'' ETypeID   ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%'  OR TypeId LIKE '00006%' )  and deleted='0' and stop='0'     group by TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,tel1,Person,tel2,PostCode,taxno,Account    ,Bank,faxno,Email,NamePy ,bb.PriceTypeid,Comment,ARTotal,APTotal,typeid ,UpdateTag, bb.DiscountTypeId,b.ARWarnUp,B.BranchId";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "BType", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //职员表(Employee)
                sql_ = " Select BranchId as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Employee where deleted='0' and stop='0'   ";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "Employee", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //仓库表(Stock)
                sql_ = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "Stock", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //部门表(Department)
                sql_ = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Department where deleted='0' and TypeID!='00000' ";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "Department", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //进销存库存单据商品明细表(GoodsStocks)
                sql_ = " Select KTypeID as KTypeID_,PTypeID as PTypeID_,B.ColorID,B.SizeID, '' as GoodsNumber,'' as ProduceDate, '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,'0' as IsPrivateAdd,B.Qty,Price,B.Total  From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "GoodsStocks", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                // 商品单位表(PTypeUnit)
                sql_ = "EXEC PR_Belrator_UpdateUnitsPrice @SysType=1,@IxveRixMaxNum=0";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "PTypeUnit", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //分公司表(SType)
                sql_ = "Select BranchType  as BranchType,Branch.BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address, " +
                        "'' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag IxveRixMaxNumber ," +
                        @"ISNULL(CASE WHEN PriceTypeID ='ZDSJ' THEN '88881' WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice'  ELSE PriceTypeID  END,'') RetailPriceType,
                        ISNULL(DiscountTypeId,'') RetailDiscountType
                    From Branch
                           LEFT JOIN BtypeDistribute ON Branch.BranchID=BtypeDistribute.BranchId AND BtypeDistribute.Type=0
                    where Branch.BranchID!='00000' and Deleted='0';";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "SType", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //只获取储值卡
                sql_ = "SELECT OrderID AS VipTypeID,Name AS VipCardName,  '' AS DisType, '' DisName,''AS PriceType,''AS PriceName,'' as VipCardJF,Comment  From VipCardTypes where IsStop='1' AND OrderID IN (SELECT  CardTypeId FROM VipCardbound)";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "Belrator_VipCardType", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }

                //会员资料
                sql_ = "SELECT VS.CardID AS VipCardID,VS.CardNo AS VipCardNO,VS.HolderName AS VipPerson,VS.HolderPY AS NamePy,  vs.BtypeID AS BTypeID,VS.CardTypeID AS VipTypeID,ISNULL(vs.Sex,'') AS SexType,  Convert(Varchar(100),VS.Birthday,120)AS VipBirthday,VS.HolderTel AS VipTel,VS.HolderAdd AS VipAddress,  '' AS PostCode,VS.HolderID AS VipIDCard,'' AS Distribute,  Convert(Varchar(100),VS.makedate,120)AS CreateDate,Convert(Varchar(100),VS.validdate,120)AS EndDate, ''as VipCardName,'' as VipCardName,  VS.Comment,0 xiwamaxnumber FROM VipCardTypes VT,VipCards VS  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0';";
                rtnbool = SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), sql_, "Belrator_VipCardInfo", connectstr, EditionName);
                if (!rtnbool)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        ///  会员新增
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="back"></param>
        /// <returns></returns>
        public override string InsertVipCard(string DbName, Model.InsertVip back)
        {
            // Any exception not caught inside, such as a failed lookup or bad Base64 in Graph,
            // ends in the "-1" return at the end of the method.
            try
            {
                Dictionary<string, object> keyValues_ = new Dictionary<string, object>();
                Dictionary<string, object> keyValues__ = new Dictionary<string, object>();
                DataTable ndata = new DataTable();
                // CardId "0" is passed to FN_FZSetVipCard. HandOutDate defaults to today when
                // BeginDate is empty, validDate gets a fixed default when EndDate is empty, and
                // babysex copies SexType.
                keyValues_["CardId"] = "0";
                keyValues_["HolderName"] = back.Person;
                keyValues_["HolderTel"] = back.Mobile;
                keyValues_["Birthday"] = back.Birthday;
                keyValues_["HolderID"] = back.IDCard;
                keyValues_["HandOutDate"] = string.IsNullOrEmpty(back.BeginDate) ? DateTime.Now.ToString("yyyy-MM-dd") : back.BeginDate;
                keyValues_["Email"] = back.Email;
                keyValues_["sex"] = back.SexType;
                keyValues_["HolderAdd"] = back.Address;
                keyValues_["Holderwork"] = back.Company;
                keyValues_["Comment"] = back.Comment;
                keyValues_["AllConsume"] = "0";
                keyValues_["AllIntegral"] = "0";
                keyValues_["LJXFJFJE"] = "0";
                keyValues_["isover"] = "0";
                keyValues_["PassWord"] = SysPassWord(back.PWD, 1);
                keyValues_["Custom1"] = "";
                keyValues_["Custom2"] = "";
                keyValues_["Custom3"] = "";
                keyValues_["Custom4"] = "";
                keyValues_["Custom5"] = "";
                keyValues_["BranchID"] = back.STypeID;
                keyValues_["CardNo"] = back.CardNO;
                keyValues_["Typeid"] = back.CardTypeID;
                keyValues_["makeDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                keyValues_["State"] = "1";
                keyValues_["validDate"] = string.IsNullOrEmpty(back.EndDate) ? "2099-01-01" : back.EndDate;
                keyValues_["HolderPY"] = GetChineseSpell.Convert(back.Person);
                keyValues_["UndoIntegral"] = "0";
                keyValues_["BirthType"] = "0";
                keyValues_["etypeid"] = "";
                keyValues_["momname"] = "";
                keyValues_["expectbornday"] = "";
                keyValues_["babyname"] = "";
                keyValues_["babybirthday"] = "";
                keyValues_["babyBirthType"] = "2";
                keyValues_["babysex"] = back.SexType;
                keyValues_["paperdiaper"] = "";
                keyValues_["Milkpowder1"] = "";
                keyValues_["Milkpowder2"] = "";
                keyValues_["Milkpowder3"] = "";
                keyValues_["Milkpowder4"] = "";
                try
                {
                    // An exception from the procedure is swallowed and leaves ndata empty, which
                    // sends control to the lookup by card number below.
                    ndata = SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", ndata, keyValues_).Copy();
                }
                catch
                {
                }
                string outid = "";
                if (ndata.Rows.Count > 0)
                {
                    // The first cell, trimmed, is taken as the card id; for example " 42 " becomes
                    // "42". The picture is saved only when that text parses to a positive int and
                    // Graph is not empty, and a bad Base64 string then lands in the outer catch
                    // even though the card was written.
                    outid = ndata.Rows[0][0].ToString().Trim();
                    int newCardId;
                    if (int.TryParse(outid, out newCardId) && newCardId > 0 && !string.IsNullOrEmpty(back.Graph))
                        SQLDBManger.getDbHelper(DbName).Writre("  insert into VIPGraph(CardID,Graph) values('" + SqlEscape(outid) + "',@image ) ", Convert.FromBase64String(back.Graph));
                }
                else
                {
                    // On this fallback path the card id is looked up by card number and holder
                    // name before the picture is saved.
                    string sql = "  select CardID from VipCards where CardNo='" + SqlEscape(back.CardNO) + "' and HolderName='" + SqlEscape(back.Person) + "' ";
                    DataTable dt = SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        outid = dt.Rows[0][0].ToString();
                        if (!string.IsNullOrEmpty(back.Graph))
                        {
                            // The decoded bytes are read back out of a MemoryStream over the same
                            // array, so Writre gets the decoded picture unchanged.
                            byte[] imgArray = Convert.FromBase64String(back.Graph);
                            MemoryStream date = new MemoryStream(imgArray);
                            //返回字节数组
                            imgArray = new System.IO.BinaryReader(date).ReadBytes(Convert.ToInt32(date.Length));

                            sql = "  insert into VIPGraph(CardID,Graph) values('" + SqlEscape(outid) + "',@image ) ";
                            SQLDBManger.getDbHelper(DbName).Writre(sql, imgArray);
                        }
                    }
                    else
                    {
                        outid = "";
                    }
                }
                // An empty id, whether the procedure returned an empty cell or the lookup found no
                // card, is reported as the card-number-exists message.
                if (outid.Trim() == "")
                {
                    return "卡号已存在！";
                }
                else
                { }
                // On success the card id string is returned after the result table is disposed.
                ndata.Dispose();
                return outid;
            }
            catch
            { }
            // Reached only through the outer catch.
            return "-1";
        }

    }
}
