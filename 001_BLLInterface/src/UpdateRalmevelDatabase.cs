/*
 * Serves the data a mobile client downloads to sync its local copy: product images, whole and
 * incremental table downloads, and grouped downloads of several tables in one response. Most
 * methods pick a data-layer implementation by edition name and pass their arguments straight
 * through. The incremental downloads all call one data-layer method that takes a table name, a
 * sync time and number, the database and the login. Before product and unit tables are served,
 * CheckPriceSort compares the client's price types with the server's, and if that fails the caller
 * gets a fixed message instead of data. The methods that return ResponseJson catch exceptions and
 * put the message into the response rather than throwing.
 */
using DBUtility.PhoneInterface;
using Model.JsonClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;

namespace BLL.Interface
{
    public class UpdateRalmevelDatabase
    {
        /// <summary>
        /// 获取商品的图片集合
        /// (V4.0)
        /// </summary>
        /// <param name="EditionName"></param>
        /// <param name="DbName"></param>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
		public  string Images(string EditionName,string DbName,string ptypeid )
        {
			// Resolves the data layer for the edition and returns its image string for one product
			// unchanged.
			DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PhoneInterface.images(DbName, ptypeid);
        }
        /// <summary>
        /// 下载更新数据库
        /// (V4.0)
        /// </summary>
        /// <param name="dbname"></param>
        /// <param name="EditionName"></param>
        /// <returns></returns>
        public string UpdateRalmevelDatabases(string dbname,string EditionName)
        {
            DBUtility.PhoneInterface.UpdateRalmevelDatabase demo = new DBUtility.PhoneInterface.UpdateRalmevelDatabase();
            return demo.UpdateRalmevelDatabases(dbname, EditionName);
        }


        /// <summary>
        /// ralmevel_****C优化下载
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public Model.JsonClass.ResponseJson GetRalmevelCYDatabase(UpdateRalmevelCYDatabaseRootObject json)
        {
            Model.JsonClass.ResponseJson resJson = new Model.JsonClass.ResponseJson();

            try
            {
                DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                // Only requests for these seven tables run the price check. Any other table name
                // skips it.
                if (new string[] { "Units", "PTypeUnit", "PTypeBarCode", "PType", "Color", "SIZE", "SizeGroup" }.Contains(json.Table))
                {
                    if (!PhoneInterface.CheckPriceSort(json.DbName, json.PriceTypes))
                    {
                        // Returns early with the fixed message and no data when CheckPriceSort
                        // returns false.
                        resJson.ToResJsonObj("", "服务器价格折扣类型已调整，请全新升级数据包");
                        return resJson;
                    }

                }

               


                // The result's type depends on the table name, and it goes into the response as a
                // plain object.
                object obj = new DBUtility.PhoneInterface.UpdateRalmevelDatabase().GetRalmevelCYDatabase(json.EditionName, json.XiwamaxTime, json.XiwamaxNumber, json.Table, json.DbName, json.LoginID);
                resJson.ToResJsonObj(obj);
            }
            catch (Exception ex)
            {
                // The exception message is passed to ToResJsonObj, so the caller gets a response
                // instead of an exception.
                resJson.ToResJsonObj(ex.Message);
            }

            return resJson;
          

        }

        /// <summary>
        /// 下载更新数据库--图片
        /// (V4.0)
        /// </summary>
        /// <param name="dbname"></param>
        /// <param name="EditionName"></param>
        /// <param name="xiwamaxtime"></param>
        /// <returns></returns>
        public string UpdateRalmevelPicDatabases(string dbname, string EditionName, string xiwamaxtime)
        {
            DBUtility.PhoneInterface.UpdateRalmevelDatabase demo = new DBUtility.PhoneInterface.UpdateRalmevelDatabase();
            return demo.UpdateRalmevelPicDatabases(dbname, EditionName, xiwamaxtime);
        }
        /// <summary>
        /// 图片用到的接口
		/// （V4.0）
        /// </summary>
        /// <param name="dbname"></param>
        /// <param name="EditionName"></param>
        /// <param name="ptypeid"></param>
        /// <param name="nubcount"></param>
        /// <returns></returns>
        public DataTable GetPTypeImage(string dbname, string EditionName, string ptypeid, string nubcount)
        {
            DBUtility.PhoneInterface.UpdateRalmevelDatabase demo = new DBUtility.PhoneInterface.UpdateRalmevelDatabase();
            return demo.GetPTypeImage(dbname, EditionName, ptypeid, nubcount);
        }


        /// <summary>
        /// 下载更新数据库--图片--V7.2.0（新增）
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public List<GetPTypeImageListData> GetPtypeImageList(GetPTypeImageList json)
        {
            // Makes one entry per non-empty table in the data set and reads the product ID from
            // that table's first row. Each table is therefore treated as the images of one
            // product.
            List<GetPTypeImageListData> list = new List<GetPTypeImageListData>();
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
            var ds = PhoneInterface.GetPtypeImageList(json);
            foreach (DataTable dt in ds.Tables)
            {
                // Null or empty tables produce no entry, so the list can be shorter than the
                // number of tables.
                if (dt!=null && dt.Rows.Count > 0)
                {
                    GetPTypeImageListData item = new GetPTypeImageListData()
                    {
                        PTypeID_ = dt.Rows[0]["PtypeID_"].ToString(),
                        Images = new List<ImagesItem>()
                    };
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Rows with no image path are skipped, so an entry can end up with an
                        // empty Images list.
                        if (string.IsNullOrEmpty(dr["ImageUrl"].ToString()))
                            continue;
                        // Backslashes in the path become forward slashes: a\b.jpg is returned as
                        // a/b.jpg.
                        ImagesItem imgItem = new ImagesItem()
                        {
                            //直接/的写就行了
                            ImageUrl = dr["ImageUrl"].ToString().Replace("\\", "/"),
                            ImgNum = dr["NubCount"].ToString(),
                            XiwaMaxTime = dr["xiwamaxtime"].ToString()
                        };
                        item.Images.Add(imgItem);
                    }

                    list.Add(item);
                }
            }

            return list;
        }


        /// <summary>
        /// Returns the BType and Belrator_BRight tables together. If either call throws, both are
        /// dropped and only the message is returned.
        /// </summary>
        public ResponseJson GetDifDloadInfoByBType(ReqJsonGetDifDloadInfoByBType json)
        {
            ResponseJson resJson = new ResponseJson();
            try
            {
                DBUtility.PhoneInterface.UpdateRalmevelDatabase demo = new DBUtility.PhoneInterface.UpdateRalmevelDatabase();
                // If the data layer returns another type for a table name, the as cast yields null
                // and reading the field throws. That lands in the catch.
                DifDloadInfoByBTypeData btypeData = new DifDloadInfoByBTypeData()
                {
                    BType = (demo.GetRalmevelCYDatabase(json.EditionName, json.BType_XiwaMaxNumber, json.BType_XiwaMaxNumber, "BType", json.DbName, json.LoginID) as UpdateRalmevelCYDatabase.Btypes).btype,
                    Belrator_BRight = (demo.GetRalmevelCYDatabase(json.EditionName, json.BRight_XiwaMaxTime, json.BRight_XiwaMaxTime, "Belrator_BRight", json.DbName,json.LoginID) as UpdateRalmevelCYDatabase.ralmevel_brightt).Belrator_BRight
                };

                // Sets Success and ResData directly instead of going through ToResJsonObj.
                resJson.ResData = btypeData;
                resJson.Success = "1";
                return resJson;
            }
            catch (Exception ex)
            {
                // On failure only MsgType is set. Success keeps whatever value a new ResponseJson
                // has.
                resJson.MsgType = ex.Message;
                return resJson;
            }
        }

        /// <summary>
        /// Unlike GetRalmevelCYDatabase, the price-type check here always runs, because the product
        /// tables are always part of this response.
        /// </summary>
        public ResponseJson GetDifDloadInfoByPType(ReqJsonGetDifDloadInfoByPType json)
        {
            // Fetches nine tables after the price check passes.
            ResponseJson resJson = new ResponseJson();

            try
            {
                DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(json.EditionName);
                if (!PhoneInterface.CheckPriceSort(json.DbName, json.PriceTypes))
                {
                    resJson.ToResJsonObj("", "服务器价格折扣类型已调整，请全新升级数据包");
                    return resJson;
                }
                DBUtility.PhoneInterface.UpdateRalmevelDatabase demo = new DBUtility.PhoneInterface.UpdateRalmevelDatabase();
                // The nine downloads run one after another on one data-layer object. If any one
                // throws, the catch returns only the message and none of the tables.
                // SizeGroupRelation shares the SizeGroup sync values, PTypeUnit and PTypeBarCode
                // share the PType values, and Belrator_PRight is requested with empty sync values.
                DifDloadInfoByPTypeData btypeData = new DifDloadInfoByPTypeData()
                {
                    Color = (demo.GetRalmevelCYDatabase(json.EditionName, json.Color_XiwaMaxNumber, json.Color_XiwaMaxNumber, "Color", json.DbName, json.LoginID) as UpdateRalmevelCYDatabase.Colorr).Color,
                    Size = (demo.GetRalmevelCYDatabase(json.EditionName, json.Size_XiwaMaxNumber, json.Size_XiwaMaxNumber, "SIZE", json.DbName, json.LoginID) as UpdateRalmevelCYDatabase.Sizee).SIZE,
                    SizeGroup = (demo.GetRalmevelCYDatabase(json.EditionName, json.SizeGroup_XiwaMaxNumber, json.SizeGroup_XiwaMaxNumber, "SizeGroup", json.DbName, json.LoginID) as UpdateRalmevelCYDatabase.sizegroupp).sizegroup,
                    SizeGroupRelation = (demo.GetRalmevelCYDatabase(json.EditionName, json.SizeGroup_XiwaMaxNumber, json.SizeGroup_XiwaMaxNumber, "SizeGroupRelation", json.DbName, json.LoginID) as UpdateRalmevelCYDatabase.SizeGroupRelationn).SizeGroupRelation,
                    PType = (demo.GetRalmevelCYDatabase(json.EditionName, json.PType_XiwaMaxNumber, json.PType_XiwaMaxNumber, "PType", json.DbName, json.LoginID) as UpdateRalmevelCYDatabase.PTypes).PType,
                    PTypeUnit = (demo.GetRalmevelCYDatabase(json.EditionName, json.PType_XiwaMaxNumber, json.PType_XiwaMaxNumber, "PTypeUnit", json.DbName, json.LoginID) as UpdateRalmevelCYDatabase.PTypeUnitt).PTypeUnit,
                    PTypeBarCode = (demo.GetRalmevelCYDatabase(json.EditionName, json.PType_XiwaMaxNumber, json.PType_XiwaMaxNumber, "PTypeBarCode", json.DbName, json.LoginID) as UpdateRalmevelCYDatabase.PTypeBarCodee).PTypeBarCode,
                    Units = (demo.GetRalmevelCYDatabase(json.EditionName, json.Units_XiwaMaxTime, json.Units_XiwaMaxTime, "Units", json.DbName, json.LoginID) as UpdateRalmevelCYDatabase.unitts).Units,
                    Belrator_PRight = (demo.GetRalmevelCYDatabase(json.EditionName, "", "", "Belrator_PRight",json.DbName,json.LoginID) as UpdateRalmevelCYDatabase.ralmevel_prightt).Belrator_PRight
                };

                resJson.ToResJsonObj(btypeData);
                return resJson;
            }
            catch (Exception ex)
            {
                resJson.ToResJsonObj(ex.Message);
                return resJson;
            }
        }

        /// <summary>
        /// One image as sent to the client: its number, its path with forward slashes, and its sync
        /// time.
        /// </summary>
        public class ImagesItem
        {
            public string ImgNum { get; set; }
            public string ImageUrl { get; set; }
            public string XiwaMaxTime { get; set; }
        }
        public class GetPTypeImageListData
        {
            public string PTypeID_ { get; set; }
            public List<ImagesItem> Images { get; set; }
        }
        /// <summary>
        /// Holds the tables as plain objects so that the data layer's per-table types pass through
        /// unchanged.
        /// </summary>
        public class DifDloadInfoByBTypeData
        {
            public object BType { get; set; }
            public object Belrator_BRight { get; set; }
        }
        /// <summary>
        /// Holds the nine tables fetched by GetDifDloadInfoByPType, each as a plain object.
        /// </summary>
        public class DifDloadInfoByPTypeData
        {
            public object Units { get; set; }
            public object Color { get; set; }
            public object Size { get; set; }
            public object SizeGroup { get; set; }
            public object SizeGroupRelation { get; set; }
            public object PType { get; set; }
            public object PTypeUnit { get; set; }
            public object PTypeBarCode { get; set; }
            public object Belrator_PRight { get; set; }
        }


    }
}
