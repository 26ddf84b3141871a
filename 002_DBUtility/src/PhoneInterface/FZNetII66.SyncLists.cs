/*
 * Part of the FZNetII66 phone interface: AddBtype creates a customer record and its follow-up
 * data, and the other methods serve sync lists of products, customers, coordinates, colors, sizes,
 * barcodes and dealer users from SQL Server. Most list queries return rows whose update tag is
 * greater than a marker sent by the caller. That marker goes through SqlNumber, so only a decimal
 * or 0x-hex literal is spliced into the SQL. Free text is quoted with SqlText before it is
 * concatenated. AddBtype runs the FzInsertB procedure first, then resolves the new TypeID, writes
 * update-or-insert data through the edition's interface, and finally rewrites the audit row in
 * Belrator_BTypeEditMain.
 */
using System; 
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Globalization;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, for example
        /// it's becomes it''s. Null stays null, and concatenating null yields empty text, so a null
        /// argument ends up as ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Checks a sync marker before it is spliced unquoted into SQL and returns the trimmed text
        /// unchanged. For example, " 123 " returns "123" and "0x00A1" is accepted, while "1e5",
        /// "1,000", "0x" and "0xG1" all throw ArgumentException.
        /// </summary>
        private static string SqlNumber(string value)
        {
            // Null becomes empty text, which fails both checks below, so a null marker throws
            // instead of producing an empty comparison.
            string text = value == null ? string.Empty : value.Trim();
            decimal number;
            // Only an optional sign and a decimal point are allowed, read with the invariant
            // culture. Because the text is already trimmed, surrounding blanks are harmless, but
            // inner spaces, group separators and exponents are rejected.
            if (decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
            {
                return text;
            }
            // Length greater than 2 requires at least one character after "0x". Each of those
            // characters must then be a hex digit.
            if (text.Length > 2 && text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                bool hex = true;
                for (int i = 2; i < text.Length; i++)
                {
                    if (!Uri.IsHexDigit(text[i]))
                    {
                        hex = false;
                        break;
                    }
                }
                if (hex)
                {
                    return text;
                }
            }
            throw new ArgumentException("Invalid update marker.", "value");
        }

        /// <summary>
        /// Returns the new customer TypeID, or "-1" when FzInsertB's first cell equals Parid, in
        /// which case every follow-up write is skipped. If the procedure returns no rows, TypeID
        /// stays empty and the follow-up writes still run with that empty id.
        /// </summary>
        public override String AddBtype(String DbName, String editionname, String Parid, String UserCode,
           String FullName, String TelAndAddress, String LinkMan1, String LinkMobile1, String LinkTel1,
           String LinkComment1, String pricetype, String ETypeID, String UpdateReason, String Image1,
           String Image2, String Image3, String Longitude, String Latitude, String Distance, string LineID, string loginid, string GatherBTypeID
           ,string NamePY,string STypeID)
        {
            // Column-to-value map handed to FzInsertB. It mixes strings and numbers, and most
            // columns receive fixed defaults rather than caller input.
            Dictionary<string, object> WhereList = new Dictionary<string, object>();
            DataTable BTypeDT = new DataTable();
            WhereList["FullName"] = FullName;
            WhereList["UserCode"] = UserCode;
            WhereList["Name"] = FullName;
            WhereList["NamePy"] = NamePY;
            WhereList["Address"] = TelAndAddress;
            WhereList["Tel1"] = LinkTel1;
            WhereList["Tel2"] = LinkMobile1;

            WhereList["netAddress"] = string.Empty;
            WhereList["Email"] = string.Empty;
            WhereList["FaxNo"] = string.Empty;
            WhereList["PostCode"] = string.Empty;
            WhereList["Person"] = LinkMan1;
            WhereList["Bank"] = string.Empty;
            WhereList["Account"] = string.Empty;
            WhereList["BarterRate"] = "100";
            WhereList["BarterTerm"] = "0";
            WhereList["usertype"] = "0";
            WhereList["discount"] = "1";
            WhereList["CanChang"] = "1";
            WhereList["IniChang"] = "0";
            WhereList["TaxNo"] = "";
            WhereList["Comment"] = LinkComment1;
            WhereList["PriceChoose"] = "0";
            WhereList["LimitBrow"] = 0;
            WhereList["MarketDiscount"] = 0;
            WhereList["CheckAndAccept"] = 0;
            WhereList["ArUp"] = 0;
            WhereList["ApUp"] = 0;
            WhereList["ifSubstitute"] = 0;
            WhereList["DiscountChoose"] = 0;

            // The client's "RetailPrice" is stored as the code LSSJ1, and GetBTypeCYList maps
            // LSSJ1 back to RetailPrice. The mapped value is also what reaches
            // UpdateCustomerupdate below.
            if (pricetype == "RetailPrice")
            {
                pricetype = "LSSJ1";
            }
            WhereList["BuyPricetype"] = pricetype;
            WhereList["SalePriceid"] = string.Empty;

            WhereList["discountid"] = string.Empty;
            WhereList["MarketDiscountID"] = string.Empty;
            WhereList["TaxRate"] = 0.00;
            WhereList["BranchID"] = STypeID;
            WhereList["OpID"] = 0;
            WhereList["Days"] = 0;
            WhereList["InRate"] = 100;
            WhereList["OutRate"] = 100;
            WhereList["RateFlag"] = 0;

            WhereList["Custom1"] = "";
            WhereList["Custom2"] = "";
            WhereList["Custom3"] = "";
            WhereList["Custom4"] = "";
            WhereList["Custom5"] = "";
            WhereList["Stop"] = 0;
            String  TypeID = "";
            // Copy detaches the result from the table the helper filled, so later reads do not
            // depend on that helper's table.
            BTypeDT = DBManager.SQLDBManger.getDbHelper(DbName).sql_table_fz("FzInsertB", BTypeDT, WhereList, Parid).Copy();
            if (BTypeDT.Rows.Count > 0)
            {
                // Comparing the first column of the first row to Parid decides the "-1" case. Any
                // other value means the insert went ahead.
                if (BTypeDT.Rows[0][0].ToString() == Parid)
                {
                    TypeID = "-1";
                }
                else
                {
                     // Looks the new id up by both code and full name, with quotes doubled by
                     // SqlText. Column 0 of the lookup result is used as TypeID.
                     TypeID =DBManager.SQLDBManger.getDbHelper(DbName).sqltoname("select typeid from btype where usercode='"
                         + SqlText(UserCode) + "' and fullname='" + SqlText(FullName) + "' ", 0);
                     
                }
            }
            // Any exception in the follow-up steps is swallowed. The caller still gets TypeID even
            // if only some of these writes finished.
            try
            {
                if (TypeID != "-1")
                {
                    // The interface for the given edition decides whether a pending update record
                    // exists for this TypeID. If it does, that record is updated; otherwise this
                    // class inserts one with an empty second argument.
                    BasePhoneInterface phoneInterface = PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);
                    if (phoneInterface.UpdateCustomerifexists(DbName, TypeID))
                    {
                        if (phoneInterface.UpdateCustomerupdate(DbName, TypeID, loginid, TelAndAddress, TelAndAddress, UpdateReason, LinkMan1, LinkMobile1
                  , Image1, Image2, Image3
                  , Longitude, Latitude, Distance, LineID
                  , FullName, LinkMobile1, pricetype))
                        {

                        }
                    }
                    else
                    {

                        UpdateCustomerinsertdatashenhe(DbName, "", TypeID, loginid, TelAndAddress, TelAndAddress, UpdateReason, LinkMan1, LinkMobile1
                      , Image1, Image2, Image3
                      , Longitude, Latitude, Distance, LineID, loginid
                      , FullName, LinkMobile1);
                    }


                    // A non-empty longitude triggers saving the coordinates. A null Longitude
                    // throws here and ends the block in the catch, which skips the line and audit
                    // writes.
                    if (Longitude.ToString() != "")
                    {
                        savedata(DbName, TypeID, Longitude, Latitude);

                    }
                    // Links the new customer to a line only when a line id was supplied.
                    if (!string.IsNullOrEmpty(LineID))
                    {
                        insertnewbtypeid(DbName, TypeID, LineID, loginid);
                    }

                    //新增流程写入审核记录表
                    string strSql = @"DELETE  Belrator_BTypeEditMain WHERE BTypeID='" + SqlText(TypeID) + @"';
                                                INSERT INTO dbo.Belrator_BTypeEditMain (BillID ,DataType,LoginID ,ParID , ParName ,BTypeID ,BTypeCode,BTypeName,BTypeNameOld ,Comment ,State,AudtTime)
                                                    VALUES  ( 
                                                                '" + Guid.NewGuid().ToString("N") + @"' , -- BillID - varchar(100)
                                                                0 , -- DataType - int
                                                                '" + SqlText(loginid) + @"' , -- LoginID - varchar(100)
                                                                '" + SqlText(Parid) + @"' , -- ParID - varchar(100)
                                                                '' , -- ParName - varchar(200)
                                                                '" + SqlText(TypeID) + @"' , -- BTypeID - varchar(100)
                                                                '" + SqlText(UserCode) + @"' , -- BTypeCode - varchar(100)
                                                                '" + SqlText(FullName) + @"' , -- BTypeName - varchar(200)
                                                                '' , -- BTypeNameOld - varchar(200)
                                                                '" + SqlText(LinkComment1) + @"' , -- Comment - varchar(2000)
                                                                1 , -- State - int
                                                                ''  -- AudtTime - varchar(50)
                                                    )";

                    // The batch first deletes any audit row for this BTypeID and then inserts one
                    // with a fresh GUID BillID, DataType 0 and State 1. Running it twice therefore
                    // still leaves a single row for the customer.
                    DBManager.SQLDBManger.getDbHelper(DbName).ExcueNoQuery(strSql);
                }


            }
            catch 
            {
            }
           
            return TypeID;
        }



        /// <summary>
        /// Returns price-trace rows for one customer and a comma-separated list of products, with
        /// one row per matching unit. SalePrice is scaled by the unit rate, and a missing price
        /// becomes 0.
        /// </summary>
        public override DataTable GetPriceTrackOnLine(string DbName, string PTypeID, string BTypeID, string STYPEID)
        {
            DataTable BTypeDT = new DataTable();
            // Quotes must be doubled before commas are replaced. Otherwise the quotes added around
            // each item would also be doubled. For example, A1,B'2 becomes 'A1','B''2' after the
            // next line.
            PTypeID = PTypeID.Replace("'", "''").Replace(",", "','");
            PTypeID = "'" + PTypeID + "'";
            String sWhere = "  SELECT WPU.UnitID_, BtypeID AS BTypeID_,PtypeID AS PTypeID_ ,cast( buydiscount as decimal(18,8)) buydiscount,cast(salediscount  as decimal(18,4)) salediscount,   Cast(Cast(ISNULL(costprice,'0') as decimal(18,8)) as varchar(20))  as CostPrice,   Cast(Cast(ISNULL(saleprice*WPU.UnitRate,'0') as decimal(18,8)) as varchar(20))  AS SalePrice  FROM  PriceTrace  LEFT JOIN Belrator_PTypeUnits WPU ON  PriceTrace.Ptypeid=WPU.PTypeID_ WHERE    BtypeID='" + SqlText(BTypeID) + "' and  PtypeID in(" + PTypeID + ") ";

            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(sWhere.ToString(), BTypeDT);
        }
        /// <summary>
        /// Reports audit as enabled for every employee and database without querying anything.
        /// </summary>
        public override bool GetIfAudit(string DbName, string ETypeID_)
        {
            return true;
        }
        /// <summary>
        /// Returns the first stored product image as Base64, or "-1" when no row is found. A failed
        /// query is caught and leaves the table empty, so it also returns "-1".
        /// </summary>
        public override string images(string DbName, string ptypeid)
        {
            string strWhere = "";
            strWhere = "SELECT Graph FROM PTypeGraph WHERE ptypeId = '" + SqlText(ptypeid) + "'";
            DataTable btdt = new DataTable();
            try
            {
                DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strWhere, btdt);
            }
            catch (Exception)
            {

            }

            if (btdt.Rows.Count > 0)
            {
                return Convert.ToBase64String((byte[])btdt.Rows[0]["Graph"]);

            }
            else
            {
                return "-1";
            }
        }
        /// <summary>
        /// Refreshes unit prices through pr_Belrator_Updateunitsprice first and ignores any error
        /// from it. The marker is sent to the procedure as a parameter, but it is checked by
        /// SqlNumber only when the product query is built. An invalid marker can therefore throw
        /// after the procedure has already run.
        /// </summary>
        public override DataTable GetPTypeCYList(string DbName, string strWhere)
        {
            try
            {
                IDataParameter[] param = new IDataParameter[] {   
                        new SqlParameter("@SysType","1"),
                        new SqlParameter("@XiWaMaxNum",strWhere)};
                Dictionary<string, object> WhereList = new Dictionary<string, object>();
                DBManager.SQLDBManger.getDbHelper(DbName).IsRunProcedure("pr_Belrator_Updateunitsprice", param);

            }
            catch
            {

            }
            StringBuilder strSql = new StringBuilder();
            // Each UserDefined column is a scalar subquery for one SysID slot from 1 to 6. SQL
            // Server raises an error if such a subquery returns more than one row for a product.
            strSql.Append(@"      Select DISTINCT p.TypeID as TypeID_,p.ParID,p.Leveal,p.Sonnum,p.Soncount,p.UserCode,rtrim(ltrim(p.BarCode)) as BarCode,p.FullName,p.Standard,  
      p.Type,p.Area,p.NamePy,p.Unit1,'0' as UseLifeDay,'' as PerMitNo,p.ColorIdList,p.SizeIdList,'0' as Preprice1,'0' as Preprice2,'0' as Preprice3,  
  RetailPrice,recprice AS BuyPrice,'0' AS MinSalePrice,p.Comment,wp.obligate2 AS Imagestr,P.Porder RowIndex, p.IssueDate,p.updatetag XiWaMaxNumber,'' Vendor,'' HaveStandard,'' NoStandard,SizeGroupid,ColorGroupid ,p.btypeid1 BTypeID_,BarCodePlan.PlanDetail BarPlan,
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
                                              From  PType p LEFT join dbo.Belrator_PType wp  ");
            // Skips the root TypeID 00000 and stopped or deleted products, and keeps only rows
            // changed after the marker.
            strSql.Append(@" ON p.TypeID =wp.TypeID_  LEFT JOIN BarCodePlan ON  p.FormatID=BarCodePlan.PlanId where TypeID<>'00000' and stop='0' and deleted='0' AND p.updatetag>" + SqlNumber(strWhere));
            DataTable BTypeDT = new DataTable();
            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), BTypeDT);
        }

        /// <summary>
        /// Returns customer coordinates, filtered on the customer's xiwamaxnumber rather than
        /// updatetag. Because the conditions on b sit in the WHERE clause, coordinate rows without
        /// a matching customer drop out despite the LEFT JOIN.
        /// </summary>
        public override DataTable GetBelratorLatitudeCYList(string DbName, string strWhere)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append(@" select btypeid,Longitude,Latitude,xiwamaxtime from  Belrator_Latitude a  left join  BType b ON a.Btypeid=b.typeId WHERE TypeID<>'00000' and deleted='0' and b.xiwamaxnumber>" + SqlNumber(strWhere));
            DataTable BTypeDT = new DataTable();
            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), BTypeDT);
        }

        /// <summary>
        /// Customers under the 00001, 00002, 00006 and 00007 branches that changed after the
        /// marker. ZT is '2' for 00001, '1' for 00002 and '3' otherwise. A customer with several
        /// BtypeDistribute rows appears once per row.
        /// </summary>
        public override DataTable GetBTypeCYList(string DbName, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"  Select isnull(bb.DiscountTypeId,'0')  AS DiscountType,b.BranchId as STypeID_,TypeID as TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address as Area,tel1 as Tel,Person,tel2 as MoPhone,PostCode,taxno as TaxNumber,Account as BankAccount,");
            strSql.Append(@"  Bank as BankName,faxno as Fax,Email,NamePy,Case bb.PriceTypeid When 'LSSJ1' Then 'RetailPrice' ELSE bb.PriceTypeid   End  AS PriceType,Comment,ARTotal,APTotal,'0' AS ArApDate,'0' as IsClient ");
            strSql.Append(@"  ,CASE WHEN typeid LIKE '00001%' THEN '2' WHEN typeid LIKE '00002%' THEN '1' ELSE  '3' END AS ZT ,0 ROWINDEX,Address,b.updatetag XiWaMaxNumber,'' ETypeID,b.ARWarnUp ARLimit From BType b LEFT JOIN BtypeDistribute bb  ON b.TypeId=bb.BtypeId    where TypeID<>'00000' and (  TypeId LIKE '00001%' OR TypeId LIKE '00002%' ");
            strSql.Append(@"  OR TypeId LIKE '00006%'OR TypeId LIKE '00007%') and deleted='0' and stop='0'  AND b.updatetag>  " + SqlNumber(strWhere));
            DataTable BTypeDT = new DataTable();
            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), BTypeDT);
        }

        /// <summary>
        /// Ignores strWhere and returns every dealer user that is not stopped, not deleted and not
        /// SysType 8, together with the linked customer name.
        /// </summary>
        public override DataTable GetCYListDealers(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            string strSql = "";
            strSql = @" Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,''  AS   BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser left join BType on  Belrator_DealersUser.Btypeid=BType.typeid Where  IsStop ='0' and deleted='0' and SysType<>'8'";

            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql.ToString(), dt);
        }

        /// <summary>
        /// The marker filters size groups, not relation rows. Every relation of a changed group is
        /// returned, even relations that did not change themselves.
        /// </summary>
        public override DataTable GetSizeGroupRelationCYList(string DbName, string xiwamaxnumber)
        {
            DataTable dt = new DataTable();
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@" select sizegroupid,sizeid,rec  from SizeGroupRelation
                                                 where   SizeGroupId IN ( SELECT SizeGroupId FROM   SizeGroup WHERE  UpdateTag > " + SqlNumber(xiwamaxnumber) + " )");
            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
        }



        /// <summary>
        /// Size groups changed after the marker, with their update tag exposed as xiwamaxnumber.
        /// </summary>
        public override DataTable GetSizeGroupCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"  select sizegroupid,name,remark,  updatetag xiwamaxnumber from sizegroup where updatetag>" + SqlNumber(strWhere));
            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
        }

        /// <summary>
        /// Colors changed after the marker, with the name and remark renamed to the client's column
        /// names.
        /// </summary>
        public override DataTable GetColorCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"  Select ColorID,Name as ColorName,BarCode,SysRow,Remark as Comment,UpdateTag xiwamaxnumber From Color where updatetag>" + SqlNumber(strWhere));
            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
        }
        /// <summary>
        /// Sizes changed after the marker, shaped the same way as the color list.
        /// </summary>
        public override DataTable GetSIZECYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"  Select SizeID,Name as SizeName,BarCode,SysRow,Remark as Comment,  updatetag xiwamaxnumber From SIZE where updatetag>" + SqlNumber(strWhere));
            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
        }

        /// <summary>
        /// Barcode rows for active products changed after the marker. Belrator_PTypeUnits is joined
        /// by product only, so a product with 2 units and 3 barcodes yields 6 rows.
        /// </summary>
        public override DataTable GetPTypeBarCodeCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"  select b.PtypeID as  PTypeID_,b.FullBarCode as FullBarCode,b.ColorID as ColorID,c.Name as ColorName,e.UnitID_, ");
            strsql.Append(" c.BarCode as ColorBar,b.SizeID as SizeID,d.Name as SizeName,d.BarCode as SizeBar,Pri AS SysRow,'' as Comment");
            strsql.Append(" from PType A,PtypeBar B,Color c,Size d,Belrator_PTypeUnits e ");
            strsql.Append(" where b.ColorID=c.ColorID and b.SizeID=d.SizeId and e.PTypeID_=a.TypeID ");
            strsql.Append(" and a.Stop='0' and a.deleted='0' and a.TypeID=b.PtypeID AND A.updatetag>" + SqlNumber(strWhere));
            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strsql.ToString(), dt);
        }

        /// <summary>
        /// Runs the unit-price procedure directly with SysType '1' and returns its result set. The
        /// marker is checked by SqlNumber before being spliced into the EXEC text.
        /// </summary>
        public override DataTable GetPTypeUnitCYList(string DbName, string strWhere)
        {
            DataTable dt = new DataTable();
            string strSql = @"EXEC dbo.PR_Belrator_UpdateUnitsPrice @SysType = '1',
                                                @XiWaMaxNum = " + SqlNumber(strWhere);
            return DBManager.SQLDBManger.getDbHelper(DbName).sql_table(strSql, dt);
        }
     

    }
}
