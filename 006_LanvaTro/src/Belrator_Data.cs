/*
 * Reads and writes licence and registration data keyed by a Virtual account name, across four
 * tables: Belrator_Data (one account row with dates, hardware info and a stop flag),
 * Belrator_ImieInfo (registration records, where the highest Num is the newest),
 * Belrator_RegisterUser (registered users and devices) and Belrator_ZT (account state). Each
 * method builds one SQL string by concatenation, passes every text value through Esc, and hands
 * the string to a DbHelperSQL query or execute call. The class has no fields, so calls share no
 * state and need no set order. Success rules differ between methods: some treat zero affected rows
 * as failure (<= 0), while others fail only on a negative result (< 0).
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using Maticsoft.DBUtility;
using Model;
namespace LanvaTro
{
    /// <summary>
    /// 数据库访问类:Belrator_Data
    /// </summary>
    public class Belrator_Data
    {
        /// <summary>
        /// Returns true when Belrator_Data holds a row for this virtual directory.
        /// </summary>
        public bool GetDatacount(string name)
        {
            bool ba = false;
            // count(*) without GROUP BY always returns exactly one row, so Rows[0][0] is always
            // present and int.Parse receives a number.
            string sql3 = " select count(*) numcount from Belrator_Data where    Virtual='"+Esc(name)+"' ";
            if (int.Parse(DbHelperSQL.QuerytestNew(sql3).Tables[0].Rows[0][0].ToString()) > 0)
            {
                ba = true;
            }
            return ba;
        }

        /// <summary>
        /// Sets IsStop to '1' on the matching Belrator_ImieInfo record and returns false when no
        /// row was updated; pcid is not used in the statement.
        /// </summary>
        public bool deleteinfo(string pcid, string uniqueid,string name)
        {
            
            string sql = " UPDATE    Belrator_ImieInfo SET IsStop='1' where  Virtual='"+Esc(name)+"' and RegisterUniqueID='" + Esc(uniqueid) + "' and (Virtual is null or Virtual='')  ";
            if (DbHelperSQL.ExecuteSqltestNew(sql.ToString()) <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marks the registration record for this account and unique ID as stopped; GetTijiao then
        /// reports "1" if this record has the highest Num.
        /// </summary>
        public bool deleteinfoByvirtual(string pcid, string uniqueid, string name)
        {
            
            string sql = " UPDATE    Belrator_ImieInfo SET IsStop='1' where  Virtual='" + Esc(name) + "' and RegisterUniqueID='" + Esc(uniqueid) + "'   ";
            if (DbHelperSQL.ExecuteSqltest(sql.ToString()) <= 0)
            {
                return false;
            }
            return true;
        }

        public DataTable GetDataBy(string name)
        {
            string sql2 = "  select top 1 PCHardWareInfo from Belrator_Data where  Virtual='" + Esc(name) + "'      ";
            return DbHelperSQL.QuerytestNew(sql2).Tables[0];
        }

        /// <summary>
        /// The IS NULL branch is needed because deleted!='1' alone evaluates to unknown for NULL
        /// and would drop rows that were never flagged.
        /// </summary>
        public int GetUserRegisterCount(string name)
        {
            string sql = "select count(*) from belrator_data where Virtual='" + Esc(name) + "' and  (deleted!='1' or deleted is null)  ;  ";
            return int.Parse(DbHelperSQL.QuerytestNew(sql).Tables[0].Rows[0][0].ToString());
        }

        /// <summary>
        /// Same answer as GetDatacount, but it fetches every matching row and counts them
        /// client-side.
        /// </summary>
        public bool ifDATA(string name)
        {
            bool a = false;
            string sql = "  select * from Belrator_data where    Virtual='" + Esc(name) + "'  ";
            if (DbHelperSQL.QuerytestNew(sql).Tables[0].Rows.Count > 0)
            {
                a = true;
            }
            return a;
        }

        public DataTable GetAllVirtual()
        {

            // Only accounts whose Belrator_ZT state is '0' and whose Virtual is non-empty are
            // listed. DISTINCT and GROUP BY both collapse duplicates.
            string sql = "  select DISTINCT Virtual from Belrator_ZT where State='0' and  Virtual!=''  GROUP by Virtual ";
            // Virtual!='' also excludes NULL Virtual values, because a comparison with NULL is
            // never true.
            return DbHelperSQL.QuerytestNew(sql).Tables[0];
        }

        /// <summary>
        /// True when at least one other account, distinct from name, has state '0' in Belrator_ZT.
        /// </summary>
        public bool GetAllVirtualByone(string name)
        {
            // Because name is only excluded by the != test, an account whose only state-'0' row is
            // its own yields false.
            string sql = "  select DISTINCT Virtual from Belrator_ZT where State='0' and  Virtual!='" + Esc(name) + "' GROUP by Virtual ";
            DataTable dt = DbHelperSQL.QuerytestNew(sql).Tables[0];
            bool a = false;
            if (dt.Rows.Count > 0)
            {
                a = true;
            }
            return a;
        }

        public DataTable GetAllZtData()
        {

            // Grouping by all seven selected columns works like DISTINCT over them, and the
            // Virtual<>'' test drops both empty and NULL account names.
            string sql = " select PCHardWareInfo,FirstStartTime,RegisterTime,RegisterEndTime,RegisterUsercount,RegisterType,Virtual  from Belrator_Data where ( Virtual<>'' ) group by PCHardWareInfo,FirstStartTime,RegisterTime,RegisterEndTime,RegisterUsercount,RegisterType,Virtual ";

            return DbHelperSQL.QuerytestNew(sql).Tables[0];
        }

        /// <summary>
        /// Returns false only on a negative result, so an update that matched no Guid still returns
        /// true.
        /// </summary>
        public bool UpdateUserUpID(string Guid,string upid,string virtualname)
        {
            string sql = " update Belrator_RegisterUser set UpID='" + Esc(upid) + "' WHERE Guid='" + Esc(Guid) + "' and Virtual='" + Esc(virtualname) + "' ";
            if (DbHelperSQL.ExecuteSql(sql) < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Counts rows in Belrator_ZT with state '0' for this account. Throws if the scalar is not
        /// an int.
        /// </summary>
        public int GetZT(string virtualname)
        {
            // Returns 0 when the account has no state-'0' rows, since count(*) still yields one
            // row.
            string sql = "select count(*) num from Belrator_ZT where State='0' and Virtual='" + Esc(virtualname) + "' ";
            return int.Parse(DbHelperSQL.QuerytestNew(sql).Tables[0].Rows[0][0].ToString());

        }

        /// <summary>
        /// Deletes rather than updates; any non-negative result, including zero rows removed,
        /// returns true.
        /// </summary>
        public bool UpdateOne(string imie,string virtualname)
        {
            bool a = false;
            string sql = "delete from  Belrator_RegisterUser where imie='" + Esc(imie) + "'  and Virtual='" + Esc(virtualname) + "' ";
            if (DbHelperSQL.ExecuteSql(sql) >= 0)
            {
                a = true;
            }
            else
            {
                a = false;
            }
            return a;
        }

        /// <summary>
        /// The date is stored exactly as the caller formats it; returns false when no Belrator_Data
        /// row exists for the account.
        /// </summary>
        public bool UodateLoginDate(string date,string virtualname)
        {
            string sql = " update Belrator_Data set NowLoginDate='" + Esc(date) + "' where Virtual='" + Esc(virtualname) + "'  ";
            if (DbHelperSQL.ExecuteSqltestNew(sql) <= 0)
            {
                return false;
            }
            return true;
            
        }

        public bool UpdateUser(string GUID, string USEPEOPLE, string PHONETYPE, string PHONETEL,string virtualname)
        {
            string sql = " UPDATE  Belrator_RegisterUser  SET USEPEOPLE='" + Esc(USEPEOPLE) + "',PHONETYPE='" + Esc(PHONETYPE) + "',PHONETEL='" + Esc(PHONETEL) + "' WHERE GUID='" + Esc(GUID) + "' and Virtual='" + Esc(virtualname) + "' ";
            if (DbHelperSQL.ExecuteSql(sql) <= 0)
            {
                return false;
            }
            return true;
            
        }

        /// <summary>
        /// Removes every user of the account, including '超级用户'; it returns false when there was
        /// nothing to delete.
        /// </summary>
        public bool DeleteAllUser(string virtualname)
        {
            string sql = " delete from Belrator_RegisterUser where Virtual='" + Esc(virtualname) + "'  ";
            if (DbHelperSQL.ExecuteSql(sql) <= 0)
            {
                return false;
            }
           return true;
        }

        /// <summary>
        /// Like UpdateOne, this succeeds even when no row matched, because only a negative result
        /// is a failure.
        /// </summary>
        public bool DeleteUser(string guid,string virtualname)
        {
            string sql = " delete from Belrator_RegisterUser where guid='" + Esc(guid) + "' and Virtual='" + Esc(virtualname) + "'  ; ";
            if (DbHelperSQL.ExecuteSql(sql) < 0)
            {
                return false;
            }
            return true;
        }

        public bool insertuser(string guid, string loginid, string name, string inie,string virtualname)
        {
            // The inie argument is written to the Imie column.
            string sql1 = "insert into Belrator_RegisterUser(Virtual,Guid,Loginid,UserName,Imie)  values('" + Esc(virtualname) + "','" + Esc(guid) + "','" + Esc(loginid) + "','" + Esc(name) + "','" + Esc(inie) + "')";
            if (DbHelperSQL.ExecuteSqltest(sql1) <= 0)
            {
                return false;
            }
            return true;
        }

        public DataTable Detdeleteone(int count,string virtualname)
        {
            // Lists the imie values that deleteone would remove for the same count, for example
            // non-superuser nums 1–5 with count=3 gives the rows with num 4 and 5. The outer query
            // has no UserName filter, so '超级用户' rows, which are never in the kept set, are listed
            // as well.
            string sql = "select imie  From Belrator_RegisterUser  where   Virtual='" + Esc(virtualname) + "'  and   num not in (select top " + count + " num  From Belrator_RegisterUser where UserName!='超级用户' and Virtual='" + Esc(virtualname) + "'   order by num )";
            return DbHelperSQL.Query(sql).Tables[0];
        }

        public bool deleteone(int count,string virtualname)
        {
            // Keeps the first count non-'超级用户' rows by num and deletes the rest; '超级用户' is
            // excluded from both sets, so it never uses up a slot. With count=0, TOP 0 returns
            // nothing and every non-'超级用户' row is deleted. count is an int, so it is inserted
            // without quoting.
            string sql = "delete  From Belrator_RegisterUser  where UserName!='超级用户' and Virtual='" + Esc(virtualname) + "' and   num not in (select top " + count + " num  From Belrator_RegisterUser where UserName!='超级用户' and  Virtual='" + Esc(virtualname) + "'  order by num )";
            if (DbHelperSQL.ExecuteSql(sql) < 0)
            {
                return false;
            }
            return true;
        }

        public bool GetRegister()
        {
            // Checks only that a table named Belrator_Data exists in sysobjects, not that any
            // account is registered.
            string ifregister = DbHelperSQL.sqltonametextNew("Select Count(*) From sysobjects where name='Belrator_Data'", 0);
            // Any result other than the string "0", including an empty string, counts as the table
            // existing.
            if (ifregister != "0")
            {
                return true;
            }
            return false;
        }

        public DataTable GetRegisterID(string virtualname)
        {
            // Picks the newest active (IsStop='0') registration record, so a record added by
            // insertinfo wins as long as it has the highest Num.
            string sql= " select top 1 RegisterUniqueID,RegisterType from Belrator_ImieInfo WHERE IsStop='0' and Virtual='" + Esc(virtualname) + "' ORDER by Num DESC ";
            return DbHelperSQL.QuerytestNew(sql).Tables[0];
        }

        public bool UpdateGetRegisterID(string Cusercode, string Company, string Sheng, string Shi, string RegisterType, string Person, string Tel, string Usercount, string Payfor, string banben, string id,string virtualname)
        {
            string sql = " update Belrator_ImieInfo set Cusercode='" + Esc(Cusercode) + "',Company='" + Esc(Company) + "',Sheng='" + Esc(Sheng) + "',Shi='" + Esc(Shi) + "',RegisterType='" + Esc(RegisterType) + "',Person='" + Esc(Person) + "', Tel='" + Esc(Tel) + "',Usercount='" + Esc(Usercount) + "',Payfor='" + Esc(Payfor) + "',banben='" + Esc(banben) + "' where RegisterUniqueID='" + Esc(id) + "'  and Virtual='" + Esc(virtualname) + "' ";

            // Only a negative result is failure, so an ID that matches no record still returns
            // true. Every value, Usercount included, is written as a quoted string.
            if (DbHelperSQL.ExecuteSqltestNew(sql) <0)
            {
                return false;
            }
            return true;
        }

        public DataTable GetRegisterIDIstop(string virtualname)
        {
            // Counterpart of GetRegisterID: the newest record that has been stopped.
            string sql = " select top 1 RegisterUniqueID from Belrator_ImieInfo WHERE IsStop='1' and Virtual='" + Esc(virtualname) + "' ORDER by Num DESC ";
            return DbHelperSQL.QuerytestNew(sql).Tables[0];
        }

        public string GetTijiao(string virtualname)
        {
            string ifstop = "";
            string sql= " select top 1 IsStop from Belrator_ImieInfo where Virtual='"+Esc(virtualname)+"'   ORDER by Num DESC ";
            // The same query runs up to three times. The result is "1" or "0" from the newest
            // record's IsStop, and "" when there is no record or the flag holds any other value,
            // NULL included.
            if (DbHelperSQL.QuerytestNew(sql).Tables[0].Rows.Count > 0)
            {
                if (DbHelperSQL.QuerytestNew(sql).Tables[0].Rows[0][0].ToString() == "1")
                {
                    ifstop = "1";
                }
                else if (DbHelperSQL.QuerytestNew(sql).Tables[0].Rows[0][0].ToString() == "0")
                {
                    ifstop = "0";
                }
                else
                {
                    ifstop = "";
                }
            }
            return ifstop;

        }

        public bool insertinfo(string pcid, string uniqueid, string virtualname)
        {

            string sql = " insert INTO Belrator_ImieInfo(Virtual,RegisterUniqueID,PCHardWareInfo,IsStop) values('" + Esc(virtualname) + "','" + Esc(uniqueid) + "','" + Esc(pcid) + "','0') ";

            if (DbHelperSQL.ExecuteSqltestNew(sql.ToString()) <= 0)
            {

                return false;
            }
            return true;

        }

        public bool Updatep(string type, string uniqueid, string pcid, string Cusercode, string Company, string Sheng, string Shi, string Person, string Tel, string Usercount, string PayFor, string banben,string virtualname)
        {
            bool b = false;
            StringBuilder strSql = new StringBuilder();
             // count(*) always returns one row, so the Rows.Count check always passes and the
             // branch turns on the count value. An existing active record returns true without
             // writing anything. Otherwise a full record is inserted with IsStop '0', and the
             // result reports whether the insert affected a row.
             string sql = " select count(*) num from Belrator_ImieInfo   where RegisterUniqueID='" + Esc(uniqueid) + "' and IsStop='0' and Virtual='" + Esc(virtualname) + "' ";
            DataTable dt = DbHelperSQL.QuerytestNew(sql).Tables[0];
            if (dt.Rows.Count > 0)
            {
                if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    b = true;
                }
                else
                {
                    strSql.Append("  insert into Belrator_ImieInfo(Virtual, RegisterType,RegisterUniqueID,PCHardWareInfo,Cusercode,Company,Sheng,Shi,Person,Tel,Usercount,Payfor,banben,IsStop) values('" + Esc(virtualname) + "','" + Esc(type) + "','" + Esc(uniqueid) + "','" + Esc(pcid) + "','" + Esc(Cusercode) + "','" + Esc(Company) + "','" + Esc(Sheng) + "','" + Esc(Shi) + "','" + Esc(Person) + "','" + Esc(Tel) + "','" + Esc(Usercount) + "','" + Esc(PayFor) + "','" + Esc(banben) + "','0')");


                    b = DbHelperSQL.ExecuteSqltestNew(strSql.ToString()) > 0 ? true : false;

                }
            }
            return b;
        }

        public DataTable GetAllRegisterInfo(string virtualname)
        {

            // Newest record whatever its IsStop, unlike GetRegisterID and GetRegisterIDIstop.
            string sql = " select top 1 RegisterUniqueID,PCHardWareInfo, cusercode,company,sheng,shi,person,tel,usercount,payfor,banben from   Belrator_ImieInfo where  Virtual='" + Esc(virtualname) + "'   ORDER by Num DESC   ";

            return DbHelperSQL.QuerytestNew(sql).Tables[0];
        }

        public string GetIfRegister(string virtualname)
        {
            string ifregister = "";
            // Compares the helper's result with exactly "1", whereas GetRegister accepts anything
            // other than "0".
            if (DbHelperSQL.sqltonameNew("Select Count(*) From sysobjects where name='Belrator_Data'", 0) == "1")
            {
                string sql1 = "select RegisterEndTime from Belrator_Data where Virtual='" + Esc(virtualname) + "'   ";
                DataTable dt3 = DbHelperSQL.QuerytestNew(sql1).Tables[0];
                // Returns "" when the table check fails or the account has no row. Otherwise the
                // first literal is returned for a blank or NULL RegisterEndTime and the second
                // when a value is present. Only the first row is examined.
                if (dt3.Rows.Count > 0)
                {
                    if (dt3.Rows[0][0].ToString().Trim() == "")
                    {
                        ifregister = "试用期";
                    }
                    else
                    {
                        ifregister = "已注册";
                    }
                }
            }
            return ifregister;
        }

        public bool Update(Model.Belrator_Register model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Belrator_Data set ");

            // Each of the seven branches appends "column=value," or "column= null ,", so a null
            // model property clears that column instead of leaving it unchanged.
            if (model.RegisterTime != null)
            {
                strSql.Append("RegisterTime='" + Esc(model.RegisterTime) + "',");
            }
            else
            {
                strSql.Append("RegisterTime= null ,");
            }


            if (model.RegisterEndTime != null)
            {
                strSql.Append("RegisterEndTime='" + Esc(model.RegisterEndTime) + "',");
            }
            else
            {
                strSql.Append("RegisterEndTime= null ,");
            }
            if (model.RegisterUsercount != null)
            {
                strSql.Append("RegisterUsercount='" + Esc(model.RegisterUsercount) + "',");
            }
            else
            {
                strSql.Append("RegisterUsercount= null ,");
            }

            if (model.RegisterHardWareInfo != null)
            {
                strSql.Append("RegisterHardWareInfo='" + Esc(model.RegisterHardWareInfo) + "',");
            }
            else
            {
                strSql.Append("RegisterHardWareInfo= null ,");
            }

            // model.Type is written to both the Type and registertype columns, so the two stay
            // equal after every Update.
            if (model.Type != null)
            {
                strSql.Append("Type='" + Esc(model.Type) + "',");
            }
            else
            {
                strSql.Append("Type= null ,");
            }
            if (model.Type != null)
            {
                strSql.Append("registertype='" + Esc(model.Type) + "',");
            }
            else
            {
                strSql.Append("registertype= null ,");
            }

            if (model.IsStop != null)
            {
                strSql.Append("IsStop='" + Esc(model.IsStop) + "',");
            }
            else
            {
                strSql.Append("IsStop= null ,");
            }
            // Every branch above ends with a comma, so LastIndexOf always finds one and n is never
            // -1. Removing it turns "...IsStop='0'," into "...IsStop='0'" before the WHERE clause
            // is appended.
            int n = strSql.ToString().LastIndexOf(",");
            strSql.Remove(n, 1);

            strSql.Append(" where   Virtual='" + Esc(model.VirtualNAME) + "' ");

            string sql= strSql.ToString();
            // Returns false when no Belrator_Data row has this Virtual, because zero affected rows
            // is not success here.
            if (DbHelperSQL.ExecuteSqltestNew(sql.ToString())>0)
            {
                return true;
            }
            return false;
                  

        }

        public bool updateisstop(string isstop,string virtualname)
        {
            // Uses the T-SQL UPDATE ... FROM form over the same table; returns false when the
            // account has no row.
            string sql = " update Belrator_Data set IsStop='" + Esc(isstop) + "' from belrator_data WHERE Virtual='" + Esc(virtualname) + "';  ";
            if (DbHelperSQL.ExecuteSqltestNew(sql) <= 0)
            {
                return false;
            }
            return true;
        }

        public DataTable GetAll(string virtualname)
        {

            
            string sql = "select top 1 PCHardWareInfo,FirstStartTime,RegisterTime,RegisterEndTime,RegisterUsercount,Type,IsStop from Belrator_Data where Virtual='" + Esc(virtualname) + "';  ";
            return DbHelperSQL.QuerytestNew(sql).Tables[0];

        }

        public DataTable GetAllregister(string virtualname)
        {
            // Matches GetAll except for the IsStop='0' filter, so an empty table means the account
            // is either stopped or missing.
            string sql = "select top 1 PCHardWareInfo,FirstStartTime,RegisterTime,RegisterEndTime,RegisterUsercount,Type,IsStop from Belrator_Data where IsStop='0' and Virtual='" + Esc(virtualname) + "' ;  ";
            return DbHelperSQL.QuerytestNew(sql).Tables[0];

        }

        public DataTable GetData(string virtualname)
        {
            string sql = " select top 1 PCHardWareInfo,FirstStartTime,RegisterTime,RegisterEndTime,RegisterUsercount,RegisterHardWareInfo,Type,IsStop from Belrator_Data where Virtual='" + Esc(virtualname) + "' ";
            return DbHelperSQL.QuerytestNew(sql).Tables[0];
        }

        /// <summary>
        /// True only when the first returned row has a non-blank RegisterEndTime; a missing row or
        /// a NULL value gives false.
        /// </summary>
        public bool IfRegister(string virtualname)
        {
            bool a = false;
            string sql2 = "select RegisterEndTime from Belrator_Data where Virtual='" + Esc(virtualname) + "' ;  ";
            DataTable dt2 = DbHelperSQL.QuerytestNew(sql2).Tables[0];
            if (dt2.Rows.Count > 0)
            {
                if (dt2.Rows[0][0].ToString().Trim() == "")
                {
                    a = false;
                }
                else
                {
                    a = true;
                }
            }
            return a;
        }

        public DataTable GetMacAddress(string virtualname)
        {

            // Returns every row for the account, not just the top one.
            string sql = "select PCHardWareInfo,RegisterHardWareInfo,RegisterEndTime from Belrator_Data where Virtual='" + Esc(virtualname) + "' ;  ";
            return DbHelperSQL.QuerytestNew(sql).Tables[0];
        }

        public DataTable GetUserLife(string virtualname)
        {
           
            string sql = "select RegisterEndTime,IsStop from Belrator_Data where Virtual='" + Esc(virtualname) + "' ;  ";
            return DbHelperSQL.QuerytestNew(sql).Tables[0];
        }




        public DataTable Getpc(string virtualname)
        {
            
            string sql = "select top 1 RegisterHardWareInfo,Type from Belrator_Data where Virtual='" + Esc(virtualname) + "' ;  ";
            return DbHelperSQL.QuerytestNew(sql).Tables[0];
        }

        public string GetUsertype(string virtualname)
        {
            
            string sql = "select top 1 Type from Belrator_Data where Virtual='" + Esc(virtualname) + "' ;  ";
            // With no matching row, Rows[0] throws instead of returning an empty string; a NULL
            // Type becomes "" because DBNull converts to an empty string.
            return DbHelperSQL.QuerytestNew(sql).Tables[0].Rows[0][0].ToString();
        }

        public string GetLasttime(string virtualname)
        {
            string time = "";

           
            // Returns "" both when the account has no row and when NowLoginDate is NULL.
            string sql = "select top 1 NowLoginDate from Belrator_Data where Virtual='" + Esc(virtualname) + "' ;  ";
            DataTable dts = DbHelperSQL.QuerytestNew(sql).Tables[0];
            if (dts.Rows.Count > 0)
            {
                time = dts.Rows[0][0].ToString();
            }
            return time;
        }

        public DataTable GetShiyong(string virtualname)
        {

            string sql = "select top 1 FirstStartTime from Belrator_Data where Virtual='" + Esc(virtualname) + "' ;  ";
            return DbHelperSQL.QuerytestNew(sql).Tables[0];
        }

        public string GetUserCount(string virtualname)
        {
            string count = "";

            string sql = "select RegisterUsercount from Belrator_Data where Virtual='" + Esc(virtualname) + "' ;  ";
            DataTable dtc = DbHelperSQL.QuerytestNew(sql).Tables[0];
            // A missing row, a NULL value and an empty value all give "", so callers cannot tell
            // these cases apart.
            if (dtc.Rows.Count > 0)
            {
                if (dtc.Rows[0][0].ToString() == "")
                {
                    count = "";
                }
                else
                {
                    count = dtc.Rows[0][0].ToString();
                }
            }
            return count;
        }

        public string GetRegistertime(string virtualname)
        {
            string time1 = "";

            // As with GetLasttime, "" stands for either no row or a NULL RegisterTime.
            string sql = "select RegisterTime from Belrator_Data where Virtual='" + Esc(virtualname) + "' ;  ";
            DataTable dt4 = DbHelperSQL.QuerytestNew(sql).Tables[0];
            if (dt4.Rows.Count > 0)
            {
                time1 = dt4.Rows[0][0].ToString();
            }
            return time1;
        }

        public bool UpdateSettrue(string guid, string isstop, string virtualname)
        {
            
            // Sets the user's isstop flag by guid; returns false when no user matched.
            string sql = "update  Belrator_RegisterUser set isstop='" + Esc(isstop) + "' where guid='" + Esc(guid) + "' and Virtual='" + Esc(virtualname) + "' ;  ";
            if (DbHelperSQL.ExecuteSql(sql) <= 0)
            {
                return false;
            }
            return true;
        }

        public DataTable GetUserRegisterInfo(string virtualname)
        {
            // Excludes '超级用户' and orders by num, the same order deleteone uses to choose which
            // rows to keep.
            string sql = "select * from Belrator_RegisterUser where  UserName!='超级用户' and Virtual='" + Esc(virtualname) + "'  order by num;  ";
            return DbHelperSQL.Query(sql).Tables[0];

        }

        public DataTable GetisstopUserRegisterInfo(string virtualname)
        {

            // Unlike GetUserRegisterInfo, this includes '超级用户' and applies no order.
            string sql = "select * from Belrator_RegisterUser where Virtual='" + Esc(virtualname) + "'  ;  ";
            return DbHelperSQL.Query(sql).Tables[0];

        }

        public DataTable GetisstopUserRegister(string imie, string name, string type, string tel,string virtualname)
        {
            string sql1 = "";
            // Every argument must be non-null because Trim is called on it. Each non-blank filter
            // adds an "and ... like '%x%'" clause after "where 1=1", so any combination, none
            // included, stays valid. For example, type "abc" alone gives "where 1=1 and PhoneType
            // like '%abc%' and Virtual=...". Esc doubles only quotes, so a % or _ in the input
            // keeps its LIKE wildcard meaning.
            if (name.Trim() != "")
            {
                sql1 += " and  UserName like '%" + Esc(name) + "%'";
            }
            if (type.Trim() != "")
            {
                sql1 += " and  PhoneType like '%" + Esc(type) + "%'";
            }
            if (tel.Trim() != "")
            {
                sql1 += " and  PhoneTel like '%" + Esc(tel) + "%'";
            }
            if (imie.Trim() != "")
            {
                sql1 += " and  Imie like '%" + Esc(imie) + "%'";
            }

            string sql = "select * from Belrator_RegisterUser where 1=1    " + sql1 + " and Virtual='" + Esc(virtualname) + "'   order by num ";
            return DbHelperSQL.Query(sql).Tables[0];
        }

        public bool DelAllUser(string virtualname)
        {

            
            // Clears all users except '超级用户'; returns false when there were none to delete.
            string sql = "delete from Belrator_RegisterUser where   UserName!='超级用户' and Virtual='" + Esc(virtualname) + "' ;  ";
            if (DbHelperSQL.ExecuteSql(sql) <= 0)
            {
                return false;
            }
            return true;

        }

       

        /// <summary>
        /// Same filtering scheme as GetisstopUserRegister, with xu matched against imie; the result
        /// is unordered and includes '超级用户'.
        /// </summary>
        public DataTable GetUserRegisterInfo(string name, string type, string xu, string tel,string virtualname)
        {
            string sql1 = "";
            if (name.ToString().Trim() != "")
            {
                sql1 += " and USERname like '%" + Esc(name) + "%' ";
            }
            if (type.ToString().Trim() != "")
            {
                sql1 += " and phonetype like '%" + Esc(type) + "%' ";
            }
            if (xu.ToString().Trim() != "")
            {
                sql1 += " and imie like '%" + Esc(xu) + "%' ";
            }
            if (tel.ToString().Trim() != "")
            {
                sql1 += " and phonetel like '%" + Esc(tel) + "%' ";
            }

            string sql = "select * from Belrator_RegisterUser where 1=1   " + sql1 + " and Virtual='" + Esc(virtualname) + "'  ";
            return DbHelperSQL.Query(sql).Tables[0];
        }

        public bool QiUser(string isstop, string num, string virtualname)
        {
            
            // Num is passed as a string and compared as a quoted literal; returns false when no
            // row matched.
            string sql = "update  Belrator_RegisterUser set IsStop='" + Esc(isstop) + "' where Num='" + Esc(num) + "' and Virtual='" + Esc(virtualname) + "' ;  ";

            if (DbHelperSQL.ExecuteSql(sql) <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string Esc(object value)
        {
            // Null becomes an empty string, so a null account name matches rows whose Virtual is
            // ''. Every other value goes through ToString first, which is why it accepts object.
            if (value == null)
            {
                return "";
            }
            // Doubling keeps the value inside its quoted literal, for example it's becomes it''s,
            // which SQL Server reads back as it's.
            return value.ToString().Replace("'", "''");
        }

    }
}
