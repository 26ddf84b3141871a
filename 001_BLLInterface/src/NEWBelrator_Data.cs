/*
 * Forwards device registration and phone-info submission to a
 * DBUtility.PhoneInterface.NEWBelrator_Data instance created with each object, and returns its
 * results unchanged.
 */
using Model.JsonClass;

namespace BLL.Interface
{
    /// <summary>
    /// 业务逻辑类NEWBelrator_Data 的摘要说明。
    /// </summary>
    public class NEWBelrator_Data
    {
        /// <summary>
        /// Each NEWBelrator_Data object owns its own data-layer instance; no state is shared
        /// between instances.
        /// </summary>
        private readonly DBUtility.PhoneInterface.NEWBelrator_Data dal = new DBUtility.PhoneInterface.NEWBelrator_Data();
        public NEWBelrator_Data()
        { }

        /// <summary>
        /// 服装行业专用
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="DeviceID"></param>
        /// <param name="LoginID"></param>
        /// <param name="LoginName"></param>
        /// <returns></returns>
        public string Register(string DbName, string DeviceID, string LoginID, string LoginName)
        {
            return dal.Register(DbName, DeviceID, LoginID, LoginName);
        }

        public bool SubmitPhoneInfo(ReqJsonSubmitPhoneInfo json)
        {
            return dal.SubmitPhoneInfo(json);
        }
    }
}
