/*
 * Rebuilds a set of Belrator_ tables inside the SQL Server database selected by DbName and, when
 * typeid is "2", copies master data from that database into a SQLite store. The first half runs
 * SQL batches through ExecuteSql: price types are emptied and refilled, missing customers,
 * products and units are appended, and the price limits of login 00000 are rebuilt from the
 * refreshed price types, so that rebuild must follow the refill. The second half passes one SELECT
 * per target table to SQLiteFill.SQLiteDataFill along with connectstr and EditionName. Every
 * checked step that fails ends the call with false, and reaching the end returns true.
 */
using System.Data;
namespace DBUtility.PhoneInterface
{
    class FZNetII995 : FZNetII98
    { 
          /// <summary>
          /// The result is false as soon as an ExecuteSql batch returns a negative count or a
          /// SQLite fill reports failure. The price-limit rebuild is the only unchecked step. When
          /// typeid is anything other than "2", only the SQL Server steps run, and success returns
          /// true.
          /// </summary>
          public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName)
        {
            
            DBUtility.DbHelperSQL dbhelper = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);           
            // isSuccess stays false until the VIP card type fill, so every early return taken
            // before that point gives false.
            bool isSuccess = false;
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();          
            // Belrator_PriceType is emptied and refilled on every call, so edits made directly in
            // it do not survive.
            strSql.Append(" Delete From Belrator_PriceType;");
            strSql.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount)");
            // Each PriceType row is mapped as follows. LSSJ1 becomes RetailPrice with Type
            // DefaultSalePrice. Types B and K count as Buy and everything else as Sale, while D
            // and K set isDiscount to 1. For example, LSSJ1 with type S gives RetailPrice,
            // DefaultSalePrice, Sale, 0. A fixed '88881' row is added, and only enabled price
            // types plus 88881 and RetailPrice are kept.
            strSql.Append("SELECT * FROM (\r\n\t" +
                                                        "Select CASE WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice' ELSE PriceTypeID  END  PriceType, \r\n\t\t" +
                                                        "CASE WHEN PriceTypeID ='LSSJ1' THEN 'DefaultSalePrice' ELSE ''  END TYPE ,CASE WHEN Type IN('B','K')   THEN 'Buy'  \r\n\t\t" +
                                                        "WHEN Type='S' THEN 'Sale'  ELSE 'Sale'  END SaleOrBuy, PriceName as FullName,DisplayName as Comment,\r\n\t\t" +
                                                        "CASE WHEN type in ('D','K') THEN '1' ELSE '0' END  isDiscount \r\n\t" +
                                                        "From PriceType \r\n\t" +
                                                        "UNION ALL  \r\n\t" +
                                                        "SELECT '88881' PriceType ,'' TYPE ,'Sale' SaleOrBuy ,'最低售价' FullName,'最低售价' Comment ,'0' isDiscount \r\n" +
                                                        ") A where  PriceType IN (\r\n\t" +
                                                        "SELECT PriceType FROM Belrator_PriceTypeEnabled \r\n\t" +
                                                        "UNION ALL SELECT '88881' \r\n\t" +
                                                        "UNION ALL SELECT 'RetailPrice') ");
            // A negative count from ExecuteSql is the failure signal, and it stops the whole
            // method before any later batch runs.
            if (dbhelper.ExecuteSql(strSql.ToString()) < 0) { return isSuccess; }
            strSql.Length = 0;
            // PriceTypeID is copied from PriceType so the next batch can match rows against
            // PriceType.PriceTypeID. Only the RetailPrice row also gets its PriceName set.
            strSql.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
            strSql.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");
            if (dbhelper.ExecuteSql(strSql.ToString()) < 0) { return isSuccess; }
            strSql.Length = 0;
            // FullName is replaced by PriceType.DisplayName wherever the IDs match. The renamed
            // RetailPrice row and the '88881' row keep the name set above unless PriceType holds
            // rows with those IDs.
            strSql.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
            if (dbhelper.ExecuteSql(strSql.ToString()) < 0) { return isSuccess; }
            strSql.Length = 0;
            strSql.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
            // This step only adds customers that are missing. Existing Belrator_Customer rows are
            // not updated, and the root 00000 and deleted entries are skipped.
            strSql.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");
            if (dbhelper.ExecuteSql(strSql.ToString()) < 0) { return isSuccess; }
            strSql.Length = 0;
            strSql.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo,\r\n                     Unit1,ColorIdList,SizeIdList,Comment)  ");
            // Products are appended only if they are missing, leaving out the root 00000 and
            // stopped or deleted items. The barcode is trimmed on both sides, UseLifeDay is fixed
            // at '0' and PerMitNo at ''.
            strSql.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,\r\n                ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
            if (dbhelper.ExecuteSql(strSql.ToString()) < 0) { return isSuccess; }
            #region 权限按钮
            // A fresh builder is used here instead of resetting Length, which has the same effect.
            // The limits for login 00000 are deleted and reinserted from Belrator_PriceType, so
            // they list every price type that was just refilled. The return value is ignored, so a
            // failure here does not stop the method.
            strSql = new System.Text.StringBuilder();
            strSql.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
            strSql.Append(@"  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName ) " +
                            "    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID    ");
            dbhelper.ExecuteSql(strSql.ToString());
            #endregion
            strSql = new System.Text.StringBuilder();            
            strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            // This produces one row per distinct trimmed Unit1 name that is not already in
            // Belrator_Units. The new ID is the first 5 characters of a NEWID().
            strSql.Append(" Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            strSql.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
            strSql.Append(" (Select Distinct FullName From Belrator_Units)");
            strSql.Append(" Group By LTrim(RTrim(Unit1));");
            if (dbhelper.ExecuteSql(strSql.ToString()) < 0) { return isSuccess; }
            strSql.Length = 0;
            strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            // This runs after the Unit1 batch, and Not In reads the table as it is at that point.
            // A name that appears in both Unit1 and Unit2 is therefore added only once.
            strSql.Append(" Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            strSql.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
            strSql.Append(" (Select Distinct FullName From Belrator_Units)");
            strSql.Append(" Group By LTrim(RTrim(Unit2));");
            if (dbhelper.ExecuteSql(strSql.ToString()) < 0) { return isSuccess; }            
            // Only typeid "2" copies data into SQLite; any other value, including null, skips
            // straight to return true.
            if (typeid == "2")
            {
                string LeftTableSql="";
                #region  门店

                // This selects accounts under the 0000100003 and 0000100004 prefixes plus
                // 0000200888 and 0000100888, and excludes 000010000499999. Parents 00001 and 00002
                // are rewritten to 00000. Type is '2' for 0000100888, '1' for 0000200888 and '0'
                // for the rest.
                LeftTableSql = " Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,\r\n                                        FullName,NamePy,Comment,updatetag XiWaMaxNumber,\r\n                                        CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  \r\n                                    From AType \r\n                                       Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888' \r\n                                        or TypeID like '0000100888') and Deleted='0' AND TypeID<>'000010000499999' ";

                // Each fill takes the helper, a query, the target table name, connectstr and
                // EditionName. A false result returns immediately, so the tables after the failing
                // one are not filled.
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "AType", connectstr, EditionName)) { return false; }
                #endregion
                #region 费用                                  

                // Only expense rows with a non-empty AtypeId are taken. All of them get parent
                // 00000, so the SQLite side sees them as a flat list ordered by AtypeId.
                LeftTableSql = "SELECT ATypeID,BranchID AS STypeID_,typeId AS TypeID_,'00000' ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber FROM Expenses  WHERE  Deleted = '0' AND LEN(AtypeId)>0 ORDER BY AtypeId";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "FeiYong", connectstr, EditionName)) { return false; }
                #endregion
                #region  商品资料        
                // The six LEFT JOINs select the attribute whose assist type is mapped to SysID 1
                // through 6 in Belrator_PTypeUserDefined, and ISNULL turns a missing one into ''.
                // A product with several matches for one SysID appears once per match. Preprice1
                // to Preprice3 and MinSalePrice are sent as '0', and products with StockType 3 are
                // left out.
                LeftTableSql = " SELECT p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard, \r\n                                            p.Type,p.Area,p.NamePy,p.Unit1,'0' as UseLifeDay,'' as PerMitNo,p.ColorIdList,p.SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3, \r\n                                            RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,p.Comment,'' AS Imagestr,P.Porder RowIndex, p.IssueDate,p.updatetag XiWaMaxNumber,'' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid,p.btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan,\r\n                                            ISNULL(AttributeId1.AttributeId,'') UserDefined1,ISNULL(AttributeId2.AttributeId,'') UserDefined2,ISNULL(AttributeId3.AttributeId,'') UserDefined3,ISNULL(AttributeId4.AttributeId,'') UserDefined4,ISNULL(AttributeId5.AttributeId,'') UserDefined5,ISNULL(AttributeId6.AttributeId,'') UserDefined6\r\n                                     FROM  PType p  \r\n                                                LEFT JOIN BarCodePlan ON  p.FormatID=BarCodePlan.PlanId  \r\n                                                LEFT JOIN (  \r\n\t                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n\t                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=1\r\n                                                ) AttributeId1 ON AttributeId1.PtypeId=p.TypeID \r\n                                                LEFT JOIN (  \r\n\t                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n\t                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=2\r\n                                                ) AttributeId2 ON AttributeId2.PtypeId=p.TypeID \r\n                                                LEFT JOIN (  \r\n\t                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n\t                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=3\r\n                                                ) AttributeId3 ON AttributeId3.PtypeId=p.TypeID \r\n                                                LEFT JOIN (  \r\n\t                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n\t                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=4\r\n                                                ) AttributeId4 ON AttributeId4.PtypeId=p.TypeID \r\n                                                LEFT JOIN (  \r\n\t                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n\t                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=5\r\n                                                ) AttributeId5 ON AttributeId5.PtypeId=p.TypeID \r\n                                                LEFT JOIN (  \r\n\t                                                SELECT PAB.AttributeId,PAB.PtypeId FROM Belrator_PTypeUserDefined WPUD,PtypeAttribute PAB,AssistAttribute AAB\r\n\t                                                WHERE  PAB.AttributeID=AAB.AttributeId AND AAB.TypeID=WPUD.AssistTypeID AND WPUD.SysID=6\r\n                                                ) AttributeId6 ON AttributeId6.PtypeId=p.TypeID \r\n                                     WHERE TypeID<>'00000' and stop='0' and deleted='0' and p.StockType!='3' ";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "PType", connectstr, EditionName)) { return false; }               
                #endregion              
                #region 尺码/颜色/尺码组

                // The size, size group and color rows are sent with tag '0', and their UpdateTag
                // is exposed as XiWaMaxNumber like the other tables.
                LeftTableSql = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,UpdateTag XiWaMaxNumber,'0'  tag  From SIZE";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "SIZE", connectstr, EditionName)) { return false; }            
                
                 LeftTableSql = " select sizegroupid,name,remark,UpdateTag XiWaMaxNumber,'0'  tag from sizegroup";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "sizegroup", connectstr, EditionName)) { return false; }   
              
                 LeftTableSql = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "SizeGroupRelation", connectstr, EditionName)) { return false; } 

                LeftTableSql = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag  XiWaMaxNumber,'0'  tag From Color";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "Color", connectstr, EditionName)) { return false; }
                #endregion
                #region 条码            
                // The BraCodeType value in Belrator_Sysdata picks the barcode source. 系统码 uses
                // PtypeBar plus MultCodes, and 厂家码 uses MultiBarList only. A missing row or any
                // other value uses all three sources combined.
                DataTable BCTable = dbhelper.Query("SELECT  TypeValues FROM  Belrator_Sysdata WHERE TypeName='BraCodeType'").Tables[0];                
                if (BCTable != null && BCTable.Rows.Count > 0 && BCTable.Rows[0][0].ToString() == "系统码")
                {
                    // The MultCodes rows carry fixed color and size ids '1' named 均色 and 均码, and
                    // DISTINCT drops rows that repeat exactly. Every branch joins only units with
                    // UnitNum '1', so a product without such a unit gets no barcode rows.
                    LeftTableSql = "  SELECT DISTINCT * FROM ( select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_,\r\n                                     c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment \r\n                                     from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e \r\n                                     where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID \r\n                                     and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' \r\n                                     UNION ALL SELECT ptypeid ptypeid_,barcode fullbarcode,'1','均色',e.UnitID_,'','1','均码','','1','' FROM MultCodes m,Belrator_PTypeUnits e where e.PTypeID_ = m.ptypeid AND UnitNum = '1'  ) T";
                }
                else if(BCTable != null && BCTable.Rows.Count > 0 && BCTable.Rows[0][0].ToString() == "厂家码")
                {
                    // MultiBarList rows get SysRow Pri+1, whereas PtypeBar rows keep Pri. This
                    // branch has no DISTINCT.
                    LeftTableSql = " select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_,\r\n                                     c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment \r\n                                     from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e \r\n                                     where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID \r\n                                     and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                }
                else
                {
                    LeftTableSql = "  SELECT DISTINCT * FROM ( select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' UNION ALL SELECT ptypeid ptypeid_,barcode fullbarcode,'1','均色',e.UnitID_,'','1','均码','','1','' FROM MultCodes m,Belrator_PTypeUnits e where e.PTypeID_ = m.ptypeid AND UnitNum = '1'  )T ";
                }
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "PTypeBarCode", connectstr, EditionName)) { return false; }
                #endregion               
                #region  BType

                // The price type LSSJ1 is sent as RetailPrice, and a missing DiscountTypeId
                // becomes '0'. ZT is '2' for ids under 00001, '1' under 00002 and '3' under 00003
                // or 00006. A BType with several BtypeDistribute rows appears once per row.
                LeftTableSql = " Select b.BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE  '3' END AS ZT ,0 ROWINDEX,Address,b.updatetag XiWaMaxNumber,'' ETypeID  ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%'  OR TypeId LIKE '00006%'OR   TypeId LIKE '00003%') and deleted='0' and stop='0'   ";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "BType", connectstr, EditionName)) { return false; }
                #endregion
                #region  员工
                // The root employee 00000 is included and flagged with IsEmployee '0'; every other
                // employee gets '1'.
                LeftTableSql = " Select BranchId as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,updatetag XiWaMaxNumber, 0 RowIndex From Employee where deleted='0' and stop='0'    ";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "Employee", connectstr, EditionName)) { return false; }
                #endregion                
                #region  仓库                
                // The stocks 00000 and 99999 are excluded; stopped stocks are not filtered out
                // here.
                LeftTableSql = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,0 RowIndex,BRANCHTYPE From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "Stock", connectstr, EditionName)) { return false; }
                #endregion
                #region  部门
                LeftTableSql = " Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,0 ROWINDEX From Department where deleted='0' and TypeID!='00000' ";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "Department", connectstr, EditionName)) { return false; }
                #endregion
                #region 库存
                // One row is produced per stock detail line joined to its header by OrderID. Goods
                // number and the date columns are sent empty, and IsPrivateAdd is '0'.
                LeftTableSql = " Select A.KTypeID as KTypeID_,A.PTypeID as PTypeID_,B.Qty,Price,B.Total ,B.ColorID,B.SizeID,\r\n                       '' as GoodsNumber,'' as ProduceDate,\r\n                        '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,'0' as IsPrivateAdd\r\n                       From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "GoodsStocks", connectstr, EditionName)) { return false; } 
                #endregion
                #region 计价单位
                
                // This target is filled from the result of the stored procedure rather than from a
                // plain SELECT.
                LeftTableSql = "EXEC PR_Belrator_UpdateUnitsPrice @SysType=1,@XiWaMaxNum=0";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "PTypeUnit", connectstr, EditionName)) { return false; }
                #endregion         
                #region 分店               
                // The retail price comes from BtypeDistribute Type 0 and the send price from Type
                // 4. ZDSJ becomes '88881' and LSSJ1 becomes RetailPrice. A null value becomes '',
                // and spaces are removed, so 'LSSJ1' gives 'RetailPrice' and a branch without a
                // row gives ''.
                LeftTableSql = "Select BranchType as BranchType,Branch.BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address, \r\n                                        '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag XiWaMaxNumber,\r\n                                         REPLACE(ISNULL(CASE WHEN retailorice.PriceTypeID ='ZDSJ' THEN '88881' \r\n\t\t                                    WHEN retailorice.PriceTypeID ='LSSJ1' THEN 'RetailPrice'  ELSE retailorice.PriceTypeID  END,''),' ','') RetailPriceType,\r\n                                         REPLACE(ISNULL(retailorice.DiscountTypeId,''),' ','') RetailDiscountType,\r\n                                         REPLACE(ISNULL(CASE WHEN SendPrice.PriceTypeID ='ZDSJ' THEN '88881' \r\n\t\t                                    WHEN SendPrice.PriceTypeID ='LSSJ1' THEN 'RetailPrice'  ELSE SendPrice.PriceTypeID  END,''),' ','') SendPriceType,\r\n                                         REPLACE(ISNULL(SendPrice.DiscountTypeId,''),' ','') SendDiscountType\r\n                                    From Branch \r\n                                           LEFT JOIN BtypeDistribute retailorice ON Branch.BranchID=retailorice.BranchId AND retailorice.Type=0\r\n                                           LEFT JOIN BtypeDistribute SendPrice ON Branch.BranchID=SendPrice.BranchId AND SendPrice.Type=4\r\n                                    where Branch.BranchID!='00000' and Deleted='0';";
                if (!SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "SType", connectstr, EditionName)) { return false; }              
                #endregion                
                #region 会员卡类型

               // Only card types with IsStop '1' that are referenced in VipCardbound are copied.
               // The discount, price and points columns are sent empty.
               LeftTableSql = "SELECT OrderID AS VipTypeID,Name AS VipCardName,  '' AS DisType, '' DisName,''AS PriceType,''AS PriceName,'' as VipCardJF,Comment  From VipCardTypes where IsStop='1'  AND OrderID IN (SELECT  CardTypeId FROM VipCardbound) ";
                isSuccess = SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "Belrator_VipCardType", connectstr, EditionName);
                if (!isSuccess) { return false; }
                #endregion   
                #region   会员卡
                // Dates are converted with SQL Server style 120, yyyy-mm-dd hh:mi:ss. Only cards
                // that are not deleted and have a matching card type are copied, and xiwamaxnumber
                // is fixed at 0.
                LeftTableSql = "SELECT VS.CardID AS VipCardID,VS.CardNo AS VipCardNO,VS.HolderName AS VipPerson,VS.HolderPY AS NamePy,  vs.BtypeID AS BTypeID,VS.CardTypeID AS VipTypeID,ISNULL(vs.Sex,'') AS SexType,  Convert(Varchar(100),VS.Birthday,120)AS VipBirthday,VS.HolderTel AS VipTel,VS.HolderAdd AS VipAddress,  '' AS PostCode,VS.HolderID AS VipIDCard,'' AS Distribute,  Convert(Varchar(100),VS.makedate,120)AS CreateDate,Convert(Varchar(100),VS.validdate,120)AS EndDate, ''as VipCardName,'' as VipCardName,  VS.Comment,0 xiwamaxnumber FROM VipCardTypes VT,VipCards VS  WHERE VT.OrderID=VS.CardTypeID and VS.Deleted='0';"; 
                isSuccess = SQLiteFill.SQLiteDataFill(dbhelper, LeftTableSql, "Belrator_VipCardInfo", connectstr, EditionName);
                if (!isSuccess) { return false; }
                #endregion   
            }
            // Also reached directly when typeid is not "2", after the SQL Server batches have
            // succeeded.
            return true;
        }

    }
}
