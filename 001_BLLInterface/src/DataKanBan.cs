using System;
using System.Collections.Generic;
using DBUtility;
using Model;
using System.Data;
using Model.JsonClass;
using DBUtility.PhoneInterface;
namespace BLL.Interface
{/// <summary>
/// 数据看板接口
/// </summary>
  public class DataKanBan
    {
 //boss牛逼报表
  public class BossReportItem{
       /// <summary>
       /// Each total is the raw text of the same-named column in the first row of the instant-sum
       /// table.
       /// </summary>
       public string SumAccountTotal { get; set; }
       public string SumARTotal { get; set; }
       public string SumAPTotal { get; set; }
   }
 //inventory简报报表
  public class InventoryReportItem{
        /// <summary>
        /// Filled from the same single row as BossReportItem, using the same-named columns.
        /// </summary>
        public string PTypeQty { get; set; }
        public string InventoryQty { get; set; }
        public string InventoryTotal { get; set; }
   }
  //即时汇总报表响应
  public class ResStatsBoardOfInstantSumReports
  {
      /// <summary>
      /// Both parts come from one row, so the boss and inventory figures always describe the same
      /// query result.
      /// </summary>
      public BossReportItem BossReport { get; set; }
      public InventoryReportItem InventoryReport { get; set; }
   }
   //获取数据看板-采购报表响应
  public class ResStatsBoardOfBuyReport 
  {
      /// <summary>
      /// Raw cell text, not converted to a number.
      /// </summary>
      public string BillsQty{ get; set; }
     
        public string SumTotal { get; set; }
   }

    //获取数据看板-销售报表响应
  public class ResStatsBoardOfSaleReport
  {
      /// <summary>
      /// Raw cell text of the first row, like CustomerNewQty.
      /// </summary>
      public string BillsQty { get; set; }

      public string CustomerNewQty{ get; set; }

      /// <summary>
      /// Number-normalised like the purchase total, for example 300.00 becomes "300".
      /// </summary>
      public string SumTotal { get; set; }
  }
  //销售趋势对象
  public class StatsBoardOfTrendReportBodyList
  {
      /// <summary>
      /// Not read from the data; it is the 1-based position of the row in the returned table.
      /// </summary>
      public string ItemID { get; set; }
      public string ItemName { get; set; }
      public string ItemValue { get; set; }
  }
   //获取数据看板-趋势报表响应
  public class ResStatsBoardOfTrendReport
  {
      /// <summary>
      /// Taken from the ref string the data call fills in, not summed from BodyList.
      /// </summary>
      public string SumTotal { get; set; }
      public List<StatsBoardOfTrendReportBodyList> BodyList { get; set; }
  }
  //客户对象/供应商对象
  public class BtypeBodyList
  {
      /// <summary>
      /// Shared by the receivable and payable lists; BTypeTotal comes from each row's SumTotal
      /// column.
      /// </summary>
      public string BTypeID { get; set; }
      public string BTypeCode { get; set; }
      public string BTypeName { get; set; }
      public string BTypeTel { get; set; }
      public string BTypeTotal { get; set; }
  }
  //应收对象
  public class ARTotalReportList
  {
      /// <summary>
      /// Comes from SumDT's SumARTotal cell, so it need not equal the sum of BodyList.
      /// </summary>
      public string SumTotal { get; set; }
      public List<BtypeBodyList> BodyList { get; set; }
  }
      //应付对象
   public class APTotalReportList
  {
     
      /// <summary>
      /// Comes from SumDT's SumAPTotal cell, independent of BodyList.
      /// </summary>
      public string SumTotal { get; set; }
      public List<BtypeBodyList> BodyList { get; set; }
  }
   //获取数据看板-往来单位报表响应
  public class ResStatsBoardOfARAPTotalReport
  {
      public ARTotalReportList ARTotalReport { get; set; }
      public APTotalReportList APTotalReport { get; set; }
  }
  //往来单位
  public class BTypeSaleTopReportList
  {
      public string BTypeID { get; set; }
      public string BTypeCode { get; set; }
      public string BTypeName { get; set; }

      public string BillsQty { get; set; }
      public string SaleTotal { get; set; }
  }
  //商品
  public class PTypeSaleTopReportList
  {
      /// <summary>
      /// ID, code and name come from the TypeID, UserCode and FullName columns.
      /// </summary>
      public string PTypeID { get; set; }
      public string PTypeCode { get; set; }
      public string PTypeName { get; set; }
    
      /// <summary>
      /// Standard, Type and BaseUnit are raw text; BaseQty, Total and BillsQty are
      /// number-normalised.
      /// </summary>
      public string Standard { get; set; }
      public string Type { get; set; }
      public string BaseUnit { get; set; }

      public string BaseQty { get; set; }
      public string Total { get; set; }
      public string BillsQty { get; set; }
  }
  //仓库
  public class KTypeSaleTopReportList
  {
      /// <summary>
      /// Filled from TypeID, UserCode and FullName, with SaleTotal taken from the Total column.
      /// </summary>
      public string KTypeID { get; set; }
      public string KTypeCode { get; set; }
      public string KTypeName { get; set; }

      public string BillsQty { get; set; }
      public string SaleTotal { get; set; }
  }
  //员工
  public class ETypeSaleTopReportList
  {
      /// <summary>
      /// Same column mapping as the warehouse item.
      /// </summary>
      public string ETypeID { get; set; }
      public string ETypeCode { get; set; }
      public string ETypeName { get; set; }

      public string BillsQty { get; set; }
      public string SaleTotal { get; set; }
  }
   //获取数据看板-销冠指数报表响应
  public class ResStatsBoardOfSaleTopReport
  {  
      /// <summary>
      /// Each list is filled by its own data call; an empty table gives an empty list.
      /// </summary>
      public List<BTypeSaleTopReportList> BTypeSaleTopReport { get; set; }
      public List<PTypeSaleTopReportList> PTypeSaleTopReport { get; set; }
      public List<KTypeSaleTopReportList> KTypeSaleTopReport { get; set; }
      public List<ETypeSaleTopReportList> ETypeSaleTopReport { get; set; }
   }

  //获取数据看板-库存TOP报表响应
  public class ResStatsBoardOfInventoryTopReport
  {
      /// <summary>
      /// One object per returned row; the method returns a list of these directly as ResData.
      /// </summary>
      public string KTypeID { get; set; }
      public string KTypeCode { get; set; }
      public string KTypeName { get; set; }

      public string SumQty { get; set; }
      public string SumTotal { get; set; }
      /// <summary>
      /// Copied as raw text, unlike SumQty and SumTotal, which are number-normalised.
      /// </summary>
      public string Percentage { get; set; }
  }

        #region 数据看板接口方法

        #region 即时汇总报表
        /// <summary>
        /// 获取数据看板-即时汇总报表接口方法
        /// </summary>
        /// <param name="json"></param>
        /// <returns>返回实体类</returns>
        public ResponseJson GetStatsBoardOfInstantSumReports(ReqJsonGetStatsBoardOfInstantSumReports json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                // A null json throws NullReferenceException here, which the catch turns into a
                // MsgType message.
                BasePhoneInterface phoneIntface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // Only row 0 is read. An empty table throws IndexOutOfRangeException, so an empty
                // result becomes an error response, not zeros.
                DataTable dt = phoneIntface.GetStatsBoardOfInstantSumReports(json);
         //boss牛逼报表
                 BossReportItem bossReport = new BossReportItem()
                {
                   
                    SumAccountTotal = dt.Rows[0]["SumAccountTotal"].ToString(),
                    SumAPTotal = dt.Rows[0]["SumAPTotal"].ToString(),
                    SumARTotal = dt.Rows[0]["SumARTotal"].ToString()
                };
     //简报报表
                  InventoryReportItem inventoryReport = new InventoryReportItem()
                {
                     PTypeQty = dt.Rows[0]["PTypeQty"].ToString(),
                    InventoryQty = dt.Rows[0]["InventoryQty"].ToString(),
                    InventoryTotal = dt.Rows[0]["InventoryTotal"].ToString()
                   
                };
                //即时汇总报表响应对象
                ResStatsBoardOfInstantSumReports resData = new ResStatsBoardOfInstantSumReports()
                {
                    BossReport = bossReport,
                    InventoryReport = inventoryReport
                };

                // Success is set only after all mapping succeeded, so a half-built response is
                // never returned as successful.
                result.Success = "1";
                result.ResData = resData;
                return result;
            }
            catch (Exception ex)
            {
                // Only the message is kept. ResData and Success keep whatever the new ResponseJson
                // held.
                result.MsgType = ex.Message;
                return result;
            }
        }
        #endregion

        #region 获取数据看板-采购报表接口方法
        /// <summary>
        /// 获取数据看板-采购报表接口方法
        /// </summary>
        /// <param name="json"></param>
        /// <returns>返回实体类</returns>
        public ResponseJson GetStatsBoardOfBuyReport(ReqJsonGetStatsBoardOfBuySaleReport json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                BasePhoneInterface phoneIntface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // Uses the same request type as the sales report but a different data call.
                DataTable dt = phoneIntface.GetStatsBoardOfBuyReport(json);
                ResStatsBoardOfBuyReport resData = new ResStatsBoardOfBuyReport()
                {
                    BillsQty=dt.Rows[0]["BillsQty"].ToString(),
                    SumTotal = Convert.ToDouble(dt.Rows[0]["SumTotal"]).ToString()
                   
                };

                result.Success = "1";
                result.ResData = resData;
                return result;
            }
            catch (Exception ex)
            {
                // Same catch behaviour as the other methods: message only.
                result.MsgType = ex.Message;
                return result;
            }
        }
        #endregion

        #region 获取数据看板-销售报表接口方法
        /// <summary>
        /// 获取数据看板-销售报表接口方法
        /// </summary>
        /// <param name="json"></param>
        /// <returns>返回实体类</returns>
        public ResponseJson GetStatsBoardOfSaleReport(ReqJsonGetStatsBoardOfBuySaleReport json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                BasePhoneInterface phoneIntface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // Reads only the first row. As with the purchase report, an empty table or a null
                // SumTotal ends in the catch.
                DataTable dt = phoneIntface.GetStatsBoardOfSaleReport(json);
                ResStatsBoardOfSaleReport resData = new ResStatsBoardOfSaleReport()
                {
                    CustomerNewQty=dt.Rows[0]["CustomerNewQty"].ToString(),
                    BillsQty = dt.Rows[0]["BillsQty"].ToString(),
                    SumTotal = Convert.ToDouble(dt.Rows[0]["SumTotal"]).ToString()

                };

                result.Success = "1";
                result.ResData = resData;
                return result;
            }
            catch (Exception ex)
            {
                // Error path leaves ResData unset.
                result.MsgType = ex.Message;
                return result;
            }
        }
        #endregion

        #region 获取数据看板-趋势报表接口方法
        /// <summary>
        /// 获取数据看板-趋势报表接口方法
        /// </summary>
        /// <param name="json"></param>
        /// <returns>返回实体类</returns>
        public ResponseJson GetStatsBoardOfBuySaleTrendReport(ReqJsonGetStatsBoardOfBuySaleTrendReport json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                BasePhoneInterface phoneIntface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // Starts as "0" and is passed by ref. If the data call never overwrites it, the
                // response total is "0".
                string sumTotal = "0";
                DataTable dt = phoneIntface.GetStatsBoardOfBuySaleTrendReport(json,ref  sumTotal);
                List<StatsBoardOfTrendReportBodyList> bodyList = new List<StatsBoardOfTrendReportBodyList>();
                // Rows keep their table order. The third row gets ItemID "3", so reordering the
                // table renumbers the items.
                for (int i = 0; i < dt.Rows.Count; i++)
                {

                    // ItemValue is raw cell text and is not number-normalised.
                    StatsBoardOfTrendReportBodyList Body = new StatsBoardOfTrendReportBodyList()
                    {
                        ItemID = (i + 1).ToString(),
                        ItemName = dt.Rows[i]["ItemName"].ToString(),
                        ItemValue=dt.Rows[i]["ItemValue"].ToString()
                    };
                    bodyList.Add(Body);
                }
                ResStatsBoardOfTrendReport resData = new ResStatsBoardOfTrendReport()
                {
                    SumTotal = Convert.ToDouble(sumTotal).ToString(),
                    BodyList = bodyList
                };

                result.Success = "1";
                result.ResData = resData;
                return result;
            }
            catch (Exception ex)
            {
                result.MsgType = ex.Message;
                return result;
            }
        }
        #endregion

 #region 获取数据看板-往来单位报表接口方法
        /// <summary>
        /// 获取数据看板-往来单位报表接口方法
        /// </summary>
        /// <param name="json"></param>
        /// <returns>返回实体类</returns>
        public ResponseJson GetStatsBoardOfARAPTotalReport(ReqJsonGetStatsBoardOfARAPTotalReport json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                BasePhoneInterface phoneIntface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // The DataSet must hold tables named ArDT, ApDT and SumDT. A missing name yields a
                // null table, whose Rows access throws into the catch.
                DataSet ds= phoneIntface.GetStatsBoardOfARAPTotalReport(json);
                // Receivable rows, one entry per ArDT row, in table order.
                List<BtypeBodyList> dynamicBodyList = new List<BtypeBodyList>();//为了动态名称问题
                foreach (DataRow temp in ds.Tables["ArDT"].Rows)
                {
                    dynamicBodyList.Add(new BtypeBodyList()
                    {
                        BTypeCode= temp["BTypeCode"].ToString(),
                        BTypeID = temp["BTypeID"].ToString(),
                        BTypeName = temp["BTypeName"].ToString(),
                        BTypeTel=temp["BTypeTel"].ToString(),
                        BTypeTotal=Convert.ToDouble(temp["SumTotal"]).ToString()
                    });
                }
    //应付动态属性
                 List<BtypeBodyList> dynamicRdyList = new List<BtypeBodyList>();//为了动态名称问题
                // Payable rows, built exactly like the receivable ones but from ApDT.
                foreach (DataRow temp in ds.Tables["ApDT"].Rows)
                {
                    dynamicRdyList.Add(new BtypeBodyList()
                    {
                        BTypeCode = temp["BTypeCode"].ToString(),
                        BTypeID = temp["BTypeID"].ToString(),
                        BTypeName = temp["BTypeName"].ToString(),
                        BTypeTel = temp["BTypeTel"].ToString(),
                        BTypeTotal = Convert.ToDouble(temp["SumTotal"]).ToString()
                    });
                }


                // Both totals come from the first row of SumDT. An empty SumDT fails the response
                // even if the lists are filled.
                ResStatsBoardOfARAPTotalReport resData = new ResStatsBoardOfARAPTotalReport()
                {
                    //应付
                    APTotalReport=new APTotalReportList()
                    {
                        BodyList = dynamicRdyList,
                        SumTotal = Convert.ToDouble(ds.Tables["SumDT"].Rows[0]["SumAPTotal"]).ToString()
                    },
                    ARTotalReport =new ARTotalReportList()
                    {
                        BodyList=dynamicBodyList,
                        SumTotal = Convert.ToDouble(ds.Tables["SumDT"].Rows[0]["SumARTotal"]).ToString()
                    }
                   
                };

                // Success here means all three tables were read without error.
                result.Success = "1";
                result.ResData = resData;
                return result;
            }
            catch (Exception ex)
            {
                // Error path: message only.
                result.MsgType = ex.Message;
                return result;
            }
        }
        #endregion

        #region 销冠指数
        /// <summary>
        /// 获取数据看板-销冠指数报表接口方法
        /// </summary>
        /// <param name="json"></param>
        /// <returns>返回实体类</returns>
        public ResponseJson GetStatsBoardOfSaleTopReport(ReqJsonGetStatsBoardOfSaleTopReport json)
        {
            ResponseJson result = new ResponseJson();
           
            try
            {
                BasePhoneInterface phoneIntface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // The four rankings are fetched in sequence. An exception in any one discards the
                // lists already built.
                DataTable pTypeTopReport = phoneIntface.GetStatsBoardOfSaleTopReportOfPtype(json);
           
  //商品
                List<PTypeSaleTopReportList> pTypeTopReportBodyList = new List<PTypeSaleTopReportList>();
                // Product rows use the UserCode, TypeID and FullName columns for code, ID and
                // name.
                foreach (DataRow temp in pTypeTopReport.Rows)
                {
                    PTypeSaleTopReportList Body = new PTypeSaleTopReportList()
                    {
                        Total = Convert.ToDouble(temp["Total"]).ToString(),
                        BaseQty = Convert.ToDouble(temp["BaseQty"]).ToString(),
                        PTypeCode = temp["UserCode"].ToString(),
                        PTypeID = temp["TypeID"].ToString(),
                        PTypeName = temp["FullName"].ToString(),
                        Standard=temp["Standard"].ToString(),
                        Type=temp["Type"].ToString(),
                        BillsQty = Convert.ToDouble(temp["BillsQty"]).ToString(),
                        BaseUnit = temp["BaseUnit"].ToString()
                    };
                    pTypeTopReportBodyList.Add(Body);
                }
                 //仓库
                DataTable kTypeTopReport = phoneIntface.GetStatsBoardOfSaleTopReportOfStock(json);

                List<KTypeSaleTopReportList> kTypeTopReportBodyList = new List<KTypeSaleTopReportList>();
                foreach (DataRow temp in kTypeTopReport.Rows)
                {
                    KTypeSaleTopReportList Body = new KTypeSaleTopReportList()
                    {
                        SaleTotal= Convert.ToDouble(temp["Total"]).ToString(),
                        BillsQty = Convert.ToDouble(temp["BillsQty"]).ToString(),
                        KTypeCode = temp["UserCode"].ToString(),
                        KTypeID = temp["TypeID"].ToString(),
                        KTypeName = temp["FullName"].ToString()
                    };
                    kTypeTopReportBodyList.Add(Body);
                }
               //员工
                DataTable EtypeTopReport = phoneIntface.GetStatsBoardOfSaleTopReportOfEtype(json);

                List<ETypeSaleTopReportList> EtypeTopReportBodyList = new List<ETypeSaleTopReportList>();
                foreach (DataRow temp in EtypeTopReport.Rows)
                {
                    ETypeSaleTopReportList Body = new ETypeSaleTopReportList()
                    {
                        SaleTotal = Convert.ToDouble(temp["Total"]).ToString(),
                        BillsQty = Convert.ToDouble(temp["BillsQty"]).ToString(),
                        ETypeCode = temp["UserCode"].ToString(),
                        ETypeID = temp["TypeID"].ToString(),
                        ETypeName = temp["FullName"].ToString()
                    };
                    EtypeTopReportBodyList.Add(Body);
                }                
               //客户
                DataTable BtypeTopReport = phoneIntface.GetStatsBoardOfSaleTopReportOfBtype(json);

                List<BTypeSaleTopReportList> BtypeTopReportBodyList = new List<BTypeSaleTopReportList>();
                foreach (DataRow temp in BtypeTopReport.Rows)
                {
                    BTypeSaleTopReportList Body = new BTypeSaleTopReportList()
                    {
                        SaleTotal = Convert.ToDouble(temp["Total"]).ToString(),
                        BillsQty = Convert.ToDouble(temp["BillsQty"]).ToString(),
                        BTypeCode = temp["UserCode"].ToString(),
                        BTypeID = temp["TypeID"].ToString(),
                        BTypeName = temp["FullName"].ToString()
                    };
                    BtypeTopReportBodyList.Add(Body);
                }     




                // The lists are only assigned here, so their order of construction above does not
                // affect the response.
                ResStatsBoardOfSaleTopReport resData = new ResStatsBoardOfSaleTopReport()
                {
                    BTypeSaleTopReport = BtypeTopReportBodyList,
                    PTypeSaleTopReport=pTypeTopReportBodyList,
                    KTypeSaleTopReport=kTypeTopReportBodyList,
                    ETypeSaleTopReport=EtypeTopReportBodyList

                };

                // Reached only if all four data calls and conversions succeeded.
                result.Success = "1";
                result.ResData = resData;
                return result;
            }
            catch (Exception ex)
            {
                // Error path: message only.
                result.MsgType = ex.Message;
                return result;
            } 
          
        }
        #endregion


#region 获取数据看板-库存TOP报表接口方法
        /// <summary>
        /// 获取数据看板-库存TOP报表接口方法
        /// </summary>
        /// <param name="json"></param>
        /// <returns>返回实体类</returns>
        public ResponseJson GetStatsBoardOfInventoryTopReport(ReqJsonGetStatsBoardOfInventoryTopReport json)
        {
            ResponseJson result = new ResponseJson();
            try
            {
                BasePhoneInterface phoneIntface = PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // Each row becomes one warehouse entry; there is no wrapper object around the
                // list.
                DataTable dt = phoneIntface.GetStatsBoardOfInventoryTopReport(json);

                // An empty table leaves this list empty, and the call still reports success.
                List<ResStatsBoardOfInventoryTopReport> resData = new List<ResStatsBoardOfInventoryTopReport>();
                foreach (DataRow temp in dt.Rows)
                {
                  
                        ResStatsBoardOfInventoryTopReport _resData = new ResStatsBoardOfInventoryTopReport()
                        {
                            KTypeID = temp["KTypeID"].ToString(),
                            KTypeCode=temp["KTypeCode"].ToString(),
                            KTypeName = temp["KTypeName"].ToString(),
                            Percentage=temp["Percentage"].ToString(),
                            SumQty = Convert.ToDouble(temp["SumQty"]).ToString(),
                            SumTotal = Convert.ToDouble(temp["SumTotal"]).ToString()
                        };
                        resData.Add(_resData);
                    
                }
                // ResData is the list itself, unlike the other methods, which return a single
                // object.
                result.Success = "1";
                result.ResData = resData;
                return result;
            }
            catch (Exception ex)
            {
                // Error path: message only.
                result.MsgType = ex.Message;
                return result;
            }
        }
        #endregion
        #endregion
    }
}
