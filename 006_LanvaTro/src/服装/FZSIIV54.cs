/*
 * Moves data from a clothing-system SQL Server database into Belrator_* staging tables, then
 * copies selected source and staging rows into a SQLite store through SQLiteFill.
 * Belrator_PriceType_FZSIIV54 rebuilds price types, copies right rows and adds new customers,
 * employees and products. Belrator_BasicInfoData_FZSIIV54 rebuilds units, product units and
 * prices, and its price step joins the Belrator_PriceType rows the first method builds.
 * SQLServerReadToSQLite_FZSIIV54 reads Belrator_PTypeUnits and Belrator_PTypePrice, so it depends
 * on both earlier steps having run. Each method stops at the first failed step and does no
 * rollback itself, so steps that already ran stay in place.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Maticsoft.DBUtility;

namespace LanvaTro.服装
{
    /// <summary>
    /// 服装V5.4导入数据库的数据
    /// </summary>
    public class FZSIIV54
    {
        /// <summary>
        /// 批发系统价格方案处理
        /// </summary>
        /// <returns>失败或成功</returns>
        public static bool Belrator_PriceType_FZSIIV54()
        {
            // Stays false so that every early return reports failure; only the final line returns
            // true.
            bool Result = false;
            StringBuilder sbSQL = new StringBuilder();
            sbSQL.Append(" Delete From Belrator_PriceType;");
            sbSQL.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment)");
            // Maps source IDs into target IDs: 'ZDSJ' becomes '88881', 'LSSJ1' becomes
            // 'RetailPrice' with Type 'DefaultSalePrice', and every other ID is kept with an empty
            // Type. For example, a source row 'LSSJ1' gives PriceType 'RetailPrice' and Type
            // 'DefaultSalePrice'.
            sbSQL.Append(" Select CASE WHEN PriceTypeID ='ZDSJ' THEN '88881' WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice' ELSE PriceTypeID  END , CASE WHEN PriceTypeID ='LSSJ1' THEN 'DefaultSalePrice' ELSE ''  END,'Sale' as SaleOrBuy, ");
            sbSQL.Append("  PriceName as FullName,DisplayName as Comment ");
            // Rows of type 'M' or 'k' and the 'CKCB' row are not copied. The delete and the insert
            // go in one batch, so the table is fully replaced on each run.
            sbSQL.Append(" From PriceType where type!='M' and type!='k' AND PriceTypeID != 'CKCB' ");
            if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
            {
                return Result;
            }

            // Clears the builder so the delete and insert above are not sent again with the next
            // statement.
            sbSQL.Length = 0;

            // Copies the mapped PriceType into PriceTypeID. The name update below and the price
            // join in Belrator_BasicInfoData_FZSIIV54 match on these columns.
            sbSQL.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
            if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
            {
                return Result;
            }
            #region
            sbSQL.Length = 0;
            // Replaces PriceName with DisplayName only where the target ID equals a source ID. The
            // 'RetailPrice' and '88881' rows keep PriceName unless the source also has those IDs.
            sbSQL.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
            if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
            {
                return Result;
            }
            #endregion

            //客户类型权限数据读取
            #region
            DataTable dtp = GetPtype();
            // GetPtype is called before the product insert further down, so it returns the same
            // not-yet-imported products that that insert will add.
            if (dtp.Rows.Count > 0)
            {
                for (int i = 0; i < dtp.Rows.Count; i++)
                {
                    // The length check means the Substring below always leaves at least one
                    // character. The last five characters are dropped to get the parent ID, so
                    // '0000100002' gives '00001'.
                    if (dtp.Rows[i]["TypeID_"].ToString().Length > 5)
                    {
                        // Reads the Belrator_PRight rows whose RightID equals that parent ID.
                        DataTable dtp_zt = GetPtypeZT(dtp.Rows[i]["TypeID_"].ToString().Substring(0, dtp.Rows[i]["TypeID_"].ToString().Length - 5));
                        if (dtp_zt.Rows.Count > 0)
                        {
                            for (int j = 0; j < dtp_zt.Rows.Count; j++)
                            {
                                // Only rows in state "2" are written. Each one is inserted again
                                // with the same Etypeid and RightID and state '2'.
                                if (dtp_zt.Rows[j]["RState"].ToString() == "2")
                                {
                                    sbSQL.Length = 0;
                                    //但客户是存在的，并且权限也有值
                                    sbSQL.Append(" insert into Belrator_PRight(Etypeid,RightID,RState) ");
                                    // Single quotes are doubled so that values containing a quote
                                    // stay inside the SQL string literal.
                                    sbSQL.Append(" VALUES('" + dtp_zt.Rows[j]["Etypeid"].ToString().Replace("'", "''") + "','" + dtp_zt.Rows[j]["RightID"].ToString().Replace("'", "''") + "','2');");
                                    if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
                                    {
                                        return Result;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            //客户供应商权限数据读取
            #region
            DataTable dtB = GetBtype();
            // Same pass as for products, but over partners not yet in Belrator_Customer. It must
            // run before the customer insert below, or GetBtype would return no rows.
            if (dtB.Rows.Count > 0)
            {
                for (int i = 0; i < dtB.Rows.Count; i++)
                {
                    if (dtB.Rows[i]["TypeID_"].ToString().Length > 5)
                    {
                        // The parent ID is found the same way as for products: the last five
                        // characters are dropped, and it is matched against
                        // Belrator_BRight.RightID.
                        DataTable dtp_zt = GetBtypeZT(dtB.Rows[i]["TypeID_"].ToString().Substring(0, dtB.Rows[i]["TypeID_"].ToString().Length - 5));
                        if (dtp_zt.Rows.Count > 0)
                        {
                            for (int j = 0; j < dtp_zt.Rows.Count; j++)
                            {
                                if (dtp_zt.Rows[j]["RState"].ToString() == "2")
                                {
                                    sbSQL.Length = 0;
                                    //但客户是存在的，并且权限也有值
                                    sbSQL.Append(" insert into Belrator_BRight(Etypeid,RightID,RState) ");
                                    // The new Belrator_BRight row repeats the fetched Etypeid and
                                    // RightID with state '2'.
                                    sbSQL.Append(" VALUES('" + dtp_zt.Rows[j]["Etypeid"].ToString().Replace("'", "''") + "','" + dtp_zt.Rows[j]["RightID"].ToString().Replace("'", "''") + "','2');");
                                    if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
                                    {
                                        return Result;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            //客户供应商和职员的数据导入
            #region
            sbSQL.Length = 0;
            sbSQL.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
            // Partners already in Belrator_Customer are skipped, so repeated runs add only new
            // TypeIDs. The root '00000' and deleted rows are excluded.
            sbSQL.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted!='1' ; ");
            sbSQL.Append("  Insert Into Belrator_Employee(TypeID_,ParID,leveal,sonnum,Soncount,UserCode,FullName,NamePy) ");
            // Unlike customers, employees include the root '00000', but otherwise only leaf rows
            // (sonnum '0'). Both inserts go in one batch and share one failure check.
            sbSQL.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From Employee a  where not exists(select b.TypeID_ from Belrator_Employee b where b.TypeID_=a.typeid) and a.deleted!='1'  and( a.sonnum='0' or a.typeid='00000');  ");
            if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
            {
                return Result;
            }
            #endregion

            //商品类别的数据转换
            #region
            sbSQL.Length = 0;
            sbSQL.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
            // BarCode is trimmed on both sides. UseLifeDay and PerMitNo get the constants '0' and
            // ''. Stopped, deleted and root products are skipped, as are products already in
            // Belrator_PType.
            sbSQL.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted!='1'   ");
            // Only a negative result of this insert counts as failure.
            if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
            {
                return Result;
            }
            #endregion
            return true;
        }
        #region 获取数据库数据
        /// <summary>
        /// 客户权限的数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetBtypeZT(string ptypeid)
        {

            DataTable dt = new DataTable();

            // A null ID is treated as an empty string. Only the first result table of the query is
            // returned.
            dt = DbHelperSQL.Query(" select Etypeid,RightID,RState from Belrator_BRight where RightID='" + (ptypeid ?? "").Replace("'", "''") + "'   ").Tables[0];
            return dt;
        }
        /// <summary>
        /// 获取客户供应商的数据内容
        /// </summary>
        /// <returns></returns>
        public static DataTable GetBtype()
        {

            DataTable dt = new DataTable();

            // Uses the same filter as the customer insert and aliases TypeID to TypeID_, the
            // column name the caller reads.
            dt = DbHelperSQL.Query("  Select a.TypeID TypeID_,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted!='1' ;   ").Tables[0];
            return dt;
        }
        /// <summary>
        /// 客户类型的权限数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetPtypeZT(string ptypeid)
        {

            DataTable dt = new DataTable();

            dt = DbHelperSQL.Query(" select Etypeid,RightID,RState from Belrator_PRight where RightID='" + (ptypeid ?? "").Replace("'", "''") + "'   ").Tables[0];
            return dt;
        }
        /// <summary>
        /// 获取商品类型表内容
        /// </summary>
        /// <returns></returns>
        public static DataTable GetPtype()
        {

            DataTable dt = new DataTable();

            // Uses the same filter as the product insert. The caller reads only TypeID_ from the
            // result.
            dt = DbHelperSQL.Query("  Select TypeID TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted!='1'     ").Tables[0];
            return dt;
        }
        #endregion
        /// <summary>
        /// 服装系统导入数据
        /// </summary>
        /// <param name="PriceSaleType"></param>
        /// <returns></returns>
        public static bool Belrator_BasicInfoData_FZSIIV54(int PriceSaleType)
        {
            // Unit, product-unit and price data are built in this order, because each later step
            // joins the table the earlier one fills.
            bool Result = false;
            StringBuilder sbSQL = new StringBuilder();
            sbSQL.Append(" Delete From Belrator_Units;");
            sbSQL.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName)");
            // After the delete, the Not In subquery sees an empty table, so every distinct trimmed
            // non-null Unit1 name gets one new NewID() key. Group By removes duplicate names.
            sbSQL.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName From PType");
            sbSQL.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
            sbSQL.Append(" (Select Distinct FullName From Belrator_Units)");
            sbSQL.Append(" Group By LTrim(RTrim(Unit1));");
            if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
            {
                return Result;
            }


            sbSQL.Length = 0;
            sbSQL.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName)");
            // Only Unit2 names not already added from Unit1 are inserted, so a name used in both
            // columns ends up with one UnitID_.
            sbSQL.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName From PType");
            sbSQL.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
            sbSQL.Append(" (Select Distinct FullName From Belrator_Units)");
            sbSQL.Append(" Group By LTrim(RTrim(Unit2));");
            if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
            {
                return Result;
            }

            sbSQL.Length = 0;
            sbSQL.Append(" Delete From Belrator_PTypeUnits;");
            //单位一
            sbSQL.Append(" InSert Into Belrator_PTypeUnits(PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault)");
            // Each product gets unit 1 at rate 1, marked default. The product is matched to its
            // unit by trimmed name.
            sbSQL.Append(" Select A.TypeID as PTypeID_,B.UnitID_,1 as UnitNum,B.FullName as UnitName,");
            sbSQL.Append(" '1' as UnitRate,'0' as RateType,'1' as IsDefault");
            sbSQL.Append(" From PType A,Belrator_Units B where B.FullName=LTrim(RTrim(A.Unit1));");
            //单位二
            sbSQL.Append(" InSert Into Belrator_PTypeUnits(PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault)");
            sbSQL.Append(" Select A.TypeID as PTypeID_,B.UnitID_,2 as UnitNum,B.FullName as UnitName,");
            // Unit 2 is added only when UnitRate1 > 1, and it uses that rate and is not the
            // default.
            sbSQL.Append(" A.UnitRate1 as UnitRate,'0' as RateType,'0' as IsDefault");
            sbSQL.Append(" From PType A,Belrator_Units B where B.FullName=LTrim(RTrim(A.Unit2)) and UnitRate1>1;");
         
            
            if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
            {
                return Result;
            }



            sbSQL.Length = 0;
            sbSQL.Append(" Delete From Belrator_PTypePrice;");
            //修改价格方案名称
            sbSQL.Append("  update Belrator_PriceType set PriceTypeid='LSSJ1',PriceType='LSSJ1' where PriceTypeid='RetailPrice';");
            sbSQL.Append(" Insert into Belrator_PTypePrice(PTypeID_,UnitID_,PriceType,Price )");
            // Unit-1 prices are copied unchanged.
            sbSQL.Append("Select p.TypeID,wpu.UnitID_,CASE WHEN wpt.PriceType='LSSJ1' THEN 'RetailPrice' ELSE wpt.PriceType END,pp.Price");
            sbSQL.Append(" From ptype p,PtypePrice pp,Belrator_PTypeUnits wpu,Belrator_PriceType wpt");
            sbSQL.Append(" Where p.TypeID=pp.Ptypeid and p.TypeID=wpu.PTypeID_ and pp.PriceTypeid=wpt.PriceType ");
            sbSQL.Append(" and wpu.UnitName=p.Unit1; ");
            //单位二
            sbSQL.Append(" Insert into Belrator_PTypePrice(PTypeID_,UnitID_,PriceType,Price )");
            // Unit-2 price is the base price times UnitRate1. For example, a price of 10 with
            // UnitRate1 12 is stored as 120.
            sbSQL.Append(" Select p.TypeID,wpu.UnitID_,CASE WHEN wpt.PriceType='LSSJ1' THEN 'RetailPrice' ELSE wpt.PriceType END,pp.Price*p.UnitRate1");
            sbSQL.Append(" From ptype p,PtypePrice pp,Belrator_PTypeUnits wpu,Belrator_PriceType wpt");
            sbSQL.Append(" Where p.TypeID=pp.Ptypeid and p.TypeID=wpu.PTypeID_ and pp.PriceTypeid=wpt.PriceType ");
            sbSQL.Append(" and wpu.UnitName=p.Unit2 and p.unit2<>'';");
            // Restores the 'RetailPrice' ID in the same batch, so the rename does not outlast this
            // batch.
            sbSQL.Append("  update Belrator_PriceType set PriceTypeid='RetailPrice',PriceType='RetailPrice' where PriceTypeid='LSSJ1';");

            // The delete, both renames and both inserts are sent as one batch with one failure
            // check.
            if (DbHelperSQL.ExecuteSql(sbSQL.ToString()) < 0)
            {
                return Result;
            }

            return true;
        }
        /// <summary>
        /// 数据导入功能
        /// 确保标识符的唯一性
        /// </summary>
        /// <returns>是否成功</returns>
        public static bool SQLServerReadToSQLite_FZSIIV54(bool[] BasicInfoType, string connectstr)
        {
            // Each SQLiteDataFill call gets a source query, a target table name and the connection
            // string. The method returns false at the first fill that fails.
            bool Result = false;


            #region 从SQLSERVER导入 基本商品信息 必要
            //往来单位类别

            Result = SQLiteFill.SQLiteDataFill(" Select BranchID as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment From AType  Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888') and deleted!='1' and BranchID='0000100001';", "AType", connectstr);
            if (!Result)
            {
                return false;
            }

            // The left join keeps products that are missing from Belrator_PType; for them Imagestr
            // is null. The three Preprice columns and MinSalePrice are filled with '0'.
            Result = SQLiteFill.SQLiteDataFill("             Select p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard, p.Type,p.Area,p.NamePy,p.Unit1,'0' as UseLifeDay,'' as PerMitNo,p.ColorIdList,p.SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3, p.RetailPrice,p.recprice AS BuyPrice,'0' AS MinSalePrice,p.Comment,wp.obligate2 AS Imagestr From PType p LEFT join dbo.Belrator_PType wp ON p.TypeID =wp.TypeID_ where p.TypeID<>'00000' and p.stop='0' and p.deleted!='1' ", "PType", connectstr);
            if (!Result)
            {
                return false;
            }



            Result = SQLiteFill.SQLiteDataFill(" Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment From SIZE", "SIZE", connectstr);
            if (!Result)
            {
                return false;
            }
            Result = SQLiteFill.SQLiteDataFill(" Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment From Color", "Color", connectstr);
            if (!Result)
            {
                return false;
            }
            // Joins Belrator_PTypeUnits, so a product with two units gives one barcode row per
            // unit. Products without a unit row are dropped.
            Result = SQLiteFill.SQLiteDataFill(" select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID and a.Stop='0' and a.deleted!='1' and a.TypeID=b.PtypeID ", "PTypeBarCode", connectstr);
            if (!Result)
            {
                return false;
            }

            // Reads the prices built by Belrator_BasicInfoData_FZSIIV54, so it must run after that
            // method.
            Result = SQLiteFill.SQLiteDataFill(" Select PTypeID_,UnitID_,PriceType,Price,Comment From Belrator_PTypePrice;", "PTypePrice", connectstr);
            if (!Result)
            {
                return false;
            }
            #endregion
            #region 往来单位
            // STypeID_ is fixed to '00001'. A partner's price type 'LSSJ1' is renamed to
            // 'RetailPrice' to match the price rows. A partner with several BtypeDistribute rows
            // gives several rows.
            Result = SQLiteFill.SQLiteDataFill(" Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and deleted!='1'  ", "BType", connectstr);
            if (!Result)
            {
                return false;
            }

            // The root employee '00000' is included, with IsEmployee '0'; every other employee
            // gets '1'.
            Result = SQLiteFill.SQLiteDataFill(" Select '00001' as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment From Employee where deleted!='1'   ", "Employee", connectstr);
            if (!Result)
            {
                return false;
            }

            Result = SQLiteFill.SQLiteDataFill(" Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment From Stock where TypeID!='00000' and deleted!='1'", "Stock", connectstr);
            if (!Result)
            {
                return false;
            }

            Result = SQLiteFill.SQLiteDataFill(" Select '00001' as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment From Department where deleted!='1' and TypeID!='00000' ", "Department", connectstr);
            if (!Result)
            {
                return false;
            }
            #endregion
            #region 读取仓库商品库存数据
            // The inner join copies only stock details that have a matching header. The batch and
            // date columns are filled with empty strings.
            Result = SQLiteFill.SQLiteDataFill(" Select KTypeID as KTypeID_,PTypeID as PTypeID_,B.ColorID,B.SizeID, '' as GoodsNumber,'' as ProduceDate, '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,B.Qty,Price,B.Total  From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID", "GoodsStocks", connectstr);
            if (!Result)
            {
                return false;
            }
            #endregion
            #region 基本商品计量单位
            Result = SQLiteFill.SQLiteDataFill(" Select PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment From Belrator_PTypeUnits", "PTypeUnit", connectstr);
            if (!Result)
            {
                return false;
            }
            #endregion
            #region 组织结构
            // Branches are written to the SQLite table "SType". The root '00000' and deleted
            // branches are left out.
            Result = SQLiteFill.SQLiteDataFill("Select BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,  '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment From Branch where BranchID!='00000' and deleted!='1';", "SType", connectstr);
            if (!Result)
            {
                return false;
            }
            #endregion


            // Result is always true here, because every failed fill returns earlier.
            return Result;
        }

        /// <summary>
        /// 获取用户对应的品牌仓库
        /// </summary>
        /// <param name="loginID">登录用户ID</param>
        /// <returns>品牌仓库编码，例如"HeadquartersTag"等</returns>
        public static string GetUserGrapBranchType(string loginID)
        {
            try
            {
                // BranchType 4, 7 and 3 map to their tags. Any other value, and a null from the
                // left join when the employee has no branch, gives 'HeadquartersTag'.
                return DbHelperSQL.GetFirstCell(@"SELECT CASE WHEN br.BranchType = 4 THEN 'JoinShopTag'--加盟
	                                        WHEN br.BranchType = 7 THEN 'SelfShopTag'--自营
	                                        WHEN br.BranchType = 3 THEN 'ShoppeTag'--专柜
                                            ELSE 'HeadquartersTag' END UserType --总部
                                        FROM
                                            Belrator_User wu
                                            INNER JOIN Employee e ON e.TypeId = wu.TypeID_
                                            LEFT JOIN Branch br ON e.BranchId = br.BranchID
                                        Where  wu.LoginID='" + (loginID ?? "").Replace("'", "''") + "'").ToString();
            }
            catch (Exception)
            {
                // Any exception, from the query or from the ToString call on its result, makes the
                // method return "NotType" instead of a branch tag.
                return "NotType";
            }
        }
    }
}
