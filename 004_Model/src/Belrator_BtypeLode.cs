/*
 * A plain data holder with seven string properties, each passing straight through to its own
 * private field with no validation or conversion. Every field but the first starts as an empty
 * string.
 */
namespace Model
{
    /// <summary>
    /// 模型类
    /// </summary>
    public  class Belrator_BtypeLode
    {

        /// <summary>
        /// Unlike the other fields, this one has no initializer, so Num returns null until it is
        /// set.
        /// </summary>
        string _num;		
        public string Num
        {
            get { return _num; }
            set { _num = value; }
        }	

        string _FullName = "";		
        public string FullName
        {
            get { return _FullName; }
            set { _FullName = value; }
        }	

        string _Comment = "";		
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }	

        string _ETypeId = "";		
        public string ETypeId
        {
            get { return _ETypeId; }
            set { _ETypeId = value; }
        }	

        /// <summary>
        /// The date is kept as a string, so no format is checked or parsed here.
        /// </summary>
        string _Date = "";		
        public string Date
        {
            get { return _Date; }
            set { _Date = value; }
        }	

        string _xiwamaxtime = "";		
        public string xiwamaxtime
        {
            get { return _xiwamaxtime; }
            set { _xiwamaxtime = value; }
        }	

        string _UserCode = "";		
        public string UserCode
        {
            get { return _UserCode; }
            set { _UserCode = value; }
        }	
    }
}
