using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using DBUtility.DBManager;
using Model.JsonClass;

namespace DBUtility.PhoneInterface
{
    /// <summary>
    /// 手机离线数据包：生成SQLite数据包(DbTable/SQLiteFill)，差异化下载，商品图片
    /// </summary>
    public class UpdateRalmevelDatabase
    {
        /// <summary>
        /// This is static, so only one package is built at a time, across all databases and both
        /// file kinds.
        /// </summary>
        private static readonly object fileLock = new object();

        /// <summary>
        /// 生成数据包 DB目录\数据库名.db；成功返回文件名，失败返回"-1"
        /// </summary>
        public string UpdateRalmevelDatabases(string dbname, string EditionName)
        {
            string fileName = dbname + ".db";
            // The file name comes from the database name, so two requests for one database target
            // the same file. The lock below keeps them apart.
            string filePath = SqliteFilePath(fileName);
            string connectstr = "Data Source=" + filePath;
            lock (fileLock)
            {
                // This recreates the file, replacing any earlier package.
                if (!DbTable.CreateSqliteDb(filePath))
                {
                    return "-1";
                }
                BasePhoneInterface phoneInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
                if (!phoneInterface.Belrator_PriceType_BasicInfoData_FillSqlite(dbname, connectstr, "2", EditionName))
                {
                    return "-1";
                }
                // Any failed step returns "-1" before the UpdateDBTimer time is written. That time
                // is written only after every step succeeds, outside the lock.
                if (!DbTable.SQLServerReadToSQLite_Public(EditionName, dbname, "2", connectstr, ""))
                {
                    return "-1";
                }
            }
            //最后生成数据包时间
            SQLDBManger.getDbHelper(dbname).ExecuteSql("update Belrator_Sysdata set TypeValues=@Time where TypeName='UpdateDBTimer'",
                new SqlParameter("@Time", SqlDbType.VarChar) { Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            return fileName;
        }

        /// <summary>
        /// 生成图片数据包 DB目录\数据库名_Pic.db(xiwamaxtime 为空时取全部图片)；成功返回文件名，失败返回"-1"
        /// </summary>
        public string UpdateRalmevelPicDatabases(string dbname, string EditionName, string xiwamaxtime)
        {
            string fileName = dbname + "_Pic.db";
            string filePath = SqliteFilePath(fileName);
            lock (fileLock)
            {
                if (!DbTable.CreateSqliteDbPic(filePath))
                {
                    return "-1";
                }
                // An empty xiwamaxtime takes every image.
                if (!DbTable.SQLServerReadToSQLitePic_Public(dbname, "2", "Data Source=" + filePath, xiwamaxtime))
                {
                    return "-1";
                }
            }
            return fileName;
        }

        /// <summary>
        /// 差异化下载：返回 Table 对应的 UpdateRalmevelCYDatabase 对象，只含标记(xiwamaxnumber/xiwamaxtime)之后变动的行
        /// </summary>
        public object GetRalmevelCYDatabase(string EditionName, string XiwamaxTime, string XiwamaxNumber, string Table, string DbName, string LoginID)
        {
            BasePhoneInterface pi = PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            DbHelperSQL db = SQLDBManger.getDbHelper(DbName);
            // One parameter object serves both rights queries; only one case runs per call.
            SqlParameter login = new SqlParameter("@LoginID", SqlDbType.VarChar) { Value = (object)LoginID ?? "" };
            // Table names must match exactly, including case. An unknown name throws
            // ArgumentException.
            switch (Table)
            {
                case "BType":
                    // Tables read through the edition interface are filtered by XiwamaxNumber.
                    // Belrator_BRight and Units are filtered by XiwamaxTime instead.
                    return new UpdateRalmevelCYDatabase.Btypes { btype = pi.GetBTypeCYList(DbName, XiwamaxNumber) };
                case "Belrator_BRight":
                    return new UpdateRalmevelCYDatabase.ralmevel_brightt
                    {
                        Belrator_BRight = db.Query("select Etypeid,RightID,RState,xiwamaxtime from Belrator_BRight where Etypeid=@LoginID and xiwamaxtime>@XiwamaxTime", login,
                            new SqlParameter("@XiwamaxTime", SqlDbType.VarChar) { Value = (object)XiwamaxTime ?? "" }).Tables[0]
                    };
                case "Belrator_PRight":
                    // There is no time filter, so all of the user's PRight rows are returned every
                    // time.
                    return new UpdateRalmevelCYDatabase.ralmevel_prightt { Belrator_PRight = db.Query("select Etypeid,RightID,RState from Belrator_PRight where Etypeid=@LoginID", login).Tables[0] };
                case "Color":
                    return new UpdateRalmevelCYDatabase.Colorr { Color = pi.GetColorCYList(DbName, XiwamaxNumber) };
                case "SIZE":
                    return new UpdateRalmevelCYDatabase.Sizee { SIZE = pi.GetSIZECYList(DbName, XiwamaxNumber) };
                case "SizeGroup":
                    return new UpdateRalmevelCYDatabase.sizegroupp { sizegroup = pi.GetSizeGroupCYList(DbName, XiwamaxNumber) };
                case "SizeGroupRelation":
                    return new UpdateRalmevelCYDatabase.SizeGroupRelationn { SizeGroupRelation = pi.GetSizeGroupRelationCYList(DbName, XiwamaxNumber) };
                case "PType":
                    return new UpdateRalmevelCYDatabase.PTypes { PType = pi.GetPTypeCYList(DbName, XiwamaxNumber) };
                case "PTypeUnit":
                    return new UpdateRalmevelCYDatabase.PTypeUnitt { PTypeUnit = pi.GetPTypeUnitCYList(DbName, XiwamaxNumber) };
                case "PTypeBarCode":
                    return new UpdateRalmevelCYDatabase.PTypeBarCodee { PTypeBarCode = pi.GetPTypeBarCodeCYList(DbName, XiwamaxNumber) };
                case "Units":
                    return new UpdateRalmevelCYDatabase.unitts
                    {
                        Units = db.Query("Select UnitID_,UserCode,FullName,Comment,xiwamaxtime From Belrator_Units where xiwamaxtime>@XiwamaxTime",
                            new SqlParameter("@XiwamaxTime", SqlDbType.VarChar) { Value = (object)XiwamaxTime ?? "" }).Tables[0]
                    };
                default:
                    throw new ArgumentException("Unknown table: " + Table, "Table");
            }
        }

        /// <summary>
        /// 某个商品某一张(NubCount)图片
        /// </summary>
        public DataTable GetPTypeImage(string dbname, string EditionName, string ptypeid, string nubcount)
        {
            // Both values are sent as VarChar, and a null becomes "".
            return SQLDBManger.getDbHelper(dbname).Query("select * from Belrator_PtypeImage where PtypeID_=@PtypeID and NubCount=@NubCount",
                new SqlParameter("@PtypeID", SqlDbType.VarChar) { Value = (object)ptypeid ?? "" },
                new SqlParameter("@NubCount", SqlDbType.VarChar) { Value = (object)nubcount ?? "" }).Tables[0];
        }

        /// <summary>
        /// 数据包文件路径：配置项 SqliteFileData("Data Source=目录\")加文件名
        /// </summary>
        private static string SqliteFilePath(string fileName)
        {
            // A missing setting gives "", so the file path is relative to the working directory.
            string folder = PubConstant.SqliteFileData ?? "";
            if (folder.StartsWith("Data Source=", StringComparison.OrdinalIgnoreCase))
            {
                // "Data Source=dir\" becomes "dir\"; the prefix match ignores case.
                folder = folder.Substring("Data Source=".Length);
            }
            // Backslashes become the platform separator before the path is combined.
            folder = folder.Replace('\\', Path.DirectorySeparatorChar).Trim();
            return Path.Combine(folder, fileName);
        }
    }
}
