/*
 * Creates and edits products, answers price, image, dealer and report queries, records member
 * cards and top-ups, and copies master data into SQLite for one ERP database, by overriding the
 * members of FZSIIV30. Most methods take DbName, get a DbHelperSQL from
 * SQLDBManger.getDbHelper(DbName), and then either build T-SQL text or fill a parameter dictionary
 * for a stored procedure call. Caller text placed inside quoted literals mostly goes through
 * SqlLiteral, sync markers through SqlInteger and bill id lists through SqlIntegerList; all three
 * are defined at the end. The report methods that take a user id first call GetUserPower, which
 * fills the inherited permission fields such as PNum, BNum, KNum, ANum, SNum and ENum that the
 * query text then branches on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Overrides the base class's product, report, member-card and sync members. The permission
    /// fields KNum, ANum and SNum that the report methods pass by ref are used here without being
    /// declared, so they are inherited members.
    /// </summary>
    class FZSIIV80 : FZSIIV30
    {
        #region 商品资料
        /// <summary>
        /// 新增商品
        /// </summary>
        /// <param name="DbName">爵位参数拥有者</param>
        /// <param name="UPback">传入参数</param>
        /// <returns></returns>
        public override string InsertPtype(string DbName, Model.JsonClass.InsertP UPback)
        {
            // Creates one product in this order: reject a duplicate user code or barcode, resolve
            // the barcode plan and the cspz value, insert through FzInsertP, find the new TypeID
            // by user code and full name, then attach barcodes, supplier, colours, sizes, prices
            // and an image to it. The result is the new TypeID, or one of the two duplicate
            // messages.
            DbHelperSQL erp = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);
            // Holds the FzInsertP arguments. The variable is later replaced by fresh dictionaries
            // for GeneratePtypeBar, DeletePtypePrice and fzWriteBasePrice, so each call receives
            // only its own keys and none left over from an earlier call.
            Dictionary<String, Object> param = new Dictionary<string, object>();
            DataTable _dt = new DataTable();
            // The tag is prepended on the caller's object, so the tagged Comment is what FzInsertP
            // stores, and the caller also sees the changed value after the method returns.
            UPback.Comment = "【果易新增】" + UPback.Comment;

            // Any exception in the duplicate checks is swallowed, including the
            // NullReferenceException from a null UserCode or Barcode, and creation then continues
            // as though the check had passed.
            try
            {
                // An empty user code skips the code check, so several products can be created
                // without a code.
                if (UPback.UserCode.ToString() != "")
                {
                    string CheckSql = "  SELECT COUNT(*) num FROM dbo.Ptype WHERE UserCode='" + SqlLiteral(UPback.UserCode) + "'  ";
                    DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(CheckSql).Tables[0];
                    // COUNT(*) always returns one row. A positive count stops the method before
                    // anything is written, with the duplicate-code message as the result.
                    if (int.Parse(dt.Rows[0][0].ToString()) > 0) return "商品编号重复!";
                }

                if (UPback.Barcode.ToString() != "")
                {
                    string CheckSql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlLiteral(UPback.Barcode) + "'   ";
                    DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(CheckSql).Tables[0];
                    // A duplicate barcode returns the plain text BarCodeRepeat, not a Chinese
                    // message like the code check, so callers have to test for both forms.
                    if (int.Parse(dt.Rows[0][0].ToString()) > 0) return "BarCodeRepeat";
                }
            }
            catch
            {
            }

            //条码方案
            string BarCodePlan = "";
            string BarCodeDetail = "";
            // BarPlan arrives as a code. "1", "2" and "3" map to the three PlanDetail texts stored
            // in BarCodePlan. Any other value leaves BarCodeDetail empty, and the lookup below
            // then searches for an empty PlanDetail.
            if (UPback.BarPlan == "1")
            {
                BarCodeDetail = "商品";
            }
            else if (UPback.BarPlan == "2")
            {
                BarCodeDetail = "商品+颜色+尺码";
            }
            else if (UPback.BarPlan == "3")
            {
                BarCodeDetail = "商品+尺码+颜色";
            }
            // BarCodeDetail can only be one of the fixed texts above, or empty.
            string CodePlanSql = "SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + BarCodeDetail + "'";
            DataTable BarCodePlanDT = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(CodePlanSql).Tables[0];
            // The plan id defaults to "1" both when no BarCodePlan row matches and when the
            // matching PlanId is empty. The result is sent as Formatid to FzInsertP and again to
            // GeneratePtypeBar.
            if (BarCodePlanDT.Rows.Count > 0)
            {
                if (BarCodePlanDT.Rows[0][0].ToString() != "")
                {
                    BarCodePlan = BarCodePlanDT.Rows[0][0].ToString();
                }
                else
                {
                    BarCodePlan = "1";
                }
            }
            else
            {
                BarCodePlan = "1";
            }
            //cspz固定规格属性
            string cspz = "0";
            // Empty or whitespace lists are replaced by "1" on the caller's object. FzInsertP,
            // GeneratePtypeBar and the PtypeColor/PtypeSize inserts all receive this replaced
            // value. A null list throws here, before anything has been inserted.
            if (UPback.ColorIdList.ToString().Trim() == "")
            {
                UPback.ColorIdList = "1";
            }
            if (UPback.SizeIdList.ToString().Trim() == "")
            {
                UPback.SizeIdList = "1";
            }
            // cspz is derived from the two lists after defaulting. Both "1" gives "3". Colour "1"
            // with any other size list gives "2". Another colour list with size "1" gives "1".
            // Both other lists keep "0". Example: ColorIdList "" and SizeIdList "3,4" become "1"
            // and "3,4", so cspz is "2".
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
            // The keys must match the names that sql_table_fzban passes on to FzInsertP. Values
            // the caller does not supply are fixed defaults, such as zero preset prices, "1"
            // discounts and empty attribute ids.
            param["Parid"] = UPback.Parid;
            param["dbname"] = "PTYPE";
            param["FullName"] = UPback.FullName;
            // Name is filled from NamePy, the same value as namepy, and not from FullName.
            param["Name"] = UPback.NamePy;
            param["UserCode"] = UPback.UserCode;
            param["Standard"] = UPback.Standard;
            param["Type"] = UPback.Type;
            param["Area"] = UPback.Area;
            param["Unit1"] = UPback.Unit1;
            param["Unit2"] = UPback.Unit2;
            param["UnitRate1"] = "1";
            // UnitRate1 is fixed at "1", and UnitRate2 takes the caller's UnitRate3.
            param["UnitRate2"] = UPback.UnitRate3;

            param["preprice1"] = 0;
            param["preprice2"] = 0;
            param["preprice3"] = 0;
            param["preprice4"] = 0;
            param["retailprice"] = 0;
            param["minprice"] = 0;
            param["LifeMonth"] = "1";
            param["LifeDay"] = "1";
            param["CostMode"] = "0";
            param["Comment"] = UPback.Comment;
            param["namepy"] = UPback.NamePy;
            param["Barcode"] = UPback.Barcode;
            param["sizegroupid"] = UPback.Sizegroupid;
            param["colorgroupid"] = "1";
            param["breakwarn"] = "0";
            param["Formatid"] = BarCodePlan;
            param["cspz"] = cspz;
            param["backRec"] = "";
            param["material"] = "";
            param["season"] = "";
            param["category"] = "";
            param["year"] = "";
            param["trade"] = "";
            param["stop"] = "";
            param["discount"] = "1";
            param["discount1"] = "1";
            param["discount2"] = "1";
            param["discount3"] = "1";
            param["newtypeid"] = "";
            // With an issue date, StopDate is that date plus 90 days, formatted as yyyy-MM-dd.
            // Without one, it is the fixed end date in the code. Convert.ToDateTime uses the
            // current culture and throws on text it cannot parse. That exception leaves the
            // method, because this part is not inside a try.
            param["StopDate"] = !String.IsNullOrEmpty(UPback.Issuedate) ? Convert.ToDateTime(UPback.Issuedate).AddDays(90).ToString("yyyy-MM-dd") : "2050-12-31";
            param["ColorIdList"] = UPback.ColorIdList;
            param["SizeIdList"] = UPback.SizeIdList;
            param["iPa1"] = "0";
            param["iPa2"] = "0";
            param["iPa3"] = "0";
            param["iPa4"] = "0";
            // Issuedate falls back to today as yyyy-MM-dd, using the same test on UPback.Issuedate
            // as StopDate above.
            param["Issuedate"] = !String.IsNullOrEmpty(UPback.Issuedate) ? UPback.Issuedate : DateTime.Now.ToString("yyyy-MM-dd");
            param["btypeid"] = UPback.BTypeID_;
            param["changerule"] = "3";
            param["Custom1"] = "";
            param["Custom2"] = "";
            param["Custom3"] = "";
            param["Custom4"] = "";
            param["Custom5"] = "";
            param["singleunit"] = "0";
            param["BuyUnit"] = "1";
            param["SaleUnit"] = "1";
            param["PhUnit"] = "1";
            param["GoodsUnit"] = "1";
            param["AttributeId1"] = "";
            param["AttributeId2"] = "";
            param["AttributeId3"] = "";
            param["AttributeId4"] = "";
            param["AttributeId5"] = "";
            param["AttributeId6"] = "";
            param["AttributeId7"] = "";
            param["AttributeId8"] = "";
            param["UseDays"] = "0";
            param["downWarn"] = "0";

            // The returned table is copied but not read again. The new product is found afterwards
            // by its user code and full name, not from this result.
            _dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).
                sql_table_fzban("FzInsertP", _dt, param).Copy();
            // Looks up the row just created. If another product already shares this user code and
            // full name, more than one row comes back, and the follow-up steps are skipped.
            string sql = "select typeid from ptype where usercode='" + SqlLiteral(UPback.UserCode) + "' and fullname='" + SqlLiteral(UPback.FullName) + "' ";

            DataTable dtt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sql).Tables[0];
            // Only an exact single match gets barcodes, supplier, colours, sizes, prices and
            // image. Most of these steps have their own try, so one failure does not stop the
            // others. The price deletion and price loop are not wrapped.
            if (dtt.Rows.Count == 1)
            {
                // Barcode generation runs only when no other product has a BarCode equal to this
                // product's TypeID.
                string sbq = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + dtt.Rows[0][0].ToString() + "' and TypeID!='" + dtt.Rows[0][0].ToString() + "'  ";
                DataTable dts = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sbq).Tables[0];
                if (int.Parse(dts.Rows[0][0].ToString()) <= 0)
                {
                    try
                    {
                        // A fresh dictionary is built so the FzInsertP keys are not sent to
                        // GeneratePtypeBar.
                        param = new Dictionary<string, object>();
                        param["Formatid"] = BarCodePlan;
                        param["PtypeID"] = dtt.Rows[0][0].ToString();
                        param["cspz"] = cspz;
                        param["Barcode"] = UPback.Barcode;
                        // Both lists were already defaulted to "1" when empty, so these fallbacks
                        // do not change the values.
                        param["ColorIdList"] = UPback.ColorIdList.ToString() == "" ? "1" : UPback.ColorIdList.ToString();
                        param["SizeIdList"] = UPback.SizeIdList == "" ? "1" : UPback.SizeIdList.ToString();
                        param["AttributeId1"] = "0";
                        param["AttributeId2"] = "0";
                        param["AttributeId3"] = "0";
                        param["AttributeId4"] = "0";
                        param["AttributeId5"] = "0";
                        param["AttributeId6"] = "0";
                        param["AttributeId7"] = "0";
                        param["AttributeId8"] = "0";
                        param["Btypeid"] = "";
                        param["mode"] = "";
                        param["Standard"] = "";
                        param["type"] = "";

                        // GeneratePtypeBar receives Formatid, cspz, the barcode and the two lists
                        // for this TypeID. Any failure is swallowed, and the product is still
                        // returned.
                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_run80U("GeneratePtypeBar", param);
                    }
                    catch
                    {
                    }
                }
                //更新供应商 
                try
                {
                    // Stores the caller's supplier in btypeid1 with a direct update. The TypeID
                    // used in this and every later statement comes from the database lookup, not
                    // from caller text.
                    string sbqq = "update ptype set btypeid1='" + SqlLiteral(UPback.BTypeID_) + "' where TypeID='" + dtt.Rows[0][0].ToString() + "'";
                    DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExcueNoQuery(sbqq);
                    // One PtypeColor row is inserted for each comma-separated entry. For example,
                    // "2,5" inserts (TypeID,2) and (TypeID,5), and the defaulted "1" inserts
                    // (TypeID,1). The loop is inside one try, so a failed insert abandons the
                    // remaining entries.
                    if (UPback.ColorIdList.Trim().Length > 0)
                    {
                        if (UPback.ColorIdList.Contains(","))
                        {
                            string[] ColorIdListArr = UPback.ColorIdList.Split(',');
                            for (int i = 0; i < ColorIdListArr.Length; i++)
                            {
                                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dtt.Rows[0][0].ToString() + "','" + SqlLiteral(ColorIdListArr[i]) + "' ) ");
                            }
                        }
                        else
                        {
                            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + dtt.Rows[0][0].ToString() + "','" + SqlLiteral(UPback.ColorIdList) + "' ) ");
                        }
                    }
                }
                catch
                {
                }

                //尺码
                try
                {
                    // Sizes follow the same one-row-per-entry rule as colours. They have their own
                    // try, so a colour failure does not prevent the size rows.
                    if (UPback.SizeIdList.Trim().Length > 0)
                    {
                        if (UPback.SizeIdList.Contains(","))
                        {
                            string[] SizeIdListArr = UPback.SizeIdList.Split(',');
                            for (int i = 0; i < SizeIdListArr.Length; i++)
                            {
                                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dtt.Rows[0][0].ToString() + "','" + SqlLiteral(SizeIdListArr[i]) + "') ");
                            }
                        }
                        else
                        {
                            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExecuteSql(" INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + dtt.Rows[0][0].ToString() + "','" + SqlLiteral(UPback.SizeIdList) + "' ) ");
                        }
                    }
                }
                catch
                {
                }


                //删除该商品相关价格
                param = new Dictionary<string, object>
                {
                    {"ptypeid",dtt.Rows[0][0].ToString()}
                };
                // The product's existing price rows are removed before the loop rewrites them from
                // PriceList, so any price type missing from the list ends up absent. An exception
                // here or in the loop propagates to the caller, and the product already exists at
                // that point.
                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_runfz("DeletePtypePrice", param);
                //循环写入价格
                foreach (var item in UPback.PriceList)
                {
                    // type is the price-type id sent to fzWriteBasePrice. It starts as the
                    // caller's PriceType and is replaced for the two special codes below.
                    string type = item.PriceType;
                    // Code 88881 also writes the value into Ptype.MininumPrice and is stored in
                    // the price table under ZDSJ. This is the reverse of the SQLite sync, which
                    // exposes ZDSJ as 88881.
                    if (item.PriceType == "88881")
                    {
                        string sqldq = "UPDATE Ptype SET MininumPrice='" + SqlLiteral(item.PriceValue) + "' WHERE TypeID='" + dtt.Rows[0][0].ToString() + "'";
                        erp.ExecuteSql(sqldq);
                        type = "ZDSJ";
                    }
                    // RetailPrice likewise updates Ptype.RetailPrice and is stored as LSSJ1, the
                    // reverse of the sync's LSSJ1-to-RetailPrice mapping.
                    if (item.PriceType == "RetailPrice")
                    {
                        string sqldq = "UPDATE Ptype SET RetailPrice='" + SqlLiteral(item.PriceValue) + "' WHERE TypeID='" + dtt.Rows[0][0].ToString() + "'";
                        erp.ExecuteSql(sqldq);
                        type = "LSSJ1";
                    }

                    param = new Dictionary<string, object>
                    {
                        {"priceTypeid",type},
                        {"Ptypeid",dtt.Rows[0][0].ToString()},
                        {"price",item.PriceValue}
                    };
                    // Every item, including the two special codes, ends with one fzWriteBasePrice
                    // call that carries the raw PriceValue.
                    erp.sql_table_runfzz("fzWriteBasePrice", param);
                }


                // An empty Img skips the image work. A null Img is not equal to "", so it enters
                // the block, where FromBase64String throws and the catch discards the error.
                if (UPback.Img != "")
                {
                    DbHelperSQL HQL = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);
                    try
                    {
                        string PtypeIDS = dtt.Rows[0][0].ToString();
                        // Img must be base64. A bad string throws, and only this image block is
                        // abandoned; the TypeID is still returned.
                        Byte[] image = Convert.FromBase64String(UPback.Img);
                        // The new file is saved before any database row changes. SavePtypeImage
                        // returns the path that is then stored in Belrator_PtypeImage.
                        string path = ImageClass.SavePtypeImage(image, DbName);
                        // The old slot-1 path is read before the replacement, so that file can be
                        // removed once the new row is in place.
                        string ImageUrlSql = "select ImageUrl FROM  Belrator_PtypeImage where PtypeID_='" + PtypeIDS + "' and NubCount='1'";
                        DataTable ImgDT = HQL.Query(ImageUrlSql).Tables[0];
                        // Replaces the NubCount 1 row in one batch, delete then insert.
                        // xiwamaxtime is set to the server time as text in style 121.
                        string sqlpath = " delete from Belrator_PtypeImage where NubCount='1' and PtypeID_='" + PtypeIDS + "';  insert into Belrator_PtypeImage (PtypeID_,NubCount,ImageUrl,xiwamaxtime) values ('" + PtypeIDS + "','1','" + path + "',CONVERT(VARCHAR(50),GETDATE(),121))";
                        // The old file is deleted only when the batch reports affected rows. If
                        // the batch changed nothing, the old file stays.
                        if (HQL.ExcueNoQuery(sqlpath) > 0)
                        {
                            if (ImgDT.Rows.Count > 0 && ImgDT != null)
                            {
                                ImageClass.DeletedPtypeImage(ImgDT.Rows[0]["ImageUrl"].ToString());
                            }
                        }
                        // The image bytes travel as the @image parameter rather than as text
                        // inside the command.
                        var GraphParameter = new[] { new SqlParameter("@image", image) };
                        // A PTypeGraph row keyed by the TypeID is inserted first, and Graph is
                        // then set on it by TypeID, so the update has a row to change.
                        sql = "insert into PTypeGraph (PTypeID)  values ('" + PtypeIDS + "') ";
                        HQL.ExecuteSql(sql);
                        sql = " update    PTypeGraph  set PTypeID='" + PtypeIDS + "',Graph=@image  where PTypeID ='" + PtypeIDS + "'";

                        HQL.ExecuteSql(sql.ToString(), GraphParameter);
                    }
                    catch
                    {
                    }
                }
                // Returns the new TypeID once the follow-up steps have run.
                return dtt.Rows[0][0].ToString();
            }
            // Reached when the lookup did not return exactly one row. With several rows, the first
            // TypeID is returned without the follow-up steps. With none, indexing row 0 throws.
            return dtt.Rows[0][0].ToString();
        }

        #endregion
        #region 修改商品
        /// <summary>
        /// 修改商品
        /// </summary>
        /// <param name="DbName">爵位参数拥有者</param>
        /// <param name="UPback">传入参数</param>
        /// <returns>返回SUC或者FAI</returns>
        public override string UpdatePtypeFZ(string DbName, Model.JsonClass.UpdatePFZ UPback)
        {
            // The caller gets "SUC" or "FAI" for the follow-up steps. A duplicate code or barcode
            // returns a message instead, and a failure in the first block returns "FAI".
            DbHelperSQL erp = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);
            // StatResult stays empty when the second phase does not find the product exactly once,
            // so the caller can also receive "" besides SUC and FAI.
            string StatResult = "";
            // Formatid is resolved in the first phase and reused by GeneratePtypeBar in the
            // second.
            string Formatid = "";

            Dictionary<String, Object> param = new Dictionary<string, object>();

            // Prepends the edit tag on the caller's object. The tagged text is what the main
            // UPDATE stores in Comment.
            UPback.Comment = "【果易修改】" + UPback.Comment;

            string cspz = "0";

            // First phase: duplicate checks, then the field updates on ptype. Any exception in it
            // returns FAI before the second phase starts.
            try
            {
                // The user code must be unique among non-deleted products other than this one,
                // which the TypeID!= test excludes.
                string CheckSql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + SqlLiteral(UPback.UserCode) + "' and TypeID!='" + SqlLiteral(UPback.PTypeID_) + "' AND  Deleted=0 ";
                DataTable pTypeCountDT = erp.Query(CheckSql).Tables[0];
                if (int.Parse(pTypeCountDT.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }

                CheckSql = " SELECT * FROM ptype WHERE TypeID='" + SqlLiteral(UPback.PTypeID_) + "' ";
                pTypeCountDT = erp.Query(CheckSql).Tables[0];

                CheckSql = " SELECT * FROM ptype WHERE TypeID='" + SqlLiteral(UPback.PTypeID_) + "' ";
                pTypeCountDT = erp.Query(CheckSql).Tables[0];

                if (pTypeCountDT.Rows.Count > 0)
                {
                    string Issuedate = pTypeCountDT.Rows[0]["IssueDate"].ToString();
                    string StopDate = pTypeCountDT.Rows[0]["StopDate"].ToString();
                    string Standard = pTypeCountDT.Rows[0]["Standard"].ToString();
                    string Area = pTypeCountDT.Rows[0]["Area"].ToString();
                }

                // The barcode check ignores the Deleted flag, unlike the code check. An empty
                // barcode always passes, because the IsNullOrEmpty test runs before the count is
                // read.
                CheckSql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlLiteral(UPback.Barcode) + "' and TypeID!='" + SqlLiteral(UPback.PTypeID_) + "'  ";
                pTypeCountDT = erp.Query(CheckSql).Tables[0];
                if (!string.IsNullOrEmpty(UPback.Barcode) && int.Parse(pTypeCountDT.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }


                /* 修改编号 条码 全称 等资料 */
                if (UPback.UserCode.ToString() != "")
                {
                    CheckSql = " UPDATE ptype SET UserCode='" + SqlLiteral(UPback.UserCode) + "'   WHERE TypeID='" + SqlLiteral(UPback.PTypeID_) + "' ";
                    erp.ExecuteSql(CheckSql);
                }

                if (UPback.FullName.ToString() != "")
                {
                    CheckSql = " UPDATE ptype SET FullName='" + SqlLiteral(UPback.FullName) + "'   WHERE TypeID='" + SqlLiteral(UPback.PTypeID_) + "' ";
                    erp.ExecuteSql(CheckSql);
                }

                if (UPback.Barcode.ToString() != "")
                {
                    CheckSql = " UPDATE ptype SET BarCode='" + SqlLiteral(UPback.Barcode) + "'   WHERE TypeID='" + SqlLiteral(UPback.PTypeID_) + "' ";
                    erp.ExecuteSql(CheckSql);
                }

                // Here BarPlan is used directly as the PlanDetail text, not as the 1/2/3 code that
                // InsertPtype maps. A missing row or an empty PlanId gives Formatid "1".
                DataTable dt = erp.Query("SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlLiteral(UPback.BarPlan) + "'").Tables[0];
                if (dt.Rows.Count > 0)
                {
                    if (dt.Rows[0][0].ToString() != "")
                    {
                        Formatid = dt.Rows[0][0].ToString();
                    }
                    else
                    {
                        Formatid = "1";
                    }
                }
                else
                {
                    Formatid = "1";
                }



                // The lists and cspz follow the same defaulting and derivation as InsertPtype. For
                // example, colour "2,5" with an empty size list gives SizeIdList "1" and cspz "1".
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

                // The main UPDATE writes every field in one statement, including UserCode,
                // FullName and Barcode again. Name and namepy both take NamePy, and FORMATID takes
                // the resolved Formatid.
                string sbq = "update ptype set Issuedate='" + SqlLiteral(UPback.Issuedate) + "',btypeid1='" + SqlLiteral(UPback.BTypeID_) + "',FullName='" + SqlLiteral(UPback.FullName) + "', FORMATID='" + SqlLiteral(Formatid) + "', Name='" + SqlLiteral(UPback.NamePy) + "',UserCode='" + SqlLiteral(UPback.UserCode) + "',Type='" + SqlLiteral(UPback.Type) + "',Standard='" + SqlLiteral(UPback.Standard) + "',Area='" + SqlLiteral(UPback.Area) + "', Comment='" + SqlLiteral(UPback.Comment) + "', namepy='" + SqlLiteral(UPback.NamePy) + "', Barcode='" + SqlLiteral(UPback.Barcode) + "', sizegroupid='" + SqlLiteral(UPback.Sizegroupid) + "', ColorIdList='" + SqlLiteral(UPback.ColorIdList) + "', SizeIdList='" + SqlLiteral(UPback.SizeIdList) + "' where TypeID='" + SqlLiteral(UPback.PTypeID_) + "'";
                // A negative affected count ends the method with FAI. Zero rows affected passes,
                // and the second phase then finds no product and returns "".
                if (erp.ExcueNoQuery(sbq) < 0)
                {
                    return "FAI";
                }
            }
            catch
            {
                return "FAI";
            }

            // Second phase. It runs only when the product's TypeID is found exactly once.
            try
            {
                string sbqq = "select typeid from ptype where typeid='" + SqlLiteral(UPback.PTypeID_) + "'  ";

                DataTable dtt = erp.Query(sbqq).Tables[0];
                if (dtt.Rows.Count == 1)
                {
                    //删除该商品相关条码
                    try
                    {
                        // All barcode rows of the product are removed first, so GeneratePtypeBar
                        // rebuilds them from the current Formatid, cspz and lists. A failure in
                        // this pair is swallowed.
                        string deletesql = " DELETE ptypebar  WHERE Ptypeid = '" + SqlLiteral(UPback.PTypeID_) + "'";
                        erp.ExcueNoQuery(deletesql);

                        param = new Dictionary<string, object>()
                        {
                            {"Formatid",Formatid},
                            {"PtypeID",dtt.Rows[0][0].ToString()},
                            {"cspz",cspz},
                            {"Barcode",UPback.Barcode},
                            {"ColorIdList",UPback.ColorIdList.ToString() == "" ? "1" : UPback.ColorIdList.ToString()},
                            {"SizeIdList",UPback.SizeIdList == "" ? "1" : UPback.SizeIdList.ToString()},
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
                            {"type",""},
                        };
                        DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).
                            sql_table_run80U("GeneratePtypeBar", param);
                    }
                    catch
                    {
                    }

                    //更新商品UpdateTag标记
                    try
                    {
                        // XW_GetUpdateTag is called with BaseType Ptype. The first cell of its
                        // result is written to ptype.UpdateTag, the column that the updatetag
                        // filters of the CY list queries compare against.
                        param = new Dictionary<string, object>()
                        {
                            {"BaseType","Ptype"},
                            {"UpdateTag",""}
                        };
                        DataTable _Ptypedt = new DataTable();
                        _Ptypedt = erp.
                            sql_table_updatebtype("XW_GetUpdateTag", _Ptypedt, param).Copy();

                        // An empty result table makes Rows[0] throw. That skips everything after
                        // it in this block and returns FAI.
                        string sbqq1 = "   UPDATE ptype SET UpdateTag='" + SqlLiteral(_Ptypedt.Rows[0][0]) + "' WHERE TypeId='" + SqlLiteral(UPback.PTypeID_) + "';  ";
                        erp.ExecuteSql(sbqq1);

                        //颜色
                        try
                        {
                            // Each listed colour is deleted and then re-inserted, so sending it
                            // twice does not create duplicate rows. Colours already linked but
                            // missing from the list stay linked.
                            if (UPback.ColorIdList.Trim().Length > 0)
                            {
                                if (UPback.ColorIdList.Contains(","))
                                {
                                    string[] ColorIdListArr = UPback.ColorIdList.Split(',');
                                    for (int i = 0; i < ColorIdListArr.Length; i++)
                                    {
                                        erp.ExecuteSql("delete from PtypeColor where PtypeId='" + SqlLiteral(UPback.PTypeID_) + "' and ColorId='" + SqlLiteral(ColorIdListArr[i]) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + SqlLiteral(UPback.PTypeID_) + "','" + SqlLiteral(ColorIdListArr[i]) + "' ) ");
                                    }
                                }
                                else
                                {
                                    erp.ExecuteSql("delete from PtypeColor where PtypeId='" + SqlLiteral(UPback.PTypeID_) + "' and ColorId='" + SqlLiteral(UPback.ColorIdList) + "' ; INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + SqlLiteral(UPback.PTypeID_) + "','" + SqlLiteral(UPback.ColorIdList) + "' ) ");
                                }
                            }
                        }
                        catch
                        {
                        }

                        //尺码
                        try
                        {
                            // Sizes use the same delete-then-insert per entry, in their own try.
                            if (UPback.SizeIdList.Trim().Length > 0)
                            {
                                if (UPback.SizeIdList.Contains(","))
                                {
                                    string[] SizeIdListArr = UPback.SizeIdList.Split(',');
                                    for (int i = 0; i < SizeIdListArr.Length; i++)
                                    {
                                        erp.ExecuteSql("delete from PtypeSize where PtypeId='" + SqlLiteral(UPback.PTypeID_) + "' and SizeId='" + SqlLiteral(SizeIdListArr[i]) + "' ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + SqlLiteral(UPback.PTypeID_) + "','" + SqlLiteral(SizeIdListArr[i]) + "' ) ");
                                    }
                                }
                                else
                                {
                                    erp.ExecuteSql("delete from PtypeSize where PtypeId='" + SqlLiteral(UPback.PTypeID_) + "' and SizeId='" + SqlLiteral(UPback.SizeIdList) + "' ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + SqlLiteral(UPback.PTypeID_) + "','" + SqlLiteral(UPback.SizeIdList) + "') ");
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Rebuilds Ptype.ColorIdList and SizeIdList from the link tables, so the
                        // stored lists show every linked row, not only the ones sent. Ids pass
                        // through FLOAT so 2.00 prints as 2. Rows 2 and 5 build "2,5," and the
                        // last comma is cut to give "2,5". No rows give ''.
                        try
                        {
                            erp.ExecuteSql(@" DECLARE @StrColorID VARCHAR(3000);
                                                                    DECLARE @LinkStr VARCHAR(100);
                                                                    SET @StrColorID = '';
                                                                    SET @LinkStr=',';
                                                                    SELECT @StrColorID = @StrColorID+Cast(Cast(ColorId as FLOAT) as varchar(20))+@LinkStr  FROM PtypeColor WHERE PtypeId='" + SqlLiteral(UPback.PTypeID_) + @"'
                                                                    UPDATE Ptype SET ColorIdList=CASE WHEN Len(@StrColorID)>0 THEN SUBSTRING(@StrColorID,1,Len(@StrColorID)-1)  ELSE '' END 
                                                                    WHERE TypeID='" + SqlLiteral(UPback.PTypeID_) + @"'");

                            erp.ExecuteSql(@" DECLARE @StrSizeID VARCHAR(3000);
                                                                    DECLARE @LinkStr VARCHAR(100);
                                                                    SET @StrSizeID = '';
                                                                    SET @LinkStr=',';
                                                                    SELECT @StrSizeID = @StrSizeID+Cast(Cast(SizeID as FLOAT) as varchar(20))+@LinkStr  FROM PtypeSize WHERE PtypeId='" + SqlLiteral(UPback.PTypeID_) + @"'
                                                                    UPDATE Ptype SET SizeIdList=CASE WHEN Len(@StrSizeID)>0 THEN SUBSTRING(@StrSizeID,1,Len(@StrSizeID)-1)  ELSE '' END 
                                                                    WHERE TypeID='" + SqlLiteral(UPback.PTypeID_) + @"' ");
                        }
                        catch (Exception)
                        {
                        }

                        // Prices are changed item by item, with no prior delete of the product's
                        // other price rows, unlike InsertPtype.
                        foreach (var item in UPback.PriceList)
                        {
                            // A blank PriceValue becomes "0" for the Ptype column updates below.
                            // For that type, the price-table row is deleted instead of written.
                            string value = String.IsNullOrWhiteSpace(item.PriceValue) ? "0" : item.PriceValue;
                            string type = item.PriceType;
                            if (item.PriceType == "88881")
                            {
                                string sqldq = "UPDATE Ptype SET MininumPrice='" + SqlLiteral(value) + "' WHERE TypeID='" + SqlLiteral(UPback.PTypeID_) + "'";
                                erp.ExecuteSql(sqldq);
                                type = "ZDSJ";
                            }
                            if (item.PriceType == "RetailPrice")
                            {
                                string sqldq = "UPDATE Ptype SET RetailPrice='" + SqlLiteral(value) + "' WHERE TypeID='" + SqlLiteral(UPback.PTypeID_) + "'";
                                erp.ExecuteSql(sqldq);
                                type = "LSSJ1";
                            }
                            if (String.IsNullOrWhiteSpace(item.PriceValue))
                            {
                                // The delete uses the mapped ZDSJ or LSSJ1 code, the same code
                                // the price row is written with.
                                string sqldq = "DELETE  ptypeprice WHERE ptypeid = '" + SqlLiteral(UPback.PTypeID_) + "' AND PriceTypeid='" + SqlLiteral(type) + "'";
                                erp.ExecuteSql(sqldq);
                            }
                            else
                            {
                                param = new Dictionary<string, object>
                                {
                                    {"priceTypeid",type},
                                    {"Ptypeid",UPback.PTypeID_},
                                    {"price",item.PriceValue}
                                };
                                // fzWriteBasePrice receives the raw PriceValue, which is known to
                                // be non-blank in this branch.
                                erp.sql_table_runfzz("fzWriteBasePrice", param);
                            }
                        }
                        // Image replacement follows the same order as InsertPtype: save the file,
                        // read the old path, replace the slot-1 row, delete the old file only if
                        // rows were affected, then write PTypeGraph. Its failures are swallowed.
                        if (UPback.Img != "")
                        {
                            try
                            {
                                Byte[] image = Convert.FromBase64String(UPback.Img); //备注：格式为base64
                                string path = ImageClass.SavePtypeImage(image, DbName);
                                string ImageUrlSql = "select ImageUrl FROM  Belrator_PtypeImage where PtypeID_='" + SqlLiteral(UPback.PTypeID_) + "' and NubCount='1'";
                                DataTable ImgDT = erp.Query(ImageUrlSql).Tables[0];
                                string sqlpath = " delete from Belrator_PtypeImage where NubCount='1' and PtypeID_='" + SqlLiteral(UPback.PTypeID_) + "';  insert into Belrator_PtypeImage (PtypeID_,NubCount,ImageUrl,xiwamaxtime) values ('" + SqlLiteral(UPback.PTypeID_) + "','1','" + SqlLiteral(path) + "',CONVERT(VARCHAR(50),GETDATE(),121))";

                                if (erp.ExcueNoQuery(sqlpath) > 0)
                                {
                                    if (ImgDT.Rows.Count > 0 && ImgDT != null)
                                    {
                                        ImageClass.DeletedPtypeImage(ImgDT.Rows[0]["ImageUrl"].ToString());
                                    }
                                }
                                var GraphParameter = new[] { new SqlParameter("@image", image) };
                                // The PTypeGraph insert runs on every image update, before the
                                // Graph update by TypeID.
                                sbqq1 = "insert into PTypeGraph (PTypeID)  values ('" + dtt.Rows[0][0].ToString() + "') ";
                                erp.ExecuteSql(sbqq1);
                                sbqq1 = " update    PTypeGraph  set PTypeID='" + dtt.Rows[0][0].ToString() + "',Graph=@image  where PTypeID ='" + dtt.Rows[0][0].ToString() + "'";

                                erp.ExecuteSql(sbqq1.ToString(), GraphParameter);
                            }
                            catch
                            {
                            }
                        }
                        // SUC is set only after every step in the block has run or had its failure
                        // swallowed.
                        StatResult = "SUC";
                    }
                    catch
                    {
                        // An error not caught inside, such as one from UpdateTag or a price
                        // statement, gives FAI, although statements that ran before it have
                        // already been executed.
                        StatResult = "FAI";
                    }
                }
            }
            catch
            {
                StatResult = "FAI";
            }
            return StatResult;
        }
        #endregion
        #region 商品单个价格追踪
        /// <summary>
        /// 查询价格追踪
        /// </summary>
        /// <param name="DbName">账套名称</param>
        /// <param name="PTypeID">商品ID</param>
        /// <param name="BTypeID">往来ID</param>
        /// <param name="STYPEID">机构ID</param>
        /// <returns>返回价格追踪表</returns>
        public override DataTable GetPriceTrackOnLine(string DbName, string PTypeID, string BTypeID, string STYPEID)
        {
            DataTable DT = new DataTable();
            // Escapes the list and then turns it into quoted IN items: "A1,B2" becomes 'A1','B2'.
            PTypeID = SqlLiteral(PTypeID).Replace(",", "','");
            PTypeID = "'" + PTypeID + "'";
            // Each PriceTrace row for the dealer and the listed products is joined to every
            // matching Belrator_PTypeUnits row, so a product with several units comes back once
            // per unit. Missing cost or sale prices show as 0.00 text. buydiscount keeps two
            // decimals and salediscount four.
            string Strsql = @"SELECT WPU.UnitID_ ,cast( buydiscount as decimal(18,2)) buydiscount,cast(salediscount  as decimal(18,4)) salediscount,
BtypeID AS BTypeID_,PtypeID AS PTypeID_,    
Cast(Cast(ISNULL(costprice,'0') as decimal(18,2)) as varchar(20))  as CostPrice,
Cast(Cast(ISNULL(saleprice,'0') as decimal(18,2)) as varchar(20))  AS SalePrice 
FROM  PriceTrace  left join Belrator_PTypeUnits WPU on  PriceTrace.PtypeID=WPU.PTypeID_ where  BtypeID='" + SqlLiteral(BTypeID) + "' and  PtypeID in(" + PTypeID + ") ";
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(Strsql.ToString(), DT);
        }
        #endregion
        #region 是否需要审核
        /// <summary>
        /// 是否需要审核
        /// </summary>
        /// <param name="DbName">账套名称</param>
        /// <param name="ETypeID_">雇员Id</param>
        /// <returns>返回状态bool</returns>
        public override bool GetIfAudit(string DbName, string ETypeID_)
        {
            // Always reports that approval is required, whatever the database or employee.
            return true;
        }
        #endregion
        #region 图片
        public override string images(string DbName, string ptypeid)
        {
            string sql = "";
            // Reads the stored product picture from PTypeGraph by product id.
            sql = "SELECT Graph FROM PTypeGraph WHERE ptypeId = '" + SqlLiteral(ptypeid) + "'";
            DataTable dt = new DataTable();
            // A query failure is swallowed. dt then stays empty, and the method answers "-1".
            try
            {
                DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sql, dt);
            }
            catch (Exception)
            {
            }

            if (dt.Rows.Count > 0)
            {
                // Only the first row is used. A NULL Graph is DBNull, and the byte[] cast then
                // throws to the caller.
                return Convert.ToBase64String((byte[])dt.Rows[0]["Graph"]);
            }
            // "-1" is the no-image result.
            return "-1";
        }
        #endregion
        #region 彩云数据交互
        #region 往来单位
        /// <summary>
        /// 往来单位
        /// </summary>
        /// <param name="DbName">账套名称</param>
        /// <returns></returns>
        public override DataTable GetCYListDealers(string DbName, string strWhere)
        {
            DataTable DT = new DataTable();

            string Strsql = "";
            // Returns dealer logins that are not stopped, not deleted and not SysType 8,
            // left-joined to BType for the dealer name. BTypePriceType is always blank, and
            // loginuserid and loginusername are exposed as ETypeID_ and EFullName.
            Strsql = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,''  AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and deleted='0' and SysType<>'8'";

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(Strsql.ToString(), DT);
        }
        #endregion

        #region GetSizeGroupCYList
        public override DataTable GetSizeGroupCYList(string DbName, string strWhere)
        {
            DataTable DT = new DataTable();
            StringBuilder strTmp = new StringBuilder();
            strTmp.Append("  select sizegroupid,name,remark,  updatetag xiwamaxnumber ");
            // Incremental sync: only size groups whose updatetag is above the marker are returned,
            // with the tag exposed as xiwamaxnumber. SqlInteger validates the marker: "120"
            // passes, while "", "12a" or a null value throw before any query runs.
            strTmp.Append(" from sizegroup where updatetag>" + SqlInteger(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strTmp.ToString(),
                   DT);
        }
        #endregion
        #region GetColorCYList
        public override DataTable GetColorCYList(string DbName, string strWhere)
        {
            StringBuilder strTmp = new StringBuilder();
            DataTable DT = new DataTable();
            strTmp.Append("  Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag xiwamaxnumber ");
            // Colours use the same updatetag marker rule as size groups.
            strTmp.Append(" From Color where updatetag>" + SqlInteger(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strTmp.ToString(),
                   DT);
        }

        #endregion
        #region GetSIZECYList
        /// <summary>
        /// GetSIZECYList
        /// </summary>
        /// <param name="DbName">账套名称</param>
        /// <param name="strWhere">更新标记下限</param>
        /// <returns></returns>
        public override DataTable GetSIZECYList(string DbName, string strWhere)
        {
            DataTable DT = new DataTable();
            StringBuilder strTmp = new StringBuilder();

            strTmp.Append("  Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,updatetag xiwamaxnumber ");
            // Sizes use the same updatetag marker rule, with the tag exposed as xiwamaxnumber.
            strTmp.Append(" From SIZE where updatetag>" + SqlInteger(strWhere));


            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strTmp.ToString(),
                   DT);
        }
        #endregion
        #region GetPTypeBarCodeCYList
        /// <summary>
        /// GetPTypeBarCodeCYList
        /// </summary>
        /// <param name="DbName">账套名称</param>
        /// <param name="strWhere">更新标记下限</param>
        /// <returns></returns>
        public override DataTable GetPTypeBarCodeCYList(string DbName, string strWhere)
        {
            DataTable DT = new DataTable();
            StringBuilder strTmp = new StringBuilder();

            // Joins each barcode row to its colour, size and unit. The marker filters on the
            // product's updatetag, so a changed product re-sends all of its barcodes. A product
            // with several Belrator_PTypeUnits rows repeats each barcode once per unit. Only
            // products that are neither stopped nor deleted appear.
            strTmp.Append(" select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_,  ");
            strTmp.Append(" c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  ");
            strTmp.Append(" from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e ");
            strTmp.Append(" where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID ");
            strTmp.Append(" and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND A.updatetag>" + SqlInteger(strWhere));
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strTmp.ToString(),
                   DT);
        }
        #endregion
        #region GetPTypeUnitCYList
        /// <summary>
        /// GetPTypeUnitCYList
        /// </summary>
        /// <param name="DbName">账套名称</param>
        /// <param name="strWhere">更新标记下限</param>
        /// <returns></returns>
        public override DataTable GetPTypeUnitCYList(string DbName, string strWhere)
        {
            DataTable DT = new DataTable();
            // The marker is validated by SqlInteger and then inlined. The trailing -- int is a
            // T-SQL comment and does not affect the call.
            string Strsql = "EXEC PR_Belrator_UpdateUnitsPrice @SysType = '1',@IxveRixMaxNum = " + SqlInteger(strWhere) + "-- int";
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(Strsql, DT);
        }

        #endregion
        #endregion

        #region 查询订货单明细列表GetFZFZGetBillCourseDetail
        /// <summary>
        /// GetFZFZGetBillCourseDetail
        /// </summary>
        /// <param name="DbName">爵位参数拥有者</param>
        /// <param name="Vchcode">VchCode</param>
        /// <returns>返回查询源单明细列表</returns>
        public override DataTable GetFZFZGetBillCourseDetail(string DbName, string Vchcode)
        {
            DataTable dt = new DataTable();
            // The id is escaped once here and then placed into two literals: the outer filter and
            // the s subquery.
            Vchcode = SqlLiteral(Vchcode);

            // PCTYPEID and PSTYPEID left-pad the colour and size ids to five characters, so colour
            // 7 gives 00007. The CASE for Assist1 compares two different literals, so it always
            // takes dbo.GetptypeuniquecodeStr of the line and size.
            StringBuilder StrSql = new StringBuilder();

            // Lists the UsedType 3 detail lines of one bill. The s subquery totals, per bill, only
            // the lines with positive quantity: SumQty is their quantity and SumRetailTotal is
            // retail price times quantity. Every line repeats these two totals. The vt join sets
            // SingleUnit to 0 for voucher types without the listed column settings.
            StrSql.Append(@"   SELECT s.SumQty,s.SumRetailTotal ,a.DlyOrder,a.Vchcode, a.PtypeId PtypeId,p.UserCode pusercode,p.FullName pfullname,b.ColorId ColorID,Color.Name colorname, 
size.SizeId SizeId,size.Name sizename,b.phrows as orderPhrows,b.dlyorder as orderDlyorder,b.ColorId as orderColorid,b.sizeid as orderSizeid 
  ,a.BillType,a.VchType,a.BranchID,a.AtypeId,a.BtypeId,a.EtypeId,a.KtypeId,a.Dtypeid,   
   a.CostMode,b.ColorId,a.Discount,a.VipCardID,a.VipDiscount,     
   a.DiscountPrice  as DiscountPrice, a.TaxPrice  as TaxPrice, a.Price  as Price,  ABS(b.Qty)  as Qty,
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
   or display = 1  and self = 1 and columnno = 14  or display = 1 and self = 1 and columnno = 
   15 or display = 1 and self = 1 and columnno = 16 
    ) vt on a.vchtype = vt.vchtype 
  left join pmmain pmm on a.packcode = pmm.pmid     
    left join pmdetail pmd on pmm.pmid = pmd.pmid and b.sizeid = pmd.pstypeid   
   left join Color on Color.ColorID=b.ColorID left join size on size.SizeId=b.SizeID   
  LEFT JOIN (SELECT a.vchcode vchcode,SUM((a.retailprice*b.Qty)) SumRetailTotal,SUM(b.Qty)SumQty  FROM dlydatadetail b inner join dlydata a on a.dlyorder = b.dlyorder  WHERE a.vchcode ='" + Vchcode + @"'   and  b.Qty >0   and a.Usedtype='3' GROUP BY a.vchcode) s 
 ON s.vchcode = a.Vchcode 
  WHERE a.vchcode = '" + Vchcode + @"'     and a.Usedtype='3'    ");
            // The table filled by sql_table is returned unchanged.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(StrSql.ToString(), dt);
        }
        #endregion
        #region GetFZFZGetBillCourse
        /// <summary>
        /// GetFZFZGetBillCourse
        /// </summary>
        /// <param name="DbName">账户名称</param>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="State">单据状态</param>
        /// <param name="EtypeID_">经手人</param>
        /// <param name="BillCode">单据编号</param>
        /// <param name="KtypeID_">仓库ID</param>
        /// <param name="KtypeID2_">调入仓库ID</param>
        /// <param name="PtypeID_">品牌类别</param>
        /// <param name="SaveBeginDate">入账日期开始</param>
        /// <param name="SaveEnddate">入账日期结束</param>
        /// <param name="LoginID">操作编码</param>
        /// <param name="StypeID_">机构编码</param>
        /// <returns>查询单据</returns>
        public override DataTable GetFZFZGetBillCourse(string DbName, string BeginDate, string EndDate, string State,
               string EtypeID_, string BillCode, string KtypeID_, string KtypeID2_, string PtypeID_, string SaveBeginDate,
               string SaveEnddate, string LoginID, string StypeID_)
        {
            DataTable DT = new DataTable();

            // Builds the argument set for pr_belratorFZGetBillCourse_CS. Bill centre type 3 and
            // vchtype 218 are fixed, and the counterparty and other text filters are blank. Dates,
            // branch, warehouse, state, brand, handler, number, save begin date and login come
            // from the caller. saveenddate is a fixed far literal.
            Dictionary<string, object> paramd = new Dictionary<string, object>
            {
                { "BillCenterType","3"},
                { "vchtype","218"},//单据ID
                { "begindate",BeginDate},
                {"enddate",EndDate },
                {"BranchId",StypeID_ },
                {"Ktypeid",KtypeID_ },
                {"Btypeid","" },
                {"BillState",State },//状态
                {"Ptypeid",PtypeID_ },//品牌类别
                {"Etypeid",EtypeID_ },//经办员
                {"InputNo","" },
                {"Atypeid","" },
                {"number",BillCode },//单据编号
                {"summary","" },
                {"Comment","" },
                {"CustField","" },
                {"InputNo2","" },
                {"InputNo3","" },
                {"InputNo4","" },
                {"InputNo5","" },
                {"PHID","0"},
                {"ExpandId","-1"},
                {"CurrOperatorID","00000"},//登录人
                {"AuditStatus","100"},
                {"dlyndxcomment",""},
                {"savebegindate",SaveBeginDate},//审核日期
                {"saveenddate","9999-12-12"},//审核日期
                {"loginid",LoginID},
                {"accounttime",""}
            };

            // The dictionary is handed to sql_table_erpfzyaohuo, and its table is returned as is.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erpfzyaohuo("pr_belratorFZGetBillCourse_CS", DT, paramd);
        }
        #endregion
        #region 销售明细统计表
        /// <summary>
        /// 查询网批订货单商品列表
        /// </summary>
        /// <param name="DbName">账户名称</param>
        /// <param name="SortID">排序Id</param>
        /// <param name="STypeID_">机构Id</param>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="KTypeID_">仓库Id</param>
        /// <param name="PTypeID_">品牌类别</param>
        /// <param name="ETypeID">雇员Id</param>
        /// <param name="BTypeID_">客户Id</param>
        /// <param name="UserId">登录Id</param>
        /// <param name="PNum">品牌查询权限</param>
        /// <param name="BNum">仓库查询权限</param>
        /// <param name="ENum">雇员查询权限</param>
        /// <returns>返回网批商品列表</returns>
        public override DataTable GetFZSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate,
            string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId,
            string PNum, string BNum, string ENum)
        {
            // GetUserPower fills the permission flags by ref. A flag value of "1" means no
            // restriction, and any other value adds the Belrator_*Right joins filtered by UserId.
            GetUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum,
                ref SNum, ref ENum);
            // Inputs are escaped after GetUserPower has already run with the raw UserId.
            UserId = SqlLiteral(UserId);
            BeginDate = SqlLiteral(BeginDate);
            EndDate = SqlLiteral(EndDate);
            KTypeID_ = SqlLiteral(KTypeID_);
            PTypeID_ = SqlLiteral(PTypeID_);
            ETypeID = SqlLiteral(ETypeID);
            BTypeID_ = SqlLiteral(BTypeID_);

            DataTable DT = new DataTable();
            StringBuilder strTmp = new StringBuilder();
            string Order = "";
            ENum = "1";
            string ZFPrivilege = string.Empty;
            string STypeStr = string.Empty;
            string WPStr = string.Empty, WPLeftStr = string.Empty, WBLeftStr = string.Empty;
            // PNum "1" adds no product restriction. Any other value left-joins Belrator_PRight on
            // the product and requires that user's row in the WHERE clause, which leaves out
            // products without a matching right.
            if (PNum == "1")
            {
                WPStr = "   ";
                STypeStr = " ";
            }
            else
            {
                WPStr = " left join Belrator_PRight W  on W.RightID=P.typeId ";
                STypeStr = " and w.Etypeid='" + UserId + "'  ";
            }

            // BNum works the same way for the counterparty through Belrator_BRight.
            if (BNum == "1")
            {
                WBLeftStr = "   ";
                WPLeftStr = "";
            }
            else
            {
                WBLeftStr = "  left join  Belrator_BRight wb on BT.typeId=wb.RightID  ";
                WPLeftStr = " and wb.Etypeid='" + UserId + "'";
            }

            // Totals quantity per product only. Bill, date, colour, size, price and total columns
            // come back as empty text so the row keeps the report's column layout.
            strTmp.Append(" Select '' BillCode,'' unit1,'' busercode,'' bfullname,'' date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,'' SizeID,'' Size, '' ColorID,'' ColorName,    ");
            strTmp.Append("   '' Type,    ");
            // SUM(-c.Qty) is shown with two decimals when it is whole and with one decimal
            // otherwise, so a sum of 12 shows 12.00 and 7.5 shows 7.5. Negating the quantity turns
            // lines stored as negative into positive totals.
            strTmp.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    ");
            strTmp.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty, '' Price ,'' Total     ");
            strTmp.Append(" From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E,PType p " + WPStr + " ,BType BT  " + WBLeftStr);
            // Only bills with RedWord F and Draft 2 among the listed voucher types are counted.
            strTmp.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            strTmp.Append(" and  B.PTypeID=P.TypeID    AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    " + STypeStr + WPLeftStr + ZFPrivilege);
            strTmp.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID   ");
            strTmp.Append(" and A.Date>= '" + BeginDate + "' and A.Date<='" + EndDate + "' ");
            // Each id filter is a prefix LIKE. An empty id matches everything, and a parent id
            // matches every id that starts with it.
            strTmp.Append(" and P.TypeID LIKE '" + PTypeID_ + "%'  and BT.TypeID  Like  '" + BTypeID_ + "%'   ");
            strTmp.Append("  And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%'    ");
            // Rows are grouped by product id, code and name only, so one row per product is
            // returned.
            strTmp.Append("   GROUP BY  P.TypeID,P.UserCode,P.FullName  ");
            strTmp.Append("  " + Order);

            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strTmp.ToString(), DT);
        }
        #endregion
        #region 资金账余额变动情况
        /// <summary>
        /// 资金账余额变动情况
        /// </summary>
        /// <param name="DbName">帐套名称</param>
        /// <param name="STypeID_">机构Id</param>
        /// <param name="BTypeID_">供应商Id</param>
        /// <param name="j">暂时无用</param>
        /// <param name="UserId">登录Id</param>
        /// <param name="BNum">查询权限</param>
        /// <param name="isShowAPZero">是否隐藏0金额</param>
        /// <param name="isShowARZero">是否隐藏0金额</param>
        /// <returns>返回资金账余额变动情况</returns>
        public override DataTable GetBTypeAPTotalLinerReport(string DbName, string STypeID_, string BTypeID_, int j, string UserId, string BNum, string isShowAPZero, string isShowARZero)
        {
            // Calls the two-argument GetUserPower before the query is built.
            GetUserPower(DbName, UserId);
            BTypeID_ = SqlLiteral(BTypeID_);
            #region 增加显示0金额过滤条件
            string filter = string.Empty;
            // isShowAPZero "0" drops rows with a zero payable total, and isShowARZero "0" drops
            // rows with a zero receivable total. Both "0" gives " and APTotal !=0 And ARTotal!=0",
            // so only rows with both totals non-zero remain.
            if (isShowAPZero == "0")
            {
                filter = " and APTotal !=0";
            }
            if (isShowARZero == "0")
            {
                filter += " And ARTotal!=0";
            }
			
            // Per counterparty, the branch balances are summed and netted. Receivable 100 and
            // payable 30 give ARTotal 70 and APTotal 0; 30 and 100 give 0 and 70. Only leaf,
            // non-deleted records outside the 00006 and 00007 trees are listed, and GetLimitSqlStr
            // adds the BNum restriction twice.
            string Strsql = @"
                        SELECT  * FROM( 
                                SELECT B.TypeID as BTypeID_,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName, Cast( CASE WHEN Cast(BB.ARTotal as int)=BB.ARTotal THEN Cast(Cast(BB.ARTotal as decimal(18,8)) as varchar(20)) 
                                            ELSE Cast(Cast(IsNull(BB.ARTotal,'0') as decimal(18,8)) as varchar(20)) END  as decimal(18,8)) as ARTotal , 
                                            Cast( CASE WHEN Cast(BB.APTotal as int)=BB.APTotal THEN Cast(Cast(BB.APTotal as decimal(18,8)) as varchar(20))  
                                            ELSE Cast(Cast(IsNull(BB.APTotal,'0') as decimal(18,8)) as varchar(20)) END  as decimal(18,8)) as APTotal 
                                FROM  BType B
                                        " + GetLimitSqlStr(BNum, "BNum", "B.TypeId", UserId) + @" 
                                        LEFT JOIN (
                                                    SELECT  br.btypeid,ArTotal,ApTotal
                                                    FROM ( 	
                                                            SELECT a.TypeID btypeid, SUM(ISNULL(b.ArTotal, 0)) ArTotal,SUM(ISNULL(b.ApTotal, 0)) ApTotal 
                                                            FROM Btype A  
                                                                        LEFT JOIN  (	
                                                                                SELECT Btypeid,CASE WHEN ArTotal >= ApTotal THEN ArTotal - ApTotal ELSE 0 END AS ARTotal, 
                                                                                         CASE WHEN ArTotal < ApTotal THEN APTotal - ARTotal ELSE 0 END AS APTotal  
                                                                                FROM (	
                                                                                    SELECT sum(ArTotal) as ArTotal ,sum(ApTotal) as Aptotal,btypeid 
                                                                                    FROM branchbtype a 
                                                                                                " + GetLimitSqlStr(BNum, "BNum", "a.BTypeID", UserId) + @" 
                                                                                    WHERE 1=1  AND
                                                                                        EXISTS(SELECT 1 FROM (SELECT typeid FROM dbo.FN_GetPowerRangeBList('00000', '" + BTypeID_ + @"', '1,2,3,4,5,6,7')) b WHERE a.btypeid = b.typeid) 
                                                                                    GROUP BY btypeid 
                                                                                ) T  
                                                                        ) B  	ON A.TypeID =  B.BTypeID 
                                                            WHERE a.typeid NOT IN ( '00006', '00007' ) 
                                                            GROUP BY a.TypeID 
                                                    ) br 
                                        )bb on BB.btypeid=B.TypeID
                                WHERE  B.typeid NOT LIKE '00006%' and  B.typeid NOT LIKE '00007%' and B.Deleted='0'  AND  B.sonnum='0'
                                        AND b.TypeID like '" + (BTypeID_ == "00000" ? "" : BTypeID_) + @"%' 
                                ) z WHERE 1=1" + filter + " ORDER BY BTypeID_ ";
            // BTypeID_ "00000" is replaced by an empty prefix so every counterparty matches. Any
            // other id restricts the list to that prefix.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).QueryTable(Strsql);
            #endregion
        }
        #endregion

        #region 商品往来帐统计表，根据商品ID和开始日期查开始日期前一天的期初结余
        /// <summary>
        /// 根据商品ID和开始日期查开始日期前一天的期初结余
        /// </summary>
        /// <param name="type">类型"</param>
        /// <param name="BTypeID_">往来ID</param>
        /// <param name="starttime">开始日期</param>
        /// <param name="DbName">账套名称</param>
        /// <returns>返回金额</returns>
        public override string GetBeforeTotal(string type, string BTypeID_, string starttime, string STypeID_, string DbName)
        {
            Dictionary<String, Object> param = new Dictionary<string, object>();
            DataTable TotalDT = new DataTable();
            param["szSelect"] = "Btype";
            // The account sent to FZGetCurrentTotal depends on the first five characters of the
            // counterparty id: prefix 00001 uses 0000200001, any other prefix uses 0000100005. An
            // id shorter than five characters makes Substring throw.
            if (BTypeID_.Substring(0, 5) != "00001")
            {
                param["szAtypeid"] = "0000100005";
            }
            else
            {
                param["szAtypeid"] = "0000200001";
            }
            param["szPtypeid"] = "";
            param["szBtypeid"] = BTypeID_;
            param["szEtypeid"] = "";
            param["szKtypeid"] = "";
            param["Enddate"] = starttime;
            param["dQty"] = "";
            param["dTotal"] = "";
            param["BranchId"] = "00001";
            param["OperatorId"] = "00000";
            param["IsStop"] = 0;
            param["includeYS"] = 0;
            param["includeYF"] = 0;
            param["ViewAllStock"] = 0;
            // Enddate receives starttime. Branch and operator are fixed values.
            TotalDT = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", TotalDT, param).Copy();
            if (TotalDT.Rows.Count > 0 && TotalDT != null)
            {
                // The first cell is returned as text. An empty result gives "0".
                return TotalDT.Rows[0][0].ToString();
            }
            return "0";
        }
        #endregion
        #region 往来对账单
        /// <summary>
        /// 获取期初期末
        /// </summary>
        /// <param name="STypeID_">机构Id"</param>
        /// <param name="starttime">开始日期</param>
        /// <param name="endtime">结束日期</param>
        /// <param name="BTypeID_">往来ID</param>
        /// <param name="dtTotal">期初期末数据表</param>
        /// <returns></returns>
        public override DataTable GetReceivableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref System.Data.DataTable dtTotal)
        {
            Dictionary<String, Object> param = new Dictionary<string, object>();
            param["szSelect"] = "Btype";
            // The balance for account 0000100005 up to starttime is loaded into the caller's
            // dtTotal through ref.
            param["szAtypeid"] = "0000100005";
            param["szPtypeid"] = "";
            param["szBtypeid"] = BTypeID_;
            param["szEtypeid"] = "";
            param["szKtypeid"] = "";
            param["Enddate"] = starttime;
            param["dQty"] = "";
            param["dTotal"] = "";
            param["BranchId"] = STypeID_;
            param["OperatorId"] = "00000";
            param["IsStop"] = 0;
            param["includeYS"] = 0;
            param["includeYF"] = 0;
            param["ViewAllStock"] = 0;
            // dtTotal is replaced by a copy of the procedure's table, so the table object the
            // caller passed in is not filled.
            dtTotal = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal, param).Copy();
            DataTable dt = new DataTable();
            Dictionary<String, Object> paramd1 = new Dictionary<string, object>();
            // The detail list covers the same account, counterparty and branch over the period.
            // Here ViewAllStock is a fixed number, not the 0 used for the balance call.
            paramd1["cMode"] = "BK";
            paramd1["szAtypeId"] = "0000100005";
            paramd1["szPtypeId"] = "";
            paramd1["szBtypeId"] = BTypeID_;
            paramd1["szEtypeId"] = "";
            paramd1["szKtypeId"] = "";
            paramd1["szPeriod"] = "";
            paramd1["szBeginData"] = starttime;
            paramd1["szEndData"] = endtime;
            paramd1["ifjs"] = "0";
            paramd1["ifstop"] = "";
            paramd1["ifdraft"] = "";
            paramd1["ifpost"] = "";
            paramd1["SaleTraitname"] = "";
            paramd1["deptid"] = "";
            paramd1["CustType"] = "";
            paramd1["Branchid"] = STypeID_;
            paramd1["OperatorId"] = "00000";
            paramd1["IncludeYSYF"] = "1";
            paramd1["attrib"] = "-1";
            paramd1["attribTypeid"] = "-1";
            paramd1["showDetail"] = "0";
            paramd1["IncludeOAP"] = "";
            paramd1["AtypeIDRecList"] = "";
            paramd1["ViewAllStock"] = "7276192";
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).
                sql_table_erpfz("FZMXZBGetAllList_CS", dt, paramd1);
            // When the first cell of the first row is "B", an empty table is returned instead of
            // the procedure's rows.
            if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "B")
            {
                dt = new DataTable();
            }
            return dt;
        }
        #endregion
        #region 应收往来对账明细报表
        /// <summary>
        /// 查询网批订货单商品列表
        /// </summary>
        /// <param name="DbName">账户名称</param>
        /// <param name="SortID">排序Id</param>
        /// <param name="STypeID_">机构Id</param>
        /// <param name="BeginDate">开始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <param name="KTypeID_">仓库Id</param>
        /// <param name="PTypeID_">品牌类别</param>
        /// <param name="ETypeID">雇员Id</param>
        /// <param name="BTypeID_">客户Id</param>
        /// <param name="UserId">登录Id</param>
        /// <param name="PNum">品牌查询权限</param>
        /// <param name="BNum">仓库查询权限</param>
        /// <param name="ENum">雇员查询权限</param>
        /// <returns>返回网批商品列表</returns>
        public override DataTable GetSaleDetaillxReport(string DbName, string SortID, string STypeID_,
            string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_,
            string UserId, string PNum, string BNum, string ENum)
        {
            // The permission flags are refreshed by GetUserPower before the raw inputs are
            // escaped.
            GetUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum,
                                    ref SNum, ref ENum);
            UserId = SqlLiteral(UserId);
            BeginDate = SqlLiteral(BeginDate);
            EndDate = SqlLiteral(EndDate);
            KTypeID_ = SqlLiteral(KTypeID_);
            PTypeID_ = SqlLiteral(PTypeID_);
            ETypeID = SqlLiteral(ETypeID);
            BTypeID_ = SqlLiteral(BTypeID_);


            DataTable DT = new DataTable();
            StringBuilder strTmp = new StringBuilder();

            string STypeStr = string.Empty;
            string WPStr = string.Empty;
            // When PNum is not "1", products come from Belrator_PRight joined to PType for this
            // user, and STypeStr ties B.TypeID to the right id.
            if (PNum == "1")
            {
                WPStr = " PType p ";
                STypeStr = " ";
            }
            else
            {
                WPStr = " Belrator_PRight W left join PType P on W.RightID=P.typeId and w.Etypeid='" + UserId + @"'";
                STypeStr = "AND B.TypeID=w.rightid";
            }
            string WBStr, WLeftStr;
            // When BNum is not "1", counterparties come from Belrator_BRight for this user, and
            // the bill's BTypeID must be among them.
            if (BNum == "1")
            {
                WBStr = "  ,BType BT";
                WLeftStr = "";
            }
            else
            {
                WBStr = " ,Belrator_BRight wb left join BType BT on BT.typeId=wb.RightID and wb.Etypeid='" + UserId + @"' ";
                WLeftStr = " and A.BTypeID=wb.RightID ";
            }

            // Groups by counterparty, product, unit, colour and size, and also by c.Qty, so lines
            // with different quantities stay as separate rows. Price is the SaleMoney sum divided
            // by the quantity sum, and is "0" when the quantity sum is zero so no division by zero
            // occurs. Rows are sorted by quantity, descending.
            strTmp.Append(@" Select '' BillDate,BT.TypeId AS BTypeID_,BT.UserCode AS BTypeCode,BT.FullName as BTypeName, P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,    
                '' Type,  P.Unit1 as Unit, D.ColorID,D.Name Color,E.SizeID,E.Name Size,    
                CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,2)) as varchar(20))    
                ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,1)) as varchar(20)) END  as Qty,     
                case when sum(-b.qty)=0  then '0' else case WHEN Cast(sum(-B.SaleMoney)/sum(-B.qty) as int)=sum(-B.SaleMoney)/sum(-B.qty) THEN Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,2)) as varchar(20))  ELSE Cast(Cast(sum(-B.SaleMoney)/sum(-B.qty) as decimal(18,1)) as varchar(20)) end END as Price,  
                CASE WHEN Cast(sum(-c.SaleMoney) as int)=sum(-c.SaleMoney)    
                THEN Cast(Cast(sum(-c.SaleMoney)  as decimal(18,2)) as varchar(20))     
                ELSE Cast(Cast(sum(-c.SaleMoney)  as decimal(18,1)) as varchar(20)) END as Total      
                From Dlyndx A,DlyData B,DlyDataDetail C,Color D,Size E," + WPStr + WBStr + @"  
               Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    
               and  B.PTypeID=P.TypeID " + STypeStr + @" AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    
              AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID " + WLeftStr + @"  
              and A.Date>= '" + BeginDate + @"' and A.Date<='" + EndDate + @"' 
              and P.TypeID LIKE '" + PTypeID_ + @"%'  and BT.TypeID  Like  '" + BTypeID_ + @"%'   
               And A.KTypeID like '" + KTypeID_ + @"%' and A.ETypeID like  '" + ETypeID + @"%'    
                GROUP BY  P.TypeID,P.UserCode,P.FullName,
               P.Unit1, D.ColorID,D.Name,E.SizeID,E.Name,  BT.TypeId,BT.UserCode,BT.FullName,c.Qty order by cast(c.Qty as DECIMAL(10,2)) desc  
               ");
            DT = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strTmp.ToString(),
            DT);

            // The table filled by sql_table is returned.
            return DT;
        }
        #endregion
        #region 往来对账单
        /// <summary>
        /// 获取期初期末
        /// </summary>
        /// <param name="STypeID_">机构Id"</param>
        /// <param name="starttime">开始日期</param>
        /// <param name="endtime">结束日期</param>
        /// <param name="BTypeID_">往来ID</param>
        /// <param name="dtTotal">期初期末数据表</param>
        /// <returns></returns>
        public override DataTable GetPayableListfz(string DbName, string STypeID_, string starttime, string endtime, string BTypeID_, ref System.Data.DataTable dtTotal)
        {
            Dictionary<String, Object> param = new Dictionary<string, object>();
            param["szSelect"] = "Btype";
            // Same two procedure calls as GetReceivableListfz, but with account 0000200001. The
            // balance's sign is flipped below.
            param["szAtypeid"] = "0000200001";
            param["szPtypeid"] = "";
            param["szBtypeid"] = BTypeID_;
            param["szEtypeid"] = "";
            param["szKtypeid"] = "";
            param["Enddate"] = starttime;
            param["dQty"] = "";
            param["dTotal"] = "";
            param["BranchId"] = STypeID_;
            param["OperatorId"] = "00000";
            param["IsStop"] = 0;
            param["includeYS"] = 0;
            param["includeYF"] = 0;
            param["ViewAllStock"] = 0;
            // dtTotal is replaced with a copy of the procedure's table before the sign change.
            dtTotal = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fzye("FZGetCurrentTotal", dtTotal, param).Copy();
            if (dtTotal != null && dtTotal.Rows.Count > 0 && dtTotal.Rows[0][0] != DBNull.Value)
            {
                // The payable balance is negated so it reads as a positive amount. It is read
                // as a decimal, so cents are kept.
                decimal AP = -Convert.ToDecimal(dtTotal.Rows[0][0], CultureInfo.InvariantCulture);
                dtTotal.Rows[0][0] = AP.ToString(CultureInfo.InvariantCulture);
            }
            DataTable dt = new DataTable();
            Dictionary<String, Object> param1 = new Dictionary<string, object>();
            param1["cMode"] = "BK";
            param1["szAtypeId"] = "0000200001";
            param1["szPtypeId"] = "";
            param1["szBtypeId"] = BTypeID_;
            param1["szEtypeId"] = "";
            param1["szKtypeId"] = "";
            param1["szPeriod"] = "";
            param1["szBeginData"] = starttime;
            param1["szEndData"] = endtime;
            param1["ifjs"] = "0";
            param1["ifstop"] = "";
            param1["ifdraft"] = "";
            param1["ifpost"] = "";
            param1["SaleTraitname"] = "";
            param1["deptid"] = "";
            param1["CustType"] = "";
            param1["Branchid"] = STypeID_;
            param1["OperatorId"] = "00000";
            param1["IncludeYSYF"] = "1";
            param1["attrib"] = "-1";
            param1["attribTypeid"] = "-1";
            param1["showDetail"] = "0";
            param1["IncludeOAP"] = "";
            param1["AtypeIDRecList"] = "";
            param1["ViewAllStock"] = "7276192";
            dt = new DataTable();
            dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).
                sql_table_erpfz("FZMXZBGetAllList_CS", dt, param1);
            // A first cell of "B" again means an empty table is returned.
            if (dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "B")
            {
                dt = new DataTable();
            }

            return dt;
        }
        #endregion

        #region SQLite数据同步

        /// <summary>
        /// Refreshes the Belrator mirror tables in the ERP database and then, when typeid is "2",
        /// copies master data into the SQLite database at connectstr. Steps run in order. Most
        /// return false as soon as ExecuteSql reports a negative count or SQLiteDataFill returns
        /// false, and tables filled earlier stay filled. Any typeid other than "2" returns true
        /// after the mirror refresh.
        /// </summary>
        public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName)
        {
            DbHelperSQL erp = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);
            bool booReturn = false;
            StringBuilder strSql = new StringBuilder();
            #region 价格类型同步

            // Rebuilds Belrator_PriceType from the enabled price types plus VipPrice, LSSJ1 and
            // ZDSJ. ZDSJ is renamed 88881 and LSSJ1 RetailPrice, the same codes that InsertPtype
            // and UpdatePtypeFZ map back. isDiscount is 1 for rows of type D. SaleOrBuy is blank
            // for YSZK types and Sale otherwise.
            strSql.Append(" Delete From Belrator_PriceType;");
            strSql.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount )");
            strSql.Append(@" SELECT CASE WHEN PriceTypeID = 'ZDSJ' THEN '88881'  WHEN PriceTypeID = 'LSSJ1' THEN 'RetailPrice'  ELSE PriceTypeID END, 
                                                            CASE WHEN PriceTypeID = 'LSSJ1' THEN 'DefaultSalePrice' ELSE '' END,
                                                            CASE WHEN PriceTypeID LIKE 'YSZK%' THEN '' ELSE 'Sale'  END AS SaleOrBuy, 
                                                            PriceName AS FullName, DisplayName AS Comment,CASE WHEN type = 'D' THEN '1' ELSE '0' END
                                                         FROM  PriceType
                                                         WHERE PriceTypeID IN ( 
                                                                SELECT PriceType  FROM Belrator_PriceTypeEnabled 
                                                                UNION ALL SELECT 'VipPrice'
                                                                UNION ALL SELECT 'LSSJ1' 
                                                                UNION ALL SELECT 'ZDSJ' ) ");
            if (erp.ExecuteSql(strSql.ToString()) < 0)
                return booReturn;

            // Setting Length to zero empties the builder. Each batch must be cleared before the
            // next one is appended, or the earlier SQL would run again.
            strSql.Length = 0;
            //更新名称
            strSql.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
            strSql.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");
            if (erp.ExecuteSql(strSql.ToString()) < 0)
                return booReturn;

            strSql.Length = 0;
            //更新名称
            strSql.Append(
                "  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
            if (erp.ExecuteSql(strSql.ToString()) < 0)
                return booReturn;
            #endregion
            #region 往来权限

            strSql = new StringBuilder();
            // The price limits for login 00000 are replaced with every price type. The result of
            // this batch is not checked.
            strSql.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
            strSql.Append(
                "  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
            strSql.Append(
                "    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
            erp.ExecuteSql(strSql.ToString());

            #endregion
            #region 往来客户资料

            // Customers and employees are added only when their id is not mirrored yet, so
            // existing mirror rows keep their old values. Both inserts run as one batch.
            strSql.Length = 0;
            strSql.Append(
                "  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
            strSql.Append(
                " Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");
            #endregion
            #region 经办人

            // Only leaf employees and the 00000 record are added.
            strSql.Append(
                "  Insert Into Belrator_Employee(TypeID_,ParID,leveal,sonnum,Soncount,UserCode,FullName,NamePy) ");
            strSql.Append(
                " Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From Employee a  where not exists(select b.TypeID_ from Belrator_Employee b where b.TypeID_=a.typeid) and a.deleted='0'  and( a.sonnum='0' or a.typeid='00000');  ");
            if (erp.ExecuteSql(strSql.ToString()) < 0)
                return booReturn;

            #endregion
            #region 商品资料

            strSql.Length = 0;
            // Products not yet mirrored are inserted with trimmed barcodes. Stopped and deleted
            // products are left out.
            strSql.Append(
                " insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
            strSql.Append(
                " Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
            if (erp.ExecuteSql(strSql.ToString()) < 0)
                return booReturn;

            #endregion
            #region 单位

            strSql = new StringBuilder();
            strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            // Each new unit name gets a five-character id taken from NEWID(). Names already in
            // Belrator_Units are skipped, and GROUP BY collapses duplicates once trimmed.
            strSql.Append(
                " Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            strSql.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
            strSql.Append(" (Select Distinct FullName From Belrator_Units)");
            strSql.Append(" Group By LTrim(RTrim(Unit1));");
            if (erp.ExecuteSql(strSql.ToString()) < 0)
                return booReturn;

            strSql.Length = 0;
            // Unit2 names go through the same insert. A name already inserted from Unit1 is
            // excluded by the NOT IN, so it is stored only once.
            strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            strSql.Append(
                " Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            strSql.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
            strSql.Append(" (Select Distinct FullName From Belrator_Units)");
            strSql.Append(" Group By LTrim(RTrim(Unit2));");
            if (erp.ExecuteSql(strSql.ToString()) < 0)
                return booReturn;

            strSql.Length = 0;
            // Sets xiwamaxtime on unit rows that still hold an empty time.
            strSql.Append(
                " update Belrator_Units set  xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where xiwamaxtime=''  ");
            erp.ExecuteSql(strSql.ToString());

            #endregion
            #region 一级往来，多次往来,多次雇员,商品 ，仓库，部门，库存

            // SQLite copy. Each step gives SQLiteDataFill a SELECT and a target table name. The
            // first failure returns false, and tables already filled stay filled.
            if (typeid == "2")
            {
                string sql_1 = "";
                #region 一级往来
                // Copies accounts under the listed prefixes. Parents 00001 and 00002 are re-rooted
                // to 00000, and ids 0000100888 and 0000200888 get Type 2 and 1; all other rows get
                // 0.
                sql_1 = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber,CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888'  or TypeID like '0000100888') and Deleted='0'";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "AType", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 往来费用资料

                // Copies the accounts under 0000400003, re-rooting that parent to 00000.
                sql_1 =
                    " Select TypeID as ATypeID,BranchID as STypeID_,TypeID as TypeID_,case when  ParID='0000400003'   then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag IxveRixMaxNumber  From AType " +
                    " Where (ParID like '0000400003%') and Deleted='0'  ORDER BY TypeID;";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "FeiYong", connectstr, EditionName);
                if (!booReturn) { return false; }

                #endregion
                #region 商品

                // Copies products with up to six attributes, read from the
                // Belrator_PTypeUserDefined slots 1 to 6. A product with several attributes in one
                // slot produces several rows.
                sql_1 =
                    @"select TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)) as BarCode,FullName,Standard, 
                                        Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,ColorIdList,SizeIdList,PType.Comment,Porder RowIndex,IssueDate,updatetag IxveRixMaxNumber, 
                                        '' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid ,btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan,
                                        ISNULL(AttributeId1.AttributeId,'') UserDefined1,ISNULL(AttributeId2.AttributeId,'') UserDefined2,ISNULL(AttributeId3.AttributeId,'') UserDefined3,ISNULL(AttributeId4.AttributeId,'') UserDefined4,ISNULL(AttributeId5.AttributeId,'') UserDefined5,ISNULL(AttributeId6.AttributeId,'') UserDefined6
                                    FROM PType 
                                                LEFT JOIN BarCodePlan ON  PType.FormatID=BarCodePlan.PlanId
                                                LEFT JOIN (  
	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=1
                                                ) AttributeId1 ON AttributeId1.PtypeId=PType.TypeID 
                                                LEFT JOIN (  
	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=2
                                                ) AttributeId2 ON AttributeId2.PtypeId=PType.TypeID 
                                                LEFT JOIN (  
	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=3
                                                ) AttributeId3 ON AttributeId3.PtypeId=PType.TypeID 
                                                LEFT JOIN (  
	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=4
                                                ) AttributeId4 ON AttributeId4.PtypeId=PType.TypeID 
                                                LEFT JOIN (  
	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=5
                                                ) AttributeId5 ON AttributeId5.PtypeId=PType.TypeID 
                                                LEFT JOIN (  
	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB
	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=6
                                                ) AttributeId6 ON AttributeId6.PtypeId=PType.TypeID 
                                    WHERE TypeID<>'00000' and stop='0' and deleted='0'";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "PType", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 尺码
                // Sizes, size groups, size-group relations and colours are copied in full. Sizes,
                // size groups and colours also get tag 0.
                sql_1 = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,UpdateTag IxveRixMaxNumber ,'0' tag  From SIZE";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "SIZE", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 尺码组
                sql_1 = " select sizegroupid,name,remark,  updatetag IxveRixMaxNumber,'0' tag  from sizegroup";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "sizegroup", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 尺码组详情
                sql_1 = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "SizeGroupRelation", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 颜色
                sql_1 = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag IxveRixMaxNumber,'0' tag From Color";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "Color", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 条码 
                // The BraCodeType value in Belrator_Sysdata picks the barcode source. "系统码" reads
                // PtypeBar; "厂家码" reads MultiBarList with SysRow Pri+1; any other value, or no
                // row, takes the union of both. Only rows with unit number 1 are taken.
                DataTable br = erp.Query("SELECT  TypeValues FROM  Belrator_Sysdata WHERE TypeName='BraCodeType'").Tables[0];
                if (br != null && br.Rows.Count > 0 && br.Rows[0][0].ToString() == "系统码")
                {
                    sql_1 = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  " + "from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  " + "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1'";
                }
                else if (br != null && br.Rows.Count > 0 && br.Rows[0][0].ToString() == "厂家码")
                {
                    sql_1 = " select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  " + "from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  " + "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                }
                else
                {
                    sql_1 = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  " +
                            "from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  " +
                            "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL" +
                            " select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  " +
                            "from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  " +
                            "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                }
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "PTypeBarCode", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 二级往来
                // Copies counterparties in the 00001, 00002, 00003 and 00006 trees, showing LSSJ1
                // as RetailPrice. ZT is 2, 1 or 3 by prefix. The GROUP BY merges joined
                // BtypeDistribute rows only when their price and discount types are the same.
                sql_1 = @" Select B.BranchID as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount,
                                       Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,
                                       Comment,0 ROWINDEX,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,'' Address 
                                       ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE '3' END AS ZT ,0 ROWINDEX 
                                       ,Address,b.updatetag IxveRixMaxNumber,'' ETypeID   ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit 
                                   From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId   
                                   where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%' OR TypeId LIKE '00003%'  OR TypeId LIKE '00006%') 
                                       and deleted='0' and stop='0'     group by TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,tel1,Person,tel2,PostCode,taxno,Account  
                                       ,Bank,faxno,Email,NamePy ,bb.PriceTypeid,Comment,ARTotal,APTotal,typeid ,UpdateTag, bb.DiscountTypeId,b.ARWarnUp,B.BranchID ";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "BType", connectstr, EditionName);
                if (!booReturn) { return false; }

                #endregion
                #region  三级经办人
                // IsEmployee is 0 only for the 00000 record.
                sql_1 = " Select BranchId as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Employee where deleted='0' and stop='0'   ";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "Employee", connectstr, EditionName);
                if (!booReturn) { return false; }

                #endregion

                #region 仓库
                // Copies warehouses, except 00000 and 99999.
                sql_1 = " Select BranchID as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "Stock", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 部门
                sql_1 = " Select BranchID as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,0 ROWINDEX,updatetag IxveRixMaxNumber From Department where deleted='0' and TypeID!='00000' ";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "Department", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 库存
                // Pairs GoodsStocks headers with their details by OrderID and copies every row.
                sql_1 = " Select KTypeID as KTypeID_,PTypeID as PTypeID_,B.ColorID,B.SizeID, '' as GoodsNumber,'' as ProduceDate, '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,'0' as IsPrivateAdd,B.Qty,Price,B.Total  From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "GoodsStocks", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion

                #region 价格表
                // Unit prices come from the same procedure as GetPTypeUnitCYList, here with marker
                // 0 instead of a caller value.
                sql_1 = " EXEC PR_Belrator_UpdateUnitsPrice @SysType=1,@IxveRixMaxNum=0";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "PTypeUnit", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion

                #region SType

                // Each branch takes its Type 0 BtypeDistribute row for the Retail columns and its
                // Type 4 row for the Send columns. ZDSJ and LSSJ1 are mapped as in the price-type
                // table, spaces are stripped, and NULL becomes ''.
                sql_1 = @"Select BranchType as BranchType,Branch.BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address, 
                                        '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag IxveRixMaxNumber,
                                       REPLACE(ISNULL(CASE WHEN retailorice.PriceTypeID ='ZDSJ' THEN '88881' WHEN retailorice.PriceTypeID ='LSSJ1' 
                                            THEN 'RetailPrice'  ELSE retailorice.PriceTypeID  END,''),' ','') RetailPriceType,
                                       REPLACE(ISNULL(retailorice.DiscountTypeId,''),' ','') RetailDiscountType,
                                       REPLACE(ISNULL(CASE WHEN SendPrice.PriceTypeID ='ZDSJ' THEN '88881' WHEN SendPrice.PriceTypeID ='LSSJ1' 
                                            THEN 'RetailPrice'  ELSE SendPrice.PriceTypeID  END,''),' ','') SendPriceType,
                                       REPLACE(ISNULL(SendPrice.DiscountTypeId,''),' ','') SendDiscountType
                                    From Branch 
                                        LEFT JOIN BtypeDistribute retailorice ON Branch.BranchID=retailorice.BranchId AND retailorice.Type=0
	                                    LEFT JOIN BtypeDistribute SendPrice ON Branch.BranchID=SendPrice.BranchId AND SendPrice.Type=4
                                    where Branch.BranchID!='00000' and Deleted='0';";

                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "SType", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 会员卡类型
                // Copies only card types with IsStop 1 that have at least one VipCardbound row.
                sql_1 = @"SELECT OrderID AS VipTypeID,Name AS VipCardName, 
                                        '' AS DisType, '' DisName,''AS PriceType,''AS PriceName,'' as VipCardJF,Comment 
                                   From VipCardTypes where IsStop='1'  AND OrderID IN (SELECT  CardTypeId FROM VipCardbound)";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "Belrator_VipCardType", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
                #region 会员卡

                // Copies non-deleted cards joined to their type, with dates converted to style 120
                // text.
                sql_1 = @"SELECT VS.CardID AS VipCardID,VS.CardNo AS VipCardNO,VS.HolderName AS VipPerson,VS.HolderPY AS NamePy, 
                                        vs.BtypeID AS BTypeID,VS.CardTypeID AS VipTypeID,ISNULL(vs.Sex,'') AS SexType, 
                                        Convert(Varchar(100),VS.Birthday,120)AS VipBirthday,VS.HolderTel AS VipTel,VS.HolderAdd AS VipAddress,
                                        '' AS PostCode,VS.HolderID AS VipIDCard,'' AS Distribute, 
                                        Convert(Varchar(100),VS.makedate,120)AS CreateDate,Convert(Varchar(100),VS.validdate,120)AS EndDate, ''as VipCardName,'' as VipCardName, 
                                    VS.Comment,0 xiwamaxnumber FROM VipCardTypes VT,VipCards VS 
                                    WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0';";
                booReturn = SQLiteFill.SQLiteDataFill(erp, sql_1, "Belrator_VipCardInfo", connectstr, EditionName);
                if (!booReturn) { return false; }
                #endregion
            }
            #endregion
            // true is reached when every checked step passed, or directly when typeid is not "2".
            return true;
        }
        /// <summary>
        ///PTypeBarCodeCYListSqlCount
        /// </summary>
        /// <returns></returns>
        public string PTypeBarCodeCYListSqlCount(DataTable barTypeDT)
        {
            // Builds the COUNT for the same three barcode sources as the SQLite barcode copy,
            // chosen by the first cell of barTypeDT. A null or empty table counts the union.
            string Strsql = "";
            if (barTypeDT != null && barTypeDT.Rows.Count > 0 && barTypeDT.Rows[0][0].ToString() == "系统码")
            {
                Strsql = " select COUNT(b.PtypeID) " + "from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  " + "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1'";
            }
            else if (barTypeDT != null && barTypeDT.Rows.Count > 0 && barTypeDT.Rows[0][0].ToString() == "厂家码")
            {
                Strsql = " select COUNT(b.PtypeID)  " + "from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  " + "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
            }
            else
            {
                // The union is wrapped as a derived table so that one COUNT covers both parts.
                Strsql = " select COUNT(T.PTypeID_) FROM (select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  " +
                            "from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  " +
                            "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL" +
                            " select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  " +
                            "from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  " +
                            "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1') T";
            }
            return Strsql;
        }
        /// <summary>
        ///PTypeBarCodeCYListSql
        /// </summary>
        /// <returns></returns>
        public string PTypeBarCodeCYListSqlS(DataTable barTypeDT, int index, DbHelperSQL dbHelper)
        {
            // Returns one 500000-row page of the barcode list, with the source chosen the same
            // way. ROW_NUMBER over PtypeID numbers the rows, and the outer query keeps SID from
            // index*500000+1 to (index+1)*500000. Colour and size names are blank in this variant.
            string Strsql = "";
            if (barTypeDT != null && barTypeDT.Rows.Count > 0 && barTypeDT.Rows[0][0].ToString() == "系统码")
            {
                Strsql = " select ROW_NUMBER()OVER(ORDER BY B.PtypeID) SID,b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,'' as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,'' as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  " +
                        "from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  " +
                        "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1'";
            }
            else if (barTypeDT != null && barTypeDT.Rows.Count > 0 && barTypeDT.Rows[0][0].ToString() == "厂家码")
            {
                Strsql = " select ROW_NUMBER()OVER(ORDER BY B.PtypeID) SID,b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,'' as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,'' as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  " +
                        "from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  " +
                        "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
            }
            else
            {
                // For the union, the numbering is applied after both parts are combined, so SID
                // runs across the whole list.
                Strsql = @"  SELECT ROW_NUMBER()OVER(ORDER BY B.PtypeID) SID,B.PTypeID_, B.FullBarCode, B.ColorID, B.ColorName, B.UnitID_,B.ColorBar, B.SizeID, B.SizeName, B.SizeBar, B.SysRow, B.Comment FROM(select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,'' as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,'' as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  " +
                        "from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  " +
                        "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL" +
                        " select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,'' as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,'' as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  " +
                        "from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  " +
                        "where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1') B ";
            }
            // index 0 gives SID 1 to 500000, and index 2 gives 1000001 to 1500000. Rows with the
            // same PtypeID have no tie-break, so the query does not fix their order across pages.
            return string.Format(@"  SELECT T.PTypeID_, T.FullBarCode, T.ColorID, T.ColorName, T.UnitID_,T.ColorBar, T.SizeID, T.SizeName, T.SizeBar, T.SysRow, T.Comment FROM ({0}) T WHERE SID BETWEEN {1} AND {2}", Strsql, index * 500000 + 1, (index + 1) * 500000);
        }
        #endregion

        #region 往来总明细账报表
        /// <summary>
        /// 往来总明细账报表
        /// </summary>
        /// <param name="DbName">'账套名称</param>
        /// <param name="BeginDate">BeginDate</param>
        /// <param name="EndDate">EndDate</param>
        /// <param name="STypeID_">STypeID_</param>
        /// <param name="ATypeID_">科目ID</param>
        /// <param name="UserID">UserID</param>
        /// <param name="dtTotal">期初合计</param>
        /// <returns>返回往来总明细账报表</returns>
        public override DataTable GetATypeTotalDetailList(string DbName, string BeginDate, string EndDate,
           string STypeID_, string ATypeID_, string UserID, ref System.Data.DataTable dtTotal)
        {
            // Refreshes the permission fields, including ANum and SNum, which the query branches
            // read.
            GetUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum,
                                    ref SNum, ref ENum);
            UserID = SqlLiteral(UserID);
            BeginDate = SqlLiteral(BeginDate);
            EndDate = SqlLiteral(EndDate);
            ATypeID_ = SqlLiteral(ATypeID_);
            STypeID_ = SqlLiteral(STypeID_);

            StringBuilder strTmp1 = new StringBuilder();

            string ZFPrivilege = "";
            string ZFPrivilege2 = "";
            string STypeStr = "";

            // The 00000 test sets the same text as ANum "1". The ANum branch that follows sets the
            // final value in either case.
            if (UserID == "00000")
            {
                ZFPrivilege = " DlyA    ";
            }
            if (ANum == "1")
            {
                ZFPrivilege = " DlyA    ";
            }
            else
            {
                // Without full account rights, DlyA rows are kept only when Belrator_ARight holds
                // the account for this user. The GROUP BY gives one row per right, so the join
                // does not repeat amounts.
                ZFPrivilege = " DlyA   left join (SELECT RightID,RState FROM dbo.Belrator_ARight" +
        " where Etypeid='" + UserID + @"'  GROUP BY Etypeid,RightID,RState) wa on DlyA.atypeid=wa.RightID   ";
                ZFPrivilege2 = " AND wa.RightID IS NOT NULL ";
            }


            // Opening total: sums DlyA totals dated before BeginDate, in branches returned by
            // FN_GetPowerRangeBCList, for accounts whose id starts with ATypeID_, into the
            // caller's dtTotal. Example: ATypeID_ 00001 matches 0000100005, because LEFT(atypeid,
            // 5) equals 00001.
            strTmp1.Append(" SELECT ISNULL(SUM(total), 0) total  ");
            strTmp1.Append(" FROM   " + ZFPrivilege + "");
            strTmp1.Append(" WHERE   EXISTS ( SELECT 1 ");
            strTmp1.Append("  FROM   FN_GetPowerRangeBCList('" + UserID + "', '00001') ");
            strTmp1.Append("  WHERE  BranchID = dlya.branchid ) ");
            strTmp1.Append("  AND [date] < '" + BeginDate + "' " + ZFPrivilege2 + "");
            strTmp1.Append("  AND LEFT(atypeid,  LEN('" + ATypeID_ + "')) = '" + ATypeID_ + "' ");
            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strTmp1.ToString(), dtTotal);

            // A comma list of branches becomes an IN list, so "A,B" gives ('A','B'). Without a
            // list, a user whose SNum is not "1" is limited to the branches in Belrator_SRight.
            if (!string.IsNullOrEmpty(STypeID_))
            {
                STypeStr = "  and  a.BranchID in ('" + STypeID_.Replace(",", "','") + @"') ";
            }
            else
            {
                if (SNum != "1")
                {
                    STypeStr = @"  and  a.BranchID in (SELECT RightID FROM  Belrator_SRight WHERE Etypeid='" + UserID + @"')  ";
                }
            }

            strTmp1 = new StringBuilder();
            // Detail rows in the date range split each total into Increase for positive values and
            // Reduce for the absolute value of negative ones, so a total of -40 gives Increase 0
            // and Reduce 40. Account, branch and voucher index rows must all match.
            strTmp1.Append(@" SELECT dn.BtypeId BtypeID,btype.FullName BfullName, dn.EtypeId EtypeID,Employee.FullName EfullName,   
                            a.TypeID AtypeID, dn.Date,  a.[fullname] AfullName,  da.[vchcode],  da.[vchtype] BillTypeID,VchType.Name BillTypeName, 
                            ISNULL(da.[total], 0) AS Total,  CASE WHEN da.total > 0 THEN ISNULL(da.total, 0)  
                               ELSE 0   END AS Increase,  CASE WHEN da.total < 0 THEN ABS(ISNULL(da.total, 0))  ELSE 0 END AS Reduce, 
 da.[date], ISNULL(dn.[number], '') AS number,  ISNULL(dn.[summary], '') AS comment,  dn.redold,   da.redword   
  FROM    ( SELECT    * FROM      atype    WHERE     [deleted] <> 1   ) a,  
 ( SELECT * FROM          " + ZFPrivilege + @"  WHERE      Date<= '" + EndDate + @"'   AND Date >= '" + BeginDate + @"' " + ZFPrivilege2 + @" ) da LEFT JOIN dbo.VchType ON da.VchType=VchType.VchType,
( SELECT * FROM      DlyNdx    WHERE     Date <= '" + EndDate + @"'   AND Date >= '" + BeginDate + @"' ) dn 
LEFT JOIN dbo.Employee ON Employee.TypeID=dn.EtypeId  LEFT JOIN dbo.Btype ON btype.TypeId=dn.BtypeId  WHERE   LEFT(da.[atypeId], LEN('" + ATypeID_ + @"')) LIKE '" + ATypeID_ + @"'   
AND da.[vchcode] = dn.[vchcode]    AND a.[typeid] = da.[atypeid]   AND a.BranchID = da.BranchId  " + STypeStr);

            DataTable _DT1 = new DataTable();
            // The table from sql_table is returned as the detail list, and the opening total stays
            // in dtTotal.
            return DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strTmp1.ToString(), _DT1);
        }
        #endregion

        #region 业务单据打印

        /// <summary>
        /// 查询单据明细
        /// </summary>
        /// <param name="DbName">'账套名称</param>
        /// <param name="SortID">该存储设有未用参数SortID</param>
        /// <param name="UsedType">单据类型</param>
        /// <param name="IsBusiness">业务类型</param>
        /// <param name="BillTypeID">单据ID</param>
        /// <param name="BillNumberID">单据编码</param>
        /// <returns>首页数据查询</returns>
        public override DataTable GetBusinessBillListReport(string DbName, string SortID, string UsedType, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            StringBuilder Str = new StringBuilder();
            // BillNumberID must be a comma list of integers. SqlIntegerList throws on anything
            // else, while null or blank passes through unchanged.
            BillTypeID = SqlLiteral(BillTypeID);
            BillNumberID = SqlIntegerList(BillNumberID);
            DataTable DT = new DataTable();
            // The default order keeps the bill's line order. SortID 1 to 6 sort by quantity, total
            // or price, each descending and then ascending.
            string Order = " order by a.phrows,a.dlyorder   ";

            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    Order = " order by cast(UnitQty as DECIMAL(20,8)) desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    Order = " order by cast(UnitQty as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    Order = " order by cast(Total as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    Order = " order by cast(Total as DECIMAL(20,8)) asc  ";
                }
                else if (SortID.ToString().Trim() == "5")
                {
                    Order = " order by cast(Price as DECIMAL(20,8)) desc  ";
                }
                else if (SortID.ToString().Trim() == "6")
                {
                    Order = " order by cast(Price as DECIMAL(20,8)) asc  ";
                }

            }

            // Only Woolorder builds its query in this switch. The Wooldraft and Woolprocess
            // queries come from the if chain below.
            switch (IsBusiness)
            {
                case "Wooldraft":


                    break;
                case "Woolprocess":


                    break;
                case "Woolorder":
                    // Lists Woolorder lines from BakDlyOrder with their detail, colour, size and
                    // warehouse. PayMoneyAccount is the name of the first BakDly account of
                    // UsedType 2 on the bill, excluding one fixed account id. Remark shows Qty
                    // when Qty minus ToQty is negative, and ToQty otherwise.
                    Str.Append(@"    select   abs(bdtil.Tax_Total) Tax_Total,'100' VipDiscount,abs(bdtil.BargainTotal) BargainTotal, abs(bdtil.[Convert]) Preferential,a.ColorId ColorID,color.Name Color,bdtil.SizeID SizeID,size.Name Size,  a.Vchcode,a.comment ,wu.UnitID_ unitID_, '1' UnitRate, a.DlyOrder OrderID ,a.DlyOrder,a.ptypeid AS PTypeId,'0.00' as distotal,isnull((select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + "' and ac.typeid=c.atypeid and c.usedtype='2' and c.atypeid!='000040000390000' ),'') as PayMoneyAccount,a.Vchcode AS OrderID, b.TypeId AS PTypeId,b.Standard AS PStandard,b.Type AS PType,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, b.unit1 AS Unit,  ");
                    Str.Append(@" CASE WHEN Cast( abs(bdtil.Qty) as int)= abs(bdtil.Qty) THEN Cast(Cast(abs(bdtil.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,  
                                  CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price, 
                                  CASE WHEN Cast( abs(bdtil.total)  as int)=  abs(bdtil.total)  THEN Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(bdtil.total)  as decimal(20,8)) as varchar(2000)) END as Total, 
                                  CASE WHEN Cast( abs(a.Discount/100) as int)= abs(a.Discount/100) THEN Cast(Cast(abs(a.Discount/100)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS Discount, 
                                  CASE WHEN Cast(abs(a.DiscountPrice)  as int)= abs(a.DiscountPrice) THEN Cast(Cast(abs(a.DiscountPrice)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(a.DiscountPrice)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,
                                  CASE WHEN Cast( abs(bdtil.discounttotal)  as int)= abs(bdtil.discounttotal)  THEN Cast(Cast( abs(bdtil.discounttotal)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(bdtil.discounttotal)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal, 
                                  '' AS Retailprice,   
                                   CASE WHEN bdtil.qty - bdtil.ToQty < 0 THEN bdtil.qty  ELSE bdtil.ToQty END Remark,
                                   case when a.unit >= 1 and isnull(a.UnitRate,0) > 0 THEN  
                                    CAST(ABS(bdtil.qty)-ABS(bdtil.toqty)  /    a.UnitRate as decimal(18,2)) else  CAST(ABS(bdtil.qty)-ABS(bdtil.toqty) as decimal(18,2))  END BarCode ");
                    Str.Append(" from BakDlyOrder a  left join BakDlyOrderDetail  bdtil on bdtil.DlyOrder= a.DlyOrder   left join Color on color.ColorID=a.ColorId left join size on size.SizeId=bdtil.SizeID  left join Stock  s on s.typeid =a.ktypeid ,  ");
                    Str.Append(@"  ptype b   left join Belrator_Units wu on wu.FullName=b.unit1  ");
                    Str.Append(@"  where a.ptypeid=b.typeId   ");
                    Str.Append(@"  and a.vchcode in (" + BillNumberID + ") and a.vchtype='" + BillTypeID + @"'  ");
                    Str.Append(@"    group by  bdtil.ToQty,bdtil.BargainTotal , bdtil.[Convert],bdtil.Tax_Total, ");
                    Str.Append(@"   a.ptypeid,bdtil.discounttotal,a.Vchcode,b.typeid,b.Standard,b.Type,b.usercode,b.fullname,s.usercode  ");
                    Str.Append(@" ,s.fullname,bdtil.Qty,bdtil.ToQty,a.Price,a.DiscountPrice, bdtil.total ");
                    Str.Append(@"  ,a.discount, a.toqty,wu.UnitID_ ,b.Unit1  ,a.DlyOrder,a.UnitRate,a.unit,a.comment ,a.ColorId  ,color.Name  ,bdtil.SizeID  ,size.Name,a.Qty     order by a.dlyorder    ");
                    break;
                default:
                    Str.Append(@"  ");
                    break;
            }

            // Wooldraft reads BakDly and bakdlydetail and accepts several bill ids through IN.
            if (IsBusiness == "Wooldraft")
            {
                if (BillTypeID == "218")//零售开单
                {
                    // Discount is stored as a percentage and shown divided by 100. DiscountPrice
                    // is price times that ratio, and DiscountTotal also multiplies by the line
                    // quantity. Example: price 50, discount 80 and quantity 2 give Discount 0.8,
                    // DiscountPrice 40 and DiscountTotal 80.
                    Str.Append(@" select   abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder, a.vchcode  Vchcode,a.UsedType,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId, b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                    Str.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    Str.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    Str.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    Str.Append(@" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                    Str.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                    Str.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    Str.Append(@"  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                    Str.Append(@" BakDly   ");
                    Str.Append(@" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                    Str.Append(@" bakdlydetail e,size c,color d,  ");
                    Str.Append(@" ");
                    Str.Append(@" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  ");
                    Str.Append(@" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                    Str.Append(@"and a.vchcode in(" + BillNumberID + ") and a.vchtype='" + BillTypeID + @"'   " + Order);
                }
                if (BillTypeID == "24")//商品盘点
                {
                    // For type 24, the warehouse code and name come from the voucher index:
                    // UsedType 1 lines use KtypeId, other lines KtypeId2.
                    Str.Append(@" select   abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode Vchcode,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,  ");
                    Str.Append(@"  case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                    Str.Append(@"  CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    Str.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    Str.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    Str.Append(@"  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                    Str.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                    Str.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    Str.Append(@"  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                    Str.Append(@" BakDly a left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                    Str.Append(@" bakdlydetail e,size c,color d,  ");
                    Str.Append(@" ");
                    Str.Append(@" ptype b ,dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                    Str.Append(@" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                    Str.Append(@"and a.vchcode in(" + BillNumberID + ") and a.vchtype='" + BillTypeID + @"'   and a.Vchcode=l.Vchcode " + Order);
                }
                else if (BillTypeID == "4")//费用单
                {
                    // Type 4 lists the line's account in the product columns and has no colour,
                    // size or unit.
                    Str.Append(@"    select a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode Vchcode,a.AtypeId  PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,     ");
                    Str.Append(@"  '' UnitQty,      CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(18,2))  ");
                    Str.Append(@"  as varchar(20))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,     CASE WHEN Cast( abs(a.total)    ");
                    Str.Append(@"  as int)=  abs(a.total)  THEN Cast(Cast(  abs(a.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)    ");
                    Str.Append(@"  as decimal(20,8)) as varchar(2000)) END as Total,      Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as   ");
                    Str.Append(@"   Discount,     CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  ");
                    Str.Append(@"    as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS   ");
                    Str.Append(@"    DiscountPrice,      CASE WHEN Cast(abs(a.Price*(a.Discount/100)) as int)= abs(a.Price*(a.Discount/100)) THEN   ");
                    Str.Append(@"    Cast(Cast( abs(a.Price*(a.Discount/100))  as decimal(20,8)) as varchar(2000))     ");
                    Str.Append(@"   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,      ");
                    Str.Append(@"   '' Retailprice,    '0'  AS Remark, a.comment  ,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      BakDly    a left join   ");
                    Str.Append(@"     Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID    ");
                    Str.Append(@" where a.vchcode in(" + BillNumberID + ") and a.vchtype='" + BillTypeID + @"'  GROUP by a.VipDiscount,a.DlyOrder ,a.vchcode ,a.AtypeId  ,atype.UserCode ,Atype.FullName,s.usercode, s.fullname , a.Price,a.total,a.Discount,a.comment ");
                }
                else if (BillTypeID == "12" || BillTypeID == "100")  //销售出货单
                {
                    // Types 12 and 100 add UsedType 2 for positive line totals and 1 otherwise.
                    Str.Append(@"  select  abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode Vchcode,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                    Str.Append(@"   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    Str.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    Str.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    Str.Append(@"  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                    Str.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                    Str.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    Str.Append(@"  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,    '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total>0 then 2 else 1 end as UsedType  from     ");
                    Str.Append(@" BakDly   ");
                    Str.Append(@" a left join Stock  s on s.typeid =a.ktypeid  left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ,  ");
                    Str.Append(@" bakdlydetail e,size c,color d,  ");
                    Str.Append(@" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                    Str.Append(@" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                    Str.Append(@"and a.vchcode in(" + BillNumberID + ") and a.vchtype='" + BillTypeID + @"'   " + Order);
                }
                else if (BillTypeID == "35" || BillTypeID == "36" || BillTypeID == "66")//销售报价）订货（销售报价）
                {
                    // Types 35, 36 and 66 list the UsedType 1 account rows with only the total
                    // filled.
                    Str.Append(@" select  a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                    Str.Append(@" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                    Str.Append(@" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice,  '0' AS Remark,'' BarCode from BakDly a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberID + ") and a.vchtype='" + BillTypeID + "' ");
                    Str.Append(@" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID" + Order);
                }
                else
                {
                    Str.Append(@"  select  abs(e.Tax_Total) Tax_Total,a.comment,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode Vchcode,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,A.UsedType, b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                    Str.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    Str.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    Str.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    Str.Append(@"  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,    ");
                    Str.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                    Str.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    Str.Append(@"  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                    Str.Append(@" BakDly   ");
                    Str.Append(@" a left join Stock  s on s.typeid =a.ktypeid  left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)   ,  ");
                    Str.Append(@" bakdlydetail e,size c,color d,  ");
                    Str.Append(@" ");
                    Str.Append(@" ptype b  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                    Str.Append(@" and  e.SizeID=c.SizeID  and a.DlyOrder=e.DlyOrder    ");
                    Str.Append(@"and a.vchcode in(" + BillNumberID + ") and a.vchtype='" + BillTypeID + @"'   " + Order);
                }

            }
            else if (IsBusiness == "Woolprocess")
            {
                // Woolprocess reads DlyData, DlyDataDetail or DlyA and compares vchcode by
                // equality, so the id text must be a single id.
                if (BillTypeID == "218")//零售开单
                {
                    Str.Append(@" select  abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode Vchcode,a.UsedType,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                    Str.Append(@" CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    Str.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    Str.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    Str.Append(@" Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                    Str.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                    Str.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    Str.Append(@"  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,  '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                    Str.Append(@" DlyData  ");
                    Str.Append(@" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1)  ,  ");
                    Str.Append(@" DlyDataDetail e,size c,color d,  ");
                    Str.Append(@" ");
                    Str.Append(@" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID  and s.TypeID<>'99999'  and a.usedtype='1'    ");
                    Str.Append(@" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder   ");
                    Str.Append(@"and a.vchcode='" + BillNumberID + @"' and a.vchtype='" + BillTypeID + @"'   " + Order);
                }
                if (BillTypeID == "24")//商品盘点
                {
                    Str.Append(@"select   abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode Vchcode,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,a.UsedType,case when a.UsedType='1' THEN s.usercode  else    stock.usercode   end KTypeCode,case when a.UsedType='1' THEN s.fullname  else    stock.fullname   end KTypeName,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                    Str.Append(@"CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    Str.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    Str.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    Str.Append(@"  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                    Str.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                    Str.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    Str.Append(@"  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice, '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                    Str.Append(@" DlyData a left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                    Str.Append(@" DlyDataDetail e,size c,color d,  ");
                    Str.Append(@" ");
                    Str.Append(@" ptype b, dlyndx l left join Stock  s on s.typeid =l.ktypeid left join stock on stock.TypeID=l.KtypeId2  where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                    Str.Append(@" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                    Str.Append(@"and a.vchcode='" + BillNumberID + @"' and a.vchtype='" + BillTypeID + @"'   and a.Vchcode=l.Vchcode  " + Order);
                }
                else if (BillTypeID == "4")//费用单
                {
                    Str.Append(@"    select  '100' VipDiscount,a.DlyOrder DlyOrder,a.vchcode Vchcode,a.AtypeId PTypeId,atype.UserCode PTypeCode,Atype.FullName AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, '' Unit,'' unitID_,    ");
                    Str.Append(@"   '' UnitQty,      ");
                    Str.Append(@"   '' Price,     CASE WHEN Cast( abs(a.total)      as int)=  abs(a.total)  ");
                    Str.Append(@"     THEN Cast(Cast(  abs(a.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(a.total)  ");
                    Str.Append(@"       as decimal(20,8)) as varchar(2000)) END as Total, ");
                    Str.Append(@"         ''    Discount,    ''       DiscountPrice,      ");
                    Str.Append(@"         '' DiscountTotal, ");
                    Str.Append(@"                  '' Retailprice,   '0'  AS Remark,'' BarCode, '' ColorID,'' Color,'' SizeID,'' Size  from      DlyA    a ");
                    Str.Append(@"   left join        Stock  s on s.typeid =a.ktypeid    left join Atype on a.AtypeId=Atype.TypeID  ");
                    Str.Append(@"   where a.vchcode='" + BillNumberID + @"' and a.vchtype='" + BillTypeID + @"'  and a.UsedType<>''     ");
                    // Type 4 here groups DlyA lines by order and account and shows only the total.
                    Str.Append(@"     GROUP by a.DlyOrder ,a.vchcode ,a.AtypeId  ,atype.UserCode ,Atype.FullName,s.usercode, s.fullname ,a.total,a.comment ");
                }
                else if (BillTypeID == "12" || BillTypeID == "100")  //销售出货单
                {
                    // For Woolprocess types 12 and 100 the UsedType test is reversed: negative
                    // totals give 2.
                    Str.Append(@"  select  abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode Vchcode,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                    Str.Append(@"   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    Str.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    Str.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    Str.Append(@"  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                    Str.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                    Str.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty) as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    Str.Append(@"  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size,case when e.total<0 then 2 else 1 end as UsedType  from     ");
                    Str.Append(@"DlyData  ");
                    Str.Append(@" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                    Str.Append(@" DlyDataDetail e,size c,color d,  ");
                    Str.Append(@" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                    Str.Append(@" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                    Str.Append(@"and a.vchcode='" + BillNumberID + @"' and a.vchtype='" + BillTypeID + @"' " + Order);
                }
                else if (BillTypeID == "35" || BillTypeID == "36" || BillTypeID == "66" || BillTypeID == "125")//销售报价）订货（销售报价）
                {
                    Str.Append(@" select '100' VipDiscount, a.Vchcode Vchcode,a.comment, a.dlyorder   OrderID,'' PassQty, '' AS PTypeId,at.UserCode PTypeCode, at.name PTypeName,'' KTypeCode,'' KTypeName,'' Unit,'' unitID_,'' UnitQty,'' Price,CASE WHEN Cast( abs(a.total)  as int)=  abs(a.total)");
                    Str.Append(@" THEN Cast(Cast(  abs(a.total)  as decimal(22,8)) as varchar(200))  ELSE Cast(Cast(  abs(a.total)  ");
                    Str.Append(@" as decimal(22,8)) as varchar(200)) END as Total,'' Discount,'' DiscountPrice,'' DiscountTotal,'' Retailprice, '0' AS Remark,'' BarCode from DlyA a,Atype at  where a.usedtype='1' and  a.vchcode in ( " + BillNumberID + ") and a.vchtype='" + BillTypeID + "' ");
                    Str.Append(@" and a.atypeid=at.typeid  AND a.BranchId=at.BranchID order by a.dlyorder");
                }
                else if (BillTypeID == "17") //退供应商单
                {
                    // Type 17 keeps only lines with an empty UsedType and shows discount 1 with
                    // the plain price and line total.
                    string StrWhere = " and a.Usedtype='' ";
                    Str.Append(@"  select   abs(e.Tax_Total) Tax_Total,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode Vchcode,a.UsedType,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                    Str.Append(@"   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    Str.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    Str.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    Str.Append(@"   1 Discount ,a.Price AS DiscountPrice,e.total AS DiscountTotal,   ");
                    Str.Append(@"  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                    Str.Append(@"DlyData  ");
                    Str.Append(@" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                    Str.Append(@" DlyDataDetail e,size c,color d,  ");
                    Str.Append(@" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                    Str.Append(@" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                    Str.Append(@"and a.vchcode='" + BillNumberID + @"' and a.vchtype='" + BillTypeID + @"'" + StrWhere + @"  " + Order);
                }
                else
                {
                    Str.Append(@"  select  abs(e.Tax_Total) Tax_Total,a.comment,a.VipDiscount,a.DlyOrder DlyOrder,a.vchcode Vchcode,a.UsedType,abs(e.[Convert]) Preferential, abs(a.BargainTotal) BargainTotal,b.TypeID PTypeId,b.usercode AS PTypeCode,b.fullname AS PTypeName,s.usercode KTypeCode, s.fullname AS KTypeName, case a.unit when '0' then b.Unit1 when '1' then b.Unit2 end Unit,wpu.unitid_ as unitID_,  ");
                    Str.Append(@"   CASE WHEN Cast( abs(e.Qty) as int)= abs(e.Qty) THEN Cast(Cast(abs(e.Qty) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast( abs(e.Qty) as decimal(20,8)) as varchar(2000)) END as UnitQty,     ");
                    Str.Append(@" CASE WHEN Cast( abs(a.Price)  as int)=abs(a.Price)  THEN Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(a.Price)   as decimal(20,8)) as varchar(2000)) END AS Price,    ");
                    Str.Append(@" CASE WHEN Cast( abs(e.total)  as int)=  abs(e.total)  THEN Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(  abs(e.total)  as decimal(20,8)) as varchar(2000)) END as Total,    ");
                    Str.Append(@"  Cast(Cast( (a.Discount/100)  as decimal(20,8)) as varchar(2000))  as  Discount,     ");
                    Str.Append(@" CASE WHEN Cast(a.Price*(a.Discount/100)  as int)= a.Price*(a.Discount/100) THEN Cast(Cast(a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( a.Price*(a.Discount/100)  as decimal(20,8)) as varchar(2000)) END AS DiscountPrice,     ");
                    Str.Append(@" CASE WHEN Cast(abs(a.Price*(a.Discount/100)*e.Qty) as int)= abs(a.Price*(a.Discount/100)*e.Qty) THEN Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000))   ELSE Cast(Cast( abs(a.Price*(a.Discount/100)*e.Qty)  as decimal(20,8)) as varchar(2000)) END AS DiscountTotal,   ");
                    Str.Append(@"  CASE WHEN Cast( abs(b.retailprice)  as int)=abs(b.retailprice)  THEN Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(b.retailprice)   as decimal(20,8)) as varchar(2000)) END AS Retailprice,   '0' AS Remark,b.Type AS BarCode, d.colorid ColorID,d.name Color,c.sizeid SizeID,c.name Size  from     ");
                    Str.Append(@"DlyData  ");
                    Str.Append(@" a left join Stock  s on s.typeid =a.ktypeid left join Belrator_PTypeUnits wpu on wpu.ptypeid_=a.ptypeid and wpu.UnitNum=(a.SingleUnit+1) ,  ");
                    Str.Append(@" DlyDataDetail e,size c,color d,  ");
                    Str.Append(@" ");
                    Str.Append(@" ptype b   where a.ptypeid=b.typeId    AND e.ColorID=d.ColorID   ");
                    Str.Append(@" and  e.SizeID=c.SizeID   and a.DlyOrder=e.DlyOrder    ");
                    Str.Append(@"and a.vchcode='" + BillNumberID + @"' and a.vchtype='" + BillTypeID + @"'  " + Order);
                }

            }
            else
            {
                Str.Append(@"  ");
            }
            // The assembled text is run as one command, and its table is returned.
            DT = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), DT);
            return DT;
        }

        #endregion

        #region 首页数据查询
        /// <summary>
        /// 查询单据汇总
        /// </summary>
        /// <param name="DbName">账套名称</param>
        /// <param name="SortID">排序ID</param>
        /// <param name="IsBusiness">业务类型</param>
        /// <param name="BillTypeID">单据ID</param>
        /// <param name="BillNumberID">单据编号</param>
        /// <returns>首页数据查询</returns>
        public override DataTable GetBusinessBillReport(string DbName, string SortID, string IsBusiness, string BillTypeID, string BillNumberID)
        {
            StringBuilder Str = new StringBuilder();
            BillTypeID = SqlLiteral(BillTypeID);
            // BillNumberID must be a comma list of integers. SqlIntegerList throws otherwise and
            // returns null or blank unchanged.
            BillNumberID = SqlIntegerList(BillNumberID);
            // The default is no ORDER BY. SortID 1 to 4 sort by SumQty or SumTotal.
            string Order = "  ";
            if (SortID != null)
            {
                if (SortID.ToString().Trim() == "1")
                {
                    Order = " order by SumQty desc ";
                }
                else if (SortID.ToString().Trim() == "2")
                {
                    Order = " order by SumQty asc  ";
                }
                else if (SortID.ToString().Trim() == "3")
                {
                    Order = " order by SumTotal desc  ";
                }
                else if (SortID.ToString().Trim() == "4")
                {
                    Order = " order by SumTotal asc  ";
                }
            }

            string T1 = "";
            string T2 = "";
            // T1 selects the payment source table: BakDly for Wooldraft, with VipCardID 0 as an
            // extra filter, or DlyA for Woolprocess. For Woolorder it stays empty, and no payment
            // query runs.
            if (IsBusiness == "Wooldraft")
            {
                T1 = " BakDly ";
                T2 = " and VipCardID=0";
            }
            else if (IsBusiness == "Woolprocess")
            {
                T1 = " DlyA ";

            }

            // Payment lines are UsedType 1 or 2, except for types 35 and 36, which use UsedType 2
            // only.
            string T3 = " (UsedType=1 Or UsedType=2) and ";
            if (BillTypeID == "36" || BillTypeID == "35")
            {
                T3 = " UsedType='2' and ";
            }
            // Lists the non-zero payment lines of the bill, excluding a fixed set of account ids.
            // Types 12 and 100 keep the signed total, and others use its absolute value. The bill
            // id is in the join condition, and the WHERE test on b.TypeID drops rows with no
            // joined account, so only this bill's lines remain.
            string tmp = string.Format("SELECT  DISTINCT a.AtypeId,CASE WHEN (a.vchtype = '12' OR a.vchtype = '100') THEN  CAST(a.Total AS DECIMAL(20, 2)) ELSE ABS(CAST(a.Total AS DECIMAL(20, 2))) END  Total,b.FullName FROM " + T1 + " a LEFT JOIN dbo.Atype b on a.AtypeId=b.TypeID  AND  a.Vchcode='{0}' WHERE  " + T3 + " b.TypeID!='0000100001' and a.AtypeId<>'0000200001' " + T2 + " and a.Total<>'0' AND AtypeId<>'0000100005' AND AtypeId<>'0000300001'  AND AtypeId<>'0000400001'  AND AtypeId<>'000030000200004' ", BillNumberID);

            DataTable _DT1 = new DataTable();

            if (T1 != "")
            {
                _DT1 = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(tmp, _DT1);
            }

            string AtypeIDPaymentStr = string.Empty, TotalPaymentStr = string.Empty, FullNamePaymentStr = string.Empty;

            // Payment summaries are skipped for types 4 and 66. Otherwise each row appends its
            // account id, total and name with a trailing comma, so two rows give "A1,A2,",
            // "10.00,5.00," and "N1,N2,". The three strings are later placed inside literals of
            // the header query.
            if (BillTypeID != "4" && BillTypeID != "66" && _DT1.Rows.Count > 0)
            {
                for (int i = 0; i < _DT1.Rows.Count; i++)
                {
                    AtypeIDPaymentStr = AtypeIDPaymentStr + SqlLiteral(_DT1.Rows[i]["AtypeId"]) + @",";
                    TotalPaymentStr = TotalPaymentStr + SqlLiteral(_DT1.Rows[i]["Total"]) + @",";
                    FullNamePaymentStr = FullNamePaymentStr + SqlLiteral(_DT1.Rows[i]["fullname"]) + @",";
                }
            }

            switch (IsBusiness)
            {
                //作废业务单据
                case "Wooldraft":
                    // Wooldraft headers come from Dlyndx with draft 1 or 10 and RedWord F. kk
                    // takes, per bill, the MAX of each UsedType 2 column from BakDly separately,
                    // so its account id, code, name and total can come from different rows.
                    if (BillTypeID == "11")
                    {
                        Str.Append(@"  select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + @"' BillID,'" + AtypeIDPaymentStr + @"' PayMoneyAccount,'" + TotalPaymentStr + @"' atyeptotal,'" + FullNamePaymentStr + @"' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        Str.Append(@" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Str.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        // SumTotal adds Preferential back to the bill total, so Preferential 5 and
                        // Total 95 give SumTotal 100. FreeTotal is Preferential, BillTotal is
                        // Total and ReTotal is AtypeTotal.
                        Str.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Str.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Str.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Str.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Str.Append(@"  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Str.Append(@" from Dlyndx a    LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId  LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Str.Append(@" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        Str.Append(@"  left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  bakdly where  ");
                        Str.Append(@"  UsedType='2')gg  ");
                        Str.Append(@" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk     ");
                        Str.Append(@"  on kk.Vchcode=a.Vchcode ");
                        Str.Append(@" where a.vchcode in(" + BillNumberID + @")  and (draft ='1' or draft ='10') and RedWord='F'    and VchType='" + BillTypeID + @"'  " + Order);
                    }
                    else if (BillTypeID == "12")
                    {
                        Str.Append(@" select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + @"' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + AtypeIDPaymentStr + "' PayMoneyAccount,'" + TotalPaymentStr + "' atyeptotal,'" + FullNamePaymentStr + @"' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        Str.Append(@" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Str.Append(@" CASE WHEN Cast((a.qty)  as int)= (a.qty)  THEN Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast((a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Str.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Str.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Str.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Str.Append(@"  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Str.Append(@" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Str.Append(@"  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        Str.Append(@"  left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  bakdly where  ");
                        Str.Append(@"  UsedType='2')gg  ");
                        Str.Append(@" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk     ");
                        Str.Append(@"  on kk.Vchcode=a.Vchcode ");
                        Str.Append(@" where a.vchcode in(" + BillNumberID + @")  and  (draft ='1' or draft ='10')  and RedWord='F'    and VchType='" + BillTypeID + @"'  " + Order);
                    }
                    else if (BillTypeID == "17" || BillTypeID == "24")
                    {
                        // Types 17 and 24 swap the warehouse joins: d2 joins ktypeid and d joins
                        // ktypeid2.
                        Str.Append("  select '" + BillTypeID + "' BillTypeID,'" + BillNumberID + @"' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + AtypeIDPaymentStr + "' PayMoneyAccount,'" + TotalPaymentStr + "' atyeptotal,'" + FullNamePaymentStr + @"' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        Str.Append(@" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Str.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Str.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Str.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Str.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Str.Append(@"  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Str.Append(@" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Str.Append(@"  left join Stock d2 on a.ktypeid=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid2=d.typeId  left join employee f on f.typeid=a.etypeid   ");
                        Str.Append(@"  left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  bakdly where  ");
                        Str.Append(@"  UsedType='2')gg  ");
                        Str.Append(@" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk     ");
                        Str.Append(@"  on kk.Vchcode=a.Vchcode ");
                        Str.Append(@" where a.vchcode in(" + BillNumberID + @")  and  (draft ='1' or draft ='10') and RedWord='F'    and VchType='" + BillTypeID + @"'  " + Order);
                    }
                    else
                    {
                        // Other types also return the second branch from BranchId2 as StypeID2 and
                        // StypeName2.
                        Str.Append(@" select   ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,'" + BillTypeID + "' BillTypeID,'" + BillNumberID + @"' BillID,a.VchType BillType,d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + AtypeIDPaymentStr + "' PayMoneyAccount,'" + TotalPaymentStr + "' atyeptotal,'" + FullNamePaymentStr + @"' FullName,a.VipCardID,VipCards.CardNo, a.Preferential, a.BranchId STypeID,branch.FullName STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_, ");
                        Str.Append(@" ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Str.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Str.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Str.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Str.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Str.Append(@"  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Str.Append(@" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Str.Append(@"  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid    left join Branch br on br.BranchID=a.BranchId2   ");
                        Str.Append(@"  left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  bakdly where  ");
                        Str.Append(@"  UsedType='2')gg  ");
                        Str.Append(@" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk     ");
                        Str.Append(@"  on kk.Vchcode=a.Vchcode ");
                        Str.Append(@" where a.vchcode in(" + BillNumberID + @")  and  (draft ='1' or draft ='10')  and RedWord='F'    and VchType='" + BillTypeID + @"'  " + Order);
                    }

                    break;
                //执行业务单据
                case "Woolprocess":
                    // Woolprocess headers require draft 2, match a single vchcode, and take the kk
                    // payment columns from DlyA.
                    if (BillTypeID == "11")
                    {
                        Str.Append(@"select  '" + BillTypeID + "' BillTypeID,'" + BillNumberID + @"' BillID,'" + AtypeIDPaymentStr + @"' PayMoneyAccount,'" + TotalPaymentStr + @"' atyeptotal,'" + FullNamePaymentStr + @"' FullName,a.VipCardID, VipCards.CardNo,a.Preferential,a.BranchId STypeID,branch.FullName STypeName,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        Str.Append(@"  ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Str.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000))  ");
                        Str.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Str.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Str.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Str.Append(@"  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Str.Append(@" from Dlyndx a   LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Str.Append(@" left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        Str.Append(@"   left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  DlyA where  ");
                        Str.Append(@"  UsedType='2')gg  ");
                        Str.Append(@" left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk    ");
                        Str.Append(@"  on kk.Vchcode=a.Vchcode  ");
                        Str.Append(@" where a.vchcode='" + BillNumberID + @"'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + @"'  " + Order);
                    }
                    else if (BillTypeID == "17" || BillTypeID == "24")
                    {
                        // For types 17 and 24, d2 on ktypeid2 is output as kTypeID_ and d on
                        // ktypeid as kTypeID2_.
                        Str.Append(@" select   '" + BillTypeID + "' BillTypeID,'" + BillNumberID + @"' BillID, d2.TypeID kTypeID_,d2.FullName KTypeName,'" + AtypeIDPaymentStr + "' PayMoneyAccount,'" + TotalPaymentStr + "' atyeptotal,'" + FullNamePaymentStr + @"' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.FullName STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID2_,isnull(d.fullname,'') AS KTypeName2, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        Str.Append(@"  ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Str.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(18,2)) as varchar(20))  ");
                        Str.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Str.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Str.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Str.Append(@"  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Str.Append(@" from Dlyndx a  LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Str.Append(@"  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  ");
                        Str.Append(@"   left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  DlyA where  ");
                        Str.Append(@"   UsedType='2')gg  ");
                        Str.Append(@"  left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk    ");
                        Str.Append(@"  on kk.Vchcode=a.Vchcode  ");
                        Str.Append(@" where a.vchcode='" + BillNumberID + @"'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + @"'  " + Order);
                    }
                    else
                    {
                        Str.Append(@" select  ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,'" + BillTypeID + "' BillTypeID,'" + BillNumberID + @"' BillID, d2.TypeID kTypeID2_,d2.FullName KTypeName2,'" + AtypeIDPaymentStr + "' PayMoneyAccount,'" + TotalPaymentStr + "' atyeptotal,'" + FullNamePaymentStr + @"' FullName,a.VipCardID,VipCards.CardNo, a.Preferential,  a.BranchId STypeID,branch.FullName STypeName ,kk.AtypeId,kk.FullName,kk.UserCode,kk.atyeptotal,a.Preferential,c.typeid as bTypeID_,isnull(c.fullname,'') AS BTypeName,isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,isnull(e.FullName,'') AS DTypeName,d.typeid AS  kTypeID_,isnull(d.fullname,'') AS KTypeName, ISNULL(a.Comment,'') AS  Commnet, a.etypeid AS eTypeID_,  ");
                        Str.Append(@" ISNULL(a.summary ,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.Date,121) BillDate,  ");
                        Str.Append(@" CASE WHEN Cast(abs(a.qty)  as int)= abs(a.qty)  THEN Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(abs(a.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential+a.Total as int)= a.Preferential+a.Total THEN Cast(Cast(a.Preferential+a.Total as decimal(18,2)) as varchar(20))  ");
                        Str.Append(@" ELSE Cast(Cast(a.Preferential+a.Total as decimal(20,8)) as varchar(2000)) END as SumTotal,   ");
                        Str.Append(@" CASE WHEN Cast( a.Preferential as int)= a.Preferential THEN Cast(Cast( a.Preferential as decimal(20,8)) as varchar(2000))ELSE Cast(Cast(a.Preferential as decimal(20,8)) as varchar(2000)) END  as FreeTotal , ");
                        Str.Append(@" CASE WHEN Cast(a.Total as int)=a.Total THEN Cast(Cast( a.Total  as decimal(20,8)) as varchar(2000)) ELSE Cast(Cast(a.Total  as decimal(20,8)) as varchar(2000)) END as BillTotal ,   ");
                        Str.Append(@" CASE WHEN Cast(a.AtypeTotal as int)=a.AtypeTotal   THEN Cast(Cast( a.AtypeTotal   as decimal(20,8)) as varchar(2000))   ");
                        Str.Append(@"  ELSE Cast(Cast(a.AtypeTotal   as decimal(20,8)) as varchar(2000)) END  as ReTotal    ");
                        Str.Append(@" from Dlyndx a  LEFT JOIN dbo.Atype t ON t.TypeID=a.AtypeId   LEFT JOIN VipCards ON CardID=a.VipCardID left join Branch on Branch.BranchID=a.BranchId  left join Department e on a.DTypeId=e.typeid left join employee b on a.InputNo=b.typeId    ");
                        Str.Append(@"  left join Stock d2 on a.ktypeid2=d2.typeId left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId  left join employee f on f.typeid=a.etypeid  left join Branch br on br.BranchID=a.BranchId2   ");
                        Str.Append(@"   left join  (select vchcode,MAX(AtypeId) AtypeId,MAX(UserCode) UserCode,MAX(FullName) FullName,MAX(gg.total) atyeptotal from (select vchcode,AtypeId,total from  DlyA where  ");
                        Str.Append(@"   UsedType='2')gg  ");
                        Str.Append(@"  left join Atype      on  Atype.TypeID=AtypeId     and UserCode is not null group by vchcode)kk    ");
                        Str.Append(@"  on kk.Vchcode=a.Vchcode  ");
                        Str.Append(@" where a.vchcode='" + BillNumberID + @"'  and draft ='2' and RedWord='F'    and VchType='" + BillTypeID + @"'  " + Order);
                    }

                    break;
                //预订货单
                case "Woolorder":
                    // Woolorder headers come from DlyNdxOrder, and for vchtype 211 the two
                    // warehouse pairs are swapped. SumQty and SumTotal are BakDlyOrder sums.
                    // FreeTotal is the absolute value of h, the negated sum of qty*(1-Discount) on
                    // account 0000100001. BillTotal is |SumTotal| minus |FreeTotal|. Without an h
                    // row, FreeTotal and BillTotal are NULL. isUsed is 1 when Subscription is
                    // non-zero.
                    Str.Append(@"  select   ISNULL(br.BranchID,'') StypeID2,ISNULL(br.FullName,'') StypeName2,CASE WHEN a.Subscription<>0 THEN 1 ELSE 0 END AS isUsed, '" + BillTypeID + "' BillTypeID,a.todate,  a.BranchId STypeID,branch.FullName STypeName,a.Vchcode BillID,a.VchType BillType, a.inputno CheckID,e2.fullname CheckName, c.typeid bTypeID_,a.etypeid eTypeID_,e.typeid dTypeID_, isnull(c.fullname,'') AS BTypeName, isnull(f.fullname,'') AS ETypeName,e.typeid as dTypeID_,  isnull(e.fullname,'') AS DTypeName,  ");
                    Str.Append(@"  case when a.VchType='211' then a.KtypeId2 else   d.typeid end AS  kTypeID_,");
                    Str.Append(@"  case when a.VchType='211' then s2.fullname else  isnull(d.fullname,'') end AS KTypeName,");
                    Str.Append(@" case when a.VchType='211' then a.KtypeId  else a.ktypeid2 end kTypeID2_,");
                    Str.Append(@" case when a.VchType='211' then isnull(d.fullname,'') else  s2.fullname end KTypeName2, ");
                    Str.Append(@" (select top 1 ac.fullname  from BakDly c,atype ac where c.vchcode=a.Vchcode and c.vchtype='" + BillTypeID + @"' and c.atypeid=ac.typeid and c.usedtype='2' ) as PayMoneyAccount,  ISNULL(a.comment,'') AS  Commnet, ISNULL(a.summary,'') AS Explain, ISNULL(a.Number,'') AS BillCode, CONVERT(varchar(10),a.date,121) billdate,     ");
                    Str.Append(@"  CASE WHEN Cast(abs(g.qty)  as int)= abs(g.qty)  THEN Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.qty)  as decimal(20,8)) as varchar(2000)) END as SumQty,    ");
                    Str.Append(@"  CASE WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as SumTotal,    ");
                    Str.Append(@"  CASE WHEN Cast( abs(h.YouHui) as int)= abs(h.YouHui) THEN Cast(Cast( abs(h.YouHui) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(h.YouHui) as decimal(20,8)) as varchar(2000)) END  as FreeTotal ,  ");
                    Str.Append(@"  CASE WHEN Cast(abs(g.Total)-abs(h.YouHui) as int)=abs(g.Total)-abs(h.YouHui)  THEN Cast(Cast( abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total)-abs(h.YouHui)  as decimal(20,8)) as varchar(2000)) END as BillTotal ,    ");
                    Str.Append(@"  case WHEN Cast( abs(g.Total) as int)= abs(g.Total) THEN Cast(Cast( abs(g.Total) as decimal(20,8)) as varchar(2000))  ELSE Cast(Cast(abs(g.Total) as decimal(20,8)) as varchar(2000)) END as ReTotal     ");
                    Str.Append(@"  from DlyNdxOrder a  left join Branch on Branch.BranchID=a.BranchId    left join Branch br on br.BranchID=a.BranchId2 ");
                    Str.Append(@"  left join Department e on a.Dtypeid=e.typeid     ");
                    Str.Append(@"  left join employee b on a.etypeid=b.typeId    left join Stock s2  on a.ktypeid2=s2.typeId left join  employee e2 on  e2.typeid=a.InputNo  ");
                    Str.Append(@"   left join Stock d2  on a.ktypeid2=d2.typeId left join  employee f2 on  f2.typeid=a.InputNo   ");
                    Str.Append(@"   left join  employee f on  f.typeid=a.etypeid left join btype c on a.btypeid=c.typeId left join Stock d on a.ktypeid=d.typeId left join  ");
                    Str.Append(@"   (select Vchcode,SUM(Qty) AS qty, SUM(Total) AS Total FROM     ");
                    Str.Append(@"  BakDlyOrder      ");
                    Str.Append(@"   where Vchcode in(" + BillNumberID + @")  GROUP BY Vchcode ) g ON g.Vchcode=a.Vchcode LEFT JOIN    ");
                    Str.Append(@"  (select Vchcode,-SUM(qty*(1-Discount)) AS YouHui FROM BakDlyOrder where ATypeid='0000100001' and Vchcode in(" + BillNumberID + @")  GROUP BY Vchcode ) h ON  h.Vchcode=a.Vchcode   ");
                    Str.Append(@"  left join (select  Vchcode,SUM(TOTAL) AS SKTOTAL FROM BakDlyOrder    ");
                    Str.Append(@"   where ( ATypeid LIKE '0000100003%' OR ATypeid LIKE '0000100004%' ) and Vchcode in(" + BillNumberID + @")  GROUP BY Vchcode ) i   ON i.Vchcode=a.Vchcode ");
                    Str.Append(@"  where       ");
                    Str.Append(@"  a.vchcode in(" + BillNumberID + @")  and vchtype='" + BillTypeID + @"'   " + Order);
                    break;
                default:
                    Str.Append(@" ");
                    break;
            }

            DataTable DT = new DataTable();
            // The Woolorder, Wooldraft or Woolprocess header text is run, and its table is
            // returned.
            DT = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table(Str.ToString(), DT);
            return DT;



        }
        #endregion

        #region 会员卡充值
        /// <summary>
        /// 会员卡充值
        /// </summary>
        /// <param name="DbName">账套</param>
        /// <param name="CardNO">充值卡号</param>
        /// <param name="ETypeID_">经办人</param>
        /// <param name="STypeID_">机构</param>
        /// <param name="PayAtypeID_">付款ID</param>
        /// <param name="PayMoney">付款金额</param>
        /// <param name="Preferential">充值优惠</param>
        /// <param name="Comment">备注</param>
        /// <param name="LoginID">登陆ID</param>
        /// <param name="BillCode">单据编号</param>
        /// <returns>充值是否成功</returns>
        public override string VipCardRecharge(string DbName, string CardNO, string ETypeID_, string STypeID_, string PayAtypeID_, string PayMoney, string Preferential, string Comment, string LoginID, string BillCode)
        {
            // Gets the next voucher number from FZGetVchNumber for today with the fixed arguments
            // shown, reading the output @p5 as the only cell.
            string sbqq = "declare @p5 varchar(50) set @p5 = '0' exec FZGetVchNumber; 1 2,125,'" + DateTime.Now.ToString("yyyy-MM-dd") + "','',@p5 output select @p5";

            DataTable dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Query(sbqq).Tables[0];
            // Pads to at least five digits and keeps the last five: 37 becomes 00037, and 123456
            // becomes 23456.
            string vchcode_nummax = "00000" + dt.Rows[0][0].ToString();
            vchcode_nummax = vchcode_nummax.Substring(vchcode_nummax.Length - 5, 5);
            // A missing bonus amount is sent as "0".
            Preferential = (string.IsNullOrEmpty(Preferential) ? "0" : Preferential);
            // The bill number is KJPZ-, then today's date as yyyy-MM-dd, a dash and the five
            // digits.
            string sbqqd = "KJPZ-" + DateTime.Now.ToString("yyyy-MM-dd") + "-" + vchcode_nummax;
            Dictionary<string, object> paramd = new Dictionary<string, object>();
            DataTable _dtd = new DataTable();

            paramd["DateTime"] = DateTime.Now.ToString("yyyy-MM-dd");
            paramd["CardId"] = CardNO;
            paramd["Etypeid"] = ETypeID_;
            paramd["Atypeid"] = PayAtypeID_;
            paramd["BranchId"] = STypeID_;
            paramd["FillMoney"] = PayMoney;
            paramd["TVchcode"] = "0";
            paramd["Comment"] = Comment;
            paramd["IfTrans"] = "0";
            paramd["OperatorId"] = ETypeID_;
            paramd["strNumber"] = sbqqd;
            paramd["GiveMoney"] = Preferential;
            paramd["mode"] = "1";
            // FZCardsFillMoneyPro gets the card, the handler as both Etypeid and OperatorId, the
            // account, branch, amounts and number. Its table is copied but not inspected, so
            // "true" only means the calls returned without an exception.
            _dtd = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_cz("FZCardsFillMoneyPro", _dtd, paramd).Copy();
            return "true";
        }
        #endregion

        #region 会员资料录入
        /// <summary>
        /// 会员资料录入
        /// </summary>
        /// <param name="DbName">账套</param>
        /// <param name="back">会员资料</param>
        /// <returns>会员Id</returns>
        public override string InsertVipCard(string DbName, Model.InsertVip back)
        {
            try
            {
                // Collects the FN_FZSetVipCard arguments. The first cell of its result decides the
                // return value below.
                Dictionary<string, object> param = new Dictionary<string, object>();
                DataTable _dtt = new DataTable();

                param["CardId"] = "0";
                param["HolderName"] = back.Person;
                param["HolderTel"] = back.Mobile;
                param["Birthday"] = back.Birthday;
                param["HolderID"] = back.IDCard;
                // An empty start date falls back to today, and an empty end date to a far fixed
                // date.
                param["HandOutDate"] = (string.IsNullOrEmpty(back.BeginDate) ? DateTime.Now.ToString("yyyy-MM-dd") : back.BeginDate);
                param["Email"] = back.Email;
                param["sex"] = back.SexType;
                param["HolderAdd"] = back.Address;
                param["Holderwork"] = back.Company;
                param["Comment"] = back.Comment;
                param["AllConsume"] = "0";
                param["AllIntegral"] = "0";
                param["LJXFJFJE"] = "0";
                param["isover"] = "0";
                // The password goes through the base SysPassWord with mode 1 before it is passed
                // on.
                param["PassWord"] = DBUtility.PhoneInterface.FZSIIV30.SysPassWord(back.PWD, 1);
                param["Custom1"] = "";
                param["Custom2"] = "";
                param["Custom3"] = "";
                param["Custom4"] = "";
                param["Custom5"] = "";
                param["BranchID"] = back.STypeID;

                param["CardNo"] = back.CardNO;
                param["Typeid"] = back.CardTypeID;
                param["makeDate"] = (DateTime.Now.ToString("yyyy-MM-dd"));
                param["State"] = "1";
                param["validDate"] = (string.IsNullOrEmpty(back.EndDate) ? "2099-01-01" : back.EndDate);

                // HolderPY is filled from GetChineseSpell.Convert of the holder name.
                param["HolderPY"] = GetChineseSpell.Convert(back.Person);
                param["UndoIntegral"] = "0";
                param["BirthType"] = "0";
                param["etypeid"] = "";
                param["momname"] = "";
                param["expectbornday"] = "";
                param["babyname"] = "";
                param["babybirthday"] = "";
                param["babyBirthType"] = "2";
                param["babysex"] = back.SexType;
                param["paperdiaper"] = "";
                param["Milkpowder1"] = "";
                param["Milkpowder2"] = "";
                param["Milkpowder3"] = "";
                param["Milkpowder4"] = "";
                try
                {
                    // A failed procedure call is swallowed. _dtt then stays empty, and the
                    // card-exists message is returned.
                    _dtt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).
                        sql_table_erp("FN_FZSetVipCard", _dtt, param).Copy();
                }
                catch
                {
                }
                string sbq = "";
                if (_dtt.Rows.Count > 0)
                {
                    // A positive first cell is the new card id and is returned. -9 returns the
                    // card-exists message. A non-numeric value makes int.Parse throw, which the
                    // outer catch turns into "-1".
                    sbq = _dtt.Rows[0][0].ToString().Trim();
                    //排除卡号已存在
                    if (int.Parse(sbq) > 0)
                    {
                        if (!String.IsNullOrEmpty(back.Graph))
                        {
                            //图片
                            Byte[] image = Convert.FromBase64String(back.Graph); //备注：格式为base64
                            // Reading the stream back produces the same bytes. Writre receives the
                            // SQL with @image and those bytes, stored in VIPGraph under the new
                            // card id. A bad Graph string throws after the card already exists,
                            // and the method then answers "-1".
                            MemoryStream mem = new MemoryStream(image);
                            image = new BinaryReader(mem).ReadBytes(Convert.ToInt32(mem.Length));
                            string sql =
                                "  insert into VIPGraph(CardID,Graph) values('" + sbq + "',@image ) ";
                            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).Writre(sql, image);
                        }
                    }
                    else if (int.Parse(sbq) == -9)
                    {
                        return "卡号已存在！";
                    }

                }
                // An empty result cell also returns the card-exists message.
                if (sbq.Trim() == "")
                {
                    return "卡号已存在！";
                }

                _dtt.Dispose();
                // Zero and negative values other than -9 are returned as they are.
                return sbq;
            }
            catch
            {
            }
            // "-1" reports any exception outside the procedure call.
            return "-1";
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so the text can sit inside a T-SQL '...' literal: it's becomes
        /// it''s. A C# null stays null, and concatenation then inserts nothing. A DBNull cell turns
        /// into "".
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Trims the text, parses it as Int64 with the invariant culture and an optional sign, and
        /// prints it back, so " 0120 " becomes "120". Empty, non-numeric or out-of-range text
        /// throws FormatException or OverflowException, and null throws on Trim.
        /// </summary>
        private static string SqlInteger(string value)
        {
            return long.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null, empty or whitespace input is returned unchanged. Otherwise each comma item is
        /// checked by SqlInteger and the items are joined again: "12, 013" becomes "12,13", and
        /// "12,,13" throws because the empty item cannot be parsed.
        /// </summary>
        private static string SqlIntegerList(string values)
        {
            if (string.IsNullOrWhiteSpace(values))
            {
                return values;
            }
            return string.Join(",", values.Split(',').Select(v => SqlInteger(v)).ToArray());
        }

    }
}
