/*
 * Stores the device push tokens in Belrator_DevicePigeon for the database named by json.DbName.
 * ExistsPigeon can tell a caller whether a token row is present, so that UpdatePigeon or AddPigeon
 * can follow. Each statement is built by string concatenation, with every value passed through
 * SqlText.
 */
using DBUtility;
using DBUtility.DBManager;
using Model.JsonClass;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Text;

namespace BLL.Interface
{
    public class Pigeon
    {
        public bool ExistsPigeon(ReqJsonPigeon json)
        {
            string sql = "SELECT COUNT(1) FROM Belrator_DevicePigeon WHERE DeviceToken='" + SqlText(json.DeviceToken) + "'";
            return SQLDBManger.getDbHelper(json.DbName).Exists(sql.ToString());
        }

        /// <summary>
        /// Rebinds the token's row to the request's LoginID and DeviceID, which is stored in IMIE.
        /// Success is "1" when at least one row changed, so an unknown token gives "0".
        /// </summary>
        public ResponseJson UpdatePigeon(ReqJsonPigeon json)
        {
            ResponseJson resjson = new ResponseJson();
            StringBuilder sb = new StringBuilder("UPDATE Belrator_DevicePigeon SET ");
            sb.Append("LoginID='" + SqlText(json.LoginID) + "',");
            sb.Append("IMIE='" + SqlText(json.DeviceID) + "'");
            sb.Append(" WHERE DeviceToken='" + SqlText(json.DeviceToken) + "'");
            int count = SQLDBManger.getDbHelper(json.DbName).ExecuteSql(sb.ToString());
            resjson.Success = count > 0 ? "1" : "0";
            return resjson;
        }

        /// <summary>
        /// Inserts a new token row; Success follows the affected-row count in the same way.
        /// </summary>
        public ResponseJson AddPigeon(ReqJsonPigeon json)
        {
            ResponseJson resjson = new ResponseJson();
            StringBuilder sb = new StringBuilder(string.Format(@"INSERT INTO dbo.Belrator_DevicePigeon (IMIE,DeviceToken,LoginID)
                                                                 VALUES  ('{0}','{1}','{2}')", SqlText(json.DeviceID), SqlText(json.DeviceToken), SqlText(json.LoginID)));
            int count = SQLDBManger.getDbHelper(json.DbName).ExecuteSql(sb.ToString());
            resjson.Success = count > 0 ? "1" : "0";
            return resjson;
        }

        /// <summary>
        /// Doubles single quotes so a value fits inside a quoted SQL literal, so O'Neil becomes
        /// O''Neil; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

    }
}
