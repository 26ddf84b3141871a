/*
 * Maps a version string to a BaseWEBEditionName instance by creating, through reflection, the
 * class of that name in this assembly's DBUtility.WEBEditionName namespace. Each instance is
 * cached per version in a shared dictionary, with every access guarded by one lock object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DBUtility.WEBEditionName
{
    public class WEBEditionNameManger
    {
        //锁定对象
        static object objs = new object();
        /// <summary>
        /// key:版本号  Value:实例化对象
        /// </summary>
        public static Dictionary<string, object> operClassesDict = new Dictionary<string, object>();
        /// <summary>
        /// 根据版本获取类型
        /// </summary>
        /// <param name="Version"></param>
        /// <returns></returns>
        public static WEBEditionName.BaseWEBEditionName GetPhoneInterfaceVersion(string Version)
        {
            bool contains;
            lock (objs)
            {
                contains = operClassesDict.Keys.Contains(Version);
            }
            if (!contains)
            {
                // Yields null when no type has that name or the type does not derive from
                // BaseWEBEditionName, and that null gets cached too.
                WEBEditionName.BaseWEBEditionName _StyleNameType = Assembly.GetExecutingAssembly().CreateInstance("DBUtility.WEBEditionName." + Version) as WEBEditionName.BaseWEBEditionName;
                lock (objs)
                {
                    // Checked again because another thread may have added the key between the two
                    // locks, and Dictionary.Add throws on a duplicate key.
                    if (!operClassesDict.Keys.Contains(Version))
                    {
                        operClassesDict.Add(Version, _StyleNameType);
                    }
                }
                return _StyleNameType;
            }
            object obj = null;
            lock (objs)
            {
                operClassesDict.TryGetValue(Version, out obj);
            }
            return obj as WEBEditionName.BaseWEBEditionName;
        }
    }
}
