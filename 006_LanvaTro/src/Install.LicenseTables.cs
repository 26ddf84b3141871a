/*
 * Sets up and fills the SQL Server tables that hold an installation's registration data: a data
 * table keyed by a hashed hardware string, a per-device ID table, a map from virtual databases to
 * account sets, an account-set table and a user/PC info table. NewCreateDB sends one statement at
 * a time through DbHelperSQL.ExecuteSqltestNew. Each table is created only when missing, and rows
 * are then copied from the same-named table in master into RalmevelSystemData, with most copies
 * skipping keys already present. Before the first inserts, it gets a timestamp from a SOAP
 * service, falling back to the local clock, and decrypts registration data to seed a Belrator_Data
 * row. Only the web-service call is wrapped in try/catch.
 */
using System;
using System.Text;
using System.Collections;
using System.Xml;
using System.Management; 
using Maticsoft.DBUtility;   
using Wlgj.DBUtility;  
using ClassLibraryMD;

namespace LanvaTro
{
    /// <summary>
    /// 数据访问类:Install
    /// </summary>
    public partial class Install
    {
        //创建授权日期与次数存储表
        public bool NewCreateDB(string virtualname)
        {
            // The builder is cleared with strSql.Length = 0 or replaced with a new StringBuilder
            // before each statement, so each Execute call receives exactly one statement's text.
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // The table is created only when sysobjects has no user table (xtype 'U') of this
            // name, so a repeat install keeps the existing table and its rows. Text columns
            // default to '', so inserts that omit Virtual produce rows that the later
            // blank-Virtual check matches.
            strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
            strSql.Append(" id = object_id(N'[dbo].[Belrator_Data]') And xtype='U')");
            strSql.Append(" Begin ");
            strSql.Append(" CREATE TABLE Belrator_Data( ");
            strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
            strSql.Append(" [PCHardWareInfo] [nvarchar](4000) DEFAULT (''),");
            strSql.Append(" [FirstStartTime] [nvarchar](3000) DEFAULT (''), ");
            strSql.Append(" [NowLoginDate] [nvarchar](1000) DEFAULT (''), ");
            strSql.Append(" [RegisterTime] [nvarchar](1000) DEFAULT (''),");
            strSql.Append(" [RegisterEndTime] [nvarchar](700) DEFAULT (''),");
            strSql.Append(" [RegisterUsercount] [nvarchar](500) DEFAULT (''),");
            strSql.Append(" [RegisterHardWareInfo] [nvarchar](4000) DEFAULT (''),");
            strSql.Append(" [Type] [nvarchar](500) DEFAULT (''),");
            strSql.Append(" [RegisterType] [nvarchar](500) DEFAULT (''),");
            strSql.Append(" [Virtual] [nvarchar](100) DEFAULT (''),");
            strSql.Append(" [IsStop] [nvarchar](100) DEFAULT ('')");
            strSql.Append(" );");
            strSql.Append(" end");

            // Unqualified names such as Belrator_Data resolve in whatever database DbHelperSQL's
            // connection uses, while the copy statements below name master and RalmevelSystemData
            // explicitly.
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());
            string currentTime = "";

            // These receive the underscore-separated parts of the decrypted registration string
            // and stay empty when there is no registration data.
            string six = "";
            string five = "";
            string four = "";
            string year = "";
            string sMD5 = "";

            try
            {
                // The GetDatetime call sends no parameters, so the Hashtable stays empty; the host
                // part of the URL comes from isping().
                Hashtable ht = new Hashtable();

                // The text of every top-level child of the response is concatenated, so children
                // "ab" and "cdef" give "abcdef".
                System.Xml.XmlNodeList nodeList = LineWay.QuerySoapWebService("http://" + isping() + "/MD5Decrypt.asmx", "GetDatetime", ht).DocumentElement.ChildNodes;
                string innt = string.Empty;
                foreach (System.Xml.XmlNode xn in nodeList)
                {
                    innt = innt + xn.InnerText;
                }
                // A result of five characters or fewer is discarded, for example an empty reply,
                // so the local clock is used instead.
                if (innt.Length > 5)
                {
                    currentTime = innt;
                }

            }
            catch
            {

            }
            // currentTime is still empty if the call threw or its answer was too short;
            // DateTime.Now, formatted with the current culture, then becomes the timestamp for
            // every insert below.
            if (currentTime.ToString().Trim() == "")
            {
                currentTime = DateTime.Now.ToString();
            }
            // If GetZhuCeinfo(virtualname) decrypts to null or empty, the seeding insert is
            // skipped and only the placeholder row further down can be added.
            string regsdata = RSAHelper.DecryptString(GetZhuCeinfo(virtualname));


            if (!string.IsNullOrEmpty(regsdata))
            {
                #region  插入数据
                // At least five '_'-separated fields are expected; with fewer, indexing regs[4]
                // throws IndexOutOfRangeException, which nothing in this method catches. Only
                // regs[0] is passed through MD5Decrypt; the other fields are used as they are.
                string[] regs = regsdata.Split('_');

                six = regs[2];
                year = MD5Decrypt(regs[0], "RHardWar");
                five = regs[1];

                four = regs[3];
                sMD5 = regs[4];


                strSql.Length = 0;
                // Field order differs from column order: regs[4] goes to RegisterTime, regs[1] to
                // RegisterEndTime, regs[2] to RegisterUsercount, decrypted regs[0] to
                // RegisterHardWareInfo and regs[3] to Type.
                strSql.Append(" insert into Belrator_Data(PCHardWareInfo,FirstStartTime,NowLoginDate,RegisterTime,RegisterEndTime,RegisterUsercount,RegisterHardWareInfo,Type) values");
                // PCHardWareInfo holds the MAC-address text run through MD5Encrypt, and
                // FirstStartTime and NowLoginDate both get the same timestamp. Virtual,
                // RegisterType and IsStop are omitted and take their '' defaults.
                strSql.Append(" ('" + EscapeSqlText(MD5Encrypt(GetPCMACaddress(virtualname), "addresss")) + "','" + EscapeSqlText(currentTime) + "','" + EscapeSqlText(currentTime) + "','" + EscapeSqlText(sMD5) + "','" + EscapeSqlText(five) + "','" + EscapeSqlText(six) + "','" + EscapeSqlText(year) + "','" + EscapeSqlText(four) + "')");

                Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());
                #endregion
            }

            strSql.Length = 0;
            // A row is copied only when its PCHardWareInfo is not already in the target. If the
            // target column contains a NULL, NOT IN is unknown for every row and nothing is
            // copied. A master row whose own PCHardWareInfo is NULL is never copied. ORDER BY num
            // makes the target's new identity values follow master's order.
            strSql.Append(string.Format(@"insert into  RalmevelSystemData.dbo.belrator_data (PCHardWareInfo,FirstStartTime,NowLoginDate,RegisterTime,RegisterEndTime,RegisterUsercount,RegisterHardWareInfo,Type,RegisterType,Virtual,IsStop ) 
            SELECT PCHardWareInfo,FirstStartTime,NowLoginDate,RegisterTime,RegisterEndTime,RegisterUsercount,RegisterHardWareInfo,Type,RegisterType,Virtual,IsStop  
             FROM  master.dbo.belrator_data WHERE PCHardWareInfo NOT IN (SELECT PCHardWareInfo FROM RalmevelSystemData.dbo.belrator_data)  ORDER BY num 
            "));
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());

            strSql.Length = 0;

            //执行此SQL后的条件，只存在一条Virtual为空的记录
            strSql.Append(" select  * from Belrator_Data where Virtual is null or Virtual='' ");

            // Zero rows means no row has a null or empty Virtual. A row seeded above already
            // counts, so the placeholder is added only in calls that found no registration data
            // and had no blank-Virtual row.
            if (Maticsoft.DBUtility.DbHelperSQL.QuerytestNew(strSql.ToString()).Tables[0].Rows.Count == 0)
            {
                strSql.Length = 0;
                strSql.Append(" insert into Belrator_Data(PCHardWareInfo,FirstStartTime,NowLoginDate,RegisterTime,RegisterEndTime,RegisterUsercount,RegisterHardWareInfo,Type) values");
                // The placeholder has the same hashed hardware string and timestamps as a seeded
                // row, but all of its registration fields are empty.
                strSql.Append(" ('" + EscapeSqlText(MD5Encrypt(GetPCMACaddress(virtualname), "addresss")) + "','" + EscapeSqlText(currentTime) + "','" + EscapeSqlText(currentTime) + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "','" + string.Empty + "')");

                Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());

            }
            #region 管理系统
            //创建记录手机机联网唯一ID记录表
            strSql = new System.Text.StringBuilder();
            // This runs before the copy below selects Virtual from master's Belrator_ImieInfo. The
            // column is looked up by name in syscolumns, so reruns skip the ALTER.
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('master.dbo.Belrator_ImieInfo') and name='Virtual') ");
            strSql.Append(" Begin  ");
            strSql.Append(" alter table master.dbo.Belrator_ImieInfo add Virtual varchar(1000) default ('')");
            strSql.Append(" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());

            strSql = new System.Text.StringBuilder();
            // Like Belrator_Data, this table is created in the connection's current database,
            // while the copy below reads master and writes RalmevelSystemData by explicit name.
            strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
            strSql.Append(" id = object_id(N'[dbo].[Belrator_ImieInfo]') And xtype='U')");
            strSql.Append(" Begin ");
            strSql.Append(" CREATE TABLE Belrator_ImieInfo( ");
            strSql.Append(" [Num] [int] IDENTITY (1, 1) NOT NULL ,  ");
            strSql.Append(" [RegisterUniqueID] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [PCHardWareInfo] [nvarchar](3000) DEFAULT (''), ");
            strSql.Append(" [Cusercode] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [Company] [nvarchar](3000) DEFAULT (''), ");

            strSql.Append(" [Sheng] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [Shi] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [RegisterType] [nvarchar](600) DEFAULT (''),");

            strSql.Append(" [Person] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [Tel] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [Usercount] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [Payfor] [nvarchar](3000) DEFAULT (''),");
            strSql.Append(" [banben] [nvarchar](3000) DEFAULT (''),");

            strSql.Append(" [Virtual]  [varchar] (1000) default '' ,  ");
            // New rows start with IsStop '0' here, whereas Belrator_Data defaults IsStop to ''.
            strSql.Append(" [IsStop] [nvarchar](3000) DEFAULT ('0')");
            strSql.Append(" );");
            strSql.Append(" end");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());
            strSql.Length = 0;
            // Rows are deduplicated on PCHardWareInfo, with the same NULL rule as the copy of
            // Belrator_Data.
            strSql.Append(string.Format(@" insert into  RalmevelSystemData.dbo.Belrator_ImieInfo (RegisterUniqueID,PCHardWareInfo,Cusercode,Company,Sheng,Shi,RegisterType,Person,Tel,Usercount,Payfor,banben,IsStop,Virtual ) 
            SELECT RegisterUniqueID,PCHardWareInfo,Cusercode,Company,Sheng,Shi,RegisterType,Person,Tel,Usercount,Payfor,banben,IsStop,Virtual  FROM master.dbo.Belrator_ImieInfo  
            WHERE PCHardWareInfo NOT IN (SELECT PCHardWareInfo FROM RalmevelSystemData.dbo.Belrator_ImieInfo) ORDER BY num "));
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());


            //创建手机机 虚拟功能数据库与真实数据库对应关系表
            strSql = new System.Text.StringBuilder();
            // Belrator_VirtualZT has no identity column, so its copy has no ORDER BY and matches
            // rows on SqlDatatBase instead.
            strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
            strSql.Append(" id = object_id(N'[dbo].[Belrator_VirtualZT]') And xtype='U')");
            strSql.Append(" Begin ");
            strSql.Append(" CREATE TABLE Belrator_VirtualZT( ");
            strSql.Append(" [SqlDatatBase] [nvarchar](150) NULL,  ");
            strSql.Append(" [ZTname] [nvarchar](150) NULL,");
            strSql.Append(" [EditionName] [nvarchar](150) NULL ");
            strSql.Append(" );");
            strSql.Append(" end");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());

            strSql.Length = 0;
            strSql.Append(@"   insert into  RalmevelSystemData.dbo.Belrator_VirtualZT (SqlDatatBase,ZTname,EditionName  ) ");
            // A master row whose SqlDatatBase is NULL is never copied, because NOT IN evaluates to
            // unknown for it.
            strSql.Append(@"SELECT SqlDatatBase,ZTname,EditionName  FROM master.dbo.Belrator_VirtualZT where SqlDatatBase NOT IN (SELECT SqlDatatBase FROM RalmevelSystemData.dbo.Belrator_VirtualZT)  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());

            //创建 帐套注册的表
            strSql = new System.Text.StringBuilder();
            // Adds Virtual to an older master Belrator_ZT before the copy below selects it.
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('master.dbo.Belrator_ZT') and name='Virtual') ");
            strSql.Append(" Begin  ");
            strSql.Append(" alter table master.dbo.Belrator_ZT add Virtual varchar(1000) default ('')");
            strSql.Append(" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());

            strSql = new System.Text.StringBuilder();
            strSql.Append(" IF Not exists (Select * From dbo.sysobjects where ");
            strSql.Append(" id = object_id(N'[dbo].[Belrator_ZT]') And xtype='U')");
            strSql.Append(" Begin ");
            strSql.Append(" CREATE TABLE [Belrator_ZT] (  ");
            // Nub is the identity that orders the copy below, and State defaults to '0'.
            strSql.Append(" [Nub]  [int] IDENTITY (1, 1) NOT NULL ,   ");
            strSql.Append(" [ZTCode]  [varchar] (100) default '' ,  ");
            strSql.Append(" [ZTname] [varchar] (100) default '' ,  ");
            strSql.Append(" [EditionType]  [varchar] (100) default '' ,  ");
            strSql.Append(" [EditionName] [varchar] (100) default '' ,  ");
            strSql.Append(" [ShowEditionName] [varchar] (100) default '' ,  ");

            strSql.Append(" [SqlDatatBase]  [varchar] (100) default '' ,  ");

            strSql.Append(" [Virtual]  [varchar] (1000) default '' ,  ");
            strSql.Append(" [State]  [varchar] (100) default '0' );  ");
            strSql.Append(" End ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());
            strSql.Length = 0;
            strSql.Append(@"   insert into  RalmevelSystemData.dbo.belrator_zt (ZTCode,ZTname,EditionType,EditionName,ShowEditionName,SqlDatatBase,State,Virtual ) ");
            // Rows are matched on ZTCode, so a master account set whose code already exists in
            // RalmevelSystemData is left out, even if its other columns differ.
            strSql.Append(@" SELECT ZTCode,ZTname,EditionType,EditionName,ShowEditionName,SqlDatatBase,State,Virtual  FROM master.dbo.belrator_zt  WHERE ZTCode NOT IN (SELECT ZTCode FROM RalmevelSystemData.dbo.belrator_zt) ");
            strSql.Append(@"    ORDER BY nub ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());

            //创建登录日期及次数表
            strSql = new System.Text.StringBuilder();
            // Adds virtual to an older master Belrator_UserPCInfo before the copy below selects
            // it.
            strSql.Append(" if not exists(select 1 from syscolumns  where id=object_id('master.dbo.Belrator_UserPCInfo') and name='virtual') ");
            strSql.Append(" Begin  ");
            strSql.Append(" alter table master.dbo.Belrator_UserPCInfo add virtual varchar(500) default ('')");
            strSql.Append(" End  ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());
            strSql = new System.Text.StringBuilder();
            // Unlike the other existence checks, this one has no xtype 'U' filter, so any object
            // named Belrator_UserPCInfo stops the CREATE.
            strSql.Append(" IF NOT EXISTS (SELECT * FROM sysobjects WHERE id=OBJECT_ID('Belrator_UserPCInfo')) ");
            strSql.Append(" Begin ");
            strSql.Append("  CREATE TABLE [Belrator_UserPCInfo]( ");
            strSql.Append("  [SysID] [varchar](50) NOT NULL, ");
            strSql.Append("  [Compary] [varchar](1000) NOT NULL, ");
            strSql.Append("  [Industry] [varchar](50)  NULL, ");
            strSql.Append("  [Area] [varchar](50)  NULL,  ");
            strSql.Append("  [Person] [varchar] (50) NULL, ");
            strSql.Append("  [Mobile] [varchar] (50) NULL, ");
            strSql.Append("  [PCUrl] [varchar](50) NULL, ");
            strSql.Append("  [PCPort] [varchar](50) NULL, ");
            strSql.Append("  [Comment] [varchar](500) NULL, ");
            strSql.Append("  [virtual] [varchar](500) NULL, ");
            strSql.Append("  [WXSerUrl] [varchar](500) NULL ");
            strSql.Append(" ) ");
            strSql.Append(" End ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());

            strSql.Length = 0;
            // Rows are matched on WXSerUrl and inserted in master's SysID order. The column list
            // includes virtual, which is why the ALTER above adds that column to master first.
            strSql.Append(@" insert into  RalmevelSystemData.dbo.Belrator_UserPCInfo (Compary,Industry,Area,Person,Mobile,PCUrl,PCPort,Comment,WXSerUrl, virtual) ");
            strSql.Append(@" SELECT Compary,Industry,Area,Person,Mobile,PCUrl,PCPort,Comment,WXSerUrl,virtual   FROM master.dbo.Belrator_UserPCInfo  ");
            strSql.Append(@" WHERE WXSerUrl NOT IN (SELECT WXSerUrl FROM RalmevelSystemData.dbo.Belrator_UserPCInfo)  ");
            strSql.Append(@" ORDER BY SysID ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());


            strSql = new System.Text.StringBuilder();
            strSql.Append(@"   insert into  RalmevelSystemData.dbo.belrator_data (PCHardWareInfo,FirstStartTime,NowLoginDate,RegisterTime,RegisterEndTime,RegisterUsercount,RegisterHardWareInfo,Type,RegisterType,Virtual,IsStop ) ");
            strSql.Append(@" SELECT PCHardWareInfo,FirstStartTime,NowLoginDate,RegisterTime,RegisterEndTime,RegisterUsercount,RegisterHardWareInfo,Type,RegisterType,Virtual,IsStop  ");
            strSql.Append(@"  FROM  master.dbo.belrator_data  ORDER BY num ");
            Maticsoft.DBUtility.DbHelperSQL.ExecuteSqltestNew(strSql.ToString());

            // true is returned once every statement has been sent without an exception escaping.
            // The return values of the Execute and Query calls are not inspected.
            return true;
            #endregion
        }

        /// <summary>
        /// Doubles every single quote so that a value fits inside a '...' SQL literal, turning a'b
        /// into a''b. A null value becomes the empty string, so the insert writes '' instead of
        /// throwing on a null reference.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

    }
}
