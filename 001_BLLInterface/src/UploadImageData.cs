/*
 * Groups the data-layer calls for image attachment upload, notices, promotions, recommendations
 * and audit checks, and adds one helper that turns a list of objects into a DataTable. Each data
 * method resolves the implementation for the given edition name on every call and returns its
 * result unchanged, so the class keeps no state between calls. The helper reads property names and
 * types from the first item by reflection and builds one row per item from those properties.
 */
using Model;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace BLL.Interface
{
    /// <summary>
    /// 图片附件上传
    /// </summary>
    public class UploadImageData
    {
        /// <summary>
        /// Returns a table with no columns when the list is empty. Otherwise every item must have
        /// the first item's properties, because GetValue throws when it is called on an object of
        /// an unrelated type.
        /// </summary>
        public DataTable ToDataTable(IList list)
        {
            DataTable table = new DataTable();
            if (list.Count > 0)
            {
                PropertyInfo[] propertys = list[0].GetType().GetProperties();
                foreach (PropertyInfo pi in propertys)
                {
                    // Columns follow the order in which reflection returns the properties, and
                    // each column takes its property's type.
                    table.Columns.Add(pi.Name, pi.PropertyType);
                }

                for (int i = 0; i < list.Count; i++)
                {
                    ArrayList tempList = new ArrayList();
                    foreach (PropertyInfo pi in propertys)
                    {
                        // Values are collected in the same property order as the columns, so the
                        // array lines up with the columns by position.
                        object obj = pi.GetValue(list[i], null);
                        tempList.Add(obj);
                    }
                    object[] array = tempList.ToArray();
                    // Passing true accepts the changes, so the loaded rows have the state
                    // Unchanged rather than Added.
                    table.LoadDataRow(array, true);
                }
            }
            return table;
        }

        /// <summary>
        /// 通知公告
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataTable ManageNoticeGetList(string EditionName, string DbName, string strWhere)
        {
            // strWhere is handed to the data layer as it is.
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PhoneInterface.ManageNoticeGetList(DbName, strWhere);
        }

        /// <summary>
        /// 促销活动
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataTable ManagePromotionGetList(string EditionName, string DbName, string strWhere)
        {
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PhoneInterface.ManagePromotionGetList(DbName, strWhere);
        }

        /// <summary>
        /// 判断单据是不是审核的
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="ETypeID_"></param>
        /// <returns></returns>
        public bool GetIfAudit(string EditionName, string DbName, string ETypeID_)
        {
            // Returns the data layer's answer for the given ETypeID_ in that database.
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PhoneInterface.GetIfAudit(DbName, ETypeID_);
        }

        /// <summary>
        /// 获取账套的唯一值
        /// </summary>
        /// <param name="DbName"></param>
        /// <returns></returns>
        public string ZtUnique(string EditionName, string DbName)
        {
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PhoneInterface.ZtUnique(DbName);
        }

        /// <summary>
        /// 获取本品推荐
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataTable ManageRecommendedGetList(string EditionName, string DbName, string strWhere)
        {
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PhoneInterface.ManageRecommendedGetList(DbName, strWhere);
        }

        /// <summary>
        /// 添加非帐套上传
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public int UploadImagelistAdd(string EditionName, string DbName, Model.UploadImage_list model)
        {
            // Returns the data layer's int result unchanged.
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PhoneInterface.UploadImagelistAdd(DbName, model);
        }

        public DataTable GetImageTypeById(string EditionName, string DbName, string id)
        {
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Returns the data layer's table for one image type ID.
            return PhoneInterface.GetImageTypeById(DbName, id);
        }
        public bool UploadImageExists(string EditionName, string DbName, string BillNumberID)
        {
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Reports whether the data layer finds an upload record for the bill number.
            return PhoneInterface.UploadImageExists(DbName, BillNumberID);
        }
        /// <summary>
        /// 添加非帐套图片删除
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="BillNumberID"></param>
        /// <returns></returns>
        public bool UploadImageDelete(string EditionName, string DbName, string BillNumberID)
        {
            // Deletes by bill number and returns the data layer's result.
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PhoneInterface.UploadImageDelete(DbName, BillNumberID);
        }
        public bool UpLoadImagelistExists(string EditionName, string DbName, string BillNumberID)
        {
            // Same check as UploadImageExists, but made through the data layer's list-record
            // method.
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            return PhoneInterface.UpLoadImagelistExists(DbName, BillNumberID);
        }

        /// <summary>
        /// 添加非帐套单据删除
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="BillNumberID"></param>
        /// <returns></returns>
        public bool UpLoadImagelistDelete(string EditionName, string DbName, string BillNumberID)
        {
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Returns the data layer's result for deleting the list records of the bill number.
            return PhoneInterface.UpLoadImagelistDelete(DbName, BillNumberID);
        }


        /// <summary>
        /// 添加非帐套上传
        /// </summary>
        /// <returns></returns>
        public int UploadImageAdd(string EditionName, string DbName, Model.UploadImage model)
        {
            DBUtility.PhoneInterface.BasePhoneInterface PhoneInterface = DBUtility.PhoneInterface.PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName);
            // Passes the model to the data layer and returns its int result unchanged.
            return PhoneInterface.UploadImageAdd(DbName, model);
        }
    }
}
