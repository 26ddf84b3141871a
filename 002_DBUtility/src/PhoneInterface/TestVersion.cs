/*
 * Reads the server version and edition settings from Belrator_Sysdata and returns them together in
 * one TypeValues column.
 */
using System.Data;
namespace DBUtility.PhoneInterface
{
    public class TestVersion
    {

        /// <summary>
        /// 获取版本信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetList(string DbName)
        {
            DataTable dt = new DataTable();
            // UNION ALL keeps every matching row, so a missing setting just shortens the table.
            string strSql = @" select TypeValues from Belrator_Sysdata WHERE (TypeName='SerVer' )   UNION ALL   select TypeValues from Belrator_Sysdata WHERE (TypeName='SerEdition')  ";
            dt = DBManager.SQLDBManger.getDbHelper(DbName).Query(strSql).Tables[0];
            return dt;
        }
    }
}
