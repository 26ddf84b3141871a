/*
 * Backs the mobile and WeChat endpoints for one database, chosen per request by DbName through
 * SQLDBManger.getDbHelper, and returns raw DataSets or DataTables for the caller to shape. The
 * purchase reports build their WHERE clauses from optional comma-separated id lists, using
 * BuildLikeConditions so that every value travels as a parameter. They read the shared PNum and
 * SNum rights fields only after GetUserPower has filled them for the login. The other methods wrap
 * stored procedures or fixed parameterised queries for partner balances, VIP card points, stored
 * value and deposited goods. A few also write data: a card password, a branch address and a
 * distribution check.
 */
using DBUtility.DBManager;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DBUtility.PhoneInterface
{
    partial class FZNetII66 : BasePhoneInterface
    {
        #region 移动端接口
        #region 报表查询


        /// <summary>
        /// Runs PR_Belrator_InternalBtypeQry for one page of the internal report between a branch
        /// and its dealing branch. A null text field is sent as an empty string, not DBNull, so the
        /// procedure always gets a value. The page size of 50 is fixed into the SQL text, and only
        /// the page number comes from the request.
        /// </summary>
        public override DataSet GetBranchInteriorReport(ReqJsonGetBranchInteriorReport json)
        {
            string sql =
                $@"
                    EXEC PR_Belrator_InternalBtypeQry 
                    @branchid = @branchid, -- varchar(1000)
                    @branchid2 = @branchid2, -- varchar(1000)
                    @startdate = @startdate, -- varchar(20)
                    @enddate = @enddate, -- varchar(20)
                    @pagesize = {50}, -- int
                    @pagenum = @pagenum, -- int
                    @loginID = @loginID --int";
            // CountNub is the page number. Convert.ToInt32 turns a null into 0 and does not reject
            // it.
            SqlParameter[] para =
            {
                new SqlParameter("@branchid",SqlDbType.VarChar){Value=(object)json.STypeID ?? ""},
                new SqlParameter("@branchid2",SqlDbType.VarChar){Value=(object)json.DealingsSTypeID ?? ""},
                new SqlParameter("@startdate",SqlDbType.VarChar){Value=(object)json.BeginDate ?? ""},
                new SqlParameter("@enddate",SqlDbType.VarChar){Value=(object)json.EndDate ?? ""},
                new SqlParameter("@pagenum",SqlDbType.Int){Value=Convert.ToInt32(json.CountNub)},
                new SqlParameter("@loginID",SqlDbType.VarChar){Value=(object)json.LoginID ?? ""}
            };
            return SQLDBManger.getDbHelper(json.DbName).Query(sql, para);
        }
        public override DataSet GetBranchInteriorDetailReport(ReqJsonGetBranchInteriorDetailReport json)
        {
            string sql =
                $@"EXEC dbo.PR_Belrator_InternalBtypeQryDetail @branchid = @branchid,
                                        @branchid2 = @branchid2, @startdate = @startdate,
                                        @enddate = @enddate, @redword = N'0', @pagesize = {50}, -- int
                                        @pagenum = @pagenum";
            SqlParameter[] para =
            {
                new SqlParameter("@branchid",SqlDbType.NVarChar){Value=(object)json.STypeID ?? ""},
                new SqlParameter("@branchid2",SqlDbType.NVarChar){Value=(object)json.DealingsSTypeID ?? ""},
                new SqlParameter("@startdate",SqlDbType.NVarChar){Value=(object)json.BeginDate ?? ""},
                new SqlParameter("@enddate",SqlDbType.NVarChar){Value=(object)json.EndDate ?? ""},
                new SqlParameter("@pagenum",SqlDbType.Int){Value=Convert.ToInt32(json.CountNub)}
            };
            return SQLDBManger.getDbHelper(json.DbName).Query(sql, para);
        }

        /// <summary>
        /// Returns two result sets: the purchase totals across all matching rows, then one page of
        /// 50 branches with their own purchase quantity and amount. Every optional filter is
        /// appended to sqlWhereP or sqlWhereS before the SQL is built, so both queries apply the
        /// same conditions.
        /// </summary>
        public override DataSet GetSTypeBuyReport(ReqJsonGetSTypeBuyReport json)
        {
            // Passes the rights fields by ref, so they can be set for this login before the
            // branches below read PNum and SNum.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            // @LoginID is added even when no rights subquery uses it. The parameter list then
            // always matches the SQL that may reference it.
            var para = new List<SqlParameter>();
            para.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = (object)json.LoginID ?? "" });
            var sqlWhereP = "";
            var sqlWhereS = "";
            // An explicit product list replaces the product-rights filter. The Belrator_PRight
            // restriction applies only when no product is given and PNum is not "1".
            if (!string.IsNullOrEmpty(json.PTypeID))
            {
                // Each call to BuildLikeConditions uses its own prefix (P, K, S, E, B). This keeps
                // the generated parameter names from colliding inside the single command.
                sqlWhereP = " AND  ( " + BuildLikeConditions("PtypeId", json.PTypeID, "P", para) + ")";
            }
            else if (PNum != "1")
            {
                sqlWhereP = " AND  PtypeId in (SELECT RightID FROM Belrator_PRight WHERE Etypeid=@LoginID )";
            }
            // The warehouse, employee and partner filters apply only to bill rows, so they go into
            // sqlWhereP and never into the outer Branch filter.
            if (!string.IsNullOrEmpty(json.KTypeID))
            {
                sqlWhereP = sqlWhereP + " AND ( " + BuildLikeConditions("ktypeid", json.KTypeID, "K", para) + " ) ";
            }
            if (!string.IsNullOrEmpty(json.STypeID))
            {
                // The branch condition is kept separate in sqlWhereS because the outer query
                // filters the Branch table with it too. A branch list therefore limits both the
                // totals and which branch rows are listed.
                sqlWhereS = " AND  ( " + BuildLikeConditions("BranchId", json.STypeID, "S", para) + ")";
            }
            else if (SNum != "1")
            {
                sqlWhereS = " AND  BranchId in (SELECT RightID FROM Belrator_SRight WHERE Etypeid=@LoginID )";
            }
            if (!string.IsNullOrEmpty(json.ETypeID))
            {
                sqlWhereP = sqlWhereP + " AND ( " + BuildLikeConditions("EtypeId", json.ETypeID, "E", para) + " ) ";
            }
            if (!string.IsNullOrEmpty(json.BTypeID))
            {
                sqlWhereP = sqlWhereP + " AND ( " + BuildLikeConditions("BtypeId", json.BTypeID, "B", para) + " ) ";
            }
            // The date range is always appended last, so every query is bounded by BeginDate and
            // EndDate. If both are empty strings, BETWEEN '' AND '' matches almost nothing.
            sqlWhereP = sqlWhereP + " AND Date between @BeginDate and @EndDate";
            para.Add(new SqlParameter("@BeginDate", SqlDbType.VarChar) { Value = (object)json.BeginDate ?? "" });
            para.Add(new SqlParameter("@EndDate", SqlDbType.VarChar) { Value = (object)json.EndDate ?? "" });
            // The LEFT JOIN keeps every Branch row with Sonnum=0, even one with no matching bills,
            // and reports it with 0 quantity and 0 total. ROWINDEX is numbered by BranchID. For
            // CountNub 3 the outer filter keeps rows 101 to 150, and CountNub 0 gives -49 to 0, so
            // the second table comes back empty.
            string sql = $@"SELECT ISNULL(SUM(Qty),0) SumQty, ISNULL(SUM(Tax_total),0) SumTotal
                                            FROM BuyBillData
                                         WHERE Vchtype IN ( 6, 34 ) AND Draft = 2 {sqlWhereP}{sqlWhereS};
                                        SELECT * FROM (
                                                SELECT
	                                                ROW_NUMBER()OVER(ORDER BY BR.BranchID) ROWINDEX,
                                                    br.UserCode STypeCode,br.FullName STypeName,br.BranchID STypeID,ISNULL(T.SaleQty,0) SaleQty,ISNULL(T.SaleTotal,0) SaleTotal
                                                FROM
                                                    Branch br
                                                    LEFT JOIN (
                                                                SELECT
                                                                    BranchId StypeID, SUM(Qty) SaleQty, SUM(Tax_total) SaleTotal
                                                                FROM
                                                                    BuyBillData
                                                                WHERE
                                                                    Vchtype IN ( 6, 34 )AND Draft = 2 {sqlWhereP}{sqlWhereS}
                                                                GROUP BY BranchId
                                                              ) T ON t.StypeID = br.BranchID
                                                WHERE  Sonnum=0     {sqlWhereS} 
                                        ) T WHERE ROWINDEX BETWEEN {(Convert.ToInt32(json.CountNub) - 1) * 50 + 1} AND {(Convert.ToInt32(json.CountNub) * 50)}";
            return SQLDBManger.getDbHelper(json.DbName).Query(sql, para.ToArray());
        }
        /// <summary>
        /// Breaks one product's purchases at one branch down by colour and size. It returns the
        /// product total first, then one page of 50 colour and size rows. No rights check runs
        /// here, because the branch and product are fixed by the request.
        /// </summary>
        public override DataSet GetSTypeBuyPTypeDetailReport(ReqJsonGetSTypeBuyPTypeDetailReport json)
        {
            var para = new List<SqlParameter>();
            para.Add(new SqlParameter("@BranchId", SqlDbType.VarChar) { Value = (object)json.STypeID ?? "" });
            para.Add(new SqlParameter("@PTypeID", SqlDbType.VarChar) { Value = (object)json.PTypeID ?? "" });
            var sqlWhereP = "";
            // Only the warehouse, employee and partner lists narrow the result. The product and
            // branch are matched exactly through @PTypeID and @BranchId.
            if (!string.IsNullOrEmpty(json.KTypeID))
            {
                sqlWhereP = sqlWhereP + " AND ( " + BuildLikeConditions("ktypeid", json.KTypeID, "K", para) + " ) ";
            }
            if (!string.IsNullOrEmpty(json.ETypeID))
            {
                sqlWhereP = sqlWhereP + " AND ( " + BuildLikeConditions("EtypeId", json.ETypeID, "E", para) + " ) ";
            }
            if (!string.IsNullOrEmpty(json.BTypeID))
            {
                sqlWhereP = sqlWhereP + " AND ( " + BuildLikeConditions("BtypeId", json.BTypeID, "B", para) + " ) ";
            }
            sqlWhereP = sqlWhereP + " AND Date between @BeginDate and @EndDate";
            para.Add(new SqlParameter("@BeginDate", SqlDbType.VarChar) { Value = (object)json.BeginDate ?? "" });
            para.Add(new SqlParameter("@EndDate", SqlDbType.VarChar) { Value = (object)json.EndDate ?? "" });
            // The inner query joins bill headers to BuyBillDataDetail on both DlyOrder and
            // Vchcode, then groups by colour and size. The LEFT JOINs to Color and Size keep a
            // group even when its id has no matching row, and its name comes back null. Rows are
            // numbered by ColorID and then SizeId for paging.
            string sql = $@"SELECT ISNULL(SUM(Qty),0) SumQty, ISNULL(SUM(Tax_total),0) SumTotal
                                            FROM BuyBillData
                                         WHERE Vchtype IN ( 6, 34 ) AND Draft = 2  AND BranchId=@BranchId  AND ptypeid=@PTypeID {sqlWhereP};
                                        SELECT * FROM (
                                                SELECT
	                                                 ROW_NUMBER()OVER(ORDER BY c.ColorID,s.SizeId) ROWINDEX,
                                                     c.ColorID,c.Name ColorName,s.SizeId,s.Name SizeName,ISNULL(T.SaleQty,0) SaleQty,ISNULL(T.SaleTotal,0) SaleTotal
                                                FROM (
                                                                    SELECT  ptypeid, SUM(Detail.Qty) SaleQty, SUM(Detail.Tax_total) SaleTotal,  Detail.ColorID,Detail.SizeID
                                                                    FROM
                                                                        BuyBillData bb INNER JOIN BuyBillDataDetail Detail  ON bb.DlyOrder=Detail.DlyOrder AND Detail.Vchcode=bb.Vchcode
                                                                    WHERE  bb.Vchtype IN ( 6, 34 )AND bb.Draft = 2  AND BranchId=@BranchId AND ptypeid=@PTypeID {sqlWhereP}
                                                                    GROUP BY ptypeid,Detail.ColorID,Detail.SizeID
                                                              ) T 
                                                            LEFT JOIN Color c ON c.ColorID=t.ColorID
                                                            LEFT JOIN Size s ON s.SizeId=t.SizeID
                                        ) T WHERE ROWINDEX BETWEEN {(Convert.ToInt32(json.CountNub) - 1) * 50 + 1} AND {(Convert.ToInt32(json.CountNub) * 50)}";
            return SQLDBManger.getDbHelper(json.DbName).Query(sql, para.ToArray());
        }
        /// <summary>
        /// Lists the products purchased at one branch, returning the branch total first and then
        /// one page of 50 products. The product filter follows the same rule as the branch report:
        /// an explicit list wins, otherwise the Belrator_PRight restriction applies unless PNum is
        /// "1".
        /// </summary>
        public override DataSet GetSTypeBuyPTypeReport(ReqJsonGetSTypeBuyPTypeReport json)
        {
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            var para = new List<SqlParameter>();
            para.Add(new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = (object)json.LoginID ?? "" });
            para.Add(new SqlParameter("@BranchId", SqlDbType.VarChar) { Value = (object)json.STypeID ?? "" });
            var sqlWhereP = "";
            if (!string.IsNullOrEmpty(json.PTypeID))
            {
                sqlWhereP = " AND  ( " + BuildLikeConditions("PtypeId", json.PTypeID, "P", para) + ")";
            }
            else if (PNum != "1")
            {
                sqlWhereP = " AND  PtypeId in (SELECT RightID FROM Belrator_PRight WHERE Etypeid=@LoginID )";
            }
            if (!string.IsNullOrEmpty(json.KTypeID))
            {
                sqlWhereP = sqlWhereP + " AND ( " + BuildLikeConditions("ktypeid", json.KTypeID, "K", para) + " ) ";
            }
            if (!string.IsNullOrEmpty(json.ETypeID))
            {
                sqlWhereP = sqlWhereP + " AND ( " + BuildLikeConditions("EtypeId", json.ETypeID, "E", para) + " ) ";
            }
            if (!string.IsNullOrEmpty(json.BTypeID))
            {
                sqlWhereP = sqlWhereP + " AND ( " + BuildLikeConditions("BtypeId", json.BTypeID, "B", para) + " ) ";
            }
            sqlWhereP = sqlWhereP + " AND Date between @BeginDate and @EndDate";
            para.Add(new SqlParameter("@BeginDate", SqlDbType.VarChar) { Value = (object)json.BeginDate ?? "" });
            para.Add(new SqlParameter("@EndDate", SqlDbType.VarChar) { Value = (object)json.EndDate ?? "" });
            // The INNER JOIN makes the second table list only products that have matching
            // purchases in the range. In the branch report, by contrast, the LEFT JOIN also lists
            // branches with none. Only products whose ptype row has Sonnum=0 are included.
            string sql = $@"SELECT ISNULL(SUM(Qty),0) SumQty, ISNULL(SUM(Tax_total),0) SumTotal
                                            FROM BuyBillData
                                         WHERE Vchtype IN ( 6, 34 ) AND Draft = 2  AND BranchId=@BranchId {sqlWhereP};
                                        SELECT * FROM (
                                                SELECT
	                                                ROW_NUMBER()OVER(ORDER BY BR.typeid) ROWINDEX,
                                                    br.UserCode PTypeCode,br.FullName PTypeName,br.typeid PTypeID,ISNULL(T.SaleQty,0) SaleQty,ISNULL(T.SaleTotal,0) SaleTotal
                                                FROM
                                                    ptype br
                                                    INNER JOIN (
                                                                SELECT
                                                                    ptypeid, SUM(Qty) SaleQty, SUM(Tax_total) SaleTotal
                                                                FROM
                                                                    BuyBillData
                                                                WHERE
                                                                    Vchtype IN ( 6, 34 )AND Draft = 2 AND BranchId=@BranchId {sqlWhereP}
                                                                GROUP BY ptypeid
                                                              ) T ON t.ptypeid = br.typeid
                                                WHERE  Sonnum=0    
                                        ) T WHERE ROWINDEX BETWEEN {(Convert.ToInt32(json.CountNub) - 1) * 50 + 1} AND {(Convert.ToInt32(json.CountNub) * 50)}";
            return SQLDBManger.getDbHelper(json.DbName).Query(sql, para.ToArray());
        }

        /// <summary>
        /// Runs PR_Belrator_QueryEmployeeSale for one page of 50 employee sales rows.
        /// </summary>
        public override DataSet GetETypeBusinessReportByFZNet(ReqJsonGetETypeBusinessReportByFZNet json)
        {
            // An empty or null STypeID is replaced with the literal branch id "00001" on the
            // request object itself. The caller sees the changed value after this returns.
            json.STypeID = string.IsNullOrEmpty(json.STypeID) ? "00001" : json.STypeID;
            string sql = $@"EXEC PR_Belrator_QueryEmployeeSale 
                                                    @Etypeid = @Etypeid, 
                                                    @szStartDate = @szStartDate,
                                                    @szEndDate = @szEndDate, 
                                                    @branchid = @branchid,
                                                    @loginID=@loginID,
                                                    @pagesize = {50}, -- int
                                                    @pagenum = @pagenum";
            SqlParameter[] para =
            {
                new SqlParameter("@Etypeid",SqlDbType.NVarChar){Value=(object)json.ETypeID ?? ""},
                new SqlParameter("@szStartDate",SqlDbType.NVarChar){Value=(object)json.BeginDate ?? ""},
                new SqlParameter("@szEndDate",SqlDbType.NVarChar){Value=(object)json.EndDate ?? ""},
                new SqlParameter("@branchid",SqlDbType.NVarChar){Value=json.STypeID},
                new SqlParameter("@loginID",SqlDbType.VarChar){Value=(object)json.LoginID ?? ""},
                new SqlParameter("@pagenum",SqlDbType.Int){Value=Convert.ToInt32(json.CountNub)}
            };
            return SQLDBManger.getDbHelper(json.DbName).Query(sql, para);
        }

        private static string BuildLikeConditions(string column, string values, string prefix, List<SqlParameter> para)
        {
            string[] items = values.Split(',');
            string[] conditions = new string[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                string name = "@" + prefix + i;
                para.Add(new SqlParameter(name, SqlDbType.VarChar) { Value = items[i] + "%" });
                conditions[i] = column + " like " + name;
            }
            return string.Join(" or ", conditions);
        }


        #endregion

        #region 往来单位

        /// <summary>
        /// Returns the receivable or payable balance and the advance total for one partner at one
        /// branch. The side is chosen by BillType. A BillType outside both groups runs no query and
        /// returns an empty DataTable with no columns.
        /// </summary>
        public override DataTable GetBTypeAPARTotal(ReqJsonGetBTypeAPARTotal json)
        {
            DataTable dt = new DataTable();
            DbHelperSQL dbHelperSQL = SQLDBManger.getDbHelper(json.DbName);
            // BTypeID and STypeID are passed without a null fallback, unlike most methods here.
            SqlParameter[] para =
            {
                new SqlParameter("@BtypeID",SqlDbType.VarChar){Value=json.BTypeID},
                new SqlParameter("@BranchID",SqlDbType.VarChar){Value=json.STypeID}
            };
            string sql = "";
            //销售
            if (json.BillType == "Sale" || json.BillType == "SaleOrder" || json.BillType == "SaleBack" || json.BillType == "SaleBackChange" || json.BillType == "Retail" ||
                json.BillType == "CollectionBill" || json.BillType == "ShopRetail" || json.BillType == "JoinOrder" || json.BillType == "JoinPick" ||
                json.BillType == "JoinBackOrder" || json.BillType == "JoinPickBack")
            {
                //已开订-已开采购（应收总额-应付总额）、总预收（预付款为客户预付的值）  ApArTotal(总应收Total)
                sql += @"SELECT  SUM(ISNULL(( BB.ARTotal - BB.APTotal ), 0)) ApArTotal,SUM(ISNULL(BB.deposit,0)) YpYrTotal,'' CreditLimit
                                                    FROM    BranchBtype BB
                                               LEFT JOIN Btype B ON BB.BtypeID = B.TypeId
                                                WHERE   b.TypeId=@BtypeID  and bb.BranchID=@BranchID";
                // Example for the sales side: ARTotal 500 and APTotal 200 give ApArTotal 300.
                // CreditLimit is always returned as an empty string.
                dt = dbHelperSQL.Query(sql, para).Tables[0];
            }
            //采购
            else if (json.BillType == "PayBill" || json.BillType == "BuyOrder" || json.BillType == "Buy" || json.BillType == "BuyBack")
            {
                //应付款（应付总额-应收总额） 已付 (预付款（预付款为用于实际抵扣的值）)  
                sql += @"SELECT  SUM( BB.APTotal - BB.ARTotal ) ApArTotal,SUM(ISNULL(BB.prepayment,0)) YpYrTotal,'' CreditLimit
                                                            FROM    BranchBtype BB
                                                                    LEFT JOIN Btype B ON BB.BtypeID = B.TypeId
                                                            WHERE   b.TypeId=@BtypeID  and bb.BranchID=@BranchID";
                dt = dbHelperSQL.Query(sql, para).Tables[0];
            }

            return dt;

        }

        #endregion

        #region 微信

        /// <summary>
        /// Checks a VIP card number and password and returns a one-row, one-column table with the
        /// count of matching non-deleted cards. The caller decides what count means a successful
        /// bind.
        /// </summary>
        public override DataTable Wx_UserBindVipCard(ReqJsonwx_UserBindVipCard json)
        {
            // The password passes through SysPassWord with mode 1 before comparison.
            // Wx_UserModifyPassWord stores new passwords through the same call, so stored and
            // checked values are derived alike.
            var sPassWord = SysPassWord(json.PassWord, 1);
            SqlParameter[] para =
            {
                new SqlParameter("@PassWord",SqlDbType.VarChar){Value=sPassWord},
                new SqlParameter("@CardNo",SqlDbType.VarChar){Value=json.VipCardNo}
            };
            string sql = "SELECT COUNT(*) FROM  VipCards WHERE   Deleted='0' And  CardNo=@CardNo AND PassWord=@PassWord";

            return SQLDBManger.getDbHelper(json.DbName).Query(sql, para).Tables[0];
        }

        /// <summary>
        /// Changes a card password in two steps: it verifies the old one, and only then updates.
        /// Success is "1" only when the update touched at least one row. A failed check leaves
        /// Success unset and puts the error text in Detail.
        /// </summary>
        public override ResponseJson Wx_UserModifyPassWord(ReqJsonwx_UserModifyPassWord json)
        {
            ResponseJson rejson = new ResponseJson();
            SqlParameter[] para;
            DbHelperSQL dbHelperSQL = SQLDBManger.getDbHelper(json.DbName);
            string oPassWord = SysPassWord(json.OldPassWord, 1);
            para = new SqlParameter[] {
                new SqlParameter("@PassWord",SqlDbType.VarChar){Value=oPassWord },
                new SqlParameter("@CardNo",SqlDbType.VarChar){Value=json.VipCardNo}
            };
            string sql = "SELECT COUNT(*) FROM  VipCards WHERE   Deleted='0' And  CardNo=@CardNo AND PassWord=@PassWord";
            // The check requires a count of exactly "1". If the old password matches no card, or
            // more than one card, the request is treated as a wrong password.
            if (dbHelperSQL.Query(sql, para).Tables[0].Rows[0][0].ToString() == "1")
            {
                string nPassWord = SysPassWord(json.NewPassWord, 1);
                para = new SqlParameter[] {
                     new SqlParameter("@PassWord",SqlDbType.VarChar){Value=nPassWord},
                    new SqlParameter("@CardNo",SqlDbType.VarChar){Value=json.VipCardNo}
                };
                // The update matches on CardNo and Deleted='0' only. Every non-deleted row with
                // that card number gets the new password.
                string sqlU = "Update VipCards set PassWord=@PassWord where Deleted='0' And  CardNo=@CardNo";
                int result = dbHelperSQL.ExecuteSql(sqlU, para);
                rejson.Success = result > 0 ? "1" : "0";
            }
            else
            {
                rejson.Detail = "密码错误";
            }
            return rejson;


        }

        /// <summary>
        /// Returns at most one row describing a non-deleted card by card number. It carries the
        /// balances, the totals computed from CardFillList, the state name, and the issuing branch
        /// as the store.
        /// </summary>
        public override DataTable Wx_GetUserVipCardInfo(ReqJsonwx_GetUserVipCardInfo json)
        {
            SqlParameter[] para =
            {
                new SqlParameter("@CardNo",SqlDbType.VarChar){Value=json.VipCardNo}
            };
            //新增返回值 明细（储值余额（小计）、累计消费金额（小计）、累计充值金额（小计）、累计赠送金额(小计)）
            string sql = @" SELECT TOP 1
	                                        vs.CardID VipCardID,vs.CardNo VipCardNo,vt.Name CardTypeName,vs.ValidDate,
	                                        CAST(CAST(vs.UndoIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS Integral,--积分余额
	                                        CAST(CAST(vs.AllIntegral AS DECIMAL(18,8)) AS VARCHAR(20)) AS SumIntegral,--积分，累计获得积分
	                                        vs.AllIntegral-vs.UndoIntegral AS UsedIntegral,--积分，已使用积分
	                                        CAST(ISNULL(vs.AllConsume,0) AS DECIMAL(18,8)) StoredConsumptionTotal,--累计消费金额
	                                        vs.SaveMoney StoredTotal,--储值余额
	                                      	ISNULL((SELECT SUM(FillMoney) FROM CardFillList WHERE FillType IN ('1','4','5') AND paytype<>18 AND CardFillList.CardId= vs.CardID),0) StoredRechargeTotal,--累计充值金额
	                                        ISNULL((SELECT SUM(FillMoney) FROM CardFillList WHERE FillType IN ('1','4','5') AND paytype=18 AND CardFillList.CardId= vs.CardID),0) StoredGiftTotal,--累计获赠金额
	                                        vs.CardState,
	                                        CASE WHEN vs.CardState = '0' THEN '停用' WHEN vs.CardState = '2' THEN '挂失' WHEN vs.CardState = '3' 
	                                        THEN '作废' ELSE '启用' END AS StateName,vs.HandOutDept StoreID,br.FullName StoreName,vs.HolderTel,
	                                        vs.HolderName,vs.Sex Gender,vs.Birthday ,vs.HolderAdd Address,vs.Email,vs.Comment
                                        FROM  
	                                        VipCards VS
                                            left join VipCardTypes VT on VT.OrderID=VS.CardTypeID
                                            LEFT JOIN Branch br ON br.BranchID=vs.HandOutDept
                                        WHERE VS.CardNo=@CardNo AND VS.Deleted='0'";

            return SQLDBManger.getDbHelper(json.DbName).Query(sql, para).Tables[0];
        }

        /// <summary>
        /// Returns the points history for a card, paged by sql_table with CountNub as startIndex
        /// and a page length of 50. ChangeType "1" keeps only gains and "2" only deductions; any
        /// other value returns both.
        /// </summary>
        public override DataTable Wx_GetUserIntegralDetail(ReqJsonwx_GetUserIntegralDetail json)
        {
            string sqlChangeType = "";
            if (json.ChangeType == "1")
            {
                sqlChangeType = " and  ChangeIntegral>0";
            }
            else if (json.ChangeType == "2")
            {
                sqlChangeType = " and ChangeIntegral<0";
            }
            SqlParameter[] para =
            {
                new SqlParameter("@CardID",SqlDbType.VarChar){Value=json.VipCardID}
            };
            // Merges three sources: current point records, archived records from the _His table,
            // and transactions from VipCardIntegralTransact. The transaction amount is negated so
            // that it lines up with the other two as a change. Zero changes are excluded in each
            // branch, so the outer ChangeType is 1 for a gain and 2 for a loss. Sorting is newest
            // first by BillDate.
            string sql = @"SELECT Case when ChangeIntegral>0 then 1 else 2 end ChangeType,* FROM (
                                                SELECT   cardid, integral ChangeIntegral, IntegralPayType.typename BillTitle,savetime BillDate,' ' Comment
                                                FROM
                                                        VipIntegralDetail
                                                        LEFT  JOIN IntegralPayType ON VipIntegralDetail.dealtype = IntegralPayType.DealType
                                                WHERE  CardID = @CardID and integral<>0
                                          UNION ALL
                                                SELECT cardid,integral ChangeIntegral,IntegralPayType.typename BillTitle,savetime BillDate,' ' Comment
                                                FROM
                                                    VipIntegralDetail_His
                                                    LEFT  JOIN IntegralPayType ON VipIntegralDetail_His.dealtype = IntegralPayType.DealType
                                               WHERE   CardID = @CardID and integral<>0
                                          UNION ALL
                                                SELECT cardid,-transact ChangeIntegral,IntegralPayType.typename BillTitle,SetDate BillDate,Comment
                                                FROM 
                                                    VipCardIntegralTransact
                                                    LEFT  JOIN IntegralPayType ON VipCardIntegralTransact.dealtype = IntegralPayType.DealType
                                                WHERE   CardID = @CardID  and transact<>0
                                   ) T  Where 1=1 " + sqlChangeType + " ORDER BY BillDate DESC";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("isNeedPaging", true);
            dict.Add("startIndex", json.CountNub);
            dict.Add("pageLength", 50);

            return SQLDBManger.getDbHelper(json.DbName).sql_table(sql, dict, para);
        }

        /// <summary>
        /// Returns a card's stored-value movements newest first, paged like the points history. A
        /// FillMoney of 0 is labelled ChangeType 2 but is excluded by either filter value, so it
        /// appears only when ChangeType is neither "1" nor "2".
        /// </summary>
        public override DataTable Wx_GetUserStoredDetail(ReqJsonwx_GetUserStoredDetail json)
        {
            string sqlChangeType = "";
            if (json.ChangeType == "1")
            {
                sqlChangeType = " and  FillMoney>0";
            }
            else if (json.ChangeType == "2")
            {
                sqlChangeType = " and FillMoney<0";
            }
            SqlParameter[] para =
            {
                new SqlParameter("@CardID",SqlDbType.VarChar){Value=json.VipCardID}
            };
            string sql = @"SELECT FillMoney ChangeTotal, FillType.Name BillTitle ,FillTime BillDate,
                                                CASE WHEN FillMoney>0 THEN 1 ELSE 2 END ChangeType,cardfilllist.Comment
                                        FROM
                                            cardfilllist
                                            LEFT JOIN Filltype ON cardfilllist.FillType = FillType.Filltype
                                        WHERE CardId=@CardId " + sqlChangeType + "  ORDER BY FillTime DESC";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("isNeedPaging", true);
            dict.Add("startIndex", json.CountNub);
            dict.Add("pageLength", 50);

            return SQLDBManger.getDbHelper(json.DbName).sql_table(sql, dict, para);
        }

        /// <summary>
        /// Summarises a card's deposited goods per product, branch and shop, paged by sql_table.
        /// Rows with QtyDir 1 count as deposits and all others as withdrawals. Qty is what remains,
        /// so depositing 10 and withdrawing 3 gives SumQty 10 and Qty 7.
        /// </summary>
        public override DataTable Wx_GetUserDepositPTypeList(ReqJsonwx_GetUserDepositPTypeList json)
        {
            SqlParameter[] para =
            {
                new SqlParameter("@VipCardID",SqlDbType.VarChar){Value=json.VipCardID}
            };
            string sql = @"SELECT  t.PtypeId,p.Type,p.UserCode PTypeCode,p.Area,p.Standard,p.Unit1 BaseUnit,T.DepositQty SumQty,T.DepositQty - ISNULL(T.ExtractQty, 0) Qty, p.FullName PTypeName,
                                                t.BranchId BranchID, br.FullName BranchName,isnull(sh.ShopName,'') StoreName,t.shopid StoreID
                                        FROM
                                            (
                                                SELECT bill.BranchId, bill.shopid, data.PtypeId,
                                                    SUM(CASE WHEN data.QtyDir = 1 THEN 0 ELSE data.Qty END) ExtractQty, 
                                                    SUM(CASE WHEN data.QtyDir = 1 THEN data.Qty ELSE 0 END) DepositQty
                                                FROM DepositBill bill
                                                             INNER JOIN depositbilldata data ON bill.Vchcode = data.Vchcode
                                                WHERE VipCardID =@VipCardID
                                                GROUP BY data.PtypeId,bill.BranchId, bill.shopid
                                            ) T
                                            LEFT JOIN Ptype p ON t.PtypeId = p.TypeID
                                            LEFT JOIN Branch br ON t.BranchId = br.BranchID
                                            LEFT JOIN Shop sh ON t.shopid = sh.ShopId";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("isNeedPaging", true);
            dict.Add("startIndex", json.CountNub);
            dict.Add("pageLength", 50);

            return SQLDBManger.getDbHelper(json.DbName).sql_table(sql, dict, para);
        }

        /// <summary>
        /// Lists the deposit and withdrawal lines behind one row of Wx_GetUserDepositPTypeList,
        /// identified by card, product, branch and shop. QtyDir -1 is reported as ChangeType 2, and
        /// any other QtyDir is passed through as is. ChangeQty is the raw Qty, with no sign
        /// applied.
        /// </summary>
        public override DataTable Wx_GetUserDepositPTypeDetail(ReqJsonwx_GetUserDepositPTypeDetail json)
        {
            SqlParameter[] para =
            {
                new SqlParameter("@VipCardID",SqlDbType.VarChar){Value=json.VipCardID},
                new SqlParameter("@PtypeId",SqlDbType.VarChar){Value=json.PTypeID},
                new SqlParameter("@BranchId",SqlDbType.VarChar){Value=json.BranchID},
                new SqlParameter("@ShopID",SqlDbType.VarChar){Value=json.StoreID}
            };
            string sql = @"SELECT data.BusTime BillDate,  CASE WHEN data.QtyDir=-1 THEN '提取' ELSE '寄存' END BillTitle,
                                                    CASE WHEN data.QtyDir=-1 THEN 2 ELSE data.QtyDir END ChangeType,data.Qty ChangeQty, p.Unit1 BaseUnit, '' Comment
                                        FROM
                                            DepositBill bill
                                            INNER JOIN depositbilldata data ON bill.Vchcode = data.Vchcode
                                            LEFT JOIN Ptype p ON data.PtypeId = p.TypeID
                                        WHERE
                                            VipCardID =@VipCardID AND data.PtypeId=@PtypeId
                                            AND bill.BranchId=@BranchId AND bill.ShopID=@ShopID
                                        ORDER BY data.BusTime DESC";
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("isNeedPaging", true);
            dict.Add("startIndex", json.CountNub);
            dict.Add("pageLength", 50);

            return SQLDBManger.getDbHelper(json.DbName).sql_table(sql, dict, para);
        }

        //修改门店的店地址
        public override void SelectBranchAddress(string DbName, Model.Belrator_UserSignData Signing)
        {
            // Fills in a branch's address from the sign-in data only when the branch exists and
            // its Address is empty. A null Address also counts as empty, because DBNull.ToString()
            // returns "". An address that is already set is never overwritten, and an unknown
            // BranchID does nothing.
            SqlParameter[] para =
            {
                new SqlParameter("@BranchID",SqlDbType.VarChar){Value=(object)Signing.BranchID ?? ""}
            };
            string sqladdress = "SELECT * FROM dbo.Branch WHERE BranchID=@BranchID";
            DataTable dtaddress = SQLDBManger.getDbHelper(DbName).Query(sqladdress, para).Tables[0];
            if (dtaddress.Rows.Count > 0 && dtaddress != null && string.IsNullOrEmpty(dtaddress.Rows[0]["Address"].ToString()))
            {
                SqlParameter[] paraUpdate =
                {
                    new SqlParameter("@Address",SqlDbType.VarChar){Value=(object)Signing.Address ?? ""},
                    new SqlParameter("@BranchID",SqlDbType.VarChar){Value=(object)Signing.BranchID ?? ""}
                };
                string sqlUpdate = " update Branch set Address=@Address where BranchID=@BranchID";
                SQLDBManger.getDbHelper(DbName).ExecuteSql(sqlUpdate, paraUpdate);
            }

        }
    

        /// <summary>
        /// Runs PR_BelratorDistributionYS for one bill under a newly generated Vchcode. It returns
        /// true only when the procedure yields exactly one result table whose first cell reads "1".
        /// </summary>
        public override bool SubmitSendBillCheck(ReqJsonSubmitSendBillCheck json)
        {
            string cuid = new CuidOcx.CuidOcx().GetCuid();
            // The generated id is cut to its first 19 characters before being passed as
            // @NewVchcode. Shorter ids are passed unchanged.
            if (cuid.Length > 19)
            {
                cuid = cuid.Substring(0, 19);
            }
            string sql = @" EXEC dbo.PR_BelratorDistributionYS
                                        @BillNumberID = @BillNumberID,
                                        @NewVchcode =@NewVchcode,
                                        @Operator = @Operator";
            SqlParameter[] para =
            {
                new SqlParameter("@BillNumberID",SqlDbType.VarChar){Value=(object)json.BillIndex.BillID ?? ""},
                new SqlParameter("@NewVchcode",SqlDbType.VarChar){Value=cuid},
                new SqlParameter("@Operator",SqlDbType.VarChar){Value=(object)json.UserID ?? ""}
            };
            var ds = SQLDBManger.getDbHelper(json.DbName).Query(sql, para);
            var dt = ds.Tables[0];
            return dt != null && ds.Tables.Count == 1 && dt.Rows[0][0].ToString()=="1";
        }
        #endregion
        #endregion
    }
}
