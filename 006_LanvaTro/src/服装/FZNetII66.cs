/*
 * Copies ERP master data (price types, partners, employees, products, stores, accounts, units and
 * prices) into Belrator_* tables, and then from those and the ERP tables into an SQLite store.
 * Belrator_PriceType_FZNetII66 rebuilds the price types and adds rows for ERP records not yet
 * copied; before those inserts it reads the pending records through GetPtype, GetBtype and
 * GetKtype so child records can inherit their parent's rights. Belrator_BasicInfoData_FZNetII66
 * then derives units and prices, and its price step joins on the Belrator_PriceType rows built
 * earlier. SQLServerReadToSQLite_FZNetII66 reads Belrator_PTypeUnits and Belrator_PTypePrice, so
 * it depends on both earlier steps. GetUserGrapBranchType separately classifies a login by its
 * employee's branch.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Maticsoft.DBUtility;//Please add references
using System.Text;
namespace LanvaTro.服装
{
	/// <summary>
	/// FZNetII66 的摘要说明。
    /// 服装石狮版数据
	/// </summary>
	public class FZNetII66
	{
        #region 服装网络版II66版本，将数据
        /// <summary>
        /// 网络版II66服装
        /// 功能：将HQERP中的往来单位、职员、其他货品类型、可选其他往来单位类型中的单位等数据
        ///       写入对应的工资管理系统表中
        /// </summary>
        /// <returns></returns>
        public static bool Belrator_PriceType_FZNetII66()
        {
            try
            {
                // num holds the result of each ExecuteSql call; bl stays false and is the
                // early-exit return value when a batch reports a negative count.
                int num = -1; bool bl = false;
                StringBuilder strSql = new StringBuilder();
                strSql.Append(" Delete From Belrator_PriceType;");
                strSql.Append(" Insert Into Belrator_PriceType(PriceType,Type,SaleOrBuy,FullName,Comment)");
                // ERP price IDs are renamed while copying: 'ZDSJ' becomes '88881', 'LSSJ1' becomes
                // 'RetailPrice' with Type 'DefaultSalePrice', and every other ID is kept as it is.
                strSql.Append(" Select CASE WHEN PriceTypeID ='ZDSJ' THEN '88881' WHEN PriceTypeID ='LSSJ1' THEN 'RetailPrice' ELSE PriceTypeID  END , CASE WHEN PriceTypeID ='LSSJ1' THEN 'DefaultSalePrice' ELSE ''  END,'Sale' as SaleOrBuy, "); 
                strSql.Append("  PriceName as FullName,DisplayName as Comment ");
                // Price types of type 'M' or 'K' and the 'CKCB' ID are left out of the copy.
                strSql.Append(" From PriceType where type!='M' and type!='K'  AND PriceTypeID != 'CKCB' ");

                num = DbHelperSQL.ExecuteSql(strSql.ToString());
                // Each batch is a separate call, so a failure here returns false but leaves the
                // batches that already ran in place.
                if (num < 0)
                {
                    return bl;
                }
                strSql.Length = 0;
                // PriceTypeID is set from the already renamed PriceType, so the join in the next
                // statement matches only IDs that were not renamed.
                strSql.Append(" Update Belrator_PriceType Set PriceTypeID=PriceType;");
                num = DbHelperSQL.ExecuteSql(strSql.ToString());
                if (num < 0)
                {
                    return bl;
                }
                strSql.Length = 0; 
                // Renamed rows such as 'RetailPrice' find no PriceType with that ID and keep
                // PriceName as FullName; other rows take DisplayName.
                strSql.Append("  update Belrator_PriceType set FullName =PriceType.DisplayName from PriceType  where PriceType.PriceTypeID=Belrator_PriceType.PriceTypeID;");
                num = DbHelperSQL.ExecuteSql(strSql.ToString());
                if (num < 0)
                {
                    return bl;
                }

                //将HQERP中的职员写入对应的工资管理系统
                Install wInstall = new Install();//调用Ralletec2010的Install类，里面包含将ERP的数据写入到达工资管理系统的一些方法。
                //将ERP的其他货品操作中的所有信息全部写入到达工资管理系统，若存在则将ERP中的数据同步到达工资管理系统中
                DataTable PtypeTable = GetPtype();
                if (PtypeTable.Rows.Count > 0)
                {
                    for (int i = 0; i < PtypeTable.Rows.Count; i++)
                    {
                        // Only IDs longer than five characters have a parent; dropping the last
                        // five gives its ID, so '0000100003' yields parent '00001'.
                        if (PtypeTable.Rows[i]["TypeID_"].ToString().Length > 5)
                        {
                            DataTable dtPtype = wInstall.GetPtypeZT(PtypeTable.Rows[i]["TypeID_"].ToString().Substring(0, PtypeTable.Rows[i]["TypeID_"].ToString().Length - 5));
                            if (dtPtype.Rows.Count > 0)
                            {
                                for (int z = 0; z < dtPtype.Rows.Count; z++)
                                {
                                    // A parent right with RState '2' is copied to the child only
                                    // when GetIfWltPtype finds no existing row for that employee
                                    // and child.
                                    if (dtPtype.Rows[z]["RState"].ToString() == "2" && wInstall.GetIfWltPtype(dtPtype.Rows[z]["Etypeid"].ToString(), PtypeTable.Rows[i]["TypeID_"].ToString()).Rows.Count <= 0)
                                    {
                                        strSql.Length = 0;
                                        strSql.Append(" insert into Belrator_PRight(Etypeid,RightID,RState) ");
                                        // Both IDs come from table values, so their single quotes
                                        // are doubled before being put into the literals.
                                        strSql.Append(" VALUES('" + dtPtype.Rows[z]["Etypeid"].ToString().Replace("'", "''") + "','" + PtypeTable.Rows[i]["TypeID_"].ToString().Replace("'", "''") + "','2');");
                                        num = DbHelperSQL.ExecuteSql(strSql.ToString());

                                        if (num < 0)
                                        {
                                            return bl;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }


                // Read before the Belrator_Customer insert so that only partners not yet copied
                // get inherited rights.
                DataTable BtypeTable = GetBtype();
                if (BtypeTable.Rows.Count > 0)
                {
                    for (int i = 0; i < BtypeTable.Rows.Count; i++)
                    {
                        if (BtypeTable.Rows[i]["TypeID_"].ToString().Length > 5)
                        {
                            // Partner rights follow the same rule as product rights: the parent ID
                            // is the child ID without its last five characters.
                            DataTable dtBtype = wInstall.GetBtypeZT(BtypeTable.Rows[i]["TypeID_"].ToString().Substring(0, BtypeTable.Rows[i]["TypeID_"].ToString().Length - 5));
                            if (dtBtype.Rows.Count > 0)
                            {
                                for (int z = 0; z < dtBtype.Rows.Count; z++)
                                {
                                    if (dtBtype.Rows[z]["RState"].ToString() == "2" && wInstall.GetIfWltBtype(dtBtype.Rows[z]["Etypeid"].ToString(), BtypeTable.Rows[i]["TypeID_"].ToString()).Rows.Count <= 0)
                                    {
                                        strSql.Length = 0;
                                        strSql.Append(" insert into Belrator_PRight(Etypeid,RightID,RState) ");
                                        strSql.Append(" VALUES('" + dtBtype.Rows[z]["Etypeid"].ToString().Replace("'", "''") + "','" + BtypeTable.Rows[i]["TypeID_"].ToString().Replace("'", "''") + "','2');");
                                        num = DbHelperSQL.ExecuteSql(strSql.ToString());
                                        if (num < 0)
                                        {
                                            return bl;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }


                // Read before Belrator_Stock is rebuilt below, so it lists only stores missing
                // from the old copy.
                DataTable StockTable = GetKtype();
                // Any error in these lookups or inserts throws and is turned into a false result
                // by the catch at the end.
                if (StockTable.Rows.Count > 0)
                {
                    for (int i = 0; i < StockTable.Rows.Count; i++)
                    {
                        if (StockTable.Rows[i]["TypeID_"].ToString().Length > 5)
                        {
                            DataTable dtKtype = wInstall.GetKtypeZT(StockTable.Rows[i]["TypeID_"].ToString().Substring(0, StockTable.Rows[i]["TypeID_"].ToString().Length - 5));
                            if (dtKtype.Rows.Count > 0)
                            {
                                for (int z = 0; z < dtKtype.Rows.Count; z++)
                                {
                                    if (dtKtype.Rows[z]["RState"].ToString() == "2" && wInstall.GetIfWltKtype(dtKtype.Rows[z]["Etypeid"].ToString(), StockTable.Rows[i]["TypeID_"].ToString()).Rows.Count <= 0)
                                    {
                                        strSql.Length = 0;
                                        // Store rights go to Belrator_KRight; product and partner
                                        // rights above both go to Belrator_PRight.
                                        strSql.Append(" insert into Belrator_KRight(Etypeid,RightID,RState) ");
                                        strSql.Append(" VALUES('" + dtKtype.Rows[z]["Etypeid"].ToString().Replace("'", "''") + "','" + StockTable.Rows[i]["TypeID_"].ToString().Replace("'", "''") + "','2');");
                                        num = DbHelperSQL.ExecuteSql(strSql.ToString());
                                        if (num < 0)
                                        {
                                            return bl;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }

                // The Belrator_Customer and Belrator_Employee inserts go in one batch, so one
                // ExecuteSql result covers both.
                strSql.Length = 0;
                strSql.Append("  Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy) ");
                // Only partners not yet in Belrator_Customer are added, and existing rows are
                // never updated. The root '00000' and deleted partners are skipped.
                strSql.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted!='1' ; ");
                strSql.Append("  Insert Into Belrator_Employee(TypeID_,ParID,leveal,sonnum,Soncount,UserCode,FullName,NamePy) ");
                // Only employees not yet in Belrator_Employee are added. Only leaf employees
                // (sonnum '0') and the root are
                // taken.
                strSql.Append(" Select a.TypeID,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From Employee a  where not exists(select b.TypeID_ from Belrator_Employee b where b.TypeID_=a.typeid) and a.deleted!='1'  and( a.sonnum='0' or a.typeid='00000');  ");
                num = DbHelperSQL.ExecuteSql(strSql.ToString());
                if (num < 0)
                {
                    return bl;
                }

                strSql.Length = 0;
                strSql.Append(" insert into Belrator_PType( TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Comment)  ");
                // Only new products that are not stopped, not deleted and not the root '00000' are
                // added, and barcodes are trimmed of spaces on both sides.
                strSql.Append(" Select TypeID,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted!='1'   ");

                num = DbHelperSQL.ExecuteSql(strSql.ToString());
                if (num < 0)
                {
                    return bl;
                }

                strSql.Length = 0;
                // Belrator_Stock is emptied and refilled with every store whose DELETED is '0',
                // including the root; STypeID_ and ROWINDEX are set to empty strings.
                strSql.Append(" Delete From Belrator_Stock;");
                strSql.Append(" insert into Belrator_Stock( STypeID_,TypeID_,ParID,leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,DELETED,ROWINDEX)  ");
                strSql.Append("   Select '' STypeID_, A.typeId TypeID_,ParID,Leveal,a.sonnum,Soncount,a.UserCode,a.FullName, a.Name,a.Comment,a.deleted, '' RowIndex From Stock A   WHERE a.DELETED='0'    ");
                num = DbHelperSQL.ExecuteSql(strSql.ToString());
                if (num < 0)
                {
                    return bl;
                }

                strSql.Length = 0;
                // Belrator_atype is rebuilt in the same way from Atype rows with deleted '0',
                // carrying their total and total00 values.
                strSql.Append(" Delete From Belrator_atype;");
                strSql.Append(" insert into Belrator_atype( STypeID_,TypeID_,ParID,leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment,total,total00,DELETED,ROWINDEX)  ");
                strSql.Append("    Select '' STypeID_,typeId,ParID,leveal,Sonnum,Soncount,UserCode,FullName,A.Name,Comment,total,total00, deleted,'' rowindex From Atype A    where a.deleted='0'    ");

                num = DbHelperSQL.ExecuteSql(strSql.ToString());
                // The result of the last batch decides the return value; a count of 0 still counts
                // as success.
                return num >= 0;
            }
            catch
            {
                // Any exception in any step returns false, and batches that already completed are
                // not undone here.
                return false;
            }
        }

            /// <summary>
            /// 服装往来单位在ERP中的类型ERP--上传--》到工资管理系统
            /// </summary>
            /// <returns></returns>
        public static DataTable GetBtype()
        {
            DataTable dt = new DataTable();
            // Uses the same filter as the Belrator_Customer insert, so it returns exactly the
            // partners that insert would add.
            string sql = "  Select a.TypeID TypeID_,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted!='1' ; ";
            dt = DbHelperSQL.Query(sql).Tables[0];
            return dt;
        }

        /// <summary>
        /// 服装其他货品在ERP中的类型ERP--上传--》到工资管理系统
        /// </summary>
        /// <returns></returns>
        public static DataTable GetPtype()
        {
            DataTable dt = new DataTable();
            // Uses the same filter as the Belrator_PType insert, returning products not yet
            // copied.
            string sql = "  Select TypeID TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,rtrim(ltrim(BarCode)),FullName,Standard,"
            + "Type,Area,NamePy,'0' as UseLifeDay,'' as PerMitNo,Unit1,ColorIdList,SizeIdList,Comment  From PType a  where  not exists (select TypeID_ from Belrator_PType  b where a.typeid=b.TypeID_) and TypeID<>'00000' and stop='0' and deleted!='1'      ";
            // Uses DbHelperSQL.Query, not the testNew helpers used elsewhere in this code.
            dt = DbHelperSQL.Query(sql).Tables[0];
            return dt;
        }

        /// <summary>
        /// 服装仓库在ERP中的类型ERP--上传--》到工资管理系统
        /// </summary>
        /// <returns></returns>
        public static DataTable GetKtype()
        {
            DataTable dt = new DataTable();
            // Lists stores not in Belrator_Stock, excluding the root '00000' and stores whose
            // deleted is not '0'; the Belrator_Stock rebuild itself keeps the root.
            string sql = "  Select '' STypeID_, A.typeId TypeID_,ParID,Leveal,a.sonnum,Soncount,a.UserCode,a.FullName, a.Name,a.Comment,a.deleted,'' RowIndex From Stock A  where  not exists (select TypeID_ from Belrator_Stock  b where a.typeId=b.TypeID_)  and A.typeId<>'00000' and A.deleted='0'  ";
            dt = DbHelperSQL.Query(sql).Tables[0];
            return dt;
        }

        #endregion

        #region 类别数据
        /// <summary>
        /// 将HQERP中的计量单位、货品计量单位及货品价格写入基础数据
        /// </summary>
        /// <param name="PriceSaleType"></param>
        /// <returns></returns>
        public static bool Belrator_BasicInfoData_FZNetII66(int PriceSaleType)
        {
            bool bl = false;
            
            StringBuilder strSql = new StringBuilder();
            #region 将ERP中的计量单位写入到达工资管理系统单位表中
            // The delete runs first in this batch, so the NOT IN check below finds an empty table
            // and GROUP BY alone keeps unit names distinct.
            strSql.Append(" Delete From Belrator_Units;");
            strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName)");
                // Each distinct trimmed Unit1 name gets a new NEWID() key and an empty UserCode.
                strSql.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit1)) AS FullName From PType");
                strSql.Append(" Where Unit1 Is Not Null and LTrim(RTrim(Unit1)) Not In");
                strSql.Append(" (Select Distinct FullName From Belrator_Units)");
                strSql.Append(" Group By LTrim(RTrim(Unit1));");

            if (DbHelperSQL.ExecuteSql(strSql.ToString()) < 0)
            {
                return bl;
            }

            strSql.Length = 0;
                strSql.Append(" Insert Into Belrator_Units(UnitID_,UserCode,FullName)");
                // Unit2 names are added only if no row already has that name, so a name used as
                // both Unit1 and Unit2 keeps a single row.
                strSql.Append(" Select NewID() as UnitID_,'' as UserCode,LTrim(RTrim(Unit2)) AS FullName From PType");
                strSql.Append(" Where Unit2 Is Not Null and LTrim(RTrim(Unit2)) Not In");
                strSql.Append(" (Select Distinct FullName From Belrator_Units)");
                strSql.Append(" Group By LTrim(RTrim(Unit2));");

            if (DbHelperSQL.ExecuteSql(strSql.ToString()) < 0)
            {
                return bl;
            }
            #endregion

            #region 将ERP中的其他货品计量单位、计量单位比率写入到达工资管理系统中的Belrator_PTypeUnits中
            strSql.Length = 0;
            strSql.Append(" Delete From Belrator_PTypeUnits;");
            strSql.Append(" InSert Into Belrator_PTypeUnits(PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault)");
                // Every product whose trimmed Unit1 matches a unit gets unit number 1, rate 1 and
                // IsDefault '1'.
                strSql.Append(" Select A.TypeID as PTypeID_,B.UnitID_,1 as UnitNum,B.FullName as UnitName,");
                strSql.Append(" '1' as UnitRate,'0' as RateType,'1' as IsDefault");
                strSql.Append(" From PType A,Belrator_Units B where B.FullName=LTrim(RTrim(A.Unit1));");

                strSql.Append(" InSert Into Belrator_PTypeUnits(PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault)");
                strSql.Append(" Select A.TypeID as PTypeID_,B.UnitID_,2 as UnitNum,B.FullName as UnitName,");
                strSql.Append(" A.UnitRate1 as UnitRate,'0' as RateType,'0' as IsDefault");
                // A second unit row is added only when UnitRate1 is above 1, with UnitRate1 as its
                // rate; a product with rate 1 gets only its base unit.
                strSql.Append(" From PType A,Belrator_Units B where B.FullName=LTrim(RTrim(A.Unit2)) and UnitRate1>1;");

            if (DbHelperSQL.ExecuteSql(strSql.ToString()) < 0)
            {
                return bl;
            }

            #endregion


            #region 将ERP中的其他货品的价格写入到达工资管理系统Belrator_PTypePrice中
            strSql.Length = 0;
            strSql.Append(" Delete From Belrator_PTypePrice;");
            
            // 'RetailPrice' is set back to the ERP ID 'LSSJ1' for the duration of this batch so
            // that ERP prices (pp.PriceTypeid) can join on it.
            strSql.Append("  update Belrator_PriceType set PriceTypeid='LSSJ1',PriceType='LSSJ1' where PriceTypeid='RetailPrice';");
            strSql.Append(" Insert into Belrator_PTypePrice(PTypeID_,UnitID_,PriceType,Price )");
            // Output rows map 'LSSJ1' back to 'RetailPrice', so the copied prices use the same ID
            // as the restored price types.
            strSql.Append("Select p.TypeID,wpu.UnitID_,CASE WHEN wpt.PriceType='LSSJ1' THEN 'RetailPrice' ELSE wpt.PriceType END,pp.Price");
            strSql.Append(" From ptype p,PtypePrice pp,Belrator_PTypeUnits wpu,Belrator_PriceType wpt");
            // Prices join on the ERP ID, so an ID renamed to '88881' when the price types were
            // copied finds no match here and is not copied.
            strSql.Append(" Where p.TypeID=pp.Ptypeid and p.TypeID=wpu.PTypeID_ and pp.PriceTypeid=wpt.PriceType ");
            strSql.Append(" and wpu.UnitName=p.Unit1; ");


            strSql.Append(" Insert into Belrator_PTypePrice(PTypeID_,UnitID_,PriceType,Price )");
            // The second-unit price is the base price times UnitRate1; for example a price of 10
            // with rate 12 is stored as 120.
            strSql.Append(" Select p.TypeID,wpu.UnitID_,CASE WHEN wpt.PriceType='LSSJ1' THEN 'RetailPrice' ELSE wpt.PriceType END,pp.Price*p.UnitRate1");
            strSql.Append(" From ptype p,PtypePrice pp,Belrator_PTypeUnits wpu,Belrator_PriceType wpt");
            strSql.Append(" Where p.TypeID=pp.Ptypeid and p.TypeID=wpu.PTypeID_ and pp.PriceTypeid=wpt.PriceType ");
            strSql.Append(" and wpu.UnitName=p.Unit2 and p.unit2<>'' ;");
            // This renames the price types back to 'RetailPrice'; it is in the same batch as the
            // inserts, so a failure there can leave the whole batch unfinished.
            strSql.Append("  update Belrator_PriceType set PriceTypeid='RetailPrice',PriceType='RetailPrice' where PriceTypeid='LSSJ1';");
            if (DbHelperSQL.ExecuteSql(strSql.ToString()) < 0)
            {
                return bl;
            }
            #endregion

            // True is returned only after all three batches report a non-negative count.
            return true;
        }
        #endregion

        #region SQLServerReadToSQLite_FZNetII66
        /// <summary>
        /// 将ERP数据放入到连锁进销存数据库SQLite
        /// </summary>
        /// <param name="connectstr"></param>
        /// <returns></returns>
        public static bool SQLServerReadToSQLite_FZNetII66(bool[] BasicInfoType, string connectstr)
        {
            bool bl = false;

            #region 商品主页类(最后两个对应ERP的P,C,S)
            // Each SQLiteDataFill call passes a SQL Server query, the SQLite table name and
            // connectstr; the first call that returns false stops the method.
            bl = SQLiteFill.SQLiteDataFill(" Select BranchID as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment From AType  Where (TypeID like '0000100003%' or TypeID like '0000100004%' or TypeID like '0000200888') and deleted!='1' and BranchID='0000100001';", "AType", connectstr);
            if (!bl)
            {
                return false;
            }

            // The left join adds the Belrator_PType obligate2 value as Imagestr when a copied row
            // exists, and null otherwise; BuyPrice comes from recprice.
            bl = SQLiteFill.SQLiteDataFill(" Select p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard,  p.Type,p.Area,p.NamePy,p.Unit1,'0' as UseLifeDay,'' as PerMitNo,p.ColorIdList,p.SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3,  RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,p.Comment,wp.obligate2 AS Imagestr From  PType p LEFT join dbo.Belrator_PType wp  ON p.TypeID =wp.TypeID_  where TypeID<>'00000' and stop='0' and deleted!='1'", "PType", connectstr);
            if (!bl)
            {
                return false;
            }

            bl = SQLiteFill.SQLiteDataFill(" Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment From SIZE", "SIZE", connectstr);
            if (!bl)
            {
                return false;
            }

            bl = SQLiteFill.SQLiteDataFill(" Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment From Color", "Color", connectstr);
            if (!bl)
            {
                return false;
            }
            
            // Each barcode row is also joined to Belrator_PTypeUnits, so a product with two unit
            // rows yields two rows for each of its barcodes.
            bl = SQLiteFill.SQLiteDataFill(" select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID and a.Stop='0' and a.deleted!='1' and a.TypeID=b.PtypeID ", "PTypeBarCode", connectstr);
            if (!bl)
            {
                return false;
            }

            // Prices come from Belrator_PTypePrice, so Belrator_BasicInfoData_FZNetII66 must have
            // filled it for the SQLite table to contain prices.
            bl = SQLiteFill.SQLiteDataFill("Select PTypeID_,UnitID_,PriceType,Price,Comment From Belrator_PTypePrice order by num", "PTypePrice", connectstr);
            if (!bl)
            {
                return false;
            }
            #endregion

            #region 往来单位表
            // The distribution price type 'LSSJ1' is mapped to 'RetailPrice' to match the IDs in
            // PTypePrice; a partner without a BtypeDistribute row gets a null PriceType.
            bl = SQLiteFill.SQLiteDataFill(" Select b.BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount, Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient From  BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and deleted!='1'  ", "BType", connectstr);
            if (!bl)
            {
                return false;
            }
            #endregion

            #region 职员表
            // The root employee '00000' is kept here with IsEmployee '0'; all other rows get '1'.
            bl = SQLiteFill.SQLiteDataFill(" Select BranchId as STypeID_,Case when TypeID='00000' Then '0' Else '1' End as IsEmployee, TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,address as Area,'' as Birthday,NamePy,Comment From Employee where deleted!='1'   ", "Employee", connectstr);
            if (!bl)
            {
                return false;
            }
            #endregion

            #region 仓库表
            bl = SQLiteFill.SQLiteDataFill(" Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment From Stock where TypeID!='00000' and deleted!='1'", "Stock", connectstr);
            if (!bl)
            {
                return false;
            }
            #endregion

            #region 部门表
            bl = SQLiteFill.SQLiteDataFill(" Select BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment From Department where deleted!='1' and TypeID!='00000' ", "Department", connectstr);
            if (!bl)
            {
                return false;
            }
            #endregion

            #region 初始化字典
            // Opening stock joins each GoodsStocks header with its detail lines by OrderID, one
            // row per detail line.
            bl = SQLiteFill.SQLiteDataFill(" Select KTypeID as KTypeID_,PTypeID as PTypeID_,B.ColorID,B.SizeID, '' as GoodsNumber,'' as ProduceDate, '' as ValidDate,'' as InOutFactoryDate,GoodsOrder,B.Qty,Price,B.Total  From GoodsStocks A,Goodsstockdetail B where A.OrderID=B.OrderID", "GoodsStocks", connectstr);
            if (!bl)
            {
                return false;
            }
            #endregion

            #region 计量单位
            bl = SQLiteFill.SQLiteDataFill("Select PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment From Belrator_PTypeUnits", "PTypeUnit", connectstr);
            if (!bl)
            {
                return false;
            }
            #endregion

            #region  门店表
            // Branches become the SType table, keyed by BranchID, with the root '00000' and
            // deleted branches left out.
            bl = SQLiteFill.SQLiteDataFill("Select BranchID as TypeID_,'' AS Type,'' AS TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,  '' as Person,Tel,'' as MoPhone,NamePy as NamePy,Comment From Branch where BranchID!='00000' and deleted!='1';", "SType", connectstr);
            if (!bl)
            {
                return false;
            }
            #endregion

            // bl is true here, since every failed fill returns earlier.
            return bl;
        }
        #endregion



        public static string GetUserGrapBranchType(string loginID)
        {
            try
            {
                // BranchType 4 gives 'JoinShopTag'; any other type gives 'HeadquartersTag', as
                // does an employee with no matching branch, because the LEFT JOIN then yields
                // null.
                return DbHelperSQL.GetFirstCell(@"SELECT CASE WHEN br.BranchType = 4 THEN 'JoinShopTag'
                                           ELSE 'HeadquartersTag' END UserType
                                        FROM
                                            Belrator_User wu
                                            INNER JOIN Employee e ON e.TypeId = wu.TypeID_
                                            LEFT JOIN Branch br ON e.BranchId = br.BranchID
                                        Where  wu.LoginID='" + (loginID ?? "").Replace("'", "''") + "'").ToString();
            }
            catch (Exception ex)
            {
                // Any exception from the query or the ToString conversion is returned as 'NotType'
                // instead of being thrown.
                return "NotType";
            }
        }
    }
}
