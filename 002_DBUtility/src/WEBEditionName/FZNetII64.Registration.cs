using System.Data;
using Model;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 软件注册（系统库 Belrator_Data 授权、Belrator_ImieInfo 注册申请：IsStop 0 已提交、1 已完成）
    /// 与手机绑定（账套库 Belrator_RegisterUser）
    /// </summary>
    public partial class FZNetII64
    {
        /// <summary>
        /// True when the system database has a Belrator_Data table. The count comes back as text,
        /// so any value other than "0" counts as present.
        /// </summary>
        public override bool GetRegister(string SysDBName)
        {
            //检验有没有Belrator_Data表
            return SQLDBManger.getDbHelper(SysDBName).Query("Select Count(*) From sysobjects where name='Belrator_Data'").Tables[0].Rows[0][0].ToString() != "0";
        }

        public override DataTable GetRegisteList(string VirtualName, string SysDBName)
        {
            // ISNULL(Virtual,'') lets an empty VirtualName match rows whose Virtual is NULL as
            // well as ''. P turns a null VirtualName into "", so null selects the same rows. Every
            // query in this file relies on this.
            return Table(SysDBName, "SELECT TOP 1 Type type,RegisterTime,RegisterEndTime,RegisterUsercount FROM Belrator_Data WHERE ISNULL(Virtual,'')=@Virtual", P("@Virtual", VirtualName));
        }

        public override string GetTijiao(string SysDBName)
        {
            //最新一条注册申请的状态："1"、"0"，没有申请为空
            DataTable dt = Table(SysDBName, "SELECT TOP 1 IsStop FROM Belrator_ImieInfo WHERE ISNULL(Virtual,'')='' ORDER BY Num DESC");
            // Only the request with the highest Num is checked, and only in the root (empty
            // Virtual). A NULL or any other IsStop value gives "", the same as having no request.
            if (dt.Rows.Count > 0 && (dt.Rows[0][0].ToString() == "1" || dt.Rows[0][0].ToString() == "0"))
            {
                return dt.Rows[0][0].ToString();
            }
            return "";
        }

        public override string GetIfRegister(string SysDBName)
        {
            DataTable dt = Table(SysDBName, "SELECT RegisterEndTime FROM Belrator_Data WHERE ISNULL(Virtual,'')=''");
            if (dt.Rows.Count > 0)
            {
                // A blank or NULL RegisterEndTime means trial. No row at all gives "" rather than
                // either label. Only the first row returned is looked at.
                return dt.Rows[0][0].ToString().Trim() == "" ? "试用期" : "已注册";
            }
            return "";
        }

        public override DataTable GetAllRegisterInfo(string VirtualName, string SysDBName)
        {
            // Returns the latest request by Num, whatever its IsStop state.
            return Table(SysDBName, "SELECT TOP 1 RegisterUniqueID,PCHardWareInfo,Cusercode,Company,Sheng,Shi,Person,Tel,Usercount,Payfor,banben FROM Belrator_ImieInfo WHERE ISNULL(Virtual,'')=@Virtual ORDER BY Num DESC", P("@Virtual", VirtualName));
        }

        public override DataTable GetRegisterIDIstop(string VirtualName, string SysDBName)
        {
            // Returns only completed requests (IsStop '1'), the newest first.
            return Table(SysDBName, "SELECT TOP 1 RegisterUniqueID FROM Belrator_ImieInfo WHERE IsStop='1' AND ISNULL(Virtual,'')=@Virtual ORDER BY Num DESC", P("@Virtual", VirtualName));
        }

        private const string ImieInfoSet = "Cusercode=@Cusercode,Company=@Company,Sheng=@Sheng,Shi=@Shi,RegisterType=@RegisterType,Person=@Person,Tel=@Tel,Usercount=@Usercount,Payfor=@Payfor,banben=@banben";

        //注册申请：按注册编号修改，没有则新增（IsStop 为新增时的状态）
        private int SaveImieInfo(string IsStop, string PCID, string Cusercode, string Company, string Sheng, string Shi, string RegisterType, string Person, string Tel, string Usercount, string Payfor, string banben, string ID, string VirtualName, string SysDBName)
        {
            // When PCID is null, an update leaves PCHardWareInfo untouched, but an insert still
            // writes "" because P turns null into "". @@ROWCOUNT here is the UPDATE's count, so
            // the INSERT runs only when no row matched. IsStop is written only on insert, so an
            // existing request keeps its state.
            string sql = "UPDATE Belrator_ImieInfo SET " + ImieInfoSet + (PCID == null ? "" : ",PCHardWareInfo=@PCID") + @" WHERE RegisterUniqueID=@ID AND ISNULL(Virtual,'')=@Virtual;
                          IF @@ROWCOUNT=0 INSERT INTO Belrator_ImieInfo(Virtual,RegisterUniqueID,PCHardWareInfo,Cusercode,Company,Sheng,Shi,RegisterType,Person,Tel,Usercount,Payfor,banben,IsStop)
                          VALUES(@Virtual,@ID,@PCID,@Cusercode,@Company,@Sheng,@Shi,@RegisterType,@Person,@Tel,@Usercount,@Payfor,@banben,@IsStop)";
            return Exec(SysDBName, sql, P("@IsStop", IsStop), P("@PCID", PCID), P("@Cusercode", Cusercode), P("@Company", Company), P("@Sheng", Sheng), P("@Shi", Shi), P("@RegisterType", RegisterType),
                P("@Person", Person), P("@Tel", Tel), P("@Usercount", Usercount), P("@Payfor", Payfor), P("@banben", banben), P("@ID", ID), P("@Virtual", VirtualName));
        }

        public override void UpdateGetRegisterID(string Cusercode, string Company, string Sheng, string Shi, string RegisterType, string Person, string Tel, string Usercount, string Payfor, string banben, string ID, string VirtualName, string SysDBName)
        {
            Exec(SysDBName, "UPDATE Belrator_ImieInfo SET " + ImieInfoSet + " WHERE RegisterUniqueID=@ID AND ISNULL(Virtual,'')=@Virtual",
                P("@Cusercode", Cusercode), P("@Company", Company), P("@Sheng", Sheng), P("@Shi", Shi), P("@RegisterType", RegisterType), P("@Person", Person), P("@Tel", Tel),
                P("@Usercount", Usercount), P("@Payfor", Payfor), P("@banben", banben), P("@ID", ID), P("@Virtual", VirtualName));
        }

        public override void SaveRegSoftware(string Cusercode, string Company, string Sheng, string Shi, string RegisterType, string Person, string Tel, string Usercount, string Payfor, string banben, string ID, string VirtualName, string SysDBName)
        {
            // New rows start as completed ("1"). A null PCID keeps the stored hardware info on
            // update.
            SaveImieInfo("1", null, Cusercode, Company, Sheng, Shi, RegisterType, Person, Tel, Usercount, Payfor, banben, ID, VirtualName, SysDBName);
        }

        /// <summary>
        /// New rows start as submitted ("0"). An existing row with the same ID is updated and keeps
        /// its IsStop.
        /// </summary>
        public override bool UpdateRegisterData(string Type, string UniqueID, string PCID, string Cusercode, string Company, string Sheng, string Shi, string Person, string Tel, string Usercount, string Payfor, string banben, string VirtualName, string SysDBName)
        {
            //注册信息已提交到注册服务器
            return SaveImieInfo("0", PCID, Cusercode, Company, Sheng, Shi, Type, Person, Tel, Usercount, Payfor, banben, UniqueID, VirtualName, SysDBName) > 0;
        }

        public override DataTable GetUserLife(string VirtualName, string SysDBName)
        {
            return Table(SysDBName, "SELECT RegisterEndTime,IsStop FROM Belrator_Data WHERE ISNULL(Virtual,'')=@Virtual", P("@Virtual", VirtualName));
        }

        /// <summary>
        /// Returns true without changing anything when a pending row exists for this ID, even if
        /// the other fields differ. Otherwise it inserts, and never updates.
        /// </summary>
        public override bool Updatep(string Type, string UniqueID, string PCID, string Cusercode, string Company, string Sheng, string Shi, string Person, string Tel, string Usercount, string Payfor, string banben, string VirtualName, string SysDBName)
        {
            //已有未完成的申请即可，否则新增一条
            if (int.Parse(Table(SysDBName, "SELECT COUNT(*) FROM Belrator_ImieInfo WHERE RegisterUniqueID=@ID AND IsStop='0' AND ISNULL(Virtual,'')=@Virtual", P("@ID", UniqueID), P("@Virtual", VirtualName)).Rows[0][0].ToString()) > 0)
            {
                return true;
            }
            return InsertImieInfo("0", Type, UniqueID, PCID, Cusercode, Company, Sheng, Shi, Person, Tel, Usercount, Payfor, banben, VirtualName, SysDBName);
        }

        /// <summary>
        /// Always inserts with no duplicate check. RegisterType is taken from Type.
        /// </summary>
        private bool InsertImieInfo(string IsStop, string Type, string UniqueID, string PCID, string Cusercode, string Company, string Sheng, string Shi, string Person, string Tel, string Usercount, string Payfor, string banben, string VirtualName, string SysDBName)
        {
            return Exec(SysDBName, @"INSERT INTO Belrator_ImieInfo(Virtual,RegisterType,RegisterUniqueID,PCHardWareInfo,Cusercode,Company,Sheng,Shi,Person,Tel,Usercount,Payfor,banben,IsStop)
                                     VALUES(@Virtual,@RegisterType,@ID,@PCID,@Cusercode,@Company,@Sheng,@Shi,@Person,@Tel,@Usercount,@Payfor,@banben,@IsStop)",
                P("@Virtual", VirtualName), P("@RegisterType", Type), P("@ID", UniqueID), P("@PCID", PCID), P("@Cusercode", Cusercode), P("@Company", Company), P("@Sheng", Sheng), P("@Shi", Shi),
                P("@Person", Person), P("@Tel", Tel), P("@Usercount", Usercount), P("@Payfor", Payfor), P("@banben", banben), P("@IsStop", IsStop)) > 0;
        }

        public override DataTable GetDataBy(string VirtualName, string SysDBName)
        {
            return Table(SysDBName, "SELECT TOP 1 PCHardWareInfo FROM Belrator_Data WHERE ISNULL(Virtual,'')=@Virtual", P("@Virtual", VirtualName));
        }

        /// <summary>
        /// N writes NULL for unset fields, so a missing value clears the column rather than keeping
        /// it. Type fills both Type and RegisterType. Nothing is inserted, so this returns false
        /// when the Belrator_Data row is absent.
        /// </summary>
        public override bool UpdateWltdata(Belrator_Register Model, string VirtualName, string SysDBName)
        {
            //写入注册服务器返回的授权；未给的值写成 null
            return Exec(SysDBName, @"UPDATE Belrator_Data SET RegisterTime=@RegisterTime,RegisterEndTime=@RegisterEndTime,RegisterUsercount=@RegisterUsercount,
                                     RegisterHardWareInfo=@RegisterHardWareInfo,Type=@Type,RegisterType=@Type,IsStop=@IsStop WHERE ISNULL(Virtual,'')=@Virtual",
                N("@RegisterTime", Model.RegisterTime), N("@RegisterEndTime", Model.RegisterEndTime), N("@RegisterUsercount", Model.RegisterUsercount),
                N("@RegisterHardWareInfo", Model.RegisterHardWareInfo), N("@Type", Model.Type), N("@IsStop", Model.IsStop), P("@Virtual", VirtualName)) > 0;
        }

        public override int GetUserRegisterCount(string VirtualName, string DBName)
        {
            // Rows with Deleted NULL count as active; only disabled rows ('1') are left out.
            return int.Parse(Table(DBName, "SELECT COUNT(*) FROM Belrator_RegisterUser WHERE ISNULL(Virtual,'')=@Virtual AND (Deleted!='1' OR Deleted IS NULL)", P("@Virtual", VirtualName)).Rows[0][0].ToString());
        }

        /// <summary>
        /// Marks the request completed rather than deleting it. Both the ID and the hardware info
        /// must match.
        /// </summary>
        public override bool DelImieInfo(string PCID, string UniqueID, string VirtualName, string SysDBName)
        {
            //激活完成：申请标为已完成
            return Exec(SysDBName, "UPDATE Belrator_ImieInfo SET IsStop='1' WHERE RegisterUniqueID=@ID AND PCHardWareInfo=@PCID AND ISNULL(Virtual,'')=@Virtual", P("@ID", UniqueID), P("@PCID", PCID), P("@Virtual", VirtualName)) > 0;
        }

        /// <summary>
        /// Under SQL comparison rules, rows whose UserName is NULL are also kept. Returns false
        /// when only the super user was left.
        /// </summary>
        public override bool DelAllRegisterUser(string VirtualName, string DBName)
        {
            //解除超级用户以外的全部设备
            return Exec(DBName, "DELETE FROM Belrator_RegisterUser WHERE UserName!='超级用户' AND ISNULL(Virtual,'')=@Virtual", P("@Virtual", VirtualName)) > 0;
        }

        /// <summary>
        /// Inserts unconditionally, so the caller decides when no completable request exists.
        /// </summary>
        public override void IsNullRegisterData(string Type, string UniqueID, string PCID, string Cusercode, string Company, string Sheng, string Shi, string Person, string Tel, string Usercount, string Payfor, string banben, string VirtualName, string SysDBName)
        {
            //没有可完成的申请时补一条已完成的申请
            InsertImieInfo("1", Type, UniqueID, PCID, Cusercode, Company, Sheng, Shi, Person, Tel, Usercount, Payfor, banben, VirtualName, SysDBName);
        }

        public override DataTable GetLoginData(string TelNumber, string UserName, string TelXNo, string TelNo, string VirtualName, string DBName)
        {
            // An empty or null filter switches its condition off. The others are trimmed substring
            // matches, and all filters are combined with AND.
            return Table(DBName, @"SELECT * FROM Belrator_RegisterUser WHERE ISNULL(Virtual,'')=@Virtual
                                   AND (@UserName='' OR UserName LIKE '%'+@UserName+'%') AND (@TelXNo='' OR PhoneType LIKE '%'+@TelXNo+'%')
                                   AND (@TelNumber='' OR Imie LIKE '%'+@TelNumber+'%') AND (@TelNo='' OR PhoneTel LIKE '%'+@TelNo+'%') ORDER BY Num",
                P("@Virtual", VirtualName), P("@UserName", (UserName ?? "").Trim()), P("@TelXNo", (TelXNo ?? "").Trim()), P("@TelNumber", (TelNumber ?? "").Trim()), P("@TelNo", (TelNo ?? "").Trim()));
        }

        public override DataTable GetLoginData(string DeviceID, string VirtualName, string DBName)
        {
            // Exact match on Imie, unlike the substring search above.
            return Table(DBName, "SELECT * FROM Belrator_RegisterUser WHERE Imie=@DeviceID AND ISNULL(Virtual,'')=@Virtual", P("@DeviceID", DeviceID), P("@Virtual", VirtualName));
        }

        public override void UpdateUserUpID(string Guid, string UpID, string VirtualName, string DBName)
        {
            Exec(DBName, "UPDATE Belrator_RegisterUser SET UpID=@UpID WHERE Guid=@Guid AND ISNULL(Virtual,'')=@Virtual", P("@UpID", UpID), P("@Guid", Guid), P("@Virtual", VirtualName));
        }

        public override bool UpdateOne(string Imie, string VirtualName, string DBName)
        {
            //解除绑定：删除该设备
            return Exec(DBName, "DELETE FROM Belrator_RegisterUser WHERE Imie=@Imie AND ISNULL(Virtual,'')=@Virtual", P("@Imie", Imie), P("@Virtual", VirtualName)) > 0;
        }

        /// <summary>
        /// Deleted is stored as given; the query only treats '1' as disabled.
        /// </summary>
        public override bool LeavingorRestong(string Guid, string Deleted, string VirtualName, string DBName)
        {
            //Deleted：1 禁用，0 恢复
            return Exec(DBName, "UPDATE Belrator_RegisterUser SET Deleted=@Deleted WHERE Guid=@Guid AND ISNULL(Virtual,'')=@Virtual", P("@Deleted", Deleted), P("@Guid", Guid), P("@Virtual", VirtualName)) > 0;
        }
    }
}
