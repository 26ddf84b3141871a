using System;
using System.Data;
using DBUtility.DBManager.Register;
using DBUtility.DBManager;

namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// 微信小助手：公司配置（系统库 Belrator_UserPCInfo）、微信用户（Belrator_UserWeChat）、
    /// 推送关联（Belrator_WXSend/Belrator_WXSendDetail）、小程序用户（Belrator_UserSmallPro）
    /// </summary>
    public partial class FZNetII64
    {
        /// <summary>
        /// Methods that take no SysDBName parameter use this fixed system database. In the
        /// registration methods, a parameter of the same name hides it.
        /// </summary>
        private const string SysDBName = "RalmevelSystemData";

        public override DataTable Getdatatable(string DBName, string WhereSql)
        {
            // WhereSql is appended as is and must be a complete, non-empty condition.
            return SQLDBManger.getDbHelper(DBName).Query("SELECT SysID,WeChatID,LoginID,Mobile,Person,State,Comment,cfilldt Cfilldt FROM Belrator_UserWeChat WHERE " + WhereSql).Tables[0];
        }

        public override bool Deletedata(string DBName, string SysID)
        {
            return Exec(DBName, "DELETE FROM Belrator_UserWeChat WHERE SysID=@SysID", P("@SysID", SysID)) > 0;
        }

        public override bool deleteretypeuserdata(string DBName, string UserSysID)
        {
            // Uses >= 0, so this is true even when the user had no rows to remove.
            return Exec(DBName, "DELETE FROM Belrator_WXSendDetail WHERE UserSysID=@UserSysID", P("@UserSysID", UserSysID)) >= 0;
        }

        /// <summary>
        /// Matches the account set by its database name within this virtual directory.
        /// </summary>
        public override DataTable NewGetlistVirtual(string EditionName, string VirtualName, string DBName)
        {
            //本账套的名称
            return Table(SysDBName, "SELECT ZTCode ztcode,SqlDatatBase sqldatatbase,ZTname ztname FROM Belrator_ZT WHERE SqlDatatBase=@DBName AND ISNULL(Virtual,'')=@Virtual", P("@DBName", DBName), P("@Virtual", VirtualName));
        }

        /// <summary>
        /// Always reads the system database; DBName plays no part in the query.
        /// </summary>
        public override DataTable NewGetlistVirtual(string DBName, string VirtualName)
        {
            //本服务器（虚拟目录）的全部账套
            return Table(SysDBName, "SELECT ZTCode ztcode,SqlDatatBase sqldatatbase,ZTname ztname FROM Belrator_ZT WHERE ISNULL(Virtual,'')=@Virtual ORDER BY Nub", P("@Virtual", VirtualName));
        }

        public override string GetPCMACaddress(string VirtualName)
        {
            //本机硬件码；虚拟目录下为 getmac 的MAC地址加目录名
            return new Belrator_Register().GetPCMACaddress(VirtualName);
        }

        public override DataTable Newgetdatatable(string WhereSql)
        {
            // WhereSql must be a complete, non-empty condition.
            return SQLDBManger.getDbHelper(SysDBName).Query("SELECT SysID sysid,Compary compary,Industry industry,Area area,Person person,Mobile mobile,PCUrl,PCPort,Comment,virtual,WXSerUrl FROM Belrator_UserPCInfo WHERE " + WhereSql).Tables[0];
        }

        /// <summary>
        /// Must stay in the same order as the column list in Newsavedata.
        /// </summary>
        private const string PCInfoParams = "@SysID,@Compary,@Industry,@Area,@Person,@Mobile,@PCUrl,@PCPort,@Comment,@Virtual,@WXSerUrl";

        private int SavePCInfo(string sql, string SysID, string Compary, string Industry, string Area, string Person, string Mobile, string PCUrl, string PCPort, string Comment, string WXSerUrl, string VirtualName)
        {
            return Exec(SysDBName, sql, P("@SysID", SysID), P("@Compary", Compary), P("@Industry", Industry), P("@Area", Area), P("@Person", Person), P("@Mobile", Mobile),
                P("@PCUrl", PCUrl), P("@PCPort", PCPort), P("@Comment", Comment), P("@Virtual", VirtualName), P("@WXSerUrl", WXSerUrl));
        }

        public override bool Newupdata(string DBName, string SysID, string Compary, string Industry, string Area, string Person, string Mobile, string PCUrl, string PCPort, string Comment, string WXSerUrl, string VirtualName)
        {
            // Writes always go to the system database, not DBName.
            return SavePCInfo(@"UPDATE Belrator_UserPCInfo SET Compary=@Compary,Industry=@Industry,Area=@Area,Person=@Person,Mobile=@Mobile,PCUrl=@PCUrl,PCPort=@PCPort,Comment=@Comment,WXSerUrl=@WXSerUrl
                                WHERE SysID=@SysID AND ISNULL(virtual,'')=@Virtual", SysID, Compary, Industry, Area, Person, Mobile, PCUrl, PCPort, Comment, WXSerUrl, VirtualName) > 0;
        }

        public override bool Newsavedata(string DBName, string SysID, string Compary, string Industry, string Area, string Person, string Mobile, string PCUrl, string PCPort, string Comment, string WXSerUrl, string VirtualName)
        {
            return SavePCInfo("INSERT INTO Belrator_UserPCInfo(SysID,Compary,Industry,Area,Person,Mobile,PCUrl,PCPort,Comment,virtual,WXSerUrl) VALUES(" + PCInfoParams + ")",
                SysID, Compary, Industry, Area, Person, Mobile, PCUrl, PCPort, Comment, WXSerUrl, VirtualName) > 0;
        }

        public override bool Updata(string DBName, string SysID, string WeChatID, string LoginID, string Mobile, string Person, string Comment)
        {
            return Exec(DBName, "UPDATE Belrator_UserWeChat SET WeChatID=@WeChatID,LoginID=@LoginID,Mobile=@Mobile,Person=@Person,Comment=@Comment WHERE SysID=@SysID",
                P("@SysID", SysID), P("@WeChatID", WeChatID), P("@LoginID", LoginID), P("@Mobile", Mobile), P("@Person", Person), P("@Comment", Comment)) > 0;
        }

        public override bool Savedata(string DBName, string SysID, string WeChatID, string LoginID, string Mobile, string Person, string Comment)
        {
            // New WeChat users start with State '0'. cfilldt is stored as local-time text, for
            // example "2024-01-31 08:05:09".
            return Exec(DBName, "INSERT INTO Belrator_UserWeChat(SysID,WeChatID,LoginID,Mobile,Person,State,cfilldt,Comment) VALUES(@SysID,@WeChatID,@LoginID,@Mobile,@Person,'0',@cfilldt,@Comment)",
                P("@SysID", SysID), P("@WeChatID", WeChatID), P("@LoginID", LoginID), P("@Mobile", Mobile), P("@Person", Person), P("@cfilldt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), P("@Comment", Comment)) > 0;
        }

        public override DataTable getdataSendtable(string DBName, string WhereSql)
        {
            return SQLDBManger.getDbHelper(DBName).Query("SELECT SendID,SendName,MsgID,State,Comment FROM Belrator_WXSend WHERE " + WhereSql).Tables[0];
        }

        public override void saveretypeuserdata(string DBName, string SysID, string SendID, string UserSysID)
        {
            // Detail rows start with State '0' and an empty send time and content.
            Exec(DBName, "INSERT INTO Belrator_WXSendDetail(SysID,SendID,UserSysID,SendTimer,Content,State,Comment) VALUES(@SysID,@SendID,@UserSysID,'','','0','')",
                P("@SysID", SysID), P("@SendID", SendID), P("@UserSysID", UserSysID));
        }

        public override DataTable GetMiniProgramUsers(string DBName, string AndWhereSql)
        {
            // "1=1" lets AndWhereSql be empty; otherwise it must begin with AND.
            return SQLDBManger.getDbHelper(DBName).Query("SELECT SysID,Mobile,Person,PassWord,Comment,LoginID,State,Cfilldt FROM Belrator_UserSmallPro WHERE 1=1 " + AndWhereSql).Tables[0];
        }

        public override bool UpdateMiniProgramUsers(string DBName, string SysID, string PassWord, string LoginID, string Mobile, string Person, string Comment, string Mode)
        {
            // Any Mode other than "new" updates. Cfilldt is used only on insert, so updates keep
            // the original time.
            string sql = Mode == "new"
                ? "INSERT INTO Belrator_UserSmallPro(SysID,PassWord,LoginID,Mobile,Person,State,Cfilldt,Comment) VALUES(@SysID,@PassWord,@LoginID,@Mobile,@Person,'0',@Cfilldt,@Comment)"
                : "UPDATE Belrator_UserSmallPro SET PassWord=@PassWord,LoginID=@LoginID,Mobile=@Mobile,Person=@Person,Comment=@Comment WHERE SysID=@SysID";
            return Exec(DBName, sql, P("@SysID", SysID), P("@PassWord", PassWord), P("@LoginID", LoginID), P("@Mobile", Mobile), P("@Person", Person),
                P("@Cfilldt", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), P("@Comment", Comment)) > 0;
        }

        public override bool DeleteMiniProgramUsers(string DBName, string SysID)
        {
            return Exec(DBName, "DELETE FROM Belrator_UserSmallPro WHERE SysID=@SysID", P("@SysID", SysID)) > 0;
        }
    }
}
