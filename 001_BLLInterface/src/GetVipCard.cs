/*
 * Turns member-card queries into lists of string-only models for the phone API. Most public
 * methods pick a version-specific interface with
 * PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName), run one query on it and copy the
 * returned DataTable rows field by field into the nested model classes, calling ToString on each
 * value. GetVipCardConsumption, GetVipCardBirthday and GetFZVipCardConsumptionDetail page the rows
 * in memory with the same offset formula. The two consumption methods also add any missing columns
 * first, and return one summary object whose totals cover all rows, not just the page. The class
 * keeps no state between calls.
 */
using Model.JsonClass;
using System;
using System.Collections.Generic;
using DBUtility;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    public class GetVipCard
    {
        /// <summary>
        /// Lists member cards for the request; json.EditionName chooses the interface and the whole
        /// json goes to its GetVipCard. Every listed column must exist in the returned table,
        /// because a missing one makes the row indexer throw and the failure lands in the catch.
        /// </summary>
        public ResponseJson GetList(GetVipCardRootObject json)
        {
            ResponseJson res = new ResponseJson();
            try
            {
                List<VipCard> lis = new List<VipCard>();
                foreach (System.Data.DataRow row in PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetVipCard(json).Rows)
                {
                    lis.Add(new VipCard()
                    {
                        AllowStored = row["AllowStored"].ToString(),
                        Birthday = row["Birthday"].ToString(),
                        CardID = row["CardID"].ToString(),
                        CardNo = row["CardNo"].ToString(),
                        CardType = row["CardType"].ToString(),
                        CardTypeID = row["CardTypeID"].ToString(),
                        CardTypeName = row["CardTypeName"].ToString(),
                        Comment = row["Comment"].ToString(),
                        Deleted = row["Deleted"].ToString(),
                        Discount = row["Discount"].ToString(),
                        DiscountMode = row["DiscountMode"].ToString(),
                        DiscountType = row["DiscountType"].ToString(),
                        HolderName = row["HolderName"].ToString(),
                        HolderTel = row["HolderTel"].ToString(),
                        Integral = row["Integral"].ToString(),
                        MakeDate = row["MakeDate"].ToString(),
                        PriceType = row["PriceType"].ToString(),
                        State = row["State"].ToString(),
                        StateName = row["StateName"].ToString(),
                        StoredTotal = row["StoredTotal"].ToString(),
                        STypeID_ = row["STypeID_"].ToString(),
                        STypeName = row["STypeName"].ToString(),
                        SumIntegral = row["SumIntegral"].ToString(),
                        SumTotal = row["SumTotal"].ToString(),
                        ValidDate = row["ValidDate"].ToString(),
                    });
                }
                // Success is set to "1" only after every row is mapped; a failure part-way leaves
                // ResData unset and drops the partial list.
                res.ResData = lis;
                res.Success = "1";
            }
            catch (Exception ex)
            {
                // On an exception only MsgType carries the message; Success and ResData keep
                // whatever a new ResponseJson starts with.
                res.MsgType = ex.Message;
            }

            return res;
        }

        /// <summary>
        /// Records a recharge on a card through the edition's interface and returns its string
        /// result unchanged. EditionName only selects the interface and is not passed on, while
        /// every other argument is passed in the same order.
        /// </summary>
        public string VipCardRecharge(string DbName, string EditionName, string CardNO, string ETypeID_,
            string STypeID_, string PayAtypeID_, string PayMoney, string Preferential, string Comment,
            string LoginID,string BillCode)
        {



            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).VipCardRecharge(DbName, CardNO, ETypeID_,
                                  STypeID_, PayAtypeID_, PayMoney, Preferential, Comment, LoginID,BillCode);

        }

        /// <summary>
        /// Lists recharge records for a card. CountNub goes to the interface with the dates, so no
        /// paging happens here, and a query exception reaches the caller because there is no
        /// try/catch.
        /// </summary>
        public List<GetVipCardRechargeModel> GetVipCardRecharge(string DbName, string EditionName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CountNub)
        {
            List<GetVipCardRechargeModel> arr = new List<GetVipCardRechargeModel>();
            foreach (System.Data.DataRow row in PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetVipCardRecharge(DbName, VipCardCode, LoginId, StratDate, EndDate, CountNub).Rows)
            {
                // Source and model names differ here: TYpeName feeds CardType, Data feeds billdate
                // and FillMoney feeds cztotal.
                arr.Add(new GetVipCardRechargeModel()
                {
                    cardno = row["CardNo"].ToString(),
                    CardType = row["TYpeName"].ToString(),
                    billdate = row["Data"].ToString(),
                    cztotal = row["FillMoney"].ToString(),
                    total = row["total"].ToString(),
                    comment = row["Comment"].ToString(),
                });
            }
            return arr;

        }

        /// <summary>
        /// 获取会员卡消费查询
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="EditionName"></param>
        /// <param name="VipCardCode"></param>
        /// <param name="LoginId"></param>
        /// <param name="StratDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="CountNub"></param>
        /// <returns></returns>
        public List<SumGetVipCardConsumptionModel> GetVipCardConsumption(string DbName, string EditionName, string VipCardCode, string LoginId, string StratDate, string EndDate, string CardType, string VipCardName, string VipCardPhone, string CountNub)
        {
            List<SumGetVipCardConsumptionModel> arr = new List<SumGetVipCardConsumptionModel>();
            // nmodel is the single summary returned in arr; both return paths add exactly this one
            // object.
            SumGetVipCardConsumptionModel nmodel = new SumGetVipCardConsumptionModel();
            var bodylist = new List<GetVipCardConsumptionModel>();//存储body列表数据
            BasePhoneInterface ipInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);

            // The raw consumption table goes through Billtype.GetBillTypeName with the edition
            // name before use, and the row loop below reads a BillTypeName column from the table
            // that call returns.
            System.Data.DataTable data =  Billtype.GetBillTypeName(EditionName, ipInterface.GetVipCardConsumption(DbName, VipCardCode, LoginId, StratDate, EndDate, CardType, VipCardName, VipCardPhone));
            // Missing columns are added before any row is read, so the reads and the sum below do
            // not fail on a table that lacks them; an added column is empty in every row and maps
            // to "".
            if (!data.Columns.Contains("VipCardName"))
            {
                data.Columns.Add("VipCardName", typeof(string));
            }
            if (!data.Columns.Contains("CZTotal"))
            {
                // CZTotal is added as decimal so that Compute can sum it; the other padded columns
                // are plain strings.
                data.Columns.Add("CZTotal", typeof(decimal));
            }
            if (!data.Columns.Contains("SumTotal"))
            {
                data.Columns.Add("SumTotal", typeof(string));
            }
            if (!data.Columns.Contains("CardTypename"))
            {
                data.Columns.Add("CardTypename", typeof(string));
            }
            if (!data.Columns.Contains("BillID"))
            {
                data.Columns.Add("BillID", typeof(string));
            }
            if (!data.Columns.Contains("BillType"))
            {
                data.Columns.Add("BillType", typeof(string));
            }

            int All = data.Rows.Count;
            int nLower;
            int nMaximum;

            try
            {
                // CountNub is a 1-based page number. Page 1 takes rows 0 to 17 (18 rows); page n
                // after that starts at 20(n-1)-2 and stops before 20n-2, so page 2 is rows 18 to
                // 37 and page 3 is rows 38 to 57, which keeps the pages contiguous.
                int nNum = int.Parse(CountNub);
                if (nNum == 1)  //首页
                {
                    nLower = 0;
                    nMaximum = 18;
                }
                else
                {
                    nLower = 20 * (nNum - 1) - 1 - 1;
                    nMaximum = (20 * nNum) - 1 - 1;

                }

                //如果求的数大于总数，则无数据
                if (nLower > All)
                {
                    // A start past the row count returns one summary with an empty BodyList and no
                    // totals set; a start equal to the count falls through, and the loop below
                    // adds nothing.
                    nmodel.BodyList = new List<GetVipCardConsumptionModel>();
                    arr.Add(nmodel);
                    return arr;
                }

                // The end is clamped to the row count; for example, page 2 of 25 rows reads rows
                // 18 to 24.
                if (nMaximum > All)
                {
                    nMaximum = All;
                }
            }
            catch
            {
                // A CountNub that is null, not a number or out of int range lands here and returns
                // every row unpaged.
                nLower = 0;
                nMaximum = data.Rows.Count;
            }
            for (int i = nLower; i < nMaximum; i++)
            {
                // DataTable lookups by name fall back to a case-insensitive match when no column
                // has the exact case, so names such as CardTypename find the column however the
                // source spells it.
                bodylist.Add(new GetVipCardConsumptionModel()
                {
                    BillID = data.Rows[i]["BillID"].ToString(),
                    BillType = data.Rows[i]["BillTypeName"].ToString(),
                    cardno = data.Rows[i]["cardno"].ToString(),
                    CardType = data.Rows[i]["cardType"].ToString(),
                    billdate = data.Rows[i]["billDate"].ToString(),
                    billname = data.Rows[i]["billName"].ToString(),
                    billcode = data.Rows[i]["billCode"].ToString(),
                    CardTypeName = data.Rows[i]["CardTypename"].ToString(),
                    qty = data.Rows[i]["qty"].ToString(),
                    total = data.Rows[i]["total"].ToString(),
                    VipCardName = data.Rows[i]["VipCardName"].ToString(),
                    CZTotal = data.Rows[i]["CZTotal"].ToString(),
                    SumTotal = data.Rows[i]["SumTotal"].ToString(),
                    comment = data.Rows[i]["comment"].ToString(),
                });
            }

            if (data.Rows.Count > 0)
            {
                // SumConsumeTotal is read from the first row's SumTotal whatever page is asked
                // for, and it is "0" when the table is empty.
                nmodel.SumConsumeTotal = data.Rows[0]["SumTotal"].ToString();
            }
            else
            {
                nmodel.SumConsumeTotal = "0";
            }
            // SumCZTotal sums CZTotal over all rows, not only the page, because the "true" filter
            // selects every row. An empty table or an all-null column gives DBNull, which becomes
            // "".
            nmodel.SumCZTotal = data.Compute("sum(CZTotal)", "true").ToString();
            nmodel.BodyList = bodylist;
            arr.Add(nmodel);
            return arr;

        }

        /// <summary>
        /// Lists the cards that the interface's GetVipCardBirthday returns for STypeID_ and the
        /// BeginDate to EndDate range, paged by CountNub with the same offsets as
        /// GetVipCardConsumption.
        /// </summary>
        public List<GetVipCardBirthdayModel> GetVipCardBirthday(string DbName, string EditionName, string STypeID_, string BeginDate, string EndDate, string CountNub)
        {
            List<GetVipCardBirthdayModel> arr = new List<GetVipCardBirthdayModel>();
            System.Data.DataTable data = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetVipCardBirthday(DbName, STypeID_, BeginDate, EndDate);

            int All = data.Rows.Count;
            int nLower;
            int nMaximum;

            try
            {
                int nNum = int.Parse(CountNub);
                if (nNum == 1)  //首页
                {
                    nLower = 0;
                    nMaximum = 18;
                }
                else
                {
                    nLower = 20 * (nNum - 1) - 1-1;
                    nMaximum =( 20 * nNum)-1-1;

                }

                //如果求的数大于总数，则无数据
                if (nLower > All)
                {
                    // Past the end this returns an empty list, not a summary object, because this
                    // method returns the card rows directly.
                    return arr;
                }

                if (nMaximum > All)
                {
                    nMaximum = All;
                }
            }
            catch
            {
                // An unparseable CountNub returns all rows.
                nLower = 0;
                nMaximum = data.Rows.Count;
            }

            // Padding guarantees that the VipCardName read below succeeds when the source lacks
            // that column.
            if (!data.Columns.Contains("VipCardName"))
            {
                data.Columns.Add("VipCardName", typeof(string));
            }
            if (!data.Columns.Contains("CZTotal"))
            {
                data.Columns.Add("CZTotal", typeof(string));
            }
            if (!data.Columns.Contains("SumTotal"))
            {
                data.Columns.Add("SumTotal", typeof(string));
            }
            string tempstrstate = "";
            for (int i = nLower; i < nMaximum; i++)
            {
                // CardState codes 0 to 3 map to the labels disabled (停用), enabled (启用), reported
                // lost (挂失) and voided (作废); the raw code is also returned in CardState.
                if (data.Rows[i]["CardState"].ToString() == "0")
                {
                    tempstrstate = "停用";
                }
                else if (data.Rows[i]["CardState"].ToString() == "1")
                {
                    tempstrstate = "启用";
                }
                else if (data.Rows[i]["CardState"].ToString() == "2")
                {
                    tempstrstate = "挂失";
                }
                else if (data.Rows[i]["CardState"].ToString() == "3")
                {
                    tempstrstate = "作废";
                }
                arr.Add(new GetVipCardBirthdayModel()
                {

                    VipCardCode = data.Rows[i]["VipCardCode"].ToString(),
                    CardActivateDate = data.Rows[i]["CardActivateDate"].ToString(),
                    VipCardName = data.Rows[i]["VipCardName"].ToString(),
                    VipCardPhone = data.Rows[i]["VipCardPhone"].ToString(),
                    CardType = data.Rows[i]["CardType"].ToString(),
                    CardState = data.Rows[i]["CardState"].ToString(),
                    CardholderAddress = data.Rows[i]["CardholderAddress"].ToString(),
                    CardholderID = data.Rows[i]["CardholderID"].ToString(),
                    Birthday = data.Rows[i]["Birthday"].ToString(),
                    CardStateName = tempstrstate,
                    CardholderOrganization = data.Rows[i]["CardholderOrganization"].ToString(),
                });
            }

            return arr;

        }
        /// <summary>
        /// 获取服装会员卡消费明细
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="EditionName"></param>
        /// <param name="LoginID"></param>
        /// <param name="BillType"></param>
        /// <param name="BillID"></param>
        /// <param name="CountNub"></param>
        /// <returns></returns>
        public List<SumGetFZVipCardConsumptionModel> GetFZVipCardConsumptionDetail(string DbName, string EditionName, string LoginID, string BillType, string BillID, string CountNub)
        {
            List<SumGetFZVipCardConsumptionModel> arr = new List<SumGetFZVipCardConsumptionModel>();
            SumGetFZVipCardConsumptionModel nmodel = new SumGetFZVipCardConsumptionModel();
            var bodylist = new List<GetFZVipCardConsumptionModel>();//存储body列表数据

            BasePhoneInterface ipInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // The request's BillType is converted with Billtype.ConverToGraspBillID before the
            // detail query, which receives the converted value with LoginID and BillID.
            string sbilltype = Billtype.ConverToGraspBillID(BillType, DbName);
            System.Data.DataTable data = ipInterface.GetFZVipCardConsumptionDetail(DbName, LoginID, sbilltype, BillID);
            // Padding here lets the vipcardname read below succeed through the case-insensitive
            // lookup when the source lacks that column.
            if (!data.Columns.Contains("VipCardName"))
            {
                data.Columns.Add("VipCardName", typeof(string));
            }
            if (!data.Columns.Contains("CZTotal"))
            {
                data.Columns.Add("CZTotal", typeof(string));
            }
            if (!data.Columns.Contains("SumTotal"))
            {
                data.Columns.Add("SumTotal", typeof(string));
            }
            if (!data.Columns.Contains("CardTypename"))
            {
                data.Columns.Add("CardTypename", typeof(string));
            }

            int All = data.Rows.Count;
            int nLower;
            int nMaximum;

            try
            {
                // Paging uses the same page-1 and 20-per-page offsets as the other list methods,
                // with the same clamping and the same fallback to all rows.
                int nNum = int.Parse(CountNub);
                if (nNum == 1)  //首页
                {
                    nLower = 0;
                    nMaximum = 18;
                }
                else
                {
                    nLower = 20 * (nNum - 1) - 1-1;
                    nMaximum = (20 * nNum)-1-1;

                }

                //如果求的数大于总数，则无数据
                if (nLower > All)
                {
                    // Past the end the summary comes back with an empty BodyList and neither sum
                    // set.
                    nmodel.BodyList = new List<GetFZVipCardConsumptionModel>();
                    arr.Add(nmodel);
                    return arr;
                }

                if (nMaximum > All)
                {
                    nMaximum = All;
                }
            }
            catch
            {
                nLower = 0;
                nMaximum = data.Rows.Count;
            }

            for (int i = nLower; i < nMaximum; i++)
            {
                bodylist.Add(new GetFZVipCardConsumptionModel()
                {
                    BillID = data.Rows[i]["vchcode"].ToString(),
                    BillType = data.Rows[i]["billname"].ToString(),
                    BillDate = data.Rows[i]["billdate"].ToString(),
                    VipCardCode = data.Rows[i]["cardno"].ToString(),
                    CardHolder = data.Rows[i]["vipcardname"].ToString(),
                    PTypeID_ = data.Rows[i]["typeid"].ToString(),
                    PTypeCode = data.Rows[i]["usercode"].ToString(),
                    PTypeName = data.Rows[i]["fullname"].ToString(),
                    Unit = data.Rows[i]["unit"].ToString(),
                    ColorID = data.Rows[i]["colorid"].ToString(),
                    ColorName = data.Rows[i]["ColorName"].ToString(),
                    SizeID = data.Rows[i]["SizeID"].ToString(),
                    SizeName = data.Rows[i]["SizeName"].ToString(),
                    Qty = data.Rows[i]["qty"].ToString(),
                    Price = data.Rows[i]["Price"].ToString(),
                    Total = data.Rows[i]["Total"].ToString(),
                });
            }

            // Both sums cover every row, not only the page: SumConsumeTotal holds the quantity sum
            // and SumCZTotal the amount sum. qty and Total must be numeric columns, because
            // Compute cannot sum a string column.
            nmodel.SumConsumeTotal = data.Compute("sum(qty)", "true").ToString();
            nmodel.SumCZTotal = data.Compute("sum(Total)", "true").ToString();
            nmodel.BodyList = bodylist;
            arr.Add(nmodel);
            return arr;

        }

        /// <summary>
        /// 获取BillCode
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="EditionName"></param>
        /// <param name="LoginID"></param>
        /// <param name="nWork"></param>
        /// <param name="BillType"></param>
        /// <param name="oldBillCode"></param>
        /// <param name="BillDate"></param>
        /// <returns></returns>
        public List<GetGetBillCode> GetGetBillCodeFromGrasp(string DbName, string EditionName, string LoginID, string nWork, string BillType, string oldBillCode, string BillDate)
        {
            // Asks the edition interface for a bill code, passing LoginID, nWork, BillType,
            // oldBillCode and BillDate, and maps each returned row by position.
            List<GetGetBillCode> arr = new List<GetGetBillCode>();
            BasePhoneInterface ipInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            string sbilltype = Billtype.ConverToGraspBillID(BillType, DbName);
            System.Data.DataTable data = new System.Data.DataTable();
            string strmsg = "";
            try
            {
                // Copy detaches the result from the table the interface returned. If the call
                // throws, data stays the empty table created above, the message is kept in strmsg,
                // and the loop adds nothing.
                data = ipInterface.GetGetBillCodeFromGrasp(DbName, LoginID, nWork, BillType, oldBillCode, BillDate).Copy();
            }
            catch (Exception ex)
            {
                strmsg = ex.Message;
            }
            // Each row's first and second columns become ReturnType and ReturnValue by position,
            // so the query's column order matters; a row with fewer than two columns throws.
            for(int i=0;i<data.Rows.Count;i++)
            {
                arr.Add(new GetGetBillCode()
                {
                    ReturnType = data.Rows[i][0].ToString(),
                    ReturnValue = data.Rows[i][1].ToString(),
                    ReturnMsg = strmsg,
                });
            }
            return arr;

        }



        /// <summary>
        /// 获取储值卡信息
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson GetVipStoredCard(ReqJsonGetVipStoredCard json)
        {
            // Validates one stored-value card and returns its balances; the interface gets the
            // whole request, and json.EditionName also selects which interface that is.
            ResponseJson res = new ResponseJson();
            try
            {
                System.Data.DataTable data = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetVipStoredCard(json);
                if (data != null && data.Rows.Count > 0)
                {
                    // Only the first row is checked. The checks run in order, and the first
                    // failure returns with its message in Detail and Success unset: IsAllowAdd "0"
                    // means not a stored-value card (不是储值卡), and a userPass that differs from
                    // PassWord means a wrong password (密码错误).
                    if (data.Rows[0]["IsAllowAdd"].ToString() == "0")
                    {
                        res.Detail = "不是储值卡";
                        return res;
                    }
                    else if (data.Rows[0]["userPass"].ToString() != data.Rows[0]["PassWord"].ToString())
                    {
                        res.Detail = "密码错误";
                        return res;
                    }
                    else if (Convert.ToDateTime(data.Rows[0]["ValidDate"].ToString()) < DateTime.Now.Date)
                    {
                        // A card stays usable through its whole ValidDate day, because the
                        // comparison is with today's date at midnight. A ValidDate that cannot be
                        // parsed throws and ends in the catch.
                        res.Detail = "此卡已到期";
                        return res;
                    }
                    // After those checks the card's StateName must be 启用 (enabled); any other
                    // state is reported as 此卡已 followed by that name, for example 此卡已挂失 for a lost
                    // card.
                    string cardstate = data.Rows[0]["StateName"].ToString();
                    if (cardstate != "启用")
                    {
                        res.Detail = "此卡已" + cardstate;
                        return res;
                    }
                    // Only holder and balance fields go back; the password and validity columns
                    // are not copied.
                    VipStoredCard vipcard = new VipStoredCard()
                    {
                        CardID = data.Rows[0]["CardID"].ToString(),
                        CardNo = data.Rows[0]["CardNo"].ToString(),
                        Comment = data.Rows[0]["Comment"].ToString(),
                        HolderName = data.Rows[0]["HolderName"].ToString(),
                        HolderTel = data.Rows[0]["HolderTel"].ToString(),
                        Integral = data.Rows[0]["Integral"].ToString(),
                        StoredTotal = data.Rows[0]["StoredTotal"].ToString(),
                        SumIntegral = data.Rows[0]["SumIntegral"].ToString(),
                        SumTotal = data.Rows[0]["SumTotal"].ToString(),

                    };
                    res.ResData = vipcard;
                    res.Success = "1";
                }
                else
                {
                    // A null or empty result is reported as card number not found (查询不到此卡号).
                    res.Detail = "查询不到此卡号";
                }

                return res;
            }
            catch (Exception ex)
            {
                // Any exception, including a missing column or an unparseable date, gives Detail
                // 查询失败 (query failed) with the exception text in MsgType.
                res.Detail = "查询失败";
                res.MsgType = ex.Message;
                return res;
            }
        }

        /// <summary>
        /// One member card as returned by GetList. Every value is the ToString of its source
        /// column, so numbers and dates keep the source's text form and nulls become empty strings.
        /// </summary>
        public class VipCard
        {
            public string CardTypeID { get; set; }

            public string CardTypeName { get; set; }

            public string CardType { get; set; }

            public string PriceType { get; set; }

            public string DiscountType { get; set; }

            public string Discount { get; set; }

            public string DiscountMode { get; set; }

            public string AllowStored { get; set; }

            public string CardID { get; set; }

            public string CardNo { get; set; }

            public string STypeID_ { get; set; }

            public string STypeName { get; set; }

            public string HolderName { get; set; }

            public string SumTotal { get; set; }

            public string SumIntegral { get; set; }

            public string StoredTotal { get; set; }

            public string Integral { get; set; }

            public string MakeDate { get; set; }

            public string ValidDate { get; set; }

            public string HolderTel { get; set; }

            public string Birthday { get; set; }

            public string State { get; set; }

            public string StateName { get; set; }

            public string Deleted { get; set; }

            public string Comment { get; set; }
        }

        /// <summary>
        /// Row model for GetVipCardBirthday; CardState keeps the raw code and CardStateName the
        /// label chosen from it.
        /// </summary>
        public class GetVipCardBirthdayModel
        {
            public string VipCardCode { get; set; }

            public string CardActivateDate { get; set; }

            public string VipCardName { get; set; }

            public string VipCardPhone { get; set; }

            public string CardType { get; set; }

            public string CardState { get; set; }

            public string CardStateName { get; set; }

            public string CardholderAddress { get; set; }

            public string CardholderID { get; set; }

            public string Birthday { get; set; }

            public string CardholderOrganization { get; set; }
        }

        /// <summary>
        /// Row model for GetVipCardRecharge; cztotal carries the source's FillMoney column.
        /// </summary>
        public class GetVipCardRechargeModel
        {
            public string cardno { get; set; }

            public string CardType { get; set; }

            public string cztotal { get; set; }

            public string total { get; set; }

            public string comment { get; set; }

            public string billname { get; set; }

            public string billdate { get; set; }
        }

        /// <summary>
        /// Summary for GetVipCardConsumption: the totals span the whole result, while BodyList
        /// holds only the requested page.
        /// </summary>
        public class SumGetVipCardConsumptionModel
        {
            /// <summary>
            /// 消费总计
            /// </summary>
            public string SumConsumeTotal { get; set; }
            /// <summary>
            /// 充值总计
            /// </summary>
            public string SumCZTotal { get; set; }
            /// <summary>
            /// 列表数据集
            /// </summary>
            public List<GetVipCardConsumptionModel> BodyList { get; set; }
        }
        /// <summary>
        /// 会员卡消费
        /// </summary>
        public class GetVipCardConsumptionModel
        {
            public string BillID { get; set; }
            /// <summary>
            /// Holds the type name taken from the BillTypeName column, not a type code.
            /// </summary>
            public string BillType { get; set; }
            public string cardno { get; set; }

            public string CardType { get; set; }

            public string billdate { get; set; }

            public string billname { get; set; }

            public string billcode { get; set; }

            public string qty { get; set; }

            public string total { get; set; }

            public string comment { get; set; }

            public string VipCardName { get; set; }

            public string CZTotal { get; set; }

            public string SumTotal { get; set; }

            public string CardTypeName { get; set; }

        }

        /// <summary>
        /// Result row for GetGetBillCodeFromGrasp; ReturnType and ReturnValue come from the first
        /// two columns of a result row, and ReturnMsg comes from strmsg.
        /// </summary>
        public class GetGetBillCode
        {
            /// <summary>
            /// 返回的类型
            /// </summary>
            public string ReturnType { get; set; }
            /// <summary>
            /// 返回值
            /// </summary>
            public string ReturnValue { get; set; }
            /// <summary>
            /// 此消息
            /// </summary>
            public string ReturnMsg { get; set; }
        }

        /// <summary>
        /// 服装会员卡消费明细请求汇总
        /// </summary>
        public class SumGetFZVipCardConsumptionModel
        {
            /// <summary>
            /// 数量总计
            /// </summary>
            public string SumConsumeTotal { get; set; }
            /// <summary>
            /// 金额总计
            /// </summary>
            public string SumCZTotal { get; set; }
            /// <summary>
            /// 列表数据集
            /// </summary>
            public List<GetFZVipCardConsumptionModel> BodyList { get; set; }
        }

        /// <summary>
        /// 服装会员卡消费
        /// </summary>
        public class GetFZVipCardConsumptionModel
        {
            /// <summary>
            /// Filled from the source's vchcode column, while BillType is filled from billname.
            /// </summary>
            public string BillID { get; set; }
            public string BillType { get; set; }

            public string BillDate { get; set; }

            public string VipCardCode { get; set; }

            /// <summary>
            /// Read from the vipcardname column, which GetFZVipCardConsumptionDetail pads in when
            /// the source lacks it.
            /// </summary>
            public string CardHolder { get; set; }
            public string PTypeID_ { get; set; }
            public string PTypeCode { get; set; }

            public string PTypeName { get; set; }

            public string Unit { get; set; }
            public string ColorID { get; set; }

            public string ColorName { get; set; }

            public string SizeID { get; set; }

            public string SizeName { get; set; }

            public string Qty { get; set; }

            public string Price { get; set; }

            public string Total { get; set; }
        }

        /// <summary>
        /// Balances returned by GetVipStoredCard once all its checks pass.
        /// </summary>
        public class VipStoredCard
        {
            public string CardID { get; set; }

            public string CardNo { get; set; }

            public string HolderName { get; set; }

            public string HolderTel { get; set; }

            public string SumTotal { get; set; }

            public string SumIntegral { get; set; }

            public string Integral { get; set; }

            public string StoredTotal { get; set; }

            public string Comment { get; set; }
        }


    }
}
