/*
 * Reads and updates SQL Server tables through DbHelperSQL, with each method building one statement
 * and returning either the first result table or whether any row changed. Device registrations in
 * Belrator_DevicePigeon are soft-deleted, restored and reassigned by IMIE, and read by login or by
 * user type within a recent-login window. Push configuration in Belrator_PigeonConfig is read by
 * bill type and state. The methods that take an edition name use it to pick the table layout of
 * one product family, so callers must pass the same edition string to each of them. An edition
 * outside a switch's list leaves the command text empty.
 */
namespace LanvaTro
{
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using Maticsoft.DBUtility;

    public class Pigeon
    {
        /// <summary>
        /// Returns every config row whose BillType equals type. A null type is sent as an empty
        /// string, so it matches only rows with an empty BillType, not all rows.
        /// </summary>
        public DataTable GetBillPigeonBytype(string type)
        {
            DataTable dataTable = new DataTable();
            return DbHelperSQL.Query(" SELECT * FROM  Belrator_PigeonConfig where BillType=@BillType", new SqlParameter("@BillType", type ?? "")).Tables[0];
        }

        public DataTable GetBillPigeon()
        {

            DataTable dataTable = new DataTable();
            return DbHelperSQL.Query(" SELECT * FROM  Belrator_PigeonConfig").Tables[0];
        }
       /// <summary>
       /// Takes no id and returns only the notice with the highest num. The table is empty if there
       /// are no notices.
       /// </summary>
       public DataTable GetNoticeById()
        {

            DataTable dataTable = new DataTable();
            return DbHelperSQL.Query(" SELECT top 1 NoticeTitle,Content, EmployeeID FROM  Belrator_ManageNotice order by num desc ").Tables[0];
            
           
        }
        /// <summary>
        /// Soft-deletes the device rows with this IMIE by setting deleted to '1', so the rows stay
        /// in the table. It returns true when at least one row matched, and ifdeleted reverses it.
        /// </summary>
        public bool deleted(string nub)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" update Belrator_DevicePigeon set deleted='1' where IMIE=@IMIE");
            if (DbHelperSQL.ExecuteSql(stringBuilder.ToString(), new SqlParameter("@IMIE", nub ?? "")) > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sets deleted back to '0' for the IMIE. It returns true whenever a row with that IMIE
        /// exists, even if that row was already '0', and false only when none matches.
        /// </summary>
        public bool ifdeleted(string nub)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" update Belrator_DevicePigeon set deleted='0' where IMIE=@IMIE");
            if (DbHelperSQL.ExecuteSql(stringBuilder.ToString(), new SqlParameter("@IMIE", nub ?? "")) > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads all device rows with no filter, including those flagged deleted='1'.
        /// </summary>
        public DataTable GetPigeon()
        {

            DataTable dataTable = new DataTable();
            return DbHelperSQL.Query(" SELECT * FROM  Belrator_DevicePigeon").Tables[0];
        }
        /// <summary>
        /// Matches on loginid only, so soft-deleted devices are returned too.
        /// </summary>
        public DataTable GetPigeonLoginId(string loginid)
        {

            DataTable dataTable = new DataTable();
            return DbHelperSQL.Query(" SELECT * FROM  Belrator_DevicePigeon where loginid=@loginid ", new SqlParameter("@loginid", loginid ?? "")).Tables[0];
        }
        /// <summary>
        /// The left join is written with a WHERE on wu.TypeID_, which drops devices with no
        /// matching user. datediff(day, ...) counts midnight boundaries, so a device last logged in
        /// 15 calendar days ago is kept and one 16 days ago is not, whatever the time of day.
        /// </summary>
        public DataTable GetPigeonByid(string eid)
        {
            DataTable dataTable = new DataTable();
            return DbHelperSQL.Query(" select * from Belrator_DevicePigeon p left join belrator_user  wu on  wu.LoginID=p.loginid where wu.TypeID_=@eid and datediff(day, p.LOGINDATE, getdate()) <= 15 ", new SqlParameter("@eid", eid ?? "")).Tables[0];
        }
        /// <summary>
        /// Uses the same 15-day window as GetPigeonByid but is keyed by the user's LoginID. Each
        /// row carries both device and user columns.
        /// </summary>
        public DataTable GetBillPigeonByid(string lid)
        {

            DataTable dataTable = new DataTable();
            return DbHelperSQL.Query(" select * from Belrator_DevicePigeon p left join belrator_user  wu on  wu.LoginID=p.loginid where wu.LoginID=@lid and datediff(day, p.LOGINDATE, getdate()) <= 15  ", new SqlParameter("@lid", lid ?? "")).Tables[0];
        }
       

        
      
        /// <summary>
        /// Returns the order bill with the highest Vchcode in DlyndxOrder for the FZ edition
        /// family. The row includes the employee who entered it and the voucher type name.
        /// </summary>
        public DataTable GetOrderBillInfo(string editionname)
        {
            DataTable dataTable = new DataTable();
            string comText = "";
            switch (editionname)
            {
                case "FZPJ55":
                case "FZPJ58":
                case "FZPJ59":
                case "FZBANV55":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV58":
                case "FZSIIV54":
                case "FZSIIV80":
                case "FZSIIV30":
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZSIIV89":
                case "FZMYDPV1_0":
                case "FZNetII64":
                case "FZNetII66":
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII93":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII98":
                case "FZNetII97":
                case "FZNetII995":
                    // The aliases Billcode, BillNumberId, BillDate, vfullname, FullName and zt
                    // match GetBillInfo and GetOURBillInfo, so callers can read all three results
                    // the same way. Here zt is a fixed literal and is not read from a column.
                    comText = "   select top 1 DlyndxOrder.Number Billcode,DlyNdxOrder.Vchcode BillNumberId,DlyNdxOrder.BtypeId,DlyNdxOrder.Date BillDate,DlyNdxOrder.Comment, DlyndxOrder.VchType,Vchtype.Name vfullname, employee.FullName FullName,'保存' zt  from DlyndxOrder  left join employee on employee.typeid=DlyndxOrder.InputNo left join Vchtype on Vchtype.vchtype=DlyndxOrder.VchType   order by Vchcode desc ";
                    break;
            }
            return DbHelperSQL.Query(comText).Tables[0];
        }

        /// <summary>
        /// Moves the device identified by imie to a new login by overwriting LoginId and LoginName,
        /// storing null arguments as empty strings. It returns true when any row matched.
        /// </summary>
        public bool Update(string loginid, string loginname,string imie)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("update Belrator_DevicePigeon set LoginId=@LoginId ,LoginName=@LoginName ");
            stringBuilder.Append(" where imie=@imie ");
            if (DbHelperSQL.ExecuteSql(stringBuilder.ToString(), new SqlParameter("@LoginId", loginid ?? ""), new SqlParameter("@LoginName", loginname ?? ""), new SqlParameter("@imie", imie ?? "")) > 0)
            {
                
                return true;
            }
            return false;
        }
    
        /// <summary>
        /// Does the same highest-Vchcode lookup as GetOrderBillInfo, but over Dlyndx, and uses
        /// summary as the Comment column.
        /// </summary>
        public DataTable GetBillInfo(string editionname)
        {
            DataTable dataTable = new DataTable();
            string comText = "";
            switch (editionname)
            {
                case "FZPJ55":
                case "FZPJ58":
                case "FZPJ59":
                case "FZBANV55":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV58":
                case "FZSIIV54":
                case "FZSIIV80":
                case "FZSIIV30":
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZSIIV89":
                case "FZMYDPV1_0":
                case "FZNetII64":
                case "FZNetII66":
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII93":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII98":
                case "FZNetII97":
                case "FZNetII995":
                    // zt is derived from draft: draft='1' gives '保存', and any other value, null
                    // included, falls to the else branch and gives '过账'.
                    comText = " select top 1 Dlyndx.Number Billcode,Dlyndx.Vchcode BillNumberId,Dlyndx.btypeid,Dlyndx.DATE BillDate,Dlyndx.summary Comment, Vchtype.fullname vfullname, Dlyndx.VchType,employee.FullName FullName,case when draft='1' then '保存' else '过账' end zt  from Dlyndx  left join employee on employee.typeid=Dlyndx.InputNo left join Vchtype on Vchtype.vchtype=Dlyndx.VchType  order by Vchcode desc ";
                    break;
            }
            return DbHelperSQL.Query(comText).Tables[0];
        }
      
        /// <summary>
        /// Reads the highest-Vchcode bill from Belrator_BillIndex and returns the same output
        /// columns as GetBillInfo.
        /// </summary>
        public DataTable GetOURBillInfo(string editionname)
        {
            DataTable dataTable = new DataTable();
            string comText = "";
            switch (editionname)
            {
                case "FZPJ55":
                case "FZPJ58":
                case "FZPJ59":
                case "FZBANV55":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV58":
                case "FZSIIV54":
                case "FZSIIV80":
                case "FZSIIV30":
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZSIIV89":
                case "FZMYDPV1_0":
                case "FZNetII64":
                case "FZNetII66":
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII93":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII98":
                case "FZNetII97":
                case "FZNetII995":
                    // LoginName comes from Belrator_BillIndex and stands in for FullName, so there
                    // is no join to employee here.
                    comText = " select top 1 Belrator_BillIndex.billcode Billcode,Belrator_BillIndex.Vchcode BillNumberId,BELRATOR_BILLINDEX.BTypeID_ btypeid, Belrator_BillIndex.BillDate  BillDate,Belrator_BillIndex.Comment,vchtype.name vfullname, Belrator_BillIndex.BillTypeID VchType,LoginName FullName,'保存' zt   from Belrator_BillIndex  left join Vchtype  on Vchtype.vchtype =Belrator_BillIndex.BillTypeID  order by Belrator_BillIndex.Vchcode desc   ";
                    break;
            }
            return DbHelperSQL.Query(comText).Tables[0];
        }

        /// <summary>
        /// Returns the audit steps for one voucher type, ordered by step, with each step's employee
        /// id and name. Each edition family keeps the flow in a different table, but every branch
        /// aliases its columns to InputLevel, ETypeID and efullname so callers get one shape.
        /// </summary>
        public DataTable GetShenHe(string editionname, string vchtype)
        {
            DataTable dataTable = new DataTable();
            string comText = "";
            switch (editionname)
            {
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop95":
                case "ERPV3IITop96":
                case "ERPV3IITop94":
                case "ERPV3IITop97":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                    comText = " select AuditingStep InputLevel,ETypeID,FullName efullname from AuditingFlowdetail left join employee on employee.typeId=ETypeID where BillType=@vchtype order by AuditingStep ";
                    break;
                case "HHIIOrTop102":
                case "HHIIOrTop101":
                case "HHIIOrTop103":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTop107":
                case "HHIIOrTopOnline100":
                case "HHIIOrTopOnline103":
                    // This family joins employee on etypeid and reads efullname directly. The
                    // other two families join on typeId and alias FullName.
                    comText = "select InputLevel,InputLevel.ETypeID,efullname from InputLevel left join employee on employee.etypeid=InputLevel.ETypeID   where VchType=@vchtype order BY InputLevel ";
                    break;
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV145J":
                case "CMNET148":
                    comText = " select [AuditDetail-E].Leveal InputLevel,ETypeID,FullName efullname from [AuditDetail-E] left join Employee on employee.typeId=EtypeID where Vchtype=@vchtype order by [AuditDetail-E].Leveal ";
                    break;
            }
            // vchtype is bound as a parameter for every branch, with null sent as ''.
            return DbHelperSQL.Query(comText, new SqlParameter("@vchtype", vchtype ?? "")).Tables[0];
        }
  
        /// <summary>
        /// For the FZ family, lists the fixed voucher types 4, 11, 34, 35, 36, 150, 151 and 158
        /// together with any push config they have.
        /// </summary>
        public DataTable GetBillState(string editionname, string vchcode, string operatorid)
        {
            string comText = "";
            DataTable dataTable = new DataTable();
            StringBuilder stringBuilder = new StringBuilder();
            switch (editionname)
            {

      

                case "FZPJ55":
                case "FZPJ58":
                case "FZPJ59":
                case "FZBANV55":
                case "FZBANV90":
                case "FZBANV30":
                case "FZBANV58":
                case "FZSIIV54":
                case "FZSIIV80":
                case "FZSIIV30":
                case "FZSIIV87":
                case "FZSIIV88":
                case "FZSIIV89":
                case "FZMYDPV1_0":
                case "FZNetII64":
                case "FZNetII66":
                case "FZNetII81":
                case "FZNetII90":
                case "FZNetII93":
                case "FZNetII95":
                case "FZNetII96":
                case "FZNetII98":
                case "FZNetII97":
                case "FZNetII995":
                    // Because this is a left join from Vchtype, a listed type with no config row
                    // still appears, with null zt, loginid and loginname. A type with several
                    // config rows appears once per row.
                    comText = " select vchtype billtype,name billName,wb.zt,wb.loginid,wb.loginname from Vchtype left join Belrator_PigeonConfig wb on wb.BillType=Vchtype.vchtype where vchtype!=0  and ( vchtype='4' or vchtype='150' or vchtype='151' or vchtype='11' or vchtype='34'  or vchtype='158' or vchtype='36' or vchtype='35' )";
                    break;
            }
            return DbHelperSQL.Query(comText).Tables[0];
        }
     

        /// <summary>
        /// Looks up push config for a bill type. For types 7, 8, 300, 301, 150 and 151 the state
        /// filter is dropped, so type "150" with zt "1" returns every 150 row, while type "4" with
        /// zt "1" returns only rows whose zt is '1'.
        /// </summary>
        public DataTable GetBillIfTui(string type, string zt)
        {
            DataTable dataTable = new DataTable();
            string comText = "";
          if(type=="7" || type=="8" || type == "300" || type == "301" || type == "150" || type=="151")
            {
               
                comText = " select * from Belrator_PigeonCONFIG where billtype=@billtype   ";
            }
            else
            {
                comText= " select * from Belrator_PigeonCONFIG where billtype=@billtype  and zt=@zt   ";
            }
         
            
            // @zt is supplied in both cases, although the first branch's SQL does not reference
            // it.
            return DbHelperSQL.Query(comText, new SqlParameter("@billtype", type ?? ""), new SqlParameter("@zt", zt ?? "")).Tables[0];
        }

        /// <summary>
        /// Resolves an employee id to a display name aliased efullname. The ERP and CM families key
        /// employee by typeId and the HH family by etypeid, matching the joins in GetShenHe.
        /// </summary>
        public DataTable GetShenHeName(string editionname, string etypeid)
        {
            DataTable dataTable = new DataTable();
            StringBuilder stringBuilder = new StringBuilder();
            switch (editionname)
            {
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop95":
                case "ERPV3IITop96":
                case "ERPV3IITop94":
                case "ERPV3IITop97":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                case "CMBV145":
                case "CMBV148":
                case "CMBV151":
                case "CMBV155":
                case "CMBV158":
                case "CMBV160":
                case "CMBV145J":
                case "CMNET148":
                    stringBuilder.Append(" select fullname efullname from employee where typeId=@etypeid  ");
                    break;
                case "HHIIOrTop102":
                case "HHIIOrTop101":
                case "HHIIOrTop103":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTop107":
                case "HHIIOrTopOnline100":
                case "HHIIOrTopOnline103":
                    stringBuilder.Append(" select efullname from employee where etypeid=@etypeid  ");
                    break;
            }
            return DbHelperSQL.Query(stringBuilder.ToString(), new SqlParameter("@etypeid", etypeid ?? "")).Tables[0];
        }
       
        /// <summary>
        /// Finds the bill code and entering employee for one voucher code. The comma joins behave
        /// as inner joins, so no row comes back if the bill's employee is absent. This switch lists
        /// fewer editions than GetShenHeName: the HH online editions and CMBV151, 155, 158 and 160
        /// are not included.
        /// </summary>
        public DataTable GetZhiDanrenId(string editionname, string vchcode)
        {
            DataTable dataTable = new DataTable();
            StringBuilder stringBuilder = new StringBuilder();
            switch (editionname)
            {
                case "ERPV3IITop90":
                case "ERPV3IITop91":
                case "ERPV3IITop92":
                case "ERPV3IITop95":
                case "ERPV3IITop96":
                case "ERPV3IITop94":
                case "ERPV3IITop97":
                case "ERPA8Top95":
                case "ERPA8Top96":
                case "ERPA8Top97":
                case "ERPA8Top90":
                case "ERPA8Top91":
                case "ERPA8Top92":
                    // ERP editions read BillIndex, return its checke column as InputNo and match
                    // on BillNumberId instead of vchcode.
                    stringBuilder.Append(" select billcode billcode,checke InputNo,fullname efullname from BillIndex,employee where BillIndex.checke=employee.typeid AND BillNumberId=@vchcode ");
                    break;
                case "HHIIOrTop102":
                case "HHIIOrTop101":
                case "HHIIOrTop103":
                case "HHIIOrTop105":
                case "HHIIOrTop106":
                case "HHIIOrTop107":
                    stringBuilder.Append("  select number billcode,InputNo,efullname  from Dlyndx,employee where Dlyndx.InputNo=employee.etypeid AND vchcode=@vchcode  ");
                    break;
                case "CMBV145":
                case "CMBV148":
                case "CMBV145J":
                case "CMNET148":
                    stringBuilder.Append(" select number billcode,InputNo,employee.fullname efullname from Dlyndx,employee where Dlyndx.InputNo=employee.typeid AND vchcode=@vchcode ");
                    break;
            }
            return DbHelperSQL.Query(stringBuilder.ToString(), new SqlParameter("@vchcode", vchcode ?? "")).Tables[0];

               
            
        }
       
      
    }
}
