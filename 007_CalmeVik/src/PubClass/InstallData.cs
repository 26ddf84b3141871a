/*
 * Installer helpers for a Windows Forms setup program, working through the file system, the
 * registry, Windows services, netstat and two database helpers. CreateSqlDBAndData makes a data
 * folder under the startup path, creates or reuses a SQL Server database there and points
 * DbHelperSQL's connection string at it before the site database is built. The remaining static
 * methods stand alone: an id generator, a recursive directory copy, a free-port test, a Run-key
 * autostart entry, service checks and path-existence checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;
using Microsoft.Win32;
using Maticsoft.DBUtility;
using System.Windows.Forms;

namespace CalmeVik.PubClass
{
    public class InstallData
    {
        /// <summary>
        /// 获取一个Id
        /// </summary>
        /// <returns>返回一个Id</returns>
        public static string GenerateId()
        {
            // The product of (byte + 1) over the GUID's 16 bytes, each factor from 1 to 256, far
            // exceeds a long; in C#'s default unchecked context it wraps, so the value can be
            // negative.
            long lLongID = 1;
            foreach (byte bT in Guid.NewGuid().ToByteArray())
            {
                lLongID *= (bT + 1);
            }
            // Subtracting the current tick count and formatting with "x" gives a lowercase hex
            // string; a negative long prints as its 16-digit two's-complement form.
            return string.Format("{0:x}", lLongID - DateTime.Now.Ticks);
        }
        public static void AddSecurityControll2Folder(string dirPath)
        {
        }
        /// <summary>
        /// 功能 创建数据库
        /// </summary>
        public static void CreateSqlDBAndData()
        {
            //创建数据库文件夹
            string SqlDataBasePath = System.Windows.Forms.Application.StartupPath + @"\SqlDataBase";
            // The .mdf and .ldf files of the new database are placed in this folder, so it must
            // exist before CREATE DATABASE runs.
            if (!System.IO.Directory.Exists(SqlDataBasePath))
            {
                System.IO.Directory.CreateDirectory(SqlDataBasePath);//创建文件夹
            }
            //创建RalmevelSystemData数据库
            try
            {

                // A failure of this query or of CREATE DATABASE leaves the connection string as it was
                // and goes on to the caller, whose install chain stops there and shows it; the site
                // database is then not created.
                if (int.Parse(DbHelperSQL.Querytest("  select COUNT(*) countt From master.dbo.sysdatabases where name='RalmevelSystemData'").Tables[0].Rows[0][0].ToString()) == 0)
                {
                    string dbName = "RalmevelSystemData";
                    // SqlDataBasePath is concatenated before string.Format runs, so {0} becomes
                    // the database name and the files are named RalmevelSystemDataData.mdf and
                    // RalmevelSystemDataLog.ldf; a brace in the startup path would make Format
                    // throw.
                    string sqlText = string.Format("CREATE DATABASE {0} ON PRIMARY" +
                    "(NAME = {0}_Data, FILENAME = '" + SqlDataBasePath + "\\{0}Data.mdf', SIZE = 3MB, MAXSIZE = 10MB, FILEGROWTH = 10%)" +
                    " LOG ON (NAME = {0}_Log, FILENAME='" + SqlDataBasePath + "\\{0}Log.ldf', SIZE = 1MB, MAXSIZE = 5MB, FILEGROWTH = 10%)", dbName);
                    try
                    {
                        // The connection string switches to RalmevelSystemData only after CREATE
                        // succeeds (ExecuteSqltest gives ErrorResult for a refused one).
                        if (DbHelperSQL.ExecuteSqltest(sqlText) == DbHelperSQL.ErrorResult)
                        {
                            throw new Exception("创建数据库" + dbName + "失败！");
                        }
                        DbHelperSQL.connectionStringtextSqlNew = DbHelperSQL.BuildConnectionString(PubClass.SqlServer, "RalmevelSystemData", PubClass.SqlUser, PubClass.SqlPwd);
                    }
                    catch
                    { throw; }
                }
                else
                {
                    // An existing database is reused as it is; only the connection string is
                    // switched to it, with no check of its contents.
                    DbHelperSQL.connectionStringtextSqlNew = DbHelperSQL.BuildConnectionString(PubClass.SqlServer, "RalmevelSystemData", PubClass.SqlUser, PubClass.SqlPwd);
                }
            }
            catch { throw; }

            //创建网站系统本地运行库
            new WlgjBLL.Install().NewCreateDB(PubClass.Virtuallnamee); //创建站点数据库
        }
        /// <summary>
        /// Copies files with overwrite and returns false on the first exception, leaving already
        /// copied files in place; the destination folder and, when copySubDirs is true, each
        /// matching subfolder must already exist, because none are created here.
        /// </summary>
        public static bool CopyDirectory(DirectoryInfo source, DirectoryInfo destination, bool copySubDirs)
        {
            try
            {
                foreach (FileInfo file in source.GetFiles())
                {
                    file.CopyTo(Path.Combine(destination.FullName, file.Name), true);
                }
                if (copySubDirs)
                {
                    foreach (DirectoryInfo subDir in source.GetDirectories())
                    {
                        string tempPath = Path.Combine(destination.FullName, subDir.Name);
                        CopyDirectory(subDir, new DirectoryInfo(tempPath), copySubDirs);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 端口是否被占用
        /// </summary>
        /// <param name="port2"></param>
        /// <returns></returns>
        public static bool ports(int port2)
        {
            System.Diagnostics.Process Proc = new System.Diagnostics.Process();
            Proc.StartInfo = new System.Diagnostics.ProcessStartInfo("netstat", "-a -n");
            Proc.StartInfo.CreateNoWindow = true;
            Proc.StartInfo.UseShellExecute = false;
            Proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            Proc.StartInfo.RedirectStandardOutput = true;
            Proc.Start();
            string text = Proc.StandardOutput.ReadToEnd();
            // A port counts as in use when a local address in the output ends with it. Returns
            // true only when no local address uses the port.
            if (LocalPortListed(text, port2))
            {
                Proc.Close();
                return false;
            }
            else
            {
                Proc.Close();
                return true;
            }
        }
        private static bool LocalPortListed(string text, int port)
        {
            foreach (string line in text.Split('\n'))
            {
                string[] parts = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 1 && parts[1].EndsWith(":" + port))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 设置开机自动启动
        /// </summary>
        /// <param name="fileName">文件地址</param>
        /// <param name="isAutoRun">是否开机运行</param>
        /// <param name="SqlDbs">配置的东西</param>
        public static void SetAutoRun(string fileName, bool isAutoRun, string SqlDbs)
        {
            // The file must exist before anything is written; every exception, including this one,
            // is rethrown as a new Exception whose message is the full text of the original.
            try
            {
                if (!System.IO.File.Exists(fileName))
                    throw new Exception("该文件不存在!");
                string name = SqlDbs;
                //HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Run  
                RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                // CreateSubKey is used when the Run key cannot be opened, so reg is not null past
                // this point.
                if (reg == null)
                    reg = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                string[] runList = reg.GetValueNames();
                foreach (string item in runList)
                {
                    // An entry already pointing at fileName is removed and written again under the
                    // name given in SqlDbs, so the program keeps a single Run entry even when that
                    // name changes.
                    if (reg.GetValue(item).ToString().Trim() == fileName)
                    {
                        reg.DeleteValue(item);
                        reg.SetValue(name, fileName);
                        return;
                    }
                }
                reg.SetValue(name, fileName);
                if (reg != null)
                    reg.Close();
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
        }
        /// <summary>
        /// 检测服务是否安装
        /// </summary>
        /// <returns></returns>
        public static bool ExistSqlServerService()
        {
            ServiceController[] services = ServiceController.GetServices();
            bool Roday = false;
            foreach (ServiceController service in services)
            {
                // Matches on DisplayName equal to "MSSQLSERVER" exactly; the loop goes on after a
                // match, but the result is true if any service matched.
                if (service.DisplayName.ToString() == "MSSQLSERVER")
                {
                    Roday = true;
                }

            }
            return Roday;
        }
        /// <summary>
        /// 功能检查远程服务是否已启动
        /// </summary>
        /// <param name="psc">ServiceController一实例</param>
        /// <returns></returns>
        public static bool IsServiceControllerStart(ServiceController psc)
        {
            bool IsStart = false;
            try
            {
                // Any status other than Stopped counts as started, so StartPending, Paused and
                // StopPending all give true.
                if (!psc.Status.Equals(ServiceControllerStatus.Stopped))
                {
                    IsStart = true;
                }
                return IsStart;
            }
            catch (Exception err)
            {
                // The rethrow keeps only the message, dropping the original exception type and
                // stack trace.
                throw new Exception(err.Message);
            }

        }
        /// <summary>
        /// 功能    检测指定目录是否存在
        /// </summary>
        /// <param name="Str_Path">目录</param>
        /// <returns></returns>
        public static bool Boo_DirExist(string Str_Path)
        {
            // Directory.Exists returns false for a null, empty or invalid path instead of
            // throwing, as File.Exists does below.
            return Directory.Exists(Str_Path);
        }
        /// <summary>
        /// 检测指定的文件是否存在,如果存在则返回true。
        /// </summary>
        /// <param name="Str_File">指定文件路径</param>
        /// <returns></returns>
        public static bool Boo_FileExist(string Str_File)
        {
            return File.Exists(Str_File);
        }

    }
}
