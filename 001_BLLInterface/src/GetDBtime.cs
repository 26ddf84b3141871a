namespace BLL.Interface
{
    /// <summary>
    /// 获取DB包生成时间
    /// </summary>
    public class GetDBtime
    {
        /// <summary>
        /// Returns the time the data package was last built, kept in Belrator_Sysdata (TypeName
        /// 'UpdateDBTimer', "最后生成数据包时间", written when UpdateRalmevelDatabases builds the
        /// package); "" when the row is missing or has never been set.
        /// </summary>
        public string GetTimes(string DbName)
        {
            string strSql = " select TypeValues from Belrator_Sysdata where TypeName='UpdateDBTimer' ";
            return System.Convert.ToString(DBUtility.DBManager.SQLDBManger.getDbHelper(DbName).GetSingle(strSql)).Trim();
        }
    }
}
