/*
 * Builds offline data and sales reports from one database selected by name. The fill method works
 * in two stages. First it rebuilds or extends the Belrator_ tables in the main database with a
 * series of SQL batches. Then, only when typeid is "2", it copies a fixed sequence of query
 * results into named local tables through SQLiteFill. The two report methods escape their text
 * arguments with EscapeSqlValue and then build SELECT text by concatenation. The detail report
 * groups by bill, product, color and size, while the lx report returns one quantity row per
 * product.
 */
using System;
using System.Text;
using System.Data;
using DBUtility.DBManager;
namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// 支持小微V66_2~V66_7 版本
        /// </summary>
        public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr,string typeid,string EditionName)
        {
            // The same helper runs the main-database batches and serves as the source connection
            // for every SQLiteFill call below, so all the data comes from the database named by
            // DbName.
            DbHelperSQL dbHelper = SQLDBManger.getDbHelper(DbName);
            // Flag stays false through every early return, so any failed step reports false to the
            // caller.
            bool Flag = false;

            ///价格类型
            StringBuilder sb = new StringBuilder();
            // The delete makes this step a full rebuild: each run replaces the price type list
            // instead of adding to it.
            sb.Append(" Delete From Belrator_PriceType;");
            sb.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount)");
            // LSSJ1 becomes RetailPrice, typed DefaultSalePrice. Types B and K map to Buy and
            // everything else to Sale. Types D and K are flagged as discounts. A fixed row 88881
            // is added by the UNION. Only rows listed in Belrator_PriceTypeEnabled survive the
            // outer filter, plus 88881 and RetailPrice, which pass whether or not they are listed.
            sb.Append("SELECT * FROM (\r\n	                                                        Select CASE WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice' ELSE PriceTypeID  END  PriceType, \r\n		                                                        CASE WHEN PriceTypeID ='LSSJ1' THEN 'DefaultSalePrice' ELSE ''  END TYPE ,CASE WHEN Type IN('B','K')   THEN 'Buy'  \r\n		                                                        WHEN Type='S' THEN 'Sale'  ELSE 'Sale'  END SaleOrBuy, PriceName as FullName,DisplayName as Comment,\r\n		                                                        CASE WHEN type in ('D','K') THEN '1' ELSE '0' END  isDiscount \r\n	                                                        From PriceType \r\n	                                                        UNION ALL  \r\n	                                                        SELECT '88881' PriceType ,'' TYPE ,'Sale' SaleOrBuy ,'最低售价' FullName,'最低售价' Comment ,'0' isDiscount \r\n                                                        ) A where  PriceType IN (\r\n	                                                        SELECT PriceType FROM Belrator_PriceTypeEnabled \r\n	                                                        UNION ALL SELECT '88881' \r\n	                                                        UNION ALL SELECT 'RetailPrice') ");
            // ExecuteSql results below zero are treated as failure. The method stops there, and
            // tables already changed by earlier batches keep their changes.
            if (dbHelper.ExecuteSql(sb.ToString()) < 0)
            {
                return Flag;
            }

            // Setting Length to 0 empties the builder so the next batch does not re-run the
            // previous statements.
            sb.Length = 0;
            sb.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
            // Only the RetailPrice row gets PriceName set here. Other rows keep whatever the
            // insert left.
            sb.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");
            if (dbHelper.ExecuteSql(sb.ToString()) < 0)
            {
                return Flag;
            }

            ///修改价格类型的显示名称
            sb.Length = 0;
            // The join uses the PriceTypeID values just set. Rows whose id was rewritten, such as
            // RetailPrice, or added, such as 88881, keep their current FullName unless PriceType
            // has a row with that same id.
            sb.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
            if (dbHelper.ExecuteSql(sb.ToString()) < 0)
            {
                return Flag;
            }

            ///往客户表添加数据
            sb.Length = 0;
            sb.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
            // Only customers whose TypeID is not yet in Belrator_Customer are added, so rerunning
            // does not duplicate rows, and existing rows are not refreshed. The root '00000' and
            // deleted rows are skipped.
            sb.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");
            if (dbHelper.ExecuteSql(sb.ToString()) < 0)
            {
                return Flag;
            }

            /// 商品
            sb.Length = 0;
            sb.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
            // Same add-only rule as the customer insert, also skipping stopped goods. Barcodes are
            // trimmed on both sides before they are stored.
            sb.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
            if (dbHelper.ExecuteSql(sb.ToString()) < 0)
            {
                return Flag;
            }

            ///重建管理员用户价格权限数据
            sb = new StringBuilder();
            // Deleting first lets the insert below give login '00000' exactly one row per price
            // type on every run.
            sb.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
            
            sb.Append("  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
            sb.Append("    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
            
            // Unlike the other batches, this step's result is not checked, so the method continues
            // whatever ExecuteSql returns.
            dbHelper.ExecuteSql(sb.ToString());

            ///单位表
            sb = new StringBuilder();
            sb.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            // Each distinct trimmed Unit1 name gets a new row. Its id is the first five characters
            // of a NEWID value, and the timestamp is the local time on this machine. For example,
            // 'pcs ' and 'pcs' collapse into one 'pcs' row.
            sb.Append(" Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            sb.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
            // Names already in Belrator_Units are skipped, so units survive across runs without
            // duplicates.
            sb.Append(" (Select Distinct FullName From Belrator_Units)");
            sb.Append(" Group By LTrim(RTrim(Unit1));");
            if (dbHelper.ExecuteSql(sb.ToString()) < 0)
            {
                return Flag;
            }

            sb.Length = 0;
            sb.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            // This runs after the Unit1 insert, so a name used as both Unit1 and Unit2 is already
            // present and gets no second row.
            sb.Append(" Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            sb.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
            sb.Append(" (Select Distinct FullName From Belrator_Units)");
            sb.Append(" Group By LTrim(RTrim(Unit2));");
            if (dbHelper.ExecuteSql(sb.ToString()) < 0)
            {
                return Flag;
            }
            // For any other typeid, only the main-database steps above run, and the method returns
            // true.
            if (typeid=="2")
            {
                /// 往账户表添加数据
                string SqlStr = "";
                // Accounts under 00001 or 00002 are re-parented to '00000'. Type is '2' for
                // 0000100888, '1' for 0000200888 and '0' for the rest. Rows are limited to the
                // 0000100003 and 0000100004 subtrees and those two ids, minus 000010000499999.
                SqlStr = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888'  or TypeID like '0000100888') and Deleted='0' AND TypeID<>'000010000499999' ";
                // Each fill copies one query result into the named table. A false result ends the
                // method at once, leaving tables filled earlier in place.
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "AType", connectstr,EditionName))
                    return false;

                /// 往费用表添加数据
                SqlStr = "SELECT  ATypeID,BranchID AS STypeID_,typeId AS TypeID_,'00000' ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber FROM Expenses  WHERE  Deleted = '0' AND LEN(AtypeId)>0 ORDER BY AtypeId";
                // Every expense row is flattened to parent '00000', and rows with an empty ATypeID
                // are left out.
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "FeiYong", connectstr,EditionName))
                    return false;
                
                /// 往商品表添加数据
                SqlStr = " SELECT p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard, \r\n                                            p.Type,p.Area,p.NamePy,p.Unit1,'0' as UseLifeDay,'' as PerMitNo,p.ColorIdList,p.SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3, \r\n                                            RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,p.Comment,'' AS Imagestr,P.Porder RowIndex, p.IssueDate,p.updatetag XiWaMaxNumber,'' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid,p.btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan,\r\n                                            ISNULL(AttributeId1.AttributeId,'') UserDefined1,ISNULL(AttributeId2.AttributeId,'') UserDefined2,ISNULL(AttributeId3.AttributeId,'') UserDefined3,ISNULL(AttributeId4.AttributeId,'') UserDefined4,ISNULL(AttributeId5.AttributeId,'') UserDefined5,ISNULL(AttributeId6.AttributeId,'') UserDefined6\r\n                                    FROM  PType p  \r\n                                            LEFT JOIN BarCodePlan ON  p.FormatID=BarCodePlan.PlanId  \r\n                                            LEFT JOIN (  \r\n	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=1\r\n                                                ) AttributeId1 ON AttributeId1.PtypeId=p.TypeID \r\n                                                LEFT JOIN (  \r\n	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=2\r\n                                                ) AttributeId2 ON AttributeId2.PtypeId=p.TypeID \r\n                                                LEFT JOIN (  \r\n	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=3\r\n                                                ) AttributeId3 ON AttributeId3.PtypeId=p.TypeID \r\n                                                LEFT JOIN (  \r\n	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=4\r\n                                                ) AttributeId4 ON AttributeId4.PtypeId=p.TypeID \r\n                                                LEFT JOIN (  \r\n	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=5\r\n                                                ) AttributeId5 ON AttributeId5.PtypeId=p.TypeID \r\n                                                LEFT JOIN (  \r\n	                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n	                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=6\r\n                                                ) AttributeId6 ON AttributeId6.PtypeId=p.TypeID \r\n                                WHERE TypeID<>'00000' and stop='0' and deleted='0' and p.StockType!='3' ";
                // Each UserDefined1 to UserDefined6 column holds the attribute whose assist type
                // is mapped to SysID 1 to 6 in Belrator_PTypeUserDefined, or '' when there is
                // none. Goods with StockType '3' are excluded here, though not from the
                // main-database insert above.
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "PType", connectstr,EditionName))
                    return false;

                /// 往尺码表
                SqlStr = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,UpdateTag XiWaMaxNumber,'0'  tag  From SIZE";
                // Sizes, size groups, their relations and colors are copied without filters. The
                // size and color queries add a constant tag of '0'.
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "SIZE", connectstr,EditionName))
                    return false;

                /// 往尺码组表
                SqlStr = " select sizegroupid,name,remark, UpdateTag XiWaMaxNumber,'0'  tag from sizegroup";
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "sizegroup", connectstr,EditionName))
                    return false;

                /// 往尺码组关系表
                SqlStr = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "SizeGroupRelation", connectstr,EditionName))
                    return false;

                /// 往颜色表
                SqlStr = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag  XiWaMaxNumber,'0'  tag From Color";
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "Color", connectstr,EditionName))
                    return false;

                /// 往条码表
                DataTable dtcodetype = dbHelper.Query("SELECT  TypeValues FROM  Belrator_Sysdata WHERE TypeName='BraCodeType'").Tables[0];
                // Each case joins Belrator_PTypeUnits with UnitNum '1', so barcodes for goods that
                // lack that unit row are not copied.
                if (dtcodetype != null && dtcodetype.Rows.Count > 0 && dtcodetype.Rows[0][0].ToString() == "系统码")
                {
                    // The first recognised value reads full barcodes from PtypeBar only, with
                    // SysRow taken from Pri.
                    SqlStr = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' ";
                }
                else if (dtcodetype != null && dtcodetype.Rows.Count > 0 && dtcodetype.Rows[0][0].ToString() == "厂家码")
                {
                    // The second recognised value reads barcodes from MultiBarList only, with
                    // SysRow set to Pri+1.
                    SqlStr = " select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                }
                else
                {
                    // Any other case unions both sources, each with its own SysRow rule.
                    SqlStr = " select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                }
                if(!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "PTypeBarCode", connectstr,EditionName))
                    return false;

                // 往客户表
                SqlStr = " Select b.BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE  '3' END AS ZT ,0 ROWINDEX,Address,b.updatetag XiWaMaxNumber,'' ETypeID  ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%'  OR TypeId LIKE '00006%'OR   TypeId LIKE '00003%') and deleted='0' and stop='0'   ";
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "BType", connectstr,EditionName))
                    return false;

                ///往职员表
                SqlStr = " Select BranchId as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,updatetag XiWaMaxNumber, 0 RowIndex From Employee where deleted='0' and stop='0'    ";
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "Employee", connectstr,EditionName))
                    return false;

                /// 往仓库表
                SqlStr = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,0 RowIndex,BRANCHTYPE From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "Stock", connectstr,EditionName))
                    return false;

                /// 往部门表
                SqlStr = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,0 ROWINDEX From Department where deleted='0' and TypeID!='00000' ";
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "Department", connectstr,EditionName))
                    return false;

                /// 往期初表添加数据
                SqlStr = " Select A.KTypeID as KTypeID_,A.PTypeID as PTypeID_,B.Qty,Price,B.Total ,B.ColorID,B.SizeID,\r\n                       '' as GoodsNumber,'' as ProduceDate,\r\n                        '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,'0' as IsPrivateAdd\r\n                       From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID";
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "GoodsStocks", connectstr,EditionName))
                    return false;

                /// 往商品单位对应关系表添加数据
                SqlStr = "EXEC PR_Belrator_UpdateUnitsPrice @SysType=1,@XiWaMaxNum=0";
                if (!SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "PTypeUnit", connectstr,EditionName))
                    return false;

                ///往门店表添加数据
                SqlStr = "Select BranchType as BranchType,Branch.BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address, \r\n                                        '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag XiWaMaxNumber,\r\n                                        REPLACE(ISNULL(CASE WHEN retailorice.PriceTypeID ='ZDSJ' THEN '88881' WHEN retailorice.PriceTypeID ='LSSJ1' \r\n                                            THEN 'RetailPrice'  ELSE retailorice.PriceTypeID  END,''),' ','') RetailPriceType,\r\n                                       REPLACE(ISNULL(retailorice.DiscountTypeId,''),' ','') RetailDiscountType,\r\n                                       REPLACE(ISNULL(CASE WHEN SendPrice.PriceTypeID ='ZDSJ' THEN '88881' WHEN SendPrice.PriceTypeID ='LSSJ1' \r\n                                            THEN 'RetailPrice'  ELSE SendPrice.PriceTypeID  END,''),' ','') SendPriceType,\r\n                                       REPLACE(ISNULL(SendPrice.DiscountTypeId,''),' ','') SendDiscountType\r\n                                    From Branch \r\n                                           LEFT JOIN BtypeDistribute retailorice ON Branch.BranchID=retailorice.BranchId AND retailorice.Type=0\r\n                                           LEFT JOIN BtypeDistribute SendPrice ON Branch.BranchID=SendPrice.BranchId AND SendPrice.Type=4\r\n                                    where Branch.BranchID!='00000' and Deleted='0';";
                if(!SQLiteFill.SQLiteDataFill(dbHelper,SqlStr, "SType", connectstr,EditionName))
                   return false;

                ///2018-09-27改:会员卡类型表
                SqlStr = @"SELECT OrderID AS VipTypeID,Name AS VipCardName,  '' AS DisType, '' DisName,''AS PriceType,''AS PriceName,'' as VipCardJF,Comment  From VipCardTypes where IsStop='1'  AND OrderID IN (SELECT  CardTypeId FROM VipCardbound) ";
                Flag = SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "Belrator_VipCardType", connectstr,EditionName);
                if (!Flag)
                {
                    return false;
                }
                //2018-09-27会员卡
                SqlStr = @"SELECT VS.CardID AS VipCardID,VS.CardNo AS VipCardNO,VS.HolderName AS VipPerson,VS.HolderPY AS NamePy,  vs.BtypeID AS BTypeID,VS.CardTypeID AS VipTypeID,ISNULL(vs.Sex,'') AS SexType,  Convert(Varchar(100),VS.Birthday,120)AS VipBirthday,VS.HolderTel AS VipTel,VS.HolderAdd AS VipAddress,  '' AS PostCode,VS.HolderID AS VipIDCard,'' AS Distribute,  Convert(Varchar(100),VS.makedate,120)AS CreateDate,Convert(Varchar(100),VS.validdate,120)AS EndDate, ''as VipCardName,'' as VipCardName,  VS.Comment,0 xiwamaxnumber FROM VipCardTypes VT,VipCards VS  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0';";
                Flag =SQLiteFill.SQLiteDataFill(dbHelper, SqlStr, "Belrator_VipCardInfo", connectstr,EditionName);
                if (!Flag)
                {
                    return false;
                }                
            }
            return true;
        }

        /// fz销售明细报表（按客户查询或按商品查询）
        public override DataTable GetFZSaleDetailReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId,string PNum,string BNum,string ENum)
        {
            // Called before the SQL is built. The GetLimitSqlStr calls below also read SNum and
            // KNum, which are not parameters of this method.
            GetUserPower(DbName,UserId);
            // Each text value is concatenated into the SQL, so single quotes are doubled first.
            // SortID, PNum, BNum and ENum are not escaped. PNum and BNum go only to
            // GetLimitSqlStr.
            UserId = EscapeSqlValue(UserId);
            STypeID_ = EscapeSqlValue(STypeID_);
            KTypeID_ = EscapeSqlValue(KTypeID_);
            BeginDate = EscapeSqlValue(BeginDate);
            EndDate = EscapeSqlValue(EndDate);
            PTypeID_ = EscapeSqlValue(PTypeID_);
            BTypeID_ = EscapeSqlValue(BTypeID_);
            ETypeID = EscapeSqlValue(ETypeID);
            // Rows are grouped per bill, date, product, color and size. Qty and Total are negated
            // sums. Price is SaleMoney over quantity from DlyData rounded to two places, and '0'
            // when that quantity sums to zero. For example, sums of -200 and -4 give 50.00. Dates
            // compare inclusively as text, and an empty id prefix makes its LIKE match every
            // non-null value.
            string SqlStr = @"SELECT a.number BillCode,p.unit1,bt.usercode busercode,bt.fullname bfullname,a.date,P.TypeID AS PTypeID_,P.UserCode AS PTypeCode,P.FullName AS PTypeName,e.sizeid SizeID,
	                                        e.name Size,d.colorid ColorID,d.name ColorName,'' Type,CAST(CAST(SUM(-c.Qty) AS DECIMAL(18,8)) AS VARCHAR(20))  Qty,
	                                        CASE WHEN SUM(-b.qty) = 0 THEN '0' ELSE CAST(CAST(SUM(-B.SaleMoney) / SUM(-B.qty) AS DECIMAL(18,2)) AS VARCHAR(20)) END AS Price,
	                                        CAST(CAST(SUM(-c.SaleMoney) AS DECIMAL(18,8)) AS VARCHAR(20)) Total
                                    From   Dlyndx A
                                                INNER JOIN DlyData B ON A.vchcode = B.vchcode 
                                                INNER JOIN DlyDataDetail C ON  B.Vchcode = C.Vchcode AND B.DlyOrder = C.DlyOrder 
                                                INNER JOIN Color D ON C.ColorID = D.ColorID 
                                                INNER JOIN Size E ON C.SizeID = E.SizeId
                                                INNER JOIN PType P ON C.ColorID = D.ColorID   AND B.PTypeID = P.TypeID 
                                                INNER JOIN BType BT ON BT.TypeID = A.BTypeID 
                                                " + GetLimitSqlStr(BNum, "BNum", "BT.typeId", UserId) + GetLimitSqlStr(PNum, "PNum", "P.typeId", UserId) + GetLimitSqlStr(SNum, "SNum", "B.BranchID", UserId) + GetLimitSqlStr(KNum, "KNum", "B.KTypeID", UserId) + @" 
                                    WHERE  A.vchtype IN ('11','12','45','24','222','224','100') AND A.Redold='F' AND A.Draft='2'    
                                        AND A.Date>= '" + BeginDate + @"' AND A.Date<='" + EndDate + @"' 
                                        AND P.TypeID  LIKE '" + PTypeID_ + @"%' 
                                        AND BT.TypeID Like  '" + BTypeID_ + @"%'  
                                        AND A.ETypeID LIKE  '" + ETypeID + @"%'    
                                        " + StrConverToWhereLikes("B.BranchID", STypeID_) + StrConverToWhereLikes("B.KTypeID", KTypeID_) + @"
                                    GROUP BY P.TypeID,P.UserCode,P.FullName,p.unit1,e.sizeid,d.colorid,e.name,d.name,a.date,a.number,bt.usercode,bt.fullname ORDER BY a.date desc,D.ColorID  ";

            // Rows come back newest date first, then by color.
            return SQLDBManger.getDbHelper(DbName).QueryTable(SqlStr);
        }

        /// fz销售明细报表（按客户查询或按商品查询）
        public override DataTable GetFZSaleDetaillxReport(string DbName, string SortID, string STypeID_, string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, string UserId,string PNum,string BNum,string ENum)
        {
            // PNum, BNum, ENum and the KNum, ANum and SNum members are passed by reference, so
            // this call can replace them before they are tested below.
            GetUserPower(DbName, UserId, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            UserId = EscapeSqlValue(UserId);
            STypeID_ = EscapeSqlValue(STypeID_);
            BeginDate = EscapeSqlValue(BeginDate);
            EndDate = EscapeSqlValue(EndDate);
            PTypeID_ = EscapeSqlValue(PTypeID_);
            BTypeID_ = EscapeSqlValue(BTypeID_);
            KTypeID_ = EscapeSqlValue(KTypeID_);
            ETypeID = EscapeSqlValue(ETypeID);
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string order = "";
            string user_table = "";
            string user_btable = "";
            string user_where = "",user_where2 = "";
            // Whatever GetUserPower left in ENum is overwritten here.
            ENum = "1";
            // When PNum is "1" there is no product restriction. Otherwise, only products listed
            // for this user in Belrator_PRight are returned.
            if (PNum == "1")
            {
                user_table = "   ";
                user_where = " ";
            }
            else
            {
                // Although this is a left join, the matching where clause on W.Etypeid removes
                // products with no right row for this user, so the result is the same as an inner
                // join.
                user_table = " left join Belrator_PRight W  on W.RightID=P.typeId ";
                user_where = " and w.Etypeid='" + UserId + "'  ";
            }
            // BNum applies the same rule to customers through Belrator_BRight.
            if(BNum == "1")
            {
                user_btable = "   ";
                user_where2 = "";
            }
            else
            { 
                user_btable = "  left join  Belrator_BRight wb on BT.typeId=wb.RightID  ";
                user_where2 = " and wb.Etypeid='" + UserId +"'";
            }
            string STypeID = "";
            // An empty branch filter still emits LIKE '%', which matches any non-null BranchID.
            if (STypeID_.ToString().Trim() == "")
            {
                STypeID = "  And a.BranchID like '" + STypeID_ + "%'  ";
            }
            else
            {
                // Split elements are already escaped, since STypeID_ was escaped above, but they
                // are not trimmed. A value like '01, 02' keeps the leading space before 02.
                string[] strr = STypeID_.Split(',');
                if (strr.Length == 1)
                {
                    STypeID = "  And a.BranchID like '" + STypeID_ + "%'  ";
                }
                else
                {
                    // For '01,02,03' the loop builds: And (a.BranchID like '01%' or a.BranchID
                    // like '02%' or a.BranchID like '03%' ). The parentheses keep the OR group
                    // from escaping the AND chain.
                    for (int i = 0; i < strr.Length; i++)
                    {
                        if (i == 0)
                        {
                            STypeID = STypeID + "  And (a.BranchID like '" + strr[i] + "%'  ";
                        }
                        else if (i == strr.Length - 1)
                        {
                            STypeID = STypeID + "  or a.BranchID like '" + strr[i] + "%' ) ";
                        }
                        else
                        {
                            STypeID = STypeID + "  or a.BranchID like '" + strr[i] + "%'  ";
                        }
                    }
                }
            }

            // Only product columns and Qty carry data. Bill, color, size, price and total columns
            // are empty strings, which keeps the column set the same as in GetFZSaleDetailReport.
            // Qty is the negated sum of detail quantities as decimal(18,8) text.
            sb.Append(" Select '' BillCode,'' unit1,'' busercode,'' bfullname,'' date,P.TypeID AS PTypeID_,P.UserCode as PTypeCode,P.FullName as PTypeName,'' SizeID,'' Size, '' ColorID,'' ColorName,    ");
            sb.Append("   '' Type,     ");
            sb.Append(" CASE WHEN Cast(SUM(-c.Qty)  as int)=SUM(-c.Qty)    THEN Cast(Cast(SUM(-c.Qty) as decimal(18,8)) as varchar(20))    ");
            sb.Append(" ELSE Cast(Cast(SUM(-c.Qty)    as decimal(18,8)) as varchar(20)) END  as Qty, '' Price ,'' Total   ");
            // The optional right-table joins are spliced in directly after PType P and BType BT,
            // because their ON clauses refer to those aliases.
            sb.Append(" From Dlyndx A    ,DlyData B,DlyDataDetail C,Color D,Size E ,PType P " + user_table + " ,BType BT   " + user_btable);
            // The bill types match the other report except '100', which is not included here.
            sb.Append(" Where A.vchcode=B.vchcode and (A.vchtype='11' Or A.vchtype='12' Or A.vchtype='45' Or A.vchtype='24'  or A.vchtype='222' Or A.vchtype='224' ) and A.RedWord='F' and A.Draft='2'    ");
            sb.Append(" and  B.PTypeID=P.TypeID   AND B.Vchcode =C.Vchcode  AND B.DlyOrder =C.DlyOrder    ");
            sb.Append(" AND C.SizeID =E.SizeId AND C.ColorID=D.ColorID  AND P.Deleted='0' and  BT.TypeID=A.BTypeID ");
            sb.Append(" and A.Date>= '" + BeginDate + "' and A.Date<='" + EndDate + "' " + user_where2 + user_where);
            sb.Append(" and P.TypeID LIKE '" + PTypeID_ + "%'  and BT.TypeID  Like  '" + BTypeID_ + "%'   ");
            // Unlike the other report, the stock filter here is a single prefix on A.KTypeID, not
            // a list.
            sb.Append("  And A.KTypeID like '" + KTypeID_ + "%' and A.ETypeID like  '" + ETypeID + "%'     " + STypeID);
            // Grouping by product alone merges every bill, color and size into one quantity per
            // product.
            sb.Append("      GROUP BY  P.TypeID,P.UserCode,P.FullName  ");
            sb.Append("  " + order);
            // The query result is filled into the new dt table.
            return SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dt);
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. Null passes through as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
