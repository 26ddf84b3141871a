/*
 * Joins the TypeValues column of every row returned for the database into one comma-separated
 * string, which is empty when no rows come back.
 */
using System.Data;
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// 测试手机服务接口
    /// </summary>
   public class TestVersion
    {
       private readonly DBUtility.PhoneInterface.TestVersion dal = new DBUtility.PhoneInterface.TestVersion();
       public string GetList(string DbName)
       {
           string TypeValues = "";
           DataTable dt = new DataTable();
           dt = dal.GetList(DbName).Copy();
           int count = dt.Rows.Count;
           for (int i = 0; i < count; i++)
           {
             TypeValues=TypeValues+","+  dt.Rows[i]["TypeValues"].ToString();
           }
           if (TypeValues.Length > 0)
           {
               // Drops the leading comma that the loop puts before each value: rows a and b build
               // ",a,b", which becomes "a,b".
               TypeValues = TypeValues.Substring(1);
           }
           return TypeValues;
       }
    }
}
