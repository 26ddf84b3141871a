/*
 * Forwards device registration and phone-info submission for a named virtual target to
 * DBUtility.PhoneInterface.NEWBelrator_VirtualData, and returns its results unchanged.
 */
using Model.JsonClass;

namespace BLL.Interface
{
    public class NEWBelrator_VirtualData
    {
        private readonly DBUtility.PhoneInterface.NEWBelrator_VirtualData dal = new DBUtility.PhoneInterface.NEWBelrator_VirtualData();
        public NEWBelrator_VirtualData()
        { }

        /// <summary>
        /// 服装专用
        /// </summary>
        /// <param name="DbName"></param>
        /// <param name="DeviceID"></param>
        /// <param name="LoginID"></param>
        /// <param name="LoginName"></param>
        /// <param name="VirtualName"></param>
        /// <returns></returns>
        public string Registerstring(string DbName, string DeviceID, string LoginID, string LoginName,string VirtualName)
        {
            // Registerstring maps to the data layer's Register, passing VirtualName as an extra
            // last argument.
            return dal.Register(DbName, DeviceID, LoginID, LoginName, VirtualName);
        }

        public bool SubmitPhoneInfo(ReqJsonSubmitPhoneInfo json, string virtualname)
        {
            return dal.SubmitPhoneInfo(json, virtualname);
        }
    }
}
