/*
 * Builds local SQLite database files and copies data into them from a SQL Server database.
 * CreateSqliteDb and CreateSqliteDbPic have DbHelperSQLite create the file at a path, turn that
 * path into a "Data Source=" connection string, and run one CREATE script per table, returning
 * false at the first negative result. SQLServerReadToSQLite_Public and
 * SQLServerReadToSQLitePic_Public get a server helper by database name and run SELECTs, plus some
 * UPDATE, DELETE and DROP TRIGGER statements, against the server. They hand each result, with a
 * local table name and the connectstr, to SQLiteFill. The class holds no fields; the methods are
 * tied together only by the table and column names in the CREATE scripts and the SELECT aliases.
 */
using System;
using DbHelperSQLite = DBUtility.DbHelperSQLite;
using Belrator_Register = DBUtility.DBManager.Register.Belrator_Register;
using System.Data;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// Static and field-free: each method takes all it needs from its arguments, so two calls share
    /// nothing but the files and server databases they touch.
    /// </summary>
    public static class DbTable
    {
        /// <summary>
        /// 创建Sqlite数据库
        /// </summary>
        /// <param name="SqliteFileData"></param>
        /// <returns></returns>
        public static bool CreateSqliteDb(string SqliteFileData)
        {

            // blBool keeps the CreateFile result and is the value returned at the end. Every
            // failure path below returns false directly, so when the final return is reached
            // blBool is true.
            bool blBool = false;
            //先将Sqlite文件删除再生成
            blBool = DbHelperSQLite.CreateFile(SqliteFileData);

            // The parameter is reused: CreateFile above needs the bare file path, and every
            // ExecuteLSql below needs a connection string. Moving this line above CreateFile would
            // make CreateFile receive "Data Source=..." as its path. Example: "d:\m.db" becomes
            // "Data Source=d:\m.db".
            SqliteFileData = "Data Source=" + SqliteFileData; //Sqlite数据库连接字符串

            // If the file could not be made, no script runs and false is returned. The path has
            // already been turned into a connection string by then, but nothing uses it on this
            // path.
            if (!blBool) { return false; }//创建Sqlite文件失败直接跳出，不在创建表！


            // One buffer is reused for every script below; each block assigns a whole new script
            // before running it, so nothing from the previous table leaks into the next. SQLite
            // does not enforce the lengths in VARCHAR(n) or the precision in NUMERIC(p,s) used
            // throughout, so a longer string is stored whole.
            string strSQL = string.Empty;


            #region 创建SQLite表                   

            // 用户模块使用统计
            if (DbHelperSQLite.ExecuteLSql(@"CREATE TABLE Belrator_UserPortrayal (
                                            SysID    INTEGER          PRIMARY KEY AUTOINCREMENT,-- 自增长ID
                                            ZTCode   [VARCHAR] (100)  DEFAULT '',-- 模块ID
                                            ModuleID [VARCHAR] (100)  DEFAULT '',-- 模块ID
                                            UseDate  [VARCHAR] (50)   DEFAULT '',-- 使用日期：yyyy-MM-DD
                                            UseCount [INT]            DEFAULT 0,-- 使用累计使用次数
                                            Comment  [VARCHAR] (1000) DEFAULT ''-- 备注
                                        );", SqliteFileData) < 0) { return false; }

            // 用户资源
            if (DbHelperSQLite.ExecuteLSql(@"CREATE TABLE Belrator_UserLimitMain(
                                                    [SysID] INTEGER PRIMARY KEY,
                                                    [LoginID] VARCHAR(100) DEFAULT '' NOT NULL,
                                                    [LimitID] VARCHAR(100) DEFAULT '' NOT NULL,
                                                    [LimitName] VARCHAR(100) DEFAULT '',
                                                    [BillTag] INT DEFAULT 0,
                                                    [Main] INT DEFAULT 0,
                                                    [Add] INT DEFAULT 0,
                                                    [Modify] INT DEFAULT 0,
                                                    [BillEdit] INT DEFAULT 0,
                                                    [BillAccount] INT DEFAULT 0,
                                                    [BillRedAccount] INT DEFAULT 0,
                                                    [BillQuery] INT DEFAULT 0,
                                                    [BillCall] INT DEFAULT 0,
                                                    [BillShare] INT DEFAULT 0,
                                                    [BillAudit] INT DEFAULT 0,
                                                    [BillCheck] INT DEFAULT 0,
                                                    [BillPickCheck] INT DEFAULT 0,
                                                    [tag] [int]  DEFAULT 0,
                                                    [Comment] VARCHAR(1000) DEFAULT '',
                                                    [XiWaMaxTime] [varchar] (50) DEFAULT ''
                                                  );
                                     CREATE INDEX Belrator_UserLimitMain_LimitID_LoginID ON Belrator_UserLimitMain(LimitID,LoginID);", SqliteFileData) < 0) { return false; }

            //单据编辑
            if (DbHelperSQLite.ExecuteLSql(@"
                                CREATE TABLE Belrator_BillNameGrasp(
                                    [SysID] [INT] IDENTITY(1,1) NOT NULL,
                                    [Type] INT DEFAULT 0,
                                    [TypeName] [VARCHAR](50) DEFAULT '',
                                    [BillTypeID] INT DEFAULT 0,
                                    [BillType] [VARCHAR](100) DEFAULT '',
                                    [BillName] [VARCHAR](100) DEFAULT '',
                                    [IndexTable] [VARCHAR](100) DEFAULT '',
                                    [DetailTable] [VARCHAR](100) DEFAULT '',
                                    [Explain] [VARCHAR](1000) DEFAULT '',
                                    [Comment] [VARCHAR](1000) DEFAULT ''
                                );", SqliteFileData) < 0) { return false; }

            //单据收款方式
            strSQL = @"CREATE TABLE Belrator_BillPay (
SysID        INTEGER         PRIMARY KEY AUTOINCREMENT,
BillNumberID [VARCHAR] (100),
[StoredTotal] [VARCHAR](100),
[PayCode] [VARCHAR](100),
PayType      [VARCHAR] (100),
PayID        [VARCHAR] (100),
PayName      [VARCHAR] (200),
PayTotal     [VARCHAR] (100),
Comment      [VARCHAR] (600) DEFAULT ''  );
CREATE INDEX Belrator_BillPay_BillNumberID ON Belrator_BillPay ( BillNumberID);";
            // This call runs two statements, the CREATE TABLE and its CREATE INDEX, from one
            // string. A negative result returns false at once, so every table further down is
            // never made and the file keeps only the tables built so far. SysID is INTEGER PRIMARY
            // KEY AUTOINCREMENT, so SQLite numbers rows itself and never reuses a number, even
            // after deletes. The index on BillNumberID serves lookups of a bill's payment rows.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //差异下载记录
            strSQL = @"CREATE TABLE DifDloadInfoOfSelector( 
[SysID] integer PRIMARY KEY autoincRement,
[BaseTable] VARCHAR(200) DEFAULT '', 
[BaseTypeID] VARCHAR(200) DEFAULT '',
[Comment] VARCHAR(1000) DEFAULT ''
);
CREATE INDEX Index_DifDloadInfoOfSelector_BaseTable_TypeID ON DifDloadInfoOfSelector(BaseTable,BaseTypeID);";
            // The composite index on (BaseTable, BaseTypeID) helps lookups that filter on
            // BaseTable alone or on both columns. A filter on BaseTypeID alone cannot use it,
            // because SQLite uses such an index from its leftmost column.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //商品管理档案-扩展属性（档案属性表）
            strSQL = @"CREATE TABLE AssistAttribute( 
[SysID] integer PRIMARY KEY autoincRement,
[AssistTypeID] INT DEFAULT 0,
[AssistTypeName] VARCHAR(100) DEFAULT '', 
[AttributeID] INT DEFAULT 0,
[AttributeCode] VARCHAR(100) DEFAULT '',
[AttributeName] VARCHAR(100) DEFAULT '', 
[Comment] VARCHAR(1000) DEFAULT ''
);
CREATE INDEX Index_AssistAttribute_AssistTypeID ON AssistAttribute(AssistTypeID);
CREATE INDEX Index_AssistAttribute_AttributeID ON AssistAttribute(AttributeID);";
            // AssistAttribute is filled in SQLServerReadToSQLite_Public from the server table of
            // the same name, with aliases that give these column names (TypeID to AssistTypeID,
            // UserName to AttributeName, an empty Comment). The two indexes cover lookups by type
            // and by attribute separately.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //商品管理档案-扩展属性（自定义档案字段标识表）
            strSQL = @"CREATE TABLE Belrator_PTypeUserDefined( 
[SysID] INTEGER DEFAULT 0, 
[AssistTypeID] INT DEFAULT 0, 
[AssistTypeName] VARCHAR(100) DEFAULT '',
[Comment] VARCHAR(1000) DEFAULT ''
);";
            // SysID here is INTEGER DEFAULT 0 but not a primary key, so SQLite does not number it;
            // rows get the server SysID supplied by the copy, and a row inserted without SysID
            // gets 0. AssistTypeName is filled from a left join on the server and can be NULL when
            // the type has no match.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //会员卡类型绑定门店
            strSQL = @"CREATE TABLE VipCardTypeBound( 
[SysID][int] IDENTITY(1, 1) NOT NULL, 
[VipTypeID] VARCHAR(100) DEFAULT '',
[STypeID][varchar](100) DEFAULT (''), 
[Comment][varchar](300) DEFAULT (''));
CREATE INDEX Index_VipCardTypeBound_VipTypeID ON VipCardTypeBound(VipTypeID);
CREATE INDEX Index_VipCardTypeBound_STypeID ON VipCardTypeBound(STypeID);";
            // SQLite reads "[int] IDENTITY(1, 1)" as the declared type name, which gives integer
            // affinity but no automatic numbering. SysID therefore holds whatever the insert
            // supplies; the copy in SQLServerReadToSQLite_Public builds it on the server with
            // IDENTITY in a temp table. Both foreign-key columns are indexed.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //考勤时间范围
            strSQL = @" CREATE TABLE Belrator_UserKaoQinTime( 
 [TimeID][int] IDENTITY(1, 1) NOT NULL, 
 [TeamID][varchar](100) DEFAULT (''), 
 [TimeCode][varchar](100) DEFAULT (''), 
 [TimeName][varchar](300) DEFAULT (''), 
 [BeginTime][varchar](100) DEFAULT (''), 
 [EndTime][varchar](100) DEFAULT (''), 
 [Deleted][int] DEFAULT 0, 
 [Comment][nvarchar](2000) DEFAULT (''), 
 [XiWaMaxTime][varchar](100) );
 CREATE INDEX Belrator_UserKaoQinTime_TeamID ON Belrator_UserKaoQinTime(TeamID);";
            // TimeID is declared int IDENTITY(1,1) NOT NULL, so under SQLite every insert must
            // supply TimeID or fail the NOT NULL check; the copy selects TimeID from the server.
            // Only rows with Deleted='0' are copied, so a fresh file holds no deleted time ranges.
            // The index supports lookups by TeamID.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //自定义工作台抓单第一级
            strSQL = @" CREATE TABLE Belrator_WorkBenchBill( 
 [Num] [int] IDENTITY (1, 1) NOT NULL, 
 [Sort] [int] DEFAULT '0',
 [BillName] [varchar] (100),
 [FullName] [varchar] (120),
 [isHide] [int] DEFAULT '0',
 [Comment] [varchar] (150) default '' )  ;";
            // The INT columns have a text default '0'; with integer affinity SQLite stores it as
            // the integer 0. Num is IDENTITY NOT NULL, so inserts must give it a value; the copy
            // selects Num from the server.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //优先级
            strSQL = @" CREATE TABLE Belrator_PricePriority( 
[Num] [bigint] IDENTITY(1,1) NOT NULL,
 [PriceKey] [varchar] (100),
[PriceName] [varchar](120) NULL,
[Sort] [nvarchar](120) NULL,
[Comment] [nvarchar](200) NULL)";
            // Sort is declared nvarchar, so it has text affinity and an ORDER BY Sort compares
            // text: a row with Sort "10" comes before one with "2". Any code that orders
            // priorities by this column gets that order unless it casts.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //权限组
            strSQL = @" CREATE TABLE Belrator_LimitGroup( 
 [Num] [int] IDENTITY (1, 1) NOT NULL, 
 [Id] [varchar](100) NULL, 
 [LimitCode] [varchar] (100),
 [LimitName] [varchar] (120),
 [isDelete] [int] DEFAULT '0',
 [Comment] [varchar] (150) default '' , 
 [xiwamaxtime] [varchar](1000) NULL ) ;";
            // Num is IDENTITY NOT NULL under SQLite, which means an insert has to supply Num.
            // SQLServerReadToSQLite_Public does not target this table.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //权限组明细
            strSQL = @" CREATE TABLE Belrator_LimitGroupSet( 
[Num] [bigint] IDENTITY(1,1) NOT NULL,
[LimitId] [varchar](120) NULL,
[Sort] [varchar](120) NULL,
[SortName] [varchar](120) NULL,
[LimitType] [nvarchar](120) NULL,
[LimitName] [nvarchar](120) NULL,
[LimitValue] [int] NULL,
[Deleted] [int] NULL,
[Comment] [nvarchar](150) NULL,
[xiwamaxtime] [varchar](1000) NULL );";
            // No index is built for this table. Rows link to Belrator_LimitGroup only through
            // LimitId, and a lookup on it scans the table.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //车间
            strSQL = @" CREATE TABLE WorkShop( 
[TypeID_] [varchar](1200) NULL,
[ParID] [varchar](1200) NULL,
[Leveal] [varchar](1200) NULL,
[Sonnum] [varchar](1200) NULL,
[Soncount] [nvarchar](1200) NULL,
[UserCode] [nvarchar](1200) NULL,
[FullName] [nvarchar](1200) NULL,
[NamePy] [nvarchar](1200) NULL,
[Comment] [nvarchar](1200) NULL,
[Tag] [int]  DEFAULT 0,
[xiwamaxtime] [varchar](1000) NULL );";
            // TypeID_, ParID, Leveal, Sonnum and Soncount are the same tree columns used by PType,
            // SType, AType and other archive tables below. Here they are all text, so numeric
            // comparisons on Leveal or Sonnum need a cast.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //上传图片
            strSQL = @" CREATE TABLE Belrator_UpLoadImage( 
 [Num] [int] IDENTITY (1,1)  ,  
 [BillId] [nvarchar](150),
 [BranchID] [nvarchar](150) DEFAULT (''), 
 [BranchName] [nvarchar](150) DEFAULT (''), 
 [billdate] [nvarchar](150) DEFAULT (''),
 [DeviceID] [nvarchar](150) DEFAULT (''),
 [GPS] [nvarchar](150) DEFAULT (''),
 [etypeid] [nvarchar](150) DEFAULT (''),
 [ETypeName] [nvarchar](150) DEFAULT (''), 
 [Address] [nvarchar](150) DEFAULT (''), 
 [COMMENT] [nvarchar](150) DEFAULT (''),
 [deleted] [nvarchar](150) DEFAULT ('0'),
 [isstop] [nvarchar](150) DEFAULT ('0'),
 [zt] [nvarchar](150) DEFAULT (''),
 [obgate1] [nvarchar](150) DEFAULT (''),
 [obgate2] [nvarchar](150) DEFAULT ('')
 );";
            // deleted and isstop are text columns with default '0'. Filters must compare them to
            // the string '0'. The image rows for a bill sit in Belrator_UpLoadImage_list, matched
            // by BillId.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //客户商品报警信息
            strSQL = @" CREATE TABLE [Belrator_CusPtypeAlarmSetting] (  
 [Nub]  [int] IDENTITY (1, 1)   ,   
 [BillNumberID]  [varchar] (100) default '' ,  
 [Btypeid] [varchar] (100) default '' ,  
 [deleted]  [varchar] (100) default '0' ,  
 [isstop]  [varchar] (100) default '0' ,  
 [obligate]  [varchar] (100) default '' );  ";
            // Header table for the customer-goods alarm settings. Its rows match the child table
            // created next through BillNumberID. Neither table has an index, so joins between them
            // scan.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //客户商品报警信息子表
            strSQL = @" CREATE TABLE [Belrator_CusPtypeAlarmSetting_list] (  
 [Nub]  [int] IDENTITY (1, 1)  ,   
 [BillNumberID]  [varchar] (100) default '' ,  
 [Ptypeid] [varchar] (100) default '' ,  
 [unitid]  [varchar] (100) default '' ,  
 [unitname]  [varchar] (100) default '' ,  
 [Max]  [varchar] (100) default '' ,  
 [min]  [varchar] (100) default '' ,  
 [deleted]  [varchar] (100) default '0' ,  
 [isstop]  [varchar] (100) default '0' ,  
 [obligate]  [varchar] (100) default '' );  ";
            // Child rows keep Max and min as text, so any comparison of stock against them needs a
            // numeric cast. Both tables are copied whole from the server tables of the same names.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //考勤用户
            strSQL = @" CREATE TABLE Belrator_userkaoqindata( 
 [Num] [int] IDENTITY (1, 1)  , 
 [Kaoqinloginid] [varchar] (150),
 [Xiwamaxtime] [varchar] (150),
 [TeamID] [varchar] (100) DEFAULT '' ,
 [Kaoqinname] [varchar] (150) default '' );  
 CREATE INDEX Belrator_UserKaoQinData_TeamID ON Belrator_UserKaoQinData(TeamID);";
            // The index names the table Belrator_UserKaoQinData while the table is created as
            // Belrator_userkaoqindata. SQLite matches table names case-insensitively, so the index
            // lands on this table. The copy fills Num, Kaoqinloginid, Xiwamaxtime, Kaoqinname and
            // TeamID.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //考勤日期
            strSQL = @" CREATE TABLE Belrator_userkaoqindate( 
 [Num] [int] IDENTITY (1, 1) , 
 [KaoqinDate] [varchar] (150),
 [Xiwamaxtime] [varchar] (150),
 [Type] [varchar] (150) default '' )  ";
            // The copy fills this table from the server table of the same name with all four
            // columns.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //考勤清单设置
            strSQL = @" CREATE TABLE belrator_userkaoqinset( 
 [Num] [int] IDENTITY (1, 1)  , 
 [KaoqinWeeks] [varchar] (150),
 [KaoqinEndTime] [varchar] (150),
 [KaoqinLAteTime] [varchar] (150),
 [KaoqinLAteTime2] [varchar] (150),
 [KaoqinoverTime] [varchar] (150),
 [KaoqinoverTime2] [varchar] (150),
 [Kaoqincompanyaddress] [varchar] (150),
 [Kaoqincompanylat] [varchar] (150),
 [Kaoqinrange] [varchar] (150),
 [IfPhoto] [varchar] (150),
 [Xiwamaxtime] [varchar] (150),
 [TeamID] [varchar] (150),
 [TeamCode] [varchar] (150),
 [TeamName] [varchar] (150),
 [Deleted] [varchar] (150),
 [KaoqinBeginTime] [varchar] (150) default ('') );  
 CREATE INDEX Belrator_UserKaoQinSet_TeamID ON Belrator_UserKaoQinSet(TeamID);";
            // As with the attendance user table, the index's mixed-case table name reaches
            // belrator_userkaoqinset because SQLite ignores case in table names. The copy keeps
            // only server rows with Deleted='0', so Deleted is '0' in every copied row.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //客户签到
            strSQL = @" CREATE TABLE Belrator_BtypeCusLode( 
 [Num] [int]    ,  
 [Btypeid] [nvarchar](100) DEFAULT (''),
 [Lodeid] [nvarchar](500) DEFAULT (''), 
 [MonSignNum] [nvarchar](500) DEFAULT (''), 
 [loginid] [nvarchar](500) DEFAULT (''),
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [Deleted] [nvarchar](400) DEFAULT ('0')
 );";
            // Num is a plain int with no key or numbering. The copy supplies it from the server
            // and keeps only rows with Deleted='0'.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //业务员轨迹
            strSQL = @" CREATE TABLE [Belrator_BtypeLode] ( 
 [Num]  [int]    ,   
 [UserCode] [nvarchar](60) DEFAULT (''),
 [FullName] [nvarchar](60) DEFAULT (''),
 [Comment] [nvarchar] (500)  default '' ,
 [ETypeId] [varchar] (100) default '' ,  
 [Date] [varchar] (100) default '' ,  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [obligate1]  [varchar] (100) default '' ,  
 [obligate2]  [varchar] (100) default '' ,  
 [obligate3] [varchar] (100) default '' ,  
 [obligate4]  [varchar] (100) default '' ,  
 [obligate5]  [varchar] (100) default '' ,  
 [obligate6]  [varchar] (100) default '' );  ";
            // The copy keeps only trail rows whose ETypeId matches an active, non-deleted server
            // user. UserCode and FullName come from the server join, so these rows hold the user's
            // values at copy time.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //单据权限
            strSQL = @" CREATE TABLE [Belrator_UserRight] ( 
 [Num]  [int]    ,   
 [LoginID] [nvarchar](60) DEFAULT (''),
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [RightID]  [varchar] (100) default '' );  ";
            // The copy fills Num, LoginID, RightID and xiwamaxtime from the server. tag is not
            // selected.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //业务员-自动签到配置
            strSQL = @" CREATE TABLE Belrator_AutoSignSet( 
 [Num] [int]    ,  
 [BillNumberID] [nvarchar](100) DEFAULT (''),
 [SignBeginDate] [nvarchar](500) DEFAULT (''), 
 [SignEndDate] [nvarchar](500) DEFAULT (''),
 [SignWeeks] [nvarchar](500) DEFAULT (''),
 [Loginname] [nvarchar](1000) DEFAULT (''),
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [Loginid] [nvarchar](1000) DEFAULT ('')
 );";
            // The copy's select has no Num column; the other six data columns and xiwamaxtime come
            // from the server table of the same name.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //客户类型
            strSQL = @" CREATE TABLE [Belrator_CustomerSetType] (  
 [Nub]  [int] IDENTITY (1, 1)  ,   
 [TypeId_] [varchar] (1000) default '' ,  
 [fullname]  [varchar] (1000) default '' ,  
 [TypeImage]  image ,  
 [comment]  [varchar] (1000) default '' ,  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [deleted]  [varchar] (1000) default '0' ,  
 [obligate1]  [varchar] (100) default '' );  ";
            // TypeImage is copied as the server returns it. deleted is text with default '0'.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //客户附属类型
            strSQL = @" CREATE TABLE [Belrator_CustomerUnionType] (  
 [Nub]  [int]    ,   
 [BTypeid] [varchar] (1000) default '' ,  
 [TypeID]  [varchar] (1000) default '' ,  
 [comment]  [varchar] (1000) default '' ,  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [obligate1]  [varchar] (100) default '' );  ";
            // The copy fills BTypeid, TypeID, comment, obligate1 and xiwamaxtime. Nub is not
            // selected.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //消息通知
            strSQL = @" CREATE TABLE notification( 
 [id] [int] IDENTITY (1, 1)  ,
 [msg_id] [nvarchar](3000) DEFAULT (''),
 [title] [nvarchar](3000) DEFAULT (''), 
 [activity] [nvarchar](3000) DEFAULT (''),
 [notificationActionType] [nvarchar](3000) DEFAULT (''),
 [update_time] [nvarchar](3000) DEFAULT (''),
 [content] text,
 [json] [nvarchar](3000) DEFAULT ('')
 );";
            // SQLServerReadToSQLite_Public does not target this table, so a new file starts with
            // it empty. content is declared text and has no default, unlike the other columns.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //考勤记录
            strSQL = @" CREATE TABLE KaoQin( 
 [Num] [int] IDENTITY (1, 1) NOT NULL ,
 [Name] [nvarchar](3000) DEFAULT (''),
 [Time] [nvarchar](3000) DEFAULT (''), 
 [Date] int,
 [Times] int,
 [Type] [nvarchar](3000) DEFAULT ('')
 );";
            // Date and Times are plain int while the rest are text. Num is IDENTITY NOT NULL, so
            // inserts have to supply Num.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //列宽设置
            strSQL = @" CREATE TABLE Belrator_ColumnsWidth( 
 [Num] [int] IDENTITY (1,1),  
 [BillId] [nvarchar](150),
 [ColumnName] [nvarchar](150) DEFAULT (''),
 [ColumnCValue] [nvarchar](150) DEFAULT (''),
 [IfShow] [nvarchar](150) DEFAULT (''),
 [ImgIn] [varchar] (200)  default '' , 
 [ImageTypename] [varchar] (200)  default '' , 
 [COMMENT] [nvarchar](150) DEFAULT (''),
 [deleted] [nvarchar](150) DEFAULT (''),
 [isstop] [nvarchar](150) DEFAULT ('')
 );";
            // SQLServerReadToSQLite_Public does not target this table, so a new file starts with
            // it empty.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //上传图片明细
            strSQL = @" CREATE TABLE Belrator_UpLoadImage_list( 
 [Num] [int] IDENTITY (1,1),  
 [BillId] [nvarchar](150),
 [ImageTypeID] [nvarchar](150) DEFAULT (''),
 [DetailRowID] [nvarchar](150) DEFAULT (''),
 [Times] [nvarchar](150) DEFAULT (''),
 [ImgIn] [varchar] (200)  default '' , 
 [ImageTypename] [varchar] (200)  default '' , 
 [COMMENT] [nvarchar](150) DEFAULT (''),
 [deleted] [nvarchar](150) DEFAULT ('0'),
 [isstop] [nvarchar](150) DEFAULT ('0')
 );";
            // Image rows belong to a bill through BillId and to a detail line through DetailRowID.
            // deleted and isstop default to the string '0'.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //促销单主表
            strSQL = @" CREATE TABLE [Belrator_PromoRule] (  
 [Nub]  [int]   ,   
 [BillNumberID]  [varchar] (500) default '' ,  
 [BillCode] [varchar] (500) default '' ,  
 [PromoName]  [varchar] (100) default '' ,  
 [PromoType] [varchar] (100) default '' ,  
 [Loginid]  [varchar] (100) default '' ,  
 [CreateDate]  [varchar](100) DEFAULT '',  
 [StartDate]  [varchar] (100) default '' ,  
 [EndDate] [varchar] (100) default '' ,  
 [PromoDays]  [varchar] (100) default '' ,  
 [PromoDayDetail]  [varchar] (100) default '0' ,  
 [StartTime]  [varchar] (100) default '0' ,  
 [EndTime]  [varchar] (100) default '' ,  
 [PromoPtypeQty] [varchar] (100) default '' ,  
 [Commet]  [varchar] (500) default '' ,  
 [deleted]  [varchar] (500) default '0' ,  
 [isstop]  [varchar] (500) default '0' ,  
 [PConfig]  [varchar] (500) default '0' ,  
 [BConfig]  [varchar] (500) default '0' ,  
 [SConfig]  [varchar] (500) default '0' ,  
 [EConfig]  [varchar] (500) default '0' ,  
 [obligate2]  [varchar] (100) default '' ,  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [obligate3] [varchar] (100) default '' ,  
 [obligate4]  [varchar] (100) default '' ,  
 [obligate5]  [varchar] (100) default '' ,  
 [obligate6]  [varchar] (100) default '' );  
 create index Belrator_PromoRule_BillNumberID  on Belrator_PromoRule(BillNumberID);";
            // Header of a promotion. The child tables created next (_list, PromoStock, PromoBtype,
            // PromoEtype, PromoPtype) all carry BillNumberID and each indexes it, so any of them
            // can be joined back to this header without a scan.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //促销单详细
            strSQL = @" CREATE TABLE [Belrator_PromoRule_list] (  
 [Nub]  [int]    ,   
 [BillNumberID]  [varchar] (500) default '' ,  
 [PromoPrice]  [varchar] (100) default '' ,  
 [BuyCoditionQty] [varchar] (100) default '' ,  
 [GiftId]  [varchar] (100) default '' ,  
 [GiftUsercode]  [varchar] (100) default '' ,  
 [GiftFullname]  [varchar](100) DEFAULT '',  
 [GiftQty]  [varchar] (100) default '' ,  
 [Commet]  [varchar] (500) default '' ,  
 [unitid]  [varchar] (500) default '' ,  
 [unitname]  [varchar] (500) default '' ,  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [obligate2]  [varchar] (100) default '' ,  
 [obligate3] [varchar] (100) default '' ,  
 [obligate4]  [varchar] (100) default '' ,  
 [obligate5]  [varchar] (100) default '' ,  
 [obligate6]  [varchar] (100) default '' );  
 create index Belrator_PromoRule_list_BillNumberID  on Belrator_PromoRule_list(BillNumberID);
 create index Belrator_PromoRule_list_GiftId  on Belrator_PromoRule_list(GiftId);";
            // Besides BillNumberID, GiftId is indexed, so a lookup of the promotions that give
            // away a given item does not scan. The copy fills the price, condition, gift and unit
            // columns from the server.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //促销单选择仓库
            strSQL = @" CREATE TABLE [Belrator_PromoStock] (  
 [Nub]  [int]    ,   
 [BillNumberID]  [varchar] (500) default '' ,  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [Type] [varchar] (50),
 [KtypeID]  [varchar] (100) default '' );  
 create index Belrator_PromoStock_BillNumberID  on Belrator_PromoStock(BillNumberID);
 create index Belrator_PromoStock_KtypeID  on Belrator_PromoStock(KtypeID);";
            // The copy keeps only server rows with type='0' and writes the constant '0' into the
            // local Type column, so every copied warehouse row has Type '0'.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //促销单客户
            strSQL = @" CREATE TABLE [Belrator_PromoBtype] (  
 [Nub]  [int]   ,   
 [BillNumberID]  [varchar] (500) default '' ,  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [Type] [varchar] (50),
 [BtypeID]  [varchar] (100) default '' );  
 create index Belrator_PromoBtype_BillNumberID  on Belrator_PromoBtype(BillNumberID);
 create index Belrator_PromoBtype_BtypeID  on Belrator_PromoBtype(BtypeID);";
            // The copy keeps only server rows with type='0' and copies type itself, so the local
            // Type column is '0' on every copied row.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //促销单选择人员
            strSQL = @" CREATE TABLE [Belrator_PromoEtype] (  
 [Nub]  [int]  ,   
 [BillNumberID]  [varchar] (500) default '' ,  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [Type] [varchar] (50),
 [EtypeID]  [varchar] (100) default '' );  
 create index Belrator_PromoEtype_BillNumberID  on Belrator_PromoEtype(BillNumberID);
 create index Belrator_PromoEtype_EtypeID  on Belrator_PromoEtype(EtypeID);";
            // The copy keeps only server rows with type='0', the same filter as the warehouse and
            // customer tables. EtypeID is indexed for lookups of the promotions open to one
            // person.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //货品促销明细
            strSQL = @" CREATE TABLE [Belrator_PromoPtype] (  
 [Nub]  [int]  ,   
 [BillNumberID]  [varchar] (500) default '' ,  
 [price]  [varchar] (500) default '' ,  
 [unitid]  [varchar] (500) default '' ,  
 [unitname]  [varchar] (500) default '' ,  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [qty]  [varchar] (500) default '' ,  
 [comment]  [varchar] (500) default '' ,  
 [PtypeID]  [varchar] (100) default '' );  
 create index Belrator_PromoPtype_BillNumberID  on Belrator_PromoPtype(BillNumberID);
 create index Belrator_PromoPtype_PtypeID  on Belrator_PromoPtype(PtypeID);";
            // Item lines of a promotion. PtypeID is indexed so the promotions that cover one item
            // can be found without a scan. price and qty are text and need a cast before
            // arithmetic.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //签到类型
            strSQL = @"  CREATE TABLE [Belrator_SignType]( 
 [Num] [int] IDENTITY (1, 1) ,  
 [TypeId] [nvarchar](150),
 [Typeusercode] [nvarchar](150),
 [Typename] [varchar] (200)  default '' , 
 [COMMENT] [nvarchar](150) DEFAULT (''),
 [deleted] [nvarchar](150) DEFAULT ('0'),
 [isstop] [nvarchar](150) DEFAULT ('0'),
 [obgate1] [nvarchar](150) DEFAULT (''),
 [obgate2] [nvarchar](150) DEFAULT ('')
 );";
            // The copy keeps only server rows with deleted='0'. isstop is copied as stored, so
            // stopped types can still arrive.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //我跟进的客户
            strSQL = @" CREATE TABLE [Belrator_MyCustomerNetwork] (  
 [Nub]  [int] IDENTITY (1, 1)  ,   
 [BillNumberID]  [varchar] (100) default '' ,  
 [LoginID] [varchar] (100) default '' ,  
 [LoginName]  [varchar] (100) default '' ,  
 [CustomID] [varchar] (100) default '' ,  
 [CustomName]  [varchar] (100) default '' ,  
 [tel]  [varchar](100) DEFAULT '',  
 [address]  [varchar] (100) default '' ,  
 [longitude] [varchar] (100) default '' ,  
 [latitude]  [varchar] (100) default '' ,  
 [deleted]  [varchar] (100) default '0' ,  
 [Typeid]  [varchar](8000) DEFAULT '',  
 [Person]  [varchar] (8000) default '' ,  
 [isstop]  [varchar] (100) default '0' ,  
 [Comment]  [varchar] (100) default '' ,  
 [obligate] [varchar] (100) default '' ,  
 [obligate1]  [varchar] (100) default '' ,  
 [obligate2]  [varchar] (100) default '' ,  
 [obligate3] [varchar] (100) default '' ,  
 [obligate4]  [varchar] (100) default '' ,  
 [obligate5]  [varchar] (100) default '' ,  
 [obligate6]  [varchar] (100) default '' );  ";
            // The copy keeps only rows with deleted='0' and isstop='0'. Typeid and Person are
            // declared wide (8000), but SQLite does not enforce the size.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //跟踪信息
            strSQL = @" CREATE TABLE [Belrator_MyCustomerCommunicate] (  
 [Nub]  [int] IDENTITY (1, 1)  ,   
 [LoginID] [varchar] (1500) default '' ,  
 [CustomName]  [varchar] (1500) default '' ,  
 [tel]  [varchar](100) DEFAULT '',  
 [Person]  [varchar] (8000) default '' ,  
 [Content]  [varchar] (8000) default '' ,  
 [Date]  [varchar] (1000) default '' );  ";
            // The copy fills this table whole from the server table of the same name.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //行业类型
            strSQL = @" CREATE TABLE [Belrator_IndustryType] (  
 [Nub]  [int] IDENTITY (1, 1) ,   
 [TypeName]  [varchar] (1000) default '' ,  
 [deleted]  [varchar] (500) default '0' ,  
 [isstop]  [varchar] (500) default '0' );  ";
            // The copy keeps only rows where both deleted and isstop are '0'.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //考勤签到
            strSQL = @" CREATE TABLE [Belrator_Attendance] (  
 [Nub]  [int] IDENTITY (1, 1) ,   
 [EmployeeID]  [varchar] (100) default '' ,  
 [EmployeeName]  [varchar] (100) default '' ,  
 [DepartmentID] [varchar] (100) default '' ,  
 [DepartmentName]  [varchar] (100) default '' ,  
 [SignType]  [varchar](100) DEFAULT '',  
 [Time]  [varchar] (100) default '' ,  
 [EndTime]  [varchar](100) DEFAULT '',  
 [longitude] [varchar] (100) default '' ,  
 [latitude]  [varchar] (100) default '' ,  
 [Address]  [varchar] (100) default '' ,  
 [Accuracy]  [varchar] (100) default '' ,  
 [Comment]  [varchar] (100) default '' ,  
 [obligate] [varchar] (100) default '' ,  
 [obligate1]  [varchar] (100) default '' ,  
 [obligate2]  [varchar] (100) default '' ,  
 [obligate3] [varchar] (100) default '' ,  
 [obligate4]  [varchar] (100) default '' ,  
 [obligate5]  [varchar] (100) default '' ,  
 [obligate6]  [varchar] (100) default '' );  ";
            // The copy fills this table from the server table of the same name, with the identity,
            // employee, department, time, location and comment columns. Accuracy and the obligate
            // columns are not selected.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //离线签到数据
            strSQL = @" CREATE TABLE UnLineData( 
 [Nub] [bigint] IDENTITY (1, 1) ,  
 [EmployeeID]  [varchar](100) DEFAULT (''),  
 [EmployeeName]  [varchar](100) DEFAULT (''),  
 [DepartmentID]  [varchar](100) DEFAULT (''),  
 [DepartmentName]  [varchar](100) DEFAULT (''),  
 [Time]  [varchar](20) DEFAULT (''),  
 [longitude]  [varchar](20) DEFAULT (''),  
 [latitude]  [varchar](20) DEFAULT (''),  
 [Address]  [varchar](200) DEFAULT (''),  
 [Accuracy]  [varchar](20) DEFAULT (''),  
 [OnLineType]  [varchar](20) DEFAULT (''),  
 [QianType]  [varchar](20) DEFAULT (''),  
 [SignTimeCount]  [varchar](100) DEFAULT (''),  
 [Comment]  [varchar](100) DEFAULT (''),  
 [LodeID]  [varchar](100) DEFAULT (''),  
 [obligate]  [varchar](100) DEFAULT (''),  
 [obligate1]  [varchar](100) DEFAULT (''),  
 [obligate2]  [varchar](100) DEFAULT (''),  
 [obligate3]  [varchar](100) DEFAULT (''),  
 [obligate4]  [varchar](100) DEFAULT (''),  
 [obligate5] [varchar](100) DEFAULT (''),  
 [obligate6]  [varchar](100) DEFAULT ('')  
 );  ";
            // SQLServerReadToSQLite_Public does not target this table, so a new file starts with
            // it empty.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //签到标记
            strSQL = @" CREATE TABLE [Belrator_SignMark] (  
 [LoginID_]  [varchar] (1000) default '' ,  
 [BTypeID_]  [varchar] (1000) default '' ,  
 [BTypeName] [varchar] (1000) default '' ,  
 [State]  [varchar] (1000) default '' ,  
 [IsShow] [varchar] (1000) default '' ,  
 [in_time]  [varchar] (1000) default '' ,  
 [out_time] [varchar] (1000) default '' ,  
 [Comment]  [varchar] (1000) default '' );  ";
            // SQLServerReadToSQLite_Public does not target this table. Every column is text with
            // an empty default.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //工作签到
            strSQL = @" CREATE TABLE [Belrator_WorkSign] (  
 [LoginID_]  [varchar] (1000) default '' ,  
 [BTypeID_]  [varchar] (1000) default '' ,  
 [BTypeName] [varchar] (1000) default '' ,  
 [BArea]  [varchar] (1000) default '' ,  
 [State]  [varchar] (1000) default '' ,  
 [Comment ] [varchar] (1000) default '' ,  
 [in_time]  [varchar] (1000) default '' ,  
 [out_time]  [varchar] (1000) default '' ,  
 [in_deviation] [varchar] (1000) default '' ,  
 [in_location]  [varchar] (1000) default '' );  ";
            // SQLServerReadToSQLite_Public does not target this table.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //图片类型
            strSQL = @" CREATE TABLE Belrator_ImageType( 
 [Num] [int] IDENTITY (1, 1)  ,  
 [TypelId] [nvarchar](150),
 [Typeusercode] [nvarchar](150),
 [Typename] [varchar] (200)  default '' , 
 [COMMENT] [nvarchar](150) DEFAULT (''),
 [sysType] [nvarchar](150) DEFAULT (''),
 [deleted] [nvarchar](150) DEFAULT ('0'),
 [isstop] [nvarchar](150) DEFAULT ('0')
 );";
            // The copy skips the server row whose TypelId is '00000' and orders the rest by
            // deleted, so rows with deleted '0' come ahead of others in the result set.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //商品
            strSQL = @" CREATE TABLE PType( 
 [STypeID_] [varchar](100)  default '',
 [TypeID_] [nvarchar](60),   
 [ParID] [nvarchar](60), 
 [Leveal] [nvarchar](10),
 [Sonnum] [nvarchar](10), 
 [Soncount] [nvarchar](10), 
 [UserCode] [nvarchar](60) DEFAULT (''),
 [FullName] [nvarchar](60) DEFAULT (''),  
 [BarCode] [nvarchar](60)  DEFAULT (''),  
 [Standard] [nvarchar](60) DEFAULT (''),  
 [Type] [nvarchar](60) DEFAULT (''),  
 [Area] [nvarchar](60) DEFAULT (''),  
 [NamePy] [nvarchar](60) DEFAULT (''),  
 [Unit1] [nvarchar](60) DEFAULT (''),  
 [ColorIdList] [nvarchar](200) DEFAULT (''),  
 [SizeIdList] [nvarchar](200) DEFAULT (''),  
 [UseLifeDay] [Numeric](6,0), 
 [PerMitNo] [nvarchar](200), 
 [Imagestr] [nvarchar](200), 
 [IssueDate] [nvarchar](200), 
 [HaveStandard] [nvarchar](200), 
 [NoStandard] [nvarchar](200), 
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [SizeGroupid] [nvarchar](200), 
 [ColorGroupid] [nvarchar](200),  
 [tag] [int]  DEFAULT 0,
 [Vendor] [nvarchar](1000)  ,
 [RowIndex] [int], 
 [Comment] [nvarchar](150) DEFAULT (''), 
 [BTypeID_] [nvarchar](50) , 
 [BarPlan] [nvarchar](100),
[DifDload] INT DEFAULT 0,
[UserDefined1] INT DEFAULT 0, 
[UserDefined2] INT DEFAULT 0, 
[UserDefined3] INT DEFAULT 0, 
[UserDefined4] INT DEFAULT 0, 
[UserDefined5] INT DEFAULT 0, 
[UserDefined6] INT DEFAULT 0);
 create index PType_Index  on PType(TypeID_);
 create index PType_Indexcode  on PType(UserCode);
 create index PType_Index1 on PType(ParID);";
            // Goods archive. Three indexes serve lookups by internal id (TypeID_), by user code
            // and by parent id (ParID) for tree browsing. DifDload and UserDefined1 to
            // UserDefined6 are INT flags defaulting to 0.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //http单据主表
            strSQL = @" CREATE TABLE Belrator_HttpBillindex( 
 [Num] [int] IDENTITY (1, 1)  ,  
 [BillId] [nvarchar](150),
 [Billhttpname] [nvarchar](150),
 [BTypeid] [nvarchar](150) DEFAULT (''), 
 [BillDate] [nvarchar](150) DEFAULT (''),
 [BillArriveDate] [nvarchar](150) DEFAULT (''),
 [Etypeid] [nvarchar](150) DEFAULT (''),
 [comment] [nvarchar](150) DEFAULT (''),
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [deleted] [nvarchar](150) DEFAULT ('0'),
 [isstop] [nvarchar](150) DEFAULT ('0')
 );";
            // Header of an http bill. The copy keeps only rows with deleted='0'.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //http单据子表
            strSQL = @" CREATE TABLE Belrator_HttpBillindex_list( 
 [Num] [int] IDENTITY (1, 1)  ,  
 [BillId] [nvarchar](150),
 [PTypeid] [nvarchar](150) DEFAULT (''), 
 [httpprice] [nvarchar](150) DEFAULT (''), 
 [httpqty] [nvarchar](150) DEFAULT (''), 
 [comment] [nvarchar](150) DEFAULT (''),
 [deleted] [nvarchar](150) DEFAULT ('0'),
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [isstop] [nvarchar](150) DEFAULT ('0')
 );";
            // Lines of an http bill, matched to the header by BillId. The copy keeps only rows
            // with deleted='0'; httpprice and httpqty are text.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //客户拜访计划单
            strSQL = @" CREATE TABLE Belrator_EmBaiCusPlan( 
 [Num] [int] IDENTITY (1, 1)  ,  
 [BillId] [nvarchar](150),
 [ETypeid] [nvarchar](150) DEFAULT (''), 
 [Name] [nvarchar](150) DEFAULT (''), 
 [ETypeName] [nvarchar](150) DEFAULT (''), 
 [BillDate] [nvarchar](150) DEFAULT (''),
 [EndDate] [nvarchar](150) DEFAULT (''),
 [LoginID] [nvarchar](150) DEFAULT (''),
 [Address] [nvarchar](150) DEFAULT (''),
 [comment] [nvarchar](150) DEFAULT (''),
 [deleted] [nvarchar](150) DEFAULT ('0'),
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [isstop] [nvarchar](150) DEFAULT ('0')
 );";
            // Header of a visit plan. The copy fills num, BillId, ETypeid, Name, ETypeName,
            // BillDate, comment, deleted, isstop and xiwamaxtime.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //客户拜访计划单明细
            strSQL = @" CREATE TABLE Belrator_EmBaiCusPlan_list( 
 [Num] [int] IDENTITY (1, 1)  ,  
 [BillId] [nvarchar](150),
 [Customerid] [nvarchar](150) DEFAULT (''), 
 [CustomerName] [nvarchar](150) DEFAULT (''), 
 [Address] [nvarchar](150) DEFAULT (''),
 [Sort] [nvarchar](150) DEFAULT (''),
 [comment] [nvarchar](150) DEFAULT (''),
 [deleted] [nvarchar](150) DEFAULT ('0'),
 [isstop] [nvarchar](150) DEFAULT ('0'),
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [image] [image] NULL
 );";
            // Visit plan lines, matched by BillId. The copy includes the image column from the
            // server.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //单位
            strSQL = @" CREATE TABLE Units( 
 [Num] integer PRIMARY KEY autoincRement ,
 [UnitID_] [nvarchar](150),
 [UserCode] [nvarchar](150) DEFAULT (''), 
 [FullName] [nvarchar](150) DEFAULT (''),
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [Comment] [nvarchar](150) DEFAULT ('')
 );
 create index Units1_Indexcode  on Units(UserCode);
 Create index Units1 on Units(UnitID_);";
            // Num is INTEGER PRIMARY KEY AUTOINCREMENT, so SQLite assigns increasing ids on its
            // own and keeps them unique. The two indexes serve lookups by user code and by unit
            // id.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //价格类型
            strSQL = @" CREATE TABLE PriceType( 
 [Num] integer PRIMARY KEY autoincRement ,
 [PriceTypeID] [nvarchar](150) DEFAULT (''),
 [PriceType] [nvarchar](150),
 [PriceName] [nvarchar](150) DEFAULT (''),
 [Type] [nvarchar](150) DEFAULT (''), 
 [SaleOrBuy] [nvarchar](60) DEFAULT (''),  
 [FullName] [nvarchar](150) DEFAULT (''),
 [isDiscount] [nvarchar](150) DEFAULT ('0'),
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [Comment] [nvarchar](150) DEFAULT ('')
 );
 Create index PriceType1 on PriceType(PriceType);";
            // Indexed on PriceType, which is the key that PTypePrice.PriceType and other price
            // columns hold. isDiscount is text with default '0'.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //门店商品单位
            strSQL = @" CREATE TABLE StypePTypeUnit( 
 [stypeid] [nvarchar](150),
 [PTypeID_] [nvarchar](150),
 [UnitID_] [nvarchar](150),
 [UnitNum] [nvarchar](150),
 [UnitName] [nvarchar](150),
 [UnitRate] [nvarchar](150),
 [RateType] [nvarchar](150),
 [IsDefault] [nvarchar](150),
 [unitprice] [nvarchar](4000),
 [Comment] [nvarchar](150) DEFAULT ('')
 );
 Create index PTypeUnits1 on StypePTypeUnit(PTypeID_);
 Create index PTypeUnits2 on StypePTypeUnit(UnitID_);";
            // Store-specific version of PTypeUnit with an extra stypeid column. Lookups go through
            // the PTypeID_ and UnitID_ indexes; stypeid is not indexed.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //商品单位
            strSQL = @" CREATE TABLE PTypeUnit( 
 [PTypeID_] [nvarchar](150),
 [UnitID_] [nvarchar](150),
 [UnitNum] [nvarchar](150),
 [UnitName] [nvarchar](150),
 [UnitRate] [nvarchar](150),
 [RateType] [nvarchar](150),
 [IsDefault] [nvarchar](150),
 [unitprice] [nvarchar](4000),
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [DifDload] INT DEFAULT 0,
 [Comment] [nvarchar](150) DEFAULT ('')
 );
 Create index PTypeUnit1 on PTypeUnit(PTypeID_);
 Create index PTypeUnit2 on PTypeUnit(UnitID_);";
            // One row per unit of an item. UnitRate is text, so any quantity conversion by rate
            // must cast it.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //商品价格
            strSQL = @" CREATE TABLE PTypePrice( 
 [Num] integer PRIMARY KEY autoincRement ,
 [PTypeID_] [nvarchar](150),
 [UnitID_] [nvarchar](150),
 [PriceType] [nvarchar](150),
 [Price] [Numeric](18,4), 
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [Comment] [nvarchar](150) DEFAULT ('')
 );
 Create index PTypePrice1 on PTypePrice(PTypeID_);
 Create index PTypePrice2 on PTypePrice(UnitID_);
 Create index PTypePrice3 on PTypePrice(PriceType);";
            // One row per item, unit and price type; each of the three key columns has its own
            // index. Price is declared Numeric(18,4), which gives numeric affinity, but SQLite
            // does not round to four places.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //商品条码
            strSQL = @" CREATE TABLE PTypeBarCode( 
 [FullBarCode] [nvarchar](60),
 [PTypeID_] [nvarchar](60), 
 [UnitID_] [nvarchar](150),
 [ColorID] [nvarchar](60)  DEFAULT (''),  
 [ColorName] [nvarchar](60)  DEFAULT (''),  
 [ColorBar] [nvarchar](60)  DEFAULT (''),  
 [SizeID] [nvarchar](60)  DEFAULT (''),  
 [SizeName] [nvarchar](60)  DEFAULT (''),  
 [SizeBar] [nvarchar](60)  DEFAULT (''),  
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [DifDload] INT DEFAULT 0,
 [SysRow] [nvarchar](60), 
 [Comment] [nvarchar](150) DEFAULT ('')
 );
create index PTypeBarCode1 on PTypeBarCode(FullBarCode);
create index PTypeBarCode2 on PTypeBarCode(PTypeID_); ";
            // Barcode lookup table: the FullBarCode index lets a scanned code be found without a
            // scan, and each row points back to an item, unit, color and size.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //尺码
            strSQL = @" CREATE TABLE SIZE( 
 [SizeID] [nvarchar](60) DEFAULT (''),    
 [SizeName] [nvarchar](60) DEFAULT (''),  
 [BarCode] [nvarchar](60)  DEFAULT (''),  
 [SysRow] [nvarchar](60) DEFAULT (''),  
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [DifDload] INT DEFAULT 0,
 [Comment] [nvarchar](150) DEFAULT ('')
 );
 create index SIZE_Index on SIZE(SizeID);";
            // Size archive indexed by SizeID. DifDload defaults to 0.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //尺码组
            strSQL = @" CREATE TABLE sizegroup( 
 [sizegroupid] [nvarchar](60) DEFAULT (''),    
 [name] [nvarchar](60) DEFAULT (''),  
 [remark] [nvarchar](60)  DEFAULT (''),  
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [DifDload] INT DEFAULT 0, 
 [updatetag] [nvarchar](150) DEFAULT ('')
 );
 create index sizegroupid_Index on sizegroup(sizegroupid);";
            // Size group archive indexed by sizegroupid. Group members are kept in
            // SizeGroupRelation, created next.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //尺码组关系
            strSQL = @" CREATE TABLE SizeGroupRelation( 
 [sizegroupid] [nvarchar](60) DEFAULT (''),    
 [sizeid] [nvarchar](60) DEFAULT (''),  
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [rec] [nvarchar](150) DEFAULT ('')
 );
 create index sizegroupidq_Index on SizeGroupRelation(sizegroupid);";
            // Links size groups to sizes. Only sizegroupid is indexed, so listing a group's sizes
            // is indexed but finding the groups of one size scans.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //颜色
            strSQL = @" CREATE TABLE Color( 
 [ColorID] [nvarchar](60) DEFAULT (''),    
 [ColorName] [nvarchar](60) DEFAULT (''), 
 [BarCode] [nvarchar](60)  DEFAULT (''),  
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [DifDload] INT DEFAULT 0, 
 [SysRow] [nvarchar](60) DEFAULT (''),  
 [Comment] [nvarchar](150) DEFAULT ('')
 );
 create index Color_Index on Color(ColorID);";
            // Color archive indexed by ColorID.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //配码主表
            strSQL = @" CREATE TABLE SziePMMain( 
 [PMID] [nvarchar](60) DEFAULT (''),    
 [PMCode] [nvarchar](60) DEFAULT (''),  
 [PMName] [nvarchar](60)  DEFAULT (''),  
 [Qty] [Numeric](18,2),  
 [Comment] [nvarchar](150) DEFAULT ('')
 );
 create index SziePMMain_Index on SziePMMain(PMID);";
            // Header of a size mix, keyed by PMID through the index. The per-size quantities are
            // in SziePMDetail, created next.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //配码明细
            strSQL = @" CREATE TABLE SziePMDetail( 
 [PMID] [nvarchar](60) DEFAULT (''),    
 [SizeID] [nvarchar](60) DEFAULT (''),  
 [Qty] [Numeric](18,2),  
 [Comment] [nvarchar](150) DEFAULT ('')
 );
 create index SziePMDetail_Index on SziePMDetail(PMID);
 create index SziePMDetail_Index1 on SziePMDetail(SizeID);";
            // One row per size in a mix, indexed both by PMID and by SizeID.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //门店
            strSQL = @" CREATE TABLE SType( 
 [TypeID_] [nvarchar](50),  
 [Type] [nvarchar](50), 
 [TypeName] [nvarchar](250), 
 [ParID] [nvarchar](50), 
 [Leveal] [nvarchar](10),  
 [Sonnum] [nvarchar](10),  
 [Soncount] [nvarchar](10),  
 [UserCode] [nvarchar](60) DEFAULT (''),  
 [FullName] [nvarchar](60) DEFAULT (''),  
 [Address] [nvarchar](60) DEFAULT (''),  
 [Person] [nvarchar](60) DEFAULT (''),  
 [BranchType] [nvarchar](60) DEFAULT (''),  
 [Tel] [nvarchar](60) DEFAULT (''),  
 [MoPhone] [nvarchar](60) DEFAULT (''),  
 [NamePy] [nvarchar](60) DEFAULT (''),  
 [RetailPriceType] [nvarchar](50) DEFAULT (''),  
 [RetailDiscountType] [nvarchar](60) DEFAULT (''),  
 [SendPriceType] [nvarchar](60) DEFAULT (''),  
 [SendDiscountType] [nvarchar](60) DEFAULT (''),  
 [xiwamaxnumber] [nvarchar](150) DEFAULT ('') ,
 [tag] [int]  DEFAULT 0,
 [Comment] [nvarchar](150) DEFAULT ('')  
 );
create index SType_Indexcode  on SType(UserCode);
create index SType_Index  on SType(TypeID_);";
            // Store archive, indexed by user code and by TypeID_. The retail and send price and
            // discount types are text keys.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //收支账户
            strSQL = @" CREATE TABLE AType( 
 [STypeID_] [varchar](100) DEFAULT (''),
 [TypeID_] [nvarchar](50),  
 [ParID] [nvarchar](50), 
 [Leveal] [nvarchar](10),  
 [Sonnum] [nvarchar](10),  
 [Soncount] [nvarchar](10),  
 [UserCode] [nvarchar](60) DEFAULT (''),  
 [FullName] [nvarchar](60) DEFAULT (''),  
 [Type] [nvarchar](60) DEFAULT (''),  
 [xiwamaxnumber]  [nvarchar](150) DEFAULT ('') ,
 [tag] [int]  DEFAULT 0,
 [NamePy] [nvarchar](60) DEFAULT (''),  
 [Comment] [nvarchar](150) DEFAULT ('')  
 );
create index AType_Indexcode  on AType(UserCode);
create index AType_Index  on AType(TypeID_);";
            // Account archive with the same tree and naming columns as the income and cost-type
            // tables that follow.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //收入类型
            strSQL = @" CREATE TABLE Income( 
 [STypeID_] [varchar](100) DEFAULT (''),
 [TypeID_] [nvarchar](50),  
 [ParID] [nvarchar](50), 
 [Leveal] [nvarchar](10),  
 [Sonnum] [nvarchar](10),  
 [Soncount] [nvarchar](10),  
 [UserCode] [nvarchar](60) DEFAULT (''),  
 [FullName] [nvarchar](60) DEFAULT (''),  
 [Type] [nvarchar](60) DEFAULT (''),  
 [xiwamaxnumber]  [nvarchar](150) DEFAULT ('') ,
 [tag] [int]  DEFAULT 0,
 [NamePy] [nvarchar](60) DEFAULT (''),  
 [Comment] [nvarchar](150) DEFAULT ('')  
 );
create index Income_Indexcode  on Income(UserCode);
create index Income_Index  on Income(TypeID_);";
            // Same column layout as AType, including STypeID_ and the Type column.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //费用类型
            strSQL = @" CREATE TABLE FeiYong( 
 [ATypeID] [nvarchar](150),  
 [STypeID_] [varchar](100) DEFAULT (''),
 [TypeID_] [nvarchar](50),  
 [ParID] [nvarchar](50), 
 [Leveal] [nvarchar](10),  
 [Sonnum] [nvarchar](10),  
 [Soncount] [nvarchar](10),  
 [UserCode] [nvarchar](60) DEFAULT (''),  
 [FullName] [nvarchar](60) DEFAULT (''),  
 [xiwamaxnumber]  [nvarchar](150) DEFAULT ('') ,
 [tag] [int]  DEFAULT 0,
 [NamePy] [nvarchar](60) DEFAULT (''),  
 [Comment] [nvarchar](150) DEFAULT ('')  
 );
create index FeiYong_Indexcode  on FeiYong(UserCode);
create index FeiYong_Index  on FeiYong(TypeID_);";
            // Same layout as AType plus ATypeID, with no Type column.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //往来单位
            strSQL = @" CREATE TABLE BType(  
 [STypeID_] [varchar](100) DEFAULT (''),
 [TypeID_] [nvarchar](60),   
 [ParID] [nvarchar](60), 
 [Leveal] [nvarchar](10), 
 [Sonnum] [nvarchar](10), 
 [Soncount] [nvarchar](10), 
 [UserCode] [nvarchar](60) DEFAULT (''),
 [FullName] [nvarchar](60) DEFAULT (''),
 [IsClient] [Int] default '0' , 
 [Address] [nvarchar](60) DEFAULT (''),  
 [Area] [nvarchar](60) DEFAULT (''),
 [Tel] [nvarchar](60) DEFAULT (''),   
 [Person] [nvarchar](60) DEFAULT (''), 
 [MoPhone] [nvarchar](60) DEFAULT (''), 
 [PostCode] [nvarchar](60) DEFAULT (''), 
 [TaxNumber] [nvarchar](60) DEFAULT (''), 
 [BankName] [nvarchar](60) DEFAULT (''),  
 [BankAccount] [nvarchar](60) DEFAULT (''),  
 [Fax] [nvarchar](60) DEFAULT (''),
 [Email] [nvarchar](60) DEFAULT (''),
 [NamePy] [nvarchar](60) DEFAULT (''),  
 [PriceType] [nvarchar](60) DEFAULT (''), 
 [ARTotal] [Numeric](18,4), 
 [APTotal] [Numeric](18,4), 
 [ARLimit] [Numeric](18,4), 
 [APLimit] [Numeric](18,4), 
 [ArApDate] [nvarchar](60) DEFAULT (''), 
 [Comment] [nvarchar](150) DEFAULT (''),
 [ROWINDEX] [int] ,
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [ETypeID] [nvarchar](850) DEFAULT (''),
 [DiscountType] [nvarchar](850) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [DifDload] INT DEFAULT 0,
 [ZT] [nvarchar](150) DEFAULT ('')
 );
create index Btype_Indexcode on BType(UserCode);
create index Btype_Index on BType(TypeID_);
create index Btype_Index1 on PType(ParID);";
            // Business-partner archive. ARTotal, APTotal, ARLimit and APLimit have numeric
            // affinity; the other contact and bank fields are text with empty defaults.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //部门
            strSQL = @" CREATE TABLE Department( 
 [STypeID_] [varchar](100) DEFAULT (''),
 [TypeID_] [nvarchar](60), 
 [ParID] [nvarchar](60), 
 [Leveal] [nvarchar](10), 
 [Sonnum] [nvarchar](10), 
 [Soncount] [nvarchar](10), 
 [UserCode] [nvarchar](60) DEFAULT (''),
 [FullName] [nvarchar](60) DEFAULT (''), 
 [Person] [nvarchar](60) DEFAULT (''), 
 [Tel] [nvarchar](60) DEFAULT (''), 
 [MoPhone] [nvarchar](60) DEFAULT (''), 
 [NamePy] [nvarchar](60) DEFAULT (''), 
 [RowIndex] [int]  DEFAULT 0,
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [Comment] [nvarchar](150) DEFAULT ('')
 );
create index Department_Indexcode on Department(UserCode);
create index Department_Index on Department(TypeID_);";
            // Department archive with the tree columns, indexed by user code and TypeID_.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //职员
            strSQL = @" CREATE TABLE Employee( 
 [STypeID_] [varchar](100) DEFAULT (''),
 [IsEmployee] [numeric](3,0) default '1',
 [TypeID_] [nvarchar](50),  
 [ParID] [nvarchar](50), 
 [Leveal] [nvarchar](10),  
 [Sonnum] [nvarchar](10),  
 [Soncount] [nvarchar](10),  
 [UserCode] [nvarchar](60) DEFAULT (''),  
 [FullName] [nvarchar](60) DEFAULT (''),  
 [Tel] [nvarchar](60) DEFAULT (''),  
 [Area] [nvarchar](60) DEFAULT (''),  
 [MoPhone] [nvarchar](60) DEFAULT (''),  
 [Email] [nvarchar](60) DEFAULT (''),  
 [Birthday] [nvarchar](60) DEFAULT (''),  
 [NamePy] [nvarchar](60) DEFAULT (''),  
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [RowIndex] [int]  DEFAULT 0,
 [Comment] [nvarchar](150) DEFAULT ('')  
 );
create index Employee_Indexcode  on Employee(UserCode);
create index Employee_Index  on Employee(TypeID_);
create index Employee_Index1 on PType(ParID);";
            // IsEmployee defaults to the text '1'; with numeric affinity SQLite stores it as the
            // number 1.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //仓库
            strSQL = @" CREATE TABLE Stock( 
 [STypeID_] [varchar](100) DEFAULT (''), 
 [TypeID_] [nvarchar](60),
 [ParID] [nvarchar](60),
 [Leveal] [nvarchar](10),
 [Sonnum] [nvarchar](10),
 [Soncount] [nvarchar](10),
 [UserCode] [nvarchar](60) DEFAULT (''),
 [FullName] [nvarchar](60) DEFAULT (''), 
 [Person] [nvarchar](60) DEFAULT (''), 
 [Tel] [nvarchar](60) DEFAULT (''),
 [MoPhone] [nvarchar](60) DEFAULT (''),
 [Area] [nvarchar](60) DEFAULT (''),
 [NamePy] [nvarchar](60) DEFAULT (''),
 [BranchType] [nvarchar](60) DEFAULT (''),
 [RowIndex] [int]  DEFAULT 0,
 [xiwamaxnumber] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [Comment] [nvarchar](150) DEFAULT ('') 
 );
 create index Stock_Indexcode on Stock(UserCode);
 create index Stock_Index on Stock(TypeID_);
 create index Stock_Index1 on PType(ParID);";
            // Warehouse archive with the tree columns, indexed by user code and TypeID_.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //价格跟踪
            strSQL = @" CREATE TABLE PriceTrack(  
 [BTypeID_] [nvarchar](60) DEFAULT (''),   
 [PTypeID_] [nvarchar](60) DEFAULT (''),   
 [Ucode] [nvarchar](60) DEFAULT (''),   
 [CostPrice] [Numeric](18,6),  
 [SalePrice] [Numeric](18,6),  
 [BuyDiscount] [Numeric](18,6),  
 [SaleDiscount] [Numeric](18,6),  
 [BuyDate] [nvarchar](60) DEFAULT (''), 
 [SaleDate] [nvarchar](60)  DEFAULT ('')
 );
 create index Price_Index on PriceTrack(BTypeID_);
 create index Price_Index1 on PriceTrack(PTypeID_);";
            // Last price per partner and item; both key columns are indexed separately. The
            // Numeric(18,6) prices have numeric affinity with no enforced scale.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //服务器用户表
            strSQL = @" CREATE TABLE Belrator_User( 
 [Num]  [int]   ,   
 [STypeID_] [varchar](100) DEFAULT (''),
 [LoginId] [varchar](100) DEFAULT (''),
 [LoginName] [nvarchar](60) DEFAULT (''),  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [TypeID_] [nvarchar](60) DEFAULT (''),  
 [PassWord] [nvarchar](60) DEFAULT (''),  
 [ETypeID_] [nvarchar](60) DEFAULT (''),  
 [EFullName] [nvarchar](60) DEFAULT (''),  
 [LoginSet] [nvarchar](60) DEFAULT (''),  
 [IsStop] [nvarchar](60) DEFAULT ('0'),  
 [BindingPnoneMode] [nvarchar](1000)  ,  
 [LoginTimeControl] [nvarchar](100)  DEFAULT (''),  
 [Deleted] [nvarchar](60) DEFAULT ('0'),  
 [SysID] [nvarchar](60) DEFAULT ('') 
 );
create index Belrator_User_Indexcode on Belrator_User(LoginId);
create index Belrator_User_Index on Belrator_User(TypeID_);";
            // The copy keeps only users with IsStop '0', deleted '0' and SysType other than '8',
            // and writes SysType into the SysID column. LoginTimeControl comes through ISNULL, so
            // it is never NULL in copied rows.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //分账户用户
            strSQL = @" CREATE TABLE Belrator_DealersUser( 
 [Num]  [int]   ,   
 [STypeID_] [varchar](100) DEFAULT (''),
 [LoginId] [varchar](100) DEFAULT (''),
 [LoginName] [nvarchar](60) DEFAULT (''),  
 [xiwamaxtime] [nvarchar](150) DEFAULT (''),
 [tag] [int]  DEFAULT 0,
 [TypeID_] [nvarchar](60) DEFAULT (''),  
 [PassWord] [nvarchar](60) DEFAULT (''),  
 [ETypeID_] [nvarchar](60) DEFAULT (''),  
 [EFullName] [nvarchar](60) DEFAULT (''),  
 [LoginSet] [nvarchar](60) DEFAULT (''),  
 [IsStop] [nvarchar](60) DEFAULT ('0'),  
 [Btypeid] [nvarchar](500) DEFAULT (''),  
 [Btypename] [nvarchar](500) DEFAULT (''),  
 [BTypePriceType] [nvarchar](500) DEFAULT (''),  
 [Deleted] [nvarchar](60) DEFAULT ('0'),  
 [SysID] [nvarchar](60) DEFAULT ('') 
 );
create index Belrator_DealersUser_Index on Belrator_User(TypeID_);";
            // Same user layout plus Btypeid, Btypename and BTypePriceType. It is filled only for
            // editions whose name lacks "FZ".
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //客户资料
            strSQL = @" CREATE TABLE [Belrator_Customer] ( 
 [Num] [int] IDENTITY (1, 1)  , 
 [TypeID_] [varchar] (100) NOT NULL ,  
 [ParID] [varchar] (100) NOT NULL ,  
 [Leveal] [numeric] (5,0)  default '0' , 
 [Sonnum] [numeric] (5,0)  default '0' ,   
 [Soncount] [numeric] (5,0)  default '0' ,   
 [UserCode] [varchar] (100)  default '' ,  
 [FullName] [varchar] (160)  default '' , 
 [NamePy] [varchar] (100)  default '' , 
 [CustomerID] [varchar] (100)  default '' , 
 [ETypeID_] [varchar] (100)  default '' , 
 [AreaID_] [varchar] (100)  default '' , 
 [Rec] [varchar] (20)  default '0' , 
 [ParRec] [varchar] (20)  default '0', 
 [Address] [varchar] (200)  default '' , 
 [Tel] [varchar] (100)  default '' , 
 [Person] [varchar] (100)  default '' , 
 [Explain] [varchar] (200)  default '' ,  
 [DBTimesTamp] [TimesTamp], 
 [Comment] [varchar] (200)  default '',   
 [BtypeLode] [varchar] (200)  default '',   
 [MonSignNum] [varchar] (200)  default ''  
 );";
            // TypeID_ and ParID are NOT NULL with no default, so every insert must supply both or
            // it fails.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //指定商品库存
            strSQL = string.Empty;
            // Stock by store, warehouse, item, color and size, with batch fields (number,
            // production and valid dates, serial). Num is AUTOINCREMENT, so SQLite numbers rows.
            // The four indexes each cover one key column, so a filter on two keys uses only one
            // index.
            strSQL = @" CREATE TABLE GoodsStocks(  
[Num] integer PRIMARY KEY autoincRement ,  
[STypeID_] [varchar](100) DEFAULT (''), 
[KTypeID_] [nvarchar](60) DEFAULT (''),   
[PTypeID_] [nvarchar](60) DEFAULT (''),   
[ColorID] [nvarchar](60) DEFAULT (''),   
[SizeID] [nvarchar](60) DEFAULT (''),   
[InOutFactoryDate] [nvarchar] (120) default '' ,  
[GoodsNumber] [nvarchar] (120) default '' ,  
[ProduceDate] [nvarchar] (120) default '' ,  
[ValidDate] [nvarchar] (120) default '' ,  
[Serial] [nvarchar] (4000) default '' ,  
[GoodsOrder] [nvarchar](60) DEFAULT (''),   
[IsPrivateAdd] [nvarchar](60) DEFAULT ('0'),   
[Qty] [Float](18,6),  
[Price] [Float](18,6),  
[Total] [Float](18,6)  
); 
create index GoodsStocks_Index on GoodsStocks(KTypeID_);
create index GoodsStocks_Index1 on GoodsStocks(PTypeID_);
create index GoodsStocks_Index2 on GoodsStocks(ColorID);
create index GoodsStocks_Index3 on GoodsStocks(SizeID);";
            // Qty, Price and Total are declared Float(18,6), which gives real affinity; the size
            // arguments are not enforced.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //抓单表
            if (DbHelperSQLite.ExecuteLSql(@"CREATE TABLE [Belrator_BillIndex] (  
[Num] integer PRIMARY KEY autoincRement ,  
[BillNumberID] [varchar] (100) NOT NULL , 
[STypeID_] [varchar] (100)  default '' , 
[STypeID2_] [varchar] (100)  default '' , 
[LoginId] [varchar](100) DEFAULT (''),
[LoginName] [nvarchar](60) DEFAULT (''),  
[BillCode] [nvarchar](60) DEFAULT (''),  
[PrintCount] [nvarchar](60) DEFAULT (''),  
[UserTypeID] [varchar] (100)  default '' , 
[UserFullName] [varchar] (100)  default '' , 
[BillDate]  [varchar] (100) default '' ,  
[DeviceName] [varchar] (100)  default '' , 
[BillType] [varchar] (100)  default '' , 
[BillTypeID] [varchar] (100)  default '' ,
[BillName] [varchar] (100)  default '' , 
[LoginDate] [datetime] NULL  DEFAULT (''),   
[SaveTime] [varchar] (100) default '' , 
[BillCheckCode] VARCHAR(100) DEFAULT '', 
[BTypeID_] [varchar] (100)  default '' , 
[BTypeName] [varchar] (200)  default '' , 
[KTypeID_] [varchar] (100)  default '' , 
[KTypeName] [varchar] (100)  default '' , 
[KTypeID2_] [varchar] (100)  default '' , 
[KTypeName2] [varchar] (100)  default '' , 
[ETypeID_] [varchar] (100)  default '' , 
[ETypeName] [varchar] (100)  default '' , 
[DTypeID_] [varchar] (100)  default '' , 
[DTypeName] [varchar] (100)  default '' , 
[ArriveDate] [datetime] NULL  DEFAULT (''),   
[PreferenceMoney] [numeric] (22,8)  default '0' ,
[PayATypeID_] [varchar] (100)  default '' , 
[PayATypeName] [varchar] (100)  default '' , 
[PayMoney] [numeric] (22,8)  default '0' ,
[PriceTrack][varchar] (2) default '0',
[Comment] [varchar] (300)  default '' , 
[Deleted] [Int] default '0' ,  
[State] [numeric] (5,0)  default '0' ,  
[DetailCounts] [numeric] (12,0)   default '0' , 
[DlySumQty] [numeric] (22,8)  default '0' ,  
[IsSerial] [nvarchar] (2) default '' ,  
[CardType] VARCHAR(100) DEFAULT '',
[PriceType] VARCHAR(100) DEFAULT '',
[DiscountType] VARCHAR(100) DEFAULT '', 
[DiscountMode] VARCHAR(100) DEFAULT '', 
[VipCardNO] [varchar] (200)  default '' , 
[VipDiscount] [varchar] (200)  default '' , 
[VipBName] [varchar] (200)  default '' , 
[VipJf] [varchar] (200)  default '' , 
[VipCardPhone] [varchar] (200)  default '' , 
[StoreTotal] [varchar] (200)  default '' , 
[VipCardID] [varchar] (200)  default '' , 
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[update] [int]  DEFAULT 0,
[OrderCode] [nvarchar] (100) default '' ,
[IfEditBill] [nvarchar] (100) default '' ,
[BillImage] [varchar] (8000) default '' ,
[DlySumTotal] [numeric] (22,8)  default '0', [CargoID] varchar(1000) default ('')  ,[CargoName] varchar(1000) default ('')  , [CargoID2] varchar(1000) default ('')  ,[CargoName2] varchar(1000) default ('')  , [EditBillID] varchar(1000) default ('')  , [PosID] varchar(100) default ('')  , [PosName] varchar(1000) default ('')  ,
[Vchcode]  [nvarchar] (100) default '' ,
Explain   varchar(300) default '', 
PHID   varchar(50) default '', 
SourceBillType   varchar(100) default '', 
OrderList varchar (2000) default '',
OrderLink   varchar(50) default ('0') 
);
create index Belrator_BillIndex_Index on Belrator_BillIndex(BillNumberID);
create index Belrator_BillIndex_Vchcode on Belrator_BillIndex(Vchcode);", SqliteFileData) < 0) { return false; }

            //抓单表仓库
            if (DbHelperSQLite.ExecuteLSql(@"CREATE TABLE CargoInfo(   
[KTypeID_] [nvarchar](200),  
[TypeID_] [nvarchar](200),  
[ParID] [nvarchar](200),  
[Sonnum] [int], 
[Leveal] [int], 
[Soncount] [int], 
[UserCode] [nvarchar](60) DEFAULT (''), 
[FullName] [nvarchar](60) DEFAULT (''), 
[NamePy] [nvarchar](60) DEFAULT (''),  
[xiwamaxnumber] [nvarchar](60), 
[tag]  [varchar] (100) default '0' , 
[Comment] [nvarchar](150) DEFAULT ('') );
create index CargoInfo_Index on CargoInfo(TypeID_,KTypeID_,UserCode,FullName,NamePy);", SqliteFileData) < 0) { return false; }

            //抓单表仓位
            if (DbHelperSQLite.ExecuteLSql(@"CREATE TABLE PosInfo(   
[TypeID_] [nvarchar](60),  
[ParID] [nvarchar](60),  
[Sonnum] [int], 
[Leveal] [int], 
[Soncount] [int], 
[UserCode] [nvarchar](60) DEFAULT (''), 
[FullName] [nvarchar](60) DEFAULT (''), 
[NamePy] [nvarchar](60) DEFAULT (''),  
[KTypeID] [nvarchar](60), 
[BTypeID] [nvarchar](60), 
[Tel] [nvarchar](100), 
[Comment] [nvarchar](150) DEFAULT ('') );
create index PosInfo_Index on PosInfo(TypeID_,ParID,UserCode,NamePy,KTypeID,BTypeID);", SqliteFileData) < 0) { return false; }

            //抓单子表
            if (DbHelperSQLite.ExecuteLSql(@"CREATE TABLE [Belrator_BillIndex_List] (  
[Num] integer PRIMARY KEY autoincRement ,   
[BillNumberID] [varchar] (100) NOT NULL ,
[DetailRowID] [Int]  default '0' , 
[STypeID_] [varchar] (100)  default '' , 
[IsPayAType] [numeric] (22,8)  default '0' ,  
[PTypeID_] [varchar] (100) default '' ,  
[PTypeUserCode] [varchar] (100) default '' ,  
[PTypeName] [varchar] (100) default '' ,  
[KTypeID_] [varchar] (100)  default '' , 
[KTypeID2_] [varchar] (100)  default '' , 
[UnitID_] [varchar] (100)  default '' , 
[UintNum] [varchar] (100)  default '' , 
[UintName] [varchar] (100)  default '' , 
[UintRate] [numeric] (22,8)  default '1' ,  
[PDAQty] [numeric] (22,8)  default '0' ,  
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[update] [int]  DEFAULT 0,
[PDAPrice] [numeric] (22,8) default '0' , 
[PDADiscount] [numeric] (22,8) default '1' , 
[PDADistPrice] [numeric] (22,8) default '0' , 
[UnitPrice] [numeric] (22,8) default '0' , 
[CostPrice] [numeric] (22,8) default '0' , 
[GoodsOrder] [nvarchar] (120) default '0' , 
[StockUniqueID] [nvarchar] (3000) default '' ,  
[GoodsNumber] [nvarchar] (120) default '' ,  
[ProduceDate] [nvarchar] (120) default '' ,  
[ValidDate] [nvarchar] (120) default '' ,  
[Serial] [varchar] (8000) default '' ,  
[ColorID] [nvarchar] (100) default '' ,  
[ColorName] [nvarchar] (100) default '' ,  
[SizeID] [nvarchar] (100) default '' ,  
[SizeName] [nvarchar] (100) default '' ,  
[PriceTrack][nvarchar](2) default '0', 
[RetailPrice][nvarchar](50) default '0', 
[DlyOrder] [nvarchar] (100) default '' ,
[DetailType] [nvarchar] (100) default '' ,
[UsedType] [nvarchar] (100) default '' ,
[PromoNumberID]  [varchar] (500) default '' ,
[PromoPtype]  [varchar] (500) default '' ,  
[VipDiscount] NUMERIC(20,4) DEFAULT 100,
[BarCode]   [varchar] (500)  ,
[PromoUUID]   [varchar] (500)  ,
[SrouceQty] [Float](22,8) default '0' ,
[StockQty] [Float](22,8) default '0' ,
[DistTotal] [varchar] (500) ,
[ParBarcode]  [varchar] (500) default '' ,  
[packqty]  [varchar] (500) default '' ,  
[PreferenTotal]  [varchar] (500) default '' ,  
[OrderID] [nvarchar] (100) default '' ,
[SourceOrderBillID] [nvarchar] (100) default '' ,
[SourceOrderDlyOrder] [int]  DEFAULT 0 ,
[SourceNoticeBillID] [nvarchar] (100) default '' ,
[SourceNoticeDlyOrder] [int]  DEFAULT 0 ,
[Standard]  [varchar] (500) default '' ,  
[Type] [nvarchar] (500) default '' ,
[Comment] [varchar] (300)  default '' 
);
create index Belrator_BillIndex_List_Index on Belrator_BillIndex_List(Num);
create index Belrator_BillIndex_List_Index1 on Belrator_BillIndex_List(BillNumberID);", SqliteFileData) < 0) { return false; }

            //sysdata系统参数
            if (DbHelperSQLite.ExecuteLSql(@" CREATE TABLE Belrator_Sysdata( 
[SysID] [integer], 
[TypeClass] [varchar] (120) default '' ,
[SysValues] [Int]  default '0' , 
[TypeName] [nvarchar](120) DEFAULT (''),
[FullName] [nvarchar](120) DEFAULT (''),
[TypeValues] [nvarchar](120) DEFAULT (''),
[Comment] [nvarchar](500) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[image] varchar(8000),
[Say] [nvarchar](500) DEFAULT ('')
);
create index Belrator_Sysdata_Index on Belrator_Sysdata(TypeName);", SqliteFileData) < 0) { return false; }

            // Belrator_DealersSysdata has the same columns as Belrator_Sysdata. The "Sysdata系统参数2"
            // fill in SQLServerReadToSQLite_Public selects the same column list for both tables.
            if (DbHelperSQLite.ExecuteLSql(@" CREATE TABLE Belrator_DealersSysdata( 
[SysID] [integer], 
[TypeClass] [varchar] (120) default '' ,
[SysValues] [Int]  default '0' , 
[TypeName] [nvarchar](120) DEFAULT (''),
[FullName] [nvarchar](120) DEFAULT (''),
[TypeValues] [nvarchar](120) DEFAULT (''),
[Comment] [nvarchar](500) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[image] varchar(8000),
[Say] [nvarchar](500) DEFAULT ('')
);
create index Belrator_DealersSysdata_Index on Belrator_Sysdata(TypeName);", SqliteFileData) < 0) { return false; }

            //电子印章
            if (DbHelperSQLite.ExecuteLSql(@" CREATE TABLE Belrator_Seal( 
[Nub]  [int] IDENTITY (1, 1), 
[image] varchar(8000)
);", SqliteFileData) < 0) { return false; }

            //商品图片
            if (DbHelperSQLite.ExecuteLSql(@" CREATE TABLE Belrator_PtypeImage( 
[Nub]  [int] IDENTITY (1, 1), 
[PtypeID_]  [varchar] (3000) default '' , 
[NubCount]  [varchar] (3000) default '' , 
[xiwamaxtime]  [varchar] (100) default '' , 
[tag]  [varchar] (100) default '0' , 
[Image] varchar(8000)
);", SqliteFileData) < 0) { return false; }

            // The copy takes only server rows with deleted='0' and maps the server ID column to
            // SysID. SysID is indexed but not unique.
            if (DbHelperSQLite.ExecuteLSql(@" CREATE TABLE Belrator_Servers( 
[SysID] [integer], 
[FullName] [nvarchar](60) DEFAULT (''),  
[SqlServer] [nvarchar](60) DEFAULT (''),  
[SqlUser] [nvarchar](60) DEFAULT (''),  
[SqlPwd] [nvarchar](60) DEFAULT (''),  
[SqlDbs] [nvarchar](60) DEFAULT (''), 
[Comment] [nvarchar](150) DEFAULT ('')
);
create index Belrator_Servers_Index on Belrator_Servers(SysID);", SqliteFileData) < 0) { return false; }

            //PDA
            if (DbHelperSQLite.ExecuteLSql(@"CREATE TABLE [Belrator_PDAConfig] (
[Num] [integer] , 
[PdaRegID] [nvarchar] (120)   DEFAULT (''),
[PdaName] [nvarchar] (120)   DEFAULT (''),
[CfgType] [nvarchar] (120)   DEFAULT (''),
[CfgName] [nvarchar] (120)   DEFAULT (''),
[CfgValue] [nvarchar] (120)   DEFAULT (''),
[ShowValue] [nvarchar] (120)   DEFAULT (''),
[Deleted] [int] DEFAULT ('0'), 
[Comment] [nvarchar] (120)   DEFAULT (''),
[SetTypeID_] [varchar] (120)   DEFAULT (''),
[SetFullName] [varchar] (120)   DEFAULT (''),
[SetValue1] [varchar] (120)   DEFAULT (''),
[SetValue2] [varchar] (120)   DEFAULT (''),
[SetValue3] [varchar] (120)   DEFAULT (''));   
Create index PdaRegID_Index  on Belrator_PDAConfig(PdaRegID);", SqliteFileData) < 0) { return false; }

            //电子资源类型
            if (DbHelperSQLite.ExecuteLSql(@" CREATE TABLE [Belrator_BasicInfoType] (  
[Num] integer PRIMARY KEY autoincRement ,  
[Type] [varchar] (100)  default '' , 
[BasicInfoType] [varchar] (100)  default '' , 
[BasicInfoTable] [varchar] (100)  default '' , 
[BasicInfoName] [varchar] (100)  default '' , 
[EditionName] [nvarchar] (600)  default '' , 
[Comment] nvarchar (150) DEFAULT '');", SqliteFileData) < 0) { return false; }

            //实物类资源类型
            if (DbHelperSQLite.ExecuteLSql(@" CREATE TABLE [Belrator_ItemType] ( 
[Num] [bigint] IDENTITY (1, 1) NOT NULL ,  
[SysType] [int] DEFAULT ('0'),  
[Type] [nvarchar] (120)   DEFAULT (''),  
[TypeName] [nvarchar] (120)   DEFAULT (''), 
[ItemName] [nvarchar] (120)   DEFAULT (''), 
[Deleted] [int] DEFAULT ('0'),  
[Comment] nvarchar (150) DEFAULT '');", SqliteFileData) < 0) { return false; }

            //实物类权限资源
            if (DbHelperSQLite.ExecuteLSql(@" CREATE TABLE [Belrator_LimitType] (
[Num] [bigint] IDENTITY (1, 1) NOT NULL , 
[Sort] [varchar] (120)   DEFAULT (''),
[SortName] [varchar] (120)   DEFAULT (''),
[LimitType] [nvarchar] (120)   DEFAULT (''),
[LimitName] [nvarchar] (120)   DEFAULT (''),
[IsUsed] [int] DEFAULT ('0'), 
[Comment] nvarchar (150) DEFAULT ('')
);", SqliteFileData) < 0) { return false; }

            //账套中用户已有的权限
            if (DbHelperSQLite.ExecuteLSql(@"CREATE TABLE [Belrator_UserLimit] (
[Num] [bigint] IDENTITY (1, 1)   , 
[TypeID_] [varchar] (120)   DEFAULT (''), 
[Sort] [varchar] (120)   DEFAULT (''),
[SortName] [varchar] (120)   DEFAULT (''),
[LimitType] [nvarchar] (120)   DEFAULT (''),
[LimitName] [nvarchar] (120)   DEFAULT (''),
[LimitValue] [int] DEFAULT ('0'), 
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[Deleted] [int] DEFAULT ('0'), 
[Comment] nvarchar (150) DEFAULT (''),
[Feld1] [varchar] (120)   DEFAULT (''),
[Feld2] [varchar] (120)   DEFAULT (''),
[Feld3] [varchar] (120)   DEFAULT (''),
[Feld4] [varchar] (120)   DEFAULT (''), 
[Feld5] [varchar] (120)   DEFAULT ('')); ", SqliteFileData) < 0) { return false; }

            // Same layout as Belrator_UserLimit, created just before it. It is filled only when
            // the edition name lacks "FZ".
            if (DbHelperSQLite.ExecuteLSql(@"CREATE TABLE [Belrator_DealersUserLimit] (
[Num] [bigint] IDENTITY (1, 1)   , 
[TypeID_] [varchar] (120)   DEFAULT (''), 
[Sort] [varchar] (120)   DEFAULT (''),
[SortName] [varchar] (120)   DEFAULT (''),
[LimitType] [nvarchar] (120)   DEFAULT (''),
[LimitName] [nvarchar] (120)   DEFAULT (''),
[LimitValue] [int] DEFAULT ('0'), 
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[Deleted] [int] DEFAULT ('0'), 
[Comment] nvarchar (150) DEFAULT (''),
[Feld1] [varchar] (120)   DEFAULT (''),
[Feld2] [varchar] (120)   DEFAULT (''),
[Feld3] [varchar] (120)   DEFAULT (''),
[Feld4] [varchar] (120)   DEFAULT (''), 
[Feld5] [varchar] (120)   DEFAULT ('')); ", SqliteFileData) < 0) { return false; }

            //单据类型名称
            if (DbHelperSQLite.ExecuteLSql(@" CREATE TABLE [Belrator_BillName] (  
[SysID] [bigint] IDENTITY (1, 1) NOT NULL ,  
[BillType] [varchar] (120)  default '' , 
[BillTypeID] [varchar] (120) default '' , 
[BillName] [varchar] (120)  default '' , 
[SourceBillType] [varchar] (120) default '' , 
[ToBillType] [varchar] (120)  default '' , 
[Type] [varchar] (120)  default '' , 
[TypeName] [varchar] (120)  default '' , 
[InOutType] [varchar] (120)  default '' , 
[Deleted] [int] DEFAULT ('0'), 
[Say] nvarchar (200) DEFAULT (''),
[Comment] nvarchar (200) DEFAULT ('')
);", SqliteFileData) < 0) { return false; }

            // Sale and purchase history per partner and item. UnitNum and UnitRate default to 1,
            // and UnitQty and UnitPrice default to 0.
            if (DbHelperSQLite.ExecuteLSql(@" CREATE TABLE [Belrator_SaleBuyTrack] ( 
[STypeID_] [varchar](100) DEFAULT (''),
[BTypeID_] [nvarchar](60) DEFAULT (''),
[PTypeID_] [nvarchar](60) DEFAULT (''),
[TrackType] [nvarchar](60) DEFAULT (''),
[TrackDate] [nvarchar](100) DEFAULT (''),
[UnitName] [nvarchar](60) DEFAULT (''),
[UnitNum] [numeric](18, 2) default '1',
[UnitRate] [numeric](18, 6) default '1',
[UnitQty] [numeric](18, 4) default '0',
[UnitPrice] [numeric](18, 4) default '0',
[Comment] [nvarchar] (500)  default '' );
Create index G_SaleBuyTrack1 on Belrator_SaleBuyTrack(BTypeID_);
Create index G_SaleBuyTrack2 on Belrator_SaleBuyTrack(PTypeID_);", SqliteFileData) < 0) { return false; }

            //签到表
            if (DbHelperSQLite.ExecuteLSql(@"CREATE TABLE [Belrator_Signing] (  
[Nub] [bigint] IDENTITY (1, 1) NOT NULL,  
[EmployeeID]  [varchar](100) DEFAULT (''),  
[EmployeeName]  [varchar](100) DEFAULT (''),  
[DepartmentID]  [varchar](100) DEFAULT (''),  
[DepartmentName]  [varchar](100) DEFAULT (''),  
[Time]  [varchar](20) DEFAULT (''),  
[longitude]  [varchar](20) DEFAULT (''),  
[latitude]  [varchar](20) DEFAULT (''),  
[Address]  [varchar](200) DEFAULT (''),  
[Accuracy]  [varchar](20) DEFAULT (''),  
[OnLineType]  [int] DEFAULT (0),  
[QianType]  [int] DEFAULT (0),  
[SignTimeCount]  [varchar](100) DEFAULT (''),  
[Comment]  [varchar](100) DEFAULT (''),  
[LodeID]  [varchar](100) DEFAULT (''),  
[obligate]  [varchar](100) DEFAULT (''),  
[obligate1]  [varchar](100) DEFAULT (''),  
[obligate2]  [varchar](100) DEFAULT (''),  
[obligate3]  [varchar](100) DEFAULT (''),  
[obligate4]  [varchar](100) DEFAULT (''),  
[obligate5] [varchar](100) DEFAULT (''),  
[obligate6]  [varchar](100) DEFAULT ('')  
);  
Create index Belrator_SigningTrack1 on Belrator_Signing(EmployeeID);
Create index Belrator_SigningTrack2 on Belrator_Signing(Time);", SqliteFileData) < 0) { return false; }

            //权限资料
            strSQL = string.Empty;
            // Per-employee rights on goods: one row per Etypeid and RightID, with its state in
            // RState. Both key columns are indexed separately. The copy uses select distinct, so
            // identical server rows arrive once.
            strSQL = @" CREATE TABLE [Belrator_PRight]( 
[Etypeid] [nvarchar](150) DEFAULT (''),
[RightID] [nvarchar](150) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[DifDload] INT DEFAULT 0,
[RState] [varchar] (100) DEFAULT '' );  
Create index Belrator_PRightTrack1 on Belrator_PRight(Etypeid);
Create index Belrator_PRightTrack2 on Belrator_PRight(RightID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }
            strSQL = string.Empty;
            // Same layout as Belrator_PRight without DifDload. The copy fills it from the server
            // table of the same name with select distinct.
            strSQL = @" CREATE TABLE [Belrator_ERight]( 
[Etypeid] [nvarchar](150) DEFAULT (''),
[RightID] [nvarchar](150) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[RState] [varchar] (100) DEFAULT '' );  
Create index Belrator_ERightTrack1 on Belrator_PRight(Etypeid);
Create index Belrator_ERightTrack2 on Belrator_PRight(RightID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            strSQL = string.Empty;
            // Same layout as Belrator_ERight. It is filled only for editions whose name lacks
            // "FZ".
            strSQL = @" CREATE TABLE [Belrator_DealersPRight]( 
[Etypeid] [nvarchar](150) DEFAULT (''),
[RightID] [nvarchar](150) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[RState] [varchar] (100) DEFAULT '' );  
Create index Belrator_DealersPRightTrack1 on Belrator_PRight(Etypeid);
Create index Belrator_DealersPRightTrack2 on Belrator_PRight(RightID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //客户权限资料
            strSQL = string.Empty;
            // Per-employee rights on customers, with DifDload. Both key columns are indexed.
            strSQL = @" CREATE TABLE [Belrator_BRight]( 
[Etypeid] [nvarchar](150) DEFAULT (''),
[RightID] [nvarchar](150) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[DifDload] INT DEFAULT 0,
[RState] [varchar] (100) default '' );  
Create index Belrator_BRightTrack1 on Belrator_BRight(Etypeid);
Create index Belrator_BRightTrack2 on Belrator_BRight(RightID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }


            //物法仓库权限
            strSQL = string.Empty;
            // Per-employee rights on warehouses, with both key columns indexed.
            strSQL = @" CREATE TABLE [Belrator_KRight]( 
[Etypeid] [nvarchar](150) DEFAULT (''),
[RightID] [nvarchar](150) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[RState] [varchar] (100) default '' );  
Create index Belrator_KRightTrack1 on Belrator_KRight(Etypeid);
Create index Belrator_KRightTrack2 on Belrator_KRight(RightID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //收支账户权限
            strSQL = string.Empty;
            // Per-employee rights on accounts, with both key columns indexed.
            strSQL = @" CREATE TABLE [Belrator_ARight]( 
[Etypeid] [nvarchar](150) DEFAULT (''),
[RightID] [nvarchar](150) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[RState] [varchar] (100) default '' );  
Create index Belrator_ARightTrack1 on Belrator_ARight(Etypeid);
Create index Belrator_ARightTrack2 on Belrator_ARight(RightID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            strSQL = string.Empty;
            // Same layout as Belrator_ARight. It is filled only for editions whose name lacks
            // "FZ".
            strSQL = @" CREATE TABLE [Belrator_DealersARight]( 
[Etypeid] [nvarchar](150) DEFAULT (''),
[RightID] [nvarchar](150) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[RState] [varchar] (100) default '' );  
Create index Belrator_DealersARightTrack1 on Belrator_ARight(Etypeid);
Create index Belrator_DealersARightTrack2 on Belrator_ARight(RightID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //费用账户权限

            strSQL = string.Empty;
            // Belrator_SRight and Belrator_DealersSRight are created without an index.
            strSQL = @" CREATE TABLE [Belrator_SRight]( 
[Etypeid] [nvarchar](150) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[RightID] [nvarchar](150) DEFAULT (''),
[RState] [varchar] (100) default '' );  ";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            strSQL = string.Empty;
            // Same column layout as Belrator_SRight just above. It is filled only for editions
            // whose name lacks "FZ".
            strSQL = @" CREATE TABLE [Belrator_DealersSRight]( 
[Etypeid] [nvarchar](150) DEFAULT (''),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[RightID] [nvarchar](150) DEFAULT (''),
[RState] [varchar] (100) default '' );  ";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //用户价格权限
            strSQL = string.Empty;
            // One row per login and allowed price type. The copy keeps only price types that exist
            // in the server's Belrator_PriceType.
            strSQL = @" CREATE TABLE Belrator_UserPriceLimit( 
[LoginId] [nvarchar](150),
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[PriceType] [varchar] (100) default '' );  ";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //工作计划
            strSQL = string.Empty;
            // Nub is AUTOINCREMENT, so SQLite numbers work plans itself.
            // SQLServerReadToSQLite_Public does not target this table.
            strSQL = @"CREATE TABLE Belrator_Plan ( 
Nub  integer PRIMARY KEY autoincRement, 
EmployeeID  varchar(150), 
EmployeeName  varchar(150), 
DepartmentID  varchar(150), 
DepartmentName  varchar(150), 
Theme varchar(150), 
[Time]  varchar(150), 
Content  varchar(150), 
CustomerID  varchar(150), 
CustomerName  varchar(150), 
obligate  varchar(150), 
obligate1  varchar(150), 
obligate2  varchar(150), 
obligate3  varchar(150), 
obligate4  varchar(150), 
obligate5  varchar(150) 
); ";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //工作日志
            strSQL = string.Empty;
            // Same shape as Belrator_Plan plus PlanTime. SQLServerReadToSQLite_Public does not
            // target this table.
            strSQL = @"CREATE TABLE Belrator_Daily ( 
Nub  integer PRIMARY KEY autoincRement, 
EmployeeID  varchar(150), 
EmployeeName  varchar(150), 
DepartmentID  varchar(150), 
DepartmentName  varchar(150), 
Theme  varchar(150), 
Time  varchar(150), 
PlanTime  varchar(150), 
Content  varchar(150), 
CustomerID  varchar(150), 
CustomerName  varchar(150), 
obligate  varchar(150), 
obligate1  varchar(150), 
obligate2  varchar(150), 
obligate3 varchar(150), 
obligate4  varchar(150) 
); ";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //会员卡类型
            strSQL = string.Empty;
            // xiwamaxnumber defaults to '0' here, where the other tables use an empty string.
            // VipTypeID is NOT NULL and indexed.
            strSQL = @" CREATE TABLE [Belrator_VipCardType] ( 
[VipTypeID] [varchar] (100) NOT NULL , 
[VipCardName] [varchar] (160)  default '' ,
[DisType] [varchar] (100)  default '' ,
[DisName] [varchar] (100)  default '' ,
[PriceType] [varchar] (100)  default '' ,
[PriceName] [varchar] (100)  default '' ,
[tag] [int]  DEFAULT 0,
[xiwamaxnumber] [nvarchar](150) DEFAULT ('0'),
[VipCardJF] [varchar] (100)  default '' ,
[Comment] [varchar] (200)  default '');
Create index VipCardType1 on Belrator_VipCardType(VipTypeID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //会员卡资料
            strSQL = string.Empty;
            // Five columns are NOT NULL with no default (VipCardID, VipCardNO, VipPerson,
            // VipTypeID, SexType), so an insert missing any of them fails. Both card id and card
            // number are indexed.
            strSQL = @" CREATE TABLE [Belrator_VipCardInfo] ( 
[VipCardID] [varchar] (100) NOT NULL , 
[VipCardNO] [varchar] (160) NOT NULL , 
[VipPerson] [varchar] (160) NOT NULL , 
[VipTypeID] [varchar] (100) NOT NULL , 
[SexType] [varchar] (100) NOT NULL , 
[VipBirthday] [varchar] (100)  default '' ,
[VipTel] [varchar] (100)  default '' ,
[VipAddress] [varchar] (100)  default '' ,
[PostCode] [varchar] (100)  default '' ,
[VipIDCard] [varchar] (100)  default '' ,
[Distribute] [varchar] (100)  default '' ,
[CreateDate] [varchar] (100)  default '' ,
[VipCardName] [varchar] (100)  default '' ,
[EndDate] [varchar] (100)  default '' ,
[xiwamaxnumber] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[NamePy] [varchar] (100)  default '' ,
[BTypeID] [varchar] (100)  default '' ,
[Comment] [varchar] (200)  default '');
Create index VipCardInfo1 on Belrator_VipCardInfo(VipCardID);
Create index VipCardInfo2 on Belrator_VipCardInfo(VipCardNO);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //商品简单分类
            strSQL = string.Empty;
            // Simple item classes. Items are linked to them through Belrator_PtypeClass_Related,
            // created next.
            strSQL = @" CREATE TABLE [Belrator_PtypeClass] ( 
[Nub] [varchar](50),
[classname] [varchar](50)  NULL, 
[classtype] [varchar] (50) NULL,
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[comment] [varchar](500)  NULL, 
[deleted] [varchar] (10) NULL,
[isstop] [varchar](10)  NULL );";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //商品分类关联明细
            strSQL = string.Empty;
            // Links an item (Ptypeid_) to a class (PtypeclassId). No index exists, so lookups in
            // either direction scan.
            strSQL = @" CREATE TABLE [Belrator_PtypeClass_Related] ( 
[Nub] [varchar](50),
[Ptypeid_] [varchar](50)  NULL, 
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[PtypeclassId] [varchar] (50) NULL,
[comment] [varchar](500)  NULL, 
[deleted] [varchar] (10) NULL  );";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //商品收藏
            strSQL = string.Empty;
            // One row per user and favourite item. The copy fills nub, LoginId, Ptypeid_,
            // createdate and xiwamaxtime.
            strSQL = @" CREATE TABLE [Belrator_PtypeCollection]( 
[Nub] [varchar](50)   NULL, 
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[LoginId] [varchar](50)  NULL, 
[Ptypeid_] [varchar] (50) NULL, 
[createdate] [varchar](50)  NULL  
); ";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //客户经纬度
            strSQL = string.Empty;
            // Coordinates per customer, stored as text.
            strSQL = @" CREATE TABLE [Belrator_Latitude]( 
[Btypeid] [varchar](50)  NULL,
[xiwamaxtime] [nvarchar](150) DEFAULT (''),
[tag] [int]  DEFAULT 0,
[Longitude] [varchar] (150) NULL,
[Latitude] [varchar] (150) NULL 
); ";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //价格方案
            strSQL = string.Empty;
            // Filled from a left join of the server's PMmain, PMdetail and Size. A PMmain row with
            // no detail still yields one row, but its PMID comes from PMdetail and is then NULL.
            strSQL = @" CREATE TABLE [Belrator_PMSmain]( 
[PMID] [varchar](50)  NULL,
[UserCode] [varchar] (150) NULL,
[PMName] [varchar] (150) NULL,
[Qty] [varchar] (150) NULL,
[SizeId] [varchar] (150) NULL,
[name] [varchar] (150) NULL,
[BarCode] [varchar] (150) NULL
); ";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //盘点资料
            strSQL = string.Empty;
            // Header of a count bill, keyed by BillID. Num is AUTOINCREMENT. SumQty and SumTotal
            // default to 0.
            strSQL = @" CREATE TABLE [Belrator_CheckIndex] ( 
[Num] integer PRIMARY KEY autoincRement ,
[BillID] [varchar](100) DEFAULT '', 
[STypeID] [varchar](100) DEFAULT '' , 
[BillType] [varchar](100) DEFAULT '' , 
[BillDate] [varchar](100) DEFAULT '' , 
[BillCode] [varchar](100) DEFAULT '' , 
[BTypeID] [varchar](100) DEFAULT '' ,
[BTypeName] [nvarchar](200) default ''  ,
[KTypeID] [nvarchar](100) default '' ,
[KTypeName] [nvarchar](100) default '' ,
[KTypeID2] [nvarchar](100) default '' ,
[KTypeName2] [nvarchar](100) default '' ,
[ETypeID] [nvarchar](100) default '' ,
[EmpName] [nvarchar](100) default '' ,
[DTypeID] [nvarchar](100) default '' ,
[DeptName] [nvarchar](100) default '' ,
[CheckID] [nvarchar](100) default '' ,
[CheckName] [nvarchar](100) default '' ,
[Comment] [nvarchar](200) default '' ,
[Explain] [nvarchar](200) default '' ,
[State] [Int]  default '0' , 
[SumQty] [Float](18,2)  default '0' ,
[SumTotal] [Float](20,4)  default '0' , 
[Obligate1] [nvarchar](200) default '', 
[Obligate2] [nvarchar](200) default '', 
[Obligate3] [nvarchar](200) default '' ); 
Create index BillID11 on Belrator_CheckIndex(BillID);
Create index BillID1122 on Belrator_CheckIndex(BillID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //盘点资料子表
            strSQL = string.Empty;
            // Lines of a count bill, matched to the header by BillID. URate defaults to 0 here, so
            // a line inserted without a rate has 0 rather than 1.
            strSQL = @" CREATE TABLE Belrator_CheckList ( 
[Num] [integer] PRIMARY KEY autoincRement ,
[BillID] [nvarchar](100) default '' ,
[SourceID] [varchar](50) DEFAULT '',
[RowNum] [varchar](50) DEFAULT '', 
[PTypeID] [nvarchar](100) default '' ,
[PTypeCode] [nvarchar](100) default '' ,
[PTypeName] [nvarchar](100) default '' ,
[KTypeID] [nvarchar](100) default '' ,
[KTypeName] [nvarchar](100) default '',
[KTypeID2] [nvarchar](100) default '' ,
[KTypeName2] [nvarchar](100) default '' ,
[UnitID] [nvarchar](100)  default '' ,
[UName] [nvarchar](100) default '' ,
[URate] [Float](20,0) default '0' ,
[UnitQty] [Float](18,2) default '0' ,
[PassQty] [Float](18,2) default '0' ,
[UQty] [Float](18,2) default '0' ,
[UPrice] [Float](20,4) default '0' ,
[Total] [Float](20,4) default '0' ,
[GoodsNumber] [nvarchar] (120) default '' ,
[ProduceDate] [nvarchar] (120) default '' , 
[ValidDate] [nvarchar] (120) default '' , 
[Serial] [varchar] (8000) default '' , 
[ColorID] [nvarchar](100) default '' ,
[ColorName] [nvarchar](100) default '' ,
[SizeID] [nvarchar](100) default '' ,
[SizeName] [nvarchar](100) default '',
[Comment] [nvarchar](500)  default '' ,
[Obligate1] [nvarchar](200) default '', 
[Obligate2] [nvarchar](200) default '', 
[Obligate3] [nvarchar](200) default ''); 
Create index BillID13331 on Belrator_CheckList(BillID);
Create index BillID112332 on Belrator_CheckList(BillID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //常用表备注
            strSQL = string.Empty;
            // Shared comment archive with the tree columns. It has no index.
            strSQL = @" CREATE TABLE Belrator_Comment( 
[TypeID_] [nvarchar](60),
[ParID] [nvarchar](60),
[Leveal] [nvarchar](10),
[Sonnum] [nvarchar](10),
[Soncount] [nvarchar](10),
[UserCode] [nvarchar](60) DEFAULT (''),
[FullName] [nvarchar](60) DEFAULT (''), 
[deleted] [nvarchar](60) ,  
[RowIndex] [int]  DEFAULT 0,
[tag] [int]  DEFAULT 0,
[Comment] [nvarchar](150) DEFAULT ('') 
);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //盘点审核导入数据
            strSQL = string.Empty;
            // The main index covers (LoginID, BillType, BillID) in that order, so lookups that
            // give LoginID, or LoginID and BillType, use it. The second index serves lookups by
            // item and by item with color and size. CheckQty is text with default 0.
            strSQL = @" CREATE TABLE Belrator_AuditCheckData( 
[SysID] INTEGER PRIMARY KEY autoincRement, 
[LoginID] VARCHAR(100) DEFAULT '', 
[BillType] VARCHAR(100) DEFAULT '', 
[BillID] VARCHAR(100) DEFAULT '', 
[PTypeID] VARCHAR(100) DEFAULT '', 
[ColorID] VARCHAR(100) DEFAULT '', 
[SizeID] VARCHAR(100) DEFAULT '', 
[CheckQty] VARCHAR(50) DEFAULT 0,
[Comment] VARCHAR(1000) DEFAULT '' 
); 
--索引 
CREATE INDEX Index_AuditCheckData_IndexMain ON Belrator_AuditCheckData(LoginID, BillType, BillID); 
CREATE INDEX Index_AuditCheckData_IndexPTypeID ON Belrator_AuditCheckData(PTypeID, ColorID, SizeID); ";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            //盘点审核原始资料
            strSQL = string.Empty;
            // Same index layout as Belrator_AuditCheckData, so imported counts and the source
            // quantities (BaseQty) can be matched on the same keys.
            strSQL = @" CREATE TABLE Belrator_AuditCheckSourceData( 
[SysID] INTEGER PRIMARY KEY autoincRement, 
[LoginID] VARCHAR(100) DEFAULT '', 
[BillType] VARCHAR(100) DEFAULT '', 
[BillID] VARCHAR(100) DEFAULT '', 
[PTypeID] VARCHAR(100) DEFAULT '', 
[PTypeCode] VARCHAR(200) DEFAULT '', 
[PTypeName] VARCHAR(500) DEFAULT '', 
[BarCode] VARCHAR(100) DEFAULT '', 
[ColorID] VARCHAR(100) DEFAULT '', 
[ColorName] VARCHAR(100) DEFAULT '', 
[SizeID] VARCHAR(100) DEFAULT '', 
[SizeName] VARCHAR(100) DEFAULT '', 
[DetailID] VARCHAR(100) DEFAULT '', 
[BaseQty] VARCHAR(50) DEFAULT 0, 
[Comment] VARCHAR(1000) DEFAULT '' 
); 
--索引 
CREATE INDEX Index_AuditCheckSourceData_IndexMain ON Belrator_AuditCheckSourceData(LoginID, BillType, BillID); 
CREATE INDEX Index_AuditCheckSourceData_IndexPTypeID ON Belrator_AuditCheckSourceData(PTypeID, ColorID, SizeID);";
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }
            #endregion

            // Reached only when every script above returned a non-negative result, so the value is
            // true.
            return blBool; //创建成功返回true
        }

        /// <summary>
        /// 创建Sqlite数据库的图片库
        /// </summary>
        /// <param name="SqliteFileData"></param>
        /// <returns></returns>
        public static bool CreateSqliteDbPic(string SqliteFileData)
        {

            // Holds the CreateFile result and is returned at the end. The flow is the same as in
            // CreateSqliteDb but with a single table.
            bool blBool = false;
            //先将Sqlite文件删除再生成
            blBool = DbHelperSQLite.CreateFile(SqliteFileData);

            // As in CreateSqliteDb, the path is turned into the connection string only after
            // CreateFile has used it as a plain path.
            SqliteFileData = "Data Source=" + SqliteFileData; //Sqlite数据库连接字符串

            // No table is created when the file could not be made.
            if (!blBool) { return false; }//创建Sqlite文件失败直接跳出，不在创建表！


            // The script is built by concatenation below and run once.
            string strSQL = string.Empty;

            #region 创建SQLite表                   

            //商品图片
            strSQL = string.Empty;
            // The picture file has only this one table. Here Nub is INTEGER PRIMARY KEY
            // AUTOINCREMENT, unlike the Belrator_PtypeImage table created in CreateSqliteDb.
            strSQL = " CREATE TABLE Belrator_PtypeImage( ";
            // Each fragment begins and ends with a space so the joined script keeps its words
            // apart; dropping a space would fuse tokens such as "autoincRement," and the next
            // column.
            strSQL = strSQL + " [Nub]  [integer] PRIMARY KEY autoincRement, ";
            strSQL = strSQL + " [PtypeID_]  [varchar] (3000) default '' , ";
            strSQL = strSQL + " [NubCount]  [varchar] (3000) default '' , ";
            strSQL = strSQL + " [xiwamaxtime]  [varchar] (100) default '' , ";
            strSQL = strSQL + " [tag]  [varchar] (100) default '0' , ";
            strSQL = strSQL + " [Image] varchar(8000)";
            strSQL = strSQL + " );";
            // A negative result returns false, leaving an empty file.
            if (DbHelperSQLite.ExecuteLSql(strSQL, SqliteFileData) < 0) { return false; }

            #endregion

            // Reached only after the table was created, so the value is true.
            return blBool; //创建成功返回true
        }

        /// <summary>
        /// 【SQLite2.2】直接还原Sqlite功能-新增公共账套（DB2）
        /// </summary>
        /// <param name="EditionName"></param>
        /// <returns></returns>
        public static bool SQLServerReadToSQLite_Public(string EditionName, string DbName, string Type, string connectstr, string virualName)
        {
            // Each block below assigns a whole SELECT before calling the fill, so the variable
            // never carries text from one table to the next.
            string strSQL = string.Empty; //SQL语句
            // One server helper, chosen by DbName, is used for every select and server update in
            // this method.
            DbHelperSQL dbHelperSQL = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);

            #region 公用表

            // The inner join drops limit rows whose LimitID has no row in Belrator_UserLimitModel.
            // BillTag comes from the model table, not from the main table.
            strSQL = "SELECT umain.LoginID,umain.LimitID,umain.LimitName,umodel.BillTag,umain.Main,umain.BillEdit,umain.BillAccount,\r\n                                umain.BillRedAccount,umain.BillQuery,umain.BillCall,umain.BillShare,umain.BillAudit,umain.BillCheck,umain.BillPickCheck,umain.Comment,umain.XiWaMaxTime\r\n                                FROM dbo.Belrator_UserLimitMain umain INNER JOIN \r\n                                Belrator_UserLimitModel umodel ON umain.LimitID = umodel.LimitID";
            // The first failing fill returns false at once: tables filled before it keep their
            // rows, and later ones stay empty. The select has no SysID, Add or Modify column.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_UserLimitMain", connectstr, EditionName)) { return false; }//抓取外部权限关联（默认允许权限）

            //抓单表头表体
            strSQL = " SELECT SysID,Type,TypeName,BillTypeID,BillType,BillName,IndexTable,DetailTable,Explain,Comment FROM Belrator_BillNameGrasp";
            // The bill name table is copied whole, with its server SysID.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_BillNameGrasp", connectstr, EditionName)) { return false; }

            //价格方案

            strSQL = " SELECT PMdetail.PMID,UserCode,PMName,PMdetail.Qty,SizeId,name,BarCode from PMmain left join  PMdetail on PMdetail.PMID=PMmain.PMID left join Size on Size.SizeId=PSTypeID  ORDER BY PMdetail.PMID,SizeId";
            // The rows are ordered by PMID and then SizeId. Size is joined on PSTypeID, so a
            // detail line with no matching size gets NULL size columns.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PMSmain", connectstr, EditionName)) { return false; }

            //商品管理档案-扩展属性（自定义档案字段标识表）
            strSQL = "SELECT SysID,AssistTypeID,AssistType.TypeName AssistTypeName FROM Belrator_PTypeUserDefined LEFT JOIN dbo.AssistType ON Belrator_PTypeUserDefined.AssistTypeID=AssistType.TypeID";
            // The left join keeps every user-defined type row even when AssistType has no match;
            // AssistTypeName is then NULL.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PTypeUserDefined", connectstr, EditionName)) { return false; }

            //商品管理档案-扩展属性（档案属性表）
            strSQL = "SELECT TypeID AssistTypeID,TypeName AssistTypeName,AttributeId,UserCode AttributeCode,UserName AttributeName,'' Comment FROM AssistAttribute WHERE TypeID IN (SELECT AssistTypeID FROM Belrator_PTypeUserDefined)";
            // Limited to the types listed in Belrator_PTypeUserDefined, so the attribute table
            // only covers the types copied in the step above.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "AssistAttribute", connectstr, EditionName)) { return false; }

            //优先级
            strSQL = " Select Num,PriceKey,PriceName,Sort,Comment   From Belrator_PricePriority";
            // The priority table is copied whole from the server.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PricePriority", connectstr, EditionName)) { return false; }

            //客户商品报警信息
            strSQL = " Select Nub,BillNumberID,Btypeid,deleted,isstop,obligate   From Belrator_CusPtypeAlarmSetting";
            // The alarm header and its list below are copied whole, including deleted and stopped
            // rows.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_CusPtypeAlarmSetting", connectstr, EditionName)) { return false; }

            //客户商品报警信息子表
            strSQL = " Select Nub,BillNumberID,Ptypeid,unitid,unitname,Max,min,deleted,isstop,obligate   From Belrator_CusPtypeAlarmSetting_list";
            // The alarm child table is copied whole, including deleted and stopped rows.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_CusPtypeAlarmSetting_list", connectstr, EditionName)) { return false; }

            //单据权限
            strSQL = " Select Num,LoginID,RightID,xiwamaxtime   From Belrator_UserRight";
            // The rights select does not filter on deleted or stopped users.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_UserRight", connectstr, EditionName)) { return false; }


            //记录考勤日期查询 
            strSQL = " Select Num,KaoqinDate,Xiwamaxtime,Type  From Belrator_userkaoqindate";
            // The attendance date table is copied whole with its four columns.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_userkaoqindate", connectstr, EditionName)) { return false; }

            //考勤用户查询
            strSQL = " Select Num,Kaoqinloginid,Xiwamaxtime,Kaoqinname,TeamID  From Belrator_userkaoqindata";
            // The attendance user table is copied whole, with TeamID, which the local index
            // covers.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_userkaoqindata", connectstr, EditionName)) { return false; }


            //考勤清单设置 
            strSQL = " Select Num,KaoqinWeeks,KaoqinEndTime,KaoqinLAteTime,KaoqinLAteTime2,KaoqinoverTime,KaoqinoverTime2,Kaoqincompanyaddress,Kaoqincompanylat,Kaoqinrange,IfPhoto,Xiwamaxtime,KaoqinBeginTime,TeamID,TeamCode,TeamName,Deleted  From belrator_userkaoqinset where Deleted ='0'";
            // Only rows with Deleted='0' are copied, so deleted attendance settings never reach
            // the device.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "belrator_userkaoqinset", connectstr, EditionName)) { return false; }

            //考勤时间范围 
            strSQL = " SELECT TimeID,TeamID,TimeCode,TimeName,BeginTime,EndTime,Deleted,Comment,XiWaMaxTime FROM Belrator_UserKaoQinTime  where Deleted='0' ";
            // Only time ranges with Deleted='0' are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_UserKaoQinTime", connectstr, EditionName)) { return false; }



            // Drops every trigger on the server's Belrator_Sysdata before the UPDATE statements
            // below run, so those updates do not fire them. Any error is swallowed and the copy
            // goes on.
            try
            {
                //避免触发同步后会去执行计算hashcode

                DataTable dtblTriggers = dbHelperSQL.Query(string.Format(@"select triggers.name as triggerName
                from sys.triggers triggers inner join sys.tables tables on triggers.parent_id = tables.object_id
                where triggers.type ='TR' AND tables.name ='Belrator_Sysdata' order by triggers.create_date;")).Tables[0];
                // The batch is built only when at least one trigger was found, so an empty list
                // sends no statement.
                if (dtblTriggers.Rows.Count > 0)
                {
                    // Collects one DROP TRIGGER per trigger so they all go to the server in a
                    // single ExecuteSql call.
                    System.Text.StringBuilder stbSQL = new System.Text.StringBuilder();
                    foreach (DataRow dr in dtblTriggers.Rows)
                    {
                        // Each name is trimmed and wrapped in brackets with any "]" doubled, so a
                        // name with a closing bracket stays one identifier. Example: a trigger
                        // named a]b gives "drop trigger [a]]b];".
                        stbSQL.Append(" drop trigger [" + dr["triggerName"].ToString().Trim().Replace("]", "]]") + "]; ");
                    }
                    // Triggers are dropped for good; nothing in this method re-creates them. If
                    // this call throws, the catch below swallows it and the copy goes on with the
                    // triggers still there.
                    dbHelperSQL.ExecuteSql(stbSQL.ToString().Trim());
                }
            }
            catch
            {

            }


            //计算硬件码
            Belrator_Register regClass = new Belrator_Register();
            // The code is written twice: into the server's Belrator_Sysdata before the copy, and
            // into the local row after the copy.
            string HardwareInfoCode = "";
            // A non-empty virualName is passed to GetPCMACaddress; otherwise the overload without
            // arguments is used. The rest of the computation is the same in both branches.
            if (!string.IsNullOrEmpty(virualName))
            {
                // The input to MD5Encrypt is a constant prefix joined to the trimmed address text,
                // with a second constant as its other argument. Changing either constant changes
                // the stored code for every machine.
                HardwareInfoCode = regClass.MD5Encrypt("WLTGY" + regClass.GetPCMACaddress(virualName).ToString().Trim(), "RHardWar"); //获取硬件识别码
                // The code is put into the SQL text directly. It runs before the Sysdata select,
                // so the copied row already carries this code.
                string strRegNumber = @" update Belrator_Sysdata set TypeValues='" + HardwareInfoCode + "' where TypeName='RegisterHardWareInfo' ";
                dbHelperSQL.ExecuteSql(strRegNumber);
            }
            else
            {
                // Same computation as the branch above, but with the address from the no-argument
                // GetPCMACaddress.
                HardwareInfoCode = regClass.MD5Encrypt("WLTGY" + regClass.GetPCMACaddress().ToString().Trim(), "RHardWar"); //获取硬件识别码
                string strRegNumber = @" update Belrator_Sysdata set TypeValues='" + HardwareInfoCode + "' where TypeName='RegisterHardWareInfo' ";
                dbHelperSQL.ExecuteSql(strRegNumber);
            }

            //Sysdata系统参数1
            strSQL = " Select SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say,xiwamaxtime,TypeImage,'' image From Belrator_Sysdata";
            // Only for edition names containing "FZNet", two extra rows are appended to the
            // Sysdata select.
            if (EditionName.Contains("FZNet"))
            {
                // Each appended row has the same eleven columns, in the same order, as the select
                // above; adding a column there means extending both rows. TypeValues becomes '是'
                // when the BillFlowConfig row for Vchtype 134 or 133 and Branchid '00001' has
                // IfInclude=1, and '否' otherwise, including when there is no such row.
                strSQL = strSQL + @" UNION ALL 
                                        SELECT '1','A服务器隐藏配置','1','OpenBuyNoticeBill','开启采购类通知单据',
                                        ISNULL((SELECT CASE WHEN IfInclude=1 THEN '是' ELSE '否' END FROM dbo.BillFlowConfig
                                        WHERE  Vchtype=134 AND Branchid='00001'),'否'),'','','','',''
                                        UNION ALL 
                                        SELECT '1','A服务器隐藏配置','1','OpenSaleNoticeBill','开启销售类通知单据',
                                        ISNULL((SELECT CASE WHEN IfInclude=1 THEN '是' ELSE '否' END FROM dbo.BillFlowConfig
                                        WHERE  Vchtype=133 AND Branchid='00001'),'否'),'','','','',''";
            }
            // Copies the decimal-place settings from numberconfig into the server's
            // Belrator_Sysdata before the select below runs. A failure is ignored, and the copy
            // goes on with the values already there.
            try
            {
                // Four updates in one batch copy the digits for qty, price, discount and total
                // from numberconfig into the matching Sysdata rows. If numberconfig has no row for
                // a typename, the subquery gives NULL and that TypeValues becomes NULL.
                string sqlCmd = @"UPDATE Belrator_Sysdata SET TypeValues=(SELECT digits FROM numberconfig WHERE typename='qty') WHERE TypeName='QtyPoint'
                                                UPDATE Belrator_Sysdata SET TypeValues=(SELECT digits FROM numberconfig WHERE typename='price') WHERE TypeName='PricePoint'
                                                UPDATE Belrator_Sysdata SET TypeValues=(SELECT digits FROM numberconfig WHERE typename='discount') WHERE TypeName='DiscountPoint'
                                                UPDATE Belrator_Sysdata SET TypeValues=(SELECT digits FROM numberconfig WHERE typename='total') WHERE TypeName='TotalPoint'";
                // Runs before the fill below, so the copied Sysdata carries these digits. Any
                // exception is swallowed and the copy uses the values already stored.
                dbHelperSQL.ExecuteSql(sqlCmd);
            }
            catch (Exception)
            { }

            // The select was built above and runs only here, after the server updates, so the
            // result includes the hardware code and digit changes.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_Sysdata", connectstr, EditionName)) { return false; }

            // Sets the local RegisterHardWareInfo row again through the SQLite connection string.
            // The result of ExecuteLSql is not checked, so a failure here does not stop the copy.
            DbHelperSQLite.ExecuteLSql("update Belrator_Sysdata set TypeValues='" + HardwareInfoCode + "' where TypeName='RegisterHardWareInfo';", connectstr);



            //客户类型
            strSQL = " Select TypeId_,fullname,TypeImage,comment,deleted,obligate1,xiwamaxtime From Belrator_CustomerSetType";
            // Customer types are copied with TypeImage as the server stores it.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_CustomerSetType", connectstr, EditionName)) { return false; }

            //业务员轨迹
            strSQL = @"  Select Belrator_BtypeLode.num,UserCode,Belrator_BtypeLode.FullName,Belrator_BtypeLode.Comment,ETypeId,obligate1,obligate2,obligate3,obligate4,obligate5,obligate6,Date,Belrator_BtypeLode.xiwamaxtime   From Belrator_BtypeLode  left join belrator_user on belrator_user.LoginID=belrator_btypelode.ETypeId where   belrator_user.Deleted='0'  and belrator_user.IsStop='0' ";
            // The left join is followed by a WHERE on belrator_user columns, so only trail rows
            // whose ETypeId matches an active, non-deleted user are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_BtypeLode", connectstr, EditionName)) { return false; }

            //客户签到
            strSQL = " Select Num, Btypeid,Lodeid,loginid,MonSignNum,xiwamaxtime From Belrator_BtypeCusLode where Deleted='0'";
            // Only check-ins with Deleted='0' are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_BtypeCusLode", connectstr, EditionName)) { return false; }

            //自定义工作台抓单第一级
            strSQL = " Select Num, Sort,BillName,FullName,isHide,Comment From Belrator_WorkBenchBill ";
            // The workbench table is copied whole, with the isHide flag.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_WorkBenchBill", connectstr, EditionName)) { return false; }

            //客户附属类型
            strSQL = " Select BTypeid,TypeID,comment,obligate1,xiwamaxtime From Belrator_CustomerUnionType";
            // The customer-type links are copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_CustomerUnionType", connectstr, EditionName)) { return false; }

            //行业类型
            strSQL = " select nub,typename,deleted,isstop from Belrator_IndustryType where deleted='0' and isstop='0' ";
            // Only industry types that are both not deleted and not stopped are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_IndustryType", connectstr, EditionName)) { return false; }

            //电子印章
            strSQL = " select nub,ImagesAddress,'' image from Belrator_Seal ";
            // The local image column is filled with an empty string. ImagesAddress has no column
            // of that name in the local Belrator_Seal table as it is created here.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_Seal", connectstr, EditionName)) { return false; }

            //跟踪信息
            strSQL = " select nub,LoginID,CustomName,tel,Content,Person, Date from Belrator_MyCustomerCommunicate ";
            // The follow-up records are copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_MyCustomerCommunicate", connectstr, EditionName)) { return false; }

            //我跟进的客户
            strSQL = " select nub,billnumberid,loginid,loginname,customid,Person,customname,Typeid,tel,address,longitude,latitude,deleted,isstop from Belrator_MyCustomerNetwork where deleted='0' and isstop='0'";
            // Only followed customers that are both not deleted and not stopped are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_MyCustomerNetwork", connectstr, EditionName)) { return false; }

            //促销单主表 
            strSQL = " select Nub,BillNumberID,billcode,PromoName,PromoType,Loginid,CreateDate,StartDate,EndDate,PromoDays,PromoDayDetail,StartTime,EndTime,PromoPtypeQty,Commet,deleted,isstop,xiwamaxtime  from Belrator_PromoRule ";
            // Promotion headers are copied whole, including deleted and stopped ones; the deleted
            // and isstop columns come along so the device can filter.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PromoRule", connectstr, EditionName)) { return false; }

            // 促销单详细
            strSQL = " select Nub,BillNumberID,PromoPrice,BuyCoditionQty,GiftId,GiftUsercode,GiftFullname,GiftQty,Commet,unitname,unitid,xiwamaxtime  from Belrator_PromoRule_list  ";
            // Promotion lines are copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PromoRule_list", connectstr, EditionName)) { return false; }

            //货品促销明细
            strSQL = " select Nub,BillNumberID,unitid,unitname,price, PtypeID,qty,xiwamaxtime from Belrator_PromoPtype   ";
            // Item promotion lines are copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PromoPtype", connectstr, EditionName)) { return false; }

            // 促销单选择人员
            strSQL = " select Nub,BillNumberID,EtypeID,xiwamaxtime,type from Belrator_PromoEtype where  type='0'   ";
            // Only person rows with type '0' are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PromoEtype", connectstr, EditionName)) { return false; }

            // 促销单选择仓库
            strSQL = " select Nub,BillNumberID,KtypeID,xiwamaxtime,'0' type  from  Belrator_PromoStock  where  type='0'   ";
            // Only warehouse rows with type '0' are copied, and the constant '0' fills the local
            // type column.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PromoStock", connectstr, EditionName)) { return false; }

            // 促销单客户
            strSQL = " select Nub,BillNumberID,BtypeID,xiwamaxtime,type  from Belrator_PromoBtype  where  type='0'  ";
            // Only customer rows with type '0' are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PromoBtype", connectstr, EditionName)) { return false; }

            //签到类型

            strSQL = "  select num,typeid,typeusercode,typename,comment,deleted,isstop from Belrator_SignType where deleted='0'";
            // Only sign types with deleted='0' are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_SignType", connectstr, EditionName)) { return false; }

            //客户签到
            strSQL = " select nub,EmployeeID,EmployeeName,DepartmentID,DepartmentName,SignType,Time,EndTime,longitude,latitude,Address,Comment from Belrator_Attendance ";
            // All attendance rows are copied; no filter is applied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_Attendance", connectstr, EditionName)) { return false; }

            //精灵-服务器档案
            strSQL = " Select ID as SysID,FullName,SqlServer,SqlUser,SqlPwd,SqlDbs,Comment From Belrator_Servers where deleted='0'";
            // The server ID column is written as SysID, and only rows with deleted='0' are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_Servers", connectstr, EditionName)) { return false; }

            //图片类型
            strSQL = @"       select Num,TypelId ,Typeusercode ,Typename ,COMMENT,deleted ,isstop,sysType  from Belrator_ImageType where  TypelId!='00000'    order by  deleted  ";
            // TypelId '00000' is left out, and the rest are ordered by deleted.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_ImageType", connectstr, EditionName)) { return false; }

            //http单据主表
            strSQL = @"      select num,BillId,Billhttpname ,BTypeid ,BillDate ,BillArriveDate ,Etypeid ,comment ,deleted,isstop,xiwamaxtime from    Belrator_HttpBillindex  where deleted='0' ;";
            // Only http bill headers with deleted='0' are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_HttpBillindex", connectstr, EditionName)) { return false; }

            //http单据子表
            strSQL = @"            select Num,BillId,PTypeid ,httpprice ,httpqty,comment ,deleted,isstop,xiwamaxtime   from    Belrator_HttpBillindex_list where deleted='0' ;";
            // Only http bill lines with deleted='0' are copied. A line whose header is deleted but
            // which is not itself deleted is still copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_HttpBillindex_list", connectstr, EditionName)) { return false; }

            //PDA基础设置(NoPDA = 0 查询设置;   CanHave = 1 修改设置)
            strSQL = " Select Num,PdaRegID,PdaName,CfgType,CfgName,CfgValue,Deleted,Comment From Belrator_PDAConfig";
            // All PDA config rows are copied, deleted ones included; the Deleted column comes
            // along.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PDAConfig", connectstr, EditionName)) { return false; }

            //客户拜访计划单
            strSQL = "  select num,BillId,ETypeid,Name,ETypeName ,BillDate,comment ,deleted,isstop,xiwamaxtime  from Belrator_EmBaiCusPlan;";
            // Visit plan headers are copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_EmBaiCusPlan", connectstr, EditionName)) { return false; }

            //客户拜访计划单明细
            strSQL = "   select num,BillId ,Customerid,CustomerName, comment ,deleted,isstop ,image,xiwamaxtime  from Belrator_EmBaiCusPlan_list;";
            // Visit plan lines are copied whole, with the image column.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_EmBaiCusPlan_list", connectstr, EditionName)) { return false; }

            //电子资源类型
            strSQL = " Select Num,Type,BasicInfoType,BasicInfoTable,BasicInfoName,EditionName,Comment From Belrator_BasicInfoType";
            // The resource type table is copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_BasicInfoType", connectstr, EditionName)) { return false; }

            //实物类资源类型
            strSQL = " Select Num,SysType,Type,TypeName,ItemName,Deleted,Comment From Belrator_ItemType";
            // The item type table is copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_ItemType", connectstr, EditionName)) { return false; }

            //服务器用户表
            strSQL = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,BindingPnoneMode,ISNULL(LoginTimeControl,'') LoginTimeControl    From Belrator_User Where  IsStop ='0' and deleted='0' and SysType<>'8'";
            // Stopped and deleted users and SysType '8' are left out. SysType is written into the
            // local SysID column. ISNULL turns a missing LoginTimeControl into an empty string.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_User", connectstr, EditionName)) { return false; }

            //实物类权限资源表
            strSQL = " Select Num,Sort,SortName,LimitType,LimitName,IsUsed,Comment From Belrator_UserLimitType;";
            // The server table is named Belrator_UserLimitType, while the local target is
            // Belrator_LimitType.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_LimitType", connectstr, EditionName)) { return false; }

            //账套用户权限资源表
            strSQL = " Select Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime From Belrator_UserLimit;";
            // All user limit rows are copied; Deleted is not selected, so it takes what the local
            // table gives.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_UserLimit", connectstr, EditionName)) { return false; }

            //单据类型名称
            strSQL = " Select SysID,BillType,BillTypeID,BillName,SourceBillType,ToBillType,Type,TypeName,InOutType,Say,Comment From Belrator_BillName;";
            // Bill type names are copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_BillName", connectstr, EditionName)) { return false; }

            //单位
            strSQL = " Select UnitID_,UserCode,FullName,Comment,xiwamaxtime From Belrator_Units;";
            // Units are copied from the server table Belrator_Units.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_Units", connectstr, EditionName)) { return false; }

            //价格类型
            strSQL = " Select PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment,isDiscount From Belrator_PriceType";
            // Price types are copied from the server table Belrator_PriceType.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PriceType", connectstr, EditionName)) { return false; }

            //客户权限资料
            strSQL = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_BRight;";
            // distinct removes exact duplicate rows over all four selected columns. Two rows that
            // differ only in RState both arrive.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_BRight", connectstr, EditionName)) { return false; }

            //用户仓库权限 
            strSQL = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_ERight;";
            // Same distinct copy as the other right tables.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_ERight", connectstr, EditionName)) { return false; }

            //用户权限资料
            strSQL = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_PRight;";
            // Same distinct copy as the other right tables.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PRight", connectstr, EditionName)) { return false; }

            //业务员-自动签到配置
            strSQL = "select BillNumberID,SignBeginDate,SignEndDate,SignWeeks,Loginname,Loginid,xiwamaxtime from Belrator_AutoSignSet;";
            // Auto-sign settings are copied whole without the Num column.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_AutoSignSet", connectstr, EditionName)) { return false; }

            //用户仓库权限
            strSQL = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_KRight;";
            // Same distinct copy as the other right tables.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_KRight", connectstr, EditionName)) { return false; }

            //用户收支账户权限
            strSQL = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_ARight;";
            // Same distinct copy as the other right tables.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_ARight", connectstr, EditionName)) { return false; }

            //用户费用账户权限
            strSQL = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_SRight;";
            // Same distinct copy as the other right tables.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_SRight", connectstr, EditionName)) { return false; }

            //用户价格权限
            strSQL = " select distinct LoginId,PriceType,xiwamaxtime from Belrator_UserPriceLimit  WHERE PriceType IN (SELECT PriceType FROM Belrator_PriceType);";
            // Only price rights whose PriceType exists in Belrator_PriceType are copied.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_UserPriceLimit", connectstr, EditionName)) { return false; }

            //商品分类
            strSQL = " select nub,classname,classtype,comment,deleted,isstop,xiwamaxtime from  Belrator_PtypeClass ";
            // Item classes are copied whole, deleted and stopped ones included.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PtypeClass", connectstr, EditionName)) { return false; }

            //商品分类关联明细
            strSQL = "  select nub,Ptypeid_,PtypeclassId,comment,deleted,xiwamaxtime from  Belrator_PtypeClass_Related  ";
            // The class links are copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PtypeClass_Related", connectstr, EditionName)) { return false; }

            //商品收藏
            strSQL = "  select nub,LoginId,Ptypeid_,Createdate,xiwamaxtime from Belrator_PtypeCollection ";
            // Favourites are copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_PtypeCollection", connectstr, EditionName)) { return false; }

            //客户定位
            strSQL = " select btypeid,Longitude,Latitude,xiwamaxtime from  Belrator_Latitude ";
            // Customer coordinates are copied whole.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_Latitude", connectstr, EditionName)) { return false; }

            //会员卡类型
            strSQL = "SELECT IDENTITY(int,1,1) SysID,VipTypeID,STypeID,Comment INTO #T FROM( SELECT CardTypeId VipTypeID,BranchId STypeID,' ' Comment FROM VipCardbound) T;SELECT * FROM #T DROP TABLE #T";
            // The server builds a temp table with an IDENTITY column, so each bound row gets a
            // SysID from 1 upward in insert order, then returns it and drops the temp table in the
            // same batch. Example: three VipCardbound rows give SysID 1, 2 and 3.
            if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "VipCardTypeBound", connectstr, EditionName)) { return false; }



            #endregion

            #region 不在总账户的表

            // "FZNet" contains "FZ", so editions that got the extra Sysdata rows above skip this
            // whole block. Example: "FZNet" skips it, while a name without "FZ" copies the dealer
            // users, rights, Sysdata and limits.
            if (!EditionName.Contains("FZ"))
            {

                #region 分账户资料
                //分账户资料
                strSQL = " Select num,STypeID_,LoginID,LoginName,TypeID_,PassWord,SysType as SysID,IsStop,LoginSet,Deleted,xiwamaxtime,Btypeid,Btypename,BTypePriceType,loginuserid ETypeID_ ,loginusername EFullName    From Belrator_DealersUser Where  IsStop ='0' and deleted='0' and SysType<>'8'";
                // Same filters as the main user copy (not stopped, not deleted, SysType other than
                // '8'); loginuserid and loginusername are written as ETypeID_ and EFullName.
                if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_DealersUser", connectstr, EditionName)) { return false; }

                //用户权限资料
                strSQL = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersPRight;";
                // Same distinct copy as the main right tables.
                if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_DealersPRight", connectstr, EditionName)) { return false; }

                //用户收支账户权限
                strSQL = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersARight;";
                // Same distinct copy as the main right tables.
                if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_DealersARight", connectstr, EditionName)) { return false; }

                //用户费用账户权限
                strSQL = "select distinct Etypeid,RightID,RState,xiwamaxtime from Belrator_DealersSRight;";
                // Same distinct copy as the main right tables.
                if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_DealersSRight", connectstr, EditionName)) { return false; }

                //Sysdata系统参数2
                strSQL = " Select SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say,xiwamaxtime,TypeImage,'' image From Belrator_DealersSysdata";
                // Uses the same column list as the main Sysdata copy but without the hardware code
                // update or the "FZNet" rows.
                if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_DealersSysdata", connectstr, EditionName)) { return false; }

                //账套用户权限资源表
                strSQL = " Select Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment,xiwamaxtime From Belrator_DealersUserLimit;";
                // Dealer limits are copied whole with the same columns as the main limit copy.
                if (!SQLiteFill.SQLiteDataFill(dbHelperSQL, strSQL, "Belrator_DealersUserLimit", connectstr, EditionName)) { return false; }

                #endregion

            }

            #endregion

            // Reached only when every fill returned true; the trigger drop and the digit update
            // may still have failed silently.
            return true;

        }

        /// <summary>
        /// Copies item images from the server database named by DbName into the SQLite database
        /// named by connectstr. A non-empty xiwamaxtime limits the copy to rows with a greater
        /// xiwamaxtime, compared as text. Large sets are read in pages of 100.
        /// </summary>
        public static bool SQLServerReadToSQLitePic_Public(string DbName, string Type, string connectstr, string xiwamaxtime)
        {
            string strSQL = string.Empty; //SQL语句

            #region 商品图片
            #region 如果服务器上的图片张数大于100张则分段下载
            #region 更新前将nub相同的都删除
            // An empty filter means every image row is cleaned up and copied.
            string strWhere = "";
            // A null or empty xiwamaxtime leaves the filter empty, so the whole table is
            // processed.
            if (!string.IsNullOrEmpty(xiwamaxtime))
            {
                // Single quotes are doubled so the value stays inside the SQL string. Example: A'B
                // becomes A''B. The comparison is on text, so it orders values character by
                // character.
                strWhere = " and  xiwamaxtime>'" + xiwamaxtime.Replace("'", "''") + "' ";
            }
            // Within the filtered rows, only the highest Nub of each PtypeID_ and NubCount pair is
            // kept; the other rows in the filter are deleted. The same filter is applied inside
            // the subquery and outside it, so rows outside the filter are neither deleted nor
            // counted.
            string strSqlDelete = " DELETE FROM Belrator_PtypeImage\r\n                        WHERE Nub NOT IN\r\n                        (SELECT MAX(Nub) FROM Belrator_PtypeImage where 1=1 " + strWhere + " GROUP BY PtypeID_,NubCount ) " + strWhere;

            // This DELETE runs on the server and is permanent; it runs before the count, so
            // duplicates are never counted or copied.
            DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).ExcueNoQuery(strSqlDelete);
            #endregion

            // Counts the remaining rows under the same filter; this count picks between one fill
            // and paged fills.
            strSQL = " Select count(*) From Belrator_PtypeImage where 1=1 " + strWhere;
            // sqltoname returns column 0 of the result, and Convert turns it into an int.
            int iCount = Convert.ToInt32(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).sqltoname(strSQL, 0));
            // Fewer than 100 rows go in one fill; exactly 100 or more take the paged branch.
            if (iCount < 100)
            {
                // The server Image column is sent as ImagesAddress, the local Image column gets an
                // empty string, PtypeID_ is trimmed on both sides and tag is '0'.
                strSQL = " select Nub,RTRIM(LTRIM(PtypeID_)) PtypeID_,NubCount,Image as ImagesAddress,'' Image,xiwamaxtime,'0' tag from Belrator_PtypeImage where 1=1  " + strWhere;
                if (!SQLiteFill.SQLitePicDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), strSQL, "Belrator_PtypeImage", connectstr)) { return false; }
            }
            else
            {
                // Number of pages, rounded up in the next step. Example: 250 rows give 2.5.
                float fCount = (float)iCount / 100;
                // A count that is not a multiple of 100 gets one more page. Example: 2.5 becomes
                // 3.5, which truncates to 3 pages; 200 rows give 2.0 and stay at 2 pages.
                if ((int)fCount != iCount / 100f)
                {
                    fCount++;
                }
                // The float is truncated to the page count, so the loop runs once per page.
                for (int i = 0; i < (int)fCount; i++)
                {
                    #region
                    // Number of rows before this page: 0, 100, 200 and so on.
                    int ijh = i * 100;
                    // Each page takes the first 100 rows by nub that are not among the first ijh
                    // rows by nub. On the first page "top 0" returns nothing, so the page starts
                    // at the lowest nub. Rows added or deleted on the server between pages shift
                    // the paging.
                    strSQL = "Select top 100 Nub,RTRIM(LTRIM(PtypeID_)) PtypeID_,NubCount,Image as ImagesAddress,'' Image,xiwamaxtime,'0' tag From Belrator_PtypeImage where nub not in " +
                   " (Select top " + ijh + "  nub From Belrator_PtypeImage where 1=1  " + strWhere + " order by nub) " + strWhere + " order by nub";
                    // Each page runs as a separate fill into the same local table; a failing page
                    // returns false and keeps the pages already copied.
                    if (!SQLiteFill.SQLitePicDataFill(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName), strSQL, "Belrator_PtypeImage", connectstr)) { return false; }
                    #endregion
                }
            }
            #endregion
            #endregion

            // Reached only when the single fill or every page succeeded.
            return true;

        }
    }
}
