/*
 * Forwards reading and writing to a LanvaTro.Reginer instance. ReaderFile returns the string read,
 * and FileStreamWriter passes WriterValue on and returns the bool.
 */
namespace WlgjBLL
{
    /// <summary>
    /// Reginer
    /// </summary>
    public partial class Reginer
    {
        private readonly LanvaTro.Reginer dal = new LanvaTro.Reginer();
        public Reginer()
        { }

        /// <summary>
        /// 读ini档信息
        /// </summary>
        public string ReaderFile()
        {
            return dal.ReaderFile();
        }

        /// <summary>
        /// 写入ini档信息
        /// </summary>
        public bool FileStreamWriter(string WriterValue)
        {
            return dal.FileStreamWriter(WriterValue);
        }
    }
}
