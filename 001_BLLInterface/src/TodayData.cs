/*
 * Builds a one-element list that holds a daily summary: one record per row of the data layer's
 * main table, each with its own category breakdown, plus column totals across the rows. The
 * data-layer implementation is chosen by edition name. Its single call returns three tables: the
 * main rows as the return value, and the category name list and the per-row category amounts
 * through ref parameters. The main table is copied and padded with some expected columns. Each
 * main row is then matched to category rows by KtypeID and date, and the totals are taken with
 * DataTable.Compute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBUtility.PhoneInterface;
using System.Data;

namespace BLL.Interface
{
    /// <summary>
    /// 今日统计gc
    /// </summary>
   public class TodayData
    {
       /// <summary>
       /// Returns a list holding exactly one SumTodayDatafz, whose BodyList has one entry per
       /// main-table row in the table's order.
       /// </summary>
       public List<TodayData.SumTodayDatafz> GetListFZ(string DbName, string editionname, string stypeid, string StartTime, string EndTime, string Type, string LoginID)
       {
           List<TodayData.SumTodayDatafz> SumTodayDataList = new List<SumTodayDatafz>();
           SumTodayDatafz SumTodayData = new SumTodayDatafz();
           List<TodayData.TodayDatafz> TodayDataList = new List<TodayDatafz>();
           DBUtility.PhoneInterface.BasePhoneInterface Interface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(editionname);
           DataTable FZdt = new DataTable();
           FZdt = null;
           //FZ工厂数据集
           DataTable CreateTypeNamedt = new DataTable();
           // The data layer fills this table. Its rows are read here by KtypeID, date, AtypeId,
           // FullName and Total.
           DataTable AType = new DataTable();
           // The copy lets columns be added below without altering the table the data layer
           // returned; CreateTypeNamedt and AType come back through ref parameters.
           FZdt = Interface.GetListFZ(DbName, editionname, stypeid, StartTime, EndTime, Type, LoginID, ref CreateTypeNamedt, ref AType).Copy();
           // Each missing column is added empty. A row then reads its value as DBNull, whose
           // ToString is an empty string, instead of failing the column lookup.
           if (!FZdt.Columns.Contains("KtypeName"))
           {
               FZdt.Columns.Add("KtypeName", typeof(string));
           }
           if (!FZdt.Columns.Contains("BillDate"))
           {
               FZdt.Columns.Add("BillDate", typeof(string));
           }

           if (!FZdt.Columns.Contains("KtypeID"))
           {
               FZdt.Columns.Add("KtypeID", typeof(string));
           }


           if (!FZdt.Columns.Contains("TrueTotal"))
           {
               FZdt.Columns.Add("TrueTotal", typeof(string));
           }
           if (!FZdt.Columns.Contains("SaleTotal"))
           {
               FZdt.Columns.Add("SaleTotal", typeof(string));
           }

           if (!FZdt.Columns.Contains("BuyTotal"))
           {
               FZdt.Columns.Add("BuyTotal", typeof(string));
           }

           if (!FZdt.Columns.Contains("SaleBackTotal"))
           {
               FZdt.Columns.Add("SaleBackTotal", typeof(string));
           }
           if (!FZdt.Columns.Contains("BuyBackTotal"))
           {
               FZdt.Columns.Add("BuyBackTotal", typeof(string));
           }
           if (!FZdt.Columns.Contains("purchasetotal"))
           {
               FZdt.Columns.Add("purchasetotal", typeof(string));
           }



           //FZ数据集
           string CreateListTypeIDs = "";
           string CreateListTypeNames = "";
           // Builds two parallel comma lists of IDs and names in the same row order, and every
           // body record shares them unchanged. Categories 1 and 2 give the IDs "1,2".
           if (CreateTypeNamedt.Rows.Count > 0)
           {
               for (int gi = 0; gi < CreateTypeNamedt.Rows.Count; gi++)
               {
                   CreateListTypeIDs = CreateListTypeIDs + CreateTypeNamedt.Rows[gi]["AtypeId"].ToString() + ",";
                   CreateListTypeNames = CreateListTypeNames + CreateTypeNamedt.Rows[gi]["FullName"].ToString() + ",";
               }

               // Removes the trailing comma. This runs only after at least one row was appended,
               // so the string is not empty here.
               CreateListTypeIDs = CreateListTypeIDs.Remove(CreateListTypeIDs.Length - 1, 1);
               CreateListTypeNames = CreateListTypeNames.Remove(CreateListTypeNames.Length - 1, 1);
           }
           int fzcount = FZdt.Rows.Count;
           string BillDate = "";
           string KtypeID = "";
           for (int i = 0; i < fzcount; i++)
           {
               // A new list for each main row, so category entries never carry over from one row
               // to the next.
               List<ATypeList> lstATypeList = new List<ATypeList>();
               KtypeID = FZdt.Rows[i]["KtypeID"].ToString().Trim();
               BillDate = FZdt.Rows[i]["BillDate"].ToString().Trim();
               //大类数据
               Double ATopSumTotal = 0;
               for (int j = 0; j < AType.Rows.Count; j++)
               {
                   // A category row belongs to this main row only when its KtypeID and its date
                   // column both equal the main row's KtypeID and BillDate as strings.
                   if (KtypeID == AType.Rows[j]["KtypeID"].ToString() && BillDate == AType.Rows[j]["date"].ToString())
                   {
                       // A blank Total counts as 0. Any other text that is not a number makes
                       // double.Parse throw.
                       lstATypeList.Add(new ATypeList()
                       {
                           ATypeID_ = AType.Rows[j]["AtypeId"].ToString(),
                           ATypeName = AType.Rows[j]["FullName"].ToString(),
                           Total = double.Parse(AType.Rows[j]["Total"].ToString().Trim()=="" ? "0": AType.Rows[j]["Total"].ToString().Trim()),

                       });
                       // Running total of the matched categories. Matched Totals of 12.5, blank
                       // and 3 give 15.5.
                       ATopSumTotal =ATopSumTotal+ double.Parse(AType.Rows[j]["Total"].ToString().Trim() == "" ? "0" : AType.Rows[j]["Total"].ToString().Trim());
                   }

               }


               // Maps the data layer's column names to the response names: the purchase columns
               // become the Buy fields and the tui columns become the Back fields.
               TodayDataList.Add(new TodayDatafz()
               {
                   BillDate = FZdt.Rows[i]["BillDate"].ToString().Trim(),
                   KtypeID = FZdt.Rows[i]["KtypeID"].ToString().Trim(),
                   KtypeName = FZdt.Rows[i]["KtypeName"].ToString().Trim(),
                    
                   TrueTotal = FZdt.Rows[i]["TrueTotal"].ToString().Trim(),

                   SaleQty = FZdt.Rows[i]["saleqty"].ToString().Trim(),
                   SaleTotal = FZdt.Rows[i]["saletotal"].ToString().Trim(),

                   BuyQty = FZdt.Rows[i]["purchaseqty"].ToString().Trim(),
                   BuyTotal = FZdt.Rows[i]["purchasetotal"].ToString().Trim(),

                   SaleBackQty = FZdt.Rows[i]["saletuiqty"].ToString().Trim(),
                   SaleBackTotal = FZdt.Rows[i]["saletuitotal"].ToString().Trim(),

                   BuyBackQty = FZdt.Rows[i]["purchasetuiqty"].ToString().Trim(),
                   BuyBackTotal = FZdt.Rows[i]["purchasetuitotal"].ToString().Trim(),


                   ATypeIds = CreateListTypeIDs,
                   ATypeNames = CreateListTypeNames,
                   SumTotal= ATopSumTotal,
                   //大类数据
                   ATypeList= lstATypeList
               });

           }


           SumTodayData.BodyList = TodayDataList;
           // Each total is computed only when the table has rows, and is "0" for an empty table.
           // The filter "true" includes every row.
           SumTodayData.SumBuyQty = FZdt.Rows.Count > 0 ? FZdt.Compute("sum(purchaseqty)", "true").ToString() : "0";
           SumTodayData.SumSaleBackQty = FZdt.Rows.Count > 0 ? FZdt.Compute("sum(saletuiqty)", "true").ToString() : "0";
           SumTodayData.SumSaleBackTotal = FZdt.Rows.Count > 0 ? FZdt.Compute("sum(saletuitotal)", "true").ToString() : "0";
           SumTodayData.SumSaleQty = FZdt.Rows.Count > 0 ? FZdt.Compute("sum(saleqty)", "true").ToString() : "0";
           SumTodayData.SumSaleTotal = FZdt.Rows.Count > 0 ? FZdt.Compute("sum(saletotal)", "true").ToString() : "0";
           // Adds every row in AType, not only the rows matched to a main row, so it can differ
           // from the sum of the per-row SumTotal values.
           SumTodayData.SumSumTotal = AType.Rows.Count > 0 ? AType.Compute("sum(Total)", "true").ToString() : "0";
           SumTodayData.SumTrueTotal = FZdt.Rows.Count > 0 ? FZdt.Compute("sum(TrueTotal)", "true").ToString() : "0"; 
           SumTodayDataList.Add(SumTodayData);
           return SumTodayDataList;


       }


       /// <summary>
       /// Top-level response: column totals as strings plus the per-row records.
       /// </summary>
       public class SumTodayDatafz
       {
            public string SumBuyQty { get; set; }
            public string SumSaleQty { get; set; }
            public string SumSaleTotal { get; set; }
            public string SumSaleBackQty { get; set; }
            public string SumSaleBackTotal { get; set; }
            public string SumTrueTotal { get; set; }
            public string SumSumTotal { get; set; }
            public List<TodayDatafz> BodyList { get; set; }
       }
       /// <summary>
       /// One main-table row with its matched category amounts attached.
       /// </summary>
       public class TodayDatafz
       {
           public string BillDate { get; set; }
           public string KtypeID { get; set; }
           public string KtypeName { get; set; }
           public string TrueTotal { get; set; }
           public string SaleQty { get; set; }
           public string SaleTotal { get; set; }
           public string BuyQty { get; set; }
           public string BuyTotal { get; set; }
           public string SaleBackQty { get; set; }
           public string SaleBackTotal { get; set; }
           public string BuyBackQty { get; set; }
           public string BuyBackTotal { get; set; }

           //大类数据
           public string ATypeIds { get; set; }
           public string ATypeNames { get; set; }
           /// <summary>
           /// Sum of the Total values in ATypeList for this row.
           /// </summary>
           public Double SumTotal { get; set; }
           public List<ATypeList> ATypeList { get; set; }

       }
        //大类数据
        public class ATypeList
        {
            /// <summary>
            /// One category amount matched to a main row. Total is 0 when the source value was
            /// blank.
            /// </summary>
            public string ATypeID_ { get; set; }
            public string ATypeName { get; set; }
            public Double Total { get; set; }

        }
    }
}
