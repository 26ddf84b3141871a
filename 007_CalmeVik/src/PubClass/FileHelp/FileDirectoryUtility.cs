using System;
using System.IO;

namespace CalmeVik.PubClass.FileHelp
{
    /// <summary>
    /// 文件夹操作:创建目录,复制目录,删除目录中的文件
    /// </summary>
    public class FileDirectoryUtility
    {
        /// <summary>
        /// 创建目录(已存在时不做任何事)
        /// </summary>
        public static void CreateDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// 复制目录中的文件到目标目录
        /// </summary>
        /// <param name="sourcePath">源目录</param>
        /// <param name="targetPath">目标目录(不存在时创建)</param>
        /// <param name="overWrite">是否覆盖已有文件</param>
        /// <param name="copySubDir">是否复制子目录</param>
        public static void CopyFiles(string sourcePath, string targetPath, bool overWrite, bool copySubDir)
        {
            CreateDirectory(targetPath);
            // sourcePath must exist; Directory.GetFiles throws otherwise.
            foreach (string file in Directory.GetFiles(sourcePath))
            {
                string target = Path.Combine(targetPath, Path.GetFileName(file));
                // With overWrite false, existing targets are skipped rather than raising an error.
                // The copy below then passes true, because the check is already done.
                if (overWrite || !File.Exists(target))
                {
                    File.Copy(file, target, true);
                }
            }
            if (copySubDir)
            {
                foreach (string dir in Directory.GetDirectories(sourcePath))
                {
                    // Recursion keeps each subfolder's name under the target.
                    CopyFiles(dir, Path.Combine(targetPath, Path.GetFileName(dir)), overWrite, copySubDir);
                }
            }
        }

        /// <summary>
        /// 删除目录中的文件
        /// </summary>
        /// <param name="path">目录</param>
        /// <param name="isDeleteSubDir">是否同时删除子目录</param>
        public static void DeleteFiles(string path, bool isDeleteSubDir)
        {
            // A missing directory is a no-op.
            if (!Directory.Exists(path))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(path))
            {
                // Clearing the attributes first lets read-only or hidden files be deleted without
                // File.Delete throwing.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
            if (isDeleteSubDir)
            {
                foreach (string dir in Directory.GetDirectories(path))
                {
                    // Each subdirectory is removed with all of its contents.
                    Directory.Delete(dir, true);
                }
            }
        }
    }
}
