/*
 * Carries a result back to callers as an error message, a success flag, a DataTable and a single
 * string, which default to an empty string, true, a new empty table and an empty string.
 */
using System.Data;

namespace WlgjBLL
{
    /// <summary>
    /// 返回调用具体处理结果的数据表共通格式
    /// </summary>
    public class PubReturnExTable
    {
        public PubReturnExTable()
        {
            // Reassigns the same defaults the field initializers already set, so both paths leave
            // identical starting values.
            _ErrorMess = "";
            _Success = true;
            _InfoData = new DataTable();
            _StrValue = "";
        }
        /// <summary>
        /// _ErrorMess, _InfoData and _StrValue are public, so callers can bypass the properties, as
        /// Install and SetIntercalate do with _InfoData. _Success is private.
        /// </summary>
        public string _ErrorMess = "";
        public string ErrorMess
        {
            set { _ErrorMess = value; }
            get { return _ErrorMess; }
        }
        bool _Success = true;
        public bool Success
        {
            set { _Success = value; }
            get { return _Success; }
        }
        public DataTable _InfoData = new DataTable();
        public DataTable InfoData
        {
            set { _InfoData = value; }
            get { return _InfoData; }
        }
        /// <summary>
        /// 如果返回的是单一的字符串，则使用此项
        /// </summary>
        public string _StrValue = "";
        public string StrValue
        {
            set { _StrValue = value; }
            get { return _StrValue; }
        }
    }
}
