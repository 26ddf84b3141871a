/*
 * Brings the application's SQL Server tables up to the column, type and index layout the rest of
 * the program reads and writes, and makes sure the current Windows user has a GUID stored in the
 * registry. Install.CreateDB does both. The registry step runs first inside its own try. Then a
 * long chain of T-SQL batches goes out one at a time through DbHelperSQL.ExecuteSql, with
 * DbHelperSQL.Query and sqltoname used where the answer to a catalog question decides in C#
 * whether a step runs. Most batches look up a column or index in sysobjects, syscolumns or
 * sysindexes and change the table only when the lookup comes back empty, so a rerun adds nothing.
 * Order matters in places: tables named Wlt_ are renamed before the Belrator_*Right and
 * Belrator_UserPriceLimit steps reach them, a column is usually added in one batch before another
 * batch updates it, and a default bound to a column is dropped before that column's type is
 * changed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Management;
using System.Security.Cryptography;
using Microsoft.Win32;
using Maticsoft.DBUtility;
using Model;
namespace LanvaTro
{
    public partial class Install
    {
        #region 创建表
        /// <summary>
        /// Brings an existing database up to the current schema and runs on every start, so each
        /// step either checks the catalog first or is harmless to repeat. Steps run in file order
        /// as separate batches with no transaction around them, so a failure part-way leaves the
        /// earlier changes in place.
        /// </summary>
        public bool CreateDB(string virtualname)
        {

            // The empty catch covers only the registry step. A failure there, including a null
            // virtualname (Trim on null throws), is swallowed and the schema work still runs. None
            // of the SQL below is inside a try, so an exception from ExecuteSql or Query ends the
            // method and the later steps do not run.
            try
            {
                // Both branches below assign v, so its empty starting value never reaches the
                // registry path. For example, virtualname "Store2" opens Software\WGUID\Store2
                // under the current user.
                string v = "";
                // Blank or whitespace-only names all share the "WID" subkey. Any other value is
                // used untrimmed as the subkey name.
                if (virtualname.Trim() == "")
                {
                    v = "WID";
                }
                else
                {
                    v = virtualname;
                }
                // The key lives under HKEY_CURRENT_USER, so each Windows user account gets its own
                // value.
                RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"Software\WGUID\" + v, true);
                // An existing subkey is left untouched, so the stored GUID stays the same across
                // starts and GenerateId is called only when the subkey is missing. A subkey that
                // exists without a GUID value is also left as it is.
                if (reg == null)
                {
                    // GenerateId is called before anything is created in the registry. If it
                    // throws, no subkey is left behind, and the next start goes through this
                    // branch again.
                    string UidSerial = GenerateId();
                    // CreateSubKey also creates the intermediate WGUID key when it is absent.
                    RegistryKey runKey = Registry.CurrentUser.CreateSubKey(@"Software\WGUID\" + v);
                    // A string passed to SetValue is stored as a REG_SZ value named GUID. If this
                    // call throws, the empty catch skips Close, and the subkey stays behind with
                    // no GUID in it.
                    runKey.SetValue("GUID", UidSerial);
                    // Close releases the key handle and flushes any change to the key. The handle
                    // returned by CreateSubKey is not used after this.
                    runKey.Close();
                }
            }
            catch (Exception)
            {

            }

            // tableName stays empty until the Belrator_Sysdata step near the end, where it is
            // spliced into an object_id lookup. No other step reads it.
            string tableName = string.Empty;
            // One builder is reused for most batches. Each batch must start from an empty builder
            // (Length = 0 or a new instance), because anything still in it is sent again with the
            // next ExecuteSql call.
            StringBuilder strSql = new StringBuilder();

            // Setting Length to 0 discards the text but keeps the builder's buffer. Steps further
            // down either empty the builder this way or assign a new StringBuilder, and both give
            // the next batch an empty start.
            strSql.Length = 0;
            // Blocks in this form first check that the table exists, so a database without the
            // table skips them. The shorter "if not exists(select 1 from syscolumns ...)" form
            // used elsewhere has no such check: with the table missing, object_id returns NULL,
            // the condition is true, and the ALTER fails.
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PType')) ");
            strSql.Append(@" BEGIN   ");
            // Only ColorIdList is tested; SizeIdList and UserCode are assumed to exist whenever it
            // does. There is no size check, so the three ALTER COLUMN statements run on every
            // start while the column exists.
            strSql.Append(@"   IF  exists (Select * From sysobjects a,syscolumns b where a.id=b.id and    a.name='Belrator_PType'   And a.xtype='U' and b.name='ColorIdList')     ");
            // ALTER COLUMN rewrites each column's declared type in place and keeps the values that
            // fit. An existing value longer than 2000 characters cannot fit, and the ALTER fails.
            // nvarchar(2000) counts UTF-16 code units, so any of these columns that was varchar
            // has its text converted to Unicode.
            strSql.Append(@" Begin  
 Alter Table Belrator_PType alter column ColorIdList [nvarchar] (2000);
 Alter Table Belrator_PType alter column SizeIdList [nvarchar] (2000); 
 Alter Table Belrator_PType alter column UserCode [nvarchar] (2000); 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PType')) ");
            // RowIndex is added with no default, so rows hold NULL until something writes the
            // column.
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType'   And a.xtype='U' and b.name='RowIndex') 
 Begin  Alter Table Belrator_PType add RowIndex [int]; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PType')) ");
            // Each obligate column is tested on its own, so a table that already has some of them
            // gets only the missing ones. A DEFAULT on a nullable column added without WITH VALUES
            // applies only to later inserts; rows already in the table get NULL.
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='obligate3') 
 Begin   Alter Table Belrator_PType add obligate3 [varchar] (500) default ''; 
 End  IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='obligate4') 
 Begin   Alter Table Belrator_PType add obligate4 [varchar] (500) default ''; 
 End  IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='obligate5') 
 Begin   Alter Table Belrator_PType add obligate5 [varchar] (500) default ''; 
 End  IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='obligate6') 
 Begin   Alter Table Belrator_PType add obligate6 [varchar] (500) default ''; 
 End  IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='obligate7') 
 Begin   Alter Table Belrator_PType add obligate7 [varchar] (500) default ''; 
 End  IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='obligate8') 
 Begin   Alter Table Belrator_PType add obligate8 [varchar] (500) default ''; 
 End  IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='obligate9') 
 Begin   Alter Table Belrator_PType add obligate9 [varchar] (500) default ''; 
 End  IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='obligate10') 
 Begin   Alter Table Belrator_PType add obligate10 [varchar] (500) default ''; 
 End  IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='obligate11') 
 Begin   Alter Table Belrator_PType add obligate11 [varchar] (500) default ''; 
 End  IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='obligate12') 
 Begin   Alter Table Belrator_PType add obligate12 [varchar] (500) default ''; 
 End  ");
            // This END closes the BEGIN opened after the table check. The ten column tests inside
            // are separate statements. A T-SQL IF governs only the one statement after it, so this
            // block is what keeps all ten under the check rather than only the obligate3 test.
            strSql.Append(@" END ");
            // The ten column tests are sent together as one batch. For example, a table that
            // already has obligate3 through obligate7 gets obligate8 through obligate12 on this
            // pass, and the next pass adds nothing.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PType')) ");
            // nvarchar(3000) holds up to 3000 UTF-16 code units. With DEFAULT (''), a later insert
            // that leaves Address out stores an empty string rather than NULL.
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='Address') 
 Begin  Alter Table Belrator_PType add Address [nvarchar](3000) DEFAULT ('') ; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PType')) ");
            // Tel has the same shape as Address: nvarchar(3000) with an empty-string default,
            // tested and added on its own batch.
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PType' And a.xtype='U' and b.name='Tel') 
 Begin  Alter Table Belrator_PType add Tel [nvarchar](3000) DEFAULT ('') ; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Customer')) ");
            // Belrator_Customer gets its own RowIndex, tested against this table only, so the
            // RowIndex on Belrator_PType does not count for it. It is an int with no default, so
            // every row holds NULL until something writes it.
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_Customer' And a.xtype='U' and b.name='RowIndex') 
 Begin  Alter Table Belrator_Customer add RowIndex [int]; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            // Here the outer check and the inner test are appended piece by piece, but the text
            // sent is the same two-level guard as the verbatim blocks above: the table first, then
            // the column.
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Customer'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and     ");
            // Only BtypeLode is tested, and MonSignNum is added in the same block. If BtypeLode
            // were added on its own, MonSignNum would never be added.
            strSql.Append(" a.name='Belrator_Customer' And a.xtype='U' and b.name='BtypeLode')  ");
            strSql.Append(" Begin     ");
            strSql.Append(" Alter Table Belrator_Customer add BtypeLode [varchar] (200) default '';  ");
            strSql.Append(" Alter Table Belrator_Customer add MonSignNum [varchar] (200) default '';  ");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            // Assigning a new StringBuilder reaches the same empty state as Length = 0. The
            // previous instance is simply no longer referenced.
            strSql = new StringBuilder();
            // This form assumes Belrator_UserRight exists (see the note on the guarded form
            // above).
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_UserRight') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            // The default is the upgrade time, fixed as a literal when the column is added. Later
            // inserts that omit xiwamaxtime get that same stored text, not their own insert time.
            // DateTime.Now is local time, and ":" in a custom format is the current culture's time
            // separator. For example, 2:05:03 PM gives "14:05:03". The text is 19 characters wide
            // and zero-padded, so string order matches time order.
            strSql.Append(" alter table Belrator_UserRight add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            // When the column already exists, the IF is false, and the timestamp formatted into
            // this batch's text is never used.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            // Rows that existed before the ALTER hold NULL in the new column, so they are stamped
            // here. This has to be a separate batch: SQL Server compiles a whole batch before
            // running it, and a column added earlier in the same batch is not yet known, which
            // gives an invalid column name error. DateTime.Now is read again here, so this stamp
            // can be slightly later than the column default.
            strSql.Append(" update  Belrator_UserRight set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            // After the first pass this usually matches nothing. A row can still gain a NULL
            // later, because a column default applies only when an insert leaves the column out.
            // An insert or update that writes NULL explicitly stores NULL, and the next start
            // stamps that row with that start's time.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // This test joins sysobjects to syscolumns with no separate table check. If
            // Belrator_UserKaoQinDate does not exist, the join returns no row, NOT EXISTS is true,
            // and the ALTER runs against a missing table.
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  ");
            strSql.Append(" a.name='Belrator_UserKaoQinDate' And a.xtype='U' and b.name='TeamID') ");
            strSql.Append(" Begin  ");
            strSql.Append(" Alter Table Belrator_UserKaoQinDate add [TeamID] [varchar] (100)  DEFAULT '' ; ");
            strSql.Append(" End ; ");
            // This index test runs whether or not TeamID was just added. The id=object_id(...)
            // filter limits sysindexes to this table's own rows, so the test is keyed by index
            // name within this table. The IF has no BEGIN, so it governs only the CREATE INDEX.
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_UserKaoQinDate') and name='Belrator_UserKaoQinDate_TeamID') CREATE INDEX Belrator_UserKaoQinDate_TeamID ON Belrator_UserKaoQinDate(TeamID);");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // COUNT(*) with no GROUP BY always returns exactly one row, and SQL Server returns it
            // as int, which the cast expects. A missing table also counts 0, and the ALTER below
            // then fails.
            strSql.Append(@" select COUNT(*) from syscolumns where id = object_id('Belrator_UserKaoQinData') and name = 'TeamID'");
            // Query returns a DataSet. Tables[0] is its first result set, Rows[0][0] is the single
            // cell, and the cast unboxes it. For example, a count of 0 gives 0 < 1, so the block
            // runs and adds TeamID. On the next start the count is 1 and the block is skipped.
            if ((int)DbHelperSQL.Query(strSql.ToString()).Tables[0].Rows[0][0] < 1)
            {
                strSql = new StringBuilder();
                // The ADD runs alone because the UPDATE and the index below name TeamID, which
                // cannot be compiled in the batch that adds it.
                strSql.Append(@"   ALTER TABLE Belrator_UserKaoQinData ADD TeamID VARCHAR(100) DEFAULT '';");
                // This batch holds only the ADD. Once it returns, TeamID is in the catalog and the
                // next batch can name it.
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
                strSql = new StringBuilder();
                // This runs only on the pass that adds the column, so every row present then is
                // put in team 1. The integer is stored as the varchar text '1'. Later rows get the
                // '' default.
                strSql.Append(@"   UPDATE Belrator_UserKaoQinData SET TeamID=1;");
                // The UPDATE and the CREATE INDEX share one batch, sent after the ADD has finished
                // in its own. If this batch fails, the column still exists, so the count test
                // above skips the block on later starts, and the team fill and the index are not
                // tried again.
                strSql.Append(@"   CREATE INDEX Belrator_UserKaoQinData_TeamID ON Belrator_UserKaoQinData(TeamID);");
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            }
            strSql = new StringBuilder();
            // This is the same COUNT(*) check as for Belrator_UserKaoQinData, asked about
            // Belrator_UserKaoQinSet. A count of 0 means TeamID is missing and all four columns
            // are added below.
            strSql.Append(@" select COUNT(*) from syscolumns where id = object_id('Belrator_UserKaoQinSet') and name = 'TeamID'");
            // All four columns below are added only when TeamID is absent, so they are treated as
            // one unit.
            if ((int)DbHelperSQL.Query(strSql.ToString()).Tables[0].Rows[0][0] < 1)
            {
                strSql = new StringBuilder();
                strSql.Append(@"   ALTER TABLE Belrator_UserKaoQinSet ADD TeamID VARCHAR(100) DEFAULT '';");
                strSql.Append(@"   ALTER TABLE Belrator_UserKaoQinSet ADD TeamCode VARCHAR(300) DEFAULT '';");
                strSql.Append(@"   ALTER TABLE Belrator_UserKaoQinSet ADD TeamName VARCHAR(1000) DEFAULT '';");
                strSql.Append(@"   ALTER TABLE Belrator_UserKaoQinSet ADD Deleted INT DEFAULT 0;");
                // The four ALTERs share one batch because none of them names a column that another
                // one adds.
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
                strSql = new StringBuilder();
                // Each existing row becomes its own group: TeamID copies that row's Num, and every
                // row gets the same code and name. This runs once, on the pass that adds the
                // columns.
                strSql.Append(@"   UPDATE Belrator_UserKaoQinSet SET TeamID=Num,TeamCode='000',TeamName='默认考勤组',Deleted=0;");
                // Deleted=0 is written explicitly because rows present before the ADD got NULL
                // there. If Num is numeric, it is converted to text, so a row with Num 5 gets
                // TeamID '5'. As with the block above, a failure here leaves the new columns in
                // place, and the fill is not tried again.
                strSql.Append(@"   CREATE INDEX Belrator_UserKaoQinSet_TeamID ON Belrator_UserKaoQinSet(TeamID);");
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            }

            strSql = new StringBuilder();
            // Belrator_CustomerSetType gets the same xiwamaxtime pair as Belrator_UserRight. The
            // column is added here, and the NULL rows are stamped in the next batch.
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_CustomerSetType') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_CustomerSetType add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_CustomerSetType set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_CustomerSetType')) ");
            // imageaddress is varchar(1000) with an empty-string default. The outer check skips
            // the block when Belrator_CustomerSetType is missing.
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_CustomerSetType' And a.xtype='U' and b.name='imageaddress') 
 Begin  Alter Table Belrator_CustomerSetType add imageaddress  [varchar] (1000) default (''); 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // Only the NULL rows actually change; rows that are already '' are rewritten with the
            // same value. This fills rows that existed before imageaddress was added.
            strSql.Append(@" IF exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_CustomerSetType' And a.xtype='U' and b.name='imageaddress') 
 Begin  update Belrator_CustomerSetType set imageaddress='' where imageaddress='' or imageaddress is null 
 End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_BtypeLode')) ");
            // Date here is varchar(150), text rather than a date type, so any ordering or
            // comparison on it works on characters.
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_BtypeLode' And a.xtype='U' and b.name='Date') 
 Begin  Alter Table Belrator_BtypeLode add Date [varchar] (150) default ''; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and");
            strSql.Append(@" a.name='Belrator_BtypeLode' And a.xtype='U' and b.name='LodeTemplate')");
            // No space is needed between the closing parenthesis and BEGIN, because the
            // parenthesis already ends the previous token. This test has no outer table check.
            strSql.Append(@"BEGIN ");
            // LodeTemplate is nvarchar(200), so it can hold Unicode text, unlike the varchar Date
            // column added to the same table just above.
            strSql.Append(@"ALTER TABLE Belrator_BtypeLode ADD [LodeTemplate] [nvarchar] (200) DEFAULT ''; ");
            strSql.Append(@"END ;");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_BtypeLode') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_BtypeLode add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_BtypeLode set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_BtypeCusLode') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_BtypeCusLode add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_BtypeCusLode set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // Belrator_BtypeCusLode gets a wider Date, varchar(1000), than the varchar(150) Date
            // on Belrator_BtypeLode.
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_BtypeCusLode') and name='Date') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_BtypeCusLode add Date varchar(1000) default (''); ");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_BtypeCusLode') and name='Sort') ");
            strSql.Append(@" Begin  ");
            // Sort has no default, so it is NULL for every row, old and new, until something
            // writes it.
            strSql.Append(" alter table Belrator_BtypeCusLode add Sort int ; ");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_CustomerUnionType') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_CustomerUnionType add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_CustomerUnionType set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            //添加字段为空时的默认值
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoRule') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PromoRule add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_PromoRule set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoRule'))   ");
            strSql.Append(" BEGIN    ");
            // Index blocks are keyed by index name only. An index on the same column under another
            // name does not stop this one from being created.
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoRule') and      ");
            // Only the name is compared. Any index or statistics entry on this table called
            // Belrator_PromoRule_BillNumberID counts as present, whatever its columns.
            strSql.Append(" name='Belrator_PromoRule_BillNumberID'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" create index Belrator_PromoRule_BillNumberID  on Belrator_PromoRule(BillNumberID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // The flag is read before the ADD below, so it records whether SumQty existed when
            // this step started. Rows.Count is 0 exactly when the column is missing.
            bool sumQtyMissing = DbHelperSQL.Query(" SELECT name FROM SYSCOLUMNS WHERE ID=OBJECT_ID('Belrator_PromoRule') AND name='SumQty'").Tables[0].Rows.Count <= 0;
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoRule') and name='SumQty') ");
            strSql.Append(@" Begin  ");
            // SumQty goes in as varchar(100) with an empty-string default. Rows already in the
            // table get NULL until the fill below writes them.
            strSql.Append(" alter table Belrator_PromoRule  add SumQty varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            // || short-circuits, so when sumQtyMissing is true the second query is skipped. When
            // the flag is false, the column was already there and the second query finds it again,
            // so the test is false. For example, on the first start the flag is true and the block
            // runs. On the next start the flag is false, the query returns one row, and the block
            // is skipped.
            if (sumQtyMissing || DbHelperSQL.Query("  "
           + "   SELECT name FROM SYSCOLUMNS WHERE ID=OBJECT_ID('Belrator_PromoRule')  "
           + "   AND name='SumQty'").Tables[0].Rows.Count <= 0)
            {
                strSql = new StringBuilder();
                strSql.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and 
 a.name='Belrator_PromoRule' And a.xtype='U' and b.name='SumQty')
 Begin 
 Alter Table Belrator_PromoRule add SumQty [varchar] (100)  ;
 End ;  ");
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
                strSql = new StringBuilder();
                // UPDATE ... FROM pairs each rule with the Belrator_Promoptype rows that share its
                // BillNumberID, where PromoType = 1, and copies QTY into SumQty as text. A rule
                // with no such row keeps whatever SumQty already held. If several rows match one
                // rule, SQL Server writes the value from one of them, with no guaranteed choice.
                strSql.Append(@" Update Belrator_PromoRule  set SumQty=a2.QTY From Belrator_Promoptype a2 WHere a2.BillNumberID=Belrator_PromoRule.BillNumberID  and PromoType=1;");
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            }

            strSql = new StringBuilder();
            strSql = new StringBuilder();
            // Belrator_PromoRule_list gets the same xiwamaxtime pair: the column is added here,
            // and the stamp runs in the batch after.
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoRule_list') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PromoRule_list add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_PromoRule_list set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoRule_list'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoRule_list') and      ");
            strSql.Append(" name='Belrator_PromoRule_list_BillNumberID'  )  ");
            strSql.Append(" Begin     ");
            // A single-column index on BillNumberID lets queries that filter the list rows by bill
            // number use an index seek.
            strSql.Append(" create index Belrator_PromoRule_list_BillNumberID  on Belrator_PromoRule_list(BillNumberID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoRule_list'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoRule_list') and      ");
            strSql.Append(" name='Belrator_PromoRule_list_GiftId'  )  ");
            strSql.Append(" Begin     ");
            // GiftId gets its own single-column index. The two index steps are separate batches,
            // each with its own name test, so one can exist without the other.
            strSql.Append(" create index Belrator_PromoRule_list_GiftId  on Belrator_PromoRule_list(GiftId);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            // The upper-case table name resolves to Belrator_PromoRule_list only under a
            // case-insensitive database collation. Several statements in this method rely on that.
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoRule_LIST') and name='unitid') ");
            strSql.Append(@" Begin  ");
            // unitid and unitname are each tested in their own batch, so either can be added
            // without the other. Both are varchar(100) with an empty-string default.
            strSql.Append(" alter table Belrator_PromoRule_LIST add unitid varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoRule_LIST') and name='unitname') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PromoRule_LIST add unitname varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoRule_list') and name='UnitRate') ");
            strSql.Append(@" Begin  ");
            // UnitRate is varchar(100) with an empty-string default, the same shape as the
            // UnitRate added to Belrator_PromoPtype further down.
            strSql.Append(" alter table Belrator_PromoRule_list  add UnitRate varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoStock') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PromoStock add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_PromoStock set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoStock'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoStock') and      ");
            strSql.Append(" name='Belrator_PromoStock_BillNumberID'  )  ");
            strSql.Append(" Begin     ");
            // BillNumberID and KtypeID each get a separate single-column index on
            // Belrator_PromoStock rather than one index over both columns.
            strSql.Append(" create index Belrator_PromoStock_BillNumberID  on Belrator_PromoStock(BillNumberID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoStock'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoStock') and      ");
            strSql.Append(" name='Belrator_PromoStock_KtypeID'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" create index Belrator_PromoStock_KtypeID  on Belrator_PromoStock(KtypeID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoStock')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PromoStock' And a.xtype='U' and b.name='type') 
 Begin  Alter Table Belrator_PromoStock add type [varchar] (20) default ''; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoBtype') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PromoBtype add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_PromoBtype set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoBtype'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoBtype') and      ");
            strSql.Append(" name='Belrator_PromoBtype_BillNumberID'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" create index Belrator_PromoBtype_BillNumberID  on Belrator_PromoBtype(BillNumberID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoBtype'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoBtype') and      ");
            strSql.Append(" name='Belrator_PromoBtype_BtypeID'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" create index Belrator_PromoBtype_BtypeID  on Belrator_PromoBtype(BtypeID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoBtype')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PromoBtype' And a.xtype='U' and b.name='type') 
 Begin  Alter Table Belrator_PromoBtype add type [varchar] (20) default ''; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoEtype') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PromoEtype add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_PromoEtype set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoEtype'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoEtype') and      ");
            strSql.Append(" name='Belrator_PromoEtype_BillNumberID'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" create index Belrator_PromoEtype_BillNumberID  on Belrator_PromoEtype(BillNumberID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoEtype'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoEtype') and      ");
            strSql.Append(" name='Belrator_PromoEtype_EtypeID'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" create index Belrator_PromoEtype_EtypeID  on Belrator_PromoEtype(EtypeID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoEtype')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PromoEtype' And a.xtype='U' and b.name='type') 
 Begin  Alter Table Belrator_PromoEtype add type [varchar] (20) default ''; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoPtype'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoPtype') and      ");
            strSql.Append(" name='Belrator_PromoPtype_BillNumberID'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" create index Belrator_PromoPtype_BillNumberID  on Belrator_PromoPtype(BillNumberID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoPtype'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PromoPtype') and      ");
            strSql.Append(" name='Belrator_PromoPtype_PtypeID'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" create index Belrator_PromoPtype_PtypeID  on Belrator_PromoPtype(PtypeID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoPtype') and name='UnitRate') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PromoPtype  add UnitRate varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoPtype') and name='QTY') ");
            strSql.Append(@" Begin  ");
            // QTY is stored as text. Any arithmetic on it needs a conversion first: CAST('' AS
            // int) gives 0, while CAST('' AS numeric) raises a conversion error.
            strSql.Append(" alter table Belrator_PromoPtype add QTY varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;

            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PromoPtype')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PromoPtype' And a.xtype='U' and b.name='comment') 
 Begin  Alter Table Belrator_PromoPtype add comment [varchar] (1000) default ''; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PromoPtype') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PromoPtype add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_PromoPtype set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_HttpBillindex') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_HttpBillindex add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_HttpBillindex set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_HttpBillindex_list') and name='UnitID_') ");
            strSql.Append(@" Begin  ");
            // Only UnitID_ is tested; UnitNum, UnitName and UnitRate are assumed to come with it.
            strSql.Append(" alter table Belrator_HttpBillindex_list add UnitID_ varchar(100) default ('');");
            strSql.Append(" alter table Belrator_HttpBillindex_list add UnitNum varchar(100) default ('');");
            strSql.Append(" alter table Belrator_HttpBillindex_list add UnitName varchar(100) default ('');");
            strSql.Append(" alter table Belrator_HttpBillindex_list add UnitRate varchar(100) default ('');");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_HttpBillindex_list') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_HttpBillindex_list add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_HttpBillindex_list set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_EmBaiCusPlan')) ");
            // Name is varchar(150) with an empty-string default.
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_EmBaiCusPlan' And a.xtype='U' and b.name='Name') 
 Begin  Alter Table Belrator_EmBaiCusPlan add Name [varchar] (150) default ''; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_EmBaiCusPlan') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_EmBaiCusPlan add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_EmBaiCusPlan set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            // sqlBuilder1 to sqlBuilder4 are fresh builders, one per batch, so none of them
            // carries text from another.
            StringBuilder sqlBuilder1 = new StringBuilder();
            sqlBuilder1.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_EmBaiCusPlan') and name='EndDate') ");
            sqlBuilder1.Append(@" Begin  ");
            // EndDate is nvarchar(150), text rather than a date type. Its default '' applies only
            // to inserts made after the ADD.
            sqlBuilder1.Append(" alter table Belrator_EmBaiCusPlan add EndDate [nvarchar](150) default (''); ");
            sqlBuilder1.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(sqlBuilder1.ToString());

            StringBuilder sqlBuilder2 = new StringBuilder();
            sqlBuilder2.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_EmBaiCusPlan') and name='LoginID') ");
            sqlBuilder2.Append(@" Begin  ");
            sqlBuilder2.Append(" alter table Belrator_EmBaiCusPlan add LoginID [nvarchar](150) default (''); ");
            sqlBuilder2.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(sqlBuilder2.ToString());
            StringBuilder sqlBuilder3 = new StringBuilder();
            sqlBuilder3.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_EmBaiCusPlan') and name='Days') ");
            sqlBuilder3.Append(@" Begin  ");
            // Days has no default, so later inserts that leave it out store NULL. Among the steps
            // here, only the backfill below sets it.
            sqlBuilder3.Append(" alter table Belrator_EmBaiCusPlan add Days int ; ");
            sqlBuilder3.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(sqlBuilder3.ToString());

            StringBuilder sqlBuilder4 = new StringBuilder();
            // Rows created before EndDate existed hold NULL there, so each becomes a one-day plan
            // ending on its billdate. This is a separate batch from the ADDs above for the compile
            // reason given earlier.
            sqlBuilder4.Append(@" UPDATE Belrator_EmBaiCusPlan SET enddate=billdate ,days=1 where enddate  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(sqlBuilder4.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_EmBaiCusPlan_list') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_EmBaiCusPlan_list add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_EmBaiCusPlan_list set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_EmBaiCusPlan_list') and name='Sort') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_EmBaiCusPlan_list add Sort int ; ");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_EmBaiCusPlan_list') and name='Address') ");
            strSql.Append(@" Begin  ");
            // Address here is nvarchar(1500), half the width of the nvarchar(3000) Address on
            // Belrator_PType.
            strSql.Append(" alter table Belrator_EmBaiCusPlan_list add Address [nvarchar](1500)  default (''); ");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if  not exists(select 1 from syscolumns  where id=object_id('Belrator_EmBaiCusPlan_list') and name='Lodeid') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_EmBaiCusPlan_list add   Lodeid varchar(500) default (''); ");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            StringBuilder sqlBuilder5 = new StringBuilder();
            // Only State is tested. SignID, SignID2, SignOutState and both indexes are added only
            // together with it.
            sqlBuilder5.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            sqlBuilder5.Append(@" a.name='Belrator_EmBaiCusPlan_list' And a.xtype='U' and b.name='State')");
            sqlBuilder5.Append(@"BEGIN ");
            // State and SignOutState are INT defaulting to 0, and SignID and SignID2 are
            // nvarchar(150) defaulting to ''. Rows already in the table get NULL in all four.
            sqlBuilder5.Append(@"ALTER TABLE Belrator_EmBaiCusPlan_list ADD [State] INT  DEFAULT 0; ");
            sqlBuilder5.Append(@"ALTER TABLE Belrator_EmBaiCusPlan_list ADD SignID [nvarchar] (150) DEFAULT ''; ");
            sqlBuilder5.Append(@"ALTER TABLE Belrator_EmBaiCusPlan_list ADD SignID2 [nvarchar] (150) DEFAULT ''; ");
            sqlBuilder5.Append(@"ALTER TABLE Belrator_EmBaiCusPlan_list ADD [SignOutState] INT DEFAULT 0;");
            // Each index covers one column, so a lookup on SignID alone or on SignID2 alone can
            // seek.
            sqlBuilder5.Append(@"CREATE INDEX Belrator_EmBaiCusPlan_list_SignID ON Belrator_EmBaiCusPlan_list(SignID); ");
            sqlBuilder5.Append(@"CREATE INDEX Belrator_EmBaiCusPlan_list_SignID2 ON Belrator_EmBaiCusPlan_list(SignID2); ");
            sqlBuilder5.Append(@"END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(sqlBuilder5.ToString());
            strSql = new StringBuilder();
            strSql.Append(@"IF NOT EXISTS(SELECT * FROM syscolumns where id=object_id('Belrator_EmBaiCusPlan_list') and name='NotVisitDate') ");
            strSql.Append(@"BEGIN ");
            // NotVisitDate is nvarchar(150) with an empty-string default. It is tested on its own,
            // apart from the State group above.
            strSql.Append(@"ALTER TABLE Belrator_EmBaiCusPlan_list ADD NotVisitDate [nvarchar] (150) DEFAULT '';");
            strSql.Append(@"END; ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            // Only NULL rows really change; the '' test just rewrites rows that are already empty.
            // This is a separate batch from the ADD above, so NotVisitDate is known when it
            // compiles.
            strSql.Append(@"UPDATE Belrator_EmBaiCusPlan_list SET NotVisitDate='' where  NotVisitDate IS NULL OR NotVisitDate=''; ");
            sqlBuilder5.Append(@" UPDATE Belrator_EmBaiCusPlan_list SET SignID='',State=0,SignOutState=0,SignID2='',NotVisitDate='' where SignID is NULL; ");
            sqlBuilder5.Append(@" UPDATE Belrator_EmBaiCusPlan_list SET LodeID='' WHERE LodeID IS NULL; ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_AutoSignSet') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_AutoSignSet add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_AutoSignSet set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PtypeClass') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PtypeClass add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_PtypeClass set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PtypeClass_Related') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PtypeClass_Related add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_PtypeClass_Related set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PtypeCollection') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PtypeCollection add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_PtypeCollection set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Latitude') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Latitude add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_Latitude set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_CusStock_List') and name='DetailType') ");
            strSql.Append(@" Begin  ");
            // DetailType is varchar(400) with an empty-string default. Belrator_Billindex_List
            // gets a column with the same name and size further down, and UsedType is paired the
            // same way.
            strSql.Append(" alter table Belrator_CusStock_List add DetailType varchar(400) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_CusStock_List') and name='UsedType') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_CusStock_List add UsedType varchar(400) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_RegisterUser') and name='Deleted') ");
            strSql.Append(@" Begin  ");
            // These RegisterUser values are text, not numbers. Rows present before the ADD hold
            // NULL, not '0'.
            strSql.Append(" alter table Belrator_RegisterUser add Deleted varchar(100) default ('0')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_RegisterUser') and name='logindate') ");
            strSql.Append(@" Begin  ");
            // logindate and Virtual default to the text '0', not the number 0 and not an empty
            // string, for rows inserted after the ADD.
            strSql.Append(" alter table Belrator_RegisterUser add logindate varchar(400) default ('0')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_RegisterUser') and name='Virtual') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_RegisterUser add Virtual varchar(1000) default ('0')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            //注册表表的默认值最好是0，一般为“0”
            strSql = new StringBuilder();
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('Belrator_RegisterUser') and name='UpID') ");
            strSql.Append(@" Begin  ");
            // UpID is the one RegisterUser column here whose default is an empty string rather
            // than '0'.
            strSql.Append(" alter table Belrator_RegisterUser add UpID varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            // These UPDATEs are appended to the builder that still holds the UpID block, so that
            // block's test is sent a second time and finds UpID present. Each UPDATE turns '' into
            // '0'. NULL is not matched, because NULL = '' is unknown, not true. For example,
            // Virtual '' becomes '0', while Virtual NULL stays NULL.
            strSql.Append(@" update Belrator_RegisterUser set virtual='0' where virtual=''; ");
            strSql.Append(@" update Belrator_RegisterUser set deleted='0' where deleted=''; ");
            strSql.Append(@" update Belrator_RegisterUser set logindate='0' where logindate=''; ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            // The key order is PTypeID_ then UnitID_. Lookups by PTypeID_ alone or by both columns
            // can use this index; lookups by UnitID_ alone cannot.
            strSql.Append(@"if not exists(select * from sysindexes where id=object_id('Belrator_PTypePrice') and name='Belrator_PTypePricePriceType11') ");
            strSql.Append(@"    begin ");
            strSql.Append(@"        Create index Belrator_PTypePricePriceType11 on Belrator_PTypePrice(PTypeID_,UnitID_); ");
            strSql.Append(@"    end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());



            strSql.Length = 0;
            // The drop has to come before sp_rename, which fails when the target name is already
            // taken. Whatever the existing Belrator_UserPriceLimit held is discarded, and the
            // legacy table takes its name. After the rename Wlt_UserPriceLimit no longer exists,
            // so later starts skip this block. The block also has to run before the xiwamaxtime
            // step for Belrator_UserPriceLimit further down, so that column lands on the renamed
            // table.
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Wlt_UserPriceLimit')) ");
            // Both statements sit inside one BEGIN...END under the Wlt_UserPriceLimit test, so
            // neither runs when that table is absent.
            strSql.Append(@" BEGIN  
 drop table Belrator_UserPriceLimit; 
 EXEC sp_rename 'Wlt_UserPriceLimit', 'Belrator_UserPriceLimit'; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            // sp_rename with 'column' as its third argument renames a column, and the first
            // argument names that column as table.column. Once etypeid has become loginid, the
            // EXISTS test is false, so this rename runs on one start only.
            strSql.Append(" IF  EXISTS (SELECT * FROM syscolumns WHERE id=OBJECT_ID('Belrator_UserPriceLimit') and name='etypeid') ");
            strSql.Append(@" BEGIN  
 EXEC sp_rename 'Belrator_UserPriceLimit.etypeid','loginid','column' ; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_UserPriceLimit') and name='PriceID') ");
            strSql.Append(@" BEGIN  
 EXEC sp_rename 'Belrator_UserPriceLimit.PriceID','PriceType','column' ; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            // This is the same drop-then-rename as above. These renames have to come before the
            // index and xiwamaxtime steps for the Belrator_*Right tables below.
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Wlt_Aright')) ");
            strSql.Append(@" BEGIN  
 drop table Belrator_ARight; 
 EXEC sp_rename 'Wlt_Aright', 'Belrator_ARight'; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            // Wlt_BRight, Wlt_KRight and Wlt_PRight follow the same drop-then-rename as
            // Wlt_Aright. Each is its own batch, guarded by its own source table.
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Wlt_BRight')) ");
            strSql.Append(@" BEGIN  
 drop table Belrator_BRight; 
 EXEC sp_rename 'Wlt_BRight', 'Belrator_BRight'; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Wlt_KRight')) ");
            strSql.Append(@" BEGIN  
 drop table Belrator_KRight; 
 EXEC sp_rename 'Wlt_KRight', 'Belrator_KRight'; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Wlt_PRight')) ");
            strSql.Append(@" BEGIN  
 drop table Belrator_PRight; 
 EXEC sp_rename 'Wlt_PRight', 'Belrator_PRight'; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_BRight') and name='Loginid') ");
            strSql.Append(@" BEGIN  
  EXEC sp_rename 'Belrator_BRight.Loginid','Etypeid','column' ; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_SRight') and name='Loginid') ");
            strSql.Append(@" BEGIN  
  EXEC sp_rename 'Belrator_SRight.Loginid','Etypeid','column' ; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_ARight') and name='Loginid') ");
            strSql.Append(@" BEGIN  
  EXEC sp_rename 'Belrator_ARight.Loginid','Etypeid','column' ; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_KRight') and name='Loginid') ");
            strSql.Append(@" BEGIN  
  EXEC sp_rename 'Belrator_KRight.Loginid','Etypeid','column' ; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PRight') and name='Loginid') ");
            strSql.Append(@" BEGIN  
  EXEC sp_rename 'Belrator_PRight.Loginid','Etypeid','column' ; 
   end ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            // unitprice is nvarchar(4000), the largest length nvarchar accepts without MAX.
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PTypeUnits')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_PTypeUnits' And a.xtype='U' and b.name='unitprice') 
 Begin  Alter Table Belrator_PTypeUnits add unitprice [nvarchar] (4000) default ''; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            // Each index test is a one-line IF that governs only its CREATE INDEX, so an existing
            // PTypeID_ index does not stop the UnitID_ index from being created. Neither test
            // checks that Belrator_PTypeUnits exists.
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PTypeUnits') and name='Belrator_PTypeUnits_PTypeID_') Create index Belrator_PTypeUnits_PTypeID_ on Belrator_PTypeUnits(PTypeID_);");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PTypeUnits') and name='Belrator_PTypeUnits_UnitID_') Create index Belrator_PTypeUnits_UnitID_ on Belrator_PTypeUnits(UnitID_);");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_ManageNotice')) ");
            // ReciveName and ReciveID are varchar(4000) with an empty-string default, each added
            // by its own two-level guard.
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_ManageNotice' And a.xtype='U' and b.name='ReciveName') 
 Begin  Alter Table Belrator_ManageNotice add ReciveName [varchar] (4000) default ''; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_ManageNotice')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_ManageNotice' And a.xtype='U' and b.name='ReciveID') 
 Begin  Alter Table Belrator_ManageNotice add ReciveID [varchar] (4000) default ''; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_ManageNotice')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_ManageNotice' And a.xtype='U' and b.name='ReciveName') 
 Begin  Alter Table Belrator_ManageNotice add ReciveName [varchar] (4000) default ''; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            strSql.Append(@" a.name='BELRATOR_MANAGENOTICE' And a.xtype='U' and b.name='DeleteD')");
            strSql.Append(@"BEGIN ");
            // DeleteD is text, nvarchar(10), defaulting to the string '0'. The int Deleted added
            // to Belrator_user further down is a different type.
            strSql.Append(@"   ALTER TABLE BELRATOR_MANAGENOTICE ADD [DeleteD] [nvarchar] (10) DEFAULT '0'; ");
            strSql.Append(@"END; ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            // This index names Etypeid, so the table must have that column by this point.
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_PRight'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PRight') and      ");
            strSql.Append(" name='Belrator_PRightTrack1'  )  ");
            strSql.Append(" Begin     ");
            // The key order is Etypeid then RightID, so seeks on Etypeid alone or on both columns
            // can use it.
            strSql.Append(" Create index Belrator_PRightTrack1 on Belrator_PRight(Etypeid,RightID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            // The index is created only when Belrator_PRight exists and carries no index of that
            // name.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PRight') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PRight add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_PRight set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_BRight'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_BRight') and      ");
            strSql.Append(" name='Belrator_BRightTrack1'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" Create index Belrator_BRightTrack1 on Belrator_BRight(Etypeid,RightID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            // Belrator_BRight, Belrator_KRight and Belrator_ARight each get the same two-column
            // Track1 index as Belrator_PRight, each checked by its own name.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_BRight') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            // This table's xiwamaxtime is varchar(100), narrower than the varchar(1000) used
            // elsewhere but still wider than the 19-character stamp.
            strSql.Append(" alter table Belrator_BRight add xiwamaxtime varchar(100) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_BRight set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_KRight'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_KRight') and      ");
            strSql.Append(" name='Belrator_KRightTrack1'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" Create index Belrator_KRightTrack1 on Belrator_KRight(Etypeid,RightID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_KRight') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_KRight add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_KRight set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_ARight'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_ARight') and      ");
            strSql.Append(" name='Belrator_ARightTrack1'  )  ");
            strSql.Append(" Begin     ");
            strSql.Append(" Create index Belrator_ARightTrack1 on Belrator_ARight(Etypeid,RightID);");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_ARight') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_ARight add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_ARight set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // Belrator_SRight gets no Wlt_ rename and no Track1 index in this method. It receives
            // only the xiwamaxtime pair.
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_SRight') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_SRight add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_SRight set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_UserPriceLimit') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_UserPriceLimit add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" update  Belrator_UserPriceLimit set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            //Belrator_Sysdata  表添加二个字段
            strSql = new StringBuilder();
            // SortNum is text. If its values are numbers written as text, ORDER BY compares them
            // as characters, so '10' sorts before '9'.
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Sysdata') and name='SortNum') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Sysdata  add SortNum   varchar(50) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            // Only TypeClass is tested. ValueType and FullName are added with it, and all three
            // have empty-string defaults.
            strSql.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            strSql.Append(@" a.name='Belrator_Sysdata' And a.xtype='U' and b.name='TypeClass')");
            strSql.Append(@" Begin ");
            strSql.Append(@" Alter Table Belrator_Sysdata add TypeClass [varchar] (120) default '';");
            strSql.Append(@" Alter table Belrator_Sysdata  add ValueType varchar(200)  default '';");
            strSql.Append(@" Alter table Belrator_Sysdata  add FullName varchar(200)  default '';");
            strSql.Append(@" End ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // Only Comment is tested, and Say is added with it. Both are varchar(500) with an
            // empty-string default.
            strSql.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            strSql.Append(@" a.name='Belrator_Sysdata' And a.xtype='U' and b.name='Comment')");
            strSql.Append(@" Begin ");
            strSql.Append(@" Alter Table Belrator_Sysdata add Comment [varchar] (500) default '';");
            strSql.Append(@" Alter Table Belrator_Sysdata add Say [varchar] (500) default '';");
            strSql.Append(@" End ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Sysdata') and name='TypeImage') ");
            strSql.Append(@" Begin  ");
            // TypeImage is an image column with no default, so it is NULL until written.
            strSql.Append(" alter table Belrator_Sysdata  add TypeImage   image");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('belrator_sysdata') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table belrator_sysdata add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            //Belrator_Sysdata  给客服电话加上一个数据
            tableName = "Belrator_Sysdata";
            strSql.Length = 0;
            // With tableName set above, the built test reads id =
            // object_id(N'[dbo].[Belrator_Sysdata]') And xtype='U'. The update therefore runs only
            // when a user table of that name exists in the dbo schema.
            strSql.Append(@" IF  exists (Select * From dbo.sysobjects where ");
            strSql.Append(@" id = object_id(N'[dbo].[" + tableName + @"]') And xtype='U')");
            strSql.Append(@" Begin ");
            // Only rows whose TypeValues is exactly '' are set. A value that is already configured
            // survives, and a NULL TypeValues is not matched.
            strSql.Append(@" update Belrator_Sysdata set TypeValues='4000000000',xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @"' where TypeName='UserPowerSaleTel' and TypeValues='' ");
            strSql.Append(@" end");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            // This stamp runs after the update above, so rows that update touched already carry a
            // time and are skipped.
            strSql.Append(" update  belrator_sysdata set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Units') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Units add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_Units set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_UserLimit') and name='SortNum') ");
            strSql.Append(@" Begin  ");
            // Belrator_UserLimit gets the same text SortNum, varchar(50), as Belrator_Sysdata.
            strSql.Append(" alter table Belrator_UserLimit  add SortNum   varchar(50) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('belrator_userlimit') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table belrator_userlimit add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  belrator_userlimit set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            // The row is matched on its display-name text rather than an id, so renaming that
            // LIMITNAME stops the mapping. It is rewritten with the same value on every start.
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('BELRATOR_USERLIMIT'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" UPDATE  BELRATOR_USERLIMIT SET LIMITTYPE='SameMove'  WHERE LIMITNAME='同价调拨' ");
            strSql.Append(" End     ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());


            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PtypeImage') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            // This xiwamaxtime is varchar(500), and its default is written without parentheses.
            // DEFAULT 'x' and DEFAULT ('x') define the same constant.
            strSql.Append(" alter table Belrator_PtypeImage add xiwamaxtime  [varchar](500) DEFAULT '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' ; ");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            // The name literal carries a trailing space. SQL Server pads the shorter string with
            // spaces before comparing with =, so 'isDiscount ' still matches a column named
            // isDiscount.
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PriceType') and name='isDiscount ') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_PriceType add isDiscount  varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            // The index name PriceType11 has no table prefix. The sysindexes test is limited to
            // Belrator_PriceType's id, so an index of the same name on another table does not
            // count.
            strSql.Append(" IF Not exists (select * from sysindexes where id=object_id('Belrator_PriceType') and name='PriceType11') Create index PriceType11 on Belrator_PriceType(PriceType);");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            //user表
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_User') and name='LoginTimeControl') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_User  add LoginTimeControl  varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_User')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_User' And a.xtype='U' and b.name='BindingPnoneMode') 
 Begin  Alter Table Belrator_User add BindingPnoneMode [varchar] (1500)  ; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            strSql.Append(@" a.name='Belrator_User' And a.xtype='U' and b.name='LoginCode')");
            strSql.Append(@" Begin ");
            // LoginCode is varchar(120) with an empty-string default. The copy below fills it from
            // LoginID.
            strSql.Append(@" Alter Table Belrator_User add LoginCode [varchar] (120) default '';");
            strSql.Append(@" End ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            // LoginID is copied into rows with no LoginCode, including rows that existed before
            // the column was added. This runs on every start, so a user saved later with an empty
            // LoginCode also gets LoginID. It is a separate batch from the ADD for the compile
            // reason.
            strSql.Append(" UPDATE Belrator_User SET LoginCode=LoginID WHERE (LoginCode='' or LoginCode is NULL)");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_user')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_user' And a.xtype='U' and b.name='Deleted') 
 Begin  Alter Table Belrator_user add Deleted [int] DEFAULT (0); 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_user')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_user' And a.xtype='U' and b.name='IsStop') 
 Begin  Alter Table Belrator_user add IsStop [int] DEFAULT (0); 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());


            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_User')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_User' And a.xtype='U' and b.name='loginset') 
 Begin  Alter Table Belrator_User add loginset [varchar] (100) default '1'; 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());


            strSql = new StringBuilder();
            // The C# check and the T-SQL check ask the same catalog question. The ADD and the NULL
            // fill below run only when sqltoname's result for that query is something other than
            // the text "1".
            if (DbHelperSQL.sqltoname("select 1 from syscolumns  where id=object_id('Belrator_User') and name='WeiXinIsStop'", 0) != "1")
            {
                strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_User') and name='WeiXinIsStop') ");
                strSql.Append(@" Begin  ");
                strSql.Append(" alter table Belrator_User add WeiXinIsStop varchar(100) default ('0')");
                strSql.Append(@" End  ");
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
                // The fill is its own ExecuteSql call, so WeiXinIsStop is already known when it
                // compiles. It turns NULL into '0', the same text the default gives new rows.
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql("update Belrator_User set WeiXinisstop='0' where WeiXinisstop is null");
            }
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_User') and name='xiwamaxtime') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_User add xiwamaxtime varchar(1000) default ('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();


            strSql.Append(" update  Belrator_User set xiwamaxtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'  where xiwamaxtime  is null ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // Only YRYPTotal is tested; the other three columns are added with it. NUMERIC(28,8)
            // keeps 20 digits before the point and 8 after, so the largest value is
            // 99999999999999999999.99999999. The escaped line breaks are only layout.
            strSql.Append("if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex') and name='YRYPTotal') \r\n                                                Begin\r\n                                                        alter table Belrator_Billindex  add YRYPTotal  NUMERIC(28,8) default (0);\r\n                                                        alter table Belrator_Billindex  add BeforeARAPTotal  NUMERIC(28,8) default (0);\r\n                                                        alter table Belrator_Billindex  add ARAPTotal  NUMERIC(28,8) default (0);\r\n                                                        alter table Belrator_Billindex  add BillArrears  NUMERIC(28,8) default (0);\r\n                                                End");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // BillTypeCheck, EditBillID, SourceBillType, SourceBillCheckType, Explain and PHID
            // each have their own test and batch, so any subset of them can be added on one pass.
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex') and name='BillTypeCheck') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Billindex  add BillTypeCheck  varchar(200) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex') and name='EditBillID') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Billindex  add EditBillID  varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex') and name='SourceBillType') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Billindex  add SourceBillType   varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex') and name='SourceBillCheckType') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Billindex  add SourceBillCheckType   varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex') and name='Explain') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Billindex  add Explain   varchar(300) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex') and name='PHID') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Billindex  add PHID   varchar(50) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" select  name from syscolumns where id=object_id('Belrator_Billindex') and name='PreferenceMoney' ; ");
            // Rows.Count is 0 when the column is missing. Here the decision is made in C#, and the
            // ALTER is sent with no T-SQL test. numeric(24,8) leaves 16 digits before the point,
            // so the largest value is 9999999999999999.99999999. The '0' default is text that is
            // converted to that numeric type.
            if (DbHelperSQL.Query(strSql.ToString()).Tables[0].Rows.Count <= 0)
            {
                strSql = new StringBuilder();
                strSql.Append(@" Alter Table Belrator_Billindex add PreferenceMoney  numeric(24,8) default ('0') ; ");
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            }




            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and     ");
            strSql.Append(" a.name='Belrator_Billindex' And a.xtype='U' and b.name='VipCardID')  ");
            strSql.Append(" Begin     ");
            // VipCardID is varchar(200) with an empty-string default.
            strSql.Append(" Alter Table Belrator_Billindex add VipCardID [varchar] (200) default '';  ");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and     ");
            strSql.Append(" a.name='Belrator_Billindex' And a.xtype='U' and b.name='OrderCode')  ");
            strSql.Append(" Begin     ");
            strSql.Append(" Alter Table Belrator_Billindex add OrderCode [varchar] (100) default '';   ");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and     ");
            strSql.Append(" a.name='Belrator_Billindex' And a.xtype='U' and b.name='SaveTime')  ");
            strSql.Append(" Begin     ");
            // SaveTime is varchar(200), text rather than a date type, so comparisons on it work on
            // characters.
            strSql.Append(" Alter Table Belrator_Billindex add SaveTime [varchar] (200) default '';  ");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and     ");
            strSql.Append(" a.name='Belrator_Billindex' And a.xtype='U' and b.name='Pictuers')  ");
            strSql.Append(" Begin     ");
            // Pictuers is an image column declared NULL, with no default.
            strSql.Append(" Alter Table Belrator_Billindex add Pictuers [image] NULL ;  ");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            //BillImage,image
            strSql = new StringBuilder();
            // xtype 34 is the image type in SQL Server's system type table. A BillImage of any
            // other type is dropped together with its stored values, and the next batch adds it
            // back as image, empty for every row. A BillImage that is already image is left alone.
            strSql.Append(" if  exists(select 1 from syscolumns  where id=object_id('belrator_billindex') and name='BillImage' and xtype<>34) ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table belrator_billindex drop column BillImage");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('belrator_billindex') and name='BillImage') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table belrator_billindex add BillImage Image");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('belrator_billindex') and name='IfEditBill') ");
            strSql.Append(@" Begin  ");
            // IfEditBill defaults to the text '0' in an nvarchar(150) column.
            strSql.Append(" alter table belrator_billindex add IfEditBill [nvarchar](150) DEFAULT ('0') ; ");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex') and name='PosID') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Billindex add PosID varchar(100) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // A column with a DF default bound to it is changed below, once that default is dropped.
            strSql.Append(@" if   exists(select 1 from syscolumns  where id=object_id('Belrator_BillIndex') and name='PayMoney' and not exists(select 1 from sysobjects where id=cdefault and name like 'DF%')) ");
            strSql.Append(@" Begin  ");
            // sysobjects has no cdefault column, so cdefault in the inner query refers to the
            // outer syscolumns row. The ALTER therefore runs on every start while PayMoney has no
            // default whose name starts with DF. Changing to varchar(2000) converts existing
            // values to text.
            strSql.Append(@" ALTER TABLE dbo.Belrator_BillIndex alter column PayMoney varchar(2000)");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            // cdefault in syscolumns points at the column's default object, so this query returns
            // that default's name. Only names starting with DF are matched. SQL Server refuses to
            // change the data type of a column that has a default bound to it, so the default is
            // dropped before the ALTER COLUMN.
            strSql.Append(@" select  b.name from syscolumns a,sysobjects b where a.id=object_id('Belrator_Billindex') and b.id=a.cdefault and a.name='PayMoney' and b.name like 'DF%';  ");
            // A column has at most one default, so at most one name comes back, and Rows[0][0]
            // holds it.
            DataTable PayTab = DbHelperSQL.Query(strSql.ToString()).Tables[0];
            if (PayTab.Rows.Count > 0)
            {
                strSql = new StringBuilder();
                // Replace doubles any "]" so the name stays a single bracket-quoted identifier.
                strSql.Append(" alter table Belrator_Billindex drop constraint [" + PayTab.Rows[0][0].ToString().Replace("]", "]]") + "]");
                // The constraint is dropped in its own batch before the ALTER COLUMN batch, so
                // when the type change runs, nothing is bound to PayMoney.
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
                strSql = new StringBuilder();
                // No default is added back, so PayMoney has none after this.
                strSql.Append(@" Alter Table Belrator_Billindex ALTER COLUMN PayMoney [varchar] (2000); ");
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            }

            strSql = new StringBuilder();
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex') and name='OrderLink') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Billindex add OrderLink varchar(50) default ('0')");
            strSql.Append(@" End  ");
            // OrderLink defaults to the text '0' in a varchar(50) column.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('Belrator_BillIndex_List') and name='SourceQty') ");
            strSql.Append(@" Begin  ");
            // NUMERIC(28,6) leaves 22 digits before the point and 6 after.
            strSql.Append(" alter table Belrator_BillIndex_List add SourceQty NUMERIC(28,6) DEFAULT 0;");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            strSql.Append(@" a.name='Belrator_Billindex_List' And a.xtype='U' and b.name='StockQty')");
            strSql.Append(@" Begin ");
            // numeric(20,8) leaves 12 digits before the point. The '0' default is text that is
            // converted to the numeric type.
            strSql.Append(@" Alter Table Belrator_Billindex_List add StockQty [numeric] (20,8)  default '0';");
            strSql.Append(@" End ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            //Save2TXDH 里直接建立的表 无默认数据类型
            strSql = new StringBuilder();
            // These statements run on every start with no checks. Converting to numeric(28,8)
            // rounds any value with more than 8 decimals to 8.
            strSql.Append(@" Alter Table Belrator_Billindex_List ALTER COLUMN PDAPrice numeric(28, 8); ");
            strSql.Append(@" Alter Table Belrator_Billindex_List ALTER COLUMN PDADistPrice numeric(28, 8);  ");
            strSql.Append(@" Alter Table Belrator_Billindex_List ALTER COLUMN UnitPrice numeric(28, 8);  ");
            // PTypeName becomes VARCHAR(1000), and any stored name longer than that makes this
            // ALTER fail. All four ALTERs here share one batch.
            strSql.Append(@" Alter Table Belrator_Billindex_List ALTER COLUMN PTypeName VARCHAR(1000);  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex_List') and name='DetailType') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Billindex_List add DetailType varchar(400) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex_List') and name='UsedType') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_Billindex_List add UsedType varchar(400) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            StringBuilder strSql1 = new StringBuilder();
            // This is the same DF-default lookup as for PayMoney, applied to Serial.
            strSql1.Append(@" select  b.name from syscolumns a,sysobjects b where a.id=object_id('Belrator_Billindex_List') and b.id=a.cdefault and a.name='Serial' and b.name like 'DF%';  ");
            // As with PayMoney, Rows.Count is 0 when Serial has no DF-named default, and then both
            // the drop and the type change below are skipped.
            DataTable tab1 = DbHelperSQL.Query(strSql1.ToString()).Tables[0];
            if (tab1.Rows.Count > 0)
            {
                StringBuilder strSql2 = new StringBuilder();
                strSql2.Append(" alter table Belrator_Billindex_List drop constraint [" + tab1.Rows[0][0].ToString().Replace("]", "]]") + "]");
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql2.ToString());
                StringBuilder strSql3 = new StringBuilder();
                // 8000 is the largest length varchar accepts without MAX.
                strSql3.Append(@" Alter Table Belrator_Billindex_List ALTER COLUMN Serial [varchar] (8000 ); ");
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql3.ToString());
            }

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex_List')) ");
            // stockuniqueid, Feld3, ParBarcode, PackQty, Feld1 and Feld2 are each varchar(3500)
            // with no default. Each is tested and added in its own batch and holds NULL until
            // written.
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_Billindex_List' And a.xtype='U' and b.name='stockuniqueid') 
 Begin  Alter Table Belrator_Billindex_List add stockuniqueid [varchar] (3500); 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex_List')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_Billindex_List' And a.xtype='U' and b.name='Feld3') 
 Begin  Alter Table Belrator_Billindex_List add Feld3 [varchar] (3500); 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex_List')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_Billindex_List' And a.xtype='U' and b.name='ParBarcode') 
 Begin  Alter Table Belrator_Billindex_List add ParBarcode [varchar] (3500); 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex_List')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_Billindex_List' And a.xtype='U' and b.name='PackQty') 
 Begin  Alter Table Belrator_Billindex_List add PackQty [varchar] (3500); 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex_List')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_Billindex_List' And a.xtype='U' and b.name='Feld1') 
 Begin  Alter Table Belrator_Billindex_List add Feld1 [varchar] (3500); 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex_List')) ");
            strSql.Append(@" BEGIN   IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and  
 a.name='Belrator_Billindex_List' And a.xtype='U' and b.name='Feld2') 
 Begin  Alter Table Belrator_Billindex_List add Feld2 [varchar] (3500); 
 End  ");
            strSql.Append(@" END ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            // This runs on every start. numeric(10,4) holds at most 999999.9999, six digits before
            // the point. A larger stored PDAQty overflows and the ALTER fails. Extra decimals are
            // rounded to four, so 1.23456 becomes 1.2346.
            strSql.Append(@"   alter table  Belrator_Billindex_List   alter column PDAQty numeric(10,4) ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex_List'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and     ");
            strSql.Append(" a.name='Belrator_Billindex_List' And a.xtype='U' and b.name='OrderID')  ");
            strSql.Append(" Begin     ");
            // OrderID, GoodSorder and DlyOrder are each varchar(100) with an empty-string default,
            // one per batch.
            strSql.Append(" Alter Table Belrator_Billindex_List add OrderID [varchar] (100) default '';  ");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex_List'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and     ");
            strSql.Append(" a.name='Belrator_Billindex_List' And a.xtype='U' and b.name='GoodSorder')  ");
            strSql.Append(" Begin     ");
            strSql.Append(" Alter Table Belrator_Billindex_List add GoodSorder [varchar] (100) default '';  ");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(" IF  EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_Billindex_List'))   ");
            strSql.Append(" BEGIN    ");
            strSql.Append(" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and     ");
            strSql.Append(" a.name='Belrator_Billindex_List' And a.xtype='U' and b.name='DlyOrder')  ");
            strSql.Append(" Begin     ");
            strSql.Append(" Alter Table Belrator_Billindex_List add DlyOrder [varchar] (100) default '';  ");
            strSql.Append(" End     ");
            strSql.Append(" END   ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_Billindex_List') and name='DistTotal') ");
            strSql.Append(@" Begin  ");
            // DistTotal is kept as text, varchar(1000), with an empty-string default.
            strSql.Append(" alter table Belrator_Billindex_List add DistTotal varchar(1000) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());


            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_BillIndex_List') and name='PreferenTotal') ");
            strSql.Append(@" Begin  ");
            // PreferenTotal defaults to the text '0' in a varchar(200) column.
            strSql.Append(" alter table Belrator_BillIndex_List add PreferenTotal varchar(200) default ('0')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_BillIndex_List') and name='VipDiscount') ");
            strSql.Append(" Begin  ");
            // Only VipDiscount is tested; VipPreferenTotal comes with it. Existing rows get NULL
            // in both columns, not 100 and 0.
            strSql.Append(" alter table Belrator_BillIndex_List add VipDiscount NUMERIC(20,4) DEFAULT 100;");
            // NUMERIC(20,4) for VipDiscount leaves 16 digits before the point, and NUMERIC(20,8)
            // for VipPreferenTotal leaves 12.
            strSql.Append(" alter table Belrator_BillIndex_List add VipPreferenTotal NUMERIC(20,8) DEFAULT 0;");
            strSql.Append(" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();

            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_BillIndex_List') and name='SourceOrderBillID') ");
            strSql.Append(" Begin  ");
            // Only SourceOrderBillID is tested; the other three columns come with it.
            strSql.Append(" alter table Belrator_BillIndex_List add SourceOrderBillID VARCHAR(300) DEFAULT '';");
            // The two DlyOrder columns are INT defaulting to 0, and the two BillID columns are
            // VARCHAR(300) defaulting to ''.
            strSql.Append(" alter table Belrator_BillIndex_List add SourceOrderDlyOrder INT DEFAULT 0;");
            strSql.Append(" alter table Belrator_BillIndex_List add SourceNoticeBillID VARCHAR(300) DEFAULT '';");
            strSql.Append(" alter table Belrator_BillIndex_List add SourceNoticeDlyOrder INT DEFAULT 0;");
            strSql.Append(" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            // AppendFormat parses its text as a format string even with no arguments, so any "{"
            // or "}" added to this script must be doubled. The script finds the column's DF-named
            // default, drops it, changes the type, then adds a default back under the same name.
            // The name is known only at run time, so dynamic EXEC is used. If no such default
            // exists, @ConsName stays NULL, the ADD CONSTRAINT string becomes NULL and EXEC runs
            // nothing, so the column ends with no default. DECIMAL(28,10) leaves 18 digits before
            // the point. PRINT only sends a message.
            strSql.AppendFormat(@"
                                            --类型调整的字段
                                            DECLARE @ConsName VARCHAR(50),@TabName VARCHAR(50),@ColumnName VARCHAR(50);
                                            DECLARE @SQL VARCHAR(8000);
                                            SET @TabName='Belrator_Billindex_List';
                                            SET @ColumnName='PDADiscount';

                                            SELECT @ConsName=b.name FROM syscolumns a,sysobjects b   
                                            WHERE a.id=object_id('Belrator_Billindex_List') AND b.id=a.cdefault AND a.name='PDADiscount' AND b.name LIKE 'DF%';  

                                            IF @ConsName IS NOT NULL 
                                            BEGIN
                                                --删除已有约束 
                                                EXEC('ALTER TABLE '+ @TabName + ' DROP CONSTRAINT '+@ConsName+'');  
                                            END  

                                            --修改字段定义  
                                            SET @SQL='ALTER TABLE '+ @TabName + ' ALTER COLUMN '+ @ColumnName + ' DECIMAL(28,10);';
                                            PRINT @SQL;
                                            EXEC(@SQL);
                                            --添加修改后的约束，注意此处空串的写法  
                                            SET @SQL='ALTER TABLE '+ @TabName + ' ADD CONSTRAINT '+ @ConsName + ' DEFAULT 0 FOR ['+@ColumnName +'];';
                                            EXEC(@SQL); ");
            // The whole script goes out as one batch, so its DECLAREs, the catalog lookup and all
            // three dynamic EXECs share the same variables. It has no existence test, so it runs
            // on every start.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_PtypeImage') and name='ImageUrl') ");
            strSql.Append(@" Begin  ");
            // ImageUrl is varchar(300) with an empty-string default.
            strSql.Append(" alter table Belrator_PtypeImage  add ImageUrl   varchar(300) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_UserSignData') and name='StoreID') ");
            strSql.Append(@" Begin  ");
            // StoreID is added to Belrator_UserSignData here and to Belrator_UpLoadImage in the
            // next batch. Both are varchar(300) defaulting to ''.
            strSql.Append(" alter table Belrator_UserSignData  add StoreID   varchar(300) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());
            strSql = new StringBuilder();
            strSql.Append(@" if not exists(select 1 from syscolumns  where id=object_id('Belrator_UpLoadImage') and name='StoreID') ");
            strSql.Append(@" Begin  ");
            strSql.Append(" alter table Belrator_UpLoadImage  add StoreID   varchar(300) default ('')");
            strSql.Append(@" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            StringBuilder strSql4 = new StringBuilder();
            strSql4.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            strSql4.Append(@" a.name='Belrator_ImageType' And a.xtype='U' and b.name='SortNum')");
            strSql4.Append(@"BEGIN ");
            // SortNum here is INT, unlike the text SortNum columns on Belrator_Sysdata and
            // Belrator_UserLimit.
            strSql4.Append(@"ALTER TABLE Belrator_ImageType ADD [SortNum] INT DEFAULT 0; ");
            strSql4.Append(@"END; ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql4.ToString());

            StringBuilder strSql5 = new StringBuilder();
            // SortNum is an INT, so the quoted numbers are converted. This runs on every start, so
            // these seven ids always go back to this order; the '99999' row inserted below takes
            // 1.
            strSql5.Append(@" update Belrator_ImageType set SortNum='2' where TypelId='00001';");
            strSql5.Append(@" update Belrator_ImageType set SortNum='3' where TypelId='00004';");
            strSql5.Append(@" update Belrator_ImageType set SortNum='4' where TypelId='00005';");
            strSql5.Append(@" update Belrator_ImageType set SortNum='5' where TypelId='00002';");
            strSql5.Append(@" update Belrator_ImageType set SortNum='6' where TypelId='00003';");
            strSql5.Append(@" update Belrator_ImageType set SortNum='7' where TypelId='00006';");
            strSql5.Append(@" update Belrator_ImageType set SortNum='8' where TypelId='00000';");
            // All seven UPDATEs go in one batch. An id with no matching row simply updates
            // nothing.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql5.ToString());


            StringBuilder strSql6 = new StringBuilder();
            strSql6.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            strSql6.Append(@" a.name='Belrator_ImageType' And a.xtype='U' and b.name='SysType')");
            strSql6.Append(@"BEGIN ");
            strSql6.Append(@"ALTER TABLE Belrator_ImageType ADD [SysType] INT DEFAULT 0; ");
            strSql6.Append(@"END; ");
            // SysType is tested and added in its own batch, before the fill and the insert that
            // write it.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql6.ToString());

            strSql.Append(@" IF Not exists (Select * From sysobjects a,syscolumns b where a.id=b.id and ");
            strSql.Append(@" a.name='Belrator_ImageType' And a.xtype='U' and b.name='SysType')");
            strSql.Append(@"BEGIN ");
            strSql.Append(@"ALTER TABLE Belrator_ImageType ADD [SysType] INT DEFAULT 0; ");
            strSql.Append(@"END; ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            StringBuilder strSql7 = new StringBuilder();
            // This is a separate batch from the ADD of SysType so the column is known when it
            // compiles. Rows present before that ADD got NULL, and this sets them to 0.
            strSql7.Append(@"UPDATE Belrator_ImageType SET SysType=0 WHERE SysType IS null; ");
            // Delete then insert keeps exactly one '99999' row however many times this runs.
            // Without the delete, each start would add another copy.
            strSql7.Append(@"delete from Belrator_ImageType where TypelId='99999' ; ");
            strSql7.Append(@"INSERT INTO dbo.Belrator_ImageType ");
            strSql7.Append(@"(SysType,TypelId,TypeUserCode,TypeName,Comment,SortNum) ");
            strSql7.Append(@"SELECT '1','99999','qdpz','签到拍照','系统类型','1'; ");
            // The column list maps the SELECT values in order: SysType '1', TypelId '99999',
            // TypeUserCode 'qdpz', then TypeName and Comment, and SortNum '1'. SysType and SortNum
            // were added as INT above, so '1' is converted to 1. The UPDATE, DELETE and INSERT
            // share one batch.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql7.ToString());

            strSql = new StringBuilder();
            // The same AppendFormat brace rule applies to this script.
            strSql.AppendFormat(@"                       
                                    --类型调整的字段
                                    DECLARE @ConsName VARCHAR(50),@TabName VARCHAR(50),@ColumnName VARCHAR(50);
                                    DECLARE @SQL VARCHAR(8000);
                                    SET @TabName='Belrator_BillCheck_PTypeSum';
                                    SET @ColumnName='CheckQty';
                                    DECLARE @Def NVARCHAR(4000);
                                    SELECT @Def=c.text FROM syscomments c,syscolumns a WHERE a.id=object_id('Belrator_BillCheck_PTypeSum') AND a.name='CheckQty' AND c.id=a.cdefault;

                                    SELECT @ConsName=b.name FROM syscolumns a,sysobjects b   
                                    WHERE a.id=object_id('Belrator_BillCheck_PTypeSum') AND b.id=a.cdefault AND a.name='CheckQty' AND b.name LIKE 'DF%';  

                                    IF @ConsName IS NOT NULL 
                                    BEGIN
                                        --删除已有约束 
                                        EXEC('ALTER TABLE '+ @TabName + ' DROP CONSTRAINT '+@ConsName+'');  
                                    END  

                                    --修改字段定义  
                                    SET @SQL='ALTER TABLE '+ @TabName + ' ALTER COLUMN '+ @ColumnName + ' VARCHAR(1000);';
                                    PRINT @SQL;
                                    EXEC(@SQL);
                                    --添加修改后的约束，注意此处空串的写法  
                                    SET @SQL='ALTER TABLE '+ @TabName + ' ADD CONSTRAINT '+ @ConsName + ' DEFAULT '+ @Def + ' FOR ['+@ColumnName +'];';
                                    EXEC(@SQL); ");
            // Unlike the PDADiscount script, this one reads @Def, the old default's definition
            // text from syscomments. It re-adds that same expression rather than 0, so a default
            // stored as ((0)) comes back as DEFAULT ((0)). Moving CheckQty to VARCHAR(1000)
            // converts existing values to text.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            //默认值修改 2017-2-23
            strSql = new StringBuilder();
            // This is the same drop, alter and re-add pattern, widening NamePy to VARCHAR(600).
            // The C# string is verbatim, so the four quotes pass through unchanged. Inside the
            // T-SQL literal each pair becomes one quote, so the executed statement reads DEFAULT
            // ''.
            strSql.AppendFormat(@"                       
                                    --类型调整的字段
                                    DECLARE @ConsName VARCHAR(50),@TabName VARCHAR(50),@ColumnName VARCHAR(50);
                                    DECLARE @SQL VARCHAR(8000);
                                    SET @TabName='Belrator_PType';
                                    SET @ColumnName='NamePy';

                                    SELECT @ConsName=b.name FROM syscolumns a,sysobjects b   
                                    WHERE a.id=object_id('Belrator_PType') AND b.id=a.cdefault AND a.name='NamePy' AND b.name LIKE 'DF%';  

                                    IF @ConsName IS NOT NULL 
                                    BEGIN
                                    --删除已有约束 
                                    EXEC('ALTER TABLE '+ @TabName + ' DROP CONSTRAINT '+@ConsName+'');  
                                    END  

                                    --修改字段定义  
                                    SET @SQL='ALTER TABLE '+ @TabName + ' ALTER COLUMN '+ @ColumnName + ' VARCHAR(600);';
                                    PRINT @SQL;
                                    EXEC(@SQL);
                                    --添加修改后的约束，注意此处空串的写法  
                                    SET @SQL='ALTER TABLE '+ @TabName + ' ADD CONSTRAINT '+ @ConsName + ' DEFAULT '''' FOR ['+@ColumnName +'];';
                                    EXEC(@SQL); ");

            // Each of these scripts is its own ExecuteSql batch. T-SQL variables last for one
            // batch, so putting two of these scripts into one string would fail on the repeated
            // DECLARE of @ConsName.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // Plain Append is used, so braces here need no doubling. The same quote handling gives
            // DEFAULT '' for TYPE, widened to VARCHAR(500).
            strSql.Append(@"--类型调整的字段
                                    DECLARE @ConsName VARCHAR(50),@TabName VARCHAR(50),@ColumnName VARCHAR(50);
                                    DECLARE @SQL VARCHAR(8000);
                                    SET @TabName='Belrator_PType';
                                    SET @ColumnName='TYPE';

                                    SELECT @ConsName=b.name FROM syscolumns a,sysobjects b   
                                    WHERE a.id=object_id('Belrator_PType') AND b.id=a.cdefault AND a.name='TYPE' AND b.name LIKE 'DF%';  

                                    IF @ConsName IS NOT NULL 
                                    BEGIN
                                        --删除已有约束 
                                        EXEC('ALTER TABLE '+ @TabName + ' DROP CONSTRAINT '+@ConsName+'');  
                                    END  

                                    --修改字段定义  
                                    SET @SQL='ALTER TABLE '+ @TabName + ' ALTER COLUMN '+ @ColumnName + ' VARCHAR(500);';
                                    PRINT @SQL;
                                    EXEC(@SQL);
                                    --添加修改后的约束，注意此处空串的写法  
                                    SET @SQL='ALTER TABLE '+ @TabName + ' ADD CONSTRAINT '+ @ConsName + ' DEFAULT '''' FOR ['+@ColumnName +'];';
                                    EXEC(@SQL);");

            // TYPE is widened to VARCHAR(500) with the same pattern. A stored value longer than
            // 500 characters makes the ALTER COLUMN fail.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            strSql = new StringBuilder();
            // Only DetailID is tested; RowNum is added with it. The two ALTERs need no separator,
            // because T-SQL ends a statement at the next keyword.
            strSql.Append(@" IF NOT EXISTS ( SELECT 1 FROM syscolumns WHERE  id = OBJECT_ID('Belrator_AuditCheckData') AND name = 'DetailID' ) ");
            strSql.Append(@" BEGIN  ");
            strSql.Append(@" ALTER TABLE Belrator_AuditCheckData  ADD DetailID   VARCHAR(100) DEFAULT ('') ");
            strSql.Append(@" ALTER TABLE Belrator_AuditCheckData  ADD RowNum   VARCHAR(100) DEFAULT ('') ");
            strSql.Append(@" END  ");
            // Both columns are VARCHAR(100) defaulting to '', and rows present before the ADD hold
            // NULL.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(strSql.ToString());

            // This is reached only when every batch ran without an exception; the method has no
            // path that returns false.
            return true;
        }
        #endregion
    }
}
