/*
 * Forwards lookups by ZTCode or virtual name to a DBUtility.PhoneInterface.TestZT instance and
 * returns its booleans and tables.
 */
using System.Data;

namespace BLL.Interface
{
    public class NewTestZT
    {
        private readonly DBUtility.PhoneInterface.TestZT dal = new DBUtility.PhoneInterface.TestZT();

        public bool GetList(string ZTCode)
        {
            return dal.GetList(ZTCode);
        }

        public bool GetListvirytual(string ZTCode, string name)
        {
            return dal.GetListvirytual(ZTCode, name);
        }

        public DataTable GetListvirtualData(string virtualname)
        {
            return dal.GetListvirtualData(virtualname);
        }

        public DataTable GetListData()
        {
            // Copy hands the caller a separate table, so changes to it do not reach the table the
            // data layer returned.
            return dal.GetListData().Copy();
        }
    }
}
