/*
 * Reads and writes Belrator_BtypeLode rows and the customer rows in Belrator_Customer tied to
 * them, by building SQL text and running it through DbHelperSQL. Every caller value is passed
 * through SqlText before being spliced into the text, and the results come back as DataTables,
 * bools or a new Num. Many methods switch on an edition name, and the branch picks which source
 * tables and columns are read: AreaType or Area, and btype columns such as btypeid or typeId. The
 * class keeps no state between calls. The one multi-step flow is that the rows from GetInsertData
 * are handed to InsertStrsql, which calls GetBtypeZT and GetIfWltBtype for each row.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using Maticsoft.DBUtility;
using System.Collections.Generic;

namespace LanvaTro
{
    /// <summary>
    /// 数据访问类:Belrator_BtypeLode
    /// </summary>
    public class Belrator_BtypeLode
    {
        public Belrator_BtypeLode()
        { }
        #region BasicMethod

        /// <summary>
        /// Returns the AreaType list only for the FZ edition names in the switch below; the match
        /// is exact and case-sensitive, as with any C# string switch.
        /// </summary>
        public DataTable GetArea(string editionname)
        {
            string TopQuerystr = "";

            switch (editionname)
            {
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII93":
                case "FZNetII64":
                case "FZNetII66":
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZSIIV80":
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII97":
                case "FZNetII98":
                case "FZNetII995":
                case "FZSIIV89":
                    {
                        // typeId comes back under the column name typeid_, so callers must read
                        // that name rather than typeId.
                        TopQuerystr = "  select typeId typeid_,FullName  from AreaType   ";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return Maticsoft.DBUtility.DbHelperSQL.Query(TopQuerystr.ToString()).Tables[0];
        }
        /// <summary>
        /// Reads every Belrator_CustomerSetType row, id and name only, with no filter and no ORDER
        /// BY, so row order is whatever the server returns.
        /// </summary>
        public DataTable GetCusType()
        {
            return Maticsoft.DBUtility.DbHelperSQL.Query(" select TypeId_,fullname from Belrator_CustomerSetType ").Tables[0];
        }
        /// <summary>
        /// The value passed as usercode is compared with the fullname column, not with UserCode.
        /// Any matching lode row makes the result true, so a duplicate full name is detected
        /// whatever its Num.
        /// </summary>
        public bool ifexist(string usercode)
        {
            if(Maticsoft.DBUtility.DbHelperSQL.Query(" select * from Belrator_BtypeLode where fullname='"+SqlText(usercode)+"'").Tables[0].Rows.Count>0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 得到数据表
        /// </summary>
        public DataTable GetTable()
        {
            // The WHERE tests on b columns drop any lode whose ETypeId has no matching
            // Belrator_User row, because NULL != '1' is not true; this happens despite the LEFT
            // JOIN. Lodes whose user is deleted or stopped are dropped as well. The GROUP BY over
            // every selected column collapses the duplicate rows the join can produce, and the
            // newest Num comes first.
            DataTable dt = new DataTable();
            StringBuilder strTemp = new StringBuilder();
            strTemp.Append("select a.Num,a.UserCode,a.FullName,a.Comment,a.ETypeId LoginId,b.LoginName EName,a.Date ");
            strTemp.Append(" FROM Belrator_BtypeLode a LEFT JOIN Belrator_User b on a.EtypeId=b.LoginId where b.deleted!='1' and b.isstop!='1'  ");
            strTemp.Append(" group by a.Num,a.UserCode,a.FullName,a.Comment,a.ETypeId ,b.LoginName,date   order by a.Num desc   ");
            return DbHelperSQL.sql_table(strTemp.ToString(), dt);
        }
        /// <summary>
        /// 得到数据表
        /// </summary>
        public DataTable GetTableBy(string loginid)
        {
            // Applies the same columns and active-user filters as GetTable, narrowed to lodes
            // whose ETypeId equals loginid. These rows are sorted by Num ascending, unlike the
            // descending order of GetTable and GetTableByid.
            DataTable dt = new DataTable();
            StringBuilder strTemp = new StringBuilder();
            strTemp.Append("select a.Num,a.UserCode,a.FullName,a.Comment,a.ETypeId LoginId,b.LoginName EName,a.Date ");
            strTemp.Append(" FROM Belrator_BtypeLode a LEFT JOIN Belrator_User b on a.EtypeId=b.LoginId where b.deleted!='1' and b.isstop!='1' and a.ETypeId='" + SqlText(loginid) + "' ");
            strTemp.Append(" group by a.Num,a.UserCode,a.FullName,a.Comment,a.ETypeId ,b.LoginName,date   order by a.Num    ");
            
            return DbHelperSQL.sql_table(strTemp.ToString(), dt);
        }

        /// <summary>
        /// 得到除该Id以外的数据表
        /// </summary>
        public DataTable GetTableByid(string id)
        {
            // Uses the same query as GetTable but leaves out the single lode whose Num equals id.
            // An empty id excludes nothing unless some Num compares equal to the empty string.
            DataTable dt = new DataTable();
            StringBuilder strTemp = new StringBuilder();
            strTemp.Append("select a.Num,a.UserCode,a.FullName,a.Comment,a.ETypeId LoginId,b.LoginName EName,a.Date  ");
            strTemp.Append(" FROM Belrator_BtypeLode a LEFT JOIN Belrator_User b on a.EtypeId=b.LoginId where b.deleted!='1' and b.isstop!='1'");
            strTemp.Append(" and a.Num!='" + SqlText(id) + "' group by a.Num,a.UserCode,a.FullName,a.Comment,a.ETypeId ,b.LoginName,date    order by a.Num desc   ");
            return DbHelperSQL.sql_table(strTemp.ToString(), dt);
        }

        /// <summary>
        /// 通过父级id得到数据
        /// </summary>
        public DataTable GetAllCusByParid(string parid)
        {
            // LIKE with a trailing % matches by prefix, so parid "00001" returns every customer
            // whose TypeID_ starts with 00001. The parid!='00000' test leaves out rows whose ParID
            // is 00000. Each customer comes back with its BtypeLode and that lode's Date, and the
            // Date is NULL when the customer has no matching lode.
            return Maticsoft.DBUtility.DbHelperSQL.Query("select TypeID_,BtypeLode,a.Date  from Belrator_Customer left join Belrator_BtypeLode a on BtypeLode=a.Num where TypeID_ like '" + SqlText(parid) + "%' and parid!='00000' group by TypeID_,BtypeLode,a.Date ").Tables[0];
        }
        public DataTable GetifCusByidd(string cusid, string lodeid)
        {
            // Fetches at most one customer row that has both this lode and this TypeID_; an empty
            // table means the pair does not exist.
            StringBuilder strTemp = new StringBuilder();
            strTemp.Append("  select top 1 * from Belrator_Customer ");
            strTemp.Append(" where BtypeLode='" + SqlText(lodeid) + "' and TypeID_='" + SqlText(cusid) + "'  ");
            return Maticsoft.DBUtility.DbHelperSQL.Query(strTemp.ToString()).Tables[0];

        }
        public DataTable GetifCus()
        {
            StringBuilder strTemp = new StringBuilder();
            // Lists the distinct (BtypeLode, TypeID_) pairs among customer rows whose sonnum is
            // '0', which GetBLodeTable and GetCustomer also use to pick leaf rows.
            strTemp.Append("  select BtypeLode,TypeID_ from Belrator_Customer where sonnum='0' group by BtypeLode,TypeID_ ");
            return Maticsoft.DBUtility.DbHelperSQL.Query(strTemp.ToString()).Tables[0];

        }
        /// <summary>
        /// 通过id得到数据表
        /// </summary>
        public DataTable Getlodecus(string editionname, string lode)
        {
            string TopQuerystr = "";
            StringBuilder TopBuilder = new StringBuilder();
            

            switch (editionname)
            {
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII93":
                case "FZNetII64":
                case "FZNetII66":
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZSIIV80":
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII97":
                case "FZNetII98":
                case "FZNetII995":
                case "FZSIIV89":

                    {
                        // The query starts from Belrator_BtypeCusLode links for this lode and
                        // joins btype (non-deleted only) and AreaType. The btype.fullname!='' test
                        // also drops links with no btype match, because a NULL name fails the
                        // comparison. Columns are renamed: btype.area is returned under the name
                        // tel and the area type's name under area.
                        TopQuerystr = "  select btype.typeid  TypeID_,btype.fullname FullName,btype.TelAndAddress Address,btype.Person,btype.area tel,AreaType.FullName area  from Belrator_BtypeCusLode lode left join btype on btype.typeid=lode.Btypeid  and btype.deleted='0'  left join  AreaType on AreaType.typeid=btype.Area  where lode.Lodeid='" + SqlText(lode) + "'  and btype.fullname!='' ";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return Maticsoft.DBUtility.DbHelperSQL.Query(TopQuerystr.ToString()).Tables[0];
        }

        public bool GetifCus(string id)
        {
            bool ifif = false;
            StringBuilder strTemp = new StringBuilder();

            // Any link row for this lode id in Belrator_BtypeCusLode gives true; the method only
            // reads and changes nothing.
            strTemp.Append("  SELECT * from Belrator_BtypeCusLode WHERE LODEID='" + SqlText(id) + "' ");
            if (Maticsoft.DBUtility.DbHelperSQL.Query(strTemp.ToString()).Tables[0].Rows.Count > 0)
            {
                ifif = true;
            }
            else
            {
                ifif = false;
            }
            return ifif;
        }

        public bool GetifCusByTypeid(string id, string lodeid)
        {
            bool ifif = false;
            StringBuilder strTemp = new StringBuilder();

            // TOP 1 caps the count at 0 or 1, so the Rows.Count == 1 test below amounts to
            // checking whether the customer has a row on this lode.
            strTemp.Append("  select top 1 * from Belrator_Customer ");
            strTemp.Append(" where TypeID_='" + SqlText(id) + "' and BtypeLode='" + SqlText(lodeid) + "' ");
            if (Maticsoft.DBUtility.DbHelperSQL.Query(strTemp.ToString()).Tables[0].Rows.Count == 1)
            {
                ifif = true;
            }
            else
            {
                ifif = false;
            }
            return ifif;


        }
        public bool GetifCusTypeid(string id)
        {
            bool ifif = false;
            StringBuilder strTemp = new StringBuilder();

            strTemp.Append("  select top 1 * from Belrator_Customer ");
            // Gives true when the customer has a row whose BtypeLode is the empty string, meaning
            // a row not yet assigned to any lode.
            strTemp.Append(" where TypeID_='" + SqlText(id) + "' and BtypeLode='' ");
            if (Maticsoft.DBUtility.DbHelperSQL.Query(strTemp.ToString()).Tables[0].Rows.Count == 1)
            {
                ifif = true;
            }
            else
            {
                ifif = false;
            }
            return ifif;


        }

        /// <summary>
        /// Each customer on route newlodeid that is not yet on route oldlodeid is copied onto
        /// oldlodeid with newetypeid as owner; customers already there are left as they are. The
        /// result reflects only the last insert or check. A route with no customers returns true.
        /// </summary>
        public bool GetCusLodeid(string oldlodeid, string newlodeid, string newetypeid)
        {
            bool ifif = false;
            StringBuilder strTemp = new StringBuilder();

            strTemp.Append("  select TypeID_,ParID,Leveal,Sonnum,Soncount,usercode,FullName,NamePy,CustomerID,AreaID_,rec,ParRec,Address,tel,person,Explain,Comment,MonSignNum,RowIndex from Belrator_Customer ");
            // The GROUP BY over every listed column removes exact duplicate customer rows on the
            // source lode, so each distinct row is checked once.
            strTemp.Append(" where BtypeLode='" + SqlText(newlodeid) + "' group by TypeID_,ParID,Leveal,Sonnum,Soncount,usercode,FullName,NamePy,CustomerID,AreaID_,rec,ParRec,Address,tel,person,Explain,Comment,MonSignNum,RowIndex  ");

            DataTable dt = Maticsoft.DBUtility.DbHelperSQL.Query(strTemp.ToString()).Tables[0];
            if (dt.Rows.Count > 0)
            {


                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strTemp = new StringBuilder();
                    strTemp.Append("  select TypeID_,ParID,Leveal,Sonnum,Soncount,usercode,FullName,NamePy,CustomerID,AreaID_,rec,ParRec,Address,tel,person,Explain,Comment,MonSignNum,RowIndex from Belrator_Customer ");
                    strTemp.Append(" where BtypeLode='" + SqlText(oldlodeid) + "' and TypeID_='" + SqlText(dt.Rows[i]["TypeID_"].ToString()) + "'  ");
                    // The customer is looked up by TypeID_ on the target lode. A hit means it is
                    // already there, so nothing is copied.
                    if (Maticsoft.DBUtility.DbHelperSQL.Query(strTemp.ToString()).Tables[0].Rows.Count > 0)
                    {

                        ifif = true;
                    }
                    else
                    {
                        strTemp = new StringBuilder();
                        strTemp.Append(" insert into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,usercode,FullName,NamePy,CustomerID,ETypeID_,AreaID_,rec,ParRec,Address,tel,person,Explain,Comment,BtypeLode,MonSignNum,RowIndex) ");

                        // INSERT … SELECT copies the source row column for column, except that
                        // ETypeID_ is replaced by newetypeid and BtypeLode by oldlodeid. If the
                        // source has several rows for the same TypeID_, all of them are copied.
                        strTemp.Append("  select TypeID_,ParID,Leveal,Sonnum,Soncount,usercode,FullName,NamePy,CustomerID,'" + SqlText(newetypeid) + "',AreaID_,rec,ParRec,Address,tel,person,Explain,Comment,'" + SqlText(oldlodeid) + "',MonSignNum,RowIndex from Belrator_Customer ");
                        // The BtypeLode!='' guard means an empty newlodeid copies nothing, even
                        // though the outer select already found rows for it.
                        strTemp.Append(" where BtypeLode='" + SqlText(newlodeid) + "' and BtypeLode!='' and TypeID_='" + SqlText(dt.Rows[i]["TypeID_"].ToString()) + "'  ");

                        // ExecuteSql returns the affected row count, so an insert of at least one
                        // row sets the result to true.
                        ifif = DbHelperSQL.ExecuteSql(strTemp.ToString()) > 0 ? true : false;
                    }
                }

            }
            else
            {
                ifif = true;
            }

            return ifif;

        }

        public bool UpdateLode(string cusid)
        {
            // Removes every route link for this customer from Belrator_BtypeCusLode. It returns
            // false when no link existed, not only when the delete fails.
            if (Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(" delete from Belrator_BtypeCusLode where Btypeid='" + SqlText(cusid) + "'  ") <= 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public DataTable GetALLlODE()
        {
            // The one row with empty num and fullname is added on top of all lodes. UNION ALL
            // keeps every lode row, and with no ORDER BY the position of the blank row is left to
            // the server.
            return Maticsoft.DBUtility.DbHelperSQL.Query(" select '' num,'' fullname union all  select num,FullName from Belrator_BtypeLode ").Tables[0];
        }
        public DataTable Getdata(string loginid)
        {
            // Returns the Num and FullName of the lodes whose ETypeId equals loginid; an empty
            // table means that user owns none.
            return Maticsoft.DBUtility.DbHelperSQL.Query("   select num,FullName from Belrator_BtypeLode where ETypeId='" + SqlText(loginid) + "' ").Tables[0];
        }

        public DataTable GetBLodeTable(string lodeid, string bid, string eid, string EditionType)
        {
            string sqlstr = "";
            // Each filter argument is trimmed before the test, so all three must be non-null, and
            // a blank or whitespace-only value adds no condition.
            if (lodeid.Trim() != "")
            {
                // Fragments start with "and" and follow WHERE 1=1. For example lodeid "3", bid ""
                // and eid "u1" produce " and c.num='3' and  d.LoginId='u1'".
                sqlstr = sqlstr + " and c.num='" + SqlText(lodeid) + "'";
            }
            if (bid.Trim() != "")
            {
                sqlstr = sqlstr + " and  b.TypeID_='" + SqlText(bid) + "'";
            }
            if (eid.Trim() != "")
            {
                sqlstr = sqlstr + " and  d.LoginId='" + SqlText(eid) + "'";
            }

            DataTable dt = new DataTable();
            StringBuilder knowledgeBuilder = new StringBuilder();

            // Every branch returns only leaf customers (Sonnum '0') with their lode and owner,
            // ordered by lode Num. The branches differ only in the area source, and the resulting
            // DataTable columns keep the same names.
            switch (EditionType)
            {
                case "HHIIOrTop101":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTopOnline103":
                case "HHIIOrTop107":
                case "HHPuJI916":
                case "HHIIOrTopOnline100":

                    // The HH editions join AreaType on rtypeid and take rfullname as address,
                    // where the other branches use typeid and fullname.
                    knowledgeBuilder.Append(" SELECT b.TypeID_ BtypeId, b.FullName BName,b.UserCode BCode,c.num BLodeId,c.fullName LName,c.UserCode LCode,MonSignNum,a.rfullname address, d.LoginId,d.LoginName,b.Sonnum,b.ParId FROM dbo.Belrator_Customer b  left join  Belrator_BtypeLode c  ");
                    // The user join puts the deleted and stopped tests in the ON clause, so a
                    // customer whose owner is inactive is still listed, with NULL LoginId and
                    // LoginName. An eid filter then drops such rows, because NULL never equals
                    // eid.
                    knowledgeBuilder.Append(" on b.BtypeLode=c.num left join Belrator_user d on b.ETypeId_=d.LoginId and d.deleted='0' and d.isstop='0' left join AreaType a on b.AreaID_=a.rtypeid WHERE 1=1 and b.Sonnum='0' " + sqlstr + "  order by c.num");

                    break;
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop97":
                case "ERPV3IITop96":
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPV3IITop82":
                case "ERPV3IITop815":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "ERPA8Top82":

                    // The ERP branch joins AreaType on typeid and returns fullname as address,
                    // placing it before LCode.
                    knowledgeBuilder.Append(" SELECT b.TypeID_ BtypeId, b.FullName BName,b.UserCode BCode,c.num BLodeId,c.fullName LName,a.fullname address,c.UserCode LCode,MonSignNum,d.LoginId,d.LoginName,b.Sonnum,b.ParId FROM dbo.Belrator_Customer b left join Belrator_BtypeLode c  ");
                    knowledgeBuilder.Append(" on b.BtypeLode=c.num left join Belrator_user d on b.ETypeId_=d.LoginId and d.deleted='0' and d.isstop='0' left join AreaType a on b.AreaID_=a.typeid WHERE 1=1 and b.Sonnum='0'   " + sqlstr + "  order by c.num");

                    break;
                case "CMBV111PLUS":
                case "CMBV111PLUSPLUS":
                case "CMBV111":
                case "CMBV12":
                case "CMBV13":
                case "CMBNETV135":
                case "GMBV13":
                case "GMBV148":
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV145J":
                case "CMNET148":

                    // The CMB editions build the same SQL text as the ERP branch; the lists are
                    // kept separate but are otherwise interchangeable.
                    knowledgeBuilder.Append(" SELECT b.TypeID_ BtypeId, b.FullName BName,b.UserCode BCode,c.num BLodeId,c.fullName LName,a.fullname address,c.UserCode LCode,MonSignNum,d.LoginId,d.LoginName,b.Sonnum,b.ParId FROM dbo.Belrator_Customer b left join Belrator_BtypeLode c  ");
                    knowledgeBuilder.Append(" on b.BtypeLode=c.num left join Belrator_user d on b.ETypeId_=d.LoginId and d.deleted='0' and d.isstop='0' left join AreaType a on b.AreaID_=a.typeid WHERE 1=1 and b.Sonnum='0'   " + sqlstr + "  order by c.num");

                    break;
                case "FoodTopV81":
                case "FoodTopV82":
                case "FoodTopV85":
                case "SYLSV90":
                case "FoodTop64":
                case "QFBJII74":
                case "QFBJII72":

                    // The Food, SYLS and QFBJ editions read area names from the Area table instead
                    // of AreaType.
                    knowledgeBuilder.Append(" SELECT b.TypeID_ BtypeId, b.FullName BName,b.UserCode BCode,c.num BLodeId,c.fullName LName,a.fullname address,c.UserCode LCode,MonSignNum,d.LoginId,d.LoginName,b.Sonnum,b.ParId FROM dbo.Belrator_Customer b left join Belrator_BtypeLode c  ");
                    knowledgeBuilder.Append(" on b.BtypeLode=c.num left join Belrator_user d on b.ETypeId_=d.LoginId and d.deleted='0' and d.isstop='0' left join Area a on b.AreaID_=a.typeid WHERE 1=1 and b.Sonnum='0'  " + sqlstr + " order by c.num ");

                    break;
                default:

                    break;
            }


            // sql_table runs the query into dt, which is created empty here for each call.
            return DbHelperSQL.sql_table(knowledgeBuilder.ToString(), dt);

        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool UpBtypeLode(int BtypeId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from Belrator_Customer");
            // BtypeId is an int and is spliced in without quotes. The result is true when the
            // customer has at least one row assigned to a non-empty lode.
            strSql.Append(" where TypeID_=" + BtypeId + " and BtypeLode!='' ");
            return DbHelperSQL.Exists(strSql.ToString());
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int Num)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from Belrator_BtypeLode");
            // Num is an int and is appended unquoted, so the text always holds a plain number.
            strSql.Append(" where Num=" + Num + " ");
            return DbHelperSQL.Exists(strSql.ToString());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Model.Belrator_BtypeLode model)
        {
            StringBuilder strSql = new StringBuilder();
            StringBuilder strSql1 = new StringBuilder();
            StringBuilder strSql2 = new StringBuilder();
            // Only non-null fields enter the column list and the value list, and each entry ends
            // with a comma. Null fields are left out, so the table defaults apply to them.
            if (model.UserCode != null)
            {
                strSql1.Append("Usercode,");
                strSql2.Append("'" + SqlText(model.UserCode) + "',");
            }
            if (model.FullName != null)
            {
                strSql1.Append("Fullname,");
                strSql2.Append("'" + SqlText(model.FullName) + "',");
            }
            if (model.Comment != null)
            {
                strSql1.Append("Comment,");
                strSql2.Append("'" + SqlText(model.Comment) + "',");
            }
            if (model.ETypeId != null)
            {
                strSql1.Append("EtypeId,");
                strSql2.Append("'" + SqlText(model.ETypeId) + "',");
            }
            strSql.Append("insert into Belrator_BtypeLode(");
            // Remove strips the last trailing comma. At least one of the four fields must be
            // non-null; otherwise Length - 1 is -1 and Remove throws.
            strSql.Append(strSql1.ToString().Remove(strSql1.Length - 1));
            strSql.Append(")");
            strSql.Append(" values (");
            strSql.Append(strSql2.ToString().Remove(strSql2.Length - 1));
            // The batch ends with select @@IDENTITY, so GetSingle returns the identity value the
            // insert generated, which is taken to be the new Num.
            strSql.Append(");select @@IDENTITY");
            object obj = DbHelperSQL.GetSingle(strSql.ToString());
            // A null scalar comes back as 0, so callers can treat 0 as no new row.
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(obj);
            }
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(Model.Belrator_BtypeLode model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Belrator_BtypeLode set ");
            if (model.UserCode != null)
            {
                strSql.Append("Usercode='" + SqlText(model.UserCode) + "',");
            }
            else
            {
                // Unlike Add, a null field here writes SQL NULL, so every call overwrites all four
                // columns.
                strSql.Append("Usercode= null ,");
            }
            if (model.FullName != null)
            {
                strSql.Append("Fullname='" + SqlText(model.FullName) + "',");
            }
            else
            {
                strSql.Append("Fullname= null ,");
            }
            if (model.Comment != null)
            {
                strSql.Append("Comment='" + SqlText(model.Comment) + "',");
            }
            else
            {
                strSql.Append("Comment= null,");
            }
            if (model.ETypeId != null)
            {
                strSql.Append("EtypeId='" + SqlText(model.ETypeId) + "',");
            }
            else
            {
                strSql.Append("EtypeId= null,");
            }
            // Each branch ends with a comma, so the last comma is always that trailing one, even
            // when an escaped value itself contains commas. For example "...Comment=
            // null,EtypeId='7'," becomes "...EtypeId='7'".
            int n = strSql.ToString().LastIndexOf(",");
            strSql.Remove(n, 1);
            // model.Num is appended unquoted. A Num with no row updates nothing, and the method
            // returns false.
            strSql.Append(" where Num=" + model.Num + "");

            if (DbHelperSQL.ExecuteSql(strSql.ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string Num)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from Belrator_BtypeLode ");
            // Only the Belrator_BtypeLode row is removed here. Belrator_BtypeCusLode links and the
            // BtypeLode values in Belrator_Customer that point at this Num are not touched by this
            // method.
            strSql.Append(" where Num='" + SqlText(Num) + "'");
            if (DbHelperSQL.ExecuteSql(strSql.ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public DataTable GetCustomer(string ParId, string EditionType)
        {
            string sqlstr = "";
            // An empty ParId selects level 1 customers. A null ParId is not equal to "", so it
            // falls to the else branch, where SqlText turns it into ParId=''.
            if (ParId == "")
            {
                sqlstr = " and b.Leveal='1'";
            }
            else
            {
                sqlstr = " and b.ParId='" + SqlText(ParId) + "'";
            }





            DataTable dt = new DataTable();
            StringBuilder knowledgeBuilder = new StringBuilder();



            switch (EditionType)
            {
                case "HHIIOrTop101":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTopOnline103":
                case "HHIIOrTop107":
                case "HHPuJI916":
                case "HHIIOrTopOnline100":

                    // ETypeID_ and BtypeLode are returned as empty strings, so every branch gives
                    // the same column names without reading owner or lode.
                    knowledgeBuilder.Append(" SELECT b.TypeID_ BtypeId,'' ETypeID_, b.Address Address , b.FullName BName,b.UserCode BCode,b.Sonnum,b.ParId,'' BtypeLode   ");
                    knowledgeBuilder.Append(" FROM dbo.Belrator_Customer b left join AreaType a on b.AreaID_=a.rtypeid  WHERE 1=1 " + sqlstr + "  group by b.TypeID_ ,b.Address  , b.FullName ,b.UserCode ,MonSignNum,b.Sonnum,b.ParId ");

                    break;
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop97":
                case "ERPV3IITop96":
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPV3IITop82":
                case "ERPV3IITop815":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "ERPA8Top82":

                    knowledgeBuilder.Append(" SELECT b.TypeID_ BtypeId,b.Address Address ,''  ETypeID_, b.FullName BName,b.UserCode BCode,MonSignNum,b.Sonnum,b.ParId,'' BtypeLode   ");
                    // Only the ERP branch also limits rows to TypeID_ values starting with 00001,
                    // on top of the ParId or level filter.
                    knowledgeBuilder.Append(" FROM dbo.Belrator_Customer b  left join AreaType a on b.AreaID_=a.typeid   WHERE 1=1  and b.TypeID_ LIKE '00001%'" + sqlstr + "  group by b.TypeID_ ,b.Address  , b.FullName ,b.UserCode ,MonSignNum,b.Sonnum,b.ParId ");

                    break;
                case "CMBV111PLUS":
                case "CMBV111PLUSPLUS":
                case "CMBV111":
                case "CMBV12":
                case "CMBV13":
                case "CMBNETV135":
                case "GMBV13":
                case "GMBV148":
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV145J":
                case "CMNET148":

                    knowledgeBuilder.Append(" SELECT b.TypeID_ BtypeId, b.Address Address ,'' ETypeID_, b.FullName BName,b.UserCode BCode,b.Sonnum,b.ParId ,'' BtypeLode  ");
                    knowledgeBuilder.Append(" FROM dbo.Belrator_Customer b left join AreaType a on b.AreaID_=a.typeid WHERE 1=1 " + sqlstr + "  group by b.TypeID_ ,b.Address  , b.FullName ,b.UserCode ,MonSignNum,b.Sonnum,b.ParId ");

                    break;
                case "FoodTopV81":
                case "FoodTopV82":
                case "FoodTopV85":
                case "SYLSV90":
                case "FoodTop64":
                case "QFBJII74":
                // This list includes QFBJII80, which GetBLodeTable does not accept.
                case "QFBJII80":
                case "QFBJII72":

                    knowledgeBuilder.Append(" SELECT b.TypeID_ BtypeId, b.Address Address ,'' ETypeID_, b.FullName BName,b.UserCode BCode,b.Sonnum,b.ParId,'' BtypeLode   ");
                    knowledgeBuilder.Append(" FROM dbo.Belrator_Customer b left join Area a on b.AreaID_=a.typeid WHERE 1=1 " + sqlstr + " group by b.TypeID_ ,b.Address  , b.FullName ,b.UserCode ,MonSignNum,b.Sonnum,b.ParId   ");

                    break;
                default:

                    break;
            }


            return DbHelperSQL.sql_table(knowledgeBuilder.ToString(), dt);
        }

        /// <summary>
        /// Syncs Belrator_Customer with the edition's btype table in one batch. First it deletes
        /// customers whose btype row is marked deleted. Then it refreshes names and areas. Last it
        /// inserts leaf rows (sonnum '0') that are not yet present, leaving out root '00000'. The
        /// statements are run in this order so that rows removed by the delete are not refreshed
        /// afterwards. New rows start with Rec and ParRec '0' and no route. An edition not listed
        /// sends an empty batch, and the result is ignored.
        /// </summary>
        public void UpdateCustomer(string EditionType)
        {
            DataTable dt = new DataTable();
            StringBuilder knowledgeBuilder = new StringBuilder();

            // Each branch writes the three statements of the batch one after another, separated
            // only by spaces. The branches differ only in how their btype columns are named and in
            // the flag used to select customer rows.
            switch (EditionType)
            {
                case "HHIIOrTop101":
                case "HHIIOrTop102":
                case "HHIIOrTop103":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTopOnline103":
                case "HHIIOrTop107":
                case "HHPuJI916":
                case "HHIIOrTopOnline100":

                    // The HH editions name btype columns btypeid, bsonnum, bfullname and bnamepy,
                    // and the delete here also requires isstop!='1'.
                    knowledgeBuilder.Append("  delete from Belrator_Customer where TypeID_  in (select btypeid from btype where deleted='1' and bsonnum='0' ");
                    knowledgeBuilder.Append(" and btypeid<>'00000' and isstop!='1') ");
                    knowledgeBuilder.Append(" update Belrator_Customer  set FullName =b.bfullname,AreaID_=AreaTypeID ");
                    knowledgeBuilder.Append(" from  btype b ");
                    knowledgeBuilder.Append(" where b.btypeid=Belrator_Customer .TypeID_   and deleted ='0' and sonnum='0' and isstop!='1' and b.btypeid<>'00000' ");
                    knowledgeBuilder.Append(" insert into Belrator_Customer (TypeID_ ,ParID ,Leveal ,Sonnum ,Soncount ,UserCode ,FullName ,NamePy,Rec,ParRec,AreaID_  ) ");
                    knowledgeBuilder.Append(" select btypeid,parid,leveal,bsonnum ,soncount ,busercode,bfullname,bnamepy,'0','0',AreaTypeID from btype  where  ");
                    knowledgeBuilder.Append(" deleted ='0' and isstop!='1' and bsonnum='0' and btypeid<>'00000'  ");
                    knowledgeBuilder.Append(" and btypeid not in(select TypeID_ from Belrator_Customer  )  ");

                    break;
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop94":
                case "ERPV3IITop95":
                case "ERPV3IITop97":
                case "ERPV3IITop96":
                case "ERPA8Top94":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPV3IITop82":
                case "ERPV3IITop815":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "ERPA8Top82":

                    // The ERP editions mark customer btype rows with client=1, and that test
                    // appears in all three statements.
                    knowledgeBuilder.Append(" delete from Belrator_Customer where TypeID_  in  ");
                    knowledgeBuilder.Append(" (select typeId from btype where deleted='1' and sonnum='0' and typeId<>'00000'  and  client=1 ) ");
                    knowledgeBuilder.Append("  update Belrator_Customer  set FullName =b.FullName,AreaID_=AreaTypeID ");
                    knowledgeBuilder.Append(" from  btype b ");
                    knowledgeBuilder.Append(" where b.typeId =Belrator_Customer .TypeID_   and deleted ='0' and b.sonnum ='0' and b. client='1'  ");
                    knowledgeBuilder.Append(" and b.typeId <>'00000' ");
                    knowledgeBuilder.Append(" insert into Belrator_Customer (TypeID_ ,ParID ,Leveal ,Sonnum ,Soncount ,UserCode ,FullName ,NamePy,Rec,ParRec,AreaID_  ) ");
                    knowledgeBuilder.Append(" select typeId ,parid,leveal,sonnum  ,soncount ,UserCode ,FullName ,Name,'0','0',AreaTypeID from btype  where ");
                    knowledgeBuilder.Append(" deleted ='0' and sonnum ='0' and typeId <>'00000' and Client='1' ");
                    knowledgeBuilder.Append(" and typeId not in(select TypeID_ from Belrator_Customer  ) ");

                    break;
                case "CMBV111PLUS":
                case "CMBV111PLUSPLUS":
                case "CMBV111":
                case "CMBV12":
                case "CMBV13":
                case "CMBNETV135":
                case "GMBV13":
                case "GMBV148":
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV145J":
                case "CMNET148":

                    // The CMB editions use isclient='1' as the customer flag instead.
                    knowledgeBuilder.Append("  delete from Belrator_Customer where TypeID_  in (select typeId  from btype where deleted='1' and sonnum='0' ");
                    knowledgeBuilder.Append(" and typeId <>'00000'  and isclient='1') ");
                    knowledgeBuilder.Append(" update Belrator_Customer  set FullName =b.FullName ,AreaID_=AreaTypeID ");
                    knowledgeBuilder.Append(" from  btype b ");
                    knowledgeBuilder.Append(" where b.typeId =Belrator_Customer .TypeID_   and deleted ='0' and b.sonnum ='0'  and b.typeId <>'00000' and isclient='1' ");
                    knowledgeBuilder.Append(" insert into Belrator_Customer (TypeID_ ,ParID ,Leveal ,Sonnum ,Soncount ,UserCode ,FullName ,NamePy,Rec,ParRec,AreaID_  ) ");
                    knowledgeBuilder.Append(" select typeId ,parid,leveal,sonnum  ,soncount ,UserCode ,FullName ,Namepy,'0','0',AreaTypeID from btype  where  ");
                    knowledgeBuilder.Append(" deleted ='0'  and sonnum ='0' and typeId <>'00000' and isclient='1' ");
                    knowledgeBuilder.Append(" and typeId  not in(select TypeID_ from Belrator_Customer  ) ");

                    break;
                default:

                    break;
            }

            // The batch runs in one ExecuteSql call, and its row count is ignored.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(knowledgeBuilder.ToString());

        }

        public DataTable GetInsertData(string editionname)
        {
            DataTable dt = new DataTable();
            StringBuilder strTemp = new StringBuilder();


            // The editions accepted here are fewer than in InsertStrsql, which also accepts
            // FZSIIV87 and FZNetII96.
            switch (editionname)
            {
                case "FZSIIV54":
                case "FZPJ55":
                case "FZSIIV30":
                case "FZSIIV80":
                case "FZPJ58":
                case "FZPJ59":
                case "FZMYDPV1_0":
                case "FZBANV58":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV55":

                    // Picks BType rows that are not yet in Belrator_Customer, leaving out the root
                    // id '00000' and deleted rows. Tel1 keeps its name, the one InsertStrsql reads.
                    strTemp.Append(" Select a.TypeID TypeID_,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy,'' rowindex,Address,Tel1  From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted!='1' ; ");

                    break;
                case "FZNetII66":
                case "FZNetII64":
                case "FZNetII81":
                    // This query is the same as the branch above.
                    strTemp.Append(" Select a.TypeID TypeID_,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy,'' rowindex,Address,Tel1 From BType a where not exists(select b.TypeID_ from Belrator_Customer b where b.TypeID_=a.typeid)and a.TypeID<>'00000' and a.deleted!='1' ; ");
                    break;
                default:

                    break;
            }

            return Maticsoft.DBUtility.DbHelperSQL.Query(strTemp.ToString()).Tables[0];
        }
        public DataTable GetAllLode()
        {
            DataTable dt = new DataTable();
            StringBuilder strTemp = new StringBuilder();

            return Maticsoft.DBUtility.DbHelperSQL.Query("select '' num,'' fullname   union all select num,fullname from Belrator_BtypeLode ").Tables[0];

        }

        /// <summary>
        /// Copies each row of dt, as returned by GetInsertData, into Belrator_Customer one row at a
        /// time. Before each insert it raises the parent's Sonnum, and after it passes the parent's
        /// RState 2 rights on to the new row. dt must have the columns TypeID_, ParID, Leveal,
        /// Sonnum, Soncount, UserCode, FullName, namepy, rowindex, Address and Tel1. An empty dt
        /// runs no SQL and returns "".
        /// </summary>
        public string InsertStrsql(string editionname, DataTable dt)
        {
            DataTable ndt = new DataTable();
            StringBuilder strTemp = new StringBuilder();
            // Rows are processed in table order. The parent Sonnum update only reaches parents
            // already in Belrator_Customer, so a parent later in dt is still missing when its
            // child is handled.
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                // Fetches the parent's BType row using the row's ParID, and checks only whether it
                // exists and is not deleted and not 00000.
                switch (editionname)
                {
                    case "FZSIIV54":
                    case "FZPJ55":
                    case "FZSIIV30":
                    case "FZSIIV80":
                    case "FZSIIV87":
                    case "FZPJ58":
                    case "FZPJ59":
                    case "FZMYDPV1_0":
                    case "FZBANV58":
                    case "FZBANV90":
                    case "FZBANV30":
                    case "FZBANV55":

                        strTemp.Append(" Select a.TypeID TypeID_,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy,'' rowindex,Address,Tel1  From BType a where  a.TypeID='" + SqlText(dt.Rows[i]["ParID"].ToString()) + "' and a.TypeID<>'00000' and a.deleted!='1' ; ");

                        break;
                    case "FZNetII66":
                    case "FZNetII96":
                    case "FZNetII64":
                    case "FZNetII81":
                        strTemp.Append(" Select a.TypeID TypeID_,a.ParID,a.Leveal,a.Sonnum,a.Soncount,a.UserCode,a.FullName,a.NamePy,'' rowindex,Address,Tel1 From BType a where  a.TypeID='" + SqlText(dt.Rows[i]["ParID"].ToString()) + "' and a.TypeID<>'00000' and a.deleted!='1' ; ");
                        break;
                    default:

                        break;
                }
                if (Maticsoft.DBUtility.DbHelperSQL.Query(strTemp.ToString()).Tables[0].Rows.Count > 0)
                {

                    strTemp = new StringBuilder();
                    // Sonnum is stored as text, so it is cast to int before adding one and the
                    // result is written back; for example '0' becomes 1. If the parent has no
                    // Belrator_Customer row yet, no row is updated.
                    strTemp.Append(" UPDATE Belrator_Customer SET Sonnum =cast( Sonnum as int)+1 WHERE TypeID_='" + SqlText(dt.Rows[i]["ParID"].ToString()) + "' ");
                    Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strTemp.ToString());
                }

                strTemp = new StringBuilder();
                strTemp.Append("");
                // The values from dt are inserted as quoted text, and Tel1 goes into the tel
                // column. ETypeID_ and BtypeLode are not set by this insert.
                strTemp.Append(" Insert Into Belrator_Customer(TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,namepy,rowindex,Address,tel)  ");
                strTemp.Append(" values('" + SqlText(dt.Rows[i]["TypeID_"].ToString()) + "','" + SqlText(dt.Rows[i]["ParID"].ToString()) + "','" + SqlText(dt.Rows[i]["Leveal"].ToString()) + "',");
                strTemp.Append("   '" + SqlText(dt.Rows[i]["Sonnum"].ToString()) + "','" + SqlText(dt.Rows[i]["Soncount"].ToString()) + "','" + SqlText(dt.Rows[i]["UserCode"].ToString()) + "',");
                strTemp.Append("    '" + SqlText(dt.Rows[i]["FullName"].ToString()) + "','" + SqlText(dt.Rows[i]["namepy"].ToString()) + "','" + SqlText(dt.Rows[i]["rowindex"].ToString()) + "','" + SqlText(dt.Rows[i]["Address"].ToString()) + "','" + SqlText(dt.Rows[i]["Tel1"].ToString()) + "');");

                strTemp.Append(" ");

                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strTemp.ToString());

                strTemp = new StringBuilder();
                // Ids of five characters or fewer have no parent prefix, so no rights are passed
                // on.
                if (dt.Rows[i]["TypeID_"].ToString().Length > 5)
                {
                    // Dropping the last five characters yields the parent id. For example TypeID_
                    // "0000100002" gives "00001", whose Belrator_BRight rows are then read.
                    DataTable dtpar = GetBtypeZT(dt.Rows[i]["TypeID_"].ToString().Substring(0, dt.Rows[i]["TypeID_"].ToString().Length - 5));
                    if (dtpar.Rows.Count > 0)
                    {

                        for (int p = 0; p < dtpar.Rows.Count; p++)
                        {
                            // Only RState "2" rows are copied, and every other state is ignored.
                            if (dtpar.Rows[p]["RState"].ToString() == "2")
                            {
                                // If the user already holds a right on the new id, no row is
                                // inserted, which keeps Belrator_BRight from gaining a duplicate
                                // pair.
                                if (GetIfWltBtype(dtpar.Rows[p]["Etypeid"].ToString(), dt.Rows[i]["TypeID_"].ToString()).Rows.Count > 0)
                                {
                                    Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strTemp.ToString());
                                    strTemp = new StringBuilder();
                                }
                                else
                                {
                                    // The new right keeps the parent's Etypeid and RState 2, with
                                    // RightID set to the new customer id.
                                    strTemp.Append(" insert into Belrator_BRight(Etypeid,RightID,RState) ");
                                    strTemp.Append(" VALUES('" + SqlText(dtpar.Rows[p]["Etypeid"].ToString()) + "','" + SqlText(dt.Rows[i]["TypeID_"].ToString()) + "','2');");
                                    Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strTemp.ToString());
                                    strTemp = new StringBuilder();
                                }
                            }
                        }
                    }

                }


            }



            return strTemp.ToString();
        }
        public DataTable GetIfWltBtype(string etypeid, string Btypeid)
        {
            DataTable dt = new DataTable();
            StringBuilder strTemp = new StringBuilder();


            // Returns the Belrator_BRight rows for this user and id pair; InsertStrsql only tests
            // whether the table is empty.
            return Maticsoft.DBUtility.DbHelperSQL.Query(" select * from Belrator_BRight where  Etypeid='" + SqlText(etypeid) + "' and RightID='" + SqlText(Btypeid) + "' ").Tables[0];
        }

        public DataTable GetBtypeZT(string ptypeid)
        {
            DataTable dt = new DataTable();
            StringBuilder strTemp = new StringBuilder();

            // Returns every Belrator_BRight row on this id across all users, with each user's
            // RState.
            return Maticsoft.DBUtility.DbHelperSQL.Query(" select Etypeid,RightID,RState from Belrator_BRight where RightID='" + SqlText(ptypeid) + "'   ").Tables[0];
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(object value)
        {
            // A null value becomes the empty string, so the SQL gets '' rather than the text null.
            if (value == null)
            {
                return "";
            }
            // Each single quote is doubled so the value stays inside its quoted SQL literal; for
            // example it's becomes it''s.
            return value.ToString().Replace("'", "''");
        }

        #endregion  BasicMethod
    }
}
