using System;
using System.DirectoryServices;

namespace WltIISManger
{
    /// <summary>
    /// IIS 操作结果. The forms use two sets of names for the same results: the Chinese ones
    /// (Frm_ChageVersion) and the older English ones (Frm_AddVersion, Frm_AddChageVersion).
    /// </summary>
    public enum returnValue
    {
        执行成功,
        AppPoolExist,
        创建应用程序池失败,
        创建虚拟目录失败,
        删除应用程序失败,
        删除虚拟目录失败,
        删除应用程序池失败,
        /// <summary>
        /// These names share numbers with the Chinese ones: deleteVirtualDirectory equals 执行成功 (0),
        /// and the other two equal the matching delete failures, so callers using either set
        /// compare the same values.
        /// </summary>
        deleteVirtualDirectory = 执行成功,
        deleteApplication = 删除应用程序失败,
        deleteAppPool = 删除应用程序池失败
    }

    /// <summary>
    /// IIS 虚拟目录管理, through IIS's metabase interface (ADSI, IIS://localhost/W3SVC): each virtual
    /// directory is an application of the default web site (1) in an application pool of its own name.
    /// </summary>
    public class IISManger
    {
        private const string AppPoolsPath = "IIS://localhost/W3SVC/AppPools";
        private const string RootPath = "IIS://localhost/W3SVC/1/ROOT";

        /// <summary>
        /// 创建应用程序池、虚拟目录和应用程序
        /// </summary>
        public static returnValue createVirtualDirectory(string virtualName, string path)
        {
            try
            {
                DirectoryEntry pools = new DirectoryEntry(AppPoolsPath);
                // Names are compared ignoring case. An existing pool stops the whole call before
                // anything is created or changed.
                if (Exists(pools, virtualName))
                {
                    return returnValue.AppPoolExist;
                }
                DirectoryEntry pool = pools.Children.Add(virtualName, "IIsApplicationPool");
                pool.Properties["ManagedRuntimeVersion"].Value = "v4.0";
                pool.CommitChanges();
            }
            catch
            {
                // A failure here returns before the virtual directory is touched.
                return returnValue.创建应用程序池失败;
            }
            try
            {
                DirectoryEntry root = new DirectoryEntry(RootPath);
                // An existing directory of this name is reused, and its path and rights are
                // overwritten instead of failing.
                DirectoryEntry vdir = Exists(root, virtualName) ? root.Children.Find(virtualName, "IIsWebVirtualDir") : root.Children.Add(virtualName, "IIsWebVirtualDir");
                vdir.Properties["Path"].Value = path;
                vdir.Properties["AccessRead"].Value = true;
                vdir.Properties["AccessScript"].Value = true;
                vdir.Properties["AppFriendlyName"].Value = virtualName;
                // This first commit puts the directory in the metabase before AppCreate3 is
                // invoked on it.
                vdir.CommitChanges();
                // 2 = pooled process; the pool made above
                vdir.Invoke("AppCreate3", 2, virtualName, false);
                vdir.CommitChanges();
            }
            catch
            {
                // The pool made above stays, so a retry with the same name stops at AppPoolExist.
                return returnValue.创建虚拟目录失败;
            }
            return returnValue.执行成功;
        }

        /// <summary>
        /// 删除应用程序、虚拟目录和应用程序池
        /// </summary>
        public static returnValue deleteVirtualDirectory(string virtualName)
        {
            DirectoryEntry root;
            DirectoryEntry vdir;
            try
            {
                root = new DirectoryEntry(RootPath);
                vdir = root.Children.Find(virtualName, "IIsWebVirtualDir");
                // Find throws when the name is missing, so nothing at all is removed and the
                // result is 删除应用程序失败.
                vdir.Invoke("AppDelete");
            }
            catch
            {
                return returnValue.删除应用程序失败;
            }
            try
            {
                root.Children.Remove(vdir);
                root.CommitChanges();
            }
            catch
            {
                return returnValue.删除虚拟目录失败;
            }
            try
            {
                DirectoryEntry pools = new DirectoryEntry(AppPoolsPath);
                // A missing pool is skipped and still counts as success.
                if (Exists(pools, virtualName))
                {
                    pools.Children.Remove(pools.Children.Find(virtualName, "IIsApplicationPool"));
                    pools.CommitChanges();
                }
            }
            catch
            {
                return returnValue.删除应用程序池失败;
            }
            return returnValue.执行成功;
        }

        private static bool Exists(DirectoryEntry parent, string name)
        {
            foreach (DirectoryEntry child in parent.Children)
            {
                if (string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
