/*
 * Serves the WeChat front end by resolving a data-access implementation from the edition name
 * through PhoneInterfaceManger.getPhoneInterfaceVersion on each call, running one query and
 * mapping the resulting DataTable into small return models. Most list methods share one pattern: a
 * null or empty table yields an empty list, otherwise every row becomes one object built from
 * fixed column names. A few methods add logic of their own: department paging by page number, a
 * per-user daily summary merge, a hand-built limits object string and user-portrait uploads chosen
 * by type. No state is kept between calls.
 */
using DBUtility.PhoneInterface;
using Model.WeChatModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL.Interface
{
    /// <summary>
    /// Holds no fields; each method resolves its data layer anew from the edition name it is given.
    /// </summary>
    public class WeChatBaseBll
    {

        /// <summary>
        /// 获取商品目录列表
        /// </summary>
        public List<Model.WeChatModel.ReturnWhere> GetPtypeList(string DBName, string loginid, string Editionname, string Parid, string UserCode, string FullName, string PY, string Stand, string Type, string CountNub)
        {
            List<ReturnWhere> list = new List<ReturnWhere>();
            // CountNub goes to the data layer together with the search fields, so any paging for
            // goods happens there.
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(Editionname).GetPtypeList(DBName, loginid, Parid, UserCode, FullName, PY, Stand, Type, CountNub);
            if (dt != null && dt.Rows.Count > 0)
            {
                ReturnWhere model = null;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Columns ParID, FullName, Sonnum, UserCode, TypeID and BarCode must all exist
                    // or the row read throws; values are taken untrimmed.
                    model = new ReturnWhere
                    {
                        ParID = dt.Rows[i]["ParID"].ToString(),
                        FullName = dt.Rows[i]["FullName"].ToString(),
                        Sonnum = dt.Rows[i]["Sonnum"].ToString(),
                        UserCode = dt.Rows[i]["UserCode"].ToString(),
                        TypeID = dt.Rows[i]["TypeID"].ToString(),
                        BarCode=dt.Rows[i]["BarCode"].ToString()
                    };
                    list.Add(model);
                }
            }
            // An empty list, not null, comes back when the table is null or has no rows.
            return list;
        }

        /// <summary>
        /// 获取仓库目录列表
        /// </summary>
        public List<ReturnWhere> GetStockList(string DBName, string loginid, string EditionName, string parid, string CountNub, string Searchstr, string StypeID)
        {
            List<ReturnWhere> list = new List<ReturnWhere>();
            // The argument order differs from this method's signature: Searchstr is passed before
            // CountNub, followed by StypeID.
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetStockList(DBName, loginid, parid, Searchstr, CountNub, StypeID);
            if (dt != null && dt.Rows.Count > 0)
            {
                ReturnWhere model = null;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Stock rows also carry Leveal and the StypeID and StypeName columns, which
                    // the goods list does not read.
                    model = new ReturnWhere
                    {
                        Leveal = dt.Rows[i]["Leveal"].ToString(),
                        ParID = dt.Rows[i]["ParID"].ToString(),
                        FullName = dt.Rows[i]["FullName"].ToString(),
                        Sonnum = dt.Rows[i]["Sonnum"].ToString(),
                        UserCode = dt.Rows[i]["UserCode"].ToString(),
                        TypeID = dt.Rows[i]["TypeID"].ToString(),
                        StypeID = dt.Rows[i]["StypeID"].ToString(),
                        StypeName = dt.Rows[i]["StypeName"].ToString()
                    };
                    list.Add(model);
                }
            }
            return list;
        }





        /// <summary>
        /// 获取客户目录
        /// </summary>
        public List<ReturnWhere> GetCustomerWx(string DBName, string loginid, string editionname, string parid, string usercode, string fullname, string tel, string py, string CountNub)
        {
            List<ReturnWhere> list = new List<ReturnWhere>();
            // The code, name, tel and py filters go to the data layer together with CountNub.
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname).GetCustomerList(DBName, loginid, parid, usercode, fullname, tel, py, CountNub);
            if (dt != null && dt.Rows.Count > 0)
            {
                ReturnWhere model = null;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Customer columns differ from the other lists: sonnum is lower case, the id
                    // comes from TypeID_, and the value stored as Tel is read from MoPhone.
                    model = new ReturnWhere
                    {
                        ParID = dt.Rows[i]["ParID"].ToString(),
                        FullName = dt.Rows[i]["FullName"].ToString(),
                        Sonnum = dt.Rows[i]["sonnum"].ToString(),
                        UserCode = dt.Rows[i]["UserCode"].ToString(),
                        TypeID = dt.Rows[i]["TypeID_"].ToString(),
                        Tel = dt.Rows[i]["MoPhone"].ToString(),
                        Address = dt.Rows[i]["Address"].ToString()
                    };
                    list.Add(model);
                }
            }
            return list;
        }
        /// <summary>
        /// 获取职员目录
        /// </summary>
        public List<ReturnWhere> GetEmployeeList(string DBName, string loginid, string editionname, string parid, string CountNub, string SearchStr)
        {
            List<ReturnWhere> list = new List<ReturnWhere>();
            // SearchStr is passed before CountNub, so paging for staff is left to the data layer
            // as well.
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(editionname).GetEmployeeList(DBName, loginid, parid, SearchStr, CountNub);
            if (dt != null && dt.Rows.Count > 0)
            {
                ReturnWhere model = null;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    model = new ReturnWhere
                    {
                        ParID = dt.Rows[i]["ParID"].ToString(),
                        FullName = dt.Rows[i]["FullName"].ToString(),
                        Sonnum = dt.Rows[i]["Sonnum"].ToString(),
                        UserCode = dt.Rows[i]["UserCode"].ToString(),
                        TypeID = dt.Rows[i]["TypeID"].ToString()
                    };
                    list.Add(model);
                }
            }
            return list;
        }
        /// <summary>
        /// 获取部门列表
        /// </summary>
        public List<ReturnWhere> GetDepartmentList(string DBName, string loginid, string Editionname, string Parid, string CountNub)
        {
            List<ReturnWhere> list = new List<ReturnWhere>();
            // Unlike the other lists, CountNub is not sent to the data layer; the full department
            // table comes back and is paged below.
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(Editionname).GetDepartmentList(DBName, loginid, Parid);
            if (dt != null && dt.Rows.Count > 0)
            {
                int sum = dt.Rows.Count;
                // CountNub is read as a 1-based page number; non-numeric text makes int.Parse
                // throw.
                int int_number = int.Parse(CountNub);
                string num1;
                string num2;
                int minnum;
                int maxnum;
                // Page 1 reads rows 0 to 17. Later pages start at 20*(n-1)-2 and stop before
                // 20*n-2, so page 2 gives rows 18 to 37 and page 3 gives rows 38 to 57.
                if (int_number == 1)
                {
                    num1 = "0";
                    num2 = "18";
                }
                else
                {
                    num1 = Convert.ToString(20 * (int_number - 1) - 1 - 1);
                    num2 = Convert.ToString(20 * int_number - 1 - 1);
                }

                // A start beyond the row count ends with an empty list. A start equal to the count
                // passes this test, but the loop below then adds nothing.
                if (Convert.ToInt32(num1) > dt.Rows.Count)
                {
                    return list;
                }
                else
                {
                    minnum = Convert.ToInt32(num1);
                }

                // The end is clamped to the row count: with 25 departments, page 2 runs from 18 up
                // to 25 and returns 7 rows.
                if (Convert.ToInt32(num2) > dt.Rows.Count)
                {
                    maxnum = dt.Rows.Count;
                }
                else
                {
                    maxnum = Convert.ToInt32(num2);
                }


                ReturnWhere model = null;
                for (int i = minnum; i < maxnum; i++)
                {
                    model = new ReturnWhere
                    {
                        ParID = dt.Rows[i]["ParID"].ToString(),
                        FullName = dt.Rows[i]["FullName"].ToString(),
                        Sonnum = dt.Rows[i]["Sonnum"].ToString(),
                        UserCode = dt.Rows[i]["UserCode"].ToString(),
                        TypeID = dt.Rows[i]["TypeID"].ToString()
                    };
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// 按单据类型获取单据名称
        /// </summary>
        public List<ReturnBillNameWhere> GetBillTypeList(string DBName, string loginid, string EditionName, string billtype, string type, string typename)
        {
            List<ReturnBillNameWhere> list = new List<ReturnBillNameWhere>();
            // Bill type, type and type name filters are handed to the data layer unchanged.
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetBillTypeList(DBName, loginid, billtype, type, typename);
            if (dt != null && dt.Rows.Count > 0)
            {
                ReturnBillNameWhere model = null;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Column names here are lower case and map one to one onto the
                    // ReturnBillNameWhere fields.
                    model = new ReturnBillNameWhere
                    {
                        billhead = dt.Rows[i]["billhead"].ToString(),
                        billname = dt.Rows[i]["billname"].ToString(),
                        billtype = dt.Rows[i]["billtype"].ToString(),
                        billtypeid = dt.Rows[i]["billtypeid"].ToString(),
                        typename = dt.Rows[i]["typename"].ToString()
                    };
                    list.Add(model);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取商品结构目录
        /// </summary>
        public List<ReturnWhere> GetSTypeList(string DBName, string loginid, string EditionName, string parid, string CountNub, string SearchStr)
        {
            List<ReturnWhere> list = new List<ReturnWhere>();
            // SearchStr is passed before CountNub, as the stock and staff lists do.
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetSTypeList(DBName, loginid, parid, SearchStr, CountNub);
            if (dt != null && dt.Rows.Count > 0)
            {
                ReturnWhere model = null;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    model = new ReturnWhere
                    {
                        Leveal = dt.Rows[i]["Leveal"].ToString(),
                        ParID = dt.Rows[i]["ParID"].ToString(),
                        FullName = dt.Rows[i]["FullName"].ToString(),
                        Sonnum = dt.Rows[i]["Sonnum"].ToString(),
                        UserCode = dt.Rows[i]["UserCode"].ToString(),
                        TypeID = dt.Rows[i]["TypeID"].ToString()
                    };
                    list.Add(model);
                }
            }
            return list;
        }
        /// <summary>
        /// 获取和微信绑定的登录人员信息
        /// </summary>
        public GetUserData GetUserList(string EditionName, string DBName, string weichatid)
        {
            // A missing edition name falls back to a fixed default edition, so the lookup still
            // resolves an implementation.
            if (string.IsNullOrEmpty(EditionName))
            {
                EditionName = "FZSIIV88";
            }
            GetUserData User = new GetUserData();
            // The user is looked up by the WeChat id alone.
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetUserList(DBName, weichatid);

            // Only the first row is read; an unbound chat id returns an empty user.
            if (dt.Rows.Count == 0)
            {
                return User;
            }
            // All seven fields come from the same first row, so the object always describes a
            // single bound user.
            User.Comment = dt.Rows[0]["Comment"].ToString();
            User.LoginID = dt.Rows[0]["LoginID"].ToString();
            User.Mobile = dt.Rows[0]["Mobile"].ToString();
            User.Person = dt.Rows[0]["Person"].ToString();
            User.State = dt.Rows[0]["State"].ToString();
            User.SysID = dt.Rows[0]["SysID"].ToString();
            User.WeChatID = dt.Rows[0]["WeChatID"].ToString();

            return User;
        }
        /// <summary>
        /// Builds one summary per user from two queries: the day report for the given date range
        /// and the user table.
        /// </summary>
        public List<ReportDaySumMaryModel> GetToDayReport(string EditionName, string DBName, string stradate, string enddate)
        {
            List<ReportDaySumMaryModel> List = new List<ReportDaySumMaryModel>();
            ReportDaySumMaryModel model = null;
            // The implementation is resolved once and reused for both queries, so both come from
            // the same edition.
            BasePhoneInterface dal = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DataTable tableDaySM = dal.GetToDayReport(DBName, stradate, enddate);
            // The literal condition 1=1 places no restriction on which users are returned.
            DataTable tableUser = dal.GetBelrator_User(DBName, " 1=1 ");
            // Both tables must have rows; if either is null or empty, the result is an empty list
            // even when the other table has data.
            if (tableDaySM != null && tableDaySM.Rows.Count > 0 && tableUser != null && tableUser.Rows.Count > 0)
            {
                for (int i = 0; i < tableUser.Rows.Count; i++)
                {
                    // One model is created per user row and added even when no report row matches;
                    // in that case all its fields stay unset.
                    model = new ReportDaySumMaryModel();
                    for (int j = 0; j < tableDaySM.Rows.Count; j++)
                    {
                        // Login ids are compared as exact strings, so any difference in case or
                        // padding prevents a match.
                        if (tableUser.Rows[i]["loginid"].ToString() == tableDaySM.Rows[j]["loginid"].ToString())
                        {
                            // Each matching row fills the fields of its bill type; if several rows
                            // share a user and a type, the last one wins.
                            if (tableDaySM.Rows[j]["billtype"].ToString() == "CollectionBill")
                            {
                                model.CollectionBillTotal = tableDaySM.Rows[j]["total"].ToString();
                            }
                            if (tableDaySM.Rows[j]["billtype"].ToString() == "SaleBack")
                            {
                                model.backsaleqty = tableDaySM.Rows[j]["qty"].ToString();
                                model.backsaletotal = tableDaySM.Rows[j]["total"].ToString();
                            }
                            if (tableDaySM.Rows[j]["billtype"].ToString() == "saleorsaleorder")
                            {
                                model.saleqty = tableDaySM.Rows[j]["qty"].ToString();
                                model.saletotal = tableDaySM.Rows[j]["total"].ToString();
                            }
                            // loginid and loginname are set from each matching row, so they are
                            // filled only when at least one report row belongs to the user.
                            model.loginid = tableDaySM.Rows[j]["loginid"].ToString();
                            model.loginname = tableDaySM.Rows[j]["loginname"].ToString();

                        }
                    }
                    List.Add(model);
                }
            }
            return List;
        }



        public List<Model.Belrator_UserLimit> GetALLListWeChat(string EditionName, string DBName, string YZM)
        {
            // Same default edition fallback as GetUserList.
            if (string.IsNullOrEmpty(EditionName))
            {
                EditionName = "FZSIIV88";
            }
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetALLListWeChat(DBName, YZM);
            // The table is converted by this class's own DataTableToList into user limit models.
            return DataTableToList(dt);
        }
        /// <summary>
        /// 转换List
        /// </summary>
        public List<Model.Belrator_UserLimit> DataTableToList(DataTable dt)
        {
            List<Model.Belrator_UserLimit> modelList = new List<Model.Belrator_UserLimit>();
            // Each column is copied only when it is neither DBNull nor blank, and every value, Num
            // included, stays a string; a column missing from the table throws.
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                Model.Belrator_UserLimit model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new Model.Belrator_UserLimit();
                    if (dt.Rows[n]["Num"] != null && dt.Rows[n]["Num"].ToString() != "")
                    {
                        model.Num = dt.Rows[n]["Num"].ToString();
                    }
                    if (dt.Rows[n]["TypeID_"] != null && dt.Rows[n]["TypeID_"].ToString() != "")
                    {
                        model.TypeID_ = dt.Rows[n]["TypeID_"].ToString();
                    }
                    if (dt.Rows[n]["Sort"] != null && dt.Rows[n]["Sort"].ToString() != "")
                    {
                        model.Sort = dt.Rows[n]["Sort"].ToString();
                    }
                    if (dt.Rows[n]["SortName"] != null && dt.Rows[n]["SortName"].ToString() != "")
                    {
                        model.SortName = dt.Rows[n]["SortName"].ToString();
                    }
                    if (dt.Rows[n]["LimitType"] != null && dt.Rows[n]["LimitType"].ToString() != "")
                    {
                        model.LimitType = dt.Rows[n]["LimitType"].ToString();
                    }
                    if (dt.Rows[n]["LimitName"] != null && dt.Rows[n]["LimitName"].ToString() != "")
                    {
                        model.LimitName = dt.Rows[n]["LimitName"].ToString();
                    }
                    if (dt.Rows[n]["LimitValue"] != null && dt.Rows[n]["LimitValue"].ToString() != "")
                    {
                        model.LimitValue = dt.Rows[n]["LimitValue"].ToString();
                    }

                    if (dt.Rows[n]["Comment"] != null && dt.Rows[n]["Comment"].ToString() != "")
                    {
                        model.Comment = dt.Rows[n]["Comment"].ToString();
                    }
                    // One model per row, in row order; an empty table yields an empty list.
                    modelList.Add(model);
                }
            }
            return modelList;
        }

        public string GetUserLimits(Model.JsonClass.UserLimits json)
        {
            // Asks the data layer for the limit rows of one login, restricted by json.Limits.
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetUserLimits(json.DbName, json.LoginID, json.Limits);
            // Builds the object string by hand: each row adds "LimitType":"LimitValue" plus a
            // comma, which is cut off afterwards, so rows (A,1) and (B,0) give {"A":"1","B":"0"}.
            string str = "{";
            if (dt.Rows.Count > 0 && dt != null)
            {
                str = "{";
                foreach (DataRow item in dt.Rows)
                {
                    str += "\"" + item["LimitType"] + "\":\"" + item["LimitValue"] + "\",";
                }
                // Drops the last comma added by the loop; this is reached only after at least one
                // row has been appended.
                str = str.Substring(0, str.Length - 1);
            }
            // With no rows the result is {}.
            str += "}";
            return str;
        }


        /// <summary>
        /// 获取往来单位详细信息
        /// </summary>
        /// <param name="DbName">账套</param>
        /// <param name="BTypeID">往来单位ID</param>
        /// <param name="LoginID">登录用户ID</param>
        /// <returns>往来单位详细信息的实体</returns>

        public WeChatBaseBll.BTypeDetailInfoData GetBTypeDetailInfo(string DbName, string EditionName, string BTypeID, string LoginID)
        {
            WeChatBaseBll.BTypeDetailInfoData backData = new WeChatBaseBll.BTypeDetailInfoData();
            // The query runs outside the try block, so a failure there reaches the caller; only
            // failures while reading the row are swallowed.
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).GetBTypeDetailInfo(DbName, BTypeID, LoginID);
            try
            {
                // Only the first row is used. A missing column stops the copy midway, and the
                // partly filled object is still returned.
                if (dt.Rows.Count > 0 && dt != null)
                {
                    backData.BTypeCode = dt.Rows[0]["usercode"].ToString();//往来单位代码
                    backData.BTypeName = dt.Rows[0]["fullname"].ToString();//往来单位名称
                    backData.Address = dt.Rows[0]["area"].ToString();//地址
                    backData.APTotal = dt.Rows[0]["APTotal"].ToString();//往来单位应付余额
                    backData.ARTotal = dt.Rows[0]["ARTotal"].ToString();//往来单位应收余额
                    backData.BankAccount = dt.Rows[0]["BankAccount"].ToString();//开户行账号
                    backData.BankName = dt.Rows[0]["BankName"].ToString();//开户行名称
                    backData.Comment = dt.Rows[0]["Comment"].ToString();//备注
                    backData.Fax = dt.Rows[0]["fax"].ToString();//传真
                    backData.MoPhone = dt.Rows[0]["MoPhone"].ToString();//手机
                    backData.Person = dt.Rows[0]["person"].ToString();//联系人
                    backData.PostCode = dt.Rows[0]["postcode"].ToString();//邮编
                    backData.TaxNumber = dt.Rows[0]["TaxNumber"].ToString();//纳税人识别号
                    backData.Tel = dt.Rows[0]["Tel"].ToString();//电话
                    backData.Email = dt.Rows[0]["Email"].ToString();//电子邮箱
                }
            }
            catch
            {
            }
            // Callers get an object rather than null, with its fields unset when no row is found
            // or reading failed before them.
            return backData;
        }
        /// <summary>
        /// 获取商品库存信息
        /// </summary>
        /// <returns>商品库存列表</returns>
        public WeChatBaseBll.PtypeStockListSum GetPtypeStock(Model.JsonClass.GetPTypeDetailInfoObject back)
        {
            List<WeChatBaseBll.PtypeStockList> PtypeStockList = new List<WeChatBaseBll.PtypeStockList>();
            WeChatBaseBll.PtypeStockListSum PtypeStockListSum = new WeChatBaseBll.PtypeStockListSum();
            // SumQty starts as "0" and is passed by reference, so the data layer may replace it
            // with the total; if it does not, the result reports 0.
            string SumQty = "0";
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(back.EditionName).GetPtypeStock(back.DbName, back.PTypeID, back.LoginID, back.CountNub, ref SumQty);
            // Each row becomes one entry pairing a warehouse with a colour and a size and its
            // quantity; all values stay strings.
            foreach (DataRow rows in dt.Rows)
            {
                WeChatBaseBll.PtypeStockList Info = new WeChatBaseBll.PtypeStockList
                {
                    ColorID = rows["ColorId"].ToString(),
                    ColorName = rows["ColorName"].ToString(),
                    KTypeID = rows["KtypeId"].ToString(),
                    KTypeName = rows["KtypeName"].ToString(),
                    Qty = rows["Qty"].ToString(),
                    SizeId = rows["SizeId"].ToString(),
                    SizeName = rows["SizeName"].ToString()
                };
                PtypeStockList.Add(Info);
            }
            // The list and the total are returned together, so the caller gets both from one
            // query.
            PtypeStockListSum.BodyList = PtypeStockList;
            PtypeStockListSum.SumQty = SumQty;
            return PtypeStockListSum;
        }
        /// <summary>
        /// 获得商品的价格
        /// </summary>
        /// <returns>价格实体</returns>
        public List<WeChatBaseBll.PtypePrice> GetPtypePrice(Model.JsonClass.GetPTypeDetailInfoObject back)
        {
            List<WeChatBaseBll.PtypePrice> PriceList = new List<WeChatBaseBll.PtypePrice>();
            DataTable dt = PhoneInterfaceManger.getPhoneInterfaceVersion(back.EditionName).GetPtypePrice(back.DbName, back.PTypeID, back.LoginID);
            // One entry per row carrying a price's name, type and value; no ordering or filtering
            // is applied here.
            foreach (DataRow rows in dt.Rows)
            {
                WeChatBaseBll.PtypePrice pri = new WeChatBaseBll.PtypePrice
                {
                    Price = rows["Price"].ToString(),
                    PriceName = rows["PriceName"].ToString(),
                    PriceType = rows["PriceType"].ToString()
                };
                PriceList.Add(pri);
            }
            return PriceList;
        }
        /// <summary>
        /// 上传用户使用统计
        /// </summary>
        public void UploadUserPortrayal(Model.JsonClass.UploadUserPortrayal json)
        {
            DBUtility.DBManager.SQLDBManger.getDbHelper(json.DbName);

            // Type "1" uploads for a single module id and type "2" uploads without one; any other
            // value does nothing.
            if (json.Type == "1")
            {
                DBUtility.UserPortrayal.UpLoadUserPortrayal(json.ModuleID, json.DbName);
            }
            else if (json.Type == "2")
            {
                DBUtility.UserPortrayal.UpLoadUserPortrayal(json.DbName);
            }
        }

        /// <summary>
        /// 往来单位详细信息
        /// </summary>
        public class BTypeDetailInfoData
        {
            public string BTypeCode { get; set; }

            public string BTypeName { get; set; }

            public string Address { get; set; }

            public string PostCode { get; set; }

            public string Tel { get; set; }

            public string Fax { get; set; }

            public string Person { get; set; }

            public string MoPhone { get; set; }

            public string Email { get; set; }

            public string TaxNumber { get; set; }

            public string BankName { get; set; }

            public string BankAccount { get; set; }

            public string ARTotal { get; set; }

            public string APTotal { get; set; }

            public string ARCredit { get; set; }

            public string ArApDate { get; set; }

            public string Comment { get; set; }
        }

        /// <summary>
        /// 商品库存明细
        /// </summary>
        public class PtypeStockList
        {
            public string KTypeID { get; set; }

            public string KTypeName { get; set; }

            public string ColorID { get; set; }

            public string ColorName { get; set; }

            public string SizeId { get; set; }

            public string SizeName { get; set; }

            public string Qty { get; set; }
        }

        /// <summary>
        /// 商品库存列表及合计数量
        /// </summary>
        public class PtypeStockListSum
        {
            /// <summary>
            /// Set to a list by GetPtypeStock; the list is empty when the stock query returns no
            /// rows.
            /// </summary>
            public List<WeChatBaseBll.PtypeStockList> BodyList { get; set; }

            /// <summary>
            /// Holds the string the data layer wrote back through the ref argument, or "0".
            /// </summary>
            public string SumQty { get; set; }
        }

        /// <summary>
        /// 商品价格
        /// </summary>
        public class PtypePrice
        {
            public string PriceName { get; set; }

            public string Price { get; set; }

            public string PriceType { get; set; }
        }

    }
}
