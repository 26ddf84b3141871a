using System;
using System.IO;

namespace DBUtility
{
    /// <summary>
    /// 商品图片文件：存放在站点目录 UserData/PtypeImage/数据库名/ 下，数据库中记相对地址
    /// </summary>
    public class ImageClass
    {
        /// <summary>
        /// 该数据库的图片目录(绝对路径，不存在时创建)
        /// </summary>
        public static string GetImagePath(string DbName)
        {
            // The trailing separator lets a file name be appended directly.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserData", "PtypeImage", DbName) + Path.DirectorySeparatorChar;
            // This does nothing when the folder already exists.
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// 保存图片，返回相对站点的地址 UserData/PtypeImage/数据库名/文件名；失败返回""
        /// </summary>
        public static string SavePtypeImage(byte[] data, string DbName)
        {
            try
            {
                // A new GUID in "N" form (32 hex digits) keeps names apart. The extension is .jpg
                // whatever the bytes are.
                string fileName = Guid.NewGuid().ToString("N") + ".jpg";
                File.WriteAllBytes(GetImagePath(DbName) + fileName, data);
                return "UserData/PtypeImage/" + DbName + "/" + fileName;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 删除 SavePtypeImage 保存的图片(相对站点的地址)
        /// </summary>
        public static void DeletedPtypeImage(string url)
        {
            // Either slash and a leading slash are accepted. A missing file is ignored.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, url.Replace('\\', '/').TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
