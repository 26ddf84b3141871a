/*
 * Prepares a SQL Server database for the application. SQLInstallTable first makes sure a registry
 * key under HKEY_CURRENT_USER\Software\WGUID holds a GUID value for this install. It then builds
 * one T-SQL batch at a time in a StringBuilder and sends each one through DbHelperSQL.ExecuteSql.
 * Some batches test sysobjects first and create a table, its indexes and any seed rows only when
 * the table is missing; others send a bare CREATE TABLE. The batches run strictly in the written
 * order and share only the builder and the CreateKey name, and the first exception from any batch
 * ends the method with false, so every table after it stays uncreated.
 */
using Maticsoft.DBUtility;
using System;
using System.Linq;
using System.Text;

namespace LanvaTro
{
    public partial class Install
    {
        /// <summary>
        /// pathname picks the registry subkey written before any SQL runs: blank text maps to
        /// "WID", and anything else is used as given. The result is true when every batch completes
        /// without an exception reaching the outer catch, and false otherwise; a failure in the
        /// registry step alone never changes the result. A second call on a database that already
        /// has the tables is not a no-op. The guarded batches skip themselves, but the first
        /// unguarded CREATE TABLE meets an existing table, and if that reaches this method as an
        /// exception the call returns false at that point.
        /// </summary>
        public bool SQLInstallTable(string pathname)
        {
            // The bare catch below covers every batch and keeps no detail, so a caller learns only
            // that some step failed, not which table. Each ExecuteSql call stands alone and no
            // transaction is opened in this method, so tables created by batches before the
            // failure stay in the database. Whether a later call gets further then depends on
            // which batches are guarded, because only those tolerate a table that already exists.
            try
            {
                // This first builder is replaced before any text is appended to it. Every batch
                // below starts from a fresh or emptied builder. If that reset were dropped, the
                // previous batch's CREATE would be sent again in front of the new one and would
                // fail, because its table now exists.
                StringBuilder strSql = new StringBuilder();
                //客户经销店
                #region 客户经销店
                {
                    // CreateKey holds a table name that several guards splice into object_id,
                    // producing text such as N'[dbo].[Belrator_SignType]'. It is assigned just
                    // before each batch that uses it and read only while that batch's text is
                    // built, so its value between batches does not matter.
                    string CreateKey = null;
                    // The registry step has its own try with an empty catch. A null pathname (Trim
                    // then throws NullReferenceException), a denied registry access or a failure
                    // inside GenerateId is discarded here, so table creation still starts and the
                    // method's result is unaffected.
                    try
                    {
                        string subPath = "";
                        // Only the emptiness test uses the trimmed text. With pathname "   " the
                        // test sees "" and the key becomes Software\WGUID\WID. With pathname "
                        // Shop1 " the test is not empty, so the untrimmed " Shop1 ", spaces
                        // included, becomes the subkey name.
                        if (pathname.Trim() == "")
                        {
                            subPath = "WID";
                        }
                        else
                        {
                            subPath = pathname;
                        }
                        // OpenSubKey returns null when the key does not exist, so the GUID value
                        // is written only the first time a given subPath is seen. An existing key
                        // is left exactly as it is, even when it holds no GUID value, and no new
                        // identifier is generated for it.
                        if (Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\WGUID\\" + subPath, true) == null)
                        {
                            // GenerateId is called only on this branch, and its result is stored
                            // unchanged as the string value named GUID.
                            string A = GenerateId();
                            Microsoft.Win32.RegistryKey subkey;
                            // CreateSubKey also creates Software\WGUID and any other missing
                            // parent keys on the way, then opens the new key with write access;
                            // Close releases the handle once the value is set.
                            subkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\WGUID\\" + subPath);
                            subkey.SetValue("GUID", A);
                            subkey.Close();
                        }
                    }
                    catch (Exception) { }

                    // The existence test filters on xtype='U', so only a user table named
                    // Belrator_WXSend counts. The seed row with SendID '00001' and State '0' sits
                    // inside Begin/End with the CREATE, so it is inserted once, on the run that
                    // creates the table, and later runs never add a second copy. SendID is NOT
                    // NULL but carries no key or unique constraint, so nothing in the schema stops
                    // another row from reusing '00001'.
                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_WXSend') and xtype='U') ");
                    strSql.Append(" Begin ");
                    strSql.Append("  CREATE TABLE [Belrator_WXSend]( ");
                    strSql.Append("  [SendID] [varchar](50) NOT NULL, ");
                    strSql.Append("  [SendName] [varchar](50)  NULL, ");
                    strSql.Append("  [MsgID] [varchar] (50) NULL, ");
                    strSql.Append("  [State] [varchar](50)  NULL,  ");
                    strSql.Append("  [Comment] [varchar] (500) NULL ");
                    strSql.Append(" ); ");
                    strSql.Append(" insert into Belrator_WXSend(SendID,SendName,MsgID,State,Comment)values('00001','今日抄货汇总','jrchhz','0','');");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    // Without Begin/End, a T-SQL IF governs only the next statement; here that is
                    // the whole CREATE TABLE, so nothing else needs guarding. This test has no
                    // xtype filter, so any object already named Belrator_WXSendDetail, such as a
                    // view or a procedure, also makes the CREATE be skipped. SysID is NOT NULL
                    // with no default, so each insert must supply it.
                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_WXSendDetail')) ");
                    strSql.Append("  CREATE TABLE [Belrator_WXSendDetail]( ");
                    strSql.Append("  [SysID] [varchar](50) NOT NULL, ");
                    strSql.Append("  [SendID] [varchar](50)  NULL, ");
                    strSql.Append("  [UserSysID] [varchar] (50) NULL, ");
                    strSql.Append("  [SendTimer] [varchar] (50) NULL, ");
                    strSql.Append("  [Content] [varchar](1000)  NULL,  ");
                    strSql.Append("  [State] [varchar](50)  NULL,  ");
                    strSql.Append("  [Comment] [varchar] (500) NULL ");
                    strSql.Append(" ) ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    // SysID and WeChatID are both NOT NULL without defaults, so every insert must
                    // name them or it is rejected. cfilldt is varchar(50), so any date written to
                    // it is stored and compared as text; ordering such text chronologically works
                    // only if every writer uses the same fixed-width format.
                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_UserWeChat')) ");
                    strSql.Append("  CREATE TABLE [Belrator_UserWeChat]( ");
                    strSql.Append("  [SysID] [varchar](50) NOT NULL, ");
                    strSql.Append("  [WeChatID] [varchar](1000) NOT NULL, ");
                    strSql.Append("  [LoginID] [varchar](50)  NULL, ");
                    strSql.Append("  [Mobile] [varchar] (50) NULL, ");
                    strSql.Append("  [Person] [varchar](50)  NULL,  ");
                    strSql.Append("  [State] [varchar] (50) NULL, ");
                    strSql.Append("  [cfilldt] [varchar](50)  NULL,  ");
                    strSql.Append("  [Comment] [varchar] (50) NULL ");
                    strSql.Append(" ) ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    // The same layout as Belrator_UserWeChat, with PassWord (NOT NULL, no default)
                    // in place of WeChatID, so inserts here must supply SysID and PassWord. As
                    // with the other IF-only guards, the single CREATE statement is all the IF
                    // controls.
                    strSql = new StringBuilder();
                    strSql.Append("  IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_UserSmallPro')) ");
                    strSql.Append("  CREATE TABLE [Belrator_UserSmallPro]( ");
                    strSql.Append("  [SysID] [varchar](50) NOT NULL, ");
                    strSql.Append("  [PassWord] [varchar](1000) NOT NULL, ");
                    strSql.Append("  [LoginID] [varchar](50)  NULL, ");
                    strSql.Append("  [Mobile] [varchar] (50) NULL, ");
                    strSql.Append("  [Person] [varchar](50)  NULL,  ");
                    strSql.Append("  [State] [varchar] (50) NULL, ");
                    strSql.Append("  [Cfilldt] [varchar](50)  NULL,  ");
                    strSql.Append("  [Comment] [varchar] (50) NULL ");
                    strSql.Append(" ) ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    // The CREATE and its index run only when the table does not exist yet.
                    strSql = new StringBuilder();
                    // object_id receives the dbo-qualified, bracketed name, so the test looks only
                    // in the dbo schema, and xtype='U' keeps a view or procedure with the same
                    // name from counting. The primary key and the TypeID_ index are created inside
                    // the same Begin/End, so a database where this table already exists keeps it
                    // exactly as it is, even if its columns differ from the list below.
                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_Customer]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_Customer] ( ");
                    // Num starts at 1 and rises by 1 with each insert. Inserts normally leave it
                    // out, since an explicit value is refused unless IDENTITY_INSERT is switched
                    // on. The constraint at the end of the column list makes Num the clustered
                    // primary key, so rows are stored in Num order.
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL , ");
                    strSql.Append(" [TypeID_] [varchar] (100) NOT NULL ,  ");
                    strSql.Append(" [ParID] [varchar] (100) NOT NULL ,  ");
                    // numeric(5,0) holds whole numbers from -99999 to 99999. The default is
                    // written as the string '0', which SQL Server converts to the number 0 when a
                    // row omits the column; Sonnum and Soncount behave the same way.
                    strSql.Append(" [Leveal] [numeric] (5,0)  default '0' , ");
                    strSql.Append(" [Sonnum] [numeric] (5,0)  default '0' ,   ");
                    strSql.Append(" [Soncount] [numeric] (5,0)  default '0' ,   ");
                    strSql.Append(" [UserCode] [varchar] (100)  default '' ,  ");
                    strSql.Append(" [FullName] [varchar] (160)  default '' , ");
                    strSql.Append(" [NamePy] [varchar] (100)  default '' , ");
                    strSql.Append(" [CustomerID] [varchar] (100)  default '' , ");
                    strSql.Append(" [ETypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [AreaID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [Rec] [varchar] (20)  default '0' , ");
                    strSql.Append(" [ParRec] [varchar] (20)  default '0', ");
                    strSql.Append(" [Address] [varchar] (200)  default '' , ");
                    strSql.Append(" [Tel] [varchar] (100)  default '' , ");
                    strSql.Append(" [Person] [varchar] (100)  default '' , ");
                    strSql.Append(" [Explain] [varchar] (200)  default '' ,  ");
                    // A timestamp column is a rowversion. SQL Server fills it on insert and gives
                    // it a new, database-wide increasing value on every update of the row, so
                    // inserts and updates must leave it out. A table may have only one such
                    // column, and comparing the stored value with a fresh read shows whether the
                    // row changed in between.
                    strSql.Append(" [DBTimesTamp] [TimesTamp], ");
                    strSql.Append(" [Comment] [varchar] (200)  default '',   ");
                    strSql.Append(" [BtypeLode] [varchar] (200)  default '',   ");
                    strSql.Append(" [MonSignNum] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate1] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate2] [varchar] (200)  default '' ,");
                    strSql.Append(" [obligate3] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate4] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate5] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate6] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate7] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate8] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate9] [varchar] (200)  default '' , ");
                    strSql.Append(" [RowIndex] int ");
                    strSql.Append("  CONSTRAINT [PK_Belrator_Customer] PRIMARY KEY ");
                    strSql.Append("  CLUSTERED  ([Num] )  ON [PRIMARY]  ) ON [PRIMARY]; ");
                    // A nonclustered, non-unique index on TypeID_, so lookups filtered on that
                    // column can seek instead of scanning in Num order; duplicate TypeID_ values
                    // are still accepted.
                    strSql.Append("  Create index Belrator_CustomerIndex on Belrator_Customer(TypeID_); ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    // This batch has no existence test. On a database that already contains
                    // Belrator_PType, SQL Server rejects the CREATE because the object exists; if
                    // ExecuteSql raises that as an exception, the outer catch returns false here
                    // and none of the batches after this one run. The same holds for every other
                    // bare CREATE TABLE below, so their position in this sequence decides how far
                    // a repeated run gets.
                    strSql = new StringBuilder();
                    strSql.Append("  CREATE TABLE [Belrator_PType](   ");
                    strSql.Append(" [STypeID_] [varchar](100)  default '',  ");
                    // TypeID_ and ParID are nvarchar, which stores Unicode characters at two bytes
                    // each, while STypeID_ above is varchar and depends on the collation's code
                    // page. Comparing or joining values across the two kinds converts the varchar
                    // side to nvarchar.
                    strSql.Append("  [TypeID_] [nvarchar](500),     ");
                    strSql.Append("  [ParID] [nvarchar](600),  ");
                    strSql.Append("  [Leveal] [nvarchar](10),  ");
                    strSql.Append("  [Sonnum] [nvarchar](10),   ");
                    strSql.Append("  [Soncount] [nvarchar](10),   ");
                    strSql.Append(" [UserCode] [nvarchar](2000) DEFAULT (''),  ");
                    strSql.Append("  [FullName] [nvarchar](600) DEFAULT (''),   ");
                    strSql.Append(" [BarCode] [nvarchar](600)  DEFAULT (''),  ");
                    strSql.Append(" [Standard] [nvarchar](600) DEFAULT (''),   ");
                    strSql.Append(" [Type] [nvarchar](60) DEFAULT (''), ");
                    strSql.Append("  [Area] [nvarchar](60) DEFAULT (''),    ");
                    strSql.Append(" [NamePy] [nvarchar](600) DEFAULT (''),   ");
                    strSql.Append(" [Unit1] [nvarchar](60) DEFAULT (''),   ");
                    strSql.Append(" [ColorIdList] [nvarchar](2000) DEFAULT (''),   ");
                    strSql.Append(" [SizeIdList] [nvarchar](2000) DEFAULT (''),  ");
                    // numeric(6,0) holds whole numbers up to 999999 of either sign. UseLifeDay and
                    // PerMitNo have no default, so rows that omit them hold NULL rather than 0 or
                    // empty text.
                    strSql.Append(" [UseLifeDay] [Numeric](6,0),   ");
                    strSql.Append(" [PerMitNo] [nvarchar](200),   ");
                    strSql.Append(" [Comment] [nvarchar](300) DEFAULT ('') , ");
                    strSql.Append(" [Address] [nvarchar](3000) DEFAULT ('') , ");
                    strSql.Append(" [Tel] [nvarchar](3000) DEFAULT ('') , ");
                    strSql.Append("  [obligate] [varchar] (500)  default '' ,  ");
                    strSql.Append("  [obligate1] [varchar] (500)  default '' ,  ");
                    strSql.Append("  [obligate2] [varchar] (500)  default '' ");
                    strSql.Append("  );  ");
                    // Two separate non-unique indexes, one on TypeID_ and one on ParID, so a
                    // filter on either column alone can seek. They are sent in the same unguarded
                    // batch as the CREATE TABLE.
                    strSql.Append("  create index PType_Index  on Belrator_PType(TypeID_);  ");
                    strSql.Append("  create index PType_Index1 on Belrator_PType(ParID);  ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    //商前计划
                    strSql = new StringBuilder();

                    // deleted and isstop are varchar with the text default '0', so a row that
                    // omits them stores the one-character string '0', not a number. A filter
                    // written as deleted = 0 still matches, because SQL Server converts the
                    // varchar value to int for that comparison, but any value that is not numeric
                    // text then raises a conversion error.
                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_CusPtypeAlarmSetting]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_CusPtypeAlarmSetting] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [BillNumberID]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [Btypeid] [varchar] (100) default '' ,  ");
                    strSql.Append(" [deleted]  [varchar] (100) default '0' ,  ");
                    strSql.Append(" [isstop]  [varchar] (100) default '0' ,  ");
                    strSql.Append(" [obligate] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate1]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate2]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate3] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate4]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate5]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate6]  [varchar] (100) default '' );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[ Belrator_CusPtypeAlarmSetting_list]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_CusPtypeAlarmSetting_list] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [BillNumberID]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [Ptypeid] [varchar] (100) default '' ,  ");
                    strSql.Append(" [unitid]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [unitname]  [varchar] (100) default '' ,  ");
                    // Max and min are varchar(100), so they compare as text unless cast: as
                    // strings, '9' sorts after '10' because the first characters compare as '9' >
                    // '1'. Numeric checks against them need CAST or CONVERT first.
                    strSql.Append(" [Max]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [min]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [deleted]  [varchar] (100) default '0' ,  ");
                    strSql.Append(" [isstop]  [varchar] (100) default '0' ,  ");
                    strSql.Append(" [obligate] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate1]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate2]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate3] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate4]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate5]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate6]  [varchar] (100) default '' );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    // The lowercase end closes the uppercase Begin, since T-SQL keywords are not
                    // case-sensitive. Everything between them, the CREATE included, runs only when
                    // the test finds no user table named Belrator_UserRight in dbo. RightID holds
                    // up to 1000 Unicode characters and defaults to empty text.
                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_UserRight]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE Belrator_UserRight( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [LoginID] [nvarchar](100) DEFAULT (''),");
                    strSql.Append(" [RightID] [nvarchar](1000) DEFAULT (''),");
                    strSql.Append(" [xiwamaxtime] varchar(2000) default ('')");
                    strSql.Append(" );");
                    strSql.Append(" end");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    strSql = new StringBuilder();
                    // This guard covers the CREATE TABLE and the CREATE INDEX in the same batch.
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('belrator_userkaoqindate')) ");
                    strSql.Append(" Begin ");
                    // KaoqinDate and xiwamaxtime have no default and hold NULL when omitted, while
                    // type and TeamID fall back to empty text, so every row stored without a
                    // TeamID shares the same key in the TeamID index created below.
                    strSql.Append(" CREATE TABLE belrator_userkaoqindate( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL, ");
                    strSql.Append(" [KaoqinDate] [varchar] (150),");
                    strSql.Append(" [xiwamaxtime] [varchar] (150),");
                    strSql.Append(" [type] [varchar] (150) default '',  ");
                    strSql.Append(" [TeamID] [varchar] (100)  DEFAULT '' )");
                    // The CREATE INDEX is inside the Begin/End, so it runs only when the table was
                    // just created.
                    strSql.Append(" CREATE INDEX Belrator_UserKaoQinDate_TeamID ON Belrator_UserKaoQinDate(TeamID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('belrator_userkaoqindata')) ");
                    strSql.Append(" Begin ");
                    // The guard names belrator_userkaoqindata in lowercase while the CREATE INDEX
                    // refers to Belrator_UserKaoQinData. These resolve to the same table only when
                    // identifier matching is case-insensitive, which follows from the database
                    // collation; the date and set tables beside this one rely on the same rule.
                    strSql.Append(" CREATE TABLE belrator_userkaoqindata( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL, ");
                    strSql.Append(" [Kaoqinloginid] [varchar] (150),");
                    strSql.Append(" [xiwamaxtime] [varchar] (150),");
                    strSql.Append(" [Kaoqinname] [varchar] (150) default '' ,  ");
                    strSql.Append(" [TeamID] [varchar] (100) default '' )  ");
                    // The CREATE INDEX is inside the Begin/End, so it runs only when the table was
                    // just created.
                    strSql.Append(" CREATE INDEX Belrator_UserKaoQinData_TeamID ON Belrator_UserKaoQinData(TeamID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('belrator_userkaoqinset')) ");
                    strSql.Append(" Begin ");
                    // Deleted is an INT with default 0, unlike the text flags in most tables here,
                    // so it compares with numbers directly. The time and range columns are all
                    // varchar(150) with no default, so omitted values are NULL and any arithmetic
                    // on them needs a cast. TeamCode and TeamName sit beside TeamID, which is the
                    // only indexed column.
                    strSql.Append(" CREATE TABLE belrator_userkaoqinset( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL, ");
                    strSql.Append(" [KaoqinWeeks] [varchar] (150),");
                    strSql.Append(" [KaoqinEndTime] [varchar] (150),");
                    strSql.Append(" [KaoqinLAteTime] [varchar] (150),");
                    strSql.Append(" [KaoqinLAteTime2] [varchar] (150),");
                    strSql.Append(" [KaoqinoverTime] [varchar] (150),");
                    strSql.Append(" [KaoqinoverTime2] [varchar] (150),");
                    strSql.Append(" [Kaoqincompanyaddress] [varchar] (150),");
                    strSql.Append(" [Kaoqincompanylat] [varchar] (150),");
                    strSql.Append(" [Kaoqinrange] [varchar] (150),");
                    strSql.Append(" [ifPhoto] [varchar] (150),");
                    strSql.Append(" [xiwamaxtime] [varchar] (150),");
                    strSql.Append(" [KaoqinBeginTime] [varchar] (150) default '' ,  ");
                    strSql.Append(" [TeamID] [varchar] (100) DEFAULT '', ");
                    strSql.Append(" [TeamCode] [varchar] (300) DEFAULT '',  ");
                    strSql.Append(" [TeamName] [varchar] (1000) DEFAULT '' , ");
                    strSql.Append(" [Deleted] [INT] DEFAULT 0) ");
                    // This index statement is covered by the IF above. It runs only when the
                    // table was just created.
                    strSql.Append(" CREATE INDEX Belrator_UserKaoQinSet_TeamID ON Belrator_UserKaoQinSet(TeamID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());




                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[ Belrator_CustomerSetType]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_CustomerSetType] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [TypeId_] [varchar] (1000) default '' ,  ");
                    strSql.Append(" [fullname]  [varchar] (1000) default '' ,  ");
                    // TypeImage uses the image type, which holds up to 2,147,483,647 bytes of
                    // binary data; it has no default, so rows without a picture hold NULL.
                    // imageaddress is an ordinary text column kept alongside it.
                    strSql.Append(" [TypeImage]  image ,  ");
                    strSql.Append(" [comment]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [deleted]  [varchar] (1000) default '0' ,  ");
                    strSql.Append(" [obligate1]  [varchar] (100) default '',  ");
                    strSql.Append(" [imageaddress]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [xiwamaxtime]  [varchar] (100) default '' );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    // Another bare CREATE TABLE, so a rerun stops here, or at an earlier unguarded
                    // table, in the way described for Belrator_PType. Date and xiwamaxtime are
                    // text columns with empty defaults, as are the six obligate columns.
                    strSql = new StringBuilder();
                    strSql.Append(" CREATE TABLE [Belrator_BtypeLode] ( ");
                    strSql.Append(" [Num]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [UserCode] [nvarchar](60) DEFAULT (''),");
                    strSql.Append(" [FullName] [nvarchar](60) DEFAULT (''),");
                    strSql.Append(" [Comment] [nvarchar] (500)  default '' ,");
                    strSql.Append(" [ETypeId] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate1]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate2]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate3] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate4]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate5]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate6]  [varchar] (100) default '', ");
                    strSql.Append(" [LodeTemplate]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [Date]  [varchar] (150) default '' ,  ");
                    strSql.Append(" [xiwamaxtime]  [varchar] (100) default ''  ");
                    strSql.Append("  );  ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_BtypeCusLode]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE Belrator_BtypeCusLode( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [Btypeid] [nvarchar](100) DEFAULT (''),");
                    strSql.Append(" [Lodeid] [nvarchar](500) DEFAULT (''), ");
                    strSql.Append(" [loginid] [nvarchar](500) DEFAULT (''),");
                    strSql.Append(" [MonSignNum] [nvarchar](500) DEFAULT (''),");
                    strSql.Append(" [Deleted] [nvarchar](400) DEFAULT ('0'),");
                    strSql.Append(" [xiwamaxtime] [nvarchar](1000) DEFAULT (''),");
                    strSql.Append(" [Date] [nvarchar](1000) DEFAULT (''),");
                    // Sort is an int with no default, so rows that omit it hold NULL. In an
                    // ascending ORDER BY, SQL Server places NULLs before every number, so rows
                    // without a Sort come first. Deleted, by contrast, defaults to the text '0'.
                    strSql.Append(" [Sort] int");
                    strSql.Append(" );");
                    strSql.Append(" end");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    // The IF governs only the CREATE that follows. Sort and isHide are int columns
                    // whose defaults are written as the string '0', which SQL Server converts to
                    // the number 0 on insert. No key or index is declared, so Num is unique only
                    // through its identity values.
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_WorkBenchBill')) ");
                    strSql.Append(" CREATE TABLE Belrator_WorkBenchBill( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL, ");
                    strSql.Append(" [Sort] [int] DEFAULT '0',");
                    strSql.Append(" [BillName] [varchar] (100),");
                    strSql.Append(" [FullName] [varchar] (120),");
                    strSql.Append(" [isHide] [int] DEFAULT '0',");
                    strSql.Append(" [Comment] [varchar] (150) default '' )  ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[ Belrator_CustomerUnionType]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_CustomerUnionType] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    // BTypeid and TypeID are varchar(1000) and no index is created on either, so
                    // any lookup by one of them reads the whole table.
                    strSql.Append(" [BTypeid] [varchar] (1000) default '' ,  ");
                    strSql.Append(" [TypeID]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [comment]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [obligate1]  [varchar] (100) default '',  ");
                    strSql.Append(" [xiwamaxtime]  [varchar] (100) default '' );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    // The four INSERTs share the Begin/End with the CREATE, so they run once, on
                    // the run that creates the table, and the rows get Nub 1 to 4 in the order
                    // written, with deleted and isstop taking '0' from their defaults. The
                    // literals have no N prefix and TypeName is varchar, so the Chinese text is
                    // kept only if the database's code page can represent it.
                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_IndustryType]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_IndustryType] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [TypeName]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [deleted]  [varchar] (500) default '0' ,  ");
                    strSql.Append(" [isstop]  [varchar] (500) default '0' );  ");
                    strSql.Append(" insert into  Belrator_IndustryType(TypeName) values('食品') ");
                    strSql.Append(" insert into  Belrator_IndustryType(TypeName) values('百货') ");
                    strSql.Append(" insert into  Belrator_IndustryType(TypeName) values('五金') ");
                    strSql.Append(" insert into  Belrator_IndustryType(TypeName) values('超市') ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_MyCustomerCommunicate]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_MyCustomerCommunicate] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [LoginID] [varchar] (1500) default '' ,  ");
                    strSql.Append(" [CustomName]  [varchar] (1500) default '' ,  ");
                    strSql.Append(" [tel]  [varchar](100) DEFAULT '',  ");
                    // Content and Person use varchar(8000), the largest fixed length a varchar
                    // column accepts; longer text would need varchar(max). Because both can be
                    // that wide, a row can go past the 8060-byte in-row size, and SQL Server then
                    // moves the excess to separate row-overflow pages.
                    strSql.Append(" [Content]  [varchar] (8000) default '' ,  ");
                    strSql.Append(" [Person]  [varchar] (8000) default '' ,  ");
                    strSql.Append(" [Date]  [varchar] (1000) default '' );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[ Belrator_MyCustomerNetwork]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_MyCustomerNetwork] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [BillNumberID]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [LoginID] [varchar] (100) default '' ,  ");
                    strSql.Append(" [LoginName]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [CustomID] [varchar] (100) default '' ,  ");
                    strSql.Append(" [CustomName]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [tel]  [varchar](100) DEFAULT '',  ");
                    strSql.Append(" [Typeid]  [varchar](8000) DEFAULT '',  ");
                    strSql.Append(" [Person]  [varchar] (8000) default '' ,  ");
                    strSql.Append(" [address]  [varchar] (100) default '' ,  ");
                    // longitude and latitude are varchar(100), so coordinates are stored as text.
                    // Distance or range checks must convert them to a numeric type first, and a
                    // value that is not numeric text makes that conversion fail.
                    strSql.Append(" [longitude] [varchar] (100) default '' ,  ");
                    strSql.Append(" [latitude]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [deleted]  [varchar] (100) default '0' ,  ");
                    strSql.Append(" [isstop]  [varchar] (100) default '0' ,  ");
                    strSql.Append(" [Comment]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate1]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate2]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate3] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate4]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate5]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate6]  [varchar] (100) default '' );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());





                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[ Belrator_PromoRule]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_PromoRule] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [BillNumberID]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [BillCode] [varchar] (500) default '' ,  ");
                    strSql.Append(" [PromoName]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [PromoType] [varchar] (100) default '' ,  ");
                    strSql.Append(" [Loginid]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [CreateDate]  [varchar](100) DEFAULT '',  ");
                    strSql.Append(" [StartDate]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [EndDate] [varchar] (100) default '' ,  ");
                    strSql.Append(" [PromoDays]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [PromoDayDetail]  [varchar] (100) default '0' ,  ");
                    strSql.Append(" [StartTime]  [varchar] (100) default '0' ,  ");
                    strSql.Append(" [EndTime]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [PromoPtypeQty] [varchar] (100) default '' ,  ");
                    strSql.Append(" [Commet]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [deleted]  [varchar] (500) default '0' ,  ");
                    strSql.Append(" [isstop]  [varchar] (500) default '0' ,  ");
                    strSql.Append(" [PConfig]  [varchar] (500) default '0' ,  ");
                    strSql.Append(" [BConfig]  [varchar] (500) default '0' ,  ");
                    strSql.Append(" [SConfig]  [varchar] (500) default '0' ,  ");
                    strSql.Append(" [EConfig]  [varchar] (500) default '0' ,  ");
                    strSql.Append(" [obligate2]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate3] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate4]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate5]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate6]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [SumQty]  [varchar] (100) default '',  ");
                    strSql.Append(" [xiwamaxtime]  [varchar] (1000) default '' );  ");
                    // A non-unique index on BillNumberID, inside the same Begin/End as the CREATE.
                    // The five Belrator_Promo tables that follow each carry a BillNumberID column
                    // with the same kind of index, so rows across all of them can be gathered by
                    // one shared BillNumberID value.
                    strSql.Append(" create index Belrator_PromoRule_BillNumberID  on Belrator_PromoRule(BillNumberID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[ Belrator_PromoRule_list]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_PromoRule_list] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [BillNumberID]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [PromoPrice]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [BuyCoditionQty] [varchar] (100) default '' ,  ");
                    strSql.Append(" [GiftId]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [GiftUsercode]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [GiftFullname]  [varchar](100) DEFAULT '',  ");
                    strSql.Append(" [GiftQty]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [Commet]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [obligate2]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate3] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate4]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate5]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate6]  [varchar] (100) default '',  ");
                    strSql.Append(" [unitid] [varchar] (100) default '' ,  ");
                    strSql.Append(" [unitname]  [varchar] (100) default '' ,  ");
                    // UnitRate is text here, whereas UintRate in Belrator_CusStock_List is
                    // numeric(28,8), so code that multiplies a quantity by this rate must convert
                    // it first.
                    strSql.Append(" [UnitRate]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [xiwamaxtime]  [varchar] (1000) default '' );  ");
                    strSql.Append(" create index Belrator_PromoRule_list_BillNumberID  on Belrator_PromoRule_list(BillNumberID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[ Belrator_PromoStock]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_PromoStock] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [BillNumberID]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [KtypeID]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [type]  [varchar] (20) default '',  ");
                    strSql.Append(" [xiwamaxtime]  [varchar] (1000) default '' );  ");
                    // Two single-column indexes rather than one composite, so a query on
                    // BillNumberID alone or on KtypeID alone can seek. The type column is
                    // varchar(20) with an empty default and is not indexed.
                    strSql.Append(" create index Belrator_PromoStock_BillNumberID  on Belrator_PromoStock(BillNumberID);");
                    strSql.Append(" create index Belrator_PromoStock_KtypeID  on Belrator_PromoStock(KtypeID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[ Belrator_PromoBtype]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_PromoBtype] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [BillNumberID]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [BtypeID]  [varchar] (100) default '',  ");
                    strSql.Append(" [type]  [varchar] (20) default '' , ");
                    strSql.Append(" [xiwamaxtime]  [varchar] (1000) default '' );  ");
                    strSql.Append(" create index Belrator_PromoBtype_BillNumberID  on Belrator_PromoBtype(BillNumberID);");
                    // The same pattern as Belrator_PromoStock, with BtypeID in place of KtypeID;
                    // both indexes are created only inside the Begin/End with the table.
                    strSql.Append(" create index Belrator_PromoBtype_BtypeID  on Belrator_PromoBtype(BtypeID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[ Belrator_PromoEtype]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_PromoEtype] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [BillNumberID]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [EtypeID]  [varchar] (100) default '',  ");
                    strSql.Append(" [type]  [varchar] (20) default '' , ");
                    strSql.Append(" [xiwamaxtime]  [varchar] (1000) default '' );  ");
                    strSql.Append(" create index Belrator_PromoEtype_BillNumberID  on Belrator_PromoEtype(BillNumberID);");
                    // Mirrors the previous table, with EtypeID as the second indexed column.
                    strSql.Append(" create index Belrator_PromoEtype_EtypeID  on Belrator_PromoEtype(EtypeID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_PromoPtype]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_PromoPtype] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [BillNumberID]  [varchar] (500) default '' ,  ");
                    // price, unitid, UnitRate and QTY are all varchar, so any total computed from
                    // them needs casts. PtypeID is varchar(100) and gets its own index beside
                    // BillNumberID.
                    strSql.Append(" [price]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [unitid]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [unitname]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [comment]  [varchar] (500) default '' ,  ");
                    strSql.Append(" [PtypeID]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [UnitRate]  [varchar] (100) default '',  ");
                    strSql.Append(" [QTY]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [xiwamaxtime]  [varchar] (1000) default '' );  ");
                    strSql.Append(" create index Belrator_PromoPtype_BillNumberID  on Belrator_PromoPtype(BillNumberID);");
                    strSql.Append(" create index Belrator_PromoPtype_PtypeID  on Belrator_PromoPtype(PtypeID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    CreateKey = null;
                    // CreateKey is spliced into the guard text, while the CREATE below spells the
                    // table name on its own, so the two must be kept equal. If one changed alone,
                    // the test would look for a different table than the one created, and every
                    // run would either skip the creation or try to create a table that exists.
                    CreateKey = "Belrator_SignType";

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[" + CreateKey + "]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append("  CREATE TABLE [Belrator_SignType]( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [TypeId] [nvarchar](150),");
                    strSql.Append(" [Typeusercode] [nvarchar](150),");
                    strSql.Append(" [Typename] [varchar] (200)  default '' , ");
                    strSql.Append(" [COMMENT] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [deleted] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [isstop] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [obgate1] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate2] [nvarchar](150) DEFAULT ('')");
                    strSql.Append(" );");
                    // The three rows are inserted only on the run that creates the table, so Num
                    // becomes 1, 2 and 3 for TypeId '00001', '00002' and '00003'. Columns missing
                    // from the insert list, obgate1 and obgate2, take their empty defaults.
                    strSql.Append(" insert into Belrator_SignType(TypeId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    strSql.Append(" values('00001','zcqd','正常签到','','0','0'); ");
                    strSql.Append("  insert into Belrator_SignType(TypeId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    strSql.Append(" values('00002','qj','请假','','0','0'); ");
                    strSql.Append("  insert into Belrator_SignType(TypeId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    strSql.Append(" values('00003','cc','出差','','0','0'); ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_Attendance]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_Attendance] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    // Every column except Nub has a default, so even INSERT ... DEFAULT VALUES
                    // succeeds and yields a row of empty text, apart from the next Nub value.
                    // Accuracy, like the coordinates, is stored as text.
                    strSql.Append(" [EmployeeID]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [EmployeeName]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [DepartmentID] [varchar] (100) default '' ,  ");
                    strSql.Append(" [DepartmentName]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [SignType]  [varchar](100) DEFAULT '',  ");
                    strSql.Append(" [Time]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [EndTime]  [varchar](100) DEFAULT '',  ");
                    strSql.Append(" [longitude] [varchar] (100) default '' ,  ");
                    strSql.Append(" [latitude]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [Address]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [Accuracy]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [Comment]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate1]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate2]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate3] [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate4]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate5]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [obligate6]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [Images]  [varchar] (1000) default '' );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    strSql = new StringBuilder();

                    // No existence test comes before this CREATE, and the eight seed rows travel
                    // in the same batch, so on a fresh database the table and its rows appear
                    // together in one ExecuteSql call. One row has SysType 1 and TypelId '99999';
                    // the other seven have SysType 0.
                    strSql.Append(" CREATE TABLE Belrator_ImageType( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [SysType] INT DEFAULT '0' ,  ");
                    strSql.Append(" [TypelId] [nvarchar](150),");
                    strSql.Append(" [Typeusercode] [nvarchar](150),");
                    strSql.Append(" [Typename] [varchar] (200)  default '' , ");
                    strSql.Append(" [COMMENT] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [deleted] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [isstop] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [obgate1] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate2] [nvarchar](150) DEFAULT ('')");
                    strSql.Append(" );");
                    strSql.Append("  insert into Belrator_ImageType(SysType,TypelId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    // INSERT ... SELECT with only constants yields exactly one row, the same as
                    // the VALUES form used for the rest. SysType is INT, so the string '1' is
                    // converted to 1, and '0' in the other rows to 0.
                    strSql.Append(" SELECT '1','99999','qdpz','签到拍照','系统类型','0','0'; ");
                    strSql.Append("  insert into Belrator_ImageType(SysType,TypelId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    strSql.Append(" values('0','00001','hjcl','货架陈列','','0','0'); ");
                    strSql.Append("  insert into Belrator_ImageType(SysType,TypelId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    strSql.Append(" values('0','00004','mt','门头','','0','0'); ");
                    strSql.Append("  insert into Belrator_ImageType(SysType,TypelId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    strSql.Append(" values('0','00005','jp','竞品','','0','0'); ");
                    strSql.Append("  insert into Belrator_ImageType(SysType,TypelId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    strSql.Append(" values('0','00002','dtcl','堆头陈列','','0','0'); ");
                    strSql.Append("  insert into Belrator_ImageType(SysType,TypelId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    strSql.Append(" values('0','00003','cxp','促销品','','0','0'); ");
                    strSql.Append("  insert into Belrator_ImageType(SysType,TypelId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    strSql.Append(" values('0','00006','pop','POP','','0','0'); ");
                    strSql.Append("  insert into Belrator_ImageType(SysType,TypelId ,Typeusercode,Typename,COMMENT ,deleted ,isstop ) ");
                    strSql.Append(" values('0','00000','lssj','历史数据','','0','0'); ");

                    DbHelperSQL.ExecuteSql(strSql.ToString());




                    strSql = new StringBuilder();

                    // A bare CREATE TABLE with no index, so lookups by BillId read the whole
                    // table. Every column after Num except BillId and Billhttpname has a default:
                    // deleted and isstop default to the text '0', and the five obgate columns and
                    // xiwamaxtime are nvarchar defaulting to empty text.
                    strSql.Append(" CREATE TABLE Belrator_HttpBillindex( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillId] [nvarchar](150),");
                    strSql.Append(" [Billhttpname] [nvarchar](150),");
                    strSql.Append(" [BTypeid] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [BillDate] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [BillArriveDate] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [Etypeid] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [comment] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [deleted] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [isstop] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [obgate1] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate2] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate3] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate4] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate5] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [xiwamaxtime] [nvarchar](1000) DEFAULT ('')");
                    strSql.Append(" );");

                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // This table shares the BillId column with Belrator_HttpBillindex but declares
                    // no foreign key, so the schema does not tie rows here to rows there or remove
                    // them together. httpprice and httpqty are nvarchar, so amounts are stored as
                    // text.
                    strSql.Append(" CREATE TABLE Belrator_HttpBillindex_list( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillId] [nvarchar](150),");
                    strSql.Append(" [PTypeid] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [httpprice] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [httpqty] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [comment] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [deleted] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [isstop] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [obgate1] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate2] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate3] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate4] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate5] [nvarchar](150) DEFAULT (''),");

                    strSql.Append(" [UnitID_] [nvarchar](100) DEFAULT (''),");
                    strSql.Append(" [UnitNum] [nvarchar](100) DEFAULT (''),");
                    strSql.Append(" [UnitName] [nvarchar](100) DEFAULT (''),");
                    strSql.Append(" [UnitRate] [nvarchar](100) DEFAULT (''),");

                    strSql.Append(" [xiwamaxtime] [nvarchar](1000) DEFAULT ('')");
                    strSql.Append(" );");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    strSql = new StringBuilder();

                    CreateKey = null;
                    CreateKey = "Belrator_PDAConfig";
                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[" + CreateKey + "]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [dbo].[Belrator_PDAConfig] (");
                    // Num is bigint, which raises the identity ceiling from int's 2,147,483,647 to
                    // 9,223,372,036,854,775,807. Deleted is an int whose default is written as the
                    // string '0' and converted to 0.
                    strSql.Append(" [Num] [bigint] IDENTITY (1, 1) NOT NULL , ");
                    strSql.Append(" [PdaRegID] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [PdaName] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [CfgType] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [CfgName] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [CfgValue] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [ShowValue] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Deleted] [int] DEFAULT ('0'), ");
                    strSql.Append(" [Comment] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [SetTypeID_] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [SetFullName] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [SetValue1] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [SetValue2] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [SetValue3] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld1] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld2] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld3] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld4] [varchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [Feld5] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" CONSTRAINT [PK_Belrator_PDAConfig] PRIMARY KEY ");
                    strSql.Append(" CLUSTERED   ([Num] )  ON [PRIMARY]  ) ON [PRIMARY]   ");
                    // The index statement follows the table's closing parenthesis with no
                    // semicolon in between; T-SQL does not require one here, and both statements
                    // still sit inside the Begin/End. PdaRegID_Index is non-unique, so several
                    // rows may share one PdaRegID.
                    strSql.Append("  Create index PdaRegID_Index  on Belrator_PDAConfig(PdaRegID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    // A bare CREATE TABLE without indexes. Days is an int with no default and
                    // holds NULL when omitted, while EndDate and LoginID default to empty text;
                    // the obgate columns and xiwamaxtime follow the pattern of
                    // Belrator_HttpBillindex.
                    strSql.Append(" CREATE TABLE Belrator_EmBaiCusPlan( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillId] [nvarchar](150),");
                    strSql.Append(" [ETypeid] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [Name] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [ETypeName] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [BillDate] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [comment] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [deleted] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [isstop] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [obgate1] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate2] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate3] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate4] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate5] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [xiwamaxtime] [nvarchar](1000) DEFAULT (''),");
                    strSql.Append(" [EndDate] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [LoginID] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [Days] int ");
                    strSql.Append(" );");

                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    strSql.Append(" CREATE TABLE Belrator_EmBaiCusPlan_list( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillId] [nvarchar](150),");
                    strSql.Append(" [Customerid] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [CustomerName] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [comment] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [deleted] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [isstop] [nvarchar](150) DEFAULT ('0'),");
                    // The column named image uses the image type and is nullable. State and
                    // SignOutState are INT with the numeric default 0, so they compare with
                    // numbers directly, unlike deleted and isstop, which are text defaulting to
                    // '0'.
                    strSql.Append(" [image] [image] NULL,");
                    strSql.Append(" [obgate4] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate5] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [State]  INT  DEFAULT 0,");
                    strSql.Append(" [SignID] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [SignID2] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [SignOutState] INT DEFAULT 0,");
                    strSql.Append(" [NotVisitDate] [nvarchar] (150) DEFAULT '',");
                    strSql.Append(" [xiwamaxtime] [nvarchar] (1000) DEFAULT '',");
                    strSql.Append(" [Sort] int,");
                    strSql.Append(" [Address] [nvarchar] (1500) DEFAULT '',");
                    strSql.Append(" [Lodeid] [nvarchar] (500) DEFAULT ''");
                    strSql.Append(" );");
                    // Two separate non-unique indexes, so a lookup on SignID alone or on SignID2
                    // alone can seek; they are sent in the same unguarded batch as the CREATE.
                    strSql.Append("CREATE INDEX Belrator_EmBaiCusPlan_list_SignID ON Belrator_EmBaiCusPlan_list(SignID); ");
                    strSql.Append("CREATE INDEX Belrator_EmBaiCusPlan_list_SignID2 ON Belrator_EmBaiCusPlan_list(SignID2); ");

                    DbHelperSQL.ExecuteSql(strSql.ToString());



                    strSql = new StringBuilder();
                    // A bare CREATE TABLE whose clustered primary key has the fixed name
                    // PK_Belrator_BasicInfoType. Constraint names must be unique within a schema,
                    // which is why each table here names its own PK_ constraint, and a fixed name
                    // lets a later ALTER TABLE ... DROP CONSTRAINT refer to it.
                    strSql.Append(" CREATE TABLE [Belrator_BasicInfoType] (  ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL , ");
                    strSql.Append(" [Type] [varchar] (100)  default '' , ");
                    strSql.Append(" [BasicInfoType] [varchar] (100)  default '' , ");
                    strSql.Append(" [BasicInfoTable] [varchar] (100)  default '' , ");
                    strSql.Append(" [BasicInfoName] [varchar] (100)  default '' , ");
                    strSql.Append(" [EditionName] [nvarchar] (600)  default '' , ");
                    strSql.Append(" [Comment] nvarchar (150) DEFAULT '',");
                    strSql.Append(" [Feld1] [varchar] (300)  default '' , ");
                    strSql.Append(" [Feld2] [varchar] (300)  default '' , ");
                    strSql.Append(" [Feld3] [varchar] (300)  default '' , ");
                    strSql.Append(" [Feld4] [varchar] (300)  default '' , ");
                    strSql.Append(" [Feld5] [varchar] (300)  default '' , ");
                    strSql.Append(" CONSTRAINT [PK_Belrator_BasicInfoType] PRIMARY KEY");
                    strSql.Append(" CLUSTERED  ([Num] )  ON [PRIMARY]  ) ON [PRIMARY];");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    CreateKey = null;
                    // The same guard pattern as Belrator_SignType: CreateKey supplies the name to
                    // object_id, and the CREATE below repeats it as [dbo].[Belrator_ItemType].
                    // SysType and Deleted are int columns whose string defaults '0' become 0, and
                    // Num is a bigint identity serving as the clustered key.
                    CreateKey = "Belrator_ItemType";

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[" + CreateKey + "]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [dbo].[Belrator_ItemType] ( ");
                    strSql.Append(" [Num] [bigint] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [SysType] [int] DEFAULT ('0'),  ");
                    strSql.Append(" [Type] [nvarchar] (120)   DEFAULT (''),  ");
                    strSql.Append(" [TypeName] [nvarchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [ItemName] [nvarchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [Deleted] [int] DEFAULT ('0'),  ");
                    strSql.Append(" [Comment] nvarchar (150) DEFAULT (''), ");
                    strSql.Append(" [Feld1] [varchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [Feld2] [varchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [Feld3] [varchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [Feld4] [varchar] (120)   DEFAULT (''),  ");
                    strSql.Append(" [Feld5] [varchar] (120)   DEFAULT (''), ");
                    strSql.Append(" CONSTRAINT [PK_Belrator_ItemType] PRIMARY KEY  ");
                    strSql.Append(" CLUSTERED   ([Num] )  ON [PRIMARY]  ) ON [PRIMARY]  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());



                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_AutoSignSet]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE Belrator_AutoSignSet( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    // BillNumberID has no index or key here, so several rows may share one
                    // BillNumberID. Loginname and Loginid accept up to 1000 Unicode characters
                    // each, and all columns after Num default to empty text.
                    strSql.Append(" [BillNumberID] [nvarchar](100) DEFAULT (''),");
                    strSql.Append(" [SignBeginDate] [nvarchar](500) DEFAULT (''), ");
                    strSql.Append(" [SignEndDate] [nvarchar](500) DEFAULT (''),");
                    strSql.Append(" [SignWeeks] [nvarchar](500) DEFAULT (''),");
                    strSql.Append(" [Loginname] [nvarchar](1000) DEFAULT (''),");
                    strSql.Append(" [Loginid] [nvarchar](1000) DEFAULT (''),");
                    strSql.Append(" [xiwamaxtime] [nvarchar](1000) DEFAULT ('')");
                    strSql.Append(" );");
                    strSql.Append(" end");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    //分类管理
                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PtypeClass')) ");
                    strSql.Append("  CREATE TABLE [Belrator_PtypeClass]( ");
                    // Nub is NOT NULL with no default and no key, so every insert must supply it
                    // and duplicate values are accepted. Deleted and Isstop are plain nullable
                    // text, so a row that omits them holds NULL rather than '0'.
                    strSql.Append("  [Nub] [varchar](50) NOT NULL, ");
                    strSql.Append("  [Classname] [varchar](50)  NULL, ");
                    strSql.Append("  [Classtype] [varchar] (50) NULL, ");
                    strSql.Append("  [Comment] [varchar](500)  NULL,  ");
                    strSql.Append("  [Deleted] [varchar] (50) NULL, ");
                    strSql.Append("  [Isstop] [varchar](10)  NULL,  ");
                    strSql.Append("  [xiwamaxtime] [varchar] (1000) NULL ");
                    strSql.Append(" ) ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PtypeClass_Related')) ");
                    strSql.Append("  CREATE TABLE [Belrator_PtypeClass_Related]( ");
                    strSql.Append("  [Nub] [varchar](50) NOT NULL, ");
                    strSql.Append("  [Ptypeid_] [varchar](50)  NULL, ");
                    strSql.Append("  [PtypeclassId] [varchar] (50) NULL, ");
                    strSql.Append("  [Comment] [varchar](500)  NULL,  ");
                    // xiwamaxtime is declared without NULL or NOT NULL, so its nullability follows
                    // the session's ANSI null default, which is nullable under the usual SqlClient
                    // connection settings. The table has no key, and Nub must be supplied on every
                    // insert because it is NOT NULL without a default.
                    strSql.Append("  [xiwamaxtime] [varchar](500)  ,  ");
                    strSql.Append("  [Deleted] [varchar] (50) NULL ");
                    strSql.Append(" ) ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    //商品收藏
                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PtypeCollection')) ");
                    strSql.Append("  CREATE TABLE [Belrator_PtypeCollection]( ");
                    // Nub again is NOT NULL, has no default and carries no key, so the caller
                    // chooses its value, and nothing stops two rows from holding the same LoginId
                    // and Ptypeid_ pair. createdate is varchar(50) text.
                    strSql.Append("  [Nub] [varchar](50) NOT NULL, ");
                    strSql.Append("  [LoginId] [varchar](50)  NULL, ");
                    strSql.Append("  [Ptypeid_] [varchar] (50) NULL, ");
                    strSql.Append("  [createdate] [varchar](50)  NULL,");
                    strSql.Append("  [xiwamaxtime] [varchar](1000)   ");
                    strSql.Append(" ) ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Latitude')) ");
                    strSql.Append(" CREATE TABLE Belrator_Latitude( ");
                    // Btypeid is nullable and has no key or index, so the table can hold several
                    // coordinate rows for one Btypeid, and a lookup by it reads every row.
                    // Longitude has no default and holds NULL when omitted; Latitude defaults to
                    // empty text.
                    strSql.Append(" [Btypeid] [nvarchar](150),");
                    strSql.Append(" [Longitude] [varchar] (150),");
                    strSql.Append(" [Latitude] [varchar] (150) default '' , ");
                    strSql.Append("  [xiwamaxtime] [varchar](1000) )  ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    CreateKey = null;
                    CreateKey = "Belrator_Servers";

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    // ID is a bigint identity and the clustered primary key, named
                    // PK_Belrator_Servers. The connection columns are nvarchar(120) with empty
                    // defaults, and Deleted is an int whose default '0' becomes 0.
                    strSql.Append(" id = object_id(N'[dbo].[" + CreateKey + "]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [dbo].[Belrator_Servers] ( ");
                    strSql.Append(" [ID] [bigint] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [FullName] [nvarchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [SqlServer] [nvarchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [SqlUser] [nvarchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [SqlPwd] [nvarchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [SqlDbs] [nvarchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [Comment] [nvarchar] (200)   DEFAULT (''), ");
                    strSql.Append(" [Deleted] [int] DEFAULT ('0'), ");
                    strSql.Append(" [Feld1] [varchar] (120)   DEFAULT (''),  ");
                    strSql.Append(" [Feld2] [varchar] (120)   DEFAULT (''),  ");
                    strSql.Append(" [Feld3] [varchar] (120)   DEFAULT (''),  ");
                    strSql.Append(" [Feld4] [varchar] (120)   DEFAULT (''),  ");
                    strSql.Append(" [Feld5] [varchar] (120)   DEFAULT (''),  ");
                    strSql.Append("  CONSTRAINT [PK_Belrator_Servers] PRIMARY KEY ");
                    strSql.Append(" CLUSTERED   ([ID] )  ON [PRIMARY]  ) ON [PRIMARY] ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // A bare CREATE TABLE shaped like Belrator_Customer, with IsUsed and MoPhone
                    // added and without CustomerID, ETypeID_, AreaID_, BtypeLode, MonSignNum and
                    // RowIndex. It also carries a timestamp column that SQL Server maintains on
                    // every update, and a non-unique index on TypeID_ sent in the same batch.
                    strSql.Append(" CREATE TABLE [Belrator_Employee] (  ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL , ");
                    strSql.Append(" [TypeID_] [varchar] (100) NOT NULL , ");
                    strSql.Append("  [ParID] [varchar] (100) NOT NULL , ");
                    strSql.Append(" [Leveal] [numeric] (5,0)  default '0' , ");
                    strSql.Append(" [Sonnum] [numeric] (5,0)  default '0' , ");
                    strSql.Append("  [Soncount] [numeric] (5,0)  default '0' , ");
                    strSql.Append(" [UserCode] [varchar] (100)  default '' , ");
                    strSql.Append(" [FullName] [varchar] (160)  default '' , ");
                    strSql.Append(" [NamePy] [varchar] (100)  default '' , ");
                    strSql.Append(" [Rec] [varchar] (20)  default '0' , ");
                    strSql.Append(" [ParRec] [varchar] (20)  default '0', ");
                    // IsUsed is an Int whose string default '0' becomes 0; Leveal, Sonnum and
                    // Soncount above are numeric(5,0), holding whole numbers up to 99999.
                    strSql.Append(" [IsUsed] [Int]  default '0' , ");
                    strSql.Append("  [Address] [varchar] (200)  default '' , ");
                    strSql.Append("  [Tel] [varchar] (100)  default '' , ");
                    strSql.Append("  [MoPhone] [varchar] (100)  default '' , ");
                    strSql.Append("  [Explain] [varchar] (200)  default '' , ");
                    strSql.Append("  [DBTimesTamp] [TimesTamp], ");
                    strSql.Append("  [Comment] [varchar] (200)  default '' , ");
                    strSql.Append("  [obligate] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate1] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate2] [varchar] (200)  default '' ,");
                    strSql.Append(" [obligate3] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate4] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate5] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate6] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate7] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate8] [varchar] (200)  default '' , ");
                    strSql.Append(" [obligate9] [varchar] (200)  default ''  ");
                    strSql.Append("  CONSTRAINT [PK_Belrator_Employee] PRIMARY KEY ");
                    strSql.Append("  CLUSTERED  ([Num] )  ON [PRIMARY]  ) ON [PRIMARY]; ");
                    strSql.Append("  Create index Belrator_EmployeeIndex on Belrator_Employee(TypeID_); ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Atype')) ");
                    // The lowercase begin and end wrap the CREATE. Every column except Num is
                    // varchar without a default, so omitted values are NULL; total and total00 are
                    // text too, so sums over them need a cast to a numeric type first.
                    strSql.Append(" begin CREATE TABLE [Belrator_Atype]( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL, ");
                    strSql.Append(" [STypeID_] [varchar](50)  NULL, ");
                    strSql.Append(" [TypeID_] [varchar] (50) , ");
                    strSql.Append("  [ParID] [varchar](50)  ,  ");
                    strSql.Append("  [leveal] [varchar] (50) , ");
                    strSql.Append("  [Sonnum] [varchar] (50) , ");
                    strSql.Append(" [Soncount] [varchar](50) , ");
                    strSql.Append(" [UserCode] [varchar](50) , ");
                    strSql.Append(" [FullName] [varchar](500) , ");
                    strSql.Append(" [NamePy] [varchar](500) , ");
                    strSql.Append(" [Comment] [varchar](500) , ");
                    strSql.Append(" [total] [varchar](500) , ");
                    strSql.Append(" [total00] [varchar](500) , ");
                    strSql.Append(" [deleted] [varchar](100) ,  ");
                    strSql.Append("  [rowindex] [varchar](100)  ");
                    strSql.Append("  ) end ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Stock')) ");
                    strSql.Append(" begin  CREATE TABLE [Belrator_Stock]( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL, ");
                    strSql.Append(" [STypeID_] [varchar](50)  , ");
                    strSql.Append(" [TypeID_] [varchar] (50) , ");
                    strSql.Append("  [ParID] [varchar](50)  ,  ");
                    strSql.Append("  [leveal] [varchar] (50) , ");
                    strSql.Append("  [Sonnum] [varchar] (50) , ");
                    strSql.Append(" [Soncount] [varchar](50) , ");
                    strSql.Append(" [UserCode] [varchar](50) , ");
                    strSql.Append(" [FullName] [varchar](500) , ");
                    strSql.Append(" [NamePy] [varchar](500) , ");
                    strSql.Append(" [Comment] [varchar](500) , ");
                    strSql.Append(" [deleted] [varchar](100) ,  ");
                    strSql.Append("  [rowindex] [varchar](100) ,  ");
                    strSql.Append(" )  end");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // A bare CREATE TABLE. Price is numeric(18,4): up to 14 digits before the
                    // point and 4 after, so 99999999999999.9999 is the largest storable value, and
                    // a price with five decimals such as 1.23456 is rounded to 1.2346 when stored.
                    // The default '0' is converted to 0.
                    strSql.Append(" CREATE TABLE Belrator_StypePTypePrice( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [PTypeID_] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [UnitID_] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [STypeID] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [PriceType] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [Price] [Numeric](18,4) DEFAULT '0', ");
                    strSql.Append(" [Comment] [nvarchar](150) DEFAULT ''");
                    strSql.Append(" );");
                    // Three separate non-unique indexes, one per column, so a query filtering on
                    // STypeID, PTypeID_ or UnitID_ alone can seek on that column's index.
                    strSql.Append(" Create index Belrator_StypePTypePrice_STypeID on Belrator_StypePTypePrice(STypeID);");
                    strSql.Append(" Create index Belrator_StypePTypePrice_PTypeID_ on Belrator_StypePTypePrice(PTypeID_);");
                    strSql.Append(" Create index Belrator_StypePTypePrice_UnitID_ on Belrator_StypePTypePrice(UnitID_);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());



                    strSql = new StringBuilder();
                    strSql.Append(" CREATE TABLE Belrator_PRight( ");
                    strSql.Append(" [Etypeid] [nvarchar](150),");
                    strSql.Append(" [RightID] [nvarchar](150),");
                    strSql.Append(" xiwamaxtime varchar(100)    ,");
                    strSql.Append(" [RState] [varchar] (100) default '' );  ");
                    // The composite index is ordered by Etypeid first, then RightID, so it serves
                    // lookups on Etypeid alone or on both columns together, but a filter on
                    // RightID alone cannot seek on it. RState defaults to empty text; xiwamaxtime
                    // has no default.
                    strSql.Append(" Create index Belrator_PRightTrack1 on Belrator_PRight(Etypeid,RightID);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_Seal]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_Seal] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    // One identity column and one nullable image column; no other column describes
                    // the stored data.
                    strSql.Append(" [ImagesAddress]  image );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_DevicePigeon]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_DevicePigeon] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [IMIE]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [accessId]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [secretKey] [varchar] (1000) default '' ,  ");
                    strSql.Append(" [deviceToken]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [LoginId] [varchar] (1000) default '' ,  ");
                    strSql.Append(" [LoginName]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [TAG]  [varchar] (1000) default '',  ");
                    strSql.Append(" [deleted]  [varchar] (4000) default '0' ,  ");
                    // All text columns default to empty text except deleted, which defaults to
                    // '0'. LOGINDATE is kept as varchar(150) text, so ordering by it is
                    // chronological only if every writer uses one fixed-width format.
                    strSql.Append(" [LOGINDATE]  [varchar] (150) default '' );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_PigeonConfig]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_PigeonConfig] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [BillType]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [BillName]  [varchar] (1000) default '' ,  ");
                    strSql.Append(" [zt] [varchar] (1000) default '' ,  ");
                    // loginname and loginid have no default, so they hold NULL when omitted, while
                    // BillType, BillName and zt default to empty text.
                    strSql.Append(" [loginname] [varchar] (1000) ,  ");
                    strSql.Append(" [loginid]  [varchar] (1000) );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_UpdateCustomer]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_UpdateCustomer] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append(" [Btypeid] [nvarchar] (500) default '' ,  ");
                    strSql.Append(" [loginid]  [nvarchar] (500) default '' ,  ");
                    strSql.Append(" [date]  [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [OldAddress]  [nvarchar] (3000) default '' ,  ");
                    strSql.Append(" [NewAddress] [nvarchar] (3000) default '' ,  ");
                    strSql.Append(" [UpdateReason]  [nvarchar] (3000) default '' ,  ");
                    strSql.Append(" [Checkid]  [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [CheckDate]  [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [Checkzt]  [nvarchar] (100) default '0' ,  ");
                    strSql.Append(" [Uploadzt]  [nvarchar] (100) default '0',  ");
                    strSql.Append(" [Person]  [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [Mobile] [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [Image1]  [nvarchar] (1000) default '' ,  ");
                    strSql.Append(" [Image2]  [nvarchar] (1000) default '' ,  ");
                    strSql.Append(" [Image3]  [nvarchar] (1000) default '' ,  ");
                    strSql.Append(" [Longitude]  [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [Latitude] [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [Distance]  [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [LineID]  [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [BtypeName]  [nvarchar] (1500) default '' ,  ");
                    strSql.Append(" [phone]  [nvarchar] (500) default '' ,  ");
                    strSql.Append(" [OldPriceType] [nvarchar] (500) default '' ,  ");
                    strSql.Append(" [PriceType]  [nvarchar] (500) default '' ,  ");
                    strSql.Append(" [ETypeID]  [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [ClassID]  [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [AreaID] [nvarchar] (100) default '' ,  ");
                    // VisitDay is an int whose string default '0' becomes 0. ARCredit is
                    // numeric(20,0), whole numbers up to 20 digits, so a fractional credit such as
                    // 150.75 is rounded to 151 when stored. Checkzt and Uploadzt above default to
                    // the text '0'.
                    strSql.Append(" [VisitDay]  int  default '0',  ");
                    strSql.Append(" [ARCredit]  [numeric](20, 0) NULL default 0,  ");
                    strSql.Append(" [LineName]  [nvarchar] (1000) default '' ,  ");
                    strSql.Append(" [LevelID]  [nvarchar] (100) default ''  ");
                    strSql.Append(" );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    //租户权限
                    strSql = new StringBuilder();
                    // The IF governs only the CREATE. Id is nullable varchar, Deleted an int
                    // defaulting to 0, and xiwamaxtime a nullable varchar(1000); Num, the
                    // identity, carries no key constraint.
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_LimitGroup')) ");
                    strSql.Append(" CREATE TABLE Belrator_LimitGroup( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL, ");
                    strSql.Append(" [Id] [varchar](100) NULL, ");
                    strSql.Append(" [LimitCode] [varchar] (100),");
                    strSql.Append(" [LimitName] [varchar] (120),");
                    strSql.Append(" [Deleted] [int] DEFAULT '0',");
                    strSql.Append(" [Comment] [varchar] (150) default '' , ");
                    strSql.Append(" [xiwamaxtime] [varchar](1000) NULL )");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_LimitGroupSet')) ");
                    strSql.Append(" CREATE TABLE Belrator_LimitGroupSet( ");
                    // No column here has a default, so any value an insert leaves out is NULL,
                    // LimitValue and Deleted included. Code reading them must treat NULL apart
                    // from 0, because in SQL a test such as Deleted = 0 is not true for NULL.
                    strSql.Append("[Num] [bigint] IDENTITY(1,1) NOT NULL,");
                    strSql.Append("[LimitId] [varchar](120) NULL,");
                    strSql.Append("[Sort] [varchar](120) NULL,");
                    strSql.Append("[SortName] [varchar](120) NULL,");
                    strSql.Append("[LimitType] [nvarchar](120) NULL,");
                    strSql.Append("[LimitName] [nvarchar](120) NULL,");
                    strSql.Append("[LimitValue] [int] NULL,");
                    strSql.Append("[Deleted] [int] NULL,");
                    strSql.Append("[Comment] [nvarchar](150) NULL,");
                    strSql.Append("[xiwamaxtime] [varchar](1000) NULL )");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    //商品组
                    strSql = new StringBuilder();
                    // The same shape as Belrator_LimitGroup, with PtypeCode and PtypeName in place
                    // of LimitCode and LimitName, created only when no object of that name exists.
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PtypeGroup')) ");
                    strSql.Append(" CREATE TABLE Belrator_PtypeGroup( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL, ");
                    strSql.Append(" [Id] [varchar](100) NULL, ");
                    strSql.Append(" [PtypeCode] [varchar] (100),");
                    strSql.Append(" [PtypeName] [varchar] (120),");
                    strSql.Append(" [Deleted] [int] DEFAULT '0',");
                    strSql.Append(" [Comment] [varchar] (150) default '' , ");
                    strSql.Append(" [xiwamaxtime] [varchar](1000) NULL )");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PtypeGroupSet')) ");
                    strSql.Append(" CREATE TABLE Belrator_PtypeGroupSet( ");
                    // Num is a bigint identity without a key. PtypeId, typeId, parid and fullname
                    // are nullable, with no defaults or indexes, so lookups by any of them read
                    // the whole table.
                    strSql.Append("[Num] [bigint] IDENTITY(1,1) NOT NULL,");
                    strSql.Append(" [PtypeId] [varchar] (100),");
                    strSql.Append("[typeId] [varchar](120) NULL,");
                    strSql.Append("[parid] [nvarchar](120) NULL,");
                    strSql.Append("[fullname] [nvarchar](120) NULL,");
                    strSql.Append("[Deleted] [int] NULL,");
                    strSql.Append("[Comment] [nvarchar](150) NULL,");
                    strSql.Append("[xiwamaxtime] [varchar](1000) NULL )");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PricePriority')) ");
                    strSql.Append(" CREATE TABLE Belrator_PricePriority( ");
                    strSql.Append("[Num] [bigint] IDENTITY(1,1) NOT NULL,");
                    strSql.Append(" [PriceKey] [varchar] (100),");
                    strSql.Append("[PriceName] [varchar](120) NULL,");
                    // Sort is nvarchar, so ordering by it is textual: '10' comes before '2'.
                    // Numeric ordering needs a cast, and a value that is not numeric text then
                    // stops the query with a conversion error.
                    strSql.Append("[Sort] [nvarchar](120) NULL,");
                    strSql.Append("[Comment] [nvarchar](200) NULL)");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_RegisterUser]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE Belrator_RegisterUser( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    // Every column after Num defaults to text, Deleted to '0' and the rest to
                    // empty text. No index or key exists on Guid or Loginid, so finding a row by
                    // either reads the whole table.
                    strSql.Append(" [Guid] [nvarchar](100) DEFAULT (''),");
                    strSql.Append(" [Loginid] [nvarchar](500) DEFAULT (''), ");
                    strSql.Append(" [UserName] [nvarchar](500) DEFAULT (''),");
                    strSql.Append(" [UsePeople] [nvarchar](500) DEFAULT (''),");
                    strSql.Append(" [Imie] [nvarchar](1000) DEFAULT (''),");
                    strSql.Append(" [PhoneType] [nvarchar](1000) DEFAULT (''),");
                    strSql.Append(" [UniqueNum] [nvarchar](1000) DEFAULT (''),");
                    strSql.Append(" [PhoneTel] [nvarchar](1000) DEFAULT (''),");
                    strSql.Append(" [IsStop] [nvarchar](3000) DEFAULT (''),");
                    strSql.Append(" [UpID] [nvarchar](100) DEFAULT (''),");
                    strSql.Append(" [Deleted] [nvarchar](100) DEFAULT ('0'),");
                    strSql.Append(" [logindate] [nvarchar](400) DEFAULT (''),");
                    strSql.Append(" [Virtual] [nvarchar](1000) DEFAULT ('')");
                    strSql.Append(" );");
                    strSql.Append(" end");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    #endregion



                    #region 盘点库存，产生出入口

                    strSql = new StringBuilder();
                    // A bare CREATE TABLE whose clustered primary key is BillNumberID, not Num: a
                    // second row with an existing BillNumberID is rejected, and rows are stored in
                    // BillNumberID text order. Num is an identity with no constraint of its own.
                    strSql.Append(" CREATE TABLE [Belrator_CusStock] (  ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillNumberID] [varchar] (100) NOT NULL , ");
                    strSql.Append(" [STypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [STypeID2_] [varchar] (100)  default '' , ");
                    strSql.Append(" [LoginID] [varchar] (100)  default '' , ");
                    strSql.Append(" [LoginName] [varchar] (100)  default '' , ");
                    strSql.Append(" [UserTypeID] [varchar] (100)  default '' , ");
                    strSql.Append(" [UserFullName] [varchar] (100)  default '' , ");
                    // A datetime column with default '' receives SQL Server's base date at
                    // midnight, the value that day number 0 stands for, because an empty string
                    // converts to it. ArriveDate below behaves the same, so a row that omits these
                    // columns holds that date, not NULL, and IS NULL tests will not find it.
                    strSql.Append(" [LoginDate] [datetime] NULL  DEFAULT (''), ");


                    strSql.Append(" [BillDate]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [DeviceName] [varchar] (100)  default '' , ");
                    strSql.Append(" [BillType] [varchar] (100)  default '' , ");
                    strSql.Append(" [BillTypeID] [varchar] (100)  default '' ,");
                    strSql.Append(" [BillName] [varchar] (100)  default '' , ");
                    strSql.Append(" [VchCode] [VARCHAR] (50) DEFAULT '' ,");

                    strSql.Append(" [BillCode] [varchar] (100) default '' , ");
                    strSql.Append(" [BillCheckID] [varchar] (100) default '' , ");
                    strSql.Append(" [BillCheckCode] [varchar] (100) default '' , ");
                    strSql.Append(" [BTypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [BTypeName] [varchar] (200)  default '' , ");
                    strSql.Append(" [KTypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [KTypeName] [varchar] (100)  default '' , ");
                    strSql.Append(" [KTypeID2_] [varchar] (100)  default '' , ");
                    strSql.Append(" [KTypeName2] [varchar] (100)  default '' , ");
                    strSql.Append(" [ETypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [ETypeName] [varchar] (100)  default '' , ");
                    strSql.Append(" [DTypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [DTypeName] [varchar] (100)  default '' , ");
                    strSql.Append(" [ArriveDate] [datetime] NULL  DEFAULT (''),   ");
                    strSql.Append(" [BarterType]  [varchar] (300)  default '0' ,  ");
                    // numeric(20,8) keeps 8 decimals and 12 integer digits, so the largest
                    // storable value is 999999999999.99999999; DlySumTotal, PreferenceMoney and
                    // PayMoney share the type, and their string defaults '0' become 0.
                    strSql.Append(" [DlySumQty] [numeric] (20,8)  default '0' ,  ");
                    strSql.Append(" [DlySumTotal] [numeric] (20,8)  default '0' ,");
                    strSql.Append(" [PreferenceMoney] [numeric] (20,8)  default '0' ,");
                    strSql.Append(" [PayATypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [PayATypeName] [varchar] (100)  default '' , ");
                    strSql.Append(" [PayMoney] [numeric] (20,8)  default '0' ,");
                    strSql.Append(" [PriceTrack][varchar] (2) default '0',");


                    strSql.Append(" [Comment] [varchar] (300)  default '' , ");
                    strSql.Append(" [Deleted] [Int] default '0' ,  ");
                    strSql.Append(" [State] [numeric] (5,0)  default '0' ,  ");
                    strSql.Append(" [Feld2] [varchar] (200)  default '' , ");
                    strSql.Append(" [VipCardID] [varchar] (200)  default '' , ");
                    strSql.Append(" [OrderCode] [nvarchar] (100) default '' ,");


                    strSql.Append(" [Pictuers] [image] NULL, ");
                    // COLLATE fixes these two columns to Chinese_PRC_CI_AS whatever the database
                    // default is: comparisons ignore case but not accents. Comparing or joining
                    // them with a column of another collation raises a collation conflict unless
                    // the query adds its own COLLATE clause.
                    strSql.Append(" [BillGuid] [varchar] (100) COLLATE Chinese_PRC_CI_AS NULL  DEFAULT (''), ");
                    strSql.Append(" [Size] [varchar] (100) COLLATE Chinese_PRC_CI_AS NULL  DEFAULT (''), ");
                    //----------------------20160912 新增-----------------------
                    strSql.Append(" [DetailCounts] [numeric] (20,0)   default '0' , ");

                    strSql.Append(" CONSTRAINT [PK_Belrator_CusStock] PRIMARY KEY ");
                    strSql.Append(" CLUSTERED  ([BillNumberID] )  ON [PRIMARY]  ) ON [PRIMARY] ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // BillNumberID is NOT NULL but is only a plain column here: no foreign key to
                    // Belrator_CusStock is declared, so the schema does not stop detail rows whose
                    // BillNumberID has no header, and because the primary key is Num, one
                    // BillNumberID can have many rows.
                    strSql.Append(" CREATE TABLE [Belrator_CusStock_List] (  ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillNumberID] [varchar] (100) NOT NULL ,");
                    strSql.Append(" [DetailRowID] [Int]  default '0' , ");
                    strSql.Append(" [STypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [IsPayAType] [numeric] (12,0)  default '0' ,  ");
                    strSql.Append(" [PTypeID_] [varchar] (100) default '' ,  ");
                    strSql.Append(" [PTypeUserCode] [varchar] (100) default '' ,  ");
                    strSql.Append(" [PTypeName] [varchar] (100) default '' ,  ");
                    strSql.Append(" [KTypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [KTypeID2_] [varchar] (100)  default '' , ");
                    strSql.Append(" [UnitID_] [varchar] (100)  default '' , ");

                    strSql.Append(" [UintNum] [varchar] (100)  default '' , ");
                    strSql.Append(" [UintName] [varchar] (100)  default '' , ");
                    // UintRate is numeric(28,8), 20 integer digits and 8 decimals, with default 1,
                    // so a row that omits it carries a rate of one. PDADiscount and Discount also
                    // default to 1.
                    strSql.Append(" [UintRate] [numeric] (28,8)  default '1' ,  ");
                    strSql.Append(" [PDAQty] [numeric] (28,8)  default '0' ,  ");
                    strSql.Append(" [PDAPrice] [numeric] (28,8) default '0' , ");
                    strSql.Append(" [PDADiscount] [numeric] (28,8) default '1' , ");
                    strSql.Append(" [PDADistPrice] [numeric] (28,8) default '0' , ");
                    strSql.Append(" [UnitPrice] [numeric] (28,8) default '0' , ");



                    strSql.Append(" [GoodsNumber] [nvarchar] (120) default '' ,  ");
                    strSql.Append(" [ProduceDate] [nvarchar] (120) default '' ,  ");
                    strSql.Append(" [ValidDate] [nvarchar] (120) default '' ,  ");
                    // varchar(8000) is the longest fixed varchar SQL Server allows, so Serial
                    // holds up to 8000 single-byte characters.
                    strSql.Append(" [Serial] [varchar] (8000) default '' ,  ");
                    strSql.Append(" [ColorID] [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [ColorName] [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [SizeID] [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [SizeName] [nvarchar] (100) default '' ,  ");

                    strSql.Append(" [OrderCode] [varchar] (100)  default '' , ");
                    strSql.Append(" [OrderDlyID] [varchar] (100)  default '' , ");
                    strSql.Append(" [OrderBakID] [varchar] (100)  default '' , ");
                    strSql.Append(" [CostPrice] [numeric] (20,8) default '0' , ");
                    strSql.Append(" [StockQty] [numeric] (20,8)  default '0' ,  ");
                    strSql.Append(" [RetailPrice] [numeric] (20,8)  default '0' ,  ");

                    strSql.Append(" [Discount] [numeric] (20,8) default '1' , ");
                    strSql.Append(" [BillQTY] [numeric] (20,8) default '0' ,  ");
                    strSql.Append(" [BillPrice] [numeric] (20,8)  default '0' ,  ");
                    strSql.Append(" [BillDistPrice] [numeric] (20,8)  default '0' ,  ");
                    strSql.Append(" [BillTotal] [Numeric] (20,8)  default '0' , ");
                    strSql.Append(" [BillDistTotal] [Numeric] (20,8)  default '0' , ");

                    strSql.Append(" [TaxRate] [Numeric] (20,8)  default '0' , ");
                    // Tax is numeric(20,4) while TaxRate and TaxTotal keep 8 decimals, so a tax
                    // amount written here is rounded to four places: 3.141592 becomes 3.1416.
                    strSql.Append(" [Tax] [Numeric] (20,4)  default '0' , ");
                    strSql.Append(" [TaxTotal] [Numeric] (20,8)  default '0' , ");
                    strSql.Append(" [PriceTrack][nvarchar](2) default '0', ");
                    strSql.Append(" [DlyOrder] [nvarchar] (100) default '' ,");
                    strSql.Append(" [OrderID] [nvarchar] (100) default '' ,");
                    strSql.Append(" [DetailType] [nvarchar] (100) default '' ,");
                    strSql.Append(" [UsedType] [nvarchar] (100) default '' ,");
                    strSql.Append(" [Comment] [varchar] (300)  default '' ,      ");
                    strSql.Append(" [Uint2Rate] [Numeric] (20,8)  default '0' , ");
                    strSql.Append(" CONSTRAINT [PK_Belrator_CusStock_List] PRIMARY KEY ");
                    strSql.Append("  CLUSTERED   ([Num] )  ON [PRIMARY]  ) ON [PRIMARY] ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());



                    // Setting Length to 0 empties the existing builder instead of allocating a new
                    // one; for the next batch the effect is the same, since all earlier text is
                    // gone before the guard is appended.
                    strSql.Length = 0;
                    CreateKey = null;
                    CreateKey = "Belrator_User";

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[" + CreateKey + "]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append("CREATE TABLE [dbo].[Belrator_User] (");
                    strSql.Append("[Num] [bigint] IDENTITY (1, 1) NOT NULL , ");
                    strSql.Append("[SysType] [int] DEFAULT ('0'), ");
                    strSql.Append("[STypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [LoginID] [varchar](100) DEFAULT (''),");
                    strSql.Append(" [LoginName] [nvarchar](60) DEFAULT (''),  ");
                    strSql.Append("[TypeID_] [varchar] (120)   DEFAULT (''), ");
                    strSql.Append("[PassWord] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append("[FullName] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append("[ETypeID_] [varchar] (120)   DEFAULT (''), ");
                    strSql.Append("[EFullName] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append("[IsStop] [int] DEFAULT (0), ");
                    strSql.Append("[Deleted] [int] DEFAULT (0),");
                    strSql.Append("[Say] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" WeiXinIsStop varchar(100)   DEFAULT ('0'),");
                    strSql.Append(" loginset varchar(100)   DEFAULT ('0'),");
                    strSql.Append(" xiwamaxtime varchar(100)   DEFAULT (''),");
                    strSql.Append(" LoginTimeControl varchar(100)   DEFAULT (''),");
                    strSql.Append("[Comment] nvarchar (150) DEFAULT (''),");
                    strSql.Append("[BindingPnoneMode] nvarchar (1500) DEFAULT (''),");
                    strSql.Append("CONSTRAINT [PK_Belrator_User] PRIMARY KEY ");
                    strSql.Append("CLUSTERED   ([Num] )  ON [PRIMARY]  ) ON [PRIMARY];");

                    // Only SysType, TypeID_, FullName and PassWord are listed, so every other
                    // column takes its default: IsStop and Deleted become 0, WeiXinIsStop and
                    // loginset '0', and Num the first identity value. The string '8' is converted
                    // to the int 8. This row is inserted only on the run that creates the table.
                    strSql.Append(" Insert Into Belrator_User(SysType,TypeID_,FullName,PassWord) ");
                    strSql.Append(" Values('8','Admin','SuperUser','');");

                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // A bare CREATE TABLE. The index name Units1 carries no table prefix, which is
                    // allowed because SQL Server index names need be unique only within their own
                    // table; the index is non-unique.
                    strSql.Append(" CREATE TABLE Belrator_Units( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [UnitID_] [nvarchar](150),");
                    strSql.Append(" [UserCode] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [FullName] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [xiwamaxtime] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [Comment] [nvarchar](150) DEFAULT ('')");
                    strSql.Append(" );");
                    strSql.Append(" Create index Units1 on Belrator_Units(UnitID_);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_PtypeImage]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_PtypeImage] (  ");
                    strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
                    // PtypeID_ is varchar(3000) and NubCount is text; Image is a nullable image
                    // column. No index exists, so finding the rows for one PtypeID_ reads the
                    // whole table.
                    strSql.Append(" [PtypeID_]  [varchar] (3000) default '' ,  ");
                    strSql.Append(" [NubCount]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [Image] [image], ");
                    strSql.Append(" [xiwamaxtime] [nvarchar](1000) DEFAULT ('')");
                    strSql.Append("  );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    strSql = new StringBuilder();

                    strSql.Append(" CREATE TABLE Belrator_PTypeUnits( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [PTypeID_] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [UnitID_] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [UnitNum] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [UnitName] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [UnitRate] [nvarchar](150) DEFAULT '1',");
                    strSql.Append(" [RateType] [nvarchar](150) DEFAULT '',");
                    // UnitPrice is nvarchar(4000), the largest fixed nvarchar length. UnitRate
                    // defaults to the text '1' and IsDefault to '0', so both need converting
                    // before arithmetic or numeric comparison.
                    strSql.Append(" [UnitPrice] [nvarchar](4000) DEFAULT '',");
                    strSql.Append(" [IsDefault] [nvarchar](150) DEFAULT '0',");
                    strSql.Append(" [Comment] [nvarchar](150) DEFAULT ''");
                    strSql.Append(" );");
                    strSql.Append(" Create index Belrator_PTypeUnits_PTypeID_ on Belrator_PTypeUnits(PTypeID_);");
                    strSql.Append(" Create index Belrator_PTypeUnits_UnitID_ on Belrator_PTypeUnits(UnitID_);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    strSql = new StringBuilder();

                    strSql.Append(" CREATE TABLE Belrator_PriceType( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [PriceTypeID] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [PriceType] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [PriceName] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [Type] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [SaleOrBuy] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [FullName] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [IsUsed] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [isDiscount] [nvarchar](100) DEFAULT (''),");
                    strSql.Append(" [Comment] [nvarchar](150) DEFAULT ('')");
                    strSql.Append(" );");
                    // Two non-unique indexes, on PriceTypeID and on PriceType; every column is
                    // nvarchar with a text default, IsUsed and isDiscount included.
                    strSql.Append(" Create index Belrator_PriceType_PriceTypeID on Belrator_PriceType(PriceTypeID);");
                    strSql.Append(" Create index Belrator_PriceType_PriceType on Belrator_PriceType(PriceType);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    strSql = new StringBuilder();

                    // The same layout as Belrator_StypePTypePrice without its STypeID column:
                    // Price is numeric(18,4), and lookups by PTypeID_ or UnitID_ each use their
                    // own index.
                    strSql.Append(" CREATE TABLE Belrator_PTypePrice( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [PTypeID_] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [UnitID_] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [PriceType] [nvarchar](150) DEFAULT '',");
                    strSql.Append(" [Price] [Numeric](18,4) DEFAULT '0', ");
                    strSql.Append(" [Comment] [nvarchar](150) DEFAULT ''");
                    strSql.Append(" );");
                    strSql.Append(" Create index Belrator_PTypePrice_PTypeID_ on Belrator_PTypePrice(PTypeID_);");
                    strSql.Append(" Create index Belrator_PTypePrice_UnitID_ on Belrator_PTypePrice(UnitID_);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    strSql.Append(" CREATE TABLE [Belrator_Billindex] (  ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    // As in Belrator_CusStock, the clustered primary key at the end of this list
                    // is BillNumberID, so each BillNumberID can appear only once, and inserts must
                    // supply it because it is NOT NULL with no default.
                    strSql.Append(" [BillNumberID] [varchar] (100) NOT NULL , ");
                    strSql.Append(" [STypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [STypeID2_] [varchar] (100)  default '' , ");
                    strSql.Append(" [LoginID] [varchar] (100)  default '' , ");
                    strSql.Append(" [LoginName] [varchar] (100)  default '' , ");
                    strSql.Append(" [UserTypeID] [varchar] (100)  default '' , ");
                    strSql.Append(" [UserFullName] [varchar] (100)  default '' , ");
                    strSql.Append(" [LoginDate] [datetime] NULL  DEFAULT (''), ");
                    strSql.Append(" [BillDate]  [varchar] (100) default '' ,  ");
                    strSql.Append(" [DeviceName] [varchar] (100)  default '' , ");
                    strSql.Append(" [BillType] [varchar] (100)  default '' , ");
                    strSql.Append(" [BillTypeID] [varchar] (100)  default '' ,");
                    strSql.Append(" [BillName] [varchar] (100)  default '' , ");
                    strSql.Append(" [VchCode] [VARCHAR] (50) DEFAULT '' ,");
                    strSql.Append(" [BillCode] [varchar] (100) default '' , ");
                    strSql.Append(" [BillCheckID] [varchar] (100) default '' , ");
                    strSql.Append(" [BillCheckCode] [varchar] (100) default '' , ");
                    strSql.Append(" [BTypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [BTypeName] [varchar] (200)  default '' , ");
                    strSql.Append(" [KTypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [KTypeName] [varchar] (100)  default '' , ");
                    strSql.Append(" [KTypeID2_] [varchar] (100)  default '' , ");
                    strSql.Append(" [KTypeName2] [varchar] (100)  default '' , ");
                    strSql.Append(" [ETypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [ETypeName] [varchar] (100)  default '' , ");
                    strSql.Append(" [DTypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [DTypeName] [varchar] (100)  default '' , ");
                    strSql.Append(" [ArriveDate] [datetime] NULL  DEFAULT (''),   ");
                    strSql.Append(" [BarterType]  [varchar] (300)  default '0' ,  ");
                    strSql.Append(" [DlySumQty] [numeric] (20,8)  default '0' ,  ");
                    strSql.Append(" [DlySumTotal] [numeric] (20,8)  default '0' ,");
                    // PreferenceMoney is numeric(12,8): 8 decimals leave 4 integer digits, so the
                    // largest storable value is 9999.99999999, and writing 10000 or more fails
                    // with an arithmetic overflow error.
                    strSql.Append(" [PreferenceMoney] [numeric] (12,8)  default '0' ,");
                    strSql.Append(" [PayATypeID_] [varchar] (2000)  default '' , ");
                    strSql.Append(" [PayATypeName] [varchar] (2000)  default '' , ");
                    // PayATypeID_, PayATypeName and PayMoney are text here, PayMoney being
                    // varchar(1000) with an empty default, whereas Belrator_CusStock holds
                    // PayMoney as numeric(20,8), so moving values between the two tables needs a
                    // conversion in one direction or the other.
                    strSql.Append(" [PayMoney] [varchar] (1000)  default '' ,");
                    strSql.Append(" [PriceTrack][varchar] (2) default '0',");
                    strSql.Append(" [Comment] [varchar] (300)  default '' , ");
                    strSql.Append(" [Deleted] [Int] default '0' ,  ");
                    strSql.Append(" [State] [numeric] (5,0)  default '0' ,  ");
                    strSql.Append(" [Feld2] [varchar] (200)  default '' , ");
                    strSql.Append(" [VipCardID] [varchar] (200)  default '' , ");
                    strSql.Append(" [IfEditBill] [nvarchar] (100) default '' ,");
                    strSql.Append(" [OrderCode] [nvarchar] (100) default '' ,");
                    strSql.Append(" [Pictuers] [image] NULL, ");
                    strSql.Append(" [BillGuid] [varchar] (100) COLLATE Chinese_PRC_CI_AS NULL  DEFAULT (''), ");
                    strSql.Append(" [Size] [varchar] (100) COLLATE Chinese_PRC_CI_AS NULL  DEFAULT (''), ");
                    //20160912 新增
                    strSql.Append(" [DetailCounts] [numeric] (12,0)   default '0' , ");
                    strSql.Append(" [SaveTime] [varchar] (200) default '', ");
                    strSql.Append(" [BillTypeCheck] [varchar] (200) default '', ");
                    //----------20160922 --POS下单生单所用字段
                    strSql.Append(" [PosID] [varchar] (100)   default '' , ");
                    // OrderLink is text defaulting to '0', while PosID above defaults to empty
                    // text.
                    strSql.Append(" [OrderLink] [varchar] (50)   default '0' , ");
                    strSql.Append(" [Explain]  varchar(300) default ('') , ");
                    //20160923 单点订单、微码单据类型新增字段
                    strSql.Append(" [PHID] varchar(50) default ('') , ");
                    strSql.Append(" [EditBillID] varchar(100) default ('') , ");
                    strSql.Append(" [SourceBillCheckType] varchar(100) default (''),");
                    strSql.Append(" [SourceBillType] varchar(100) default ('') , ");
                    //20160927 年付年同比趋势用新增字段
                    strSql.Append(" [BillImage] [image] , ");
                    //20161017 核销字段
                    strSql.Append(" [YRYPTotal] NUMERIC(28,8) DEFAULT 0,");
                    // BeforeARAPTotal, ARAPTotal and BillArrears share YRYPTotal's type,
                    // numeric(28,8): up to 20 integer digits and 8 decimals, with a numeric
                    // default 0 instead of the string '0' used by other columns in this table.
                    strSql.Append(" [BeforeARAPTotal] NUMERIC(28,8) DEFAULT 0,");
                    strSql.Append(" [ARAPTotal] NUMERIC(28,8) DEFAULT 0,");
                    strSql.Append(" [BillArrears] NUMERIC(28,8) DEFAULT 0,");
                    strSql.Append(" CONSTRAINT [PK_Belrator_Billindex] PRIMARY KEY ");
                    strSql.Append(" CLUSTERED  ([BillNumberID] )  ON [PRIMARY]  ) ON [PRIMARY] ");

                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // VipDiscount and VipPreferenTotal come before Num in the column list, so they
                    // are the first two columns returned by SELECT * and the first two values an
                    // INSERT without a column list must supply. VipDiscount is numeric(20,4) with
                    // default 100, whereas Discount below defaults to 1.
                    strSql.Append(" CREATE TABLE [Belrator_Billindex_List] (  ");
                    //20160912 新增
                    strSql.Append(" [VipDiscount] NUMERIC(20,4) DEFAULT 100, ");
                    strSql.Append(" [VipPreferenTotal] NUMERIC(20,8) DEFAULT 0,  ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillNumberID] [varchar] (100) NOT NULL ,");
                    strSql.Append(" [DetailRowID] [Int]  default '0' , ");
                    strSql.Append(" [STypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [IsPayAType] [numeric] (12,0)  default '0' ,  ");
                    strSql.Append(" [PTypeID_] [varchar] (100) default '' ,  ");
                    strSql.Append(" [PTypeUserCode] [varchar] (100) default '' ,  ");
                    strSql.Append(" [PTypeName] [varchar] (100) default '' ,  ");
                    strSql.Append(" [KTypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [KTypeID2_] [varchar] (100)  default '' , ");
                    strSql.Append(" [UnitID_] [varchar] (100)  default '' , ");

                    strSql.Append(" [UintNum] [varchar] (100)  default '' , ");
                    strSql.Append(" [UintName] [varchar] (100)  default '' , ");
                    // In this table UintRate is numeric(12,8), which leaves 4 integer digits: the
                    // largest rate is 9999.99999999, and a rate of 10000 or more is rejected with
                    // an arithmetic overflow, whereas the same column in Belrator_CusStock_List
                    // accepts 20 integer digits.
                    strSql.Append(" [UintRate] [numeric] (12,8)  default '1' ,  ");
                    // PDAQty and PDADiscount keep two decimals, so 2.345 is stored as 2.35, with
                    // at most 10 digits before the point; PDAPrice, PDADistPrice and UnitPrice
                    // keep four, so 1.23456 becomes 1.2346, with at most 8 digits before the
                    // point.
                    strSql.Append(" [PDAQty] [numeric] (12,2)  default '0' ,  ");
                    strSql.Append(" [PDAPrice] [numeric] (12,4) default '0' , ");
                    strSql.Append(" [PDADiscount] [numeric] (12,2) default '1' , ");
                    strSql.Append(" [PDADistPrice] [numeric] (12,4) default '0' , ");
                    strSql.Append(" [UnitPrice] [numeric] (12,4) default '0' , ");



                    strSql.Append(" [GoodsNumber] [nvarchar] (120) default '' ,  ");
                    strSql.Append(" [ProduceDate] [nvarchar] (120) default '' ,  ");
                    strSql.Append(" [ValidDate] [nvarchar] (120) default '' ,  ");
                    strSql.Append(" [Serial] [varchar] (8000) default '' ,  ");
                    strSql.Append(" [ColorID] [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [ColorName] [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [SizeID] [nvarchar] (100) default '' ,  ");
                    strSql.Append(" [SizeName] [nvarchar] (100) default '' ,  ");

                    strSql.Append(" [OrderCode] [varchar] (100)  default '' , ");
                    strSql.Append(" [OrderDlyID] [varchar] (100)  default '' , ");
                    strSql.Append(" [OrderBakID] [varchar] (100)  default '' , ");
                    strSql.Append(" [CostPrice] [numeric] (20,8) default '0' , ");
                    strSql.Append(" [StockQty] [numeric] (20,8)  default '0' ,  ");
                    strSql.Append(" [RetailPrice] [numeric] (20,8)  default '0' ,  ");

                    strSql.Append(" [Discount] [numeric] (20,8) default '1' , ");
                    // BillQTY here keeps four decimals and 16 integer digits, while BillPrice,
                    // BillDistPrice and the two totals keep eight decimals.
                    strSql.Append(" [BillQTY] [numeric] (20,4) default '0' ,  ");
                    strSql.Append(" [BillPrice] [numeric] (20,8)  default '0' ,  ");
                    strSql.Append(" [BillDistPrice] [numeric] (20,8)  default '0' ,  ");
                    strSql.Append(" [BillTotal] [Numeric] (20,8)  default '0' , ");
                    strSql.Append(" [BillDistTotal] [Numeric] (20,8)  default '0' , ");

                    strSql.Append(" [TaxRate] [Numeric] (20,8)  default '0' , ");
                    strSql.Append(" [Tax] [Numeric] (20,4)  default '0' , ");
                    strSql.Append(" [TaxTotal] [Numeric] (20,8)  default '0' , ");
                    strSql.Append(" [PriceTrack][nvarchar](2) default '0', ");
                    strSql.Append(" [DlyOrder] [nvarchar] (100) default '' ,");
                    //20160912 新增
                    strSql.Append(" [GoodSorder] [nvarchar] (1000) default '' ,");
                    strSql.Append(" [OrderID] [nvarchar] (100) default '' ,");
                    strSql.Append(" [DetailType] [nvarchar] (100) default '' ,");
                    strSql.Append(" [UsedType] [nvarchar] (100) default '' ,");
                    strSql.Append(" [ParBarcode] [nvarchar] (1000) default '' ,");
                    strSql.Append(" [stockuniqueid] [nvarchar] (1000) default '' ,");
                    strSql.Append(" [Feld1] [nvarchar] (100) default '' ,");
                    strSql.Append(" [Feld2] [nvarchar] (100) default '' ,");
                    strSql.Append(" [Feld3] [nvarchar] (100) default '' ,");
                    // PreferenTotal and DistTotal are text, PreferenTotal defaulting to '0' and
                    // DistTotal to empty text, so sums over them require converting each value
                    // first.
                    strSql.Append(" [PreferenTotal] varchar(200) default ('0') ,");
                    strSql.Append(" [DistTotal] varchar(1000) default (''),");
                    strSql.Append(" [PackQty] [nvarchar] (1000) default '' ,");
                    strSql.Append(" [Comment] [varchar] (300)  default '' ,      ");
                    strSql.Append(" [SourceQty] [Numeric] (20,8)  default '0' , ");
                    strSql.Append(" [SourceOrderBillID] [varchar] (300)  default '' ,");
                    // The two DlyOrder columns are INT with default 0, while the BillID columns
                    // beside them are varchar(300) with empty defaults.
                    strSql.Append(" [SourceOrderDlyOrder] INT DEFAULT 0,");
                    strSql.Append(" [SourceNoticeBillID] [varchar] (300)  default '' ,");
                    strSql.Append(" [SourceNoticeDlyOrder] INT DEFAULT 0,");

                    strSql.Append(" [Uint2Rate] [Numeric] (20,8)  default '0' , ");
                    strSql.Append(" CONSTRAINT [PK_Belrator_Billindex_List] PRIMARY KEY ");
                    strSql.Append("  CLUSTERED   ([Num] )  ON [PRIMARY]  ) ON [PRIMARY] ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // BillNumberID is NOT NULL, but the primary key is Num, so unlike
                    // Belrator_Billindex this table accepts several rows with the same
                    // BillNumberID. Sum_Qty keeps 2 decimals with 10 integer digits, Sum_Total 4
                    // decimals with 8.
                    strSql.Append(" CREATE TABLE Belrator_BillCheckIndex(");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillNumberID] [nvarchar] (100) NOT NULL ,");
                    strSql.Append(" [STypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [BillType] [nvarchar] (100) default '' ,");
                    strSql.Append(" [BillName] [nvarchar] (100) default '' ,");
                    strSql.Append(" [BillDate]  [nvarchar] (100) default '' , ");
                    strSql.Append(" [BillCode] [nvarchar] (100) default '' ,");
                    strSql.Append(" [BTypeID_] [nvarchar] (100) default '' ,");
                    strSql.Append(" [BTypeName] [nvarchar] (200) default '' ,");
                    strSql.Append(" [KTypeID_] [nvarchar] (100) default '' ,");
                    strSql.Append(" [KTypeName] [nvarchar] (100) default '' ,");
                    strSql.Append(" [KTypeID2_] [nvarchar] (100) default '' ,");
                    strSql.Append(" [KTypeName2] [nvarchar] (100) default '' ,");
                    strSql.Append(" [ETypeID_] [nvarchar] (100) default '' ,");
                    strSql.Append(" [ETypeName] [nvarchar] (100) default '' ,");
                    strSql.Append(" [CheckID] [nvarchar] (100) default '' ,");
                    strSql.Append(" [CheckName] [nvarchar] (100) default '' ,");
                    strSql.Append(" [Comment] [nvarchar] (200) default '' ,");
                    strSql.Append(" [Deleted] [numeric] (5,0) default '0' , ");
                    strSql.Append(" [State] [numeric] (5,0)  default '0' , ");
                    strSql.Append(" [Sum_Qty] [numeric] (12,2)  default '0' ,");
                    strSql.Append(" [Sum_Total] [numeric] (12,4)  default '0' ,");
                    strSql.Append(" [Feld1] [nvarchar] (200) default '' ,");
                    strSql.Append(" [Feld2] [nvarchar] (200) default '' ,");
                    strSql.Append(" [Feld3] [nvarchar] (200) default '' ,");
                    strSql.Append(" [Feld4] [nvarchar] (200) default '' ,");
                    strSql.Append(" [Feld5] [nvarchar] (200) default '',");
                    strSql.Append(" CONSTRAINT [PK_Belrator_BillCheckIndex] PRIMARY KEY ");
                    strSql.Append(" CLUSTERED   ([Num] )  ON [PRIMARY]  ) ON [PRIMARY] ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // BillNumberID here is nullable with an empty default rather than NOT NULL.
                    // UnitQty, PassQty and BigUnitQty round to two decimals and UnitPrice and
                    // Total to four, while BigUintRate is numeric(12,0), so a fractional rate such
                    // as 2.5 is stored as 3.
                    strSql.Append(" CREATE TABLE Belrator_BillCheckIndex_List ( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillNumberID] [nvarchar] (100) default '' ,");
                    strSql.Append(" [STypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [BillType] [nvarchar] (100) default '' ,");
                    strSql.Append(" [BarCode] [nvarchar] (100) default '' ,");
                    strSql.Append(" [PTypeID_] [nvarchar] (100) default '' ,");
                    strSql.Append(" [PUserCode] [nvarchar] (100) default '' ,");
                    strSql.Append(" [PFullName] [nvarchar] (100) default '' ,");
                    strSql.Append(" [KTypeID_] [nvarchar] (100) default '' ,");
                    strSql.Append(" [KFullName] [nvarchar] (100) default '',");
                    strSql.Append(" [KTypeID2_] [nvarchar] (100) default '' ,");
                    strSql.Append(" [KFullName2] [nvarchar] (100) default '' ,");

                    strSql.Append(" [UintNum] [nvarchar] (100)  default '' ,");
                    strSql.Append(" [UintName] [nvarchar] (100) default '' ,");
                    strSql.Append(" [UintRate] [numeric] (20,8) default '0' ,");

                    strSql.Append(" [UnitQty] [numeric] (12,2) default '0' ,");
                    strSql.Append(" [PassQty] [numeric] (12,2) default '0' ,");
                    strSql.Append(" [UnitPrice] [numeric] (12,4) default '0' ,");
                    strSql.Append(" [Total] [numeric] (12,4) default '0' ,");
                    strSql.Append(" [BigUintName] [nvarchar] (100) default '' ,");
                    strSql.Append(" [BigUintRate] [numeric] (12,0) default '0' ,");
                    strSql.Append(" [BigUnitQty] [numeric] (12,2) default '0' ,");

                    strSql.Append(" [InOutFactoryDate] [nvarchar] (120) default '' ,  ");
                    strSql.Append(" [GoodsNumber] [nvarchar] (120) default '' ,  ");
                    strSql.Append(" [ProduceDate] [nvarchar] (120) default '' ,  ");
                    strSql.Append(" [ValidDate] [nvarchar] (120) default '' ,  ");
                    strSql.Append(" [Serial] [varchar] (8000) default '' ,  ");

                    strSql.Append(" [ColorID] [nvarchar] (100) default '' ,");
                    strSql.Append(" [ColorName] [nvarchar] (100) default '' ,");
                    strSql.Append(" [SizeID] [nvarchar] (100) default '' ,");
                    strSql.Append(" [SizeName] [nvarchar] (100) default '',");
                    strSql.Append(" [State] [numeric] (5,0)  default '0' , ");


                    strSql.Append(" [Comment] [nvarchar] (500)  default '' ,");
                    strSql.Append(" [Feld1] [nvarchar] (200) default '' ,");
                    strSql.Append(" [Feld2] [nvarchar] (200) default '' ,");
                    strSql.Append(" [Feld3] [nvarchar] (200) default '' ,");
                    strSql.Append(" [Feld4] [nvarchar] (200) default '',");
                    strSql.Append(" [Feld5] [nvarchar] (200) default '',");
                    strSql.Append(" CONSTRAINT [PK_Belrator_BillCheckIndex_List] PRIMARY KEY ");
                    strSql.Append(" CLUSTERED   ([Num] )  ON [PRIMARY]  ) ON [PRIMARY] ");

                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // The guard takes the name from CreateKey as before. Every column but Num is
                    // nvarchar or varchar text with an empty default, CheckQty included, so
                    // quantities stored here compare as text unless cast.
                    CreateKey = "Belrator_BillCheck_PTypeSum";
                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[" + CreateKey + "]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [dbo].[Belrator_BillCheck_PTypeSum] (");
                    strSql.Append(" [Num] [bigint] IDENTITY (1, 1) NOT NULL , ");
                    strSql.Append(" [BillNumberID] [nvarchar] (500)   DEFAULT (''),");
                    strSql.Append(" [BillCheckID] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [CheckQty] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [PTypeID_] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [CargoID] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [GoodsNumber] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [ColorID] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld1] [varchar] (120)   DEFAULT (''));");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    #endregion


                    #region 系统



                    strSql = new StringBuilder();

                    // A bare CREATE TABLE with a clustered primary key on the SysID identity.
                    // SysValues and Deleted are Int with the string default '0', which becomes 0;
                    // TypeImage is a nullable image column.
                    strSql.Append(" CREATE TABLE [dbo].[Belrator_SysdataType] (  ");
                    strSql.Append(" [SysID] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [STypeID_] [varchar] (100)  default '' , ");
                    strSql.Append(" [TypeClass] [varchar] (120) default '' , ");
                    strSql.Append(" [SysValues] [Int]  default '0' , ");
                    strSql.Append(" [ValueType] [varchar] (120) default '' , ");
                    strSql.Append(" [Deleted] [Int]  default '0' , ");
                    strSql.Append(" [TypeName] [varchar] (200) default '' , ");
                    strSql.Append(" [FullName] [varchar] (200) default '' , ");
                    strSql.Append(" [TypeValues] [varchar] (1000) default '' , ");
                    strSql.Append(" [Comment] [varchar] (500) default '', ");
                    strSql.Append(" [Say] [varchar] (500) default '', ");
                    strSql.Append(" [Feld1] [varchar] (100) default '', ");
                    strSql.Append(" [Feld2] [varchar] (100) default '', ");
                    strSql.Append(" [Feld3] [varchar] (100) default '', ");
                    strSql.Append(" [SortNum] [varchar] (100) default '', ");
                    strSql.Append(" [TypeImage] [Image], ");
                    strSql.Append(" CONSTRAINT [PK_Belrator_SysdataType_SysID] PRIMARY KEY  ");
                    strSql.Append(" CLUSTERED  ([SysID] )  ON [PRIMARY]  ) ON [PRIMARY]; ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    CreateKey = null;
                    CreateKey = "Belrator_Sysdata";

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[" + CreateKey + "]') And xtype='U')");
                    strSql.Append(" Begin ");
                    // The same columns as Belrator_SysdataType, minus STypeID_ and plus
                    // xiwamaxtime, which has no default and holds NULL when omitted. The
                    // constraint name differs from that table's, as schema-wide constraint names
                    // must.
                    strSql.Append(" CREATE TABLE [dbo].[Belrator_Sysdata] (  ");
                    strSql.Append(" [SysID] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [TypeClass] [varchar] (120) default '' , ");
                    strSql.Append(" [SysValues] [Int]  default '0' , ");
                    strSql.Append(" [ValueType] [varchar] (120) default '' , ");
                    strSql.Append(" [Deleted] [Int]  default '0' , ");
                    strSql.Append(" [TypeName] [varchar] (200) default '' , ");
                    strSql.Append(" [FullName] [varchar] (200) default '' , ");
                    strSql.Append(" [TypeValues] [varchar] (1000) default '' , ");
                    strSql.Append(" [Comment] [varchar] (500) default '', ");
                    strSql.Append(" [Say] [varchar] (500) default '', ");
                    strSql.Append(" [Feld1] [varchar] (100) default '', ");
                    strSql.Append(" [Feld2] [varchar] (100) default '', ");
                    strSql.Append(" xiwamaxtime varchar(100)   ,");
                    //20160930 客户端版本统一用字段
                    strSql.Append(" [Feld3] [varchar] (100) default '', ");
                    strSql.Append(" [SortNum] [varchar] (100) default '', ");
                    strSql.Append(" [TypeImage] [Image], ");
                    strSql.Append(" CONSTRAINT [PK_Belrator_Sysdata_SysID] PRIMARY KEY  ");
                    strSql.Append(" CLUSTERED  ([SysID] )  ON [PRIMARY]  ) ON [PRIMARY]; ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    CreateKey = null;
                    // LimitValue and Deleted are int columns whose defaults, written as '0',
                    // become 0; xiwamaxtime has no default. Num is a bigint identity and the
                    // clustered key named PK_Belrator_UserLimit.
                    CreateKey = "Belrator_UserLimit";

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[" + CreateKey + "]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [dbo].[Belrator_UserLimit] (");
                    strSql.Append(" [Num] [bigint] IDENTITY (1, 1) NOT NULL , ");
                    strSql.Append(" [TypeID_] [varchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [Sort] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [SortName] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [LimitType] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [LimitName] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [LimitValue] [int] DEFAULT ('0'), ");
                    strSql.Append(" xiwamaxtime varchar(100)   ,");
                    strSql.Append(" [Deleted] [int] DEFAULT ('0'), ");
                    strSql.Append(" [Comment] nvarchar (150) DEFAULT (''),");
                    strSql.Append(" [Feld1] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld2] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld3] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld4] [varchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [Feld5] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [SortNum] [varchar] (100) default '', ");
                    strSql.Append(" CONSTRAINT [PK_Belrator_UserLimit] PRIMARY KEY ");
                    strSql.Append(" CLUSTERED   ([Num] )  ON [PRIMARY]  ) ON [PRIMARY] ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // The same columns as Belrator_UserLimit, minus TypeID_ and xiwamaxtime and
                    // plus an IsUsed int defaulting to 0. This CREATE is unguarded.
                    strSql.Append(" CREATE TABLE [dbo].[Belrator_UserLimitType] (");
                    strSql.Append(" [Num] [bigint] IDENTITY (1, 1) NOT NULL , ");


                    strSql.Append(" [Sort] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [SortName] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [LimitType] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [LimitName] [nvarchar] (120)   DEFAULT (''),");
                    strSql.Append(" [LimitValue] [int] DEFAULT ('0'), ");
                    strSql.Append(" [IsUsed] [int] DEFAULT ('0'), ");
                    strSql.Append(" [Deleted] [int] DEFAULT ('0'), ");
                    strSql.Append(" [Comment] nvarchar (150) DEFAULT (''),");
                    strSql.Append(" [Feld1] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld2] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld3] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [Feld4] [varchar] (120)   DEFAULT (''), ");
                    strSql.Append(" [Feld5] [varchar] (120)   DEFAULT (''),");
                    strSql.Append(" [SortNum] [varchar] (100) default '', ");
                    strSql.Append(" CONSTRAINT [PK_Belrator_UserLimitType] PRIMARY KEY");
                    strSql.Append(" CLUSTERED   ([Num] )  ON [PRIMARY]  ) ON [PRIMARY]");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    // A bare CREATE TABLE keyed by a clustered primary key on SysID. Deleted is an
                    // int defaulting to 0; every other column is text with an empty default.
                    strSql.Append(" CREATE TABLE [dbo].[Belrator_BillName] (  ");
                    strSql.Append(" [SysID] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillType] [varchar] (120)  default '' , ");
                    strSql.Append(" [BillTypeID] [varchar] (120) default '' , ");
                    strSql.Append(" [BillName] [varchar] (120)  default '' , ");
                    strSql.Append(" [BillHead] [varchar] (120)  default '' , ");
                    strSql.Append(" [SourceBillType] [varchar] (120)  default '' , ");
                    strSql.Append(" [ToBillType] [varchar] (120)  default '' , ");
                    strSql.Append(" [Type] [varchar] (120)  default '' , ");
                    strSql.Append(" [TypeName] [varchar] (120)  default '' , ");
                    strSql.Append(" [InOutType] [varchar] (120)  default '' , ");
                    strSql.Append(" [Deleted] [int] DEFAULT ('0'), ");
                    strSql.Append(" [Say] nvarchar (200) DEFAULT (''),");
                    strSql.Append(" [Comment] nvarchar (200) DEFAULT (''),");
                    strSql.Append(" CONSTRAINT [PK_Belrator_BillName_SysID] PRIMARY KEY  ");
                    strSql.Append(" CLUSTERED  ([SysID] )  ON [PRIMARY]  ) ON [PRIMARY]; ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    CreateKey = null;
                    CreateKey = "Belrator_BillCode_Seed";

                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[" + CreateKey + "]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE [Belrator_BillCode_Seed] (");
                    strSql.Append(" [_ID] [int] IDENTITY(1,1) NOT NULL,");
                    strSql.Append(" [BillType] [varchar](100) DEFAULT (''),");
                    strSql.Append(" [BillTypeID] [varchar](100) DEFAULT (''),");
                    strSql.Append(" [STypeID_] [varchar](100) DEFAULT (''),");
                    strSql.Append(" [KTypeID_] [varchar](100) DEFAULT (''),");
                    strSql.Append(" [ETypeID_] [varchar](100) DEFAULT (''),");
                    strSql.Append(" [BillDate] [varchar](100) DEFAULT (''),");
                    // Seed is numeric(18,0) and NOT NULL with no default, so every insert must
                    // supply a whole-number value of at most 18 digits. _ID is an identity without
                    // a key; the two indexes created below serve lookups by BillTypeID or by
                    // STypeID_.
                    strSql.Append(" [Seed] [numeric](18, 0) NOT NULL,");
                    strSql.Append(" [Comment] [nvarchar] (500)  default '');");
                    strSql.Append(" Create index G_BillCode1 on Belrator_BillCode_Seed(BillTypeID);");
                    strSql.Append(" Create index G_BillCode2 on Belrator_BillCode_Seed(STypeID_);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    // A bare CREATE TABLE with a timestamp column, which SQL Server maintains on
                    // every update, and ReciveName and ReciveID of up to 4000 characters each.
                    // DeleteD is text defaulting to '0', and NoticeID_ gets a non-unique index in
                    // the same batch.
                    strSql.Append("  CREATE TABLE [Belrator_ManageNotice] (   ");
                    strSql.Append("  [Num] [int] IDENTITY (1, 1) NOT NULL ,   ");
                    strSql.Append("  [NoticeID_] [varchar] (100) default '' ,   ");
                    strSql.Append("   [NoticeTitle] [varchar] (160)  default '' ,   ");
                    strSql.Append("  [Content] [varchar] (3500)  default '' ,   ");
                    strSql.Append(" [NoticeTime] [varchar] (100)  default '' ,   ");
                    strSql.Append("   [Time] [varchar] (100)  default '' ,   ");
                    strSql.Append("  [EmployeeID] [varchar] (100)  default '' ,   ");
                    strSql.Append("  [EmployeeName] [varchar] (100)  default '' ,   ");
                    strSql.Append("  [Priority] [varchar] (100)  default '' ,   ");
                    strSql.Append("  [DBTimesTamp] [TimesTamp],   ");
                    strSql.Append(" [Comment] [varchar] (200)  default '' ,   ");
                    strSql.Append("  [obligate] [varchar] (200)  default '' ,   ");
                    strSql.Append(" [obligate1] [varchar] (200)  default '' ,   ");
                    strSql.Append("  [obligate2] [varchar] (200)  default '' ,  ");
                    strSql.Append("  [obligate3] [varchar] (200)  default '' ,   ");
                    strSql.Append("  [obligate4] [varchar] (200)  default '' ,   ");
                    strSql.Append("  [ReciveName] [varchar] (4000)  default '' ,  ");
                    strSql.Append("  [ReciveID] [varchar] (4000)  default '' ,   ");
                    strSql.Append("  [DeleteD] [varchar] (200)  default '0'    ");
                    strSql.Append("   CONSTRAINT [PK_Belrator_ManageNotice] PRIMARY KEY   ");
                    strSql.Append("   CLUSTERED  ([Num] )  ON [PRIMARY]  ) ON [PRIMARY];   ");
                    strSql.Append("   Create index Belrator_ManageNoticeIndex on Belrator_ManageNotice(NoticeID_);   ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());



                    strSql = new StringBuilder();
                    // Same four columns and composite index as Belrator_PRight; the index again
                    // serves Etypeid alone or Etypeid with RightID. Belrator_KRight and
                    // Belrator_ARight below repeat the pattern exactly.
                    strSql.Append(" CREATE TABLE Belrator_BRight( ");
                    strSql.Append(" [Etypeid] [nvarchar](150),");
                    strSql.Append(" [RightID] [nvarchar](150),");
                    strSql.Append(" xiwamaxtime varchar(100)    ,");
                    strSql.Append(" [RState] [varchar] (100) default '' );  ");
                    strSql.Append(" Create index Belrator_BRightTrack1 on Belrator_BRight(Etypeid,RightID);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());



                    strSql = new StringBuilder();
                    strSql.Append(" CREATE TABLE Belrator_KRight( ");
                    strSql.Append(" [Etypeid] [nvarchar](150),");
                    strSql.Append(" [RightID] [nvarchar](150),");
                    strSql.Append(" xiwamaxtime varchar(100)    ,");
                    strSql.Append(" [RState] [varchar] (100) default '' );  ");
                    strSql.Append(" Create index Belrator_KRightTrack1 on Belrator_KRight(Etypeid,RightID);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    strSql.Append(" CREATE TABLE Belrator_ARight( ");
                    strSql.Append(" [Etypeid] [nvarchar](150),");
                    strSql.Append(" [RightID] [nvarchar](150),");
                    strSql.Append(" xiwamaxtime varchar(100)    ,");
                    strSql.Append(" [RState] [varchar] (100) default '' );  ");
                    strSql.Append(" Create index Belrator_ARightTrack1 on Belrator_ARight(Etypeid,RightID);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();

                    // The same four columns again; this batch creates the table alone, with no
                    // index.
                    strSql.Append(" CREATE TABLE Belrator_SRight( ");
                    strSql.Append(" [Etypeid] [nvarchar](150),");
                    strSql.Append(" [RightID] [nvarchar](150),");
                    strSql.Append(" xiwamaxtime varchar(100)    ,");
                    strSql.Append(" [RState] [varchar] (100) default '' );  ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();

                    // No key or index is declared, so the schema allows several rows for the same
                    // loginid and PriceType pair, and a lookup by loginid reads the whole table.
                    strSql.Append(" CREATE TABLE Belrator_UserPriceLimit( ");
                    strSql.Append(" [loginid] [nvarchar](150),");
                    strSql.Append(" [PriceType] [nvarchar](150),");
                    strSql.Append(" xiwamaxtime varchar(100)    ,");
                    strSql.Append(" [FullName] [varchar] (100) default '' );  ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    // PRIMARY KEY is declared inline without a name, so SQL Server generates the
                    // constraint name, and that name differs from one database to another; a
                    // script that needs to drop it must look it up first. Content accepts up to
                    // 8000 characters.
                    strSql.Append("CREATE TABLE Belrator_Plan ( ");
                    strSql.Append("Nub  INT PRIMARY KEY IDENTITY(1,1), ");
                    strSql.Append("EmployeeID  varchar(150), ");
                    strSql.Append("EmployeeName  varchar(150), ");
                    strSql.Append("DepartmentID  varchar(150), ");
                    strSql.Append("DepartmentName  varchar(150), ");
                    strSql.Append("Theme varchar(150), ");
                    strSql.Append("[Time]  varchar(150), ");
                    strSql.Append("Content  varchar(8000), ");
                    strSql.Append("CustomerID  varchar(150), ");
                    strSql.Append("CustomerName  varchar(150), ");
                    strSql.Append("obligate  varchar(150), ");
                    strSql.Append("obligate1  varchar(150), ");
                    strSql.Append("obligate2  varchar(150), ");
                    strSql.Append("obligate3  varchar(150), ");
                    strSql.Append("obligate4  varchar(150), ");
                    strSql.Append("obligate5  varchar(150) ");
                    strSql.Append("); ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    // The same inline unnamed primary key on Nub as Belrator_Plan; here Content is
                    // limited to 150 characters, and PlanTime is an extra text column.
                    strSql.Append("CREATE TABLE Belrator_Daily ( ");
                    strSql.Append("Nub  INT PRIMARY KEY IDENTITY(1,1), ");
                    strSql.Append("EmployeeID  varchar(150), ");
                    strSql.Append("EmployeeName  varchar(150), ");
                    strSql.Append("DepartmentID  varchar(150), ");
                    strSql.Append("DepartmentName  varchar(150), ");
                    strSql.Append("Theme  varchar(150), ");
                    strSql.Append("[Time]  varchar(150), ");
                    strSql.Append("PlanTime  varchar(150), ");
                    strSql.Append("Content  varchar(150), ");
                    strSql.Append("CustomerID  varchar(150), ");
                    strSql.Append("CustomerName  varchar(150), ");
                    strSql.Append("obligate  varchar(150), ");
                    strSql.Append("obligate1  varchar(150), ");
                    strSql.Append("obligate2  varchar(150), ");
                    strSql.Append("obligate3 varchar(150), ");
                    strSql.Append("obligate4  varchar(150) ");
                    strSql.Append("); ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    // No index is created. xiwamaxtime is varchar(2000) with an empty default, and
                    // RState defaults to empty text.
                    strSql.Append(" CREATE TABLE Belrator_ERight( ");
                    strSql.Append(" [Etypeid] [nvarchar](150),");
                    strSql.Append(" [RightID] [nvarchar](150),");
                    strSql.Append(" [RState] [varchar] (100) default '' ,  ");
                    strSql.Append(" [xiwamaxtime] [varchar] (2000) default '' );  ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    //----------------收付款管理表----------------
                    strSql = new StringBuilder();
                    // Begin/End guards both the CREATE TABLE and the CREATE INDEX.
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_BillPayData')) ");
                    strSql.Append(" Begin ");
                    strSql.Append("    CREATE TABLE Belrator_BillPayData( ");
                    strSql.Append("    [Num] INT IDENTITY(1, 1) PRIMARY KEY, ");
                    strSql.Append("    [BillID] VARCHAR(100) DEFAULT '', ");
                    strSql.Append("    [PayID] VARCHAR(500) DEFAULT '', ");
                    // PayTotal is NUMERIC(28,6): 22 integer digits and 6 decimals, so 0.1234567 is
                    // stored as 0.123457. Num is an identity declared as the primary key inline,
                    // so its constraint name is generated by SQL Server.
                    strSql.Append("    [PayTotal] NUMERIC(28, 6) DEFAULT 0, ");
                    strSql.Append("    [Comment] VARCHAR(1000) DEFAULT ''); ");
                    strSql.Append("    CREATE INDEX Belrator_BillPayData_BillID ON Belrator_BillPayData(BillID); ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    strSql = new StringBuilder();
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_UserKaoQinTime')) ");
                    strSql.Append(" Begin ");
                    strSql.Append(" CREATE TABLE Belrator_UserKaoQinTime( ");
                    strSql.Append(" [TimeID][int] IDENTITY(1, 1) NOT NULL, ");
                    strSql.Append(" [TeamID][varchar](100) DEFAULT '', ");
                    strSql.Append(" [TimeCode][varchar](100) DEFAULT '', ");
                    strSql.Append(" [TimeName][varchar](300) DEFAULT '', ");
                    strSql.Append(" [BeginTime][varchar](100) DEFAULT '', ");
                    strSql.Append(" [EndTime][varchar](100) DEFAULT '', ");
                    strSql.Append(" [Deleted][int] DEFAULT '0', ");
                    strSql.Append(" [Comment][nvarchar](2000) DEFAULT '', ");
                    // The default formats GETDATE() with style 120, giving yyyy-mm-dd hh:mi:ss, 19
                    // characters, which fits VARCHAR(20). It is evaluated separately for each
                    // insert and uses the server's local clock, so each row that omits XiWaMaxTime
                    // records the moment of its own insert.
                    strSql.Append(" [XiWaMaxTime][varchar](100) DEFAULT CONVERT(VARCHAR(20), GETDATE(), 120) );");
                    strSql.Append(" CREATE INDEX Belrator_UserKaoQinTime_TeamID ON Belrator_UserKaoQinTime(TeamID);");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    strSql = new StringBuilder();
                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[Belrator_UserKaoQin]') And xtype='U')");
                    strSql.Append(" Begin ");
                    strSql.Append("  CREATE TABLE Belrator_UserKaoQin (  ");
                    strSql.Append("   [Num] [bigint] IDENTITY (1, 1) NOT NULL , ");
                    // LoginID is NOT NULL with no default, so every insert must supply it.
                    // SignType defaults to 1 and State to 0 through string defaults converted to
                    // Int; Num is a bigint identity without a key.
                    strSql.Append("   [LoginID] [nvarchar](100) NOT NULL , ");
                    strSql.Append("  [Date] [varchar](100) DEFAULT '', ");
                    strSql.Append("  [Week] [varchar](100) DEFAULT '',  ");
                    strSql.Append("  [SignType] [Int] default '1' , ");
                    strSql.Append("  [SignTimer]  [nvarchar](100) default '' ,  ");
                    strSql.Append("  [State]  [Int] default '0' ,  ");
                    strSql.Append("  [Longitude]  [nvarchar](100) default '' ,  ");
                    strSql.Append("  [Latitude]  [nvarchar](100) default '' ,  ");
                    strSql.Append("  [Address]  [nvarchar](100) default '' ,  ");
                    strSql.Append("  [Distance] [Int] default '0' ,  ");
                    strSql.Append("   [Say]  [nvarchar](200) default '' ,  ");
                    strSql.Append("  [Image1]  [nvarchar](200) default '' ,  ");
                    strSql.Append("  [Image2]  [nvarchar](200) default '' ,  ");
                    strSql.Append("  [Image3]  [nvarchar](200) default '' ,  ");
                    strSql.Append("  [PhoneNum]  [nvarchar](500) default '' ,  ");
                    strSql.Append("  [Comment]  [nvarchar](200) default '' ,  ");
                    strSql.Append("  [Obligate1] [nvarchar](200) default '',   ");
                    strSql.Append("  [Obligate2] [nvarchar](200) default '',  ");
                    strSql.Append("  [Obligate3] [nvarchar](200) default ''  ");
                    strSql.Append("  );  ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    //-------新增拍照图片回复表20180614--------------
                    strSql = new StringBuilder();
                    // The CREATE TABLE and the three CREATE INDEX statements are all guarded, so
                    // they run only when the table is missing.
                    strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_UpLoadImage_Reply')) ");
                    strSql.Append(" Begin ");
                    strSql.Append("    CREATE TABLE Belrator_UpLoadImage_Reply( ");
                    strSql.Append("    [Num][int] IDENTITY(1, 1) NOT NULL, ");
                    // BillID, ImageTypeID and LoginID each default to empty text and each gets its
                    // own index, so replies can be found by any one of them. Deleted is an int
                    // whose string default '0' becomes 0, and Content accepts up to 8000
                    // characters.
                    strSql.Append("    [BillID][varchar](100) DEFAULT '', ");
                    strSql.Append("    [ImageTypeID][varchar](100) DEFAULT '', ");
                    strSql.Append("    [LoginID][varchar](100) DEFAULT '', ");
                    strSql.Append("    [DateTime][varchar](100) DEFAULT CONVERT(VARCHAR(20), GETDATE(), 120), ");
                    strSql.Append("    [Content][varchar](8000) DEFAULT '', ");
                    strSql.Append("    [Deleted][int] DEFAULT '0', ");
                    strSql.Append("    [Comment][varchar](1000) DEFAULT '');  ");
                    strSql.Append("    CREATE INDEX Belrator_UpLoadImage_Reply_BillID ON Belrator_UpLoadImage_Reply(BillID); ");
                    strSql.Append("    CREATE INDEX Belrator_UpLoadImage_Reply_ImageTypeID ON Belrator_UpLoadImage_Reply(ImageTypeID); ");
                    strSql.Append("    CREATE INDEX Belrator_UpLoadImage_Reply_LoginID ON Belrator_UpLoadImage_Reply(LoginID); ");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    //-------新增签到签退数据表20181011--------------
                    strSql = new StringBuilder();
                    // AppendFormat with no arguments copies this text unchanged only while it
                    // contains no braces; a single { or } added later makes it throw
                    // FormatException, so literal braces must be doubled. The --- markers are
                    // T-SQL line comments that end at each newline kept by the verbatim string,
                    // and the four non-unique indexes are created in the same Begin/End as the
                    // table.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_UserSignData') And xtype='U')
                                Begin
                                                    CREATE TABLE Belrator_UserSignData(  
                                                    [SysID] [INT] IDENTITY (1, 1) NOT NULL ,---系统自增长
                                                    [SignType] [INT] DEFAULT 0,---签到类型,0手动签到，1自动签到
                                                    [OffLine] [INT] DEFAULT 0,---离线签到，0在线，1离线
                                                    [LoginID] [VARCHAR] (100) DEFAULT '',---操作员ID，外键
                                                    [LodeID] [VARCHAR] (100) DEFAULT '',---线路ID，外键（定点签到）
                                                    [BTypeID] [VARCHAR] (100) DEFAULT '',---客户ID，外键（定点签到）
                                                    [DeviceID] [VARCHAR] (100) DEFAULT '',---设备ID，手机注册码
                                                    [SignTime] [VARCHAR] (50) DEFAULT '',---签到时间
                                                    [Longitude] [VARCHAR] (20) DEFAULT '',---签到GPS经度
                                                    [Latitude] [VARCHAR] (20) DEFAULT '',---签到GPS纬度
                                                    [Accuracy] [VARCHAR] (20) DEFAULT '',---签到GPS精度
                                                    [Address] [VARCHAR] (500) DEFAULT '',---签到地址
                                                    [Comment] [VARCHAR](1000) DEFAULT '',---签到备注
                                                    [SignOutTime] [VARCHAR] (50) DEFAULT '',---签退时间
                                                    [SignOutLongitude] [VARCHAR] (20) DEFAULT '',---签退GPS经度
                                                    [SignOutLatitude] [VARCHAR] (20) DEFAULT '',---签退GPS纬度
                                                    [SignOutAccuracy] [VARCHAR] (20) DEFAULT '',---签退GPS精度
                                                    [SignOutAddress] [VARCHAR] (500) DEFAULT '',---签退地址
                                                    [SignOutComment] [VARCHAR](1000) DEFAULT '',---签退备注
                                                    [Mileage] [NUMERIC](20, 2) DEFAULT 0,---距离上个点里程数（米）
                                                    [DayMileage] [NUMERIC](20, 2) DEFAULT 0,---今日至该点总里程（米）
                                                    [BetweenTime] [NUMERIC](20, 2) DEFAULT 0,---本客户的服务时间（分钟）
                                                    [LoadTime] [NUMERIC](20, 2) DEFAULT 0,---该点与上个客户签退时间差的在途时间分钟（分钟）
                                                    );
                                                    CREATE INDEX INDEX_UserSignData_LoginID ON Belrator_UserSignData(LoginID);
                                                    CREATE INDEX INDEX_UserSignData_LodeID ON Belrator_UserSignData(LodeID);
                                                    CREATE INDEX INDEX_UserSignData_BTypeID ON Belrator_UserSignData(BTypeID);
                                                    CREATE INDEX INDEX_UserSignData_DeviceID ON Belrator_UserSignData(DeviceID);
                                  End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    //-------新增验货补录单据状态表20181017--------------
                    strSql = new StringBuilder();
                    // BillItem and BillState are INT, and a row that omits BillState starts at 1.
                    // No key stops two rows for the same BillType and BillNumberID; the two
                    // indexes only speed lookups by those columns.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_BillCheckFillState') And xtype='U')
                                Begin
                                        CREATE TABLE Belrator_BillCheckFillState(
                                            [SysID] [INT] IDENTITY (1, 1) NOT NULL ,---系统自增长  
                                            [BillItem] [INT] DEFAULT 0,---业务类别：1验货2补录
                                            [BillType] [VARCHAR] (100) DEFAULT '',---单据类型
                                            [BillNumberID] [VARCHAR] (100) DEFAULT '',---单据ID
                                            [BillState] [INT] DEFAULT 1,---单据状态:1正在进行中,2已操作未完成,3已操作已完成
                                            [DownLoadUser] [VARCHAR] (2000) DEFAULT '',---验货、补录下载过的操作员,逗号分隔
                                            [SubmitUser] [VARCHAR] (2000) DEFAULT '',---验货、补录提交过的操作员,逗号分隔
                                            [Comment] [VARCHAR](1000) DEFAULT ''---备注
                                        );
                                        CREATE INDEX Index_Belrator_BillCheckFillState_BillType ON Belrator_BillCheckFillState(BillType);
                                        CREATE INDEX Index_Belrator_BillCheckFillState_BillNumberID ON Belrator_BillCheckFillState(BillNumberID);
                                End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    //-------新增验货补录单据操作明细表20181017--------------
                    strSql = new StringBuilder();
                    // Three non-unique indexes, on BillType, BillNumberID and LoginID, created
                    // only with the table; there is no key, so several rows may describe the same
                    // bill and operator.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_BillCheckFillDetail') And xtype='U')
                                Begin
                                        CREATE TABLE Belrator_BillCheckFillDetail(
                                            [SysID] [INT] IDENTITY (1, 1) NOT NULL ,---系统自增长  
                                            [BillItem] [INT] DEFAULT 0,---业务类别：1验货2补录
                                            [BillType] [VARCHAR] (100) DEFAULT '',---单据类型
                                            [BillNumberID] [VARCHAR] (100) DEFAULT '',---单据ID
                                            [SubType][INT] DEFAULT 0,---操作类型：1下载2提交
                                            [CreateTime] [VARCHAR] (50) DEFAULT '',---操作时间
                                            [LoginID] [VARCHAR] (100) DEFAULT '',---操作员ID，外键
                                            [LoginName] [VARCHAR] (100) DEFAULT '',---操作员名称
                                            [Comment] [VARCHAR](1000) DEFAULT ''---备注
                                        );
                                        CREATE INDEX Index_Belrator_BillCheckFillDetail_BillType ON Belrator_BillCheckFillDetail(BillType);
                                        CREATE INDEX Index_Belrator_BillCheckFillDetail_BillNumberID ON Belrator_BillCheckFillDetail(BillNumberID);
                                        CREATE INDEX Index_Belrator_BillCheckFillDetail_LoginID ON Belrator_BillCheckFillDetail(LoginID);
                                End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    strSql = new StringBuilder();
                    // A bare CREATE TABLE followed by four index statements in one batch. The
                    // first index names BillID while the column is declared as BillId; both refer
                    // to the same column only because identifier matching follows a
                    // case-insensitive collation.
                    strSql.Append(" CREATE TABLE Belrator_UpLoadImage( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillId] [nvarchar](150),");
                    strSql.Append(" [Btypeid] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [ImageTypeID] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [billdate] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [DeviceID] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [GPS] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [address] [nvarchar](150) DEFAULT (''), ");
                    strSql.Append(" [etypeid] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [COMMENT] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [deleted] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [isstop] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [zt] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate1] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate2] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [SignID] [nvarchar](150) DEFAULT ('')");
                    strSql.Append(" );");
                    //------------20180403 给签到ID字段加索引------------
                    strSql.Append(" CREATE INDEX Belrator_UpLoadImage_BillID ON Belrator_UpLoadImage(BillID); ");
                    // SignID, Btypeid and etypeid each get their own non-unique index, alongside
                    // the one on BillID, so a lookup by any single one of these columns can seek.
                    strSql.Append(" CREATE INDEX Belrator_UpLoadImage_SignID ON Belrator_UpLoadImage(SignID); ");
                    strSql.Append(" CREATE INDEX Belrator_UpLoadImage_Btypeid ON Belrator_UpLoadImage(Btypeid); ");
                    strSql.Append(" CREATE INDEX Belrator_UpLoadImage_etypeid ON Belrator_UpLoadImage(etypeid); ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());


                    strSql = new StringBuilder();
                    // Two non-unique indexes, on BillId and on ImageTypeID. deleted is varchar
                    // while isstop is nvarchar; both default to the text '0'.
                    strSql.Append(" CREATE TABLE Belrator_UpLoadImage_list( ");
                    strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
                    strSql.Append(" [BillId] [nvarchar](150),");
                    strSql.Append(" [ImageTypeID] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [Times] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [ImgIn] [varchar] (200)  default '' , ");
                    strSql.Append(" [DetailRowID] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [COMMENT] [varchar](500) DEFAULT (''),");
                    //----------------------2017年9月30日 双标志控制字段--------------------
                    strSql.Append(" [deleted] [varchar](150) DEFAULT ('0'),");
                    strSql.Append(" [isstop] [nvarchar](150) DEFAULT ('0'),");
                    strSql.Append(" [obgate1] [nvarchar](150) DEFAULT (''),");
                    strSql.Append(" [obgate2] [nvarchar](150) DEFAULT ('')");
                    strSql.Append(" );");
                    strSql.Append(" Create index Ralmevel_Belrator_UpLoadImage_list_BillId on Belrator_UpLoadImage_list(BillId);");
                    strSql.Append(" Create index Ralmevel_Belrator_UpLoadImage_list_ImageTypeID on Belrator_UpLoadImage_list(ImageTypeID);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #region 扫描权限控制字段表
                    strSql = new StringBuilder();
                    // RepID is the identity and NOT NULL, placed last in the column list; Nub is
                    // nullable and no key or index is declared, so nothing here prevents duplicate
                    // Nub values.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_PtypeControlField') And xtype='U')
                                Begin
                                        CREATE TABLE [dbo].[Belrator_PtypeControlField]
                                        (
                                            [Nub] [varchar] (50) ,
                                            [fieldvalue] [varchar] (50) DEFAULT (''),
                                            [fieldfullname] [varchar] (50) DEFAULT (''),
                                            [fieldname] [varchar] (100)  DEFAULT (''),
                                            [istop] [varchar] (10)  DEFAULT (''),
                                            [Comment] [varchar] (500) ,
                                            [Cstatus] [varchar] (50) ,
                                            [RepID] [int] NOT NULL IDENTITY(1, 1)
                                        )
                                End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion
                    #region 办公设备（打印机）
                    strSql = new StringBuilder();
                    CreateKey = null;
                    CreateKey = "Belrator_PcSet";
                    strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
                    strSql.Append(" id = object_id(N'[dbo].[" + CreateKey + "]') And xtype='U')");
                    strSql.Append(" Begin ");
                    // Num is a bigint identity without a key; FUllname has no default and holds
                    // NULL when omitted, while IpAdd and Port default to empty text.
                    strSql.Append("CREATE TABLE [dbo].[Belrator_PcSet] (");
                    strSql.Append("[Num] [bigint] IDENTITY (1, 1) NOT NULL , ");
                    strSql.Append("[FUllname] [varchar] (100), ");
                    strSql.Append("[IpAdd] [varchar] (100)  default '' , ");
                    strSql.Append("[Port] nvarchar (150) DEFAULT (''))");
                    strSql.Append(" End ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion

                    #region 拍照图片的回复表
                    strSql = new StringBuilder();
                    // The guard skips everything inside Begin/End whenever a user table of this
                    // name already exists. The DateTime default again uses style 120, so the
                    // stored text has the yyyy-mm-dd hh:mi:ss form.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_UpLoadImage_Reply') And xtype='U')
                                Begin
                                        CREATE TABLE Belrator_UpLoadImage_Reply(  
                                            [Num] [int] IDENTITY (1, 1) NOT NULL ,---系统自增长
                                            [BillID] [varchar] (100) DEFAULT '',---拍照单据ID，外键
                                            [ImageTypeID] [varchar] (100) DEFAULT '',---拍照类型ID，外键
                                            [LoginID] [varchar] (100) DEFAULT '',---物联通操作员ID，外键
                                            [DateTime] [varchar] (100) DEFAULT CONVERT(VARCHAR(20),GETDATE(),120),---评论时间
                                            [Content] [varchar](8000) DEFAULT '',---评论内容
                                            [Deleted] [int] DEFAULT '0',---是否删除，0正常1删除
                                            [Comment] [varchar](1000) DEFAULT ''---备注
                                        );
                                        CREATE INDEX Belrator_UpLoadImage_Reply_BillID ON Belrator_UpLoadImage_Reply(BillID);
                                        CREATE INDEX Belrator_UpLoadImage_Reply_ImageTypeID ON Belrator_UpLoadImage_Reply(ImageTypeID);
                                        CREATE INDEX Belrator_UpLoadImage_Reply_LoginID ON Belrator_UpLoadImage_Reply(LoginID);
                                End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion

                    #region 客户资料修改新增表

                    strSql = new StringBuilder();
                    // BillID is the primary key with an empty default, so at most one row can omit
                    // it and every other insert must supply a distinct BillID. SysID is an
                    // identity without a key, and CreateTime defaults to the insert time in style
                    // 120 text.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_BTypeEditMain') And xtype='U')
                                Begin
                                        CREATE TABLE [Belrator_BTypeEditMain](
                                        [SysID] BIGINT IDENTITY (1,1),--自增长ID
                                        [BillID] [VARCHAR] (100) PRIMARY KEY DEFAULT '',--单据ID，主键
                                        [DataType] INT DEFAULT 0,--数据类型，0新增，1修改
                                        [CreateTime] [VARCHAR](50) DEFAULT CONVERT(VARCHAR(20),GETDATE(),120),--操作时间,yyyy-MM-dd HH:mm:ss
                                        [LoginID] [VARCHAR] (100) DEFAULT '',--操作员ID
                                        [ParID] [VARCHAR] (100) DEFAULT '',--父级ID（新增）
                                        [ParName] [VARCHAR] (200) DEFAULT '',--父级名称（新增）
                                        [BTypeID] [VARCHAR] (100) DEFAULT '',--往来单位ID,（修改）
                                        [BTypeCode] [VARCHAR] (100) DEFAULT '',--往来单位编号（新增）
                                        [BTypeName] [VARCHAR] (200) DEFAULT '',--往来单位名称（共有）
                                        [BTypeNameOld] [VARCHAR] (200) DEFAULT '',--往来单位修改前名称（修改）
                                        [Comment] [VARCHAR](2000) DEFAULT '',---备注（新增）
                                        [Deleted] INT DEFAULT 0,--删除状态,0未删除,1已删除
                                        [State] INT DEFAULT 0,--更新状态：0未更新管家婆，1已更新管家婆
                                        [IsAudt] INT DEFAULT 0,--审核状态：0未审核，1已审核
                                        [AudtTime] [VARCHAR](50) DEFAULT '',--审核时间,yyyy-MM-dd HH:mm:ss
                                     );
                                    CREATE INDEX Index_BTypeEditMain_BillID ON Belrator_BTypeEditMain(BillID);
                                    CREATE INDEX Index_BTypeEditMain_BTypeID ON Belrator_BTypeEditMain(BTypeID);
                                End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion

                    #region 自定义名称（商品资料）
                    strSql = new StringBuilder();
                    // The six INSERTs run only on the run that creates the table, so SysID becomes
                    // 1 to 6 in order, and the string '0' is converted to the INT 0 for each
                    // AssistTypeID. No key is declared.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_PTypeUserDefined') And xtype='U')
                                Begin
                                      CREATE TABLE Belrator_PTypeUserDefined( 
                                            [SysID] BIGINT IDENTITY (1,1),--自增长ID
                                            [AssistTypeID] INT DEFAULT 0, --辅助类型ID（有值表示启用）
                                            [Comment] VARCHAR(1000) DEFAULT ''--备注
                                      );
                                    INSERT INTO Belrator_PTypeUserDefined (AssistTypeID) VALUES ('0');
                                    INSERT INTO Belrator_PTypeUserDefined (AssistTypeID) VALUES ('0');
                                    INSERT INTO Belrator_PTypeUserDefined (AssistTypeID) VALUES ('0');
                                    INSERT INTO Belrator_PTypeUserDefined (AssistTypeID) VALUES ('0');
                                    INSERT INTO Belrator_PTypeUserDefined (AssistTypeID) VALUES ('0');
                                    INSERT INTO Belrator_PTypeUserDefined (AssistTypeID) VALUES ('0');
                                End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion

                    #region 单据收付款账户表
                    strSql = new StringBuilder();
                    // Every column except Comment lacks a default, so omitted values are NULL.
                    // PayTotal is text, so sums need a conversion, and BillNumberID gets a
                    // non-unique index, so a bill may have several payment rows.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_BillPay') And xtype='U')
                                Begin
                                      CREATE TABLE Belrator_BillPay( 
                                            [SysID] BIGINT IDENTITY (1,1),--自增长ID
                                            [BillNumberID] [VARCHAR](100),--单据ID
                                            [PayType] [VARCHAR](100),--付款账户类型：1收付账户，2VIP储值
                                            [PayID] [VARCHAR](100),--收付款账户ID
                                            [PayName] [VARCHAR](200),--收付款账户名称
                                            [PayTotal] [VARCHAR](100),--收付款金额
                                            [Comment] [VARCHAR](600) DEFAULT ''--备注
                                      );
                                    CREATE INDEX Belrator_BillPay_BillNumberID ON Belrator_BillPay(BillNumberID);
                                End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion

                    #region 前台审核校验单
                    strSql = new StringBuilder();
                    // The composite index is ordered PTypeID, ColorID, SizeID, so it serves
                    // filters on PTypeID alone, on PTypeID with ColorID, or on all three, but not
                    // on ColorID or SizeID alone. CheckQty and RowNum are NUMERIC(28,6), keeping
                    // six decimals.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_AuditCheckData') And xtype='U')
                                Begin
                                        CREATE TABLE Belrator_AuditCheckData(
                                        [SysID] BIGINT IDENTITY(1,1) NOT NULL,--自增长ID
                                        [AuditCheckBillID] VARCHAR(100) DEFAULT '',--前台审核校验单ID
                                        [LoginID] VARCHAR(100) DEFAULT '',--提交人ID
                                        [BillType] VARCHAR(100) DEFAULT '',--审核的单据类型
                                        [BillID] VARCHAR(100) DEFAULT '',--审核的单据ID
                                        [CreateTime] VARCHAR(50) DEFAULT CONVERT(VARCHAR(20),GETDATE(),120),--提交时间,yyyy-MM-dd HH:mm:ss
                                        [PTypeID] VARCHAR(100) DEFAULT '',--商品ID
                                        [ColorID] VARCHAR(100) DEFAULT '',--颜色ID
                                        [SizeID] VARCHAR(100) DEFAULT '',--尺码ID
                                        [CheckQty] NUMERIC(28,6) DEFAULT 0,--校验数量
                                        [DetailID] VARCHAR(100) DEFAULT '',
                                        [RowNum] NUMERIC(28,6) DEFAULT 0,
                                        [Comment] VARCHAR(1000) DEFAULT ''--备注内容
                                        );
                                        --索引
                                        CREATE INDEX Index_AuditCheckData_IndexMain ON Belrator_AuditCheckData(PTypeID,ColorID,SizeID);
                                End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion

                    #region 单据抓单表（对应表）
                    strSql = new StringBuilder();
                    // The table's closing parenthesis has no semicolon, and a -- comment line
                    // follows it; that comment ends at its newline, so each CREATE INDEX after it
                    // still runs. BillTypeID is INT and BillType is text, and each has its own
                    // index.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_BillNameGrasp') And xtype='U')
                                Begin
                                     CREATE TABLE [dbo].[Belrator_BillNameGrasp](
                                            [SysID] [INT] IDENTITY(1,1) NOT NULL,--自增长ID
                                            [Type] INT DEFAULT 0,--单据分组,1、2、3...
                                            [TypeName] [VARCHAR](50) DEFAULT '',--单据分组名，采购类、销售类...
                                            [BillTypeID] INT DEFAULT 0,--单据类型ID
                                            [BillType] [VARCHAR](100) DEFAULT '',--单据类型英文
                                            [BillName] [VARCHAR](100) DEFAULT '',--单据名称中文
                                            [IndexTable] [VARCHAR](100) DEFAULT '',--对应主表名
                                            [DetailTable] [VARCHAR](100) DEFAULT '',--对应明细表名
                                            [Explain] [VARCHAR](1000) DEFAULT '',--说明内容
                                            [Comment] [VARCHAR](1000) DEFAULT ''--备注内容
                                        )
                                        --索引,BillTypeID
                                        CREATE INDEX Index_BillNameGrasp_BillTypeID ON Belrator_BillNameGrasp(BillTypeID);
                                        --索引,BillType
                                        CREATE INDEX Index_BillNameGrasp_BillType ON Belrator_BillNameGrasp(BillType);
                                End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion
                    //------------用户权限控制单组表 20181030-------------------------------------
                    strSql = new StringBuilder();
                    // An unguarded CREATE whose primary key is TeamID, not SysID: TeamID defaults
                    // to empty text, so at most one team can omit it, and every other team needs a
                    // distinct TeamID. SysID is only an identity counter.
                    strSql.Append(@"
                                CREATE TABLE Belrator_UserLimitTeam(
                                    [SysID] BIGINT IDENTITY(1,1) NOT NULL,--自增长ID，主键
                                    [IsServer] INT DEFAULT 0,--是否后台权限：0前台，1后台
                                    [TeamID] VARCHAR(100) DEFAULT '' PRIMARY KEY,--组ID
                                    [ParID] VARCHAR(100) DEFAULT '',--父级ID
                                    [TeamCode] VARCHAR(200) DEFAULT '',--组编号（预留）
                                    [TeamName] VARCHAR(200) DEFAULT '',--组名称
                                    [Sonnum] INT DEFAULT 0,--子集个数
                                    [Soncount] INT DEFAULT 0,--子集
                                    [SortNum] INT DEFAULT 0,--排序值
                                    [Comment] VARCHAR(1000) DEFAULT ''--备注内容
                                );");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    //--------------权限模板表 20181030--------------------------------
                    strSql = new StringBuilder();
                    // LimitID is the primary key, so each value appears once; because it defaults
                    // to empty text, only one row can omit it. Every Has and Tag column is an INT
                    // flag defaulting to 0.
                    strSql.Append(@"
                                CREATE TABLE Belrator_UserLimitModel(
                                    [SysID] BIGINT IDENTITY(1,1) NOT NULL,--自增长ID，主键
                                    [TeamID] VARCHAR(100) DEFAULT '',--组ID
                                    [LimitID] VARCHAR(100) DEFAULT '' PRIMARY KEY,--权限键名
                                    [LimitName] VARCHAR(100) DEFAULT '',--权限中文名
                                    [SortNum] INT DEFAULT 0,--排序值
                                    [BillTag] INT DEFAULT 0,--单据权限标记：0否，1是
                                    [HasMain] INT DEFAULT 0,--支持主权限（单据为：开单权限，其它为：模块权限）
                                    [HasBillEdit] INT DEFAULT 0,--支持单据编辑
                                    [HasBillAccount] INT DEFAULT 0,--支持单据过账
                                    [HasBillRedAccount] INT DEFAULT 0,--支持单据红冲
                                    [HasBillQuery] INT DEFAULT 0,--支持单据查询
                                    [HasBillCall] INT DEFAULT 0,--支持单据生单
                                    [HasBillShare] INT DEFAULT 0,--支持单据分享
                                    [HasBillAudit] INT DEFAULT 0,--支持单据审核
                                    [HasBillCheck] INT DEFAULT 0,--支持验货权限
                                    [HasBillPickCheck] INT DEFAULT 0,--支持配货验收
                                    [HeadquartersTag] INT DEFAULT 0,--操作员角色：总部支持（总部、内部）（服装S、NET）
                                    [SelfShopTag] INT DEFAULT 0,--操作员角色：自营店支持（服装S）
                                    [ShoppeTag] INT DEFAULT 0,--操作员角色：专柜支持（服装S）
                                    [JoinShopTag] INT DEFAULT 0,--操作员角色：加盟商支持（服装S、NET）
                                    [Explain] VARCHAR(1000) DEFAULT '',--说明内容
                                    [Comment] VARCHAR(1000) DEFAULT ''--备注内容
                                    );");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    //---------------权限主表 20181030-----------------------
                    strSql = new StringBuilder();
                    // The ALTER after the CREATE makes (LoginID, LimitID) the primary key, so each
                    // LoginID holds at most one row per LimitID. Both columns are NOT NULL because
                    // a primary key cannot include nullable columns; without that, the ALTER would
                    // be rejected.
                    strSql.Append(@"
                                CREATE TABLE Belrator_UserLimitMain(
                                    [SysID] BIGINT IDENTITY(1,1) NOT NULL,--自增长ID，主键
                                    [LoginID] VARCHAR(100) DEFAULT '' NOT NULL,--操作员ID
                                    [LimitID] VARCHAR(100) DEFAULT '' NOT NULL,--权限键名
                                    [LimitName] VARCHAR(100) DEFAULT '',--权限中文名
                                    [BillTag] INT DEFAULT 0,--单据权限标记：0否，1是
                                    [Main] INT DEFAULT 0,--主权限（单据为：开单权限，其它为：模块权限）
                                    [BillEdit] INT DEFAULT 0,--单据编辑
                                    [BillAccount] INT DEFAULT 0,--单据过账
                                    [BillRedAccount] INT DEFAULT 0,--单据红冲
                                    [BillQuery] INT DEFAULT 0,--单据查询
                                    [BillCall] INT DEFAULT 0,--单据生单
                                    [BillShare] INT DEFAULT 0,--单据分享
                                    [BillAudit] INT DEFAULT 0,--单据审核
                                    [BillCheck] INT DEFAULT 0,--验货权限
                                    [BillPickCheck] INT DEFAULT 0,--配货验收
                                    [XiWaMaxTime] [varchar] (50) DEFAULT '',--XiWaMaxTime
                                    [Comment] VARCHAR(1000) DEFAULT ''--备注内容
                                );
                                ALTER TABLE Belrator_UserLimitMain ADD CONSTRAINT PK_Belrator_UserLimitMain PRIMARY KEY(LoginID,LimitID);");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    //用户画像表
                    strSql = new StringBuilder();
                    // No key or index is declared, so the schema allows several rows for the same
                    // ModuleID and UseDate; UseCount is INT defaulting to 0.
                    strSql.Append(@"CREATE TABLE Belrator_UserPortrayal(
                                                        [SysID] INT IDENTITY(1,1) NOT NULL,--自增长ID，主键
                                                        [ModuleID] [VARCHAR](100) DEFAULT '',--模块ID
                                                        [UseDate] [VARCHAR](50) DEFAULT '',--使用日期：yyyy-MM-DD
                                                        [UseCount] [INT] DEFAULT 0,--使用累计使用次数
                                                        [Comment] [VARCHAR](1000) DEFAULT ''--备注
                                                    ) ");
                    DbHelperSQL.ExecuteSql(strSql.ToString());

                    #region 价格类型启用表
                    strSql = new StringBuilder();
                    // PriceType has no key or index, so the same value can appear in several rows.
                    // SortNum is an INT defaulting to 0.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_PriceTypeEnabled') And xtype='U')
                                Begin
                                        CREATE TABLE Belrator_PriceTypeEnabled(
                                            [SysID] BIGINT IDENTITY(1,1) NOT NULL,--自增长ID，主键
                                            [PriceType] VARCHAR(100) DEFAULT '',--价格类型
                                            [SortNum] INT DEFAULT 0,--价格类型顺序
                                            [XiWaMaxTime] [varchar] (50) DEFAULT '',--XiWaMaxTime
                                            [Comment] VARCHAR(1000) DEFAULT ''--备注内容
                                        );
                                End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion

                    #region  送梅车验货单据单头（对应配货验收）
                    strSql = new StringBuilder();
                    // BillID is the primary key, and its DEFAULT NULL can never be used, because a
                    // primary key column is NOT NULL; every insert must supply a distinct BillID.
                    // CreateTime defaults to empty text, not the current time, and Status defaults
                    // to 0.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_SendCheckBillIndex') And xtype='U')
                              Begin
                                    CREATE TABLE Belrator_SendCheckBillIndex(
                                            [SysID] BIGINT IDENTITY(1,1) NOT NULL,--自增长ID，主键
                                            [BillID] [VARCHAR](100) PRIMARY KEY DEFAULT NULL,--单据ID
                                            [BillType] [VARCHAR](100) DEFAULT '',--	单据类型枚举
                                            [SourceBillType] [VARCHAR](100) DEFAULT '',--源单据类型枚举
                                            [SourceBillID] [VARCHAR](100) DEFAULT '',--源单据ID
                                            [BillDate] [VARCHAR](100) DEFAULT '',--单据日期
                                            [CheckMode] [VARCHAR](100) DEFAULT '',--验收模式枚举
                                            [CheckUserID] [VARCHAR](100) DEFAULT '',--	验收人ID
                                            [CheckDate] [VARCHAR](100) DEFAULT '',--验收日期
                                            [Status] [INT] DEFAULT 0,--单据状态：0未处理，3处理成功
                                            [CreateTime] [VARCHAR](50) DEFAULT '',--创建时间,yyyy-MM-dd HH:mm:ss
                                            [Deleted] [INT] DEFAULT 0,--是否删除：0正常，1删除
                                            [Comment] [VARCHAR](1000) DEFAULT ''--备注
                                    );
                               End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion

                    #region  送梅车验货单据单身（对应配货验收）
                    strSql = new StringBuilder();
                    // BillID gets a non-unique index, so one header's BillID can have many body
                    // rows, but no foreign key to Belrator_SendCheckBillIndex is declared.
                    // SourceQty and CheckQty are NUMERIC(28,6) with default 0.
                    strSql.AppendFormat(@"
                         IF Not exists (Select * From dbo.sysobjects where  id = object_id(N'Belrator_SendCheckBillBody') And xtype='U')
                         Begin
                            CREATE TABLE Belrator_SendCheckBillBody(
                                    [SysID] BIGINT IDENTITY(1,1) NOT NULL,--自增长ID，主键
                                    [BillID][VARCHAR](100) DEFAULT '',--单据ID
                                    [SourceDlyOrder][VARCHAR](100) DEFAULT '',--源单据明细ID
                                    [PTypeID][VARCHAR](100) DEFAULT '',--商品ID
                                    [UnitID][VARCHAR](100) DEFAULT '',--计量单位ID
                                    [UnitNum][VARCHAR](100) DEFAULT '',--单位序号
                                    [SourceQty] NUMERIC(28, 6) DEFAULT 0,--源单数量
                                    [CheckQty] NUMERIC(28, 6) DEFAULT 0,--验收数量
                                    [ColorID][VARCHAR](100) DEFAULT '',--颜色ID
                                    [SizeID][VARCHAR](100) DEFAULT '',--尺码ID
                                    [Comment][VARCHAR](1000) DEFAULT ''--备注
                            );
                            CREATE INDEX Index_SendCheckBillBody_BillID ON Belrator_SendCheckBillBody(BillID);
                        End");
                    DbHelperSQL.ExecuteSql(strSql.ToString());
                    #endregion

                    #endregion
                }






            }
            catch
            {
                // Reached for any exception thrown outside the registry step's own catch; the
                // exception is dropped, and any tables made by earlier batches remain.
                return false;
            }

            // Reached only when every ExecuteSql call returned. It does not mean each guarded
            // batch created something, since a guard that finds its table lets the batch succeed
            // while doing nothing.
            return true;
        }






    };
}
