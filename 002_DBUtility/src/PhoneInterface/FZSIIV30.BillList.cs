/*
 * Holds the phone-interface overrides that read reports, bill lists, partner balances and
 * member-card data from a SQL Server database chosen per request by name through
 * SQLDBManger.getDbHelper. Each method builds T-SQL either with SqlParameter values or by splicing
 * request values into quoted literals through EscapeSql, then runs it with Query, ExecuteSql or
 * the paging helper Sql_table. GetUserPower fills the inherited permission fields PNum, BNum,
 * KNum, ANum, SNum and ENum, so it has to run before code that reads SNum or builds GetLimitSqlStr
 * clauses from "BNum" and "KNum". The two list methods page 50 rows per call, starting from the
 * request's CountNub.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DBUtility.DBManager;

namespace DBUtility.PhoneInterface
{
    partial class FZSIIV30 : BasePhoneInterface
    {
        /// <summary>
        /// Builds the per-employee business report for the subtree under json.ETypeID and returns a
        /// DataSet with one page of rows as "ListDT" and the grand collection total as "SumDT".
        /// </summary>
        public override DataSet GetETypeBusinessReportByFZS(Model.JsonClass.ReqJsonGetETypeBusinessReportByFZS json)
        {
            DataSet ds = new DataSet();

            DbHelperSQL dbHelperSQL = SQLDBManger.getDbHelper(json.DbName);

            // The ref arguments are overwritten with this login's permission flags. SNum is read
            // just below, so this call must come first.
            GetUserPower(json.DbName, json.LoginID, ref PNum, ref BNum, ref KNum, ref ANum, ref SNum, ref ENum);
            string strWhere = string.Empty;
            //传入门店权限
            if (!string.IsNullOrEmpty(json.STypeID))
            {
                // A comma-separated store list becomes OR'd prefix matches. For example, "001,002"
                // gives " AND  ( a.BranchId like '001%' or a.BranchId like '002%')". Quotes are
                // doubled before the commas are split, so a quote inside an id cannot end the
                // literal early.
                strWhere = " AND  ( a.BranchId like '" + EscapeSql(json.STypeID).Replace(",", "%' or a.BranchId like '") + "%')";
            }
            else
            {
                // With no store given, a login whose SNum is not "1" is limited to the branches
                // listed for it in Belrator_SRight. When SNum is "1", strWhere stays empty and all
                // branches count.
                if (SNum != "1")
                {
                    strWhere = " AND  a.BranchId in (SELECT RightID FROM Belrator_SRight WHERE Etypeid='" + EscapeSql(json.LoginID) + "' )";
                }
            }



            // @len is the length of the requested employee id plus 5. Detail rows are grouped by
            // their EtypeId cut to @len characters, then joined to the tree node whose TypeId
            // equals that prefix. For example, ETypeID "00001" gives @len 10, so EtypeId
            // "000010000300002" is summed under "0000100003". This prefix is sent ahead of both
            // queries below.
            string sqlCommonBefore = @"DECLARE @len INT;
                                        DECLARE @szStartDate VARCHAR(20);
                                        DECLARE @szEndDate VARCHAR(20);
                                        DECLARE @etypeid VARCHAR(20);
                                        SET @szStartDate='" + EscapeSql(json.BeginDate) + "';SET @szEndDate='" + EscapeSql(json.EndDate) + "';SET @etypeid='" + EscapeSql(json.ETypeID) + @"';
                                        SELECT @len = LEN(@Etypeid) + 5;";
            // Node list a comes from FN_GetPowerRangeETree. Sales come from DlyData (b), and
            // receivable, payable and collection sums come from DlyA (c). strWhere is inserted
            // into both b and c, where "a" means the inner detail table. Sales figures are
            // negated. Only the larger of AR and AP is reported, as a net value: AR 300 and AP 100
            // give ArTotal 200 and apTotal 0. Nodes with no activity still appear, with zeros.
            string sqlCommon = @"SELECT 
	                                        a.TypeId ETypeID,
	                                        a.UserCode ETypeCode,
	                                        a.FullName ETypeName,
	                                        a.SonNum SonNum,
                                            a.ParID,
	                                        -ISNULL(b.Qty,0) AS SaleQty,
	                                        -ISNULL(b.Total,0) AS SaleTotal,
	                                        -ISNULL(b.BargainTotal, 0) AS BargainTotal,
	                                        CASE WHEN ISNULL(c.ArTotal, 0) > ISNULL(c.aptotal, 0) THEN ISNULL(c.arTotal, 0) - ISNULL(c.aptotal, 0) ELSE 0 END AS ArTotal, 
	                                        CASE WHEN ISNULL(c.ArTotal, 0) < ISNULL(c.apTotal, 0) THEN ISNULL(c.apTotal, 0) - ISNULL(c.artotal, 0) ELSE 0 END AS apTotal,
	                                        -ISNULL(b.BargainTotal, 0) + ISNULL(b.CostTotal, 0) AS MLTotal,
	                                        -ISNULL(b.CostTotal, 0) AS CostTotal,
	                                        ISNULL(c.hkTotal, 0) AS CollectionTotal
                                        FROM 
                                        (
	                                        SELECT  TypeId,UserCode,FullName,SonNum,ParID FROM  FN_GetPowerRangeETree('00000',@etypeid) 
                                        ) a
                                        LEFT JOIN 
                                        (
	                                        SELECT  SUBSTRING(a.EtypeId,1,@len) AS EtypeID,SUM(qty) AS qty,SUM(Salemoney) Total,SUM(costTotal) AS CostTotal,SUM(BargainTotal) AS BargainTotal
	                                        FROM dbo.DlyData a WITH(NOLOCK)
	                                        WHERE a.Date BETWEEN @szStartDate AND @szEndDate AND (a.Vchtype NOT IN (222,224) OR a.Usedtype = '1') AND a.VchType IN (100, 11, 45, 24, 12, 222, 224)  " + strWhere + @"
	                                        GROUP BY SUBSTRING(a.EtypeId,1,@len)
                                        ) b ON a.typeId = b.EtypeID
                                        LEFT JOIN 
                                        (
	                                        SELECT SUBSTRING(a.EtypeId,1,@len) AS EtypeID,
	                                            SUM(CASE WHEN a.AtypeId ='0000100005' THEN a.Total ELSE 0 END ) AS ArTotal,
	                                            SUM(CASE WHEN a.AtypeId ='0000200001' THEN a.Total ELSE 0 END ) AS ApTotal,
	                                            SUM(CASE WHEN a.AtypeId ='000040000300006' OR a.AtypeId LIKE  '0000100003%' OR a.AtypeId LIKE '0000100004%' OR a.AtypeId = '000040000300663' THEN a.Total WHEN a.AtypeId = '0000299999' THEN -a.Total ELSE 0 END) AS hkTotal
	                                        FROM dbo.DlyA a WITH(NOLOCK) JOIN dbo.DlyNdx aa ON a.VchCode = aa.Vchcode
	                                        WHERE a.Date BETWEEN @szStartDate AND @szEndDate
	                                            AND a.VchType IN (100, 101, 11, 45, 26, 24, 13, 12, 222, 224, 28, 4, 66, 34, 6)  and iscarriage = 0    AND (aa.VchType <> 66 OR aa.PHID <> 10) " + strWhere + @"
	                                        GROUP BY SUBSTRING(a.EtypeId,1,@len)
                                        ) c ON a.typeId = c.EtypeID
                                        WHERE a.typeId LIKE @etypeid+'%'";


            // int.Parse throws on an empty or non-numeric CountNub. The page length is fixed at 50
            // rows.
            Dictionary<string, object> pageDict = new Dictionary<string, object>();
            pageDict["isNeedPaging"] = true;
            pageDict["startIndex"] = int.Parse(json.CountNub);
            pageDict["pageLength"] = 50;

            DataTable dtList = dbHelperSQL.Sql_table(sqlCommonBefore + sqlCommon + " ORDER BY a.typeId", pageDict);
            dtList.TableName = "ListDT";
            ds.Tables.Add(dtList);

            // The sum wraps the whole unpaged report, so SumTotal covers every node, not just the
            // current page. Copy detaches the table from the DataSet that Query returned, because
            // a DataTable can belong to only one DataSet before ds.Tables.Add accepts it.
            DataTable dtTotal = dbHelperSQL.Query(sqlCommonBefore + " select sum(CollectionTotal) SumTotal from ("+sqlCommon+") T").Tables[0].Copy();
            dtTotal.TableName = "SumDT";
            ds.Tables.Add(dtTotal);

            return ds;
        }

        /// <summary>
        /// Returns the partner's net balance and its advance amount, with the sign chosen by bill
        /// family. Branches match on the first five characters of STypeID. GROUP BY BtypeID yields
        /// at most one row, and zero rows when nothing matches.
        /// </summary>
        public override DataTable GetBTypeAPARTotal(Model.JsonClass.ReqJsonGetBTypeAPARTotal json)
        {
            DataTable resdt = new DataTable();

            DbHelperSQL dbHelperSQL = SQLDBManger.getDbHelper(json.DbName);

            SqlParameter[] parameters = new SqlParameter[] {
                new SqlParameter("@BtypeID", SqlDbType.VarChar) {Value = json.BTypeID },
                new SqlParameter("@STypeID", SqlDbType.VarChar) {Value = json.STypeID },
            };


            // Sale, retail, collection and join-order bill types report ARTotal minus APTotal
            // together with deposit. Purchase and pay types report APTotal minus ARTotal together
            // with prepayment. Any other BillType skips both queries and returns the initial
            // DataTable, which has no columns.
            string sqlCommon = "";
            if (json.BillType == "Sale" || json.BillType == "SaleOrder" || json.BillType == "SaleBack" || json.BillType == "SaleBackChange" || json.BillType == "Retail" || json.BillType == "CollectionBill" || json.BillType=="ShopRetail" || json.BillType== "JoinOrder" || json.BillType == "JoinPick" || json.BillType == "JoinBackOrder" || json.BillType == "JoinPickBack")//根据单据类型（销售、收款、零售）
            {
                //查询本位币的资金情况
                sqlCommon += @"SELECT  SUM(ISNULL(( BB.ARTotal - BB.APTotal), 0)) ApArTotal,SUM(ISNULL(BB.deposit, 0)) YpYrTotal,'' CreditLimit
                                                    FROM    dbo.BranchBtype BB
                                               LEFT JOIN dbo.Btype B ON BB.BtypeID = B.TypeId
                                               WHERE b.TypeId = @BtypeID AND  LEFT(BB.BranchID,5)= LEFT(@STypeID,5)  GROUP  BY Bb.BtypeID ";

                resdt = dbHelperSQL.Query(sqlCommon, parameters).Tables[0];
            }
            else if (json.BillType == "PayBill" || json.BillType == "BuyOrder" || json.BillType == "Buy" || json.BillType == "BuyBack")//根据单据类型（采购、付款）
            {
                //查询本位币的资金情况
                sqlCommon += @"SELECT   SUM(ISNULL(( BB.APTotal - BB.ARTotal), 0)) ApArTotal,SUM(ISNULL(BB.prepayment, 0)) YpYrTotal,'' CreditLimit
                                                            FROM    dbo.BranchBtype BB
                                                                    LEFT JOIN dbo.Btype B ON BB.BtypeID = B.TypeId
                                                            WHERE   b.TypeId=@BtypeID AND LEFT(BB.BranchID,5)= LEFT(@STypeID,5)  GROUP  BY Bb.BtypeID";

                resdt = dbHelperSQL.Query(sqlCommon, parameters).Tables[0];
            }

            return resdt;
        }

        /// <summary>
        /// 2.16微信绑定会员账号
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable Wx_UserBindVipCard(Model.JsonClass.ReqJsonwx_UserBindVipCard json)
        {
            //2.16微信绑定会员账号

            string strPass = SysPassWord(json.PassWord, 1);


            // The password is run through SysPassWord with mode 1 before comparison. The update in
            // Wx_UserModifyPassWord stores values converted the same way, so both sides are in the
            // same form.
            SqlParameter[] parameters = new SqlParameter[] {
                new SqlParameter("@PassWord", SqlDbType.VarChar) {Value = strPass},
                new SqlParameter("@CardNo", SqlDbType.VarChar) {Value = json.VipCardNo}
            };



            //判断用户名密码是否正确
            string strCommon = @"SELECT COUNT(*) FROM  VipCards WHERE  Deleted='0' And CardNo=@CardNo AND PassWord=@PassWord";
            // Returns a one-row, one-column count of matching non-deleted cards and leaves it to
            // the caller to decide what counts as a successful bind.
            DbHelperSQL dbHelperSQL = SQLDBManger.getDbHelper(json.DbName);

            return dbHelperSQL.Query(strCommon, parameters).Tables[0];
        }

        /// <summary>
        /// 2.17修改密码
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override Model.JsonClass.ResponseJson Wx_UserModifyPassWord(Model.JsonClass.ReqJsonwx_UserModifyPassWord json)
        {
            // Success is set only after the old password matches. On a mismatch only Detail is
            // filled and Success keeps whatever default ResponseJson gives it.
            Model.JsonClass.ResponseJson resJson = new Model.JsonClass.ResponseJson();

            DbHelperSQL dbHelperSQL = SQLDBManger.getDbHelper(json.DbName);
            //2.17修改密码
            //判断旧密码是否正确
            string strPass_Old = SysPassWord(json.OldPassWord, 1);
            SqlParameter[] parameters_Old = new SqlParameter[] {
                new SqlParameter("@PassWord", SqlDbType.VarChar) {Value = strPass_Old},
                new SqlParameter("@CardNo", SqlDbType.VarChar) {Value = json.VipCardNo}
            };
            string strCommon = @"SELECT COUNT(*) FROM  VipCards WHERE   Deleted='0' And  CardNo=@CardNo AND PassWord=@PassWord";


            // The old password is accepted only when the count is exactly "1". A card number held
            // by two non-deleted rows counts as a wrong password, just like no match.
            if (dbHelperSQL.Query(strCommon, parameters_Old).Tables[0].Rows[0][0].ToString() == "1")//旧密码正确，完成后续动作
            {
                string strPass = SysPassWord(json.NewPassWord, 1);
                SqlParameter[] parameters = new SqlParameter[] {
                new SqlParameter("@PassWord", SqlDbType.VarChar) {Value = strPass},
                new SqlParameter("@CardNo", SqlDbType.VarChar) {Value = json.VipCardNo}
            };
                // The update covers every non-deleted row with this card number. Success is "1"
                // when at least one row changed and "0" otherwise.
                string strUpdateCommon = @"Update VipCards set PassWord=@PassWord where Deleted='0' And  CardNo=@CardNo";
                int res = dbHelperSQL.ExecuteSql(strUpdateCommon, parameters);
                if (res > 0)
                {
                    resJson.Success = "1";
                }
                else
                {
                    resJson.Success = "0";
                }
            }
            else
            {
                resJson.Detail = "密码错误";
            }

            return resJson;
        }

        /// <summary>
        /// 2.14查询会员卡余额、积分等属性
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public override DataTable Wx_GetUserVipCardInfo(Model.JsonClass.ReqJsonwx_GetUserVipCardInfo json)
        {

            // TOP 1 limits the result to a single card. An unknown or deleted card number returns
            // an empty table with the same columns.
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@CardNo", SqlDbType.VarChar) { Value = json.VipCardNo } };

            //查询指定卡
            string strCommon = @" SELECT TOP 1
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

            // The parameters are built before the database helper is fetched. Neither step depends
            // on the other.
            DbHelperSQL dbHelperSQL = SQLDBManger.getDbHelper(json.DbName);

            return dbHelperSQL.Query(strCommon, parameters).Tables[0];

        }

        /// <summary>
        /// 2.19	员工签到(开始位置)
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="Signing"></param>
        public override void SelectBranchAddress(string DbName, Model.Belrator_UserSignData Signing)
        {
        }
        /// <summary>
        /// 提交发送单质检
        /// </summary>
        /// <param name="vchcode">发送单的单据ID</param>
        /// <param name="dbName">数据库名</param>
        /// <param name="eTypeID_">质检人</param>
        /// <param name="userTypeID">当前操作用户</param>
        /// <param name="billID">发送单的单据编号</param>
        /// <returns></returns>
        public override bool SubmitSendCheckBill(string vchcode, string dbName, string eTypeID_, string userTypeID, string billID)
        {
            // Runs PR_BelratorDistributionYS with each value quoted and escaped, passing an empty
            // @ErrorStr.
            string sqlCommon = @" EXEC dbo.PR_BelratorDistributionYS
                                        @BillID = '" + EscapeSql(billID) + @"', -- varchar(50)
                                        @OldVchCode ='" + EscapeSql(vchcode) + @"', -- int
                                        @Oprid = '" + EscapeSql(eTypeID_) + @"', -- varchar(50)
                                        @ErrorStr = '', -- varchar(200)
                                        @Etypeid = '" + EscapeSql(userTypeID) + @"' -- varchar(50)";

            DataTable dt = SQLDBManger.getDbHelper(dbName).Query(sqlCommon).Tables[0];
            // True only when the procedure's first result cell reads exactly "1". Any other value
            // gives false.
            return (dt != null && dt.Rows[0][0].ToString() == "1") ? true : false;
        }

        public override bool SubmitSendBillCheck(Model.JsonClass.ReqJsonSubmitSendBillCheck json)
        {
            string sqlCommon = @" EXEC dbo.PR_BelratorDistributionYS
                                        @BillID = '" + EscapeSql(json.BillIndex.BillID) + @"', -- varchar(50)
                                        @OldVchCode ='" + EscapeSql(json.BillIndex.SourceBillID) + @"', -- int
                                        @Oprid = '" + EscapeSql(json.BillIndex.CheckUserID) + @"', -- varchar(50)
                                        @ErrorStr = '', -- varchar(200)
                                        @Etypeid = '" + EscapeSql(json.UserID) + @"' -- varchar(50)";

            DataTable resDt = SQLDBManger.getDbHelper(json.DbName).Query(sqlCommon).Tables[0];

            return (resDt != null && resDt.Rows[0][0].ToString() == "1") ? true : false;
        }
        /// <summary>
        /// 返回单据查询列表数据
        /// </summary>
        /// <returns></returns>
        public override DataTable GetBillReportOfBillList(Model.JsonClass.ReqJsonGetBillReportOfBillList json)
        {
            // Returns one 50-row page of bills for the category in json.Business. The category
            // chooses the inner query, and a shared outer query adds display names and the audit
            // state.
            GetUserPower(json.DbName, json.LoginID);
            // For these voucher types the inner queries swap the columns: KtypeID shows KtypeId2,
            // KTypeIDIn shows KtypeID, and STypeID shows BranchId2.
            string ktypeid2 = "211,221,223,226,222,225";
            string strConverSql = string.Empty;
            string strWhere = string.Empty;

            // Both ends of the date range are inclusive.
            strWhere += " And a.Date>='" + EscapeSql(json.BeginDate) + "' AND a.Date<='" + EscapeSql(json.EndDate) + "'  ";

            //单据条件
            if (!string.IsNullOrWhiteSpace(json.BillType))
            {
                // "Sale,Buy" becomes "'Sale','Buy'", which is mapped to voucher type ids through
                // Belrator_BillNameGrasp.
                string strBillType = "'" + EscapeSql(json.BillType).Replace(",", "','") + "'";
                strWhere += " AND  a.vchtype IN (SELECT BillTypeID FROM dbo.Belrator_BillNameGrasp WHERE BillType IN (" + strBillType + "))  ";
            }
            else
            {
                // With no bill type given, the list is limited to the bill types the login has
                // BillQuery=1 for in Belrator_UserLimitMain.
                strWhere += " AND  a.vchtype IN (\r\n                                    SELECT BillTypeID FROM dbo.Belrator_BillNameGrasp WHERE BillType IN\r\n                                        (SELECT LimitID FROM dbo.Belrator_UserLimitMain\r\n                                                WHERE LoginID='" + EscapeSql(json.LoginID) + "' AND  BillQuery=1 ) )  ";
            }
            //预计到货时间
            if (!string.IsNullOrWhiteSpace(json.ArriveBeginDate) && !string.IsNullOrWhiteSpace(json.ArriveEndDate))
            {
                // The arrival-date filter applies only when both dates are given. If either is
                // blank, there is no arrival filter.
                strWhere += " AND a.todate>='" + EscapeSql(json.ArriveBeginDate) + "' AND a.todate<='" + EscapeSql(json.ArriveEndDate) + "'";
            }

            //1,基本条件查询
            strWhere += "AND a.ktypeid like '" + EscapeSql(json.KTypeID) + "%'  AND a.etypeid like '" + EscapeSql(json.ETypeID) + "%'  AND a.Dtypeid like '" + EscapeSql(json.DTypeID) + "%'\r\n                                    AND a.Number like '%" + EscapeSql(json.BillCode) + "%'   AND  (a.comment like  '%" + EscapeSql(json.Comment) + "%'   OR  a.Summary like '%" + EscapeSql(json.Comment) + "%' )\r\n                                    AND a.btypeid  like '%" + EscapeSql(json.BTypeID) + "%'  ";

            ///单据大类
            switch (json.Business)
            {
                case "OrderBill":  //订单 条件匹配
                    if (!string.IsNullOrWhiteSpace(json.STypeID))
                    {
                        // The store list may match either BranchId or BranchId2. The two generated
                        // clauses are joined with OR inside one bracket.
                        strWhere += " AND ( " + StrConverToWhereLikes("", "a.BranchId", json.STypeID) + StrConverToWhereLikes("OR", "a.BranchId2", json.STypeID) + " ) ";
                    }

                    // OrderState "0" or blank means no filter. "1" selects open orders (IsOver=0),
                    // and any other value selects finished ones.
                    if (!string.IsNullOrWhiteSpace(json.OrderState) && json.OrderState != "0")
                    {
                        strWhere += " and a.IsOver =" + (json.OrderState == "1" ? "0" : "1");
                    }
                    string sqlPtype2 = "";
                    if (!string.IsNullOrEmpty(json.PTypeID)) //根据商品条件缩小
                    {
                        // The product subquery embeds strWhere as it stands at this point, with
                        // "a" now meaning the inner DlyNdxOrder. Filters added after this line
                        // would not reach it.
                        sqlPtype2 = " and  a.vchcode in ( Select a.Vchcode from DlyNdxOrder a,BakDlyOrder b Where a.Vchcode=b.Vchcode and b.PtypeId like '" + EscapeSql(json.PTypeID) + "%' " + strWhere + "  )";
                    }
                    // Bill totals come from BakDlyOrder, summed per Vchcode. Orders with no detail
                    // rows show BillTotal 0. OrderState is 1 when IsOver is 0 and 2 otherwise.
                    strConverSql = @"SELECT '' DispatchUserID,'' DispatchUserName,'' CheckUserID,'' CheckUserName,a.IfAudit ifAuditState,a.Vchcode BillID,VchType BillTypeID,Number BillCode,Date BillDate,a.ToDate ArriveDate,
                                            CASE WHEN VchType IN (" + ktypeid2 + @")  THEN a.KtypeId2 ELSE KtypeID END KtypeID,
                                            CASE WHEN VchType IN (" + ktypeid2 + @")  THEN KtypeID ELSE a.KtypeId2 END KTypeIDIn,
                                            CASE WHEN VchType IN (" + ktypeid2 + @")  THEN a.BranchId2 ELSE a.BranchId END STypeID,
                                            InputNo GraspUserID,BtypeID,DtypeID,EtypeId,Qty BillQty,ISNULL(t.BillTotal,0) BillTotal,'' CheckState,
                                            Summary Explain,Comment,1 AccountState,case when a.IsOver=0 then 1 else 2 end OrderState
                                        FROM dbo.DlyNdxOrder a 
                                        LEFT JOIN (SELECT SUM(Total) BillTotal,SUM(Qty) Qty,Vchcode BillID FROM dbo.BakDlyOrder GROUP BY Vchcode )T ON t.BillID=a.Vchcode
                                        Where 1=1 " + strWhere + sqlPtype2;
                    break;
                case "CheckBill":
                    if (!string.IsNullOrEmpty(json.PTypeID)) //根据商品条件缩小
                    {
                        // The product filter is appended to strWhere itself, so it also narrows
                        // the outer query. Its subquery copies only the conditions built before
                        // it, because the draft and store filters are added afterwards.
                        strWhere += " AND  a.vchcode IN ( Select a.Vchcode from DlyNdx a,bakdly b WHERE a.Vchcode=b.Vchcode and a.vchtype in (212,215,218,230) and b.PtypeId like '" + EscapeSql(json.PTypeID) + "%' " + strWhere + "  )";
                    }

                    // CheckState "0" and any value other than "2", including null, both select
                    // draft 4 and type-230 draft 1. "0" adds draft 2. "2" selects posted bills
                    // with CheckAndAccept not 2 and redold 'F'.
                    if (json.CheckState == "0")//暂存
                    {
                        strWhere += " AND (a.draft in (4,2) OR (a.vchtype=230 and a.draft=1)) ";
                    }
                    else if (json.CheckState == "2")//已完成
                    {
                        strWhere += "  AND a.draft =2 and a.CheckAndAccept<>2 and a.redold='F' ";
                    }
                    else//调拨中
                    {
                        strWhere += "  AND (a.draft =4 or (a.vchtype=230 and a.draft=1))  ";
                    }

                    // STypeID matches the BranchId2 side and STypeIDIn matches the BranchId side.
                    if (!string.IsNullOrWhiteSpace(json.STypeID))//部分功能的门店一个从移动库存使用用调入方
                    {
                        strWhere += StrConverToWhereLikes("a.BranchId2", json.STypeID);
                    }
                    if (!string.IsNullOrWhiteSpace(json.STypeIDIn))//部分功能的门店一个从移动库存使用用调入方
                    {
                        strWhere += StrConverToWhereLikes("a.BranchId", json.STypeIDIn);
                    }
                    // The value "无" counts as no check date. With an end date the filter is an
                    // inclusive range. Without one, checkdate must equal CheckDate exactly.
                    if (!string.IsNullOrWhiteSpace(json.CheckDate) && json.CheckDate != "无")
                    {
                        if (!string.IsNullOrWhiteSpace(json.CheckEndDate))
                        {
                            strWhere += " and a.checkdate >= '" + EscapeSql(json.CheckDate) + "' AND a.checkdate<='" + EscapeSql(json.CheckEndDate) + "'";
                        }
                        else
                        {
                            strWhere += " and a.checkdate = '" + EscapeSql(json.CheckDate) + "'";
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(json.KTypeIDIn))
                    {
                        strWhere += " AND a.Ktypeid2 = '" + EscapeSql(json.KTypeIDIn) + "'";
                    }

                    // Dispatch and check user names come from Employee through InputNO1 and
                    // InputNO2. For type 230, output CheckState is 2 when Draft is 2, and 1
                    // otherwise. For other types it is 1 when Draft is 4, and 2 otherwise. The
                    // warehouse permission is applied to both KtypeID and KtypeId2.
                    strConverSql = @" SELECT InputNO1 DispatchUserID,ISNULL(DispatchUserName,'') DispatchUserName,InputNO2 CheckUserID,ISNULL(CheckUserName,'') CheckUserName,
                                                '' ifAuditState,Vchcode BillID,VchType BillTypeID,Number BillCode,Date BillDate,'' ArriveDate,InputNo GraspUserID,
                                                CASE WHEN VchType IN (" + ktypeid2 + @")  THEN a.BranchId2 ELSE a.BranchId END STypeID,
                                                CASE WHEN VchType IN (" + ktypeid2 + @",17)  THEN a.KtypeId2 ELSE KtypeID END KtypeID,
                                                CASE WHEN VchType IN (" + ktypeid2 + @",17)  THEN KtypeID ELSE a.KtypeId2  END KTypeIDIn,
                                                BtypeID,DtypeID,EtypeId,Qty BillQty,Total BillTotal,CASE WHEN VchType=230 THEN CASE WHEN Draft=2 THEN 2 ELSE 1 END  ELSE CASE WHEN Draft=4 THEN 1 ELSE 2 END  END 
                                                CheckState,Summary Explain,Comment,
                                                CASE WHEN Draft=2 OR (Vchtype IN (218,212) AND Draft = 4) THEN 1 ELSE 0 END  AccountState,2 OrderState
	                                    FROM  DlyNdx a
                                                    LEFT JOIN (SELECT TypeId,FullName DispatchUserName FROM  dbo.Employee) T1 ON T1.TypeId=a.InputNO1
                                                    LEFT JOIN (SELECT TypeId,FullName CheckUserName FROM  dbo.Employee) T2 ON T2.TypeId=a.InputNO2
	                                    WHERE VchType IN (212,215,218,230) " + strWhere + GetLimitSqlStr("a.KtypeID", "KNum", json.LoginID) + GetLimitSqlStr("a.KtypeId2", "KNum", json.LoginID);
                    break;
                case "DraftBill":
                case "AccountBill":    //暂存单、记账单
                    // The detail table matters only in the product subquery. It is bakdly for
                    // DraftBill and dlydata for AccountBill.
                    string strTable = " bakdly b ";
                    if (json.Business == "AccountBill")
                    {
                        strTable = " dlydata b ";
                    }

                    if (!string.IsNullOrWhiteSpace(json.STypeID))
                    {
                        strWhere += " AND ( " + StrConverToWhereLikes("", "a.BranchId", json.STypeID) + StrConverToWhereLikes("OR", "a.BranchId2", json.STypeID) + " ) ";
                    }

                    // AccountBill keeps Draft=2 and DraftBill keeps Draft=1. Both add these
                    // conditions before sqlPtype copies strWhere, so the subquery carries them
                    // too.
                    if (json.Business == "AccountBill")
                    {
                        strWhere += " AND a.Draft=2 ";
                    }
                    else
                    {
                        strWhere += " AND a.Draft=1";
                    }
                    string sqlPtype = "";

                    if (!string.IsNullOrEmpty(json.PTypeID)) //根据商品条件缩小
                    {
                        sqlPtype = " and  a.vchcode in ( Select a.Vchcode from DlyNdx a," + strTable + " Where a.Vchcode=b.Vchcode and b.PtypeId like '" + EscapeSql(json.PTypeID) + "%' " + strWhere + "  )";
                    }

                    // Types 232, 230 and 224 are excluded, and only Redold 'F' rows are kept.
                    // AccountState is the literal 1 for AccountBill and 0 for DraftBill.
                    strConverSql = @"SELECT '' DispatchUserID,'' DispatchUserName,'' CheckUserID,'' CheckUserName,'' ifAuditState,a.Vchcode BillID,VchType BillTypeID,Number BillCode,Date BillDate,'' ArriveDate,
                                            CASE WHEN VchType IN (" + ktypeid2 + @")  THEN a.BranchId2 ELSE a.BranchId END STypeID,
                                            CASE WHEN VchType IN (" + ktypeid2 + @",17)  THEN a.KtypeId2 ELSE KtypeID END KtypeID,
                                            CASE WHEN VchType IN (" + ktypeid2 + @",17)  THEN KtypeID ELSE a.KtypeId2 END KTypeIDIn,
	                                        InputNo GraspUserID,BtypeID,DtypeID,EtypeId,Qty BillQty,ISNULL(Total,0) BillTotal,
                                            CASE WHEN VchType=230 THEN CASE WHEN Draft=2 THEN 2 ELSE 1 END  ELSE CASE WHEN Draft=4 THEN 1 ELSE 2 END  END  CheckState,
	                                        Summary Explain,Comment," + (json.Business == "AccountBill" ? "1" : "0") + @" AccountState,'2' OrderState
                                        FROM dbo.DlyNdx a
                                        Where 1=1 and a.VchType not in (232,230,224)  AND a.Redold = 'F' " + strWhere + sqlPtype;
                    break;
                default:  //通知单: this edition lists none, so there is no inner query to page
                    return new DataTable();

            }

            // The outer query turns ids into names, with ISNULL giving '' where no match exists.
            // AuditState is '2' when the inner ifAuditState is 2. Otherwise it is '0' with no
            // AuditingBill row, '1' when IfAudit is 0, and '2' for any other IfAudit. SourceBillID
            // and SourceBillCode both repeat BillID. Partner and warehouse permission filters
            // apply to every category.
            string sqlCommon = @"SELECT t.*,
                                t.BillID SourceBillID,wbg.BillName SourceBillType,t.BillID SourceBillCode,
                                ISNULL(br.FullName,'') STypeName,ISNULL(br.UserCode,'') STypeCode,
                                ISNULL(bt.FullName,'') BTypeName,ISNULL(bt.UserCode,'') BTypeCode,
                                ISNULL(st.FullName,'') KTypeName,ISNULL(st.UserCode,'') KTypeCode,
                                ISNULL(stIn.FullName,'') KTypeNameIn,ISNULL(stIn.UserCode,'') KTypeCodeIn,
                                ISNULL(dp.FullName,'') DTypeName,ISNULL(dp.UserCode,'') DTypeCode,
                                ISNULL(el.FullName,'') ETypeName,ISNULL(el.UserCode,'') ETypeCode,
                                ISNULL(el2.FullName,'') GraspUserName,wbg.BillName BillName,wbg.BillType,
                                CASE WHEN T.ifAuditState=2 THEN '2' ELSE 
                                    CASE WHEN ab.IfAudit IS NULL THEN '0' WHEN  ab.IfAudit=0 THEN '1' ELSE '2' END
                                END AuditState
                            FROM (" + strConverSql + @" )  T
                                LEFT JOIN Branch br ON br.BranchID=t.STypeID
                                LEFT JOIN Btype bt ON bt.TypeId=t.BtypeID
                                LEFT JOIN Stock st ON st.TypeId=t.KtypeID
                                LEFT JOIN Stock stIn ON stIn.TypeId=t.KTypeIDIn
                                LEFT JOIN Department dp ON dp.TypeId=t.DtypeID
                                LEFT JOIN Employee el ON el.TypeId=t.EtypeId
                                LEFT JOIN AuditingBill ab on ab.VchCode=T.BillID
                                LEFT JOIN VchType vc on vc.Vchtype=T.BillTypeID
                                LEFT JOIN Employee el2 ON el2.TypeId=t.GraspUserID
                                LEFT JOIN Belrator_BillNameGrasp wbg on wbg.BillTypeID=T.BillTypeID
                            WHERE 1=1 " + GetLimitSqlStr("T.BtypeID", "BNum", json.LoginID) + GetLimitSqlStr("T.KtypeID", "KNum", json.LoginID);

            // Convert.ToInt32 gives 0 for a null CountNub and throws on non-numeric text.
            Dictionary<string, object> pageDict = new Dictionary<string, object>() { ["isNeedPaging"] = true, ["startIndex"] = Convert.ToInt32(json.CountNub), ["pageLength"] = 50 };
            return SQLDBManger.getDbHelper(json.DbName).Sql_table(sqlCommon, pageDict);
        }

        /// <summary>
        /// 获取单据类型显示的支付方式详情
        /// </summary>
        /// <param name="billtype"></param>
        /// <param name="IsBusiness"></param>
        /// <param name="billID"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public override DataTable GetBillHeadPayInfo(string billtype, string IsBusiness, string billID, string dbName)
        {
            // Only DraftBill and AccountBill views that are not collection or pay bills get
            // payment lines. Every other case returns a table with no columns.
            if (billtype == "CollectionBill" || billtype == "PayBill" || (IsBusiness != "DraftBill" && IsBusiness != "AccountBill"))
            {
                return new DataTable();
            }
            string tableName = "";
            string wherestr = "";
            // By default, rows with UsedType 1 or 2 are kept. Fixed-asset, cash and money bills
            // keep only UsedType '2'.
            string Where = " (UsedType=1 Or UsedType=2) and ";//UsedType为财务用途 1、财务明细显示  2、财务核算显示//1 经营流水  2 财务核算

            // Drafts read BakDly and leave out rows with a nonzero VipCardID. Posted bills read
            // DlyA.
            if (IsBusiness == "DraftBill")
            {
                tableName = " BakDly";
                wherestr = " and VipCardID=0";
            }
            else if (IsBusiness == "AccountBill")
            {
                tableName = " DlyA ";
            }
            if (billtype == "FixedAssetsBuy" || billtype == "FixedAssetsSell" || billtype == "CashBill" || billtype == "MoneyBill")
            {
                Where = " UsedType='2' and ";//UsedType为财务用途 1、财务明细显示  2、财务核算显示//1 经营流水  2 财务核算
            }
            // The Vchcode test sits in the JOIN, so rows from other vouchers join to NULL. The
            // WHERE test on b.TypeID then rejects them, because NULL != value is not true, which
            // leaves only this bill's rows. PayTotal keeps its sign for voucher types 12 and 100
            // and is made absolute otherwise. DISTINCT merges lines that are identical in every
            // selected column.
            string sqlCommon = @" SELECT  DISTINCT  '' Comment,a.AtypeId PayID, CASE WHEN (a.vchtype = '12' OR a.vchtype = '100') THEN CAST(a.Total AS DECIMAL(20, 8))
                                              ELSE ABS(CAST(a.Total AS DECIMAL(20, 8))) END PayTotal, b.FullName PayName,
                                              CASE WHEN  b.TypeID='0000299999'  THEN '3'  WHEN b.TypeID='0000100888' THEN '2'  WHEN b.TypeID='0000200888' THEN '1'   ELSE  '0' END as PayType  
                                         FROM
                                            " + tableName + @" a
                                            LEFT JOIN dbo.Atype b ON a.AtypeId = b.TypeID And  a.Vchcode='" + EscapeSql(billID) + @"'
                                         WHERE
                                            " + Where + @"
                                            b.TypeID != '0000100001'
                                            " + wherestr + @"
                                            AND a.AtypeId <> '0000200001'
                                            AND a.Total <> '0'
                                            AND AtypeId <> '0000100005'
                                            AND AtypeId <> '0000300001'
                                            AND AtypeId <> '0000400001'
                                            AND AtypeId <> '000030000200004'";
            return SQLDBManger.getDbHelper(dbName).Query(sqlCommon).Tables[0];
        }

        /// <summary>
        /// 转义拼入SQL字符串常量的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(object value)
        {
            // Convert.ToString turns null into "". Each quote is doubled, so "O'Neil" becomes
            // "O''Neil". No other character is changed, so the result belongs inside a quoted SQL
            // literal.
            return Convert.ToString(value).Replace("'", "''");
        }

    }
}
