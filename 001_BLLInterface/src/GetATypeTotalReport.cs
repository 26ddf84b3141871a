/*
 * Builds two paged account reports from DataTables returned by an edition-specific phone interface
 * chosen by EditionName. One is a summary with one total per account; the other is a detail ledger
 * with a running balance on each bill line. Both methods use the same paging rule on CountNub and
 * copy only the requested slice of rows into string-typed models. Both compute their totals over
 * the whole table rather than the page, and each wraps its single result in a one-element list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model.JsonClass;
using DBUtility;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    public class GetATypeTotalReport
    {
        /// <summary>
        /// 获取科目汇总表
        /// </summary>
        /// <param name="EditionName">帐套类型</param>
        /// <param name="SortID">排序方式</param>
        /// <param name="STypeID_">计价方式</param>
        /// <param name="ATypeID_">账户类型</param>
        /// <param name="CountNub">汇总层级</param>
        /// <param name="ANum">显示无发生额帐户</param>
        /// <param name="UserID">帐套用户</param>
        /// <param name="DbName"></param>
        /// <returns></returns>
        public List<SumATypeTotalReport> GetList(string EditionName, string SortID, string STypeID_, string ATypeID_, string CountNub, string ANum, string UserID, string DbName)
        {

            List<SumATypeTotalReport> bll = new List<SumATypeTotalReport>();

            SumATypeTotalReport sumRes = new SumATypeTotalReport();

            var phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);

            List<ATypeTotalReport> res = new List<ATypeTotalReport>();

            DataTable dt = new DataTable();

            dt = phoneInterface.GetATypeTotalReport(DbName, SortID, STypeID_, ATypeID_, ANum, UserID);

            int Count = dt.Rows.Count;

            // CountNub is a 1-based page number, and int.Parse throws FormatException when it is
            // not an integer. Page 1 covers rows 0 to 17, which is 18 rows. A page n above 1
            // starts at row 20(n−1)−2 and stops before row 20n−2, so page 2 is rows 18 to 37 and
            // page 3 is rows 38 to 57.
            int nub = int.Parse(CountNub);
            int Snub = 0, Bnub = 0;
            if (nub == 1)
            {
                Snub = 0;
                Bnub = 18;
            }
            else
            {
                Snub = 20 * (nub - 1) - 1 - 1;
                Bnub = 20 * nub - 1 - 1;
            }
            // A start beyond the last row returns an empty body with SumTotal left null. A start
            // equal to Count passes this test and gives an empty page with a computed total. Bnub
            // is then clamped so the last page stops at the final row; for example, 25 rows on
            // page 2 yields rows 18 to 24.
            if (Snub > Count)
            {
                sumRes.BodyList = new List<ATypeTotalReport>();
                bll.Add(sumRes);
                return bll;
            }
            else
            {
                if (Bnub > Count)
                {
                    Bnub = Count;
                }
            }

            for (int i = Snub; i < Bnub; i++)
            {
                res.Add(new ATypeTotalReport()
                {
                    ATypeID_ = dt.Rows[i]["ATypeID_"].ToString().Trim(),
                    ParID_ = dt.Rows[i]["ParID"].ToString().Trim(),
                    Sonnum = dt.Rows[i]["Sonnum"].ToString().Trim(),
                    ATypeName = dt.Rows[i]["ATypeName"].ToString().Trim(),
                    Total = dt.Rows[i]["Total"].ToString().Trim(),
                });
            }

            // The sum covers every row of the table, not just this page, so each page reports the
            // same grand total. On an empty table Compute yields DBNull, whose text is empty.
            sumRes.SumTotal = dt.Compute("sum(Total)", "true").ToString();
            sumRes.BodyList = res;
            bll.Add(sumRes);
            return bll;

        }



        /// <summary>
        /// 获取科目明细表
        /// </summary>
        /// <param name="EditionName">帐套类型</param>
        /// <param name="BeginDate">开始时间</param>
        /// <param name="CountNub">层数</param>
        /// <param name="EndDate">结束时间</param>
        /// <param name="STypeID_">开始科目</param>
        /// <param name="ATypeID_">结束科目</param>
        /// <param name="ANum">显示无发生额帐户</param>
        /// <param name="UserID">帐套用户</param>
        /// <param name="DbName"></param>
        /// <returns></returns>
        public List<SumATypeDetailTotalReport> GetDetailList(string EditionName, string BeginDate, string CountNub, string EndDate,
            string STypeID_, string ATypeID_, string ANum,
             string UserID, string DbName)
        {

            List<SumATypeDetailTotalReport> bll = new List<SumATypeDetailTotalReport>();

            SumATypeDetailTotalReport sumRes = new SumATypeDetailTotalReport();

            var phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);

            List<ATypeDetailTotalReport> res = new List<ATypeDetailTotalReport>();

            DataTable dt = new DataTable();
            DataTable dtstart = new DataTable();

            // dtstart is filled through ref with the opening balance, which is read below from its
            // first row's Total. dt holds the movement rows for the date and account range.
            dt = phoneInterface.GetATypeTotalDetailList(DbName, BeginDate, EndDate, STypeID_, ATypeID_, UserID,ref dtstart);

            // The table returned by Billtype.GetBillTypeName is what the row loop reads for
            // BillChineseTypeName and BillTypeName, so this reassignment must stay before that
            // loop.
            dt = Billtype.GetBillTypeName(EditionName,dt);

            //转入转出字段不存在时追加列
            if (!dt.Columns.Contains("Increase"))
            {
                // Compute and the row reads below would throw on a missing column. An added column
                // holds DBNull, whose empty text the parse steps turn into 0.
                dt.Columns.Add("Increase", typeof(double));
            }
            if (!dt.Columns.Contains("Reduce"))
            {
                dt.Columns.Add("Reduce", typeof(double));
            }

            //计算器合计中的条数
            int Count = dt.Rows.Count;

            int nub = int.Parse(CountNub);
            int Snub = 0, Bnub = 0;
            if (nub == 1)
            {
                Snub = 0;
                Bnub = 18;
            }
            else
            {
                Snub = 20 * (nub - 1) - 1 - 1;
                Bnub = 20 * nub - 1 - 1;
            }
            if (Snub > Count)
            {
                sumRes.BodyList = new List<ATypeDetailTotalReport>();
                bll.Add(sumRes);
                return bll;
            }
            else
            {
                if (Bnub > Count)
                {
                    Bnub = Count;
                }
            }
            //计算期初的金额
            double StartBlance = 0;
            // With no opening row the balance stays 0, and an empty Total string is also read as 0
            // before double.Parse.
            if (dtstart.Rows.Count > 0)
            {
                StartBlance = double.Parse(dtstart.Rows[0]["Total"].ToString().Trim() == "" ? "0" : dtstart.Rows[0]["Total"].ToString().Trim());
            }
            // On an empty table Compute returns DBNull, whose text is empty, hence the "0"
            // fallbacks below. SumTotal must be worked out here, before the loops below start
            // adding to StartBlance.
            string SumReduce = dt.Compute("sum(Reduce)", "true").ToString();
            string SumIncrease = dt.Compute("sum(Increase)", "true").ToString();
            sumRes.SumIncrease = string.IsNullOrEmpty(SumIncrease) ? "0" : SumIncrease;
            sumRes.SumReduce = string.IsNullOrEmpty(SumReduce) ? "0" : SumReduce ;
            sumRes.SumTotal = (StartBlance + Convert.ToDouble(sumRes.SumIncrease) - Convert.ToDouble(sumRes.SumReduce)).ToString();//总金额=期初+转入-转出


            double increase = 0;
            double reduce = 0;
            // Rows ahead of the page are folded into the balance without being emitted, so page 2
            // continues where page 1 ended. For example, an opening balance of 100 followed by
            // rows of +50 and −30 ahead of the page starts the page at 120.
            for (int i = 0; i < Snub; i++)
            {
                increase = double.Parse(dt.Rows[i]["Increase"].ToString().Trim()==""?"0":dt.Rows[i]["Increase"].ToString().Trim());
                reduce = double.Parse(dt.Rows[i]["Reduce"].ToString().Trim() == "" ? "0" : dt.Rows[i]["Reduce"].ToString().Trim());
                StartBlance = StartBlance + increase - reduce;
            }
            for (int i = Snub; i < Bnub; i++)
            {
                increase = double.Parse(dt.Rows[i]["Increase"].ToString().Trim()==""?"0":dt.Rows[i]["Increase"].ToString().Trim());
                reduce = double.Parse(dt.Rows[i]["Reduce"].ToString().Trim() == "" ? "0" : dt.Rows[i]["Reduce"].ToString().Trim());
                // Each row's Total is a running balance. It starts from the opening balance and
                // adds every row from the first row of the table up to this one.
                StartBlance = StartBlance + increase - reduce;
                // BillType takes the BillTypeName column, while BillTypeName takes
                // BillChineseTypeName. The Date column must parse as a date or DateTime.Parse
                // throws, and Balance is always empty.
                res.Add(new ATypeDetailTotalReport()
                {
                    BillNumberID = dt.Rows[i]["Vchcode"].ToString().Trim(),
                    BillTypeID = dt.Rows[i]["BillTypeID"].ToString().Trim(),
                    BillTypeName = dt.Rows[i]["BillChineseTypeName"].ToString().Trim(),
                    BillType = dt.Rows[i]["BillTypeName"].ToString().Trim(),
                    BillDate = DateTime.Parse(dt.Rows[i]["Date"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss"),
                    AtypeID = dt.Rows[i]["AtypeID"].ToString().Trim(),
                    AfullName = dt.Rows[i]["AfullName"].ToString().Trim(),
                    EtypeID = dt.Rows[i]["EtypeID"].ToString().Trim(),
                    ETypeName = dt.Rows[i]["EfullName"].ToString().Trim(),
                    Total = StartBlance.ToString(),
                    Increase = increase.ToString(),
                    Reduce = reduce.ToString(),
                    BillCode = dt.Rows[i]["Number"].ToString().Trim(),
                    Comment = dt.Rows[i]["Comment"].ToString().Trim(),
                    BTypeid = dt.Rows[i]["BtypeID"].ToString().Trim(),
                    BTypeName = dt.Rows[i]["BfullName"].ToString().Trim(),
                    Balance = ""
                });
            }
            sumRes.BodyList = res;
            bll.Add(sumRes);
            return bll;

        }



        //汇总模型
        public class SumATypeTotalReport
        {
            /// <summary>
            /// SumTotal is the grand total over all rows. It is empty text when the table has no
            /// rows and null when the requested page lies past the end. BodyList holds only the
            /// requested page.
            /// </summary>
            public string SumTotal { get; set; }
            public List<ATypeTotalReport> BodyList { get; set; }
        }



        /// <summary>
        /// 科目汇总返回模型
        /// </summary>
        public class ATypeTotalReport
        {
            /// <summary>
            /// Each value is the trimmed text of the same-named column, except ParID_, which reads
            /// ParID.
            /// </summary>
            public string ATypeID_ { get; set; }
            public string ParID_ { get; set; }
            public string Sonnum { get; set; }
            public string ATypeName { get; set; }
            public string Total { get; set; }
        }




        ////////////////////////////科目明细账


        //汇总模型
        public class SumATypeDetailTotalReport
        {
            /// <summary>
            /// Both sums are "0" rather than empty when there are no rows. SumTotal is the opening
            /// balance plus SumIncrease minus SumReduce. All three stay null when the page lies
            /// past the end.
            /// </summary>
            public string SumIncrease { get; set; }
            public string SumReduce { get; set; }
            public string SumTotal { get; set; }
            public List<ATypeDetailTotalReport> BodyList { get; set; }
        }



        /// <summary>
        /// 科目明细账返回模型
        /// </summary>
        public class ATypeDetailTotalReport
        {
            public string BillNumberID { get; set; }

            public string BillTypeID { get; set; }
            public string BillType { get; set; }
            public string BillTypeName { get; set; }

            public string BillDate { get; set; }

            public string AtypeID { get; set; }

            public string AfullName { get; set; }

            public string EtypeID { get; set; }
            public string ETypeName { get; set; }

            /// <summary>
            /// Total is the running balance after this row, counted from the first row of the whole
            /// table. Increase and Reduce are this row's own amounts, with blanks shown as 0.
            /// </summary>
            public string Total { get; set; }
            public string Increase { get; set; }
            public string Reduce { get; set; }
            public string BillCode { get; set; }
            public string Comment { get; set; }
            public string BTypeid { get; set; }
            public string BTypeName { get; set; }
            public string Balance { get; set; }
        }

    }


}
