/*
 * Copies rows returned by a query through DbHelperSQL into a local SQLite database. The main
 * SQLiteDataFill runs the query and turns image byte columns into base64 text for a few tables. It
 * then marks every row Added and passes the DataSet, a per-table SQLite select and the connection
 * string to DbHelperSQLite.ExecuteSqlUpte. The DataTable overloads skip the query and build the
 * select from the table's own columns via AddColumns. SQLitePicDataFill repeats the
 * query-and-convert path for the product image table. The main and picture methods report failures
 * as false, while the DataTable path lets exceptions reach the caller.
 */
using System;
using System.Data;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Has no fields; every method is static and works only on its arguments, so nothing is shared
    /// between calls except the databases the arguments point to.
    /// </summary>
    public class SQLiteFill
    {
        /// <summary>
        /// 为SQLite填充数据
        /// </summary>
        /// <param name="TablesName">数据表名称</param>
        /// <returns>true is ok or false</returns>
        public static bool SQLiteDataFill(DbHelperSQL stock, string sqlstr, string TablesName, string connectstr, string EditionName)
        {
            // Works in three stages: the query and image conversion inside the first try, the
            // row-state preparation outside any try, and one write inside the second try. The
            // sqlstr text decides which image conversion runs, while TablesName alone decides the
            // SQLite column list, so the two must describe the same table. EditionName is read on
            // the Belrator_Sysdata, SType, Stock, BType and Belrator_PriceType paths and must not
            // be null there.
            DataSet ds = new DataSet();
            string sql = "";

            try
            {
                // These two table names are queried without passing TablesName. Every later step
                // reads ds.Tables[0], so the name the result table gets does not change which
                // table is processed.
                if (TablesName == "Belrator_RegisterUser" || TablesName == "Belrator_DealersUser")
                {
                    ds = stock.Query(sqlstr);
                }
                else
                {
                    ds = stock.Query(sqlstr, TablesName);
                }

                // This is a separate if, not part of the if/else-if chain below, so it runs in
                // addition to that chain. It touches only the first row, copying its ImagesAddress
                // bytes into the image column.
                if (sqlstr.Contains("Belrator_Seal"))
                {
                    // DBNull.ToString() yields an empty string, so a null ImagesAddress skips the
                    // conversion. A missing ImagesAddress or image column throws inside this try,
                    // and the method returns false.
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]["ImagesAddress"].ToString() != "")//添加Image列
                    {
                        // Base64 turns every 3 bytes into 4 characters, so the bytes 01 02 03
                        // become "AQID". If the column holds something other than a byte array,
                        // the as cast yields null, Convert.ToBase64String throws, and the catch
                        // returns false.
                        string base64str = Convert.ToBase64String(ds.Tables[0].Rows[0]["ImagesAddress"] as byte[]);
                        ds.Tables[0].Rows[0]["image"] = base64str;
                        // Writing the column leaves the row Modified, and DataRow.SetAdded below
                        // only accepts Unchanged rows, so the edit is accepted first.
                        ds.AcceptChanges();
                    }
                }
                // This test matches on the query text. "Belrator_DealersSysdata" does not contain
                // "Belrator_Sysdata", so a query naming only one of them picks the right branch.
                // Within this chain only the first matching branch runs.
                if (sqlstr.Contains("Belrator_Sysdata"))//如果是系统参数，则在将数据中BLOB数据将为Image数据并且为Image添加列
                {
                    // The conversion happens only for FZ editions, which mirrors the switch below,
                    // where only those editions list the image column for Belrator_Sysdata.
                    // Contains is case-sensitive, so an EditionName containing only "Fz" does not
                    // qualify.
                    if (ds.Tables[0].Rows.Count > 0 && EditionName.Contains("FZ"))
                    {
                        for (int n = 0; n < ds.Tables[0].Rows.Count; n++)
                        {
                            // Rows with a null or empty TypeImage are left as they are. Each
                            // converted row is followed by AcceptChanges, so every row is
                            // Unchanged when the SetAdded loop reaches it.
                            if (ds.Tables[0].Rows[n]["TypeImage"].ToString() != "")//添加Image列
                            {
                                string base64str = Convert.ToBase64String(ds.Tables[0].Rows[n]["TypeImage"] as byte[]);
                                ds.Tables[0].Rows[n]["image"] = base64str;
                                ds.AcceptChanges();
                            }
                        }
                    }
                }
                else if (sqlstr.Contains("Belrator_DealersSysdata"))//如果是系统参数，则在将数据中BLOB数据将为Image数据并且为Image添加列
                {
                    // Unlike the Belrator_Sysdata branch, this one converts TypeImage regardless
                    // of EditionName. IsNullOrEmpty on the ToString result skips the same null and
                    // empty values as the empty-string comparison above.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        for (int n = 0; n < ds.Tables[0].Rows.Count; n++)
                        {
                            if (!string.IsNullOrEmpty(ds.Tables[0].Rows[n]["TypeImage"].ToString()))//添加Image列
                            {
                                string base64str = Convert.ToBase64String(ds.Tables[0].Rows[n]["TypeImage"] as byte[]);
                                ds.Tables[0].Rows[n]["image"] = base64str;
                                ds.AcceptChanges();
                            }
                        }
                    }
                }
                else if (sqlstr.Contains("Belrator_PtypeImage"))//如果是材质图片
                {
                    // Each row's ImagesAddress bytes become base64 text in the Image column, the
                    // column the Belrator_PtypeImage select below lists.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        ////添加Image列
                        for (int n = 0; n < ds.Tables[0].Rows.Count; n++)
                        {
                            // Comparing with "".ToString() is the same empty-string test as in the
                            // branches above, so null or empty image bytes are skipped.
                            if (ds.Tables[0].Rows[n]["ImagesAddress"].ToString() != "".ToString())//添加Image列
                            {
                                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                                {
                                    string base64str = Convert.ToBase64String(ds.Tables[0].Rows[n]["ImagesAddress"] as byte[]);
                                    ds.Tables[0].Rows[n]["Image"] = base64str;
                                    ds.AcceptChanges();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in the query or in the image conversion returns false before
                // anything is written to SQLite.
                return false;
            }

            // This and the SetAdded loop run outside the try. If Query returns a DataSet without
            // tables, the resulting exception reaches the caller instead of becoming false.
            int allCour = ds.Tables[0].Rows.Count;
            if (allCour < 0)
                return false;

            // Every row, converted or not, is marked Added. ADO.NET update machinery inserts Added
            // rows and skips Unchanged ones, so rows left Unchanged would carry no change to
            // write.
            for (int i = 0; i < allCour; i++)
            {
                // SetAdded throws InvalidOperationException for any row that is not Unchanged,
                // which is why every image write above is followed by AcceptChanges.
                ds.Tables[0].Rows[i].SetAdded();
            }


            // Picks the SQLite select for TablesName. Labels are matched exactly and
            // case-sensitively, so "belrator_userkaoqinset" must arrive with a lower-case b while
            // most other names start in upper case. A name with no case keeps sql at the value it
            // was given at the top of the method.
            switch (TablesName)
            {

                // Some keys differ from the SQLite table they select from. Belrator_Units reads
                // Units, and Belrator_PriceType reads PriceType.
                case "Belrator_UserLimitMain":
                    sql = @"SELECT LoginID,LimitID,LimitName,BillTag,Main,BillEdit,BillAccount,BillRedAccount,BillQuery,BillCall,BillShare,BillAudit,BillCheck,BillPickCheck,Comment FROM Belrator_UserLimitMain";
                    break;
                case "Belrator_BillNameGrasp":
                    sql = @" SELECT SysID,Type,TypeName,BillTypeID,BillType,BillName,IndexTable,DetailTable,Explain,Comment FROM Belrator_BillNameGrasp";
                    break;
                case "AssistAttribute":
                    sql = @"SELECT AssistTypeID,AssistTypeName,AttributeId,AttributeCode,AttributeName,Comment FROM AssistAttribute";
                    break;
                case "Belrator_PTypeUserDefined":
                    sql = @"SELECT SysID,AssistTypeID,AssistTypeName FROM Belrator_PTypeUserDefined";
                    break;
                case "WorkShop":
                    // Only some selects carry a WHERE clause: WorkShop, belrator_userkaoqinset,
                    // Belrator_SignType, Belrator_ImageType, Belrator_HttpBillindex,
                    // Belrator_HttpBillindex_list and Belrator_UserKaoQinTime. The rest read their
                    // whole table.
                    sql = @"SELECT  TypeID_,parid,leveal,sonnum,soncount,usercode,FullName,namepy,Comment, XiwaMaxNumber,tag  FROM WorkShop WHERE deleted='0' ";
                    break;
                case "CargoInfo":
                    sql = @" SELECT   KTypeID_, TypeID_,ParID,Leveal,Soncount,Sonnum, UserCode, FullName, NamePy ,Comment,xiwamaxnumber,tag From CargoInfo";
                    break;
                case "Belrator_PricePriority":
                    sql = @"  Select Num,PriceKey,PriceName,Sort,Comment   From Belrator_PricePriority";
                    break;
                case "PosInfo":
                    sql = @"  Select TypeID_,Leveal,ParID, Sonnum,Soncount,UserCode,FullName,NamePy,KTypeID,BTypeID,Tel,Comment From PosInfo";
                    break;
                case "Belrator_WorkBenchBill":
                    sql = @"  Select Num, Sort,BillName,FullName,isHide,Comment From Belrator_WorkBenchBill";
                    break;
                case "Belrator_Comment":
                    sql = @"  select   TypeID_,  ParID,  Leveal,  Sonnum,  Soncount,  UserCode,  FullName ,  Comment,  deleted,  RowIndex,  tag     from Belrator_Comment ";
                    break;
                case "Belrator_CusPtypeAlarmSetting":
                    sql = @" Select Nub,BillNumberID,Btypeid,deleted,isstop,obligate   From Belrator_CusPtypeAlarmSetting";
                    break;
                case "Belrator_CusPtypeAlarmSetting_list":
                    sql = @" Select Nub,BillNumberID,Ptypeid,unitid,unitname,Max,min,deleted,isstop,obligate   From Belrator_CusPtypeAlarmSetting_list";
                    break;
                case "Belrator_DealersUser":
                    sql = @" Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,  SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,BTypePriceType,ETypeID_,EFullName  From Belrator_DealersUser  ";
                    break;
                case "Belrator_DealersPRight":
                    // DISTINCT is applied to the SQLite select of these dealer permission tables,
                    // unlike the plain Belrator_*Right tables further down.
                    sql = @"select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersPRight;";
                    break;
                case "Belrator_DealersARight":
                    sql = @"select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersARight;";
                    break;
                case "Belrator_DealersSRight":
                    sql = @"select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersSRight;";
                    break;
                case "Belrator_DealersSysdata":
                    // The image column listed here is the one the Belrator_DealersSysdata branch
                    // above fills with base64 text.
                    sql = @" Select SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say,xiwamaxtime,image From Belrator_DealersSysdata";
                    break;
                case "Belrator_DealersUserLimit":
                    sql = @" Select Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime From Belrator_DealersUserLimit;";
                    break;
                case "Belrator_userkaoqindate":
                    sql = @"    Select Num,KaoqinDate,Xiwamaxtime,Type  From Belrator_userkaoqindate";
                    break;
                case "Belrator_userkaoqindata":
                    sql = @"   Select Num,Kaoqinloginid,Xiwamaxtime,Kaoqinname,TeamID  From Belrator_userkaoqindata";
                    break;
                case "belrator_userkaoqinset":
                    sql = @"  Select Num,KaoqinWeeks,KaoqinEndTime,KaoqinLAteTime,KaoqinLAteTime2,KaoqinoverTime,KaoqinoverTime2,Kaoqincompanyaddress,Kaoqincompanylat,Kaoqinrange,IfPhoto,Xiwamaxtime,KaoqinBeginTime,TeamID,TeamCode,TeamName,Deleted  From belrator_userkaoqinset where Deleted='0'";
                    break;
                case "Belrator_UserRight":
                    sql = @" Select Num,LoginID,RightID,xiwamaxtime   From Belrator_UserRight";
                    break;
                case "Belrator_PMSmain":
                    sql = @" Select PMID, UserCode,PMName,Qty,SizeId,name,BarCode From Belrator_PMSmain";
                    break;
                case "Belrator_BtypeCusLode":
                    sql = @" Select Num, Btypeid,Lodeid,loginid,MonSignNum,xiwamaxtime From Belrator_BtypeCusLode";
                    break;
                case "Belrator_Customer":
                    sql = @"   Select TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,CustomerID,ETypeID_,AreaID_,Rec,ParRec,Address,Tel,Person,Explain,BtypeLode,MonSignNum From Belrator_Customer";
                    break;
                case "Belrator_AutoSignSet":
                    sql = @"select BillNumberID,SignBeginDate,SignEndDate,SignWeeks,Loginname,Loginid,xiwamaxtime from Belrator_AutoSignSet;";
                    break;
                case "Belrator_RegisterUser":
                    sql = @" select Num,Guid,Loginid,UserName,Imie,IsStop from Belrator_RegisterUser  ";
                    break;
                case "Belrator_IndustryType":
                    sql = @" select nub,typename,deleted,isstop from Belrator_IndustryType  ";
                    break;
                case "Belrator_Seal":
                    // The image column here is the one the Seal branch above fills, from the first
                    // row only.
                    sql = @" select nub,image from Belrator_Seal ";
                    break;
                case "Belrator_PtypeImage":
                    sql = @" select Nub,PtypeID_,NubCount,Image from Belrator_PtypeImage ";
                    break;
                case "Belrator_MyCustomerCommunicate":
                    sql = @" select nub,LoginID,CustomName,tel,Content,Person, Date from Belrator_MyCustomerCommunicate ";
                    break;
                case "Belrator_MyCustomerNetwork":
                    sql = @" select nub,billnumberid,loginid,Person,loginname,customid,customname,Typeid,tel,address,longitude,latitude,deleted,isstop from Belrator_MyCustomerNetwork  ";
                    break;
                case "Belrator_PromoRule":
                    sql = @" select Nub,BillNumberID,billcode,PromoName,PromoType,Loginid,CreateDate,StartDate,EndDate,PromoDays,PromoDayDetail,StartTime,EndTime,PromoPtypeQty,Commet,deleted,isstop,xiwamaxtime  from Belrator_PromoRule ";
                    break;
                case "Belrator_PromoRule_list":
                    sql = @" select Nub,BillNumberID,PromoPrice,BuyCoditionQty,GiftId,GiftUsercode,GiftFullname,GiftQty,Commet,unitname,unitid,xiwamaxtime  from Belrator_PromoRule_list  ";
                    break;
                case "Belrator_PromoPtype":
                    sql = @" select Nub,BillNumberID,unitid,unitname,price, PtypeID,qty,xiwamaxtime from Belrator_PromoPtype    ";
                    break;
                case "Belrator_PromoEtype":
                    sql = @" select Nub,BillNumberID,EtypeID,xiwamaxtime,Type from Belrator_PromoEtype   ";
                    break;
                case "Belrator_PromoStock":
                    sql = @" select Nub,BillNumberID,KtypeID,xiwamaxtime,Type  from Belrator_PromoStock   ";
                    break;
                case "Belrator_PromoBtype":
                    sql = @" select Nub,BillNumberID,BtypeID,xiwamaxtime,Type  from Belrator_PromoBtype  ";
                    break;
                case "btype_credit":
                    sql = @" select BtypeId,StypeId,Credit from btype_credit ";
                    break;
                case "SType":
                    // In this case and the others ending with + TablesName, the table in the
                    // select is the case label itself, because the label matched TablesName
                    // exactly.
                    sql = @" Select BranchType,TypeID_,Type,TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,Person,Tel,MoPhone,NamePy,Comment,XiWaMaxNumber,RetailPriceType,RetailDiscountType  From " + TablesName;
                    // ToUpper makes this test case-insensitive, unlike the other edition tests.
                    // For EditionName "fznet" it matches here and adds SendPriceType and
                    // SendDiscountType, but the Stock test for "FZNet" and the Contains("FZ")
                    // tests for BType, Belrator_PriceType and Belrator_Sysdata do not match.
                    if (EditionName.ToUpper().Contains("FZNET") || EditionName.ToUpper().Contains("FZSIIV"))
                        sql = @" Select BranchType,TypeID_,Type,TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,Person,Tel,MoPhone,NamePy,Comment,XiWaMaxNumber,RetailPriceType,RetailDiscountType,SendPriceType,SendDiscountType  From " + TablesName;
                    break;
                case "AType":
                    sql = @" Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,XiWaMaxNumber,Type From " + TablesName;
                    break;
                case "Income":
                    sql = @" Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,XiWaMaxNumber,Type From " + TablesName;
                    break;
                case "FeiYong":
                    sql = @" Select ATypeID,STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,XiWaMaxNumber From " + TablesName;
                    break;
                case "Belrator_SignType":
                    sql = @" select num,typeid,typeusercode,typename,comment,deleted,isstop from Belrator_SignType where deleted='0' ";
                    break;
                case "Belrator_Attendance":
                    sql = @" select nub,EmployeeID,EmployeeName,DepartmentID,DepartmentName,SignType,Time,EndTime,longitude,latitude,Address,Comment from Belrator_Attendance  ";
                    break;
                case "Belrator_Units":
                    sql = @" Select UnitID_,UserCode,FullName,Comment,xiwamaxtime From Units;";
                    break;
                case "Belrator_ImageType":
                    sql = @"  select Num,TypelId ,Typeusercode ,Typename ,COMMENT ,deleted ,isstop,sysType  from Belrator_ImageType where  TypelId!='00000' ;";
                    break;
                case "Belrator_HttpBillindex":
                    sql = @"      select num,BillId,Billhttpname ,BTypeid ,BillDate ,BillArriveDate ,Etypeid ,comment ,deleted,isstop,xiwamaxtime from    Belrator_HttpBillindex where deleted='0' ;";
                    break;
                case "Belrator_HttpBillindex_list":
                    sql = @"            select Num,BillId,PTypeid ,httpprice ,httpqty,comment ,deleted,isstop,xiwamaxtime   from    Belrator_HttpBillindex_list where deleted='0';";
                    break;
                case "Belrator_EmBaiCusPlan":
                    sql = @" select num,BillId,ETypeid,Name,ETypeName ,BillDate,comment ,deleted,isstop,xiwamaxtime  from Belrator_EmBaiCusPlan; ";
                    break;
                case "Belrator_EmBaiCusPlan_list":
                    sql = @" select num,BillId ,Customerid,CustomerName, comment ,deleted,isstop ,image,xiwamaxtime  from Belrator_EmBaiCusPlan_list; ";
                    break;
                case "Belrator_PriceType":
                    // Only the FZ branch lists isDiscount. Any EditionName containing upper-case
                    // "FZ" qualifies, including "FZNet" and "FZSIIV".
                    if (EditionName.Contains("FZ"))
                    {
                        sql = @" Select PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment,isDiscount From PriceType ";
                    }
                    else
                    {
                        sql = @" Select PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment From PriceType";
                    }
                    break;
                case "PType":
                    sql = @" Select TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo,ColorIdList,SizeIdList,
                                                    Comment,RowIndex,IssueDate,XiWaMaxNumber,Vendor,HaveStandard,NoStandard,SizeGroupid,ColorGroupid,BTypeID_,BarPlan,   
                                                    UserDefined1,UserDefined2,UserDefined3,UserDefined4,UserDefined5,UserDefined6 From " + TablesName;
                    break;
                case "SIZE":
                    sql = @" Select SizeID,SizeName,BarCode,SysRow,Comment,XiWaMaxNumber,  tag From " + TablesName;
                    break;
                case "Color":
                    sql = @" Select ColorID,ColorName,BarCode,SysRow,Comment,XiWaMaxNumber, tag From " + TablesName;
                    break;
                case "PTypeUnit":
                    sql = @" Select PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From PTypeUnit;";
                    break;
                case "StypePTypeUnit":
                    sql = @" Select  stypeid,PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment,unitprice From StypePTypeUnit;";
                    break;
                case "PTypePrice":
                    sql = "Select PTypeID_,UnitID_,PriceType,Price,Comment From PTypePrice;";
                    break;
                case "PTypeBarCode":
                    sql = @" Select PTypeID_,FullBarCode,ColorID,ColorBar,SizeID,SizeBar,UnitID_,SysRow,Comment From PTypeBarCode;";
                    break;
                case "BType":
                    // FZ editions add DiscountType and ARLimit to the BType column list. The test
                    // is the same case-sensitive Contains("FZ") used for Belrator_PriceType and
                    // Belrator_Sysdata.
                    if (EditionName.Contains("FZ"))
                    {
                        sql = @" Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,IsClient,Area,Tel,Person,MoPhone,PostCode,TaxNumber,BankAccount,BankName,Fax,Email,NamePy,PriceType,Comment,ROWINDEX,ARTotal,APTotal,ArApDate,Address,ZT,XiWaMaxNumber,ETypeID,DiscountType,ARLimit  From " + TablesName;
                    }
                    else
                    {
                        sql = @" Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,IsClient,Area,Tel,Person,MoPhone,PostCode,TaxNumber,BankAccount,BankName,Fax,Email,NamePy,PriceType,Comment,ROWINDEX,ARTotal,APTotal,ArApDate,Address,ZT,XiWaMaxNumber,ETypeID  From " + TablesName;
                    }
                    break;
                case "Employee":
                    sql = @" Select STypeID_,IsEmployee,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,Area,Birthday,NamePy,Comment,XiWaMaxNumber,RowIndex From " + TablesName;
                    break;
                case "Stock":
                    // BRANCHTYPE is added only when EditionName contains "FZNet" with exactly this
                    // casing. "FZNET" passes the SType test above but not this one.
                    if (EditionName.Contains("FZNet"))
                        sql = @" Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,XiWaMaxNumber,RowIndex,BRANCHTYPE From " + TablesName;
                    else
                        sql = @" Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,XiWaMaxNumber,RowIndex From " + TablesName;
                    break;
                case "Department":
                    sql = @" Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,XiWaMaxNumber, ROWINDEX From " + TablesName;
                    break;
                case "PriceTrack":
                    sql = " Select BTypeID_,PTypeID_,Ucode,CostPrice,SalePrice,BuyDiscount,SaleDiscount,BuyDate,SaleDate From PriceTrack;";
                    break;
                case "Belrator_User":
                    sql = @" Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysID,IsStop,Deleted,loginset,xiwamaxtime,BindingPnoneMode,LoginTimeControl   From " + TablesName;
                    break;
                case "Belrator_LimitType":
                    sql = @" Select Num,Sort,SortName,LimitType,LimitName,IsUsed,Comment From Belrator_LimitType;";
                    break;
                case "Belrator_UserLimit":
                    sql = @" Select Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime From " + TablesName;
                    break;
                case "GoodsStocks":
                    // IsPrivateAdd does not come from a table column; the select supplies it as
                    // the literal '0'.
                    sql = @" Select KTypeID_,PTypeID_,Qty,Price,Total,ColorID,SizeID,InOutFactoryDate,GoodsNumber,ProduceDate,ValidDate,GoodsOrder,'0' as IsPrivateAdd From " + TablesName;
                    break;
                case "Belrator_Sysdata":
                    // The image column appears only for FZ editions, the same condition under
                    // which the Belrator_Sysdata branch above converts TypeImage into image.
                    if (EditionName.Contains("FZ"))
                    {
                        sql = @" Select SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say,xiwamaxtime, image  From " + TablesName;
                    }
                    else
                    {
                        sql = @" Select SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say,xiwamaxtime  From " + TablesName;
                    }
                    break;
                case "Belrator_Servers":
                    sql = @" Select SysID,FullName,SqlServer,SqlUser,SqlPwd,SqlDbs,Comment  From " + TablesName;
                    break;
                case "Belrator_PDAConfig":
                    sql = @" Select Num,PdaRegID,PdaName,CfgType,CfgName,CfgValue,Deleted,Comment From " + TablesName;
                    break;
                case "Belrator_BasicInfoType":
                    sql = @"  Select Num,Type,BasicInfoType,BasicInfoTable,BasicInfoName,EditionName,Comment From " + TablesName;
                    break;
                case "Belrator_ItemType":
                    sql = @"  Select Num,SysType,Type,TypeName,ItemName,Deleted,Comment From " + TablesName;
                    break;
                case "Belrator_BillName":
                    sql = @" Select SysID,BillType,BillTypeID,BillName,SourceBillType,ToBillType,Type,TypeName,InOutType,Say,Comment From " + TablesName;
                    break;
                case "Belrator_SaleBuyTrack":
                    sql = @" Select STypeID_,BTypeID_,PTypeID_,TrackType,TrackDate,UnitNum,UnitName,UnitRate,UnitQty,UnitPrice,Comment From " + TablesName;
                    break;
                case "SziePMMain":
                    sql = " Select PMID,PMCode,PMName,Qty,Comment From SziePMMain;";
                    break;
                case "SziePMDetail":
                    sql = " Select PMID,SizeID,Qty,Comment From SziePMDetail;";
                    break;
                case "Belrator_PRight":
                    sql = "select Etypeid,RightID,RState,xiwamaxtime from Belrator_PRight;";
                    break;
                case "Belrator_KRight":
                    sql = "select Etypeid,RightID,RState,xiwamaxtime from Belrator_KRight;";
                    break;
                case "Belrator_BRight":
                    sql = "select Etypeid,RightID,RState,xiwamaxtime from Belrator_BRight;";
                    break;
                case "Belrator_ARight":
                    sql = "select Etypeid,RightID,RState,xiwamaxtime from Belrator_ARight;";
                    break;
                case "Belrator_ERight":
                    sql = "select Etypeid,RightID,RState,xiwamaxtime from Belrator_ERight;";
                    break;
                case "Belrator_SRight":
                    sql = "select Etypeid,RightID,RState,xiwamaxtime from Belrator_SRight;";
                    break;
                case "Belrator_UserPriceLimit":
                    sql = " select LoginId,PriceType,xiwamaxtime from Belrator_UserPriceLimit;";
                    break;
                case "Belrator_VipCardType":
                    sql = "SELECT  VipTypeID,VipCardName,DisType,DisName,PriceType,PriceName,VipCardJF,Comment from Belrator_VipCardType; ";
                    break;
                case "Belrator_VipCardInfo":
                    sql = "SELECT  VipCardID,VipCardNO,VipPerson,VipTypeID,SexType,VipBirthday,VipTel,VipAddress,PostCode,VipIDCard,Distribute,CreateDate,VipCardName,EndDate,NamePy,BTypeID,Comment,xiwamaxnumber  FROM Belrator_VipCardInfo; ";
                    break;
                case "Belrator_PtypeClass":
                    sql = "select nub,classname,classtype,comment,deleted,isstop,xiwamaxtime from Belrator_PtypeClass";
                    break;
                case "Belrator_PtypeClass_Related":
                    sql = "select nub,Ptypeid_,PtypeclassId,comment,deleted,xiwamaxtime from  Belrator_PtypeClass_Related";
                    break;
                case "Belrator_CustomerSetType":
                    sql = " Select TypeId_,fullname,TypeImage,comment,deleted,obligate1,xiwamaxtime From Belrator_CustomerSetType";
                    break;
                case "Belrator_BtypeLode":
                    sql = " Select num,UserCode,FullName,Comment,ETypeId,obligate1,obligate2,obligate3,obligate4,obligate5,obligate6,Date,xiwamaxtime From Belrator_BtypeLode";
                    break;
                case "Belrator_CustomerUnionType":
                    sql = " Select BTypeid,TypeID,comment,obligate1,xiwamaxtime From Belrator_CustomerUnionType";
                    break;
                case "Belrator_PtypeCollection":
                    sql = " Select Nub,LoginId,Ptypeid_,Createdate,xiwamaxtime From Belrator_PtypeCollection";
                    break;
                case "Belrator_Latitude":
                    sql = " Select btypeid,Longitude,Latitude,xiwamaxtime From Belrator_Latitude";
                    break;
                case "sizegroup":
                    sql = " select sizegroupid,name,remark, XiWaMaxNumber,  tag from sizegroup";
                    break;
                case "SizeGroupRelation":
                    sql = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                    break;
                case "Belrator_UserKaoQinTime":
                    sql = " SELECT TimeID,TeamID,TimeCode,TimeName,BeginTime,EndTime,Deleted,Comment,XiWaMaxTime FROM Belrator_UserKaoQinTime where Deleted='0' ;";
                    break;
                case "VipCardTypeBound":
                    sql = "SELECT SysID,VipTypeID,STypeID,Comment FROM VipCardTypeBound;";
                    break;
                default:
                    break;
            }

            try
            {
                // Passes the select, the whole DataSet and the connection string to
                // DbHelperSQLite.ExecuteSqlUpte. The select is the only table description passed
                // along, so the SQLite table and columns involved depend entirely on the switch
                // above.
                DbHelperSQLite.ExecuteSqlUpte(sql, ds, connectstr);
            }
            catch (Exception)
            {
                // A failure in the SQLite write also returns false, so the caller cannot tell it
                // apart from a failed query by the return value.
                return false;
            }
            return true;
        }


        /// <summary>
        /// 为SQLite填充数据
        /// </summary>
        /// <param name="TablesName">数据表名称</param>
        /// <returns>true is ok or false</returns>
        public static bool SQLiteDataFill(System.Data.DataTable dt, string TablesName, string connectstr)
        {
            // Passes null for IsImg, so this overload behaves exactly like the four-argument one.
            return SQLiteDataFill(dt, TablesName, connectstr, null);
        }
        /// <summary>
        /// Writes a caller-built DataTable without a query through DbHelperSQL and without image
        /// conversion. The SQLite select is built from the DataTable's own column names and the
        /// given TablesName.
        /// </summary>
        public static bool SQLiteDataFill(System.Data.DataTable dt, string TablesName, string connectstr, string[,] IsImg)
        {


            try
            {
                string strCol = string.Empty;
                // An empty table returns true before any SQLite call, so zero rows count as
                // success.
                if (dt.Rows.Count <= 0)
                    return true;
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    // Each row must be Unchanged when it arrives, because SetAdded throws
                    // InvalidOperationException otherwise; the catch below rethrows that
                    // exception.
                    dr.SetAdded();
                }
                strCol = AddColumns(dt);
                // For columns A, B and C and TablesName T, this yields "SELECT A,B,C FROM T". Both
                // the column names and TablesName are concatenated as they are, without quoting.
                strCol = "SELECT " + strCol + " FROM " + TablesName;
                DbHelperSQLite.ExecuteSqlUpte(strCol, dt, connectstr);
            }
            catch (Exception e)
            {
                // Exceptions are rethrown instead of being turned into false, so this overload
                // either returns true or throws.
                throw e;
            }
            return true;
        }
        /// <summary>
        /// Picture-only variant of the fill. It is used for Belrator_PtypeImage, whose SQLite
        /// select also carries xiwamaxtime and tag.
        /// </summary>
        public static bool SQLitePicDataFill(DbHelperSQL stock, string sqlstr, string TablesName, string connectstr)
        {
            // Follows the same three stages as the main SQLiteDataFill, but it has no EditionName,
            // no Seal or Sysdata conversion and no large switch.
            DataSet ds = new DataSet();
            string sql = "";

            try
            {
                // Only this table is queried without a table name here. Belrator_DealersUser goes
                // through the named query in this method.
                if (TablesName == "Belrator_RegisterUser")
                {
                    ds = stock.Query(sqlstr);
                }
                else
                {
                    ds = stock.Query(sqlstr, TablesName);
                }
                // Matches on the query text as the main method does. Each non-empty ImagesAddress
                // becomes base64 text in Image, and AcceptChanges returns the row to Unchanged so
                // SetAdded below accepts it.
                if (sqlstr.Contains("Belrator_PtypeImage"))//如果是材质图片
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        ////添加Image列
                        for (int n = 0; n < ds.Tables[0].Rows.Count; n++)
                        {
                            if (ds.Tables[0].Rows[n]["ImagesAddress"].ToString() != "".ToString())//添加Image列
                            {
                                string base64str = Convert.ToBase64String(ds.Tables[0].Rows[n]["ImagesAddress"] as byte[]);
                                ds.Tables[0].Rows[n]["Image"] = base64str;
                                ds.AcceptChanges();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Query or conversion failures return false, and nothing is written.
                return false;
            }

            // As in the main method, this count and the SetAdded loop sit outside both try blocks.
            int allCour = ds.Tables[0].Rows.Count;
            if (allCour < 0)
                return false;

            for (int i = 0; i < allCour; i++)
            {
                // Marks every row Added after the conversions above have been accepted, the same
                // precondition SetAdded has in the main method.
                ds.Tables[0].Rows[i].SetAdded();
            }
            if (TablesName == "Belrator_PtypeImage")
            {
                sql = " select Nub,PtypeID_,NubCount,Image,xiwamaxtime,  tag from Belrator_PtypeImage ";
            }
            else
            {
                sql = "";
            }

            try
            {

                // Uses the same write call as the main method, with this method's own select for
                // the image table.
                DbHelperSQLite.ExecuteSqlUpte(sql, ds, connectstr);
            }
            catch (Exception)
            {
                // Write failures return false, matching the main method.
                return false;
            }
            return true;
        }

        #region 添加列 功能代码
        /// <summary>
        /// Joins the DataTable's column names with commas, in column order. A null table yields an
        /// empty string.
        /// </summary>
        private static string AddColumns(System.Data.DataTable dt)
        {
            string strCol = "";
            if (dt != null)
            {
                foreach (System.Data.DataColumn item in dt.Columns)
                {
                    // For a column with no Expression, DataColumn.ToString returns its ColumnName,
                    // so each name is appended followed by a comma.
                    strCol += item.ToString() + ",";
                }
                // Removes the trailing comma left by the loop: columns A and B give "A,B," and
                // then "A,B".
                strCol = strCol.TrimEnd(',');

            }
            return strCol;
        }
        #endregion

    }
}
