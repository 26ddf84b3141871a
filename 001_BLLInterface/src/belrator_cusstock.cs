/*
 * Checks and clears stock occupation for a bill. The IfztExists, IfusedExists and IfoverExists
 * methods ask the edition's data-access implementation whether a bill type and voucher code has an
 * entry of each kind. ClearBill instead goes through a fixed data-access object created with the
 * instance.
 */
using DBUtility.PhoneInterface;

namespace BLL.Interface
{
    /// <summary>
    /// 占库存
    /// </summary> 
    public class belrator_cusstock
    {
        private readonly DBUtility.PhoneInterface.belrator_cusstock dal = new DBUtility.PhoneInterface.belrator_cusstock();

        public bool IfztExists(string DbName, string EditionName, string billtype, string vchcode)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).IfztExists(DbName, billtype, vchcode);
        }

        public bool IfusedExists(string DbName, string EditionName, string billtype, string vchcode)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).IfusedExists(DbName, billtype, vchcode);
        }
        public bool IfoverExists(string DbName, string EditionName, string billtype, string vchcode)
        {
            return PhoneInterfaceManger.getPhoneInterfaceVersion(EditionName).IfoverExists(DbName, billtype, vchcode);
        }

        /// <summary>
        /// Forwards the bill type, order code and bill number to the data layer; any result or
        /// failure is left to it.
        /// </summary>
        public void ClearBill(string DbName, string BillType, string OrderCode, string BillNumberID)
        {
            dal.ClearBill(DbName, BillType, OrderCode, BillNumberID);
        }
    }
}
