/*
 * Caches one phone-interface object per version name, created by reflection from the class
 * DBUtility.PhoneInterface.<Version> in this assembly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DBUtility.PhoneInterface
{
    public class PhoneInterfaceManger
    {
        //用于Dictionary的锁
        private static object objs = new object();
        //保存类型的字典
        public static Dictionary<string, object> operClassesDict = new Dictionary<string, object>();

        //根据Version，获取对应类的实例
        public static BasePhoneInterface getPhoneInterfaceVersion(string Version)
        {
            // The whole lookup runs under the lock, and the inner lock on the same object simply
            // re-enters; if no such type exists or it is not a BasePhoneInterface, null is cached
            // and returned for that version from then on.
            lock (objs)
            {
            if (!operClassesDict.Keys.Contains(Version))//判断字典是否有保存的键,没有再获取
            {
               
                BasePhoneInterface createClass = Assembly.GetExecutingAssembly().CreateInstance("DBUtility.PhoneInterface." + Version) as BasePhoneInterface;
                lock(objs)
                {
                    if (!operClassesDict.Keys.Contains(Version))//如果字典中有就不添加了
                    {
                        operClassesDict.Add(Version, createClass);//讲类对象加入到字典中
                    }
                }
                return createClass;

            }
            else
            {
                object result = null;

                operClassesDict.TryGetValue(Version, out result);//读取字典中的类对象
                return result as BasePhoneInterface;
            }
            }


        }


    }
    
 
}
