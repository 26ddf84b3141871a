/*
 * Updates one product row from a phone request and registers a member card. Both build SQL text or
 * parameter sets and run them on the database helper chosen by DbName. UpdatePtypeFZ runs a fixed
 * sequence: duplicate checks, single-column updates, a full row update, then the barcode, color,
 * size, price and image side tables tied to the product. Request values placed inside SQL literals
 * pass through SqlText. InsertVipCard hands a parameter dictionary to a stored procedure and
 * stores a photo only when the procedure returns a positive id. Both methods report their outcome
 * as a string instead of letting an exception escape.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 添加会员
    /// </summary>
    class FZPJ58 : FZPJ55
    {
        /// <summary>
        /// Prepares a value for use inside a quoted SQL literal. A null value becomes an empty
        /// string, and each single quote is doubled, so a'b becomes a''b and the quotes around the
        /// literal stay balanced.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 果易修改
        /// </summary>
        public override string UpdatePtypeFZ(string DbName, Model.JsonClass.UpdatePFZ UPback)
        {
            DbHelperSQL da = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);
            Dictionary<string, object> Param = new Dictionary<string, object>();
            DataTable dap = new DataTable();
            // The prefix is added before any check runs. Whenever the method reaches the full row
            // update, that update writes the prefixed text into Comment.
            UPback.Comment = "【果易修改】" + UPback.Comment;
            Dictionary<string, object> PRFZ = new Dictionary<string, object>();
            try
            {
                // Counts other products that are not deleted and have the requested UserCode. Any
                // hit returns the duplicate-code message before anything is written.
                string sql = " SELECT COUNT(*) num  FROM ptype WHERE UserCode='" + SqlText(UPback.UserCode) + "' and TypeID!='" + SqlText(UPback.PTypeID_) + "' AND  Deleted=0 ";
                DataTable dt = da.Query(sql).Tables[0];
                if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    return "商品编号重复!";
                }
                sql = " SELECT * FROM ptype WHERE TypeID='" + SqlText(UPback.PTypeID_) + "' ";
                dt = da.Query(sql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    string iDate = dt.Rows[0]["IssueDate"].ToString();
                    string sDate = dt.Rows[0]["StopDate"].ToString();
                }
                // This compares stored barcodes with the barcode that was sent. Deleted rows are
                // not filtered out here.
                sql = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(UPback.Barcode) + "' and TypeID!='" + SqlText(UPback.PTypeID_) + "'  ";
                dt = da.Query(sql).Tables[0];
                // The count runs either way, but it only matters when a barcode was sent. An empty
                // barcode never produces the duplicate-barcode message.
                if (!string.IsNullOrEmpty(UPback.Barcode) && int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    return "商品条码重复!";
                }
                // These calls use ToString, so a null UserCode, FullName or Barcode throws here.
                // The outer catch then returns "FAI" without anything further being written.
                if (UPback.UserCode.ToString() != "")
                {
                    // Each of these three columns is written only when a non-empty value was sent.
                    // The full update further down writes all three again, whatever their values.
                    sql = " UPDATE ptype SET UserCode='" + SqlText(UPback.UserCode) + "'   WHERE TypeID='" + SqlText(UPback.PTypeID_) + "' ";
                    da.ExecuteSql(sql);
                }
                if (UPback.FullName.ToString() != "")
                {
                    sql = " UPDATE ptype SET FullName='" + SqlText(UPback.FullName) + "'   WHERE TypeID='" + SqlText(UPback.PTypeID_) + "' ";
                    da.ExecuteSql(sql);
                }
                if (UPback.Barcode.ToString() != "")
                {
                    sql = " UPDATE ptype SET BarCode='" + SqlText(UPback.Barcode) + "'   WHERE TypeID='" + SqlText(UPback.PTypeID_) + "' ";
                    da.ExecuteSql(sql);
                }
                try
                {
                    Param = new Dictionary<string, object>();
                    Param["BaseType"] = "Ptype";
                    Param["UpdateTag"] = "";
                    DataTable dtb = new DataTable();
                    // XW_GetUpdateTag is called with BaseType Ptype, and the first cell of its
                    // result becomes the product's UpdateTag. Any failure here, including an empty
                    // result table, is swallowed and the update goes on.
                    dtb = da.sql_table_updatebtype("XW_GetUpdateTag", dtb, Param).Copy();
                    sql = "   UPDATE ptype SET UpdateTag='" + dtb.Rows[0][0].ToString() + "' WHERE TypeId='" + SqlText(UPback.PTypeID_) + "';  ";
                    da.ExecuteSql(sql);
                }
                catch
                {

                }
                string formatid = "";
                // formatid is the PlanId of the BarCodePlan row whose PlanDetail equals BarPlan. A
                // missing row or an empty PlanId falls back to "1". The value is written to
                // FORMATID and also passed to GeneratePtypeBar.
                DataTable bars = da.Query(@"SELECT PlanId FROM BarCodePlan WHERE PlanDetail='" + SqlText(UPback.BarPlan) + "'").Tables[0];
                if (bars.Rows.Count > 0)
                {
                    if (bars.Rows[0][0].ToString() != "")
                    {
                        formatid = bars.Rows[0][0].ToString();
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
                if ((UPback.ColorIdList.Length == 0) && (UPback.SizeIdList.Length == 0))
                {
                }
                else
                {
                    var sizelist = UPback.SizeIdList.Length;
                }
                string cspz = "0";
                // An empty or blank list becomes "1". Every later step uses the replaced value,
                // including the full update, the side tables and the barcode generation.
                if (UPback.ColorIdList.ToString().Trim() == "")
                {
                    UPback.ColorIdList = "1";
                }
                if (UPback.SizeIdList.ToString().Trim() == "")
                {
                    UPback.SizeIdList = "1";
                }
                // cspz records which lists are still the "1" default. Color "1" with size "1"
                // gives "3", and color "1" with size "2,4" gives "2". Color "5" with size "1"
                // gives "1", while color "5" with size "2,4" keeps "0".
                if (UPback.ColorIdList == "1" && UPback.SizeIdList == "1")
                {
                    cspz = "3";
                }
                else if (UPback.ColorIdList == "1" && UPback.SizeIdList != "1")
                {
                    cspz = "2";
                }
                else if (UPback.ColorIdList != "1" && UPback.SizeIdList == "1")
                {
                    cspz = "1";
                }
                try
                {
                    // The stored row is read so that a blank BTypeID_ takes the stored btypeid1.
                    // Without this, the full update would overwrite btypeid1 with an empty value.
                    string ptypess = "SELECT Standard,Area,btypeid1,Type,PCustom1,PCustom2,PCustom3,PCustom4,PCustom5,Comment,UseDays,mininumprice,breakwarn,DefCostPrice FROM dbo.Ptype WHERE TypeID='" + SqlText(UPback.PTypeID_) + "'";
                    dap = DBManager.SQLDBManger.getDbHelper(DbName).Query(ptypess).Tables[0];
                    if (dap.Rows.Count > 0 && dap != null)
                    {
                        string PAttribute1 = dap.Rows[0]["PCustom1"].ToString();
                        string PAttribute2 = dap.Rows[0]["PCustom2"].ToString();
                        string PAttribute3 = dap.Rows[0]["PCustom3"].ToString();
                        string PAttribute4 = dap.Rows[0]["PCustom4"].ToString();
                        string PAttribute5 = dap.Rows[0]["PCustom5"].ToString();
                        if (!string.IsNullOrEmpty(dap.Rows[0]["UseDays"].ToString()))
                        {
                            int UseDays = Convert.ToInt32(dap.Rows[0]["UseDays"]);
                        }
                        if (!string.IsNullOrEmpty(dap.Rows[0]["breakwarn"].ToString()))
                        {
                            int breakwarn = Convert.ToInt32(dap.Rows[0]["breakwarn"]);
                        }
                        if (!string.IsNullOrEmpty(dap.Rows[0]["DefCostPrice"].ToString()))
                        {
                            int DefCostPrice = Convert.ToInt32(dap.Rows[0]["DefCostPrice"]);
                        }
                        if (string.IsNullOrEmpty(UPback.BTypeID_))
                        {
                            UPback.BTypeID_ = dap.Rows[0]["btypeid1"].ToString();
                        }
                        if (string.IsNullOrEmpty(UPback.Comment))
                        {
                            UPback.Comment = dap.Rows[0]["Comment"].ToString();
                        }
                    }
                    // Full update of the row, keyed by TypeID, writing every field sent, with
                    // NamePy going into both Name and namepy. Only a negative return from
                    // ExcueNoQuery returns "FAI"; any other count lets the method continue.
                    string sql1 = @"update ptype set Issuedate='" + SqlText(UPback.Issuedate) + "',btypeid1='" + SqlText(UPback.BTypeID_) + "',FullName='" + SqlText(UPback.FullName) + "', FORMATID='" + formatid + "', Name='" + SqlText(UPback.NamePy) + "',UserCode='" + SqlText(UPback.UserCode) + "',Standard='" + SqlText(UPback.Standard) + "',Type='" + SqlText(UPback.Type) + "',Area='" + SqlText(UPback.Area) + "',Comment='" + SqlText(UPback.Comment) + "', namepy='" + SqlText(UPback.NamePy) + "', Barcode='" + SqlText(UPback.Barcode) + "', sizegroupid='" + SqlText(UPback.Sizegroupid) + "', ColorIdList='" + SqlText(UPback.ColorIdList) + "', SizeIdList='" + SqlText(UPback.SizeIdList) + "'  where TypeID='" + SqlText(UPback.PTypeID_) + "'";
                    if (da.ExcueNoQuery(sql1) < 0)
                    {
                        return "FAI";
                    }
                }
                catch
                {
                    // Rethrown so that the outer catch turns the error into "FAI".
                    throw;
                }
                // The product is looked up again by UserCode and FullName. The side-table work
                // below runs only when exactly one row matches; otherwise it is skipped and the
                // method returns "SUC". The matched TypeID is the id used when inserting barcode,
                // color, size and graph rows.
                string sql2 = "select typeid from ptype where usercode='" + SqlText(UPback.UserCode) + "' and fullname='" + SqlText(UPback.FullName) + "' ";
                DataTable dt2 = da.Query(sql2).Tables[0];
                if (dt2.Rows.Count == 1)
                {
                    string bar = " SELECT COUNT(*) num FROM ptype WHERE BarCode='" + SqlText(dt2.Rows[0][0]) + "' and TypeID!='" + SqlText(UPback.PTypeID_) + "'  ";
                    if (int.Parse(da.Query(bar).Tables[0].Rows[0][0].ToString()) <= 0)
                    {
                        try
                        {
                            // The product's existing barcode rows are removed before
                            // GeneratePtypeBar writes new ones. Those are built from formatid,
                            // cspz, the barcode and both lists; all eight attribute ids are "0"
                            // and the remaining keys are empty.
                            string detebarcode = " DELETE ptypebar  WHERE Ptypeid = '" + SqlText(UPback.PTypeID_) + "'";
                            da.ExcueNoQuery(detebarcode);
                            PRFZ = new Dictionary<string, object>();
                            PRFZ["Formatid"] = formatid;
                            PRFZ["PtypeID"] = dt2.Rows[0][0].ToString();
                            PRFZ["cspz"] = cspz;
                            PRFZ["Barcode"] = UPback.Barcode;
                            PRFZ["ColorIdList"] = UPback.ColorIdList.ToString() == "" ? "1" : UPback.ColorIdList.ToString();
                            PRFZ["SizeIdList"] = UPback.SizeIdList == "" ? "1" : UPback.SizeIdList.ToString();
                            PRFZ["AttributeId1"] = "0";
                            PRFZ["AttributeId2"] = "0";
                            PRFZ["AttributeId3"] = "0";
                            PRFZ["AttributeId4"] = "0";
                            PRFZ["AttributeId5"] = "0";
                            PRFZ["AttributeId6"] = "0";
                            PRFZ["AttributeId7"] = "0";
                            PRFZ["AttributeId8"] = "0";
                            PRFZ["Btypeid"] = "";
                            PRFZ["mode"] = "";
                            PRFZ["Standard"] = "";
                            PRFZ["type"] = "";
                            da.sql_table_runfz("GeneratePtypeBar", PRFZ);
                        }
                        catch
                        {
                            // Unlike the steps after it, an error here propagates to the outer
                            // catch and returns "FAI". By then the old barcode rows may already be
                            // gone.
                            throw;
                        }
                    }
                    try
                    {
                        // The color list is split on commas. Each id has its PtypeColor row
                        // deleted and inserted in one batch, and a single id without commas is
                        // handled the same way. Any failure is swallowed.
                        if (UPback.ColorIdList.Trim().Length > 0)
                        {
                            if (UPback.ColorIdList.Contains(","))
                            {
                                string[] ColorIdList = UPback.ColorIdList.Split(',');
                                for (int i = 0; i < ColorIdList.Length; i++)
                                {
                                    da.ExecuteSql("delete from PtypeColor where PtypeId='" + SqlText(UPback.PTypeID_) + "' and ColorId='" + SqlText(ColorIdList[i]) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + SqlText(dt2.Rows[0][0]) + "','" + SqlText(ColorIdList[i]) + "' ) ");
                                }
                            }
                            else
                            {
                                da.ExecuteSql(" delete from PtypeColor where PtypeId='" + SqlText(UPback.PTypeID_) + "' and ColorId='" + SqlText(UPback.ColorIdList) + "' ;INSERT INTO dbo.PtypeColor ( PtypeId, ColorId ) VALUES  ( '" + SqlText(dt2.Rows[0][0]) + "','" + SqlText(UPback.ColorIdList) + "' ) ");
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        // The same per-id delete and insert is done for sizes in PtypeSize, with
                        // failures swallowed as well.
                        if (UPback.SizeIdList.Trim().Length > 0)
                        {
                            if (UPback.SizeIdList.Contains(","))
                            {
                                string[] SizeIdList = UPback.SizeIdList.Split(',');
                                for (int s = 0; s < SizeIdList.Length; s++)
                                {
                                    da.ExecuteSql(" delete from PtypeSize where PtypeId='" + SqlText(UPback.PTypeID_) + "' and SizeId='" + SqlText(SizeIdList[s]) + "' ;INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + SqlText(dt2.Rows[0][0]) + "','" + SqlText(SizeIdList[s]) + "' ) ");
                                }
                            }
                            else
                            {
                                da.ExecuteSql("delete from PtypeSize where PtypeId='" + SqlText(UPback.PTypeID_) + "' and SizeId='" + SqlText(UPback.SizeIdList) + "' ; INSERT INTO dbo.PtypeSize ( PtypeId, SizeId ) VALUES  ( '" + SqlText(dt2.Rows[0][0]) + "','" + SqlText(UPback.SizeIdList) + "' ) ");
                            }
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Rebuilds ColorIdList from all of the product's PtypeColor rows. The ids
                        // are cast through FLOAT and joined with trailing commas, then the last
                        // comma is cut off. Stored ids 2 and 5 give "2,5", in whatever order the
                        // query returns them, and no rows give an empty string. Ids that the
                        // request did not mention stay in the list.
                        da.ExecuteSql(@" DECLARE @StrColorID VARCHAR(3000);
                                                                    DECLARE @LinkStr VARCHAR(100);
                                                                    SET @StrColorID = '';
                                                                    SET @LinkStr=',';
                                                                    SELECT @StrColorID = @StrColorID+Cast(Cast(ColorId as FLOAT) as varchar(20))+@LinkStr  FROM PtypeColor WHERE PtypeId='" + SqlText(UPback.PTypeID_) + @"'
                                                                    UPDATE Ptype SET ColorIdList=CASE WHEN Len(@StrColorID)>0 THEN SUBSTRING(@StrColorID,1,Len(@StrColorID)-1)  ELSE '' END 
                                                                    WHERE TypeID='" + SqlText(UPback.PTypeID_) + "'");
                        // Rebuilds SizeIdList from PtypeSize in the same way.
                        da.ExecuteSql(@" DECLARE @StrSizeID VARCHAR(3000);
                                                                    DECLARE @LinkStr VARCHAR(100);
                                                                    SET @StrSizeID = '';
                                                                    SET @LinkStr=',';
                                                                    SELECT @StrSizeID = @StrSizeID+Cast(Cast(SizeID as FLOAT) as varchar(20))+@LinkStr  FROM PtypeSize WHERE PtypeId='" + SqlText(UPback.PTypeID_) + @"'
                                                                    UPDATE Ptype SET SizeIdList=CASE WHEN Len(@StrSizeID)>0 THEN SUBSTRING(@StrSizeID,1,Len(@StrSizeID)-1)  ELSE '' END 
                                                                    WHERE TypeID='" + SqlText(UPback.PTypeID_) + "' ");
                    }
                    catch (Exception)
                    {

                    }
                    try
                    {
                        // With one color and one size, the product's single barcode row receives
                        // the lists and the barcode as sent. With several, the per-variant rows
                        // GeneratePtypeBar wrote are kept as they are.
                        if (!UPback.ColorIdList.Contains(",") && !UPback.SizeIdList.Contains(","))
                        {
                            // The decision uses the request lists, not the columns just rebuilt,
                            // so stored extra ids do not affect it.
                            da.ExecuteSql(" update  ptypebar set FullBarCode='" + SqlText(UPback.Barcode) + "',ColorID='" + SqlText(UPback.ColorIdList) + "',SizeID='" + SqlText(UPback.SizeIdList) + "' where PtypeID='" + SqlText(dt2.Rows[0][0]) + "'");
                        }
                    }
                    catch
                    {

                    }
                    try
                    {
                        // The try wraps the whole loop. A failing price therefore skips all prices
                        // after it without changing the returned result.
                        foreach (Model.JsonClass.PriceList price in UPback.PriceList)
                        {
                            // A blank value is written as 0 to the Ptype column and removes the
                            // matching ptypeprice row. A non-blank value goes unchanged to
                            // fzWriteBasePrice.
                            string priceValue = string.IsNullOrWhiteSpace(price.PriceValue) ? "0" : price.PriceValue;
                            string priceType = price.PriceType;
                            // Two price types are also copied onto Ptype columns and then written
                            // under another price type id. For example, RetailPrice "12.5" sets
                            // Ptype.RetailPrice to 12.5 and writes 12.5 under LSSJ1. Any other
                            // type keeps its own id.
                            if (price.PriceType == "88881")
                            {
                                string detepriceSql = @"UPDATE Ptype SET MininumPrice='" + SqlText(priceValue) + "' WHERE TypeID='" + SqlText(UPback.PTypeID_) + "'";
                                da.ExecuteSql(detepriceSql);
                                priceType = "ZDSJ";
                            }
                            if (price.PriceType == "RetailPrice")
                            {
                                string detepriceSql = @"UPDATE Ptype SET RetailPrice='" + SqlText(priceValue) + "' WHERE TypeID='" + SqlText(UPback.PTypeID_) + "'";
                                da.ExecuteSql(detepriceSql);
                                priceType = "LSSJ1";
                            }
                            if (string.IsNullOrWhiteSpace(price.PriceValue))
                            {
                                string detepriceSql = @"DELETE  ptypeprice WHERE ptypeid = '" + SqlText(UPback.PTypeID_) + "' AND PriceTypeid='" + SqlText(priceType) + "'";
                                da.ExecuteSql(detepriceSql);
                            }
                            else
                            {
                                Param = new Dictionary<string, object>() { { "priceTypeid", priceType }, { "Ptypeid", UPback.PTypeID_ }, { "price", price.PriceValue } };
                                da.sql_table_runfzz("fzWriteBasePrice", Param);
                            }
                        }
                    }
                    catch
                    {

                    }
                    //插入图片
                    if (UPback.Img != "")
                    {
                        try
                        {
                            // Img is decoded as base64 and saved by ImageClass, which returns the
                            // new URL. A decode or save failure skips the whole image step, and
                            // the method still returns "SUC".
                            byte[] ImageByte = Convert.FromBase64String(UPback.Img);
                            string NewImgUrl = ImageClass.SavePtypeImage(ImageByte, DbName);
                            // The old image URL is read before its row is replaced, so the old
                            // file can still be found afterwards.
                            string IsHaveImg = "select ImageUrl FROM  Belrator_PtypeImage where PtypeID_='" + SqlText(UPback.PTypeID_) + "' and NubCount='1'";
                            DataTable imgTab = da.Query(IsHaveImg).Tables[0];
                            string insertImgSql = " delete from Belrator_PtypeImage where NubCount='1' and PtypeID_='" + SqlText(UPback.PTypeID_)
                                + "';  insert into Belrator_PtypeImage (PtypeID_,NubCount,ImageUrl,xiwamaxtime) values ('" + SqlText(UPback.PTypeID_) + "','1','" + SqlText(NewImgUrl) + "',CONVERT(VARCHAR(50),GETDATE(),121))";
                            // The old file is deleted only when the replacement row was written,
                            // so a failed insert keeps the old file.
                            if (da.ExcueNoQuery(insertImgSql) > 0)
                            {//如果插入成功
                                if (imgTab.Rows.Count > 0 && imgTab != null)
                                {
                                    ImageClass.DeletedPtypeImage(imgTab.Rows[0]["ImageUrl"].ToString());
                                }
                            }
                            SqlParameter[] fileP = new SqlParameter[1];
                            fileP[0] = new SqlParameter("@image", ImageByte);
                            // A PTypeGraph row is inserted first. Its Graph column is then set
                            // from the decoded bytes, passed as the @image parameter rather than
                            // as SQL text.
                            sql = "insert into PTypeGraph (PTypeID)  values ('" + SqlText(dt2.Rows[0][0]) + "') ";
                            da.ExecuteSql(sql);
                            sql = @" update    PTypeGraph  set PTypeID='" + SqlText(dt2.Rows[0][0]) + "',Graph=@image  where PTypeID ='" + SqlText(dt2.Rows[0][0]) + "'";
                            da.ExecuteSql(sql.ToString(), fileP);
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {
                // Any exception not handled above ends here, including the rethrown ones. This
                // method does not undo statements that already ran.
                return "FAI";
            }
            // Also reached when the lookup found no single match, or when inner steps failed and
            // were swallowed.
            return "SUC";
        }

        /// <summary>
        /// Registers a member card through FN_FZSetVipCard and returns the first cell of its
        /// result. A positive number is the new card id, -9 gives the card-exists message, and
        /// other values are returned as they are. "-1" is returned when anything throws.
        /// </summary>
        public override string InsertVipCard(string DbName, Model.InsertVip back)
        {
            try
            {
                Dictionary<string, object> Param = new Dictionary<string, object>();
                Dictionary<string, object> PRFZ = new Dictionary<string, object>();
                DataTable dt = new DataTable();
                // The request supplies the holder details, branch, card number and card type. The
                // other keys are filled with fixed empty or zero values.
                Param["CardId"] = "0";
                Param["HolderName"] = back.Person;
                Param["HolderTel"] = back.Mobile;
                Param["Birthday"] = back.Birthday;
                Param["HolderID"] = back.IDCard; ;
                // A blank BeginDate defaults to today in yyyy-MM-dd form, and a blank EndDate
                // becomes validDate 2099-01-01. makeDate is always today.
                Param["HandOutDate"] = string.IsNullOrEmpty(back.BeginDate) ? DateTime.Now.ToString("yyyy-MM-dd") : back.BeginDate;
                Param["Email"] = back.Email;
                Param["sex"] = back.SexType;
                Param["HolderAdd"] = back.Address;
                Param["Holderwork"] = back.Company;
                Param["Comment"] = back.Comment;
                Param["AllConsume"] = "0";
                Param["AllIntegral"] = "0";
                Param["LJXFJFJE"] = "0";
                Param["isover"] = "0";
                // The password is not stored as given: it is first passed through
                // FZSIIV30.SysPassWord together with 1.
                Param["PassWord"] = DBUtility.PhoneInterface.FZSIIV30.SysPassWord(back.PWD, 1);
                Param["Custom1"] = "";
                Param["Custom2"] = "";
                Param["Custom3"] = "";
                Param["Custom4"] = "";
                Param["Custom5"] = "";
                Param["BranchID"] = back.STypeID;
                Param["CardNo"] = back.CardNO;
                Param["Typeid"] = back.CardTypeID;
                Param["makeDate"] = DateTime.Now.ToString("yyyy-MM-dd");
                Param["State"] = "1";
                Param["validDate"] = string.IsNullOrEmpty(back.EndDate) ? "2099-01-01" : back.EndDate;
                // HolderPY is derived from the holder name by GetChineseSpell.Convert.
                Param["HolderPY"] = GetChineseSpell.Convert(back.Person);
                Param["UndoIntegral"] = "0";
                Param["BirthType"] = "0";
                Param["etypeid"] = "";
                Param["momname"] = "";
                Param["expectbornday"] = "";
                Param["babyname"] = "";
                Param["babybirthday"] = "";
                Param["babyBirthType"] = "2";
                Param["babysex"] = back.SexType;
                Param["paperdiaper"] = "";
                Param["Milkpowder1"] = "";
                Param["Milkpowder2"] = "";
                Param["Milkpowder3"] = "";
                Param["Milkpowder4"] = "";
                Param["RecommendVipID"] = 0;
                Param["operatorid"] = "";
                Param["opbranchid "] = ""; Param["opsiteid"] = 0;
                Param["AllowdibsMoney"] = 0;
                Param["jfold"] = 0;
                Param["jfnew"] = 0;
                Param["AllowOwed"] = 0;
                try
                {
                    // If the procedure call fails, the error is swallowed and dt stays empty.
                    dt = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sql_table_erp("FN_FZSetVipCard", dt, Param).Copy();
                }
                catch { }
                string resStr = "";
                // With no result row, resStr stays empty. int.Parse then throws and the outer
                // catch returns "-1".
                if (dt.Rows.Count > 0)
                {
                    resStr = dt.Rows[0][0].ToString().Trim();
                    // Only a positive result is treated as a card id. It becomes the CardID of the
                    // photo row, which is written only when a photo was sent.
                    if (int.Parse(resStr) > 0)
                    {
                        if (!string.IsNullOrEmpty(back.Graph))
                        {
                            // Graph is base64. The decoded bytes are read back in full from a
                            // stream and then given to Writre, whose SQL refers to them as @image.
                            byte[] photo = Convert.FromBase64String(back.Graph);
                            System.IO.MemoryStream stream = new System.IO.MemoryStream(photo);
                            photo = new System.IO.BinaryReader(stream).ReadBytes(Convert.ToInt32(stream.Length));
                            string sql = "  insert into VIPGraph(CardID,Graph) values('" + resStr + @"',@image ) ";
                            DBManager.SQLDBManger.getDbHelper(DbName).Writre(sql, photo);
                        }
                    }
                }
                if (int.Parse(resStr) == -9)
                {
                    return "卡号已存在！";
                }
                dt.Dispose();
                return resStr;
            }
            catch
            {

            }
            return "-1";
        }
    }
}
