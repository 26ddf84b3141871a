using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;

namespace EVTAVIA.DBUtility
{
    /// <summary>
    /// DataTable 转 JSON
    /// </summary>
    public class JsonHelper
    {
        /// <summary>表转为行对象数组</summary>
        public string ToJson(DataTable dt)
        {
            // Json.NET writes a DataTable as an array with one object per row, keyed by column
            // name.
            return JsonConvert.SerializeObject(dt);
        }

        /// <summary>图片表（ImgIn、loginname、times、typename、address）转为相册数据 {"data":[{"src","alt"}]}</summary>
        public string DataTableToPicJson(DataTable dt)
        {
            List<object> data = new List<object>();
            foreach (DataRow dr in dt.Rows)
            {
                // A DBNull column joins as empty text, so alt may contain doubled spaces.
                data.Add(new { src = "../" + dr["ImgIn"], alt = dr["loginname"] + " " + dr["times"] + " " + dr["typename"] + " " + dr["address"] });
            }
            return JsonConvert.SerializeObject(new { data = data });
        }
    }
}
