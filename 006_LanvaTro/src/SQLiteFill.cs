/*
 * Copies SQL Server tables into a local SQLite database. SQLiteDataFill runs a server query and
 * marks every fetched row as Added. It then picks the SQLite-side select for the given table name
 * and hands that select, the rows and the SQLite connection string to
 * DbHelperSQLite.ExecuteSqlUpte. SQLServerReadToSQLite_Public calls it for a fixed list of shared
 * tables in order and returns false at the first failure.
 */
using System;
using System.Linq;
using Maticsoft.DBUtility;
using System.Data;

namespace LanvaTro
{
    /// <summary>
    /// 将SQLSERVER数据读取到本地SQLITE数据库里的方法
    /// </summary>
    public class SQLiteFill
    {
        /// <summary>
        /// 将数据库数据表读取到本地SQLITE数据表里,并将状态设置为添加
        /// </summary>
        /// <param name="sqlstr">SQLSERVER服务器上的sql语句</param>
        /// <param name="TablesName">SQLSERVER数据表名称</param>
        /// <param name="connectstr">本地SQLITE的数据库联接字符串</param>
        /// <returns></returns>
        public static bool SQLiteDataFill(string sqlstr, string TablesName, string connectstr)
        {
            DataSet ds = new DataSet();
            String sqliteSql = "";
            try
            {
                // Any exception from the server query becomes false. Only Tables[0] of the result
                // is used below.
                ds = DbHelperSQL.Query(sqlstr, TablesName);
            }
            catch
            {
                return false;
            }

            // A zero-row result does not count as a failure: the loop below does nothing and the
            // SQLite call still runs.
            int num = ds.Tables[0].Rows.Count;

            if (num < 0)
            {
                return false;
            }

            // SetAdded moves each row from Unchanged to Added. A DataAdapter update inserts only
            // rows in the Added state, so rows left Unchanged would be ignored by such an update.
            for (int i = 0; i < num; i++)
            {
                ds.Tables[0].Rows[i].SetAdded();
            }

            // The table name chooses the SQLite-side select, whose columns line up with the server
            // query's columns. Most cases append TablesName, while some hardcode a local table. An
            // unknown name leaves sqliteSql empty.
            switch (TablesName)
            {
                case "SType":
                    sqliteSql = " Select TypeID_,Type,TypeName,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Address,Person,Tel,MoPhone,NamePy,Comment From " + TablesName;
                    break;
                case "AType":
                    sqliteSql = " Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment From " + TablesName;
                    break;
                case "Belrator_Units":
                    // The server table Belrator_Units maps to the local table Units, so the case
                    // label and the FROM target differ.
                    sqliteSql = " Select UnitID_,UserCode,FullName,Comment From Units;";
                    break;
                case "Belrator_PriceType":
                    // Likewise, Belrator_PriceType is written to the local table PriceType.
                    sqliteSql = " Select PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment From PriceType;";
                    break;
                case "PType":
                    sqliteSql = " Select TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,BarCode,FullName,Standard,Type,Area,NamePy,UseLifeDay,PerMitNo, Unit1,ColorIdList,SizeIdList,Imagestr,Comment,ROWINDEX  From " + TablesName;
                    break;
                case "SIZE":
                    sqliteSql = " Select SizeID,SizeName,BarCode,SysRow,Comment From " + TablesName;
                    break;
                case "Color":
                    sqliteSql = " Select ColorID,ColorName,BarCode,SysRow,Comment From " + TablesName;
                    break;
                case "PTypeUnit":
                    sqliteSql = " Select PTypeID_,UnitID_,UnitNum,UnitName,UnitRate,RateType,IsDefault,Comment From PTypeUnit;";
                    break;
                case "PTypePrice":
                    sqliteSql = "Select PTypeID_,UnitID_,PriceType,Price,Comment From PTypePrice;";
                    break;
                case "PTypeBarCode":
                    sqliteSql = " Select PTypeID_,FullBarCode,ColorID,ColorBar,SizeID,SizeBar,UnitID_,SysRow,Comment From PTypeBarCode;";
                    break;
                case "BType":
                    sqliteSql = " Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,IsClient,Area,Tel,Person,MoPhone,PostCode,TaxNumber,BankAccount,BankName,Fax,Email,NamePy,PriceType,Comment, ROWINDEX,ARTotal,APTotal,ArApDate From " + TablesName;
                    break;
                case "Employee":
                    sqliteSql = " Select STypeID_,IsEmployee,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,Tel,Area,Birthday,NamePy,Comment From " + TablesName;
                    break;
                case "Stock":
                    sqliteSql = " Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment From " + TablesName;
                    break;
                // Uses the same column list as Stock, and only the table name differs.
                case "Department":
                    sqliteSql = " Select STypeID_,TypeID_,ParID,Leveal,Sonnum,Soncount,UserCode,FullName,NamePy,Comment From " + TablesName;
                    break;
                case "PriceTrack":
                    sqliteSql = " Select BTypeID_,PTypeID_,Ucode,CostPrice,SalePrice,BuyDiscount,SaleDiscount,BuyDate,SaleDate From PriceTrack;";
                    break;
                case "Belrator_User":
                    // The public sync fills SysID here from the server's SysType through an alias.
                    sqliteSql = " Select STypeID_,LoginId,LoginName,TypeID_,PassWord,SysID  From " + TablesName;
                    break;
                case "Belrator_LimitType":
                    // The public sync feeds this local table from the server table
                    // Belrator_UserLimitType, so the name here is the local one.
                    sqliteSql = " Select Num,Sort,SortName,LimitType,LimitName,IsUsed,Comment From Belrator_LimitType;";
                    break;
                case "Belrator_UserLimit":
                    sqliteSql = " Select Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment From " + TablesName;
                    break;
                case "GoodsStocks":
                    sqliteSql = " Select KTypeID_,PTypeID_,Qty,Price,Total,ColorID,SizeID,InOutFactoryDate,GoodsNumber,ProduceDate,ValidDate,GoodsOrder From " + TablesName;
                    break;
                case "Belrator_Sysdata":
                    sqliteSql = " Select SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say  From " + TablesName;
                    break;
                case "Belrator_Servers":
                    sqliteSql = " Select SysID,FullName,SqlServer,SqlUser,SqlPwd,SqlDbs,Comment  From " + TablesName;
                    break;
                case "Belrator_PDAConfig":
                    sqliteSql = " Select Num,PdaRegID,PdaName,CfgType,CfgName,CfgValue,Deleted,Comment From " + TablesName;
                    break;
                case "Belrator_BasicInfoType":
                    sqliteSql = "  Select Num,Type,BasicInfoType,BasicInfoTable,BasicInfoName,EditionName,Comment From " + TablesName;
                    break;
                case "Belrator_ItemType":
                    sqliteSql = "  Select Num,SysType,Type,TypeName,ItemName,Deleted,Comment From " + TablesName;
                    break;
                case "Belrator_BillName":
                    sqliteSql = " Select SysID,BillType,BillTypeID,BillName,Type,TypeName,InOutType,Say,Comment From " + TablesName;
                    break;
                case "Belrator_SaleBuyTrack":
                    sqliteSql = " Select STypeID_,BTypeID_,PTypeID_,TrackType,TrackDate,UnitNum,UnitName,UnitRate,UnitQty,UnitPrice,Comment From " + TablesName;
                    break;
                case "SziePMMain":
                    sqliteSql = " Select PMID,PMCode,PMName,Qty,Comment From SziePMMain;";
                    break;
                case "SziePMDetail":
                    sqliteSql = " Select PMID,SizeID,Qty,Comment From SziePMDetail;";
                    break;
                case "Belrator_PRight":
                    // The four right tables share one three-column layout, Etypeid, RightID and
                    // RState, which are the same columns the Install class queries.
                    sqliteSql = "select Etypeid,RightID,RState from Belrator_PRight;";
                    break;
                case "Belrator_KRight":
                    sqliteSql = "select Etypeid,RightID,RState from Belrator_KRight;";
                    break;
                case "Belrator_BRight":
                    sqliteSql = "select Etypeid,RightID,RState from Belrator_BRight;";
                    break;
                case "Belrator_ARight":
                    sqliteSql = "select Etypeid,RightID,RState from Belrator_ARight;";
                    break;

            }
            try
            {
                // Errors from the SQLite write also become false, and no partial progress is
                // reported.
                DbHelperSQLite.ExecuteSqlUpte(sqliteSql, ds, connectstr);
            }
            catch
            {
                return false;
            }
            return true;




        }

        /// <summary>
        /// 将公共的SQLSERVER数据表数据读取到SQLLITE数据表里
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="connectstr"></param>
        /// <returns></returns>
        public static bool SQLServerReadToSQLite_Public(string Type, string connectstr)
        {
            // Tables are copied in a fixed order, and each failure returns at once, so the tables
            // after it are not attempted.
            if (!SQLiteFill.SQLiteDataFill(" Select SysID,TypeClass,SysValues,TypeName,FullName,TypeValues,Comment,Say From Belrator_Sysdata", "Belrator_Sysdata", connectstr))
            {
                return false;
            }
            // The server's ID is aliased to SysID for the local table, and rows with deleted='1'
            // are skipped. Under SQL Server's default NULL handling, a NULL deleted also fails
            // deleted!='1', so those rows are left out too.
            if (!SQLiteFill.SQLiteDataFill(" Select ID as SysID,FullName,SqlServer,SqlUser,SqlPwd,SqlDbs,Comment From Belrator_Servers where deleted!='1'", "Belrator_Servers", connectstr))
            {
                return false;
            }
            if (!SQLiteFill.SQLiteDataFill(" Select Num,PdaRegID,PdaName,CfgType,CfgName,CfgValue,Deleted,Comment From Belrator_PDAConfig", "Belrator_PDAConfig", connectstr))
            {
                return false;
            }
            if (!SQLiteFill.SQLiteDataFill(" Select Num,Type,BasicInfoType,BasicInfoTable,BasicInfoName,EditionName,Comment From Belrator_BasicInfoType", "Belrator_BasicInfoType", connectstr))
            {
                return false;
            }
            if (!SQLiteFill.SQLiteDataFill(" Select Num,SysType,Type,TypeName,ItemName,Deleted,Comment From Belrator_ItemType", "Belrator_ItemType", connectstr))
            {
                return false;
            }


            // Copies only users that are not stopped, not deleted and whose SysType is not '8'.
            // SysType is aliased to SysID to fit the local column list.
            if (!SQLiteFill.SQLiteDataFill(" Select STypeID_,LoginId,LoginName,TypeID_,PassWord,SysType as SysID From Belrator_User Where isstop!='1' and deleted!='1' and SysType<>'8'", "Belrator_User", connectstr))
            {
                return false;
            }
            // The server table Belrator_UserLimitType is stored locally as Belrator_LimitType.
            if (!SQLiteFill.SQLiteDataFill(" Select Num,Sort,SortName,LimitType,LimitName,IsUsed,Comment From Belrator_UserLimitType;", "Belrator_LimitType", connectstr))
            {
                return false;
            }
            if (!SQLiteFill.SQLiteDataFill(" Select Num,TypeID_,Sort,SortName,LimitType,LimitName,LimitValue,Comment From Belrator_UserLimit;", "Belrator_UserLimit", connectstr))
            {
                return false;
            }
            if (!SQLiteFill.SQLiteDataFill(" Select SysID,BillType,BillTypeID,BillName,Type,TypeName,InOutType,Say,Comment From Belrator_BillName;", "Belrator_BillName", connectstr))
            {
                return false;
            }
            if (!SQLiteFill.SQLiteDataFill(" Select UnitID_,UserCode,FullName,Comment From Belrator_Units;", "Belrator_Units", connectstr))
            {
                return false;
            }
            if (!SQLiteFill.SQLiteDataFill(" Select PriceTypeID,PriceType,PriceName,Type,SaleOrBuy,FullName,Comment From Belrator_PriceType;", "Belrator_PriceType", connectstr))
            {
                return false;
            }

            // The B, P, K and A right tables are copied last, each one in full.
            if (!SQLiteFill.SQLiteDataFill("select Etypeid,RightID,RState from Belrator_BRight;", "Belrator_BRight", connectstr))
            {
                return false;
            }
            if (!SQLiteFill.SQLiteDataFill("select Etypeid,RightID,RState from Belrator_PRight;", "Belrator_PRight", connectstr))
            {
                return false;
            }
            if (!SQLiteFill.SQLiteDataFill("select Etypeid,RightID,RState from Belrator_KRight;", "Belrator_KRight", connectstr))
            {
                return false;
            }

            if (!SQLiteFill.SQLiteDataFill("select Etypeid,RightID,RState from Belrator_ARight;", "Belrator_ARight", connectstr))
            {
                return false;
            }

            return true;

        }

    }
}
