/*
 * Fills staging tables in a SQL Server database and, for one mode, copies base data into a SQLite
 * store, then serves three reports built as dynamic SQL. The fill method runs fixed steps in order
 * and stops at the first step whose ExecuteSql result is negative or whose SQLiteDataFill call
 * returns false. The report methods first call GetUserPower, then splice in permission fragments
 * from GetLimitSqlStr and StrConverToWhereLikes before running the query. Caller-supplied values
 * that these methods quote themselves go through EscapeSqlLiteral first. The detail report reads
 * the permission flags PNum, BNum, KNum, ANum, SNum and ENum that GetUserPower sets by reference.
 */
using System.Text;
using System.Data;
using System;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// Returns true only if every checked step succeeds. The SQLite copy runs only when typeid
        /// is "2", and connectstr and EditionName are only passed on to SQLiteDataFill. Any other
        /// typeid stops after the SQL Server staging steps. The statements depend on their order:
        /// each later step reads rows that an earlier step wrote.
        /// </summary>
        public override bool Belrator_PriceType_BasicInfoData_FillSqlite(string DbName, string connectstr, string typeid, string EditionName)
        {
            // Result stays false, so every early return reports failure; the success path returns
            // a literal true instead.
            bool Result = false;

            StringBuilder Stb = new StringBuilder();

            //导入价格组基础数据
            Stb.Append(" Delete From Belrator_PriceType;");
            // Belrator_PriceType is emptied and rebuilt in one batch, so it is fully replaced on
            // each run and not merged.
            Stb.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment,isDiscount)");
            // Maps source IDs while copying. 'ZDSJ' becomes '88881'. 'LSSJ1' becomes 'RetailPrice'
            // with Type 'DefaultSalePrice'. Other IDs pass through with an empty Type. IDs
            // starting with 'YSZK' get an empty SaleOrBuy, and all others get 'Sale'. A source
            // type of 'D' sets isDiscount to '1'. The rows come from Belrator_PriceTypeEnabled
            // plus the three fixed IDs.
            Stb.Append(@" SELECT CASE WHEN PriceTypeID = 'ZDSJ' THEN '88881'  WHEN PriceTypeID = 'LSSJ1' THEN 'RetailPrice'  ELSE PriceTypeID END, 
                                                                CASE WHEN PriceTypeID = 'LSSJ1' THEN 'DefaultSalePrice' ELSE '' END,
                                                                CASE WHEN PriceTypeID LIKE 'YSZK%' THEN '' ELSE 'Sale'  END AS SaleOrBuy, 
                                                                PriceName AS FullName, DisplayName AS Comment,CASE WHEN type = 'D' THEN '1' ELSE '0' END
                                                         FROM  PriceType
                                                         WHERE PriceTypeID IN ( 
                                                                SELECT PriceType  FROM Belrator_PriceTypeEnabled 
                                                                UNION ALL SELECT 'VipPrice'
                                                                UNION ALL SELECT 'LSSJ1' 
                                                                UNION ALL SELECT 'ZDSJ' ) ");
            // A negative ExecuteSql result is the only failure signal checked; the method returns
            // false before touching any other table.
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Stb.ToString()) < 0) { return Result; }

            // Setting Length to 0 clears the builder so the previous batch is not sent again.
            Stb.Length = 0;
            // PriceTypeID is copied from the already mapped PriceType. From here on the key holds
            // '88881' or 'RetailPrice' rather than the source ID.
            Stb.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
            Stb.Append(" Update Belrator_PriceType Set PriceName=PriceType where PriceType='RetailPrice';");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Stb.ToString()) < 0) { return Result; }

            Stb.Length = 0;
            // This runs after the key copy, so it only updates rows whose mapped ID still equals a
            // source PriceTypeID. Rows mapped to '88881' or 'RetailPrice' find no source row with
            // that ID and keep the PriceName copied in the insert.
            Stb.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Stb.ToString()) < 0) { return Result; }

            //中间表：业务伙伴结构表
            Stb.Length = 0;
            Stb.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
            // Incremental copy: partners already present by TypeID_ are skipped, as are the
            // '00000' row and deleted rows. Repeated runs therefore add only new partners and do
            // not refresh existing ones.
            Stb.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted='0' ; ");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Stb.ToString()) < 0) { return Result; }

            //中间表：商品基础表
            Stb.Length = 0;
            Stb.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
            // Same incremental pattern for products, also excluding stopped ones. BarCode is
            // trimmed on both sides, and UseLifeDay and PerMitNo get fixed defaults.
            Stb.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted='0'   ");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Stb.ToString()) < 0) { return Result; }


            //价格组权限
            Stb = new StringBuilder();
            // The permission rows for LoginId '00000' are deleted and re-inserted from the rebuilt
            // Belrator_PriceType, so that login ends up with every price type just staged.
            Stb.Append(" delete from Belrator_UserPriceLimit WHERE LoginId='00000';  ");
            Stb.Append("  INSERT INTO Belrator_UserPriceLimit(LoginId,PriceType,FullName )  ");
            Stb.Append("    select '00000', PriceType,FullName from Belrator_PriceType  order by PriceTypeID     ");
            // Its return value is not checked, so the method continues whatever this batch
            // returns.
            SQLDBManger.getDbHelper(DbName).ExecuteSql(Stb.ToString());

            //中间表:导入单位信息
            Stb = new StringBuilder();
            Stb.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            // Each distinct trimmed Unit1 name not yet in Belrator_Units becomes one row. The ID
            // is the first 5 characters of a NEWID value, and xiwamaxtime is the local time,
            // formatted as text when the SQL is built.
            Stb.Append(@" Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            Stb.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
            Stb.Append(" (Select Distinct FullName From Belrator_Units)");
            Stb.Append(" Group By LTrim(RTrim(Unit1));");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Stb.ToString()) < 0) { return Result; }

            Stb.Length = 0;
            // Runs after the Unit1 pass, so a Unit2 name that matches a unit already inserted from
            // Unit1 is excluded by the NOT IN check and not added twice.
            Stb.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName,xiwamaxtime)");
            Stb.Append(@" Select SUBSTRING(CAST(NEWID() AS VARCHAR(50)),1,5) AS UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' From PType");
            Stb.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
            Stb.Append(" (Select Distinct FullName From Belrator_Units)");
            Stb.Append(" Group By LTrim(RTrim(Unit2));");
            if (SQLDBManger.getDbHelper(DbName).ExecuteSql(Stb.ToString()) < 0) { return Result; }          

            //导入分公司资料
            if (typeid == "2")
            {
                //中间表:
                string str = "";

                //导入业务伙伴
                #region 业务伙伴视图
                str = @" Select '' as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,'0' Type From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888') and Deleted='0'  AND BranchID='0000100001' ;";
                #endregion 

                // This assignment replaces the query string set just above. ParID '00001' or
                // '00002' is rewritten to '00000'. Type is '2' for TypeID '0000100888', '1' for
                // '0000200888' and '0' otherwise. The LIKE patterns without '%' match those two
                // IDs exactly.
                str = @" Select BranchID as STypeID_,TypeID as TypeID_,case when  ParID='00001'  or ParID='00002' then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,CASE WHEN TypeID='0000100888' THEN '2'  WHEN TypeID='0000200888' THEN '1'   ELSE  '0' END as Type  From AType Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888'  or TypeID like '0000100888') and Deleted='0'";
                // SQLiteDataFill runs the query on the SQL Server helper and writes the rows under
                // the given table name. A false result ends the method, and the remaining tables
                // are not filled.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "AType", connectstr, EditionName)) { return false; }

                //导入费用类资料
                #region 费用类视图
                str = @" Select TypeID as ATypeID,BranchID as STypeID_,TypeID as TypeID_,case when  ParID='0000400003'   then '00000' else ParID end ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber  From AType  Where (ParID like '0000400003%') and Deleted='0'  ORDER BY TypeID;";
                #endregion 
                // Rows whose ParID is '0000400003' become top level with ParID '00000'. ATypeID
                // and TypeID_ both carry the same TypeID.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "FeiYong", connectstr, EditionName)) { return false; }

                //导入商品
                #region  商品视图
                str = @" Select p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard, 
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
                                    From  PType p LEFT join dbo.Belrator_PType wp 
                                    ON p.TypeID =wp.TypeID_  LEFT JOIN BarCodePlan ON  p.FormatID=BarCodePlan.PlanId where TypeID<>'00000' and stop='0' and deleted='0'";
                #endregion 
                // Image data comes from the staged Belrator_PType row through the left join, so a
                // product missing there gets a null Imagestr. UserDefined1 to UserDefined6 are
                // scalar subqueries, one per SysID. In SQL Server such a subquery raises an error
                // if it returns more than one row for a product.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "PType", connectstr, EditionName)) { return false; }

                //导入尺码
                #region 尺码视图
                str = " Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,'' XiWaMaxNumber,UpdateTag  tag  From SIZE";
                #endregion 
                // Sizes, size groups, size-group links and colours are copied with little change;
                // the size and colour queries expose UpdateTag as tag.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "SIZE", connectstr, EditionName)) { return false; }

                //导入尺码组
                #region 尺码组视图
                str = " select sizegroupid,name,remark, '' XiWaMaxNumber,UpdateTag  tag from sizegroup";
                #endregion 
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "sizegroup", connectstr, EditionName)) { return false; }

                //导入尺码组关系
                #region 尺码组关系视图
                str = " select sizegroupid,sizeid,rec  from SizeGroupRelation";
                #endregion 

                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "SizeGroupRelation", connectstr, EditionName)) { return false; }

                //导入颜色
                #region 颜色视图
                str = " Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,'' XiWaMaxNumber,UpdateTag  tag From Color";
                #endregion 
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "Color", connectstr, EditionName)) { return false; }

                //用于判断当前为系统码还是厂家码
                DataTable dtTemp = SQLDBManger.getDbHelper(DbName).Query("SELECT  TypeValues FROM  Belrator_Sysdata WHERE TypeName='BraCodeType'").Tables[0];

                //导入商品尺码表
                #region 商品尺码视图
                str = @" select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1' UNION ALL select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";               
                #endregion 

                //当为系统码的时候
                if (dtTemp != null && dtTemp.Rows.Count > 0 && dtTemp.Rows[0][0].ToString() == "系统码")
                {
                    // When the setting is '系统码', only PtypeBar rows are used, with SysRow taken
                    // from Pri.
                    str = @" select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment  from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND UnitNum='1'";
                }
                //当为厂家码
                else if (dtTemp != null && dtTemp.Rows.Count > 0 && dtTemp.Rows[0][0].ToString() == "厂家码")
                {
                    // When the setting is '厂家码', only MultiBarList rows are used, with SysRow as
                    // Pri+1. Any other value, or no setting row, keeps the UNION ALL of both
                    // sources built above.
                    str = @" select b.PtypeID as PTypeID_,b.BarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri+1 AS SysRow,'' as Comment  from PType A,MultiBarList B,Color c,Size d,Belrator_PTypeUnits e  where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID  and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID  AND UnitNum='1' ";
                }

                // Both barcode queries join Belrator_PTypeUnits with UnitNum '1', so a product
                // with no such staged unit row produces no barcode rows.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "PTypeBarCode", connectstr, EditionName)) { return false; }


                //导入往来单位
                #region 往来单位视图
                str = @" Select b.BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient  ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE  '3' END AS ZT ,0 ROWINDEX,Address,b.updatetag XiWaMaxNumber,'' ETypeID  ,  isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%'  OR TypeId LIKE '00006%' ) and deleted='0' and stop='0'   ";
                #endregion 
                // 'LSSJ1' is mapped to 'RetailPrice', the same mapping as the staged price types,
                // so values line up with Belrator_PriceType keys. ZT is '2' for codes starting
                // '00001', '1' for '00002' and '3' for the rest, which here means '00006'.
                // DiscountType falls back to '0'.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "BType", connectstr, EditionName)) { return false; }

                //导入业务员
                #region 业务员视图
                str = @" Select BranchId as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,
                Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment,updatetag XiWaMaxNumber, 0 RowIndex From Employee where deleted='0' and stop='0'";
                #endregion 
                // IsEmployee is '0' only for TypeID '00000' and '1' for every other row; deleted
                // and stopped employees are excluded.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "Employee", connectstr, EditionName)) { return false; }

                //导入栏目
                #region 栏目视图
                str = @" Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,
                FullName,NamePy,Comment,updatetag XiWaMaxNumber,0 RowIndex,BRANCHTYPE From Stock where TypeID!='00000' and TypeID!='99999' and Deleted='0'";
                #endregion 
                // Excludes TypeID '00000' and '99999' and keeps BRANCHTYPE in the copied columns.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "Stock", connectstr, EditionName)) { return false; }

                //导入部门
                #region 部门视图
                str = @" Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,updatetag XiWaMaxNumber,0 ROWINDEX From Department where deleted='0' and TypeID!='00000' ";
                #endregion 
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "Department", connectstr, EditionName)) { return false; }

                //导入库存资料
                #region 库存资料
                str = "Select KTypeID as KTypeID_,PTypeID as PTypeID_,Qty,Price,Total,'' as ColorID,'' as SizeID,'' as GoodsNumber,'' ProduceDate,'' as ValidDate,''as InOutFactoryDate, GoodsOrder,'0' as IsPrivateAdd From GoodsStocks ";
                #endregion 
                // Only quantity, price, total and order are taken from GoodsStocks; the colour,
                // size, batch and date columns are filled with empty strings.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "GoodsStocks", connectstr, EditionName)) { return false; }

                //执行存储过程,处理商品单位
                str = "EXEC PR_Belrator_UpdateUnitsPrice @SysType=1,@XiWaMaxNum=0";
                // SQLiteDataFill is given a stored procedure call instead of a SELECT, so whatever
                // result set the procedure returns is what fills PTypeUnit.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "PTypeUnit", connectstr, EditionName)) { return false; }

                //导入门店/仓库资料
                #region 门店/仓库资料
                str = @"Select BranchType as BranchType,Branch.BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address, 
                                        '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment,UpdateTag XiWaMaxNumber,
                                        ISNULL(CASE WHEN retailorice.PriceTypeID ='ZDSJ' THEN '88881' WHEN retailorice.PriceTypeID ='LSSJ1' 
                                        THEN 'RetailPrice'  ELSE retailorice.PriceTypeID  END,'') RetailPriceType,
                                        ISNULL(retailorice.DiscountTypeId,'') RetailDiscountType,
                                        ISNULL(CASE WHEN SendPrice.PriceTypeID ='ZDSJ' THEN '88881' WHEN SendPrice.PriceTypeID ='LSSJ1' 
                                        THEN 'RetailPrice'  ELSE SendPrice.PriceTypeID  END,'') SendPriceType,
                                        ISNULL(SendPrice.DiscountTypeId,'') SendDiscountType
                                    From Branch 
                                        LEFT JOIN BtypeDistribute retailorice ON Branch.BranchID=retailorice.BranchId AND retailorice.Type=0
	                                    LEFT JOIN BtypeDistribute SendPrice ON Branch.BranchID=SendPrice.BranchId AND SendPrice.Type=4
                                    where Branch.BranchID!='00000' and Deleted='0';";
                #endregion 
                // Each branch gets two optional distributions: Type 0 for the retail price and
                // Type 4 for the send price. Each is remapped like the staged price types ('ZDSJ'
                // to '88881', 'LSSJ1' to 'RetailPrice'), and a missing row becomes an empty
                // string.
                if (!SQLiteFill.SQLiteDataFill(SQLDBManger.getDbHelper(DbName), str, "SType", connectstr, EditionName)) { return false; }
            }

            // Reached either after the staging steps alone, when typeid is not "2", or after every
            // SQLite fill succeeded.
            return true;
        }

        //费用报表-费用统计
        public override DataTable GetATypeTotalReport(string DbName, string SortID, string STypeID_, string ATypeID_, string ANum, string UserID)
        {
            // Sets up the user's permissions before GetLimitSqlStr builds the access fragment
            // below.
            GetUserPower(DbName, UserID);


            string OrderBySql = "";
            // Only "3" (total descending) and "4" (total ascending) add an ORDER BY; any other
            // SortID leaves the row order to SQL Server.
            switch (SortID)
            {
                case "3":
                    OrderBySql = " ORDER BY Total DESC";
                    break;
                case "4":
                    OrderBySql = " ORDER BY Total ASC";
                    break;
            }

            // Sums ttl00 plus total for each leaf account (sonnum '0') under the two code
            // prefixes, with a missing sum shown as 0. The permission join and the branch filter
            // are spliced in as SQL text.
            string strSql = @"SELECT A.TypeID AS ATypeID_,A.ParID,A.Sonnum as Sonnum,A.FullName as ATypeName,
                                             CAST(ISNULL(sum(A.ttl00+a.total),0) AS decimal(18,8)) Total 
                                    FROM Atype A  
                                                " + GetLimitSqlStr(ANum, "ANum", "A.TypeID", UserID) + @"  
                                    WHERE a.sonnum='0' and (a.typeid like '0000100003%' or a.typeid like '0000100004%' ) 
                                                  " + StrConverToWhereLikes("A.BranchId", STypeID_) + @"
                                    GROUP BY A.TypeID,A.ParID,A.Sonnum,A.FullName " + OrderBySql;

            return SQLDBManger.getDbHelper(DbName).QueryTable(strSql);
        }
        //费用报表-费用统计--明细
        public override DataTable GetATypeTotalDetailList(string DbName, string BeginDate, string EndDate, string STypeID_, string ATypeID_, string UserID, ref DataTable dtTotal)
        {
            // Fills the permission fields by reference; ANum and SNum, read below, are those
            // fields.
            GetUserPower(DbName, UserID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);

            // Every caller value quoted below is escaped first; the raw UserID is still used for
            // the "00000" comparison.
            string SafeUserID = EscapeSqlLiteral(UserID);
            string SafeBeginDate = EscapeSqlLiteral(BeginDate);
            string SafeEndDate = EscapeSqlLiteral(EndDate);
            string SafeATypeID = EscapeSqlLiteral(ATypeID_);

            StringBuilder sb = new StringBuilder();
            string DlyA = "";
            string JoinSql = "";
            // When ANum is "1", DlyA is read unfiltered. Otherwise it is left-joined to the user's
            // Belrator_ARight rows, and JoinSql keeps only rows whose right belongs to this user.
            // The if/else on ANum decides DlyA in every case.
            if (UserID == "00000")
            {
                DlyA = " DlyA    ";
            }
            if (ANum == "1")
            {
                DlyA = " DlyA    ";
            }
            else
            {
                DlyA = " DlyA   left join (SELECT Etypeid,RightID,RState FROM dbo.Belrator_ARight GROUP BY Etypeid,RightID,RState) wa on DlyA.atypeid=wa.RightID   ";
                JoinSql = "  and wa.Etypeid='" + SafeUserID + "'  ";
            }
            // Opening balance: the sum of all DlyA totals dated before BeginDate, in branches
            // returned by FN_GetPowerRangeBCList for the user. It is 0 when nothing matches.
            sb.Append(" SELECT ISNULL(SUM(total), 0) total  ");
            sb.Append(" FROM   " + DlyA);
            sb.Append(" WHERE   EXISTS ( SELECT 1 ");
            sb.Append("  FROM   FN_GetPowerRangeBCList('" + SafeUserID + "', '00001') ");
            sb.Append("  WHERE  BranchID = dlya.branchid ) ");
            sb.Append("  AND [date] < '" + SafeBeginDate + "' " + JoinSql);
            // Prefix match by length. For example, ATypeID_ '00001' compares the first 5
            // characters of atypeid, so '0000100003' is included and '0000200001' is not.
            sb.Append("  AND LEFT(atypeid,  LEN('" + SafeATypeID + "')) = '" + SafeATypeID + "' ");
            // dtTotal, received from the caller by reference, is handed to sql_table with this
            // query; the call's return value is not used here.
            SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), dtTotal);


            sb = new StringBuilder();
            string JoinSql1 = "";
            // A comma list becomes an IN list. For example, 'A,B' becomes in ('A','B'). The commas
            // are replaced after escaping, so any quotes already doubled stay doubled.
            if (!string.IsNullOrEmpty(STypeID_))
            {
                JoinSql1 = "  and a.BranchID in ('" + EscapeSqlLiteral(STypeID_).Replace(",", "','") + "') ";
            }
            else if (SNum != "1")
            {
                // With no branch given and SNum other than "1", only branches listed for the user
                // in Belrator_SRight are shown; with SNum "1" no branch filter is added.
                JoinSql1 = "  and  a.BranchID in (SELECT RightID FROM  Belrator_SRight WHERE Etypeid='" + SafeUserID + "')  ";
            }
            // Total is split into two non-negative columns. A total of 50 gives Increase 50 and
            // Reduce 0, and -20 gives Increase 0 and Reduce 20.
            sb.Append(" SELECT dn.BtypeId BtypeID,btype.FullName BfullName, dn.EtypeId EtypeID,Employee.FullName EfullName,   a.TypeID AtypeID, dn.Date,  a.[fullname] AfullName,  da.[vchcode],  da.[vchtype] BillTypeID,VchType.Name BillTypeName, ISNULL(da.[total], 0) AS Total, ");
            sb.Append("  CASE WHEN da.total > 0 THEN ISNULL(da.total, 0)  ELSE 0   END AS Increase, ");
            sb.Append("  CASE WHEN da.total < 0 THEN ABS(ISNULL(da.total, 0))  ELSE 0 END AS Reduce,  da.[date], ISNULL(dn.[number], '') AS number,  ");
            sb.Append("  ISNULL(dn.[summary], '') AS comment,  dn.redold,   da.redword   ");
            // The date range is applied to both DlyA and DlyNdx before they are joined on vchcode,
            // so a row needs both the detail and the index inside BeginDate..EndDate.
            sb.Append("  FROM    ( SELECT    *   FROM      atype    WHERE     [deleted] <> 1   ) a,   ( SELECT * FROM          " + DlyA);
            sb.Append("  WHERE      Date<= '" + SafeEndDate + "'   AND Date >= '" + SafeBeginDate + "'  " + JoinSql + ") da LEFT JOIN dbo.VchType ON da.VchType=VchType.VchType,");
            sb.Append(" ( SELECT * FROM      DlyNdx    WHERE     Date <= '" + SafeEndDate + "'   AND Date >= '" + SafeBeginDate + "' ) dn ");
            sb.Append(" LEFT JOIN dbo.Employee ON Employee.TypeID=dn.EtypeId  LEFT JOIN dbo.Btype ON btype.TypeId=dn.BtypeId  ");
            sb.Append(" WHERE   LEFT(da.[atypeId], LEN('" + SafeATypeID + "')) LIKE '" + SafeATypeID + "'   ");
            // Rows also match the non-deleted account by typeid and branch, which drops detail
            // lines whose account or branch pair is missing from atype.
            sb.Append(" AND da.[vchcode] = dn.[vchcode]    AND a.[typeid] = da.[atypeid]   AND a.BranchID = da.BranchId  " + JoinSql1);

            DataTable detailTotal = new DataTable();

            // The detail rows are loaded into a new table and returned.
            return SQLDBManger.getDbHelper(DbName).sql_table(sb.ToString(), detailTotal);
        }

        //应收款报表  --对往来单位
        public override DataTable GetBTypeAPTotalReport(string DbName,string STypeID_, string BTypeID_,int j,string CountNub,string UserId, string BNum,string isShowAPZero, string isShowARZero)
        {
            // Sets up permissions before the GetLimitSqlStr calls below. The passed j is replaced
            // at once: 0 for the root code '00000' and 5 otherwise.
            GetUserPower(DbName, UserId);
            j = BTypeID_ == "00000" ? 0 : 5;
            string SafeBTypeID = EscapeSqlLiteral(BTypeID_);
            // The branch filter is built from the raw STypeID_ by StrConverToWhereLikes.
            string StrSqlSTypeID_ = StrConverToWhereLikes("Br.BranchId", STypeID_);
            string ZeroFilter = string.Empty;
            // "0" in either flag hides rows whose payable or receivable total is 0. Both filters
            // together keep only rows where both are non-zero.
            if (isShowAPZero == "0")
            {
                ZeroFilter = " AND APTotal !=0";
            }
            if (isShowARZero == "0")
            {
                ZeroFilter += " AND ARTotal!=0";
            }
            // BranchBtype rows are grouped by the first LEN(BTypeID_)+j characters of their code.
            // '00001' groups by 10 characters, so totals roll up to each direct child, while
            // '00000' groups by 5. Net AR is ARTotal-Deposit and net AP is APTotal-prepayment.
            // Only the larger side shows the difference: AR 300 and AP 100 give ARTotal 200 and
            // APTotal 0. With no BB row, both comparisons are unknown, so both totals are 0.
            string strSql = @"SELECT * FROM (  
                                                    SELECT B.TypeID as BTypeID_,B.UserType,B.ParID,B.Sonnum as Sonnum, B.FullName as BTypeName, 
                                                            --CASE WHEN b.UserType!='1' THEN CAST(ISNULL(BB.ARTotal,'0')as decimal(18,8)) - CAST(ISNULL(BB.APTotal,'0')as decimal(18,8)) ELSE  0 END  ARTotal,
                                                            --CASE WHEN b.UserType='1'  THEN CAST(ISNULL(BB.APTotal,'0')as decimal(18,8)) - CAST(ISNULL(BB.ARTotal,'0')as decimal(18,8))  ELSE 0 END  APTotal 
                                                            CASE WHEN BB.ArTotal > BB.ApTotal THEN BB.ArTotal - BB.ApTotal ELSE 0 END AS ARTotal,
                                                            CASE WHEN BB.ArTotal < BB.ApTotal THEN BB.APTotal - BB.ARTotal ELSE 0 END AS APTotal
                                                    From   BType B    
                                                            LEFT JOIN (
                                                                    SELECT SUBSTRING(BTypeID,1,Len('" + SafeBTypeID + @"')+" + j + @")  AS BtypeID,
                                                                         Sum(ARTotal-Deposit) as ARTotal,Sum(APTotal-prepayment) as APTotal
                                                                    FROM BranchBtype Br 
                                                                                " + GetLimitSqlStr(SNum, "SNum", "Br.BranchId", UserId) + @"
                                                                    WHERE   1=1  " + StrSqlSTypeID_ + GetLimitSqlStr("Br.BtypeID", "BNum", UserId) + @"  GROUP BY SUBSTRING(BTypeID,1,Len('" + SafeBTypeID + @"')+" + j + @")
                                                            ) BB  ON B.TypeID=BB.BTypeID 
                                                    WHERE   B.typeid not like '00007%' and B.typeid not like '00006%' and 
                                                                B.Deleted='0' and (B.ParID='" + SafeBTypeID + @"'  Or (B.TypeID='" + SafeBTypeID + @"'  and B.sonnum='0')) 
                                                                " + GetLimitSqlStr("B.TypeId", "BNum", UserId) + @"
                                           ) m where 1=1 " + ZeroFilter + @"    ORDER BY BTypeID_  ";
            // Rows are the direct children of BTypeID_ plus BTypeID_ itself when it has no
            // children. Codes starting '00006' or '00007' are left out, and rows are sorted by
            // code.
            return SQLDBManger.getDbHelper(DbName).QueryTable(strSql);
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal. For example,
        /// a'b becomes a''b. Null passes through as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
