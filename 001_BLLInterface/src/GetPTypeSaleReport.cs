/*
 * Builds the mobile report responses for sales, stock-flow, receivables and income/expense
 * figures. Each public method gets a version-specific data provider from PhoneInterfaceManger by
 * edition name and runs one query on it. That query returns DataTables (some fill a second summary
 * table through a ref parameter, one returns a DataSet). The method then copies the rows column by
 * column into the nested DTOs declared in this class, which hold every value as a string. The two
 * older sales methods page the rows in memory in fixed windows but total the whole table. Three
 * request-object methods rewrite store and warehouse ID lists into SQL filter fragments on the
 * caller's object before querying.
 */
using DBUtility.PhoneInterface;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL.Interface
{
    /// <summary>
    /// Holds no fields; each call creates its own provider and result objects, so calls share no
    /// state.
    /// </summary>
    public class GetPTypeSaleReport
    {
        #region 销售统计-销售统计表

        /// <summary>
        /// 销售统计-销售统计表
        /// </summary>
        public List<SumPTypeSaleReport> GetList(string EditionName, string sortid, string STypeID_,
            string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string CountNub
            , string UserId, string Num, string BNum, string DTypeID_, string ENum, string DbName, int NotZreo, string GroupID)
        {
            //返回的结果集
            List<SumPTypeSaleReport> list = new List<SumPTypeSaleReport>();

            // The single wrapper that goes back inside a one-element list; it gets the page of
            // rows and the grand totals.
            SumPTypeSaleReport s = new SumPTypeSaleReport();

            // Every data access in this method goes through the provider chosen for this edition.
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // 承载实际返回数据结果集
            List<PTypeSaleReport> li = new List<PTypeSaleReport>();

            DataTable dt = new DataTable();

            // The provider returns the table from which the requested page is picked in memory
            // below; literal "1" values are passed in several filter positions.
            dt = objInterface.GetPTypeSaleReport(DbName,sortid,STypeID_,BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID, BTypeID_, j, UserId, "1", "1", DTypeID_,"1","1",NotZreo, GroupID);

            // Optional columns the provider's table may lack are added here so the row mapping
            // below can read every column by name; an added column holds DBNull, which ToString
            // turns into an empty string.
            if (!dt.Columns.Contains("PStandard")) { dt.Columns.Add("PStandard", typeof(string)); }

            if (!dt.Columns.Contains("PType")) { dt.Columns.Add("PType", typeof(string)); }

            // MTotal is added with a decimal type so the sum(MTotal) aggregate below still has a
            // numeric column; over a column of nulls the sum is DBNull and ends up as an empty
            // string.
            if (!dt.Columns.Contains("MTotal")) { dt.Columns.Add("MTotal", typeof(decimal)); }

            if (!dt.Columns.Contains("MlRate")) { dt.Columns.Add("MlRate", typeof(string)); }
            // Colour and size columns are optional the same way, so rows without them report empty
            // strings for these four fields.
            if (!dt.Columns.Contains("ColorID")) { dt.Columns.Add("ColorID", typeof(string)); }
            if (!dt.Columns.Contains("ColorName")) { dt.Columns.Add("ColorName", typeof(string)); }
            if (!dt.Columns.Contains("SizeID")) { dt.Columns.Add("SizeID", typeof(string)); }
            if (!dt.Columns.Contains("SizeName")) { dt.Columns.Add("SizeName", typeof(string)); }

            int dataCount = dt.Rows.Count;
            // CountNub is the 1-based page number as text; int.Parse throws on text that is not an
            // integer.
            int i1 = int.Parse(CountNub);
            int beginIndex, endIndex;
            // Page 1 covers rows 0 to 17 (18 rows); page n covers rows 20n-22 to 20n-3, e.g. page
            // 2 is rows 18 to 37 and page 3 rows 38 to 57, so consecutive pages follow on without
            // gap or overlap.
            if (i1 == 1)
            {
                beginIndex = 0;
                endIndex = 18;
            }
            else
            {
                beginIndex = 20 * (i1 - 1) - 1 - 1;
                endIndex = 20 * i1 - 1 - 1;
            }

            // A page that starts past the last row returns an empty body and leaves all three sums
            // null, e.g. page 3 of a 30-row table gives beginIndex 38. If beginIndex equals
            // dataCount the loop below runs zero times, but the sums are still filled.
            if (beginIndex > dataCount)
            {
                s.BodyList = new List<PTypeSaleReport>();
                list.Add(s);
                return list;
            }
            // Shortens the last page: with 30 rows, page 2 ends at 30 instead of 38 and returns
            // rows 18 to 29.
            if (endIndex > dataCount)
            {
                endIndex = dataCount;
            }
            //实际显示数据结果集
            for (int i = beginIndex; i < endIndex; i++)
            {
                // Each field is copied as trimmed text. Some source columns differ from property
                // names: ParID feeds ParID_ and PTypeCode feeds UserCode.
                PTypeSaleReport dis = new PTypeSaleReport();

                dis.PTypeID_ = dt.Rows[i]["PTypeID_"].ToString().Trim();
                dis.ParID_ = dt.Rows[i]["ParID"].ToString().Trim();//父ID
                dis.Sonnum = dt.Rows[i]["Sonnum"].ToString().Trim();
                dis.UserCode = dt.Rows[i]["PTypeCode"].ToString().Trim();
                dis.PTypeName = dt.Rows[i]["PTypeName"].ToString().Trim();
                dis.Unit = dt.Rows[i]["Unit"].ToString().Trim();
                dis.Qty = dt.Rows[i]["Qty"].ToString().Trim();
                dis.Price = dt.Rows[i]["Price"].ToString().Trim();
                dis.Total = dt.Rows[i]["Total"].ToString().Trim();
                dis.MTotal = dt.Rows[i]["MTotal"].ToString().Trim();
                dis.PStandard = dt.Rows[i]["PStandard"].ToString().Trim();
                dis.PType = dt.Rows[i]["PType"].ToString().Trim();
                dis.MlRate = dt.Rows[i]["MlRate"].ToString().Trim();
                dis.ColorID = dt.Rows[i]["ColorID"].ToString().Trim();
                dis.ColorName = dt.Rows[i]["ColorName"].ToString().Trim();
                dis.SizeID = dt.Rows[i]["SizeID"].ToString().Trim();
                dis.SizeName = dt.Rows[i]["SizeName"].ToString().Trim();
                li.Add(dis);
            }
            //汇总
            s.SumQty = dt.Compute("sum(Qty)", "true").ToString();
            // Like SumQty just above, these totals are computed over every row in the table, not
            // only the current page, so each page reports the same sums; the filter "true" selects
            // all rows.
            s.SumTotal = dt.Compute("sum(Total)", "true").ToString();
            s.SumMTotal = dt.Compute("sum(MTotal)", "true").ToString();
            s.BodyList = li;
            list.Add(s);
            return list;
        }

        /// <summary>
        /// Response wrapper for the sales table: totals over the whole result plus one page of
        /// rows; the totals are strings as produced by DataTable.Compute and ToString.
        /// </summary>
        public class SumPTypeSaleReport
        {
            public string SumQty { get; set; }
            public string SumTotal { get; set; }
            public string SumMTotal { get; set; }
            public List<PTypeSaleReport> BodyList { get; set; }
        }

        /// <summary>
        /// One row of the sales table, every value as trimmed text; ParID_ and Sonnum come from the
        /// ParID and Sonnum columns of the same row.
        /// </summary>
        public class PTypeSaleReport
        {
            public string PTypeID_ { get; set; }
            public string ParID_ { get; set; }
            public string Sonnum { get; set; }
            public string UserCode { get; set; }
            public string PTypeName { get; set; }
            public string Unit { get; set; }
            public string Qty { get; set; }
            public string Price { get; set; }
            public string Total { get; set; }
            public string MTotal { get; set; }
            public string PStandard { get; set; }
            public string PType { get; set; }
            public string MlRate { get; set; }
            /// <summary>
            /// 颜色ID
            /// </summary>
            public string ColorID { get; set; }
            /// <summary>
            /// 颜色名称
            /// </summary>
            public string ColorName { get; set; }
            /// <summary>
            /// 尺码ID
            /// </summary>
            public string SizeID { get; set; }
            /// <summary>
            /// 尺码名称
            /// </summary>
            public string SizeName { get; set; }
        }
        #endregion

        #region 销售统计-经销库统计表
        /// <summary>
        /// 销售统计-经销库统计表
        /// </summary>
        public List<SumKTypeSaleReport> GetStockList(string EditionName, string SortID, string STypeID_,
            string BeginDate, string EndDate, string KTypeID_, string PTypeID_, string ETypeID, string BTypeID_, int j, string CountNub
            , string UserId, string Num, string BNum, string DTypeID_, string ENum,string KNum, string DbName, int NotZreo)
        {
            //返回的结果集
            List<SumKTypeSaleReport> list = new List<SumKTypeSaleReport>();

            // Single wrapper returned inside a one-element list, like the sales table method.
            SumKTypeSaleReport s = new SumKTypeSaleReport();

            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // 承载实际返回数据结果集
            List<KTypeSaleReport> li = new List<KTypeSaleReport>();

            DataTable dt = new DataTable();

            // Same query shape as the sales table but through GetKTypeSaleReport, which takes no
            // group argument.
            dt = objInterface.GetKTypeSaleReport(DbName,SortID,STypeID_, BeginDate, EndDate, KTypeID_, PTypeID_, ETypeID, BTypeID_, j, UserId, "1", "1", DTypeID_, "1", "1", NotZreo);

            // Only MlRate is made optional here; every other column read below must exist in the
            // provider's table or the DataRow indexer throws.
            if (!dt.Columns.Contains("MlRate")) { dt.Columns.Add("MlRate", typeof(string)); }

            int dataCount = dt.Rows.Count;
            int i1 = int.Parse(CountNub);
            // Page numbers below 1 are clamped to page 1, so 0 or a negative value returns the
            // first 18 rows.
            if (i1 < 1) { i1 = 1; }
            int beginIndex, endIndex;
            // Same window as the sales table: page 1 is rows 0 to 17, page n is rows 20n-22 to
            // 20n-3.
            if (i1 == 1)
            {
                beginIndex = 0;
                endIndex = 18;
            }
            else
            {
                beginIndex = 20 * (i1 - 1) - 1 - 1;
                endIndex = 20 * i1 - 1 - 1;
            }

            // A page past the end returns an empty body with null sums.
            if (beginIndex > dataCount)
            {
                s.BodyList = new List<KTypeSaleReport>();
                list.Add(s);
                return list;
            }
            // Clamps the last page to the row count.
            if (endIndex > dataCount)
            {
                endIndex = dataCount;
            }
            //实际显示数据结果集
            for (int i = beginIndex; i < endIndex; i++)
            {
                KTypeSaleReport dis = new KTypeSaleReport();

                dis.KTypeID_ = dt.Rows[i]["KTypeID_"].ToString().Trim();
                dis.ParID_ = dt.Rows[i]["ParID"].ToString().Trim();//父ID
                dis.Sonnum = dt.Rows[i]["Sonnum"].ToString().Trim();
                dis.KTypeCode = dt.Rows[i]["KTypeCode"].ToString().Trim();
                // The column is read as kTypeName; DataTable column lookup falls back to a
                // case-insensitive match, so a column named KTypeName also resolves.
                dis.KTypeName = dt.Rows[i]["kTypeName"].ToString().Trim();
                dis.Qty = dt.Rows[i]["Qty"].ToString().Trim();
                dis.Price = dt.Rows[i]["Price"].ToString().Trim();
                dis.Total = dt.Rows[i]["Total"].ToString().Trim();
                dis.MTotal = dt.Rows[i]["MTotal"].ToString().Trim();
                dis.MlRate = dt.Rows[i]["MlRate"].ToString().Trim();
                li.Add(dis);
            }
            //汇总
            s.SumQty = dt.Compute("sum(Qty)", "true").ToString();
            // As with SumQty above, these totals cover the whole table rather than the page.
            s.SumTotal = dt.Compute("sum(Total)", "true").ToString();
            s.SumMTotal = dt.Compute("sum(MTotal)", "true").ToString();

            s.BodyList = li;
            list.Add(s);
            return list;
        }

        /// <summary>
        /// Response wrapper for the warehouse sales table: whole-result totals plus one page of
        /// rows.
        /// </summary>
        public class SumKTypeSaleReport
        {
            public string SumQty { get; set; }
            public string SumTotal { get; set; }
            public string SumMTotal { get; set; }
            public List<KTypeSaleReport> BodyList { get; set; }
        }

        /// <summary>
        /// One warehouse row, every value as trimmed text copied from the column of the same name
        /// (ParID feeds ParID_).
        /// </summary>
        public class KTypeSaleReport
        {
            public string KTypeID_ { get; set; }
            public string ParID_ { get; set; }
            public string Sonnum { get; set; }
            public string KTypeCode { get; set; }
            public string KTypeName { get; set; }
            public string Price { get; set; }
            public string Qty { get; set; }
            public string Total { get; set; }
            public string MTotal { get; set; }
            public string MlRate { get; set; }
        }
        #endregion

        #region 门店销售统计
        /// <summary>
        /// 门店销售统计
        /// </summary>
        /// <param name="json">入参对象</param>
        public List<StockSaleBranchReportData> GetStockSaleBranchReport(GetStockSaleBranchReport json)
        {
            // The provider is chosen from the edition name carried in the request.
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            // Rewrites the comma-separated store ID list into the tail of a SQL predicate. Empty
            // or null becomes " like '%' " and matches every store; "01,02" becomes "
            // IN('01','02') ". Single quotes inside IDs are doubled before commas are turned into
            // separators. The request is changed in place, so passing the same object a second
            // time wraps the already built fragment again.
            json.STypeID_ = string.IsNullOrEmpty(json.STypeID_) ? " like '%' " : " IN('" + json.STypeID_.Replace("'", "''").Replace(",", "','") + "') ";

            List<StockSaleBranchReportData> _body__list = new List<StockSaleBranchReportData>();

            DataTable _bodyToto = new DataTable(); // 汇总
            // Returns one row per store and fills _bodyToto with the summary through the ref
            // parameter.
            DataTable _bodyList = objInterface.GetStockSaleBranchReport(json, ref _bodyToto);   // 门店

            //汇总
            string Qty = _bodyToto.Rows[0]["SumQty"].ToString();
            // Both totals come from the first summary row, so the summary table must have a row;
            // Rows[0] on an empty table throws IndexOutOfRangeException, which nothing here
            // catches.
            string Total = _bodyToto.Rows[0]["SumTotal"].ToString();

            // 详细
            List<StockSaleBranchReportList> _body__temp = new List<StockSaleBranchReportList>();

            // Store rows map one to one, in provider order: BranchId, UserCode and FullName become
            // STypeID, STypeCode and STypeName.
            foreach (DataRow dr in _bodyList.Rows)
            {
                var mod = new StockSaleBranchReportList()
                {
                    STypeID = dr["BranchId"].ToString(),     // 门店
                    STypeCode = dr["UserCode"].ToString(),
                    STypeName = dr["FullName"].ToString(),
                    Qty = dr["Qty"].ToString(),     // 数量
                    Total = dr["Total"].ToString()  // 金额
                };

                _body__temp.Add(mod);
            }

            // One-element list with the provider's totals and the store rows, the same shape as
            // the other summary reports.
            List<StockSaleBranchReportData> _data = new List<StockSaleBranchReportData>() { 
                new StockSaleBranchReportData()
                {
                    SumQty = Qty,        // 总数量
                    SumTotal = Total,    // 总金额
                    BodyList = _body__temp
                }
            };

            return _data;
        }
        #endregion

        #region 进销库统计
        /// <summary>
        /// 进销库统计
        /// </summary>
        /// <param name="json">入参实体类</param>
        public ReturnJSon GetStockSaleStockReport(GetStockSaleStockReport json)
        {
            // Only DataList is set on this wrapper; its other fields keep their defaults.
            ReturnJSon _ext_data = new ReturnJSon();
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            List<StockSaleStockReportData> _data = new List<StockSaleStockReportData>();

            // The request goes to the provider as received; no ID filters are rewritten for this
            // report.
            DataTable dt = objInterface.GetStockSaleStockReport(json);

            // An empty result still yields an empty DataList rather than null.
            if (dt.Rows.Count > 0 && dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    StockSaleStockReportData da = new StockSaleStockReportData()
                    {
                        KTypeID = dr["KTypeID"].ToString(),   // 仓库id
                        KTypeCode = dr["KTypeCode"].ToString(),   // 仓库编码
                        KTypeName = dr["KTypeName"].ToString(),  // 仓库名称
                        Qty = dr["Qty"].ToString(),  // 数量
                        Total = dr["Total"].ToString(),  // 金额
                    };

                    _data.Add(da);
                }

                // ConvertAll re-types the list as List<object> to fit DataList; the items are the
                // same report objects.
                _ext_data.DataList = _data.ConvertAll<object>(T => T);
            }
            else
            {
                 _ext_data.DataList = new List<object>();
            }

            return _ext_data;  
        }
        #endregion

        #region  进销分布
        /// <summary>
        /// 进销分布
        /// </summary>
        /// <param name="json">入参实体类</param>
        public ReturnJSon GetStockSalePTypeDistrReport(GetStockSalePTypeDistrReport json)
        {
            // Only DataList is set on the returned wrapper.
            ReturnJSon _ext_data = new ReturnJSon();
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            // Store and warehouse ID lists are rewritten on the request with the same rules as the
            // store report: "K1,K2" becomes " in('K1','K2')", empty becomes " like '%' ".
            json.STypeID_ = string.IsNullOrEmpty(json.STypeID_) ? " like '%' " : " in('" + json.STypeID_.Replace("'", "''").Replace(",", "','") + "')";
            json.KTypeID_ = string.IsNullOrEmpty(json.KTypeID_) ? " like '%' " : " in('" + json.KTypeID_.Replace("'", "''").Replace(",", "','") + "')";

            List<StockSalePTypeDistrReportData> _data = new List<StockSalePTypeDistrReportData>();

            DataTable _alldt = new DataTable();
            // Returns warehouse/product rows and fills _alldt with colour and size rows through
            // the ref parameter.
            DataTable dt = objInterface.GetStockSalePTypeDistrReport(json, ref _alldt);
            // An empty main table gives an empty DataList and the colour/size table is not read.
            if (dt.Rows.Count > 0 && dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    StockSalePTypeDistrReportData da = new StockSalePTypeDistrReportData()
                    {
                        KTypeID = dr["KTypeID"].ToString(),        // 仓库id
                        KTypeCode = dr["KTypeCode"].ToString(),    // 仓库编码
                        KTypeName = dr["KTypeName"].ToString(),    // 仓库名称
                        PTypeID = dr["PTypeID"].ToString(),        // 商品id
                        PTypeCode = dr["PTypeCode"].ToString(),    // 商品编码
                        PTypeName = dr["PTypeName"].ToString(),    // 商品名称
                        Qty = dr["Qty"].ToString(),                // 数量
                        Price = dr["Price"].ToString(),            // 单价
                        Total = dr["Total"].ToString(),            // 合计
                    };

                    // 把颜色尺码提出来
                    List<ColorSizeList> csl = new List<ColorSizeList>();

                    // For every main row the whole colour/size table is scanned, so the work grows
                    // as main rows times detail rows. Matching uses only the warehouse ID,
                    // compared as exact strings, so two product rows in the same warehouse receive
                    // identical colour/size lists.
                    foreach (DataRow _dr in _alldt.Rows)
                    {
                        if (_dr["ktypeid"].ToString() == da.KTypeID)
                        {
                            var md = new ColorSizeList()
                            {
                                ColorID = _dr["ColorID"].ToString(),       // 颜色ID
                                ColorName = _dr["ColorName"].ToString(),   // 颜色名称
                                SizeID = _dr["SizeID"].ToString(), 
                                SizeName = _dr["SizeName"].ToString(),
                                Qty = _dr["Qty"].ToString()                // 颜色尺码的数量
                            };

                            csl.Add(md);
                        }
                    }

                    // A row with no matching detail rows still gets an empty list, not null.
                    da.BodyList = csl;

                    _data.Add(da);
                }

                 _ext_data.DataList = _data.ConvertAll<object>(T => T);
            }
            else
            {
                 _ext_data.DataList = new List<object>();
            }

            return _ext_data; 
        }
        #endregion

        #region 商品进销统计
        /// <summary>
        /// 商品进销统计
        /// </summary>
        /// <param name="json">入参实体类</param>
        public List<StockSalePTypeReportData> GetStockSalePTypeReport(GetStockSalePTypeReport json)
        {
            // The provider is chosen from the edition name carried in the request.
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            // Same in-place rewrite of the store and warehouse ID lists as the distribution
            // report.
            json.STypeID_ = string.IsNullOrEmpty(json.STypeID_) ? " like '%' " : " in('" + json.STypeID_.Replace("'", "''").Replace(",", "','") + "')";
            json.KTypeID_ = string.IsNullOrEmpty(json.KTypeID_) ? " like '%' " : " in('" + json.KTypeID_.Replace("'", "''").Replace(",", "','") + "')";

            List<StockSalePTypeReportListData> _data = new List<StockSalePTypeReportListData>();

            DataTable _daTat = new DataTable();

            // Returns the product rows and fills _daTat with the summary row through the ref
            // parameter.
            DataTable dt = objInterface.GetStockSalePTypeReport(json, ref _daTat);

            // Detail rows are optional; with none, BodyList stays empty but the summary below is
            // still read.
            if (dt.Rows.Count > 0 && dt != null)
            {
                // 列表详细
                foreach (DataRow dr in dt.Rows)
                {
                    StockSalePTypeReportListData da = new StockSalePTypeReportListData()
                    {
                        PTypeID = dr["PTypeID"].ToString(),            // 商品ID
                        ParID = dr["ParID"].ToString(),                // 父ID
                        Sonnum = dr["Sonnum"].ToString(),              // 子级数量
                        PTypeCode = dr["PTypeCode"].ToString(),        // 商品编码
                        PTypeName = dr["PTypeName"].ToString(),        // 商品名称
                        Qty = dr["Qty"].ToString(),                    // 数量
                        Price = dr["Price"].ToString(),                // 单价
                        Total = dr["Total"].ToString(),                // 合计
                    };

                    _data.Add(da);
                }
            }

            // 汇总
            List<StockSalePTypeReportData> _nadata = new List<StockSalePTypeReportData>();
            // The summary is read whatever the detail count, so the provider must return one
            // summary row even for an empty result; otherwise Rows[0] throws.
            StockSalePTypeReportData _nad = new StockSalePTypeReportData()
            {
                SumQty = _daTat.Rows[0]["SumQty"].ToString(),        // 汇总数量
                SumTotal = _daTat.Rows[0]["SumTotal"].ToString(),    // 汇总总额
                BodyList = _data                                    // 汇总行
            };
            _nadata.Add(_nad);

            return _nadata;

        }
        #endregion

        #region 往来账经销库查询
        /// <summary>
        /// 往来账经销库查询
        /// </summary>
        /// <param name="json">入参实体类</param>
        public CostBranchReportData GetCostBranchReport(GetCostBranchReport json)
        {
            // No request fields are rewritten for this report.
            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            CostBranchReportData _da = new CostBranchReportData();

            DataTable _dat = new DataTable();

            // Returns one balance row per store and fills _dat with the total through the ref
            // parameter.
            DataTable dt = objInterface.GetCostBranchReport(json, ref _dat);

            List<CostBranchReportListData> _data = new List<CostBranchReportListData>();
            // With no rows BodyList is an empty list, not null.
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    CostBranchReportListData da = new CostBranchReportListData()
                    {
                        STypeCode = dr["STypeCode"].ToString(),     // 编码
                        STypeID = dr["STypeID"].ToString(),         // Id
                        STypeName = dr["STypeName"].ToString(),     // 名字
                        Total = dr["Total"].ToString()  // 账款余额
                    };

                    _data.Add(da);
                }
            }

            // The result is returned directly rather than wrapped in a list or ReturnJSon.
            _da.BodyList = _data;
            // The total is the first row of the summary table, so that table must not be empty.
            _da.SumTotal = _dat.Rows[0]["SumTotal"].ToString();

            return _da;
        }
        #endregion

        #region 往来账核算类别查询
        /// <summary>
        /// 往来账核算类别查询
        /// </summary>
        /// <param name="json">入参实体类</param>
        public ReturnJSon GetCostATypeReport(GetCostATypeReport json)
        {
            // Only DataList is set on the returned wrapper.
            ReturnJSon _ext_data = new ReturnJSon();

            var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

            // The request goes to the provider unchanged.
            DataTable dt = objInterface.GetCostATypeReport(json);

            List<CostATypeReportData> _data = new List<CostATypeReportData>();
            // An empty result gives an empty DataList rather than null.
            if (dt.Rows.Count > 0 && dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    CostATypeReportData da = new CostATypeReportData()
                    {
                        ATypeID = dr["ATypeID"].ToString(),     // Id
                        ATypeCode = dr["ATypeCode"].ToString(), // 编码
                        ATypeName = dr["ATypeName"].ToString(), // 名字
                        Total = dr["Total"].ToString()          // 账款余额
                    };

                    _data.Add(da);
                }

                // Re-types the list as List<object> to fit DataList.
                _ext_data.DataList = _data.ConvertAll<object>(T => T);
            }
            else
            {
                _ext_data.DataList = new List<object>();
            }

            return _ext_data; 
        }
        #endregion

        #region 收支功效 
        /// <summary>
        /// 收支功效 
        /// </summary>
        /// <param name="json">入参实体类</param>
        public ResponseJson GetCollectionReport(ReqJsonGetCollectionReport json)
        {
            // Errors are reported inside the response, not thrown: the whole body runs in the try
            // block below.
            ResponseJson _res_son = new ResponseJson();

            try
            {
                // The returned DataSet's tables are looked up by name: ItemDT holds the item rows,
                // ItemBodyDt the account rows and SumDT the grand total in its first cell. A
                // missing table comes back as null, and the exception from using it is caught
                // below.
                var objInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);

                // 取得所有的数据
                DataSet ds = objInterface.GetStatsBoardOfBuySaleTrendReport(json);


                // 最终数据
                CollectionReportData _rd = new CollectionReportData();  // 数据集

                List<CollectionReportListData> _crld = new List<CollectionReportListData>();


                // Account rows for every item, filtered per item inside the loop.
                DataTable _dt = ds.Tables["ItemBodyDt"];

                // 分组求出ItemDT已知数据
                foreach (DataRow dr in ds.Tables["ItemDT"].Rows)
                {
                    // One entry per ItemDT row, in provider order; ItemSumTotal is copied from the
                    // row, not added up from its accounts.
                    CollectionReportListData _cr = new CollectionReportListData();
                    _cr.ItemID = dr["ItemID"].ToString();
                    _cr.ItemCode = dr["ItemCode"].ToString();
                    _cr.ItemName = dr["ItemName"].ToString();
                    _cr.ItemSumTotal = dr["ItemSumTotal"].ToString();

                    // ↓   此ItemID的datatable，赋值给此类主体
                    DataRow[] _drs = _dt.Select("ItemID=" + dr["ItemID"]);

                    // The rows picked just above come from a filter built as "ItemID=" plus the
                    // raw value, unquoted, so item 5 gives "ItemID=5". That works for numeric IDs;
                    // an empty ItemID leaves "ItemID=", which fails to parse and lands in the
                    // catch block.
                    List<AccountItem> _ac = new List<AccountItem>();
                    foreach (var _dr in _drs)
                    {
                        AccountItem _aci = new AccountItem()
                        {
                             AccountName = _dr["AccountName"].ToString(),   // 账户名称
                             Total = _dr["Total"].ToString()                // 账户金额
                        };

                        _ac.Add(_aci);
                    } 

                    _cr.BodyList = _ac;

 
                    _crld.Add(_cr);
                }

                // SumTotal is the first cell of SumDT's first row, so SumDT must contain at least
                // one row.
                _rd = new CollectionReportData()
                {
                     DataList = _crld,
                     SumTotal = ds.Tables["SumDT"].Rows[0][0].ToString()
                };

                // Success is the string "1" and is set only on this path.
                _res_son.Success = "1";
                _res_son.ResData = _rd;

                return _res_son;
            }
            catch (Exception ex)
            {
                // Any exception puts its message in MsgType and returns without setting Success or
                // ResData.
                _res_son.MsgType = ex.Message;

                return _res_son;
            }
        }
        #endregion

        #region 共用实体类
        /// <summary>
        /// 1.门店销售统计
        /// </summary>
        public class StockSaleBranchReportList
        {
            /// <summary>
            ///  门店Id
            /// </summary>		
            public string STypeID { get; set; }
            /// <summary> 
            /// 门店编号
            /// </summary>		
            public string STypeCode { get; set; }  
            /// <summary>
            /// 门店名称
            /// </summary>		
            public string STypeName { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public string Qty { get; set; }
            /// <summary>
            /// 金额
            /// </summary>
            public string Total { get; set; }
        }

        /// <summary>
        /// SumQty and SumTotal come from the provider's summary row, not from adding up BodyList.
        /// </summary>
        public class StockSaleBranchReportData
        {
            /// <summary>
            /// 总数量
            /// </summary>
            public string SumQty { get; set; }
            /// <summary>
            /// 总金额
            /// </summary>
            public string SumTotal { get; set; }
            /// <summary>
            ///详细列表
            /// </summary>
            public List<StockSaleBranchReportList> BodyList { get; set; }
        }

        /// <summary>
        /// 2.进销库统计
        /// </summary>
        public class StockSaleStockReportData
        {

            /// <summary>
            /// 仓库id
            /// </summary>
            public string KTypeID { get; set; }
            /// <summary>
            /// 仓库编码
            /// </summary>
            public string KTypeCode { get; set; }
            /// <summary>
            /// 仓库名称
            /// </summary>
            public string KTypeName { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public string Qty { get; set; }
            /// <summary>
            /// 合计
            /// </summary>
            public string Total { get; set; }
        }

        /// <summary>
        /// 3.进销分布
        /// </summary>
        public class ColorSizeList
        {
            /// <summary>
            /// 颜色ID
            /// </summary>
            public string ColorID { get; set; }
            /// <summary>
            /// 颜色名称
            /// </summary>
            public string ColorName { get; set; }
            /// <summary>
            /// 尺码ID
            /// </summary>
            public string SizeID { get; set; }
            /// <summary>
            /// 尺码名称
            /// </summary>
            public string SizeName { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public string Qty { get; set; }
        }
        /// <summary>
        /// One warehouse/product row of the distribution report; BodyList holds the colour/size
        /// rows of its warehouse.
        /// </summary>
        public class StockSalePTypeDistrReportData
        {
            /// <summary>
            /// 仓库id
            /// </summary>
            public string KTypeID { get; set; }
            /// <summary>
            /// 仓库编码
            /// </summary>
            public string KTypeCode { get; set; }
            /// <summary>
            /// 仓库名称
            /// </summary>
            public string KTypeName { get; set; }
            /// <summary>
            /// 商品id
            /// </summary>
            public string PTypeID { get; set; }
            /// <summary>
            /// 商品编码
            /// </summary>
            public string PTypeCode { get; set; }
            /// <summary>
            /// 商品名称
            /// </summary>
            public string PTypeName { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public string Qty { get; set; }
            /// <summary>
            /// 单价
            /// </summary>
            public string Price { get; set; }
            /// <summary>
            /// 合计金额
            /// </summary>
            public string Total { get; set; }
            /// <summary>
            /// 颜色尺码集合
            /// </summary>
            public List<ColorSizeList> BodyList { get; set; }
        }

        /// <summary>
        /// 商品进销统计
        /// </summary>
        public class StockSalePTypeReportListData
        {
            /// <summary>
            /// 商品ID
            /// </summary>
            public string PTypeID { get; set; }
            /// <summary>
            /// 父ID
            /// </summary>
            public string ParID { get; set; }
            /// <summary>
            /// 子级数量
            /// </summary>
            public string Sonnum { get; set; }
            /// <summary>
            /// 商品编码
            /// </summary>
            public string PTypeCode { get; set; }
            /// <summary>
            /// 商品名称
            /// </summary>
            public string PTypeName { get; set; }
            /// <summary>
            /// 数量
            /// </summary>
            public string Qty { get; set; }
            /// <summary>
            /// 单价
            /// </summary>
            public string Price { get; set; }
            /// <summary>
            /// 合计
            /// </summary>
            public string Total { get; set; }
        }

        /// <summary>
        /// Summary wrapper for the product report; the totals come from the provider's summary
        /// table rather than from BodyList.
        /// </summary>
        public class StockSalePTypeReportData
        {
            /// <summary>
            /// 汇总数量
            /// </summary>
            public string SumQty { get; set; }
            /// <summary>
            /// 汇总总额
            /// </summary>
            public string SumTotal { get; set; }
            /// <summary>
            ///详细列表
            /// </summary>
            public List<StockSalePTypeReportListData> BodyList { get; set; }
        }

        /// <summary>
        /// 往来账经销库统计
        /// </summary>
        public class CostBranchReportListData
        {
            /// <summary>
            /// Id
            /// </summary>
            public string STypeID { get; set; }
            /// <summary>
            /// 编码
            /// </summary>
            public string STypeCode { get; set; }
            /// <summary>
            /// 名称
            /// </summary>
            public string STypeName { get; set; }
            /// <summary>
            /// 账款余额
            /// </summary>
            public string Total { get; set; }
        }

        /// <summary>
        /// Returned on its own, not inside a list or ReturnJSon like most other reports.
        /// </summary>
        public class CostBranchReportData
        {
            /// <summary>
            /// 汇总金额
            /// </summary>
            public string SumTotal { get; set; }
            /// <summary>
            /// 详细列表
            /// </summary>
            public List<CostBranchReportListData> BodyList { get; set; }
           
        }

        /// <summary>
        /// 往来账核算类别查询
        /// </summary>
        public class CostATypeReportData
        {
            /// <summary>
            /// Id
            /// </summary>
            public string ATypeID { get; set; }
            /// <summary>
            /// 编码 
            /// </summary>
            public string ATypeCode { get; set; }
            /// <summary>
            /// 名称
            /// </summary>
            public string ATypeName { get; set; }
            /// <summary>
            /// 账款余额
            /// </summary>
            public string Total { get; set; }
        }

        /// <summary>
        /// 收支功效
        /// </summary>
        public class CollectionReportData
        {
            /// <summary>
            /// 总汇总
            /// </summary>
            public string SumTotal { get; set; }
            /// <summary>
            /// 明细列表
            /// </summary>
            public List<CollectionReportListData> DataList { get; set; }
        }

        /// <summary>
        /// One income/expense item with its per-account amounts taken from the rows whose ItemID
        /// matches.
        /// </summary>
        public class CollectionReportListData
        {
            /// <summary>
            /// itemID
            /// </summary>
            public string ItemID { get; set; }
            /// <summary>
            /// ItemCode
            /// </summary>
            public string ItemCode { get; set; }
            /// <summary>
            /// ItemName
            /// </summary>
            public string ItemName { get; set; }
            /// <summary>
            ///  ItemSumTotal，该Item的Total
            /// </summary>
            public string ItemSumTotal { get; set; }
            /// <summary>
            /// 详细列表
            /// </summary>
            public List<AccountItem> BodyList { get; set; }
        }

        /// <summary>
        /// One account amount inside an item, with both values stored as text.
        /// </summary>
        public class AccountItem
        {
            /// <summary>
            /// 账户名称
            /// </summary>
            public string AccountName { get; set; }
            /// <summary>
            /// 账户金额
            /// </summary>
            public string Total { get; set; }
        }
        #endregion
    }
}
