/*
 * Builds report payloads for a phone client. Each public method asks the data service chosen by
 * the request's EditionName for a DataSet. It copies a single summary row into the container's
 * total fields and every row of the other table into a list of string-only row objects. The result
 * is wrapped in a ResponseJson. The nested classes are those shapes, one list-row type and one
 * container type per report. No state is kept between calls: each method builds its own response
 * and turns any exception into a response carrying the message instead of throwing.
 */
using System;
using System.Collections.Generic;
using DBUtility.PhoneInterface;
using Newtonsoft.Json;
using Model.JsonClass;

namespace BLL.Interface
{
    /// <summary>
    /// Holds no instance fields, so any instance can serve any request. The report row and
    /// container shapes are nested here and are serialised as the ResData of the response.
    /// </summary>
    public class BranchReport
    {
        #region 店掌柜报表
        /// <summary>
        /// One row of the in-store stock movement summary, identified by its STypeID, STypeCode and
        /// STypeName. Every amount is kept as the text DataRow ToString gives, so a DBNull column
        /// arrives as an empty string.
        /// </summary>
        public class BranchInteriorReportList
        {
            public string STypeID { get; set; }
            public string STypeCode { get; set; }
            public string STypeName { get; set; }
            public string BeforeTotal { get; set; }
            public string AddTotal { get; set; }
            public string ReduceTotal { get; set; }
            public string Total { get; set; }
        }

        /// <summary>
        /// Summary container: SumTotal comes from the second result table and BodyList from the
        /// first.
        /// </summary>
        public class BranchInteriorReport
        {
            public string SumTotal { get; set; }

            public List<BranchInteriorReportList> BodyList { get; set; }
        }

        /// <summary>
        /// 店内收发库存统计表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson GetBranchInteriorReport(ReqJsonGetBranchInteriorReport json)
        {
            // The response is created before the try so that the success, failure and exception
            // paths all fill in and return the same object.
            ResponseJson result = new ResponseJson();
            try
            {
                // The service implementation is picked per call from EditionName. This report
                // reads detail rows from table 0 and a single summary value from table 1 of the
                // returned DataSet.
                var dt = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetBranchInteriorReport(json);

                BranchInteriorReport model = new BranchInteriorReport();
                // Only a DataSet with no tables takes the failure branch. Once any table is
                // present, table 1 row 0 column 0 is read as the grand total.
                if (dt.Tables.Count > 0)
                {
                    model.SumTotal = dt.Tables[1].Rows[0][0].ToString();
                    List<BranchInteriorReportList> BodyList = new List<BranchInteriorReportList>();
                    // Each detail row is copied column by column. The column names must match the
                    // query output exactly, otherwise the DataRow indexer throws and the catch
                    // block builds the error response.
                    foreach (System.Data.DataRow item in dt.Tables[0].Rows)
                    {
                        BodyList.Add(new BranchInteriorReportList()
                        {
                            AddTotal = item["AddTotal"].ToString(),
                            BeforeTotal = item["BeforeTotal"].ToString(),
                            ReduceTotal = item["ReduceTotal"].ToString(),
                            STypeCode = item["STypeCode"].ToString(),
                            STypeID = item["STypeID"].ToString(),
                            STypeName = item["STypeName"].ToString(),
                            Total = item["Total"].ToString()
                        });
                    }
                    model.BodyList = BodyList;
                    result.ResData = model;
                    // Success is set to "1" only on this path. The failure and exception paths
                    // leave it at whatever ResponseJson starts with, and set only Detail or Detail
                    // plus MsgType.
                    result.Success = "1";
                }
                else
                {
                    // No ResData is attached on failure, only the fixed message in Detail.
                    result.Detail = "查询失败";
                }
                return result;
            }
            catch (Exception ex)
            {
                // Detail gets a fixed message, and the exception text goes into MsgType rather
                // than Detail.
                result.Detail = "查询异常";
                result.MsgType = ex.Message;
                return result;
            }
        }

        /// <summary>
        /// One bill line of the in-store stock movement detail report. Total and BillTypeName are
        /// not filled from query columns; GetBranchInteriorDetailReport sets both to empty strings.
        /// </summary>
        public class BranchInteriorDetailReportList
        {
            public string BillID { get; set; }
            public string BillDate { get; set; }
            public string BillCode { get; set; }
            public string BillType { get; set; }
            public string BillTypeName { get; set; }
            public string AddTotal { get; set; }
            public string ReduceTotal { get; set; }
            public string Total { get; set; }
            public string Comment { get; set; }
        }

        /// <summary>
        /// BeforeTotal is the opening figure read from table 1; BodyList holds the bill rows from
        /// table 0.
        /// </summary>
        public class BranchInteriorDetailReport
        {
            public string BeforeTotal { get; set; }

            public List<BranchInteriorDetailReportList> BodyList { get; set; }
        }

        /// <summary>
        /// 店内收发库存详细表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson GetBranchInteriorDetailReport(ReqJsonGetBranchInteriorDetailReport json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                // Same DataSet layout as GetBranchInteriorReport: rows in table 0, a single value
                // at table 1 row 0 column 0.
                var dt = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetBranchInteriorDetailReport(json);

                BranchInteriorDetailReport model = new BranchInteriorDetailReport();
                if (dt.Tables.Count > 0)
                {
                    model.BeforeTotal = dt.Tables[1].Rows[0][0].ToString();
                    List<BranchInteriorDetailReportList> BodyList = new List<BranchInteriorDetailReportList>();
                    foreach (System.Data.DataRow item in dt.Tables[0].Rows)
                    {
                        // BillType is translated from the row's BillTypeID by Billtype.GetBillType
                        // for the request's edition. Total and BillTypeName are always sent as
                        // empty strings.
                        BodyList.Add(new BranchInteriorDetailReportList()
                        {
                            AddTotal = item["AddTotal"].ToString(),
                            ReduceTotal = item["ReduceTotal"].ToString(),
                            Total = "",
                            BillID = item["BillID"].ToString(),
                            BillCode = item["BillCode"].ToString(),
                            BillDate = item["BillDate"].ToString(),
                            BillType = DBUtility.Billtype.GetBillType(json.EditionName, item["BillTypeID"].ToString()),
                            BillTypeName = "",
                            Comment = item["Comment"].ToString()
                        });
                    }
                    model.BodyList = BodyList;
                    // Unlike the sibling reports, this method hands the model to ToResJsonObj
                    // instead of setting ResData and Success itself. It returns once, after the
                    // try/catch.
                    result.ToResJsonObj(model);
                }
                else
                {
                    // The failure and exception branches use the two-string ToResJsonObj overload;
                    // the exception branch passes ex.Message as its first argument.
                    result.ToResJsonObj("查询失败", "查询失败");
                }
            }
            catch (Exception ex)
            {
                result.ToResJsonObj(ex.Message, "查询异常");
            }
            return result;
        }

        /// <summary>
        /// One warehouse row of the stock purchase and sales summary, with quantity and amount as
        /// text.
        /// </summary>
        public class STypeBuyReportList
        {
            public string STypeID { get; set; }
            public string STypeCode { get; set; }
            public string STypeName { get; set; }
            public string SaleQty { get; set; }
            public string SaleTotal { get; set; }
        }

        /// <summary>
        /// SumQty and SumTotal come from table 0 and BodyList from table 1, the reverse of the
        /// in-store reports' table order.
        /// </summary>
        public class STypeBuyReport
        {
            public string SumQty { get; set; }
            public string SumTotal { get; set; }
            public List<STypeBuyReportList> BodyList { get; set; }
        }

        /// <summary>
        /// 仓类商品进销统计表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson GetSTypeBuyReport(ReqJsonGetSTypeBuyReport json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                var dt = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetSTypeBuyReport(json);

                STypeBuyReport model = new STypeBuyReport();
                if (dt.Tables.Count > 0)
                {
                    // In this report table 0 is the summary, and its row 0 must have SumQty and
                    // SumTotal columns. Table 1 holds the per-warehouse rows read below.
                    model.SumQty = dt.Tables[0].Rows[0]["SumQty"].ToString();
                    model.SumTotal = dt.Tables[0].Rows[0]["SumTotal"].ToString();
                    List<STypeBuyReportList> BodyList = new List<STypeBuyReportList>();
                    foreach (System.Data.DataRow item in dt.Tables[1].Rows)
                    {
                        BodyList.Add(new STypeBuyReportList()
                        {
                            SaleQty = item["SaleQty"].ToString(),
                            SaleTotal = item["SaleTotal"].ToString(),
                            STypeCode = item["STypeCode"].ToString(),
                            STypeID = item["STypeID"].ToString(),
                            STypeName = item["STypeName"].ToString()
                        });
                    }
                    model.BodyList = BodyList;
                    result.ResData = model;
                    result.Success = "1";
                }
                else
                {
                    result.Detail = "查询失败";
                }
                return result;
            }
            catch (Exception ex)
            {
                result.Detail = "查询异常";
                result.MsgType = ex.Message;
                return result;
            }
        }

        /// <summary>
        /// Same shape as STypeBuyReportList, but keyed by PTypeID, PTypeCode and PTypeName instead
        /// of the warehouse fields.
        /// </summary>
        public class STypeBuyPTypeReportList
        {
            public string PTypeID { get; set; }
            public string PTypeCode { get; set; }
            public string PTypeName { get; set; }
            public string SaleQty { get; set; }
            public string SaleTotal { get; set; }
        }

        public class STypeBuyPTypeReport
        {
            public string SumQty { get; set; }
            public string SumTotal { get; set; }
            public List<STypeBuyPTypeReportList> BodyList { get; set; }
        }

        /// <summary>
        /// 商品类别进销统计表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson GetSTypeBuyPTypeReport(ReqJsonGetSTypeBuyPTypeReport json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                var dt = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetSTypeBuyPTypeReport(json);

                STypeBuyPTypeReport model = new STypeBuyPTypeReport();
                if (dt.Tables.Count > 0)
                {
                    // Same table layout as GetSTypeBuyReport: totals from table 0 row 0 by column
                    // name, and one list entry for each row of table 1.
                    model.SumQty = dt.Tables[0].Rows[0]["SumQty"].ToString();
                    model.SumTotal = dt.Tables[0].Rows[0]["SumTotal"].ToString();
                    List<STypeBuyPTypeReportList> BodyList = new List<STypeBuyPTypeReportList>();
                    foreach (System.Data.DataRow item in dt.Tables[1].Rows)
                    {
                        BodyList.Add(new STypeBuyPTypeReportList()
                        {
                            SaleQty = item["SaleQty"].ToString(),
                            SaleTotal = item["SaleTotal"].ToString(),
                            PTypeCode = item["PTypeCode"].ToString(),
                            PTypeID = item["PTypeID"].ToString(),
                            PTypeName = item["PTypeName"].ToString()
                        });
                    }
                    model.BodyList = BodyList;
                    result.ResData = model;
                    result.Success = "1";
                }
                else
                {
                    result.Detail = "查询失败";
                }
                return result;
            }
            catch (Exception ex)
            {
                result.Detail = "查询异常";
                result.MsgType = ex.Message;
                return result;
            }
        }

        /// <summary>
        /// One colour and size combination, carrying both IDs and display names alongside quantity
        /// and amount.
        /// </summary>
        public class STypeBuyPTypeDetailReportList
        {
            public string ColorID { get; set; }
            public string ColorName { get; set; }
            public string SizeID { get; set; }
            public string SizeName { get; set; }
            public string SaleQty { get; set; }
            public string SaleTotal { get; set; }
        }
        public class STypeBuyPTypeDetailReport
        {
            public string SumQty { get; set; }
            public string SumTotal { get; set; }
            public List<STypeBuyPTypeDetailReportList> BodyList { get; set; }
        }

        /// <summary>
        /// 商品（按颜色尺码）进销统计表
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson GetSTypeBuyPTypeDetailReport(ReqJsonGetSTypeBuyPTypeDetailReport json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                var dt = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetSTypeBuyPTypeDetailReport(json);

                STypeBuyPTypeDetailReport model = new STypeBuyPTypeDetailReport();
                if (dt.Tables.Count > 0)
                {
                    // Totals again come from table 0 row 0 by column name; table 1 supplies one
                    // row per colour and size pair.
                    model.SumQty = dt.Tables[0].Rows[0]["SumQty"].ToString();
                    model.SumTotal = dt.Tables[0].Rows[0]["SumTotal"].ToString();
                    List<STypeBuyPTypeDetailReportList> BodyList = new List<STypeBuyPTypeDetailReportList>();
                    foreach (System.Data.DataRow item in dt.Tables[1].Rows)
                    {
                        BodyList.Add(new STypeBuyPTypeDetailReportList()
                        {
                            SaleQty = item["SaleQty"].ToString(),
                            SaleTotal = item["SaleTotal"].ToString(),
                            ColorID = item["ColorID"].ToString(),
                            ColorName = item["ColorName"].ToString(),
                            SizeID = item["SizeID"].ToString(),
                            SizeName = item["SizeName"].ToString()
                        });
                    }
                    model.BodyList = BodyList;
                    result.ResData = model;
                    result.Success = "1";
                }
                else
                {
                    result.Detail = "查询失败";
                }
                return result;
            }
            catch (Exception ex)
            {
                result.Detail = "查询异常";
                result.MsgType = ex.Message;
                return result;
            }
        }

        /// <summary>
        /// One row of the per-ETypeID business summary. ParID and Sonnum are passed through
        /// unchanged as text along with the amount columns.
        /// </summary>
        public class ETypeBusinessReportByFZNetDataList
        {
            public string ETypeID { get; set; }
            public string ETypeCode { get; set; }
            public string ETypeName { get; set; }
            public string ProfitTotal { get; set; }
            public string SaleQty { get; set; }
            public string SaleTotal { get; set; }
            public string PreferenTotal { get; set; }
            public string CostTotal { get; set; }
            public string MLTotal { get; set; }
            public string OtherTotal { get; set; }
            public string OutlayTotal { get; set; }
            public string ARTotal { get; set; }
            public string CollectionTotal { get; set; }
            public string ParID { get; set; }
            public string Sonnum { get; set; }
        }

        /// <summary>
        /// Only the profit total is summarised; every other figure appears per row in BodyList.
        /// </summary>
        public class ETypeBusinessReportByFZNetData
        {
            public string SumProfitTotal { get; set; }
            public List<ETypeBusinessReportByFZNetDataList> BodyList { get; set; }
        }

        /// <summary>
        /// 按分支机构统计(纯零售)
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public ResponseJson GetETypeBusinessReportByFZNet(ReqJsonGetETypeBusinessReportByFZNet json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                var dt = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetETypeBusinessReportByFZNet(json);

                ETypeBusinessReportByFZNetData model = new ETypeBusinessReportByFZNetData();
                if (dt.Tables.Count > 0)
                {
                    // Table order returns to the in-store layout: SumProfitTotal is the single
                    // value at table 1 row 0 column 0, and the rows come from table 0.
                    model.SumProfitTotal = dt.Tables[1].Rows[0][0].ToString();
                    List<ETypeBusinessReportByFZNetDataList> BodyList = new List<ETypeBusinessReportByFZNetDataList>();
                    foreach (System.Data.DataRow item in dt.Tables[0].Rows)
                    {
                        BodyList.Add(new ETypeBusinessReportByFZNetDataList()
                        {
                            SaleQty = item["SaleQty"].ToString(),
                            SaleTotal = item["SaleTotal"].ToString(),
                            ARTotal = item["ARTotal"].ToString(),
                            CollectionTotal = item["CollectionTotal"].ToString(),
                            CostTotal = item["CostTotal"].ToString(),
                            ETypeCode = item["ETypeCode"].ToString(),
                            ETypeID = item["ETypeID"].ToString(),
                            ETypeName = item["ETypeName"].ToString(),
                            MLTotal = item["MLTotal"].ToString(),
                            OtherTotal = item["OtherTotal"].ToString(),
                            OutlayTotal = item["OutlayTotal"].ToString(),
                            PreferenTotal = item["PreferenTotal"].ToString(),
                            ProfitTotal = item["ProfitTotal"].ToString(),
                            ParID = item["ParID"].ToString(),
                            Sonnum = item["Sonnum"].ToString()
                        });
                    }
                    model.BodyList = BodyList;
                    result.ResData = model;
                    result.Success = "1";
                }
                else
                {
                    result.Detail = "查询失败";
                }
                return result;
            }
            catch (Exception ex)
            {
                result.Detail = "查询异常";
                result.MsgType = ex.Message;
                return result;
            }
        }

        #endregion
        /// <summary>
        /// Row shape for GetETypeBusinessReportByFZS. Compared with
        /// ETypeBusinessReportByFZNetDataList it adds APTotal and drops PreferenTotal, OtherTotal,
        /// OutlayTotal and ProfitTotal.
        /// </summary>
        public class ETypeBusinessReportByFZSDataList
        {
            public string ETypeID { get; set; }
            public string ETypeCode { get; set; }
            public string ETypeName { get; set; }
            public string MLTotal { get; set; }
            public string SaleQty { get; set; }
            public string SaleTotal { get; set; }
            public string CostTotal { get; set; }
            public string ARTotal { get; set; }
            public string APTotal { get; set; }
            public string CollectionTotal { get; set; }
            public string ParID { get; set; }
            public string Sonnum { get; set; }
        }

        public class ETypeBusinessReportByFZSData
        {
            public string SumTotal { get; set; }
            public List<ETypeBusinessReportByFZSDataList> BodyList { get; set; }
        }

        /// <summary>
        /// Declared as returning object, but every path returns a ResponseJson. Tables are found by
        /// name rather than by position, so the DataSet must contain tables named "SumDT" and
        /// "ListDT".
        /// </summary>
        public object GetETypeBusinessReportByFZS(ReqJsonGetETypeBusinessReportByFZS json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                var dt = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName).GetETypeBusinessReportByFZS(json);

                ETypeBusinessReportByFZSData model = new ETypeBusinessReportByFZSData();
                // There is no empty-DataSet branch here. If "SumDT" is absent, the name lookup
                // yields null and the property access throws, which the catch block turns into the
                // error response.
                model.SumTotal = dt.Tables["SumDT"].Rows[0][0].ToString();
                List<ETypeBusinessReportByFZSDataList> BodyList = new List<ETypeBusinessReportByFZSDataList>();
                // Every row of "ListDT" becomes one list entry, in table order.
                foreach (System.Data.DataRow item in dt.Tables["ListDT"].Rows)
                {
                    BodyList.Add(new ETypeBusinessReportByFZSDataList()
                    {
                        SaleQty = item["SaleQty"].ToString(),
                        SaleTotal = item["SaleTotal"].ToString(),
                        ARTotal = item["ARTotal"].ToString(),
                        APTotal = item["APTotal"].ToString(),
                        CollectionTotal = item["CollectionTotal"].ToString(),
                        CostTotal = item["CostTotal"].ToString(),
                        ETypeCode = item["ETypeCode"].ToString(),
                        ETypeID = item["ETypeID"].ToString(),
                        ETypeName = item["ETypeName"].ToString(),
                        MLTotal = item["MLTotal"].ToString(),
                        ParID = item["ParID"].ToString(),
                        Sonnum = item["Sonnum"].ToString()
                    });
                }
                model.BodyList = BodyList;
                result.ResData = model;
                // Success is set once the copy finishes, including when "ListDT" has no rows and
                // BodyList is empty.
                result.Success = "1";
                return result;
            }
            catch (Exception ex)
            {
                result.Detail = "查询异常";
                result.MsgType = ex.Message;
                return result;
            }
           
        }
    }
}
