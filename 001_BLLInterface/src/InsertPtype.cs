/*
 * Adds and updates products by deserializing a JSON payload into InsertP or UpdatePFZ, whose
 * EditionName picks the version-specific interface. Before an update, UpdatePtypeFZ refuses any
 * size or colour list that mixes id 1 with other ids, both in the request and against the
 * product's stored lists, which it reads with a direct query on ptype.
 */
using DBUtility.PhoneInterface;
using Model.JsonClass;
using System;

namespace BLL.Interface
{
    public class InsertPtype
    {
        public string GetList(string DbName,  string BelratorValue)
        {
            InsertP insertp = (InsertP)Newtonsoft.Json.JsonConvert.DeserializeObject(BelratorValue, typeof(InsertP));
            return PhoneInterfaceManger.getPhoneInterfaceVersion(insertp.EditionName).InsertPtype(DbName,insertp);
        }

        public string UpdatePtypeFZ(string DbName, string BelratorValue)
        {
            UpdatePFZ updatep = (UpdatePFZ)Newtonsoft.Json.JsonConvert.DeserializeObject(BelratorValue, typeof(UpdatePFZ));
            BasePhoneInterface ipInterface = PhoneInterfaceManger.getPhoneInterfaceVersion(updatep.EditionName);
            // A request list longer than one character that contains the id 1 is refused, for
            // example "1,3" becomes ",1,3," and matches, while "11" and the single "1" pass.
            if((updatep.SizeIdList.Length>1 && ("," + updatep.SizeIdList + ",").Contains(",1,"))|| (updatep.ColorIdList.Length > 1 && ("," + updatep.ColorIdList + ",").Contains(",1,")))
            {
                return "修改失败，商品已有均码（均色）不允许增加其他尺码（颜色）";
            }
            var dbhelper = DBUtility.DBManager.SQLDBManger.getDbHelper(DbName);
            var dt = dbhelper.QueryTable("select SizeIdList,ColorIdList from ptype where typeID='" + SqlText(updatep.PTypeID_) + "'");
            if(dt!=null && dt.Rows.Count > 0)
            {
                string SizeIdList = dt.Rows[0]["SizeIdList"].ToString();
                string ColorIdList = dt.Rows[0]["ColorIdList"].ToString();
                // A product already stored with only id 1 cannot be changed to any other list, so
                // stored "1" with a requested "1,2" is refused; a product missing from ptype
                // returns 未找到商品信息 (product not found).
                if((SizeIdList=="1" &&  SizeIdList!= updatep.SizeIdList)|| (ColorIdList == "1" && ColorIdList != updatep.ColorIdList))
                {
                    return "修改失败，商品已有均码（均色）不允许增加其他尺码（颜色）";
                }
            }
            else
            {
                return "未找到商品信息";
            }
            return ipInterface.UpdatePtypeFZ(DbName, updatep);
        }

        /// <summary>
        /// Doubles single quotes for the quoted literal above; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
